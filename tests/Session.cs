using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using AskAngela;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

// The stand-ins keep static state (the pad queues, the Guide, the console).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A game as Program makes it, ticked by hand, with each line that it prints caught.
    /// </summary>
    internal sealed class Session : TextWriter
    {
        private readonly TextWriter console = Console.Out;
        private int read;

        public Session()
        {
            Console.SetOut(this);
            this.Game = new Game1();
        }

        public Game1 Game { get; private set; }

        /// <summary>
        /// Each printed line with the tick that printed it.
        /// </summary>
        public List<(int Tick, string Text)> Lines { get; } = new List<(int Tick, string Text)>();

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        private int Ticks { get; set; }

        public override void WriteLine(string value)
        {
            this.Lines.Add((this.Ticks, value));
        }

        public void Wait(double seconds)
        {
            for (var i = 0; i < seconds * 60; i++)
            {
                this.Tick();
            }
        }

        /// <summary>
        /// Ticks until a line not read yet matches, for at most the seconds given; returns its index.
        /// </summary>
        public int Until(Func<string, bool> match, double seconds)
        {
            var end = this.Ticks + seconds * 60;
            while (true)
            {
                for (; this.read < this.Lines.Count; this.read++)
                {
                    if (match(this.Lines[this.read].Text))
                    {
                        return this.read++;
                    }
                }
                Assert.True(this.Ticks < end, "timed out: " + string.Join("\n", this.Lines.Skip(this.Lines.Count - 30)));
                this.Tick();
            }
        }

        /// <summary>
        /// The next line that starts with the prefix.
        /// </summary>
        public string Next(string prefix, double seconds = 1)
        {
            return this.Lines[this.Until(line => line.StartsWith(prefix), seconds)].Text;
        }

        /// <summary>
        /// Waits for the idle clip alone under the frame and the trial menu.
        /// </summary>
        public void Idle()
        {
            this.Until(line => line == @"screen: Video\Clip0024 Frame TrialMenu", 30);
        }

        public int[] List(string name)
        {
            return (int[])typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Game);
        }

        /// <summary>
        /// The clip numbers that a screen line draws, in draw order.
        /// </summary>
        public static int[] Clips(string line)
        {
            return Regex.Matches(line, @"Clip(\d+)").Select(match => int.Parse(match.Groups[1].Value)).ToArray();
        }

        protected override void Dispose(bool disposing)
        {
            Console.SetOut(this.console);
            Guide.SimulateTrialMode = true;
            this.Game.Dispose();
            base.Dispose(disposing);
        }

        private void Tick()
        {
            this.Ticks++;
            this.Game.Tick();
        }
    }
}
