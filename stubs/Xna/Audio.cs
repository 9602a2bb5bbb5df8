// A stand-in for the XNA Framework 4.0: XACT audio whose project files list names, one per
// line (the engine's its categories, the sound bank's its cues); a cue that plays prints its name.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        private readonly HashSet<string> categories;

        public AudioEngine(string settingsFile)
        {
            this.categories = ReadNames(settingsFile);
        }

        public AudioCategory GetCategory(string name)
        {
            if (!this.categories.Contains(name))
            {
                throw new InvalidOperationException("Unknown audio category: " + name);
            }
            return new AudioCategory();
        }

        /// <summary>
        /// Does nothing in this stub, while the XNA AudioEngine does its periodic audio work in
        /// each Update call.
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// Reads the names in a file relative to the program's folder.
        /// </summary>
        internal static HashSet<string> ReadNames(string file)
        {
            var names = new HashSet<string>();
            foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, file)))
            {
                if (line.Trim().Length > 0)
                {
                    names.Add(line.Trim());
                }
            }
            return names;
        }
    }

    public struct AudioCategory
    {
        private float volume;

        /// <summary>
        /// Only stores the value, which nothing reads, unlike XNA, where this sets the volume of
        /// the category's sounds.
        /// </summary>
        public void SetVolume(float volume)
        {
            this.volume = volume;
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, nonStreamingWaveBankFilename));
        }
    }

    public class SoundBank
    {
        private readonly HashSet<string> cues;

        public SoundBank(AudioEngine audioEngine, string filename)
        {
            this.cues = AudioEngine.ReadNames(filename);
        }

        public Cue GetCue(string name)
        {
            if (!this.cues.Contains(name))
            {
                throw new InvalidOperationException("Unknown cue: " + name);
            }
            return new Cue(name);
        }
    }

    public class Cue
    {
        private readonly string name;

        internal Cue(string name)
        {
            this.name = name;
        }

        public void Play()
        {
            Console.WriteLine("sound: " + this.name);
        }
    }
}
