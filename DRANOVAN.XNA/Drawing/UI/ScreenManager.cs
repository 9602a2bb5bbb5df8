using System;
using System.Collections.Generic;
using DRANOVAN.XNA.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DRANOVAN.XNA.Drawing.UI
{
    /// <summary>
    /// The stack of screens, the last pushed on top.
    /// </summary>
    public class ScreenManager
    {
        private readonly List<Screen> screens = new List<Screen>();

        public void PushScreen(Screen screen)
        {
            this.screens.Add(screen);
        }

        /// <summary>
        /// The top screen gets the input when it accepts input, then every screen updates.
        /// </summary>
        internal void Update(GameTime gameTime, InputManager inputManager)
        {
            if (this.screens.Count > 0 && this.screens[this.screens.Count - 1].AcceptsInput)
            {
                this.screens[this.screens.Count - 1].OnProcessingInput(new InputEventArgs(inputManager));
            }
            var args = new UpdateEventArgs(gameTime);
            foreach (var screen in this.screens.ToArray())
            {
                screen.OnUpdating(args);
            }
        }

        /// <summary>
        /// Draws from the topmost screen that is not a popup upwards; those below it are hidden.
        /// </summary>
        internal void Draw(GraphicsDevice device)
        {
            var args = new DrawEventArgs(device);
            var first = Math.Max(this.screens.FindLastIndex(screen => !screen.IsPopup), 0);
            for (var i = first; i < this.screens.Count; i++)
            {
                this.screens[i].OnBeforeDraw(args);
            }
        }
    }
}
