using System;
using DRANOVAN.XNA.Input;

namespace DRANOVAN.XNA.Drawing.UI
{
    /// <summary>
    /// One layer of the game's display; its owner handles its events.
    /// </summary>
    public class Screen
    {
        /// <param name="acceptsInput">Whether the screen gets input while it is on top.</param>
        /// <param name="isPopup">Whether the screens below it still draw.</param>
        public Screen(bool acceptsInput, bool isPopup)
        {
            this.AcceptsInput = acceptsInput;
            this.IsPopup = isPopup;
        }

        public event EventHandler<InputEventArgs> ProcessingInput;

        public event EventHandler<UpdateEventArgs> Updating;

        public event EventHandler<DrawEventArgs> BeforeDraw;

        internal bool AcceptsInput { get; private set; }

        internal bool IsPopup { get; private set; }

        internal void OnProcessingInput(InputEventArgs e)
        {
            this.ProcessingInput?.Invoke(this, e);
        }

        internal void OnUpdating(UpdateEventArgs e)
        {
            this.Updating?.Invoke(this, e);
        }

        internal void OnBeforeDraw(DrawEventArgs e)
        {
            this.BeforeDraw?.Invoke(this, e);
        }
    }
}
