using System;
using Microsoft.Xna.Framework;

namespace DRANOVAN.XNA.Drawing
{
    /// <summary>
    /// The frame's time, for a screen that updates.
    /// </summary>
    public class UpdateEventArgs : EventArgs
    {
        public UpdateEventArgs(GameTime gameTime)
        {
            this.GameTime = gameTime;
        }

        public GameTime GameTime { get; private set; }
    }
}
