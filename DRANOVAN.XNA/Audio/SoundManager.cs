using System.IO;
using Microsoft.Xna.Framework.Audio;

namespace DRANOVAN.XNA.Audio
{
    /// <summary>
    /// The game's one XACT project: its engine, wave bank and sound bank.
    /// </summary>
    public sealed class SoundManager
    {
        private static readonly SoundManager instance = new SoundManager();

        private AudioEngine engine;
        private WaveBank waveBank;
        private SoundBank soundBank;

        private SoundManager()
        {
        }

        public static SoundManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Loads Content/name.xgs, .xwb and .xsb.
        /// </summary>
        public void Load(string name)
        {
            var path = Path.Combine("Content", name);
            this.engine = new AudioEngine(path + ".xgs");
            this.waveBank = new WaveBank(this.engine, path + ".xwb");
            this.soundBank = new SoundBank(this.engine, path + ".xsb");
        }

        public AudioCategory GetCatagory(string name)
        {
            return this.engine.GetCategory(name);
        }

        /// <summary>
        /// Plays a new instance of the cue and returns it.
        /// </summary>
        public Cue PlayInstance(string cueName)
        {
            var cue = this.soundBank.GetCue(cueName);
            cue.Play();
            return cue;
        }

        public void Update()
        {
            if (this.engine != null)
            {
                this.engine.Update();
            }
        }
    }
}
