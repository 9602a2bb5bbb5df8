using System;

namespace DRANOVAN.XNA.Input
{
    /// <summary>
    /// The pads' state for the frame, for a screen that takes input.
    /// </summary>
    public class InputEventArgs : EventArgs
    {
        public InputEventArgs(InputManager inputManager)
        {
            this.InputManager = inputManager;
        }

        public InputManager InputManager { get; private set; }
    }
}
