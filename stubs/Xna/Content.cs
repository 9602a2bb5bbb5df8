// A stand-in for the XNA Framework 4.0: content is read from plain files, <asset>.png for a
// texture and <asset>.txt ("seconds width height") for a video clip.
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        internal ContentManager()
        {
        }

        public string RootDirectory { get; set; }

        /// <summary>
        /// Loads a texture or a video clip; the asset name is relative to RootDirectory in the
        /// program's folder and may use backslashes.
        /// </summary>
        public T Load<T>(string assetName)
        {
            var path = Path.Combine(
                AppContext.BaseDirectory,
                this.RootDirectory ?? string.Empty,
                assetName.Replace('\\', Path.DirectorySeparatorChar));
            if (typeof(T) == typeof(Texture2D))
            {
                Find(path + ".png", assetName);
                return (T)(object)new Texture2D(assetName);
            }
            if (typeof(T) == typeof(Video))
            {
                var fields = File.ReadAllText(Find(path + ".txt", assetName))
                    .Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                return (T)(object)new Video(
                    assetName,
                    TimeSpan.FromSeconds(double.Parse(fields[0], CultureInfo.InvariantCulture)),
                    int.Parse(fields[1], CultureInfo.InvariantCulture),
                    int.Parse(fields[2], CultureInfo.InvariantCulture));
            }
            throw new ContentLoadException("No reader for " + typeof(T).Name + ": " + assetName);
        }

        private static string Find(string file, string assetName)
        {
            if (!File.Exists(file))
            {
                throw new ContentLoadException("Asset not found: " + assetName);
            }
            return file;
        }
    }

    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }
}
