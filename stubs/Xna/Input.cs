// A stand-in for the XNA Framework 4.0: the pads are queues of presses, filled from standard
// input by Game.Run or by a test, through GamePad.Press; rumble is printed.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Only six buttons are defined here, and A, B, X and Y have small values, whereas XNA's enum
    /// has many more buttons and puts A at 4096, so Enum.GetValues sees just these six.
    /// </summary>
    [Flags]
    public enum Buttons
    {
        A = 1,
        B = 2,
        X = 4,
        Y = 8,
        Start = 16,
        Back = 32,
    }

    public enum ButtonState
    {
        Released,
        Pressed,
    }

    public struct GamePadButtons
    {
        private readonly Buttons buttons;

        public GamePadButtons(Buttons buttons)
        {
            this.buttons = buttons;
        }

        public ButtonState A
        {
            get { return this.Get(Buttons.A); }
        }

        public ButtonState B
        {
            get { return this.Get(Buttons.B); }
        }

        public ButtonState X
        {
            get { return this.Get(Buttons.X); }
        }

        public ButtonState Y
        {
            get { return this.Get(Buttons.Y); }
        }

        public ButtonState Start
        {
            get { return this.Get(Buttons.Start); }
        }

        public ButtonState Back
        {
            get { return this.Get(Buttons.Back); }
        }

        private ButtonState Get(Buttons button)
        {
            return (this.buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    public struct GamePadState
    {
        private readonly Buttons buttons;

        internal GamePadState(Buttons buttons)
        {
            this.buttons = buttons;
        }

        public bool IsButtonDown(Buttons button)
        {
            return (this.buttons & button) == button;
        }
    }

    public static class GamePad
    {
        private static readonly Queue<Buttons>[] Queued =
        {
            new Queue<Buttons>(), new Queue<Buttons>(), new Queue<Buttons>(), new Queue<Buttons>(),
        };
        private static readonly bool[] Down = new bool[4];
        private static readonly string[] Vibration = { "0 0", "0 0", "0 0", "0 0" };

        /// <summary>
        /// Queues one press from a line such as "a", "start" or "2 x" (player two); a line that
        /// names no button is ignored.
        /// </summary>
        public static void Press(string line)
        {
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var player = 1;
            if (words.Length == 2 && int.TryParse(words[0], out player))
            {
                words = new[] { words[1] };
            }
            Buttons button;
            if (words.Length == 1 && player >= 1 && player <= 4 &&
                Enum.TryParse(words[0], true, out button) && Enum.IsDefined(button))
            {
                lock (Queued)
                {
                    Queued[player - 1].Enqueue(button);
                }
            }
        }

        /// <summary>
        /// A queued press is down on one call for its player and up on the next.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            var index = (int)playerIndex;
            lock (Queued)
            {
                // After a read that returns a press, the next read is always empty even with
                // presses queued, so two queued presses read as down, up, down.
                if (Down[index] || Queued[index].Count == 0)
                {
                    Down[index] = false;
                    return new GamePadState();
                }
                Down[index] = true;
                return new GamePadState(Queued[index].Dequeue());
            }
        }

        /// <summary>
        /// This always returns true and prints a rumble line only when the setting changes, whereas
        /// XNA drives the motors and returns false for a pad that is not connected.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            var setting = string.Format(CultureInfo.InvariantCulture, "{0} {1}", leftMotor, rightMotor);
            if (Vibration[(int)playerIndex] != setting)
            {
                Vibration[(int)playerIndex] = setting;
                Console.WriteLine("rumble: " + playerIndex + " " + setting);
            }
            return true;
        }
    }
}
