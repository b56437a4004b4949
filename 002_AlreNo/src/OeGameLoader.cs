/*
 * Runs start-up loading as a three-step state machine that Update advances once per frame. Step 0
 * runs queued loading jobs, step 1 counts frames for one second on the first load, and step 2
 * fades to black and then releases the preloader images. LoadContent must be called first: it
 * loads the numbered preloader frames and final images, and queues the jobs in a fixed order.
 * Update runs only the job at the head of the queue and removes it only when it returns true, so a
 * process job that is not finished runs again next frame and blocks every later job. Draw shows
 * the current preloader frame, or the final image during fade-out, under a black overlay.
 * IsLoading reports false once the fade timer completes.
 */
namespace AlreNo
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.IO;
    using AlreNo;
    using AlreNo.Collections;
    using AlreNo.Globals;
    using AlreNo.Gui;
    using AlreNo.Resources;
    using AlreNo.Utils;
    using OrangeService;
    internal class OeGameLoader
    {
        /// <summary>
        /// Update and Draw compare _mStep against these values as the literals 0, 1 and 2. The step
        /// goes from 0 to 1 on a first load, otherwise straight from 0 to 2.
        /// </summary>
        private const int STEP_LOADING = 0;
        
        private const int STEP_TEST_FPS = 1;
        
        private const int STEP_FADE_OUT = 2;
        
        /// <summary>
        /// Passed to every manager's Setup call. It also makes UpdatePreloaderGraphic flip frames
        /// on a 0.25 second timer instead of on every update.
        /// </summary>
        private static readonly bool IS_ASYNC = true;
        
        /// <summary>
        /// Counts the Update calls made during step 1. HandleFps logs this value and compares it
        /// with 90.
        /// </summary>
        private int _mFps;
        
        private int _mStep;
        
        /// <summary>
        /// Index into _mPreloaderTextures. FlipGraphic advances it and wraps it back to 0.
        /// </summary>
        private int _mPreloaderGraphicFrame;
        
        /// <summary>
        /// Shared by step 1, where it fills up to one second, and step 2, where it is spent in 1/60
        /// second ticks. Step 1 resets it to 0 before moving on, so step 2 starts fresh.
        /// </summary>
        private double _mDeltaAccumulator;
        
        /// <summary>
        /// Kept separate from _mDeltaAccumulator, so the frame flips keep their own 0.25 second
        /// rhythm across all steps.
        /// </summary>
        private double _mFlipDeltaAccumulator;
        
        private bool _mIsLoading;
        
        /// <summary>
        /// Works as a first-in, first-out queue: only element 0 is ever called or removed.
        /// </summary>
        public OeList<OeGameLoader.LoadingJob> _mLoadingJobs;
        
        /// <summary>
        /// Constructed with 60. In step 2 it is advanced at most once per 1/60 second of
        /// accumulated time, so at 60 updates per second the fade takes about one second.
        /// </summary>
        private OeFrameTimer _mFadeOutTimer;
        
        /// <summary>
        /// The image Draw uses during step 2. It starts as _mPreloaderTextureFinal and switches to
        /// _mPreloaderTextureFinalB once the fade timer reaches frame 10, if that image was loaded.
        /// </summary>
        private static Texture2D _mPreloaderTextureFinalToDisplay;
        
        private static Texture2D _mPreloaderTextureFinal;
        
        private static Texture2D _mPreloaderTextureFinalB;
        
        /// <summary>
        /// These textures are static, so every instance shares them, and they are disposed when the
        /// fade finishes.
        /// </summary>
        private static OeList<Texture2D> _mPreloaderTextures;

        /// <summary>
        /// A job returns true when it is finished. Returning false keeps it at the head of the
        /// queue, so it is called again on the next Update.
        /// </summary>
        public delegate bool LoadingJob(OeGame game);
        
        /// <summary>
        /// The job queue stays empty until LoadContent fills it. Update with no jobs would skip
        /// straight to the step-0 transition.
        /// </summary>
        public OeGameLoader()
        {
            this._mStep = 0;
            this._mIsLoading = true;
            this._mFadeOutTimer = new OeFrameTimer(60);
            this._mLoadingJobs = new OeList<OeGameLoader.LoadingJob>();
        }
        
        /// <summary>
        /// Must run before Update or Draw, because Draw reads _mPreloaderTextures and Update calls
        /// FlipGraphic, which reads its Count.
        /// </summary>
        public void LoadContent()
        {
            OeGameLoader._mPreloaderTextures = new OeList<Texture2D>();
            bool a = false;
            int b = 0;
            // Loads preloader_0.png, preloader_1.png and so on, stopping at the first missing
            // number. For example, if files 0, 1 and 3 exist, only 0 and 1 are loaded. If none
            // exist, the list stays empty and Draw draws nothing.
            do
            {
                System.IO.FileInfo c = OeGlobals.CreateFileHandle(("data/gfx/special/preloader_" + b + ".png"));
                if (c.Exists)
                {
                    Texture2D d = OeGame.Load<Texture2D>(c.FullName);
                    OeGameLoader._mPreloaderTextures.Add(d);
                    b++;
                }
                else
                {
                    a = true;
                }
            }
            while ((a == false));
            // Both final images are optional. If a file is missing, its field is not assigned, and
            // the null checks in Update and Draw cover that case.
            FileInfo e = OeGlobals.CreateFileHandle("data/gfx/special/preloaderFinal.png");
            if (e.Exists)
            {
                OeGameLoader._mPreloaderTextureFinal = OeGame.Load<Texture2D>(e.FullName);
            }
            OeGameLoader._mPreloaderTextureFinalToDisplay = OeGameLoader._mPreloaderTextureFinal;
            FileInfo f = OeGlobals.CreateFileHandle("data/gfx/special/preloaderFinalB.png");
            if (f.Exists)
            {
                OeGameLoader._mPreloaderTextureFinalB = OeGame.Load<Texture2D>(f.FullName);
            }
            // Jobs run strictly in this order, one per frame at most, and each process job comes
            // right after the setup job for the same manager.
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadStart));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadTunings));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadSetupSheets));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadProcessSheets));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadSetupThingSettings));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadProcessThingSettings));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadSetupAudio));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadProcessAudio));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadSetupAnimTile));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadProcessAnimTile));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadSetupFont));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadProcessFont));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadSetupParticles));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadProcessParticles));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadSetupProps));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadProcessProps));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadSetupShaders));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadProcessShaders));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadMapManager));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadPauseMenu));
            this._mLoadingJobs.Add(new OeGameLoader.LoadingJob(this.LoadEnd));
        }
        
        /// <summary>
        /// Assuming every job finishes on its first call, the 21 queued jobs take 21 updates and
        /// the 22nd update changes the step. A process job that returns false adds one update for
        /// each extra call.
        /// </summary>
        public void Update(OeGame game, double delta)
        {
            // Length of one fade tick, in the same units as delta.
            double l = (1.0 / 60);
            if ((this._mStep == 0))
            {
                this.UpdatePreloaderGraphic(delta);
                if ((this._mLoadingJobs.Count > 0))
                {
                    // When the head job returns false, it stays in place and is called again next
                    // frame.
                    if (this._mLoadingJobs[0](game))
                    {
                        this._mLoadingJobs.RemoveAt(0);
                    }
                }
                else
                {
                    // Only a first load measures the frame rate. Otherwise loading goes directly
                    // to the fade-out.
                    if (OeGlobals.IS_FIRST_LOAD)
                    {
                        OeConsole.LogMessage("It is the first load, testing frame rate");
                        this._mStep = 1;
                    }
                    else
                    {
                        this._mStep = 2;
                    }
                }
            }
            else
            {
                if ((this._mStep == 1))
                {
                    this.UpdatePreloaderGraphic(delta);
                    // Each update that ends below one second adds one to _mFps, and the update
                    // that crosses one second is not counted. At 144 updates per second, this
                    // gives about 143.
                    this._mDeltaAccumulator = (this._mDeltaAccumulator + delta);
                    if ((this._mDeltaAccumulator >= 1))
                    {
                        this.HandleFps();
                        this._mDeltaAccumulator = 0;
                        this._mStep = 2;
                    }
                    else
                    {
                        this._mFps++;
                    }
                }
                else
                {
                    if ((this._mStep == 2))
                    {
                        this._mDeltaAccumulator = (this._mDeltaAccumulator + delta);
                        // Only one timer tick runs per Update, even if more than 1/60 second has
                        // built up. The rest is carried forward by subtracting l, so a long frame
                        // is spread over later updates.
                        if ((this._mDeltaAccumulator >= l))
                        {
                            if (((this._mFadeOutTimer.mCurrentFrame == 10) 
                                        && (OeGameLoader._mPreloaderTextureFinalB != null)))
                            {
                                OeGameLoader._mPreloaderTextureFinalToDisplay = OeGameLoader._mPreloaderTextureFinalB;
                            }
                            // When the timer finishes, every preloader texture is disposed and the
                            // static fields are cleared. Clearing the list makes Draw return early
                            // from then on, so disposed textures are never drawn. Loading is then
                            // marked complete.
                            if (this._mFadeOutTimer.Update())
                            {
                                for (int i = 0; (i < OeGameLoader._mPreloaderTextures.Count); i++)
                                {
                                    OeGameLoader._mPreloaderTextures[i].Dispose();
                                }
                                OeGameLoader._mPreloaderTextures.Clear();
                                if ((OeGameLoader._mPreloaderTextureFinal != null))
                                {
                                    OeGameLoader._mPreloaderTextureFinal.Dispose();
                                }
                                OeGameLoader._mPreloaderTextureFinal = null;
                                if ((OeGameLoader._mPreloaderTextureFinalB != null))
                                {
                                    OeGameLoader._mPreloaderTextureFinalB.Dispose();
                                }
                                OeGameLoader._mPreloaderTextureFinalB = null;
                                OeGameLoader._mPreloaderTextureFinalToDisplay = null;
                                this._mDeltaAccumulator = 0;
                                OeGame.SetAsDeltaSpike();
                                this._mIsLoading = false;
                            }
                            else
                            {
                                this._mDeltaAccumulator = (this._mDeltaAccumulator - l);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The frame count is always logged, but the setting changes only when fixed timestep and
        /// vsync are both enabled. For example, 144 turns fixed timestep off and saves the user
        /// config, while 60 leaves it on.
        /// </summary>
        private void HandleFps()
        {
            OeConsole.LogMessage(("Frame rate was " + this._mFps));
            if (((OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED == false) 
                        || (OeConfigFileUser.USER_IS_VSYNC == false)))
            {
                return;
            }
            if ((this._mFps >= 90))
            {
                OeConsole.LogMessage("High hz detected, turning fixed time step off");
                OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED = false;
                OeConfigFileUser.Save(false);
            }
        }
        
        /// <summary>
        /// With IS_ASYNC set, the frame flips every 0.25 seconds, so four frames a second, and at
        /// most one flip happens per call. Subtracting k instead of resetting to zero keeps the
        /// leftover time.
        /// </summary>
        private void UpdatePreloaderGraphic(double delta)
        {
            this._mFlipDeltaAccumulator = (this._mFlipDeltaAccumulator + delta);
            if (OeGameLoader.IS_ASYNC)
            {
                double k = 0.25;
                if ((this._mFlipDeltaAccumulator >= k))
                {
                    this.FlipGraphic();
                    this._mFlipDeltaAccumulator = (this._mFlipDeltaAccumulator - k);
                }
            }
            else
            {
                this.FlipGraphic();
            }
        }
        
        /// <summary>
        /// The frame wraps to 0 after the last index. With an empty list, Count - 1 is -1, so the
        /// index is reset to 0 on every call.
        /// </summary>
        private void FlipGraphic()
        {
            this._mPreloaderGraphicFrame++;
            if ((this._mPreloaderGraphicFrame > (OeGameLoader._mPreloaderTextures.Count - 1)))
            {
                this._mPreloaderGraphicFrame = 0;
            }
        }
        
        public void Draw(OeGame game, SpriteBatch spriteBatch)
        {
            // With no numbered frames, nothing is drawn at all, not even the final image during
            // the fade.
            if ((OeGameLoader._mPreloaderTextures.Count == 0))
            {
                return;
            }
            Texture2D a = OeGameLoader._mPreloaderTextures[this._mPreloaderGraphicFrame];
            if (((this._mStep == 2) 
                        && (OeGameLoader._mPreloaderTextureFinalToDisplay != null)))
            {
                a = OeGameLoader._mPreloaderTextureFinalToDisplay;
            }
            game.ClearGraphicsDevice();
            // NonPremultiplied blending lets the overlay colour's alpha act as plain transparency
            // over the image.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointWrap, null, null);
            Rectangle b = new Rectangle(OeGame.SCREEN_OFFSET_X, OeGame.SCREEN_OFFSET_Y, game.GetCurrentDisplayWidth(), game.GetCurrentDisplayHeight());
            spriteBatch.Draw(a, b, Color.White);
            if ((this._mStep == 2))
            {
                // A single-pixel texture is stretched over the same rectangle in black. Its alpha
                // is the fade timer's percentage, which darkens the final image.
                spriteBatch.Draw(OeDrawTool.GetSinglePixel().GetTexture(), b, new Color(0f, 0f, 0f, this._mFadeOutTimer.GetPercentage()));
            }
            spriteBatch.End();
        }
        
        /// <summary>
        /// Becomes false only after step 2's fade timer completes.
        /// </summary>
        public bool IsLoading()
        {
            return this._mIsLoading;
        }
        
        private bool LoadStart(OeGame game)
        {
            // File lists are set up before strings, and this is the first job, so it runs before
            // every other load.
            OeGlobals.SetupFileListArrays();
            OeStrings.Setup();
            if (OeGlobals.OVERRIDE_FORCE_WRITE_STRINGS)
            {
                OeStrings.Save();
            }
            OeConsole.LogMessage("Loading started");
            return true;
        }
        
        private bool LoadTunings(OeGame game)
        {
            OeTuningManager.ChangeDifficulty(OeGlobals.DEFAULT_DIFFICULTY);
            OeConsole.LogMessage("Tunings loaded");
            return true;
        }
        
        private bool LoadSetupSheets(OeGame game)
        {
            OeSheetManager.Instance().Setup(OeGameLoader.IS_ASYNC);
            OeConsole.LogMessage("Loading sheets");
            return true;
        }
        
        /// <summary>
        /// Returns false until ProcessAsync reports that it is done, which keeps this job at the
        /// head of the queue. The other process jobs follow the same pattern.
        /// </summary>
        private bool LoadProcessSheets(OeGame game)
        {
            if ((OeSheetManager.Instance().ProcessAsync() == false))
            {
                return false;
            }
            OeConsole.LogMessage("Sheets loaded");
            return true;
        }
        
        private bool LoadSetupThingSettings(OeGame game)
        {
            OeThingSettingsManager.Instance().Setup(OeGameLoader.IS_ASYNC);
            OeConsole.LogMessage("Loading thing settings");
            return true;
        }
        
        private bool LoadProcessThingSettings(OeGame game)
        {
            if ((OeThingSettingsManager.Instance().ProcessAsync() == false))
            {
                return false;
            }
            OeConsole.LogMessage("Thing settings loaded");
            return true;
        }
        
        private bool LoadSetupAudio(OeGame game)
        {
            // The only setup job that calls Init before Setup.
            OeAudioManager.Instance().Init();
            OeAudioManager.Instance().Setup(OeGameLoader.IS_ASYNC);
            OeConsole.LogMessage("Loading audio");
            return true;
        }
        
        private bool LoadProcessAudio(OeGame game)
        {
            if ((OeAudioManager.Instance().ProcessAsync() == false))
            {
                return false;
            }
            OeConsole.LogMessage("Audio loaded");
            return true;
        }
        
        private bool LoadSetupAnimTile(OeGame game)
        {
            OeAnimTileManager.Instance().Setup(OeGameLoader.IS_ASYNC);
            OeConsole.LogMessage("Loading anim tile");
            return true;
        }
        
        private bool LoadProcessAnimTile(OeGame game)
        {
            if ((OeAnimTileManager.Instance().ProcessAsync() == false))
            {
                return false;
            }
            OeConsole.LogMessage("Anim tile loaded");
            return true;
        }
        
        private bool LoadSetupFont(OeGame game)
        {
            OeFontManager.Instance().Setup(OeGameLoader.IS_ASYNC);
            OeConsole.LogMessage("Loading fonts");
            return true;
        }
        
        private bool LoadProcessFont(OeGame game)
        {
            if ((OeFontManager.Instance().ProcessAsync() == false))
            {
                return false;
            }
            OeConsole.LogMessage("Fonts loaded");
            return true;
        }
        
        private bool LoadSetupParticles(OeGame game)
        {
            OeParticleManager.Instance().Setup(OeGameLoader.IS_ASYNC);
            OeConsole.LogMessage("Loading particles");
            return true;
        }
        
        private bool LoadProcessParticles(OeGame game)
        {
            if ((OeParticleManager.Instance().ProcessAsync() == false))
            {
                return false;
            }
            OeConsole.LogMessage("Particles loaded");
            return true;
        }
        
        private bool LoadSetupProps(OeGame game)
        {
            OePropManager.Instance().Setup(OeGameLoader.IS_ASYNC);
            OeConsole.LogMessage("Loading props");
            return true;
        }
        
        private bool LoadProcessProps(OeGame game)
        {
            if ((OePropManager.Instance().ProcessAsync() == false))
            {
                return false;
            }
            OeConsole.LogMessage("Props loaded");
            return true;
        }
        
        private bool LoadSetupShaders(OeGame game)
        {
            OeShaderManager.Instance().Setup(OeGameLoader.IS_ASYNC);
            OeConsole.LogMessage("Loading shaders");
            return true;
        }
        
        private bool LoadProcessShaders(OeGame game)
        {
            if ((OeShaderManager.Instance().ProcessAsync() == false))
            {
                return false;
            }
            OeConsole.LogMessage("Shaders loaded");
            return true;
        }
        
        private bool LoadMapManager(OeGame game)
        {
            // Order within this job: the sprite batch is created first, then the user language is
            // loaded, then the map manager is created.
            game.CreateOrangeSpriteBatch();
            OeUtils.LoadUserLanguage();
            game.CreateMapManager();
            OeConsole.LogMessage("Map manager loaded");
            return true;
        }
        
        private bool LoadPauseMenu(OeGame game)
        {
            game.CreatePauseMenu();
            OeConsole.LogMessage("Pause menu loaded");
            return true;
        }
        
        private bool LoadEnd(OeGame game)
        {
            // The GUI and editor are loaded only in debug builds. The service check and the
            // completion log always run.
            if (OeGlobals.IS_DEBUG)
            {
                OeGui.Load();
                game.CreateEditor();
                OeConsole.LogMessage("Editor loaded");
            }
            game.RunServiceCheckRoutine();
            OeConsole.LogMessage("Loading complete");
            return true;
        }
    }
}
