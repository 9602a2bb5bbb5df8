// A stand-in for the XNA Framework 4.0: the Xbox LIVE Guide as a billing stand-in that answers
// unpaid and sells nothing.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        static Guide()
        {
            SimulateTrialMode = true;
        }

        /// <summary>
        /// The game is a trial unless a test's own call clears this.
        /// </summary>
        public static bool SimulateTrialMode { get; set; }

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("marketplace: " + player);
        }
    }
}
