using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DRANOVAN.XNA.Input
{
    /// <summary>
    /// Polls every pad once a frame.
    /// </summary>
    public class InputManager
    {
        public InputManager()
        {
            this.Controllers = new GameController[4];
            for (var i = 0; i < this.Controllers.Length; i++)
            {
                this.Controllers[i] = new GameController((PlayerIndex)i);
            }
        }

        /// <summary>
        /// One controller per player, indexed by (int)PlayerIndex.
        /// </summary>
        public GameController[] Controllers { get; private set; }

        /// <summary>
        /// The buttons that went down this frame on any pad.
        /// </summary>
        public GamePadButtons ButtonsPressed { get; private set; }

        internal void Update()
        {
            Buttons pressed = 0;
            foreach (var controller in this.Controllers)
            {
                pressed |= controller.Update();
            }
            this.ButtonsPressed = new GamePadButtons(pressed);
        }
    }
}
