// A stand-in for the XNA Framework 4.0: a video clip plays on the game clock and shows one
// texture named after its asset.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped,
        Playing,
        Paused,
    }

    public class Video
    {
        internal Video(string name, TimeSpan duration, int width, int height)
        {
            this.Name = name;
            this.Duration = duration;
            this.Width = width;
            this.Height = height;
        }

        internal string Name { get; private set; }

        public TimeSpan Duration { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }

    public sealed class VideoPlayer : IDisposable
    {
        private TimeSpan started;
        private bool playing;

        public Video Video { get; private set; }

        public float Volume { get; set; }

        /// <summary>
        /// Playing from Play until Stop, or until the position reaches the clip's duration.
        /// </summary>
        public MediaState State
        {
            get
            {
                return this.playing && Game.Clock - this.started < this.Video.Duration
                    ? MediaState.Playing
                    : MediaState.Stopped;
            }
        }

        public TimeSpan PlayPosition
        {
            get { return this.State == MediaState.Playing ? Game.Clock - this.started : TimeSpan.Zero; }
        }

        public void Play(Video video)
        {
            this.Video = video;
            this.started = Game.Clock;
            this.playing = true;
        }

        public void Stop()
        {
            this.playing = false;
        }

        public Texture2D GetTexture()
        {
            return new Texture2D(this.Video.Name);
        }

        public void Dispose()
        {
            this.Stop();
        }
    }
}
