// A stand-in for the XNA Framework 4.0: the renderer draws nothing; a sprite batch prints the
// names of the textures that a frame draws.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        internal GraphicsDevice(int width, int height)
        {
            this.Viewport = new Viewport(width, height);
        }

        public Viewport Viewport { get; private set; }

        public void Clear(Color color)
        {
        }
    }

    public struct Viewport
    {
        private readonly int width;
        private readonly int height;

        internal Viewport(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// A screen with no overscan: the whole viewport is safe.
        /// </summary>
        public Rectangle TitleSafeArea
        {
            get { return new Rectangle(0, 0, this.width, this.height); }
        }
    }

    public class Texture2D
    {
        internal Texture2D(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// The asset that the texture was loaded from.
        /// </summary>
        public string Name { get; private set; }
    }

    public class SpriteBatch
    {
        private readonly List<string> drawn = new List<string>();
        private string previous;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
        }

        public void Begin()
        {
            this.drawn.Clear();
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            this.drawn.Add(texture.Name);
        }

        /// <summary>
        /// Prints the frame's textures, in draw order, when they differ from the last frame's.
        /// </summary>
        public void End()
        {
            var frame = string.Join(" ", this.drawn);
            if (frame != this.previous)
            {
                this.previous = frame;
                Console.WriteLine("screen: " + frame);
            }
        }
    }
}
