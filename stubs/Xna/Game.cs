// A stand-in for the XNA Framework 4.0: a fixed-step game loop with no window, whose presses
// come from standard input (see GamePad.Press).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Runs a game in fixed steps of 1/60 s of game time.
    /// </summary>
    public class Game : IDisposable
    {
        private static readonly TimeSpan Step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        private bool initialized;
        private bool exiting;
        private TimeSpan totalGameTime;

        internal GraphicsDeviceManager graphicsDeviceManager;

        public Game()
        {
            this.Components = new List<GameComponent>();
            this.Content = new ContentManager();
        }

        /// <summary>
        /// The total game time of the game that ticks; the video player stand-in runs on it.
        /// </summary>
        internal static TimeSpan Clock { get; private set; }

        public List<GameComponent> Components { get; private set; }

        public ContentManager Content { get; private set; }

        public GraphicsDevice GraphicsDevice { get; private set; }

        protected virtual void Initialize()
        {
            this.LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Unlike XNA's Exit, this prints "exit" on standard output, and the tests wait for that
        /// line; Run's loop stops after the tick in progress.
        /// </summary>
        public void Exit()
        {
            this.exiting = true;
            Console.WriteLine("exit");
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// One step: the first call initialises the game, then each call advances the game time
        /// by 1/60 s and runs Update and Draw.
        /// </summary>
        public void Tick()
        {
            Clock = this.totalGameTime;
            if (!this.initialized)
            {
                this.initialized = true;
                // The viewport takes the preferred size exactly as it was set, so a game that
                // never sets it gets 0 by 0 here, where XNA falls back to 800 by 480.
                this.GraphicsDevice = new GraphicsDevice(
                    this.graphicsDeviceManager.PreferredBackBufferWidth,
                    this.graphicsDeviceManager.PreferredBackBufferHeight);
                this.Initialize();
            }
            this.totalGameTime += Step;
            Clock = this.totalGameTime;
            var gameTime = new GameTime(this.totalGameTime, Step);
            this.Update(gameTime);
            this.Draw(gameTime);
        }

        /// <summary>
        /// Ticks in real time until Exit, while each line of standard input becomes a press.
        /// </summary>
        public void Run()
        {
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    GamePad.Press(line);
                }
            });
            reader.IsBackground = true;
            reader.Start();

            var clock = Stopwatch.StartNew();
            // Each pass runs one Update and one Draw; when wall time falls behind game time the
            // loop ticks again without sleeping, where XNA may skip Draws to catch up.
            while (!this.exiting)
            {
                this.Tick();
                var ahead = this.totalGameTime - clock.Elapsed;
                if (ahead > TimeSpan.Zero)
                {
                    Thread.Sleep(ahead);
                }
            }
        }
    }

    public class GameComponent
    {
        public GameComponent(Game game)
        {
        }
    }

    public class GameTime
    {
        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            this.TotalGameTime = totalGameTime;
            this.ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalGameTime { get; private set; }

        public TimeSpan ElapsedGameTime { get; private set; }
    }

    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four,
    }

    public struct Color
    {
        private readonly byte r;
        private readonly byte g;
        private readonly byte b;
        private readonly byte a;

        private Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(Color color, float alpha)
            : this(color.r, color.g, color.b, (byte)(Math.Clamp(alpha, 0, 1) * 255))
        {
        }

        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0, 255); }
        }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            game.graphicsDeviceManager = this;
        }

        public int PreferredBackBufferWidth { get; set; }

        public int PreferredBackBufferHeight { get; set; }
    }
}
