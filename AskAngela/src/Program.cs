#region Using Statements

#endregion

namespace AskAngela
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game, and its content and players, once Run returns
            // after Exit.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
