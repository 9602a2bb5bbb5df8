using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DRANOVAN.XNA.Input
{
    /// <summary>
    /// One player's pad.
    /// </summary>
    public class GameController
    {
        private static readonly Buttons[] AllButtons = (Buttons[])Enum.GetValues(typeof(Buttons));

        private GamePadState previous;

        internal GameController(PlayerIndex playerIndex)
        {
            this.PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>
        /// The buttons that went down this frame on this pad.
        /// </summary>
        public GamePadButtons PressedButtons { get; private set; }

        public void SetVibration(float left, float right)
        {
            GamePad.SetVibration(this.PlayerIndex, left, right);
        }

        /// <summary>
        /// Reads the pad and returns the buttons that went down since the last read.
        /// </summary>
        internal Buttons Update()
        {
            var state = GamePad.GetState(this.PlayerIndex);
            Buttons pressed = 0;
            foreach (var button in AllButtons)
            {
                if (state.IsButtonDown(button) && !this.previous.IsButtonDown(button))
                {
                    pressed |= button;
                }
            }
            this.previous = state;
            this.PressedButtons = new GamePadButtons(pressed);
            return pressed;
        }
    }
}
