/*
 * Plays numbered video clips on an XNA screen, cross-fading between two VideoPlayer instances and
 * choosing each next clip from random lists in response to gamepad buttons and idle timers.
 * LoadContent loads every clip it can find and checks the clip lists against them. It then queues
 * the opening clips and hooks three screen events. Each frame, gameScreen_ProcessingInput reacts
 * to buttons by changing currentMode, filling or clearing playList, or calling SwitchTo.
 * gameScreen_Updating advances timers, promotes player 2 to player 1 when a fade ends, and starts
 * the next clip near each clip's end, while gameScreen_BeforeDraw renders both players and the
 * menu overlays. The trial or full clip set is reselected from Guide.IsTrialMode on every update.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using DRANOVAN.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using DRANOVAN.XNA.Drawing;
using DRANOVAN.XNA.Drawing.UI;
using DRANOVAN.XNA.Input;
using DRANOVAN.XNA.Audio;
#endregion

namespace AskAngela
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : DRANOVANGame
    {
        /// <summary>
        /// videoPlayer1 shows the current clip. videoPlayer2 holds the incoming clip during a fade
        /// and is replaced by a new player each time it is promoted.
        /// </summary>
        VideoPlayer videoPlayer1 = new VideoPlayer();
        VideoPlayer videoPlayer2 = new VideoPlayer();
        /// <summary>
        /// videos maps a clip number to its loaded Video, and videoLookup is the reverse map, used
        /// to learn which clip a player is showing. Only clips that loaded appear in either map.
        /// </summary>
        Dictionary<int, Video> videos = new Dictionary<int, Video>();
        Dictionary<Video, int> videoLookup = new Dictionary<Video, int>();
        /// <summary>
        /// Set of clip numbers that count as idle for IsIdle and for play-all. Only the keys are
        /// read, and every value is true.
        /// </summary>
        Dictionary<int, bool> idleClipLookup = new Dictionary<int, bool>();
        Random rand = new Random();
        Screen gameScreen = new Screen(true, false);

        Texture2D frameImage;
        Texture2D fullMenu;
        Texture2D trialMenu;
        Texture2D playbackMenu;
        Texture2D upsellMenu;
        Texture2D urlScreen;
        Texture2D tooFastScreen;

        /// <summary>
        /// Length of every cross-fade. It is also how long before a clip's end the next clip is
        /// started.
        /// </summary>
        TimeSpan blendTime = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Time left in the current fade. It is zero when no fade is running.
        /// </summary>
        TimeSpan blendRemaining = TimeSpan.Zero;

        /// <summary>
        /// Countdown to the next attempt at a random idle variation. After each expiry it is reset
        /// to a value between 20 and 50 seconds.
        /// </summary>
        TimeSpan nextIdle = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Time since a non-idle clip last played. It starts above the one-second threshold used
        /// for input, so the first A press is never treated as too fast.
        /// </summary>
        TimeSpan timeSinceLastIdle = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Countdown to the next ambient sound. The first sound comes after 20 seconds, then one
        /// every 5 to 25 seconds.
        /// </summary>
        TimeSpan nextSound = TimeSpan.FromSeconds(20);

        Cue backgroundMusic;
        AudioCategory musicCategory;

        /// <summary>
        /// _showUI is toggled by Start in full mode. showTooFast is set when A brings a slow-down
        /// clip and is cleared once idle has lasted more than a second.
        /// </summary>
        private bool _showUI = true;
        private bool showTooFast = false;

        /// <summary>
        /// The controller that last pressed Start, X, Y or A. It is passed to ShowMarketPlace and
        /// is the one that vibrates during clip 124.
        /// </summary>
        PlayerIndex lastPressed;

        /// <summary>
        /// Clip numbers with fixed roles. Idle is the base loop that NextVideo falls back to when
        /// playList is empty.
        /// </summary>
        enum SpecialClips
        {
            Idle = 24,
            Welcome = 45,            
            PressA = 54,
            PressAforFortune = 56,
            NotWorth80 = 80,
            BigBoyuComeBack = 98,
            InternetPlug = 104,
            Upsell = 64,
        };

        /// <summary>
        /// In trial mode, one of these replaces a fortune half the time once more than three
        /// fortunes have been given.
        /// </summary>
        int[] UpsellClips = new int[] { 
            60, //  Clip0060
            62, //  Clip0062
            63, //  Clip0063
            73, //  Clip0073
            74, //  Clip0074
            76, //  Clip0076
        };

        /// <summary>
        /// Played once trial mode ends after a purchase request. Its only entry, 66, is also kept
        /// out of play-all.
        /// </summary>
        int[] BuyConfirmClips = new int[] { 
            66, //  Clip0066
        };

        /// <summary>
        /// One of these is picked at random when leaving. ExitMode then exits once both players
        /// have stopped.
        /// </summary>
        int[] ByeClips = new int[] { 
            49, //  Clip0049
            148, //  Clip0148
        };
        /// <summary>
        /// PlayMode answers A presses. UpsellMode is the trial exit menu. PlayAllMode runs every
        /// non-idle clip in queue order. ExitMode waits for the goodbye clip and then exits.
        /// </summary>
        enum GameMode
        {
            PlayMode,
            UpsellMode,
            PlayAllMode,
            ExitMode,
        }

        GameMode currentMode = GameMode.PlayMode;
        /// <summary>
        /// Clips to play next, in order. NextVideo dequeues from it and plays Idle when it is
        /// empty.
        /// </summary>
        Queue<int> playList = new Queue<int>();

        /// <summary>
        /// The active clip lists. SetClips points them at the Trial or Full arrays, and they stay
        /// null until LoadContent calls it.
        /// </summary>
        int[] IdleClips = null;
        float[] IdleWeights = null;
        int[] StandardClips = null;
        int[] HumorousClips = null;
        int[] SlowDownClips = null;
        int[] WelcomeClips = null;

        /// <summary>
        /// Trial idle variations. They pair by position with TrialIdleWeights, because PickIndex
        /// draws an index from the weights that is then used on this list.
        /// </summary>
        int[] TrialIdleClips = new int[] { 
            54, // Clip0054
            56, //  Clip0056
            95, //  Clip0095
            4, //  Clip0004
            135, //  Clip0135
            82, //  Clip0082
            104, //  Clip0104
        };
        /// <summary>
        /// Relative weights that sum to 20.5. For example, clip 54 has weight 5, so it is picked
        /// with chance 5 / 20.5, about 24 percent.
        /// </summary>
        float[] TrialIdleWeights = new float[] { 
            5, // Clip0054
            5, //  Clip0056
            4, //  Clip0095
            2, //  Clip0004
            1, //  Clip0135
            0.5f, //  Clip0082
            3, // Clip0104
        };
        /// <summary>
        /// Trial fortune clips, picked uniformly. They are the default answer to an idle A press.
        /// </summary>
        int[] TrialStandardClips = new int[] {
            6, //  Clip0006
            8, //  Clip0008
            10, //  Clip0010
            12, //  Clip0012
            13, //  Clip0013
            14, //  Clip0014
            15, //  Clip0015
            18, //  Clip0018
            19, //  Clip0019
            20, //  Clip0020
            21, //  Clip0021
            22, //  Clip0022
            26, //  Clip0026
            27, //  Clip0027
            28, //  Clip0028
            29, //  Clip0029
            30, //  Clip0030
            31, //  Clip0031
            32, //  Clip0032
            33, //  Clip0033
            36, //  Clip0036
            38, //  Clip0038
            41, //  Clip0041
            42, //  Clip0042
            84, //  Clip0084
            125, //  Clip0125
            126, //  Clip0126
        };
        /// <summary>
        /// Trial humorous clips. They replace a standard clip half the time once more than three
        /// fortunes have been given.
        /// </summary>
        int[] TrialHumorousClips = new int[]{
            92, //  Clip0092
            77, //  Clip0077
            89, //  Clip0089
            90, //  Clip0090
            94, //  Clip0094
            97, //  Clip0097
            100, //  Clip0100
            124, //  Clip0124
            129, //  Clip0129
            131, //  Clip0131
            140, //  Clip0140
        };
        /// <summary>
        /// Played when A comes within one second of the last non-idle clip ending, once at least
        /// three fortunes have been given.
        /// </summary>
        int[] TrialSlowDownClips = new int[]{
            87, //  Clip0087
            88, //  Clip0088
            118, //  Clip0118
            128, //  Clip0128
        };

        int[] TrialWelcomeClips = new int[] { 
            45, //  Clip0045
        };

        /// <summary>
        /// Full-game idle variations, paired by position with FullIdleWeights.
        /// </summary>
        int[] FullIdleClips = new int[] { 
            54, // Clip0054
            56, //  Clip0056
            95, //  Clip0095
            4, //  Clip0004
            5, //  Clip0005
            111, //  Clip0111
            135, //  Clip0135
            109, //  Clip0109
            82, //  Clip0082
            141, //  Clip0141
            104, //  Clip0104
        };
        /// <summary>
        /// These weights sum to 23.75. For example, clip 141 (weight 0.25) comes up about 1 percent
        /// of the time, and clips 54 and 56 each about 21 percent.
        /// </summary>
        float[] FullIdleWeights = new float[] { 
            5, // Clip0054
            5, //  Clip0056
            4, //  Clip0095
            2, //  Clip0004
            2, //  Clip0005
            0.5f, //  Clip0111
            1, //  Clip0135
            0.5f, //  Clip0109
            0.5f, //  Clip0082
            0.25f, //  Clip0141
            3, // Clip0104
        };
        /// <summary>
        /// Full-game fortune clips. They include every trial standard clip plus more.
        /// </summary>
        int[] FullStandardClips = new int[] {
            6, //  Clip0006
            8, //  Clip0008
            9, //  Clip0009
            10, //  Clip0010
            11, //  Clip0011
            12, //  Clip0012
            13, //  Clip0013
            14, //  Clip0014
            15, //  Clip0015
            16, //  Clip0016
            18, //  Clip0018
            19, //  Clip0019
            20, //  Clip0020
            21, //  Clip0021
            22, //  Clip0022
            25, //  Clip0025
            26, //  Clip0026
            27, //  Clip0027
            28, //  Clip0028
            29, //  Clip0029
            30, //  Clip0030
            31, //  Clip0031
            32, //  Clip0032
            33, //  Clip0033
            35, //  Clip0035
            36, //  Clip0036
            37, //  Clip0037
            38, //  Clip0038
            39, //  Clip0039
            40, //  Clip0040
            41, //  Clip0041
            42, //  Clip0042
            84, //  Clip0084
            125, //  Clip0125
            126, //  Clip0126
        };
        /// <summary>
        /// Full-game humorous clips, used by the same rule as the trial list.
        /// </summary>
        int[] FullHumorousClips = new int[]{
            92, //  Clip0092
            77, //  Clip0077
            79, //  Clip0079
            86, //  Clip0086
            89, //  Clip0089
            90, //  Clip0090
            94, //  Clip0094
            97, //  Clip0097
            100, //  Clip0100
            107, //  Clip0107
            121, //  Clip0121
            124, //  Clip0124
            127, //  Clip0127
            129, //  Clip0129
            131, //  Clip0131
            132, //  Clip0132
            140, //  Clip0140
            70, //  Clip0070
            71, //  Clip0071
            72, //  Clip0072
        };
        /// <summary>
        /// Full-game slow-down clips, used by the same rule as the trial list.
        /// </summary>
        int[] FullSlowDownClips = new int[]{
            87, //  Clip0087
            88, //  Clip0088
            103,
            118, //  Clip0118
            139,
            128, //  Clip0128
        };
        /// <summary>
        /// Full-game welcome clips.
        /// </summary>
        int[] FullWelcomeClips = new int[] {
            45, //  Clip0045
            113, //  Clip0113
            115, //  Clip0115
        };

        /// <summary>
        /// Registers the gamer services component that the Guide.IsTrialMode checks below rely on.
        /// </summary>
        public Game1()
            : base(ScreenModes.HDSize) {

            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
        }
        /// <summary>
        /// Points the active lists at one set by assigning array references, so nothing is copied.
        /// Updating calls it every frame, so the lists follow the trial state as it changes.
        /// </summary>
        private void SetClips(bool trial)
        {
            if (trial)
            {
                IdleClips = TrialIdleClips;
                IdleWeights = TrialIdleWeights;
                StandardClips = TrialStandardClips;
                HumorousClips = TrialHumorousClips;
                SlowDownClips = TrialSlowDownClips;
                WelcomeClips = TrialWelcomeClips;
            }
            else
            {
                IdleClips = FullIdleClips;
                IdleWeights = FullIdleWeights;
                StandardClips = FullStandardClips;
                HumorousClips = FullHumorousClips;
                SlowDownClips = FullSlowDownClips;
                WelcomeClips = FullWelcomeClips;
            }
        }
        /// <summary>
        /// Throws ApplicationException at the first clip number that has no loaded video. This
        /// stops start-up early instead of failing later on a videos lookup.
        /// </summary>
        void ValidateList(int[] list)
        {
            foreach (int index in list)
            {
                if (!videos.ContainsKey(index))
                {
                    throw new System.ApplicationException();
                }
            }
        }

        /// <summary>
        /// Roulette pick: roll a number below the total weight and return the first index whose
        /// running sum reaches it. For example, with weights {5,5,4} the total is 14, and a roll of
        /// 7 passes 5 and stops at 10, so it returns 1. An empty array falls through to return 0.
        /// </summary>
        int PickIndex(float[] weights)
        {
            float sum = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                sum += weights[i];
            }
            float roll = (float)(rand.NextDouble() * sum);

            sum = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                sum += weights[i];
                if (sum >= roll)
                {
                    return i;
                }
            }

            return 0;
        }
        /// <summary>
        /// list and weights must be parallel and of equal length, because the index is drawn from
        /// weights and used on list.
        /// </summary>
        int PickRandom(int[] list, float[] weights)
        {
            int index = PickIndex(weights);
            return list[index];
        }

        /// <summary>
        /// True only while player 1 is playing the Welcome clip. BeforeDraw uses it to hide the
        /// menus during the welcome.
        /// </summary>
        bool IsWelcome
        {
            get
            {
                if (this.videoPlayer1.State == MediaState.Playing)
                {
                    if (this.videoLookup[this.videoPlayer1.Video] == (int)SpecialClips.Welcome)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// False as soon as either playing player shows a clip outside idleClipLookup. When both
        /// players are stopped it counts as idle.
        /// </summary>
        bool IsIdle
        {
            get
            {
                if (this.videoPlayer2.State == MediaState.Playing)
                {
                    if (!idleClipLookup.ContainsKey(videoLookup[this.videoPlayer2.Video]))
                    {
                        return false;
                    }
                }
                if (this.videoPlayer1.State == MediaState.Playing)
                {
                    if (!idleClipLookup.ContainsKey(videoLookup[this.videoPlayer1.Video]))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        void Click()
        {
            SoundManager.Instance.PlayInstance("Click");            
        }
        void Dong()
        {
            SoundManager.Instance.PlayInstance("Dong");
        }

        /// <summary>
        /// isRumbling makes ThunderCrack play only when vibration starts. fortunesGiven counts the
        /// standard and humorous picks. initiateBuy stays set until trial mode ends.
        /// </summary>
        bool isRumbling = false;
        int fortunesGiven = 0;
        bool initiateBuy = false;
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent() {
            // The screen is pushed before its events are hooked and before any content loads.
            ScreenManager.PushScreen(gameScreen);

            // The sound bank must be loaded before the category lookup and the music cue below.
            SoundManager.Instance.Load("Sounds");
            musicCategory = SoundManager.Instance.GetCatagory("Music");
            backgroundMusic = SoundManager.Instance.PlayInstance("Music");

            gameScreen.ProcessingInput += new EventHandler<InputEventArgs>(gameScreen_ProcessingInput);
            gameScreen.BeforeDraw += new EventHandler<DRANOVAN.XNA.Drawing.DrawEventArgs>(gameScreen_BeforeDraw);
            gameScreen.Updating += new EventHandler<DRANOVAN.XNA.Drawing.UpdateEventArgs>(gameScreen_Updating);

            var prefix = "Video\\Clip";
            // Clip numbers 4 to 148 become zero-padded names, e.g. 7 -> "Video\Clip0007". Missing
            // clips are skipped here; ValidateList below throws at start-up if a clip list names
            // one.
            for (var i = 4; i <= 148; i++)
            {
                var name = prefix + i.ToString("D4");

                // Any load failure is swallowed, so that clip number is simply left out of both
                // maps.
                try
                {
                    videos[i] = Content.Load<Video>(name);
                    videoLookup[videos[i]] = i;
                }
                catch
                {

                }
            }
            fullMenu = Content.Load<Texture2D>("FullMenu");
            trialMenu= Content.Load<Texture2D>("TrialMenu");
            playbackMenu = Content.Load<Texture2D>("playbackMenu");
            upsellMenu = Content.Load<Texture2D>("UpsellMenu");
            urlScreen = Content.Load<Texture2D>("UrlScreen");
            tooFastScreen = Content.Load<Texture2D>("TooFastScreen");
            frameImage = Content.Load<Texture2D>("Frame");

            // Runs after every clip load has been tried. Both trial and full lists are checked, so
            // whichever set SetClips picks later only names loaded clips.
            foreach (var list in new[] { UpsellClips, BuyConfirmClips, ByeClips,
                TrialIdleClips, TrialStandardClips, TrialHumorousClips, TrialSlowDownClips, TrialWelcomeClips,
                FullIdleClips, FullStandardClips, FullHumorousClips, FullSlowDownClips, FullWelcomeClips })
            {
                ValidateList(list);
            }

            // Starts with the full set. The first update reselects it from the trial state.
            SetClips(false);

            // Idle (24) is in neither idle list, so it is added here so that IsIdle holds while
            // the base loop plays.
            this.idleClipLookup[(int)SpecialClips.Idle] = true;

            foreach (int index in FullIdleClips)
            {
                this.idleClipLookup[index] = true;
            }
            foreach (int index in TrialIdleClips)
            {
                this.idleClipLookup[index] = true;
            }


            // Opening sequence. On the first update both players are stopped, so NextVideo
            // dequeues Welcome and the rest follow as each clip nears its end.
            this.playList.Enqueue((int)SpecialClips.Welcome);
            this.playList.Enqueue((int)SpecialClips.PressA);
            this.playList.Enqueue((int)SpecialClips.Idle);

            this.musicCategory.SetVolume(0.5f);
        }

        /// <summary>
        /// Starts a cross-fade. Player 1 is muted at once so only the incoming clip is heard, while
        /// its picture stays visible under the fade. blendRemaining counts down from blendTime, and
        /// Updating promotes player 2 when it passes zero.
        /// </summary>
        void SwitchTo(Video nextVideo)
        {
            this.videoPlayer1.Volume = 0;
            this.videoPlayer2.Play(nextVideo);
            this.blendRemaining = this.blendTime;
        }
        /// <summary>
        /// Takes the next queued clip, or Idle if the queue is empty, and cross-fades to it through
        /// SwitchTo.
        /// </summary>
        void NextVideo()
        {
            Video video;
            if (this.playList.Count > 0)
            {
                var index = this.playList.Dequeue();
                video = videos[index];
                this.videoPlayer2.Play(video);
            }
            else
            {
                video = videos[(int)SpecialClips.Idle];
            }

            SwitchTo(video);
        }

        /// <summary>
        /// Runs once per frame, in this order: mode fixes, the ambient sound, the buy confirmation,
        /// the exit check, clip set selection, idle timers, the fade promotion, and finally
        /// starting the next clip.
        /// </summary>
        void gameScreen_Updating(object sender, DRANOVAN.XNA.Drawing.UpdateEventArgs e)
        {
            // If the game leaves trial mode while the upsell menu is open, it returns to normal
            // play.
            if (!Guide.IsTrialMode)
            {
                if (this.currentMode == GameMode.UpsellMode)
                {
                    this.currentMode = GameMode.PlayMode;
                }
            }

            this.nextSound -= e.GameTime.ElapsedGameTime;
            if (this.nextSound < TimeSpan.Zero)
            {
                SoundManager.Instance.PlayInstance("Ambient");
                this.nextSound = TimeSpan.FromSeconds(5 + rand.NextDouble() * 20);
            }

            // Play-all ends only when the queue is empty and no fade is running.
            if (this.currentMode == GameMode.PlayAllMode)
            {
                if (this.playList.Count == 0 && this.videoPlayer2.State == MediaState.Stopped)
                {
                    this.currentMode = GameMode.PlayMode;
                }
            }

            // While still in trial mode the request stays pending. Once trial mode ends, one buy
            // confirmation clip cross-fades in.
            if (this.initiateBuy)
            {
                if (!Guide.IsTrialMode)
                {
                    this.initiateBuy = false;
                    this.SwitchTo(this.videos[this.BuyConfirmClips[rand.Next(this.BuyConfirmClips.Length)]]);
                }
            }

            switch (this.currentMode)
            {
                // The exit waits until both the outgoing and incoming players have stopped, so the
                // goodbye clip plays to its end.
                case GameMode.ExitMode:
                    if (this.videoPlayer1.State != MediaState.Playing && this.videoPlayer2.State != MediaState.Playing)
                    {
                        Exit();
                    }
                    break;
            }

            // Reapplied every frame, so a purchase switches the active lists without a restart.
            this.SetClips(Guide.IsTrialMode);

            // The timer grows each frame but is reset while any non-idle clip plays. It therefore
            // measures time since the last non-idle clip finished.
            this.timeSinceLastIdle += e.GameTime.ElapsedGameTime;
            if (!this.IsIdle)
            {
                this.timeSinceLastIdle = TimeSpan.Zero;
            }
           
            this.nextIdle -= e.GameTime.ElapsedGameTime;
            // Each time the countdown expires it is reset. A variation starts only if nothing is
            // queued, no fade is running, and player 1 shows the base Idle clip, so the attempt is
            // otherwise skipped until the next expiry.
            if (this.nextIdle <= TimeSpan.Zero)
            {
                this.nextIdle = TimeSpan.FromSeconds(rand.NextDouble() * 30 + 20);
                if (this.playList.Count == 0 &&
                    this.videoPlayer2.State != MediaState.Playing &&
                    this.videoLookup[this.videoPlayer1.Video] == (int)SpecialClips.Idle)
                {
                    var index = PickRandom(this.IdleClips, this.IdleWeights);

                    // When clip 82 is picked, the Tap124 sound also plays.
                    if (index == 82)
                    {
                        SoundManager.Instance.PlayInstance("Tap124");
                    }

                    this.SwitchTo(this.videos[index]);
                }
            }

            // blendRemaining counts down only while player 2 plays. When it passes zero, or player
            // 1 has already stopped, player 2 is promoted and a fresh player takes its place.
            if (this.videoPlayer2.State == MediaState.Playing)
            {
                this.blendRemaining -= e.GameTime.ElapsedGameTime;

                if (this.videoPlayer1.State != MediaState.Playing || this.blendRemaining < TimeSpan.Zero)
                {
                    this.videoPlayer1.Dispose();
                    this.videoPlayer1 = this.videoPlayer2;
                    this.videoPlayer2 = new VideoPlayer();

                    this.blendRemaining = TimeSpan.Zero;
                }
            }
            // Except when exiting, the next clip starts blendTime before the current one ends. For
            // example, a 10-second clip at 9.2 seconds has 0.8 seconds left, which is within 1
            // second, so NextVideo begins the fade.
            switch (this.currentMode)
            {
                case GameMode.ExitMode:
                    break;
                default:
                    if (this.videoPlayer1.State == MediaState.Playing &&
                        this.videoPlayer2.State != MediaState.Playing)
                    {
                        var video = this.videoPlayer1.Video;
                        var remaining = video.Duration - this.videoPlayer1.PlayPosition;

                        if (remaining <= this.blendTime)
                        {
                            NextVideo();
                        }
                    }
                    // Both players stopped happens at start-up and after play-all stops them. The
                    // next clip then starts without a fade partner.
                    if (this.videoPlayer1.State != MediaState.Playing &&
                        this.videoPlayer2.State != MediaState.Playing)
                    {
                        NextVideo();
                    }
                    break;
            }
        }
        /// <summary>
        /// Draws, in layers: player 1, player 2 faded over it, the frame, a mode menu, then the URL
        /// or too-fast overlay.
        /// </summary>
        void gameScreen_BeforeDraw(object sender, DrawEventArgs e)
        {
            e.Device.Clear(Color.Black);
            this.SpriteBatch.Begin();
            if (this.videoPlayer1.State == MediaState.Playing)
            {
                var video = this.videoPlayer1.Video;
                // The video is scaled by 1.5 and centred in 1280x720 with integer math. For
                // example, a 640x360 video becomes 960x540 at (160, 90).
                var width = video.Width * 3 / 2;
                var height = video.Height * 3 / 2;
                this.SpriteBatch.Draw(
                    this.videoPlayer1.GetTexture(),
                    new Rectangle((1280 - width) / 2, (720 - height) / 2, width, height),
                    Color.White);

                if (this.videoPlayer2.State == MediaState.Playing)
                {
                    // Alpha rises from 0 to 1 as blendRemaining falls from blendTime to 0. Halfway
                    // through the one-second fade it is 0.5.
                    var alpha = (float)(1 - this.blendRemaining.TotalSeconds / this.blendTime.TotalSeconds);

                    // Player 2 uses the same rectangle as player 1, so the incoming clip lies
                    // exactly over the outgoing one.
                    this.SpriteBatch.Draw(
                        this.videoPlayer2.GetTexture(),
                        new Rectangle((1280 - width) / 2, (720 - height) / 2, width, height),
                        new Color(Color.White, alpha));

                }
            }

            // The frame texture covers the whole 1280x720 area and sits above the video.
            this.SpriteBatch.Draw(frameImage, new Rectangle(0, 0, 1280, 720), Color.White);
            // Menus and overlays are drawn into the title-safe area, not the full screen.
            var safeRect = GraphicsDevice.Viewport.TitleSafeArea;
            if (this._showUI && !this.IsWelcome)
            {
                switch (this.currentMode)
                {
                    case GameMode.PlayAllMode:
                        this.SpriteBatch.Draw(playbackMenu, safeRect, Color.White);
                        break;
                    case GameMode.UpsellMode:
                        this.SpriteBatch.Draw(upsellMenu, safeRect, Color.White);
                        break;
                    case GameMode.PlayMode:
                        // In play mode the menu appears only while idle, so it is hidden during
                        // fortunes.
                        if (this.IsIdle)
                        {
                            if (Guide.IsTrialMode)
                            {
                                this.SpriteBatch.Draw(trialMenu, safeRect, Color.White);
                            }
                            else
                            {
                                this.SpriteBatch.Draw(fullMenu, safeRect, Color.White);
                            }
                        }
                        break;
                }
            }

            // While the InternetPlug clip plays, the URL screen is shown, and specialHandled keeps
            // the too-fast overlay from drawing over it.
            bool specialHandled = false;
            if (this.videoPlayer1.State == MediaState.Playing)
            {
                var index = this.videoLookup[this.videoPlayer1.Video];
                switch (index)
                {
                    case (int)SpecialClips.InternetPlug:
                        specialHandled = true;
                        this.SpriteBatch.Draw(
                            this.urlScreen,
                            safeRect,
                            Color.White);
                        break;
                }
            }

            // The too-fast overlay is drawn only in play mode and only until idle has lasted more
            // than a second.
            if (this.showTooFast && !specialHandled && this.currentMode == GameMode.PlayMode)
            {
                this.SpriteBatch.Draw(
                    this.tooFastScreen,
                    safeRect,
                    Color.White);
            }

            this.SpriteBatch.End();
        }

        /// <summary>
        /// Handles vibration for clip 124 first, then the Start button in any mode, then the
        /// buttons for the current mode.
        /// </summary>
        void gameScreen_ProcessingInput(object sender, InputEventArgs e)
        {
            if (this.timeSinceLastIdle > TimeSpan.FromSeconds(1))
            {
                this.showTooFast = false;
            }
            // playLightning is true only while player 1 plays clip 124 past 6.5 seconds. While it
            // holds, the last-pressed controller vibrates at full strength; otherwise every
            // controller is stopped each frame.
            var playLightning = false;
            int playingIndex;
            if (this.videoPlayer1.State == MediaState.Playing)
            {
                if (this.videoLookup.TryGetValue(this.videoPlayer1.Video, out playingIndex))
                {
                    if (playingIndex == 124)
                    {
                        // True from 6.5 seconds into clip 124 on.
                        if (this.videoPlayer1.PlayPosition.TotalSeconds > 6.5)
                        {
                            playLightning = true;
                        }
                    }
                }
            }
                if (playLightning)
                {
                    if(!this.isRumbling)
                    {
                        SoundManager.Instance.PlayInstance("ThunderCrack");
                    }
                    
                    this.isRumbling = true;

                    e.InputManager.Controllers[(int)lastPressed].SetVibration(1, 1);
                }
                else
                {
                    this.isRumbling = false;
                    foreach (GameController controller in e.InputManager.Controllers)
                    {
                        controller.SetVibration(0, 0);
                    }
                }
              
            

            // In trial mode Start requests a purchase. In the full game it toggles the menu
            // overlay.
            if (e.InputManager.ButtonsPressed.Start == ButtonState.Pressed)
            {
                if (this.currentMode == GameMode.PlayMode ||
                    this.currentMode == GameMode.PlayAllMode)
                {
                   
                    if (Guide.IsTrialMode)
                    {
                        this.initiateBuy = true;
                        // Records the first controller whose Start went down this frame. If none
                        // matches, the previous lastPressed is kept.
                        foreach (GameController controller in e.InputManager.Controllers)
                        {
                            if (controller.PressedButtons.Start == ButtonState.Pressed)
                            {
                                this.lastPressed = controller.PlayerIndex;
                                break;
                            }
                        }
                        ShowMarketPlace(this.lastPressed);
                    }
                    else
                    {
                        Click();
                        this._showUI = !this._showUI;
                    }
                }
            }

            switch (this.currentMode)
            {
                case GameMode.PlayAllMode:
                    // Back leaves play-all and drops the rest of the queue. The current clip is
                    // still allowed to finish.
                    if (e.InputManager.ButtonsPressed.Back == ButtonState.Pressed)
                    {
                        this.currentMode = GameMode.PlayMode;
                        this.playList.Clear();
                        Click();
                    }
                    break;
                case GameMode.PlayMode:
                    // In trial mode X or Y also requests a purchase, recording the first
                    // controller that pressed either button.
                    if (Guide.IsTrialMode && (e.InputManager.ButtonsPressed.Y == ButtonState.Pressed ||
                        e.InputManager.ButtonsPressed.X == ButtonState.Pressed))
                    {
                        foreach (GameController controller in e.InputManager.Controllers)
                        {
                            if (controller.PressedButtons.Y == ButtonState.Pressed ||
                                controller.PressedButtons.X == ButtonState.Pressed)
                            {
                                this.lastPressed = controller.PlayerIndex;
                                break;
                            }
                        }
                        this.initiateBuy = true;
                        ShowMarketPlace(this.lastPressed);
                    }
                    if (!Guide.IsTrialMode)
                    {
                        // X starts play-all in the full game.
                        if (e.InputManager.ButtonsPressed.X == ButtonState.Pressed)
                        {
                            // This clears any pending buy request, so the confirmation clip does
                            // not play over play-all.
                            initiateBuy = false;
                            this.currentMode = GameMode.PlayAllMode;

                            // Both players are stopped so that the next update finds them idle and
                            // starts the first queued clip.
                            this.videoPlayer1.Stop();
                            this.videoPlayer2.Stop();
                            this.playList.Clear();
                            // Queues every loaded clip except idle ones and the buy confirmation
                            // 66, in the order the dictionary enumerates them.
                            foreach (var kvp in this.videos)
                            {
                                if (!this.idleClipLookup.ContainsKey(kvp.Key))
                                {
                                    if (kvp.Key != 66)
                                    {
                                        this.playList.Enqueue(kvp.Key);
                                    }
                                }
                            }

                            Click();
                        }
                    }

                    // Back shows the upsell clip and menu in trial mode. In the full game it plays
                    // a goodbye clip and exits afterwards.
                    if (e.InputManager.ButtonsPressed.Back == ButtonState.Pressed)
                    {
                        Click();

                        if (Guide.IsTrialMode)
                        {
                            this.currentMode = GameMode.UpsellMode;
                            this.playList.Clear();
                            this.SwitchTo(this.videos[(int)SpecialClips.Upsell]);
                        }
                        else
                        {
                            this.currentMode = GameMode.ExitMode;
                            this.playList.Clear();
                            this.SwitchTo(this.videos[this.ByeClips[rand.Next(this.ByeClips.Length)]]);
                        }
                    }
                    // Records the first controller whose A went down, for vibration and purchase
                    // prompts.
                    if (e.InputManager.ButtonsPressed.A == ButtonState.Pressed)
                    {
                        foreach (GameController controller in e.InputManager.Controllers)
                        {
                            if (controller.PressedButtons.A == ButtonState.Pressed)
                            {
                                this.lastPressed = controller.PlayerIndex;
                                break;
                            }
                        }

                        // A is accepted only while idle. Otherwise it just plays the Dong sound.
                        if (this.IsIdle)
                        {
                            Video video;
                            var roll = rand.NextDouble();
                            // Trial upsell comes first: it applies half the time once more than
                            // three fortunes have been given, and it does not count as a fortune.
                            if (Guide.IsTrialMode && roll < 0.5 && this.fortunesGiven > 3)
                            {
                                var index = rand.Next(this.UpsellClips.Length);
                                video = this.videos[this.UpsellClips[index]];
                                Click();
                            }
                            else if (this.timeSinceLastIdle > TimeSpan.FromSeconds(1) || this.fortunesGiven < 3)
                            {
                                roll = rand.NextDouble();
                                // Half of all fortunes after the fourth are humorous. Both
                                // branches increase fortunesGiven.
                                if (roll < 0.5 && this.fortunesGiven > 3)
                                {
                                    var index = rand.Next(this.HumorousClips.Length);
                                    video = this.videos[this.HumorousClips[index]];
                                    Click();
                                }
                                else
                                {
                                    var index = rand.Next(this.StandardClips.Length);
                                    video = this.videos[this.StandardClips[index]];
                                    Click();
                                }
                                this.fortunesGiven++;
                            }
                            else
                            {
                                // Shows the too-fast overlay. It is cleared after a second of
                                // idle.
                                this.showTooFast = true;
                                var index = rand.Next(this.SlowDownClips.Length);
                                video = this.videos[this.SlowDownClips[index]];
                                Dong();
                            }
                            SwitchTo(video);
                        }
                        else
                        {
                            Dong();
                        }
                    }
                    break;
                // On the upsell menu, Back returns to play, Start plays a goodbye clip and exits,
                // and Y requests a purchase.
                case GameMode.UpsellMode:
                    if (e.InputManager.ButtonsPressed.Back == ButtonState.Pressed)
                    {
                        Click();
                        this.currentMode = GameMode.PlayMode;

                    }
                    if (e.InputManager.ButtonsPressed.Start == ButtonState.Pressed)
                    {
                        Click();
                        this.currentMode = GameMode.ExitMode;
                        this.playList.Clear();
                        this.SwitchTo(this.videos[this.ByeClips[rand.Next(this.ByeClips.Length)]]);

                    }
                    if (e.InputManager.ButtonsPressed.Y == ButtonState.Pressed)
                    {
                        this.initiateBuy = true;
                        foreach (GameController controller in e.InputManager.Controllers)
                        {
                            if (controller.PressedButtons.Y == ButtonState.Pressed)
                            {
                                this.lastPressed = controller.PlayerIndex;
                                break;
                            }
                        }
                        ShowMarketPlace(this.lastPressed);
                    }
                    break;
            }
        }
    }
}
