using DRANOVAN.XNA.Audio;
using DRANOVAN.XNA.Drawing.UI;
using DRANOVAN.XNA.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace DRANOVAN.XNA
{
    /// <summary>
    /// The base of a game: each frame polls the pads, runs the screens and updates the sound,
    /// then draws the screens.
    /// </summary>
    public class DRANOVANGame : Game
    {
        private readonly InputManager inputManager = new InputManager();

        /// <summary>
        /// Sets the back buffer to the size of the screen mode; content loads from "Content".
        /// </summary>
        public DRANOVANGame(ScreenModes screenMode)
        {
            var graphics = new GraphicsDeviceManager(this);
            switch (screenMode)
            {
                case ScreenModes.HDSize:
                    graphics.PreferredBackBufferWidth = 1280;
                    graphics.PreferredBackBufferHeight = 720;
                    break;
            }
            this.Content.RootDirectory = "Content";
            this.ScreenManager = new ScreenManager();
        }

        /// <summary>
        /// Made in Initialize, for the screens to draw with.
        /// </summary>
        public SpriteBatch SpriteBatch { get; private set; }

        public ScreenManager ScreenManager { get; private set; }

        /// <summary>
        /// Opens the marketplace for the player, so that a trial can be bought.
        /// </summary>
        public void ShowMarketPlace(PlayerIndex player)
        {
            Guide.ShowMarketplace(player);
        }

        protected override void Initialize()
        {
            this.SpriteBatch = new SpriteBatch(this.GraphicsDevice);
            base.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            this.inputManager.Update();
            this.ScreenManager.Update(gameTime, this.inputManager);
            SoundManager.Instance.Update();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            this.ScreenManager.Draw(this.GraphicsDevice);
            base.Draw(gameTime);
        }
    }
}
