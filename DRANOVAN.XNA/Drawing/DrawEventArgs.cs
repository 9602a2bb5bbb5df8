using System;
using Microsoft.Xna.Framework.Graphics;

namespace DRANOVAN.XNA.Drawing
{
    /// <summary>
    /// The device that a screen draws on.
    /// </summary>
    public class DrawEventArgs : EventArgs
    {
        public DrawEventArgs(GraphicsDevice device)
        {
            this.Device = device;
        }

        public GraphicsDevice Device { get; private set; }
    }
}
