/*
 * Hosts the whole game on the framework's Game loop: it builds the window, content manager and
 * render targets, then each frame runs focus handling, a fixed- or accumulated-step logic update,
 * and a multi-pass draw that scales a fixed internal resolution to the window. Almost all state is
 * static and shared through the single instance stored in the constructor, so the static helpers
 * work only after an OeGame exists. While the loader reports loading, Update and Draw hand off to
 * it and skip the game path entirely. UpdateGame and DrawToRender dereference the map manager,
 * editor camera and sprite wrapper, so CreateMapManager, CreateOrangeSpriteBatch and (in editor
 * mode) CreateEditor must have run before loading ends. Window size changes flow through
 * UpdateCurrentDisplayDimensions every frame and through UpdateRenderTargets on resize or
 * ApplyGraphicsChanges.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Core;
using AlreNo.Editor;
using AlreNo.Globals;
using AlreNo.Gui;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo.Utils;
using System;
using System.IO;
using Object = System.Object;
using OrangeService;
using AlreNo.Collections;

namespace AlreNo
{
	public class OeGame : Game
	{
	    /// <summary>
	    /// Set in the constructor and read by every static member that needs the Window or Exit, so
	    /// those members fail if called before the game is constructed.
	    /// </summary>
	    private static OeGame _mInstance;
	    private static ContentManager _mContentManager;
	    private static GraphicsDeviceManager _mGraphicsDeviceManager;
	    private static OeService _mPlatformService;
        private static OeGameHelper _mGameHelper;
	    /// <summary>
	    /// Pixel offsets of the scaled game image inside the window, recomputed every frame by
	    /// UpdateCurrentDisplayDimensions; non-zero values mean bars on that axis, which
	    /// DrawBorders fills.
	    /// </summary>
	    public static int SCREEN_OFFSET_X;
	    public static int SCREEN_OFFSET_Y;
	    /// <summary>
	    /// Ratio of internal render size to on-screen display size, e.g. 320 internal pixels shown
	    /// across 1280 window pixels gives 0.25.
	    /// </summary>
	    public static float RETRO_SCREEN_SCALE_X;
	    public static float RETRO_SCREEN_SCALE_Y;
	    private static OeFpsTool _mFpsToolDraw;
	    private static OeFpsTool _mFpsToolUpdate;
        private static OeGameLoader _mLoader;
        /// <summary>
        /// The most recent frame's elapsed seconds, kept so DrawLoop's auto-speed throttle can
        /// accumulate real time without a GameTime.
        /// </summary>
        private static double _mLastDelta;
        /// <summary>
        /// Real time gathered by DrawLoop while auto speed is on, so drawing happens at most once
        /// per 1/60 s even when updates run unthrottled.
        /// </summary>
        private static double _mDebugAutoSpeedDrawDeltaAccumulator;
        private static bool _mIsDebugAutoSpeedOn;
        /// <summary>
        /// True only when the focus-loss branch paused audio itself, so focus regain resumes only
        /// what this class paused.
        /// </summary>
        private static bool _mPausedMusic;
        /// <summary>
        /// Edge detector for focus: the focus-loss and focus-regain branches each run once per
        /// transition rather than every frame.
        /// </summary>
        private static bool _mWasInFocus;
        /// <summary>
        /// Latched after an Alt+Enter toggle and cleared only when Alt is released, so holding both
        /// keys toggles fullscreen once.
        /// </summary>
        private static bool _mSuppressFullscreenToggle;

        /// <summary>
        /// Size of the render targets, always the internal resolution times _mScale; Perfect draw
        /// mode shows the image at exactly this size.
        /// </summary>
        private static int _mCanvasWidth;
        private static int _mCanvasHeight;
        /// <summary>
        /// Integer fit of the internal resolution into the window, ignoring the user's resolution
        /// multiple; it sizes border art and frame bands. _mScale is the render-target multiple,
        /// which the user setting may override.
        /// </summary>
        private static int _mBorderScale;
        private static int _mScale;

	    /// <summary>
	    /// Counts UpdateGame calls with no mouse movement in fullscreen; the cursor hides once it
	    /// passes ENGINE_AUTO_HIDE_MOUSE_TIME.
	    /// </summary>
	    private static int _mAutoHideMouseCounter;

        private static OeSpriteBatch _mOrangeSpriteBatch;

        private static OeMapManager _mMapManager;
        private static OeEditor _mEditor;
        private static OeConsole _mConsole;

        private static Matrix _mCameraScaled;
        private static Matrix _mCameraHardware;

        /// <summary>
        /// Five targets of identical canvas size, created and disposed together in
        /// UpdateRenderTargets: game and HUD are drawn separately, each copied through the post
        /// shader into its Post target, and both Post targets are merged into Combined, which is
        /// stretched to the window.
        /// </summary>
        private static RenderTarget2D _mRenderCombined;
        private static RenderTarget2D _mRenderGamePost;
        private static RenderTarget2D _mRenderGame;
        private static RenderTarget2D _mRenderHudPost;
        private static RenderTarget2D _mRenderHud;

        private static OeFrameTimer _mTimerHideMouse;

	    /// <summary>
	    /// Parallel lists indexed by the user's border type; LoadContent always adds to both
	    /// together so an index valid for the left list is valid for the right.
	    /// </summary>
	    private static OeList<Texture2D> _mBorderTexturesLeft;
        private static OeList<Texture2D> _mBorderTexturesRight;

        private static SpriteBatch _mSpriteBatch;

	    private static OeShaderProgram _mPostShaderProgram;

        /// <summary>
        /// Size of the game image on screen in window pixels, derived from the draw mode; instance
        /// fields unlike most state here.
        /// </summary>
        private int _mCurrentDisplayWidth;
	    private int _mCurrentDisplayHeight;

        private static int _mSkippedFrames;
        private static int _mGlobalFrameCounter;

        private static float _mPostBrightnessGame;
        private static float _mPostBrightnessHUD;

        /// <summary>
        /// Unspent real time for the variable-step path: UpdateLoop adds each frame's delta and
        /// removes one step per logic update, and DrawLoop uses the remainder to interpolate.
        /// </summary>
        private static double _mDeltaAccumulator;

		public static OeService PlatformService
		{
			get { return _mPlatformService; }
		}

		public static OeGameHelper GameHelper
		{
		    get { return _mGameHelper; }
		}

		public OeMapManager GetMapManager()
		{
			return _mMapManager;
		}

		public static GraphicsDevice GameGraphicsDevice
		{
			get { return _mGraphicsDeviceManager.GraphicsDevice; }
		}

	    public static OeShaderProgram PostShaderProgram
	    {
	        set
	        {
	            _mPostShaderProgram = value; 
	        }
	    }

        public int GetCurrentDisplayWidth()
        {
            return _mCurrentDisplayWidth;
        }

	    public int GetCurrentDisplayHeight()
	    {
	        return _mCurrentDisplayHeight;
	    }

		public static int SkippedFrames
		{
		    get { return _mSkippedFrames; }
		}

        public static int GlobalFrameCounter
        {
            get { return _mGlobalFrameCounter; }
        }

	    public static float PostBrightnessGame
	    {
	        get { return _mPostBrightnessGame; }
	        set { _mPostBrightnessGame = value; }
	    }

		public static int FpsDraw
		{
			get { return _mFpsToolDraw.GetFps(); }
		}

		public static int FpsUpdate
		{
			get { return _mFpsToolUpdate.GetFps(); }
		}

		public static int WindowClientBoundsWidth
		{
			get { return _mInstance.Window.ClientBounds.Width; }
		}

		public static int WindowClientBoundsHeight
		{
			get { return _mInstance.Window.ClientBounds.Height; }
		}

		public static bool IsVsync
		{
			get { return _mGraphicsDeviceManager.SynchronizeWithVerticalRetrace; }
			set { _mGraphicsDeviceManager.SynchronizeWithVerticalRetrace = value; }
		}

		public static bool IsFullScreen
		{
			get { return _mGraphicsDeviceManager.IsFullScreen; }
			set { _mGraphicsDeviceManager.IsFullScreen = value; }
		}

		public static DisplayMode DesktopDisplayMode
		{
			get { return GraphicsAdapter.DefaultAdapter.CurrentDisplayMode; }
		}

		public static int GetRenderTargetScale()
		{
			return _mScale;
		}

		/// <summary>
		/// Shows the auto-speed multiple instead of frames per second while auto speed is on,
		/// capped at 9999 so the text stays at most four digits.
		/// </summary>
		public static string GetFpsString()
		{
		    int fps = 0;
            if (IsDebugAutoSpeedOn())
            {
                fps = (int)GetAutoSpeedUpdateSpeed();
            }
            else
            {
                fps = FpsDraw;
            }

            fps = OeMath.Min(fps, 9999);

			return OeUtils.GetStringFromNumber(fps);
		}

	    /// <summary>
	    /// Logic updates per second relative to 60, e.g. 240 updates per second gives 4.0, which
	    /// GetFpsString truncates to 4.
	    /// </summary>
	    public static float GetAutoSpeedUpdateSpeed()
	    {
	        return FpsUpdate/60.0f;
	    }

        /// <summary>
        /// Only records shared objects and defaults; the graphics device isn't usable yet, so
        /// textures and render targets wait for LoadContent.
        /// </summary>
        public OeGame(OeGameHelper helper, OeService platformService)
        {
            _mInstance = this;
            _mGameHelper = helper;
            _mPlatformService = platformService;
            _mGraphicsDeviceManager = new GraphicsDeviceManager(this);

			// Root "." lets Load receive paths relative to the working directory; LoadContent
			// passes absolute FileInfo paths, which don't depend on the root.
			_mContentManager = new OeContentManager(Content.ServiceProvider);
            _mContentManager.RootDirectory = ".";
			
			_mAutoHideMouseCounter = 0;
			_mCanvasWidth = 0;
			_mCanvasHeight = 0;

			_mConsole = new OeConsole(this);
			_mFpsToolDraw = new OeFpsTool();
            _mFpsToolUpdate = new OeFpsTool();
            _mLoader = new OeGameLoader();
            
            _mPausedMusic = false;
            _mWasInFocus = true;

	        _mPostShaderProgram = null;

            // 1.0 leaves post-processed colours unchanged; DrawToPostProcessRender uses these as
            // an RGB tint.
            _mPostBrightnessGame = 1.0f;
            _mPostBrightnessHUD = 1.0f;

            _mTimerHideMouse = new OeFrameTimer(60 * 3);
            
            OeConsole.LogMessage("Constructed");

        }

		protected override void Initialize()
		{
		    base.Initialize();

			OeConsole.LogMessage("Initialized");
		}

        protected override void LoadContent()
        {
			base.LoadContent();

            // The plain SpriteBatch is created first because the loader and the OeSpriteBatch
            // wrapper made later both draw through it.
            _mSpriteBatch = new SpriteBatch(GraphicsDevice);

            _mLoader.LoadContent();
            
			// Border art is numbered from 0 and loaded until the first missing left file, so a gap
			// in the numbering ends the list there.
			_mBorderTexturesLeft = new OeList<Texture2D>();
			_mBorderTexturesRight = new OeList<Texture2D>();
			bool stop = false;
			int borderNum = 0;
			while (stop == false)
			{
				FileInfo file = OeGlobals.CreateFileHandle("data/gfx/special/border_" + borderNum + "_left.png");
				if (file.Exists)
				{
					Texture2D borderTexture = Load<Texture2D>(file.FullName);
					_mBorderTexturesLeft.Add(borderTexture);

					FileInfo fileRight = OeGlobals.CreateFileHandle("data/gfx/special/border_" + borderNum + "_right.png");
					if (fileRight.Exists)
					{
						Texture2D borderTextureRight = Load<Texture2D>(fileRight.FullName);
						_mBorderTexturesRight.Add(borderTextureRight);
					}
					else
					{
						// A missing right image reuses the left one, keeping both lists the same
						// length for DrawBorders' shared index.
						_mBorderTexturesRight.Add(borderTexture);
					}

					borderNum++;
				}
				else
				{
					stop = true;
				}
			}

			Window.Title = OeConfigFile.ENGINE_NAME;
			Window.ClientSizeChanged += Resize;

			int width = 800;
			int height = 600;

            // Fullscreen takes the desktop resolution; windowed takes the saved window size. The
            // cursor can start hidden only in fullscreen with auto-hide on.
            if (OeConfigFileUser.USER_IS_FULLSCREEN)
            {
			    if (OeConfigFileUser.USER_IS_AUTO_HIDE_MOUSE)
			    {
			        IsMouseVisible = false;
			    }
			    else
			    {
			        IsMouseVisible = true;
			    }

			    width = DesktopDisplayMode.Width;
			    height = DesktopDisplayMode.Height;
            }
            else
            {
                IsMouseVisible = true;
                width = OeConfigFileUser.GetWindowSizeWidth();
                height = OeConfigFileUser.GetWindowSizeHeight();
            }

            SetBackBuffer(width, height);
            Window.AllowUserResizing = OeConfigFileUser.USER_IS_WINDOW_RESIZABLE;

		    IsVsync = OeConfigFileUser.USER_IS_VSYNC;
		    IsFullScreen = OeConfigFileUser.USER_IS_FULLSCREEN;


            _mInstance.Window.IsBorderlessEXT = OeGlobals.IS_BORDERLESS;
            // Changes are applied before UpdateRenderTargets because that method sizes everything
            // from the window's client bounds, which reflect only applied settings.
            _mGraphicsDeviceManager.ApplyChanges();
		    _mInstance.UpdateRenderTargets();
			
            // Starts variable-step; after loading, Update sets the timestep from the user config
            // every frame.
            IsFixedTimeStep = false;

            OeConsole.LogMessage("Loaded Content");
        }

		protected override void UnloadContent()
		{
            base.UnloadContent();
			
			// Shuts down the platform service, audio, textures, fonts and drawing helper, then
			// saves the console log last so it includes the unload message.
			_mPlatformService.Dispose();
            OeAudioManager.Instance().Dispose();
            OeTextureManager.Instance().DisposeAllTextures(true);
			OeFontManager.Instance().Dispose();
			OeDrawTool.Dispose();
			
			_mPlatformService.HandleApplicationExit();

			OeConsole.LogMessage("Unloaded Content");
            OeConsole.Save(true);
		}

		protected override void Update(GameTime gameTime)
		{
		    // Timing, the platform service and display sizing run every frame, including during
		    // loading; only the game path below waits for the loader.
		    base.Update(gameTime);
            
			double delta = gameTime.ElapsedGameTime.TotalSeconds;

			_mFpsToolUpdate.Update(delta);

			_mLastDelta = delta;
            
			_mPlatformService.Update(delta);

            // Recomputed each frame rather than only on resize, so draw-mode changes and size
            // changes apply on the next frame.
            UpdateCurrentDisplayDimensions();

            if (_mLoader.IsLoading())
            {
                _mLoader.Update(this, delta);
                return;
            }

            // Reading the config each frame lets a changed fixed-timestep setting apply
            // immediately.
            SetFixedTimeStep();

            bool gameHasFocus = base.IsActive;
            bool pauseOnFocusLoss = OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS;
            bool muteOnFocusLoss = OeConfigFileUser.USER_IS_MUTE_ON_FOCUS_LOSS;
			
			// An active platform overlay counts as lost focus and forces both pause and mute,
			// whatever the user settings say.
			if (_mPlatformService.IsOverlayEnabled())
			{
				gameHasFocus = false;

                pauseOnFocusLoss = true;
                muteOnFocusLoss = true;
			}

            if (gameHasFocus)
            {
                if (_mWasInFocus == false)
                {
                    // Resumes audio only if the focus-loss branch paused it, but always clears
                    // both mute flags, even if a different path had set them.
                    if (_mPausedMusic)
                    {
                        OeAudioManager.Instance().ResumeAllSounds();
                        OeAudioManager.Instance().ResumeMusic();
                    }

					OeGlobals.IS_SFX_MUTED = false;
                    OeGlobals.IS_MUSIC_MUTED = false;

                    _mWasInFocus = true;
                    _mPausedMusic = false;

				    if (OeGlobals.IS_EDITOR_MODE)
				    {
                        _mEditor.OnWindowFocus();
				    }
                }
            }
            else
            {
                if (_mWasInFocus)
                {
                    // Rumble stops and audio pauses only when pausing is enabled; pausing audio
                    // additionally needs muting enabled. Muting alone just sets the mute flags and
                    // the game keeps running.
                    if (pauseOnFocusLoss)
                    {
                        OeInput.Instance().StopAllRumble();

                        if (muteOnFocusLoss)
                        {
                            _mPausedMusic = true;
                            OeAudioManager.Instance().PauseAllSounds();
                            OeAudioManager.Instance().PauseMusic();
                        }
                        
                    }

                    if (muteOnFocusLoss)
                    {
				        OeGlobals.IS_SFX_MUTED = true;
                        OeGlobals.IS_MUSIC_MUTED = true;
                    }

                    _mWasInFocus = false;
                }
            }

            // keeps updating while out of focus if pause is off
            if ((gameHasFocus || pauseOnFocusLoss == false) == false) return;

			// With the unsafe flag set, exceptions propagate uncaught; otherwise any exception in
			// the loop is reported, then the game exits.
			if (OeGlobals.IS_EXCEPTION_UNSAFE == false)
			{
				try
				{
				    UpdateLoop(delta);
				}
				catch (Exception e)
				{
				    HandleException(e);
				    Exit();
				}
			}
			else
			{
			    UpdateLoop(delta);
			}
        }

	    protected override void Draw(GameTime gameTime)
		{
		    base.Draw(gameTime);
            
			double delta = gameTime.ElapsedGameTime.TotalSeconds;

			// Draw keeps its own frame-rate counter, separate from the update counter, which
			// GetAutoSpeedUpdateSpeed needs.
			_mFpsToolDraw.Update(delta);
			
			if (OeGlobals.IS_EXCEPTION_UNSAFE == false)
			{
				try
				{
				    DrawLoop();
				}
				catch (Exception e)
				{
				    HandleException(e);
				    Exit();
				}
			}
			else
			{
			    DrawLoop();
			}
        }

        public void RunServiceCheckRoutine()
        {
            // for when main file exists, but service failed to be issued (must have used loose dev files)
            FileInfo fileTest = OeGlobals.CreateFileHandle("data/misc/dictionary.ini");
            // Runs when the data file exists but the platform service didn't initialise: it shows
            // an error box and exits. Without that file nothing happens.
            if (fileTest.Exists && PlatformService.HasServiceInit() == false)
            {
				SDL2.SDL.SDL_ShowSimpleMessageBox(SDL2.SDL.SDL_MessageBoxFlags.SDL_MESSAGEBOX_ERROR, "Steam Required", "Steam is required to run this game. Exiting game.", this.Window.Handle);
                ExitGame();
                return;
            }
        }

		public void ClearGraphicsDevice()
		{
		    GraphicsDevice.Clear(Color.Transparent);
		}

        public void CreateOrangeSpriteBatch()
        {
            _mOrangeSpriteBatch = new OeSpriteBatch(_mSpriteBatch);
        }

		public void CreateEditor()
		{
			_mEditor = new OeEditor(_mMapManager);
		}

		public void CreateMapManager()
		{
			_mMapManager = new OeMapManager();
			_mMapManager.Init();
		}

		public void CreatePauseMenu()
		{
			_mMapManager.LoadPauseMenu();
		}

        /// <summary>
        /// Drops time built up during a stall, both the framework's elapsed time and the
        /// accumulator, so the next frame doesn't run a burst of catch-up updates.
        /// </summary>
        public static void SetAsDeltaSpike()
        {
            _mInstance.ResetElapsedTime();
            _mDeltaAccumulator = 0;
        }

        private void SetFixedTimeStep()
        {
            IsFixedTimeStep = OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED;
        }

        private void UpdateLoop(double delta)
        {
            // Alt+Enter toggles fullscreen on its rising edge only; the latch stays set while Alt
            // is held and clears once Alt is released.
            if (OeInput.Instance().IsAltPressed())
            {
                if (_mSuppressFullscreenToggle == false && OeInput.KEY_ENTER.IsPressed())
                {
                    OeUtils.ToggleFullscreenButton();

                    _mSuppressFullscreenToggle = true;
                }
            }
            else
            {
                _mSuppressFullscreenToggle = false;
            }

            // Values of 1 or below keep one logic update per tick; e.g. a multiplier of 3 runs
            // UpdateGame three times for each tick.
            int updateTotal = 1;
            if (OeGlobals.REAL_GAME_SPEED_MULTIPLIER > 1)
            {
                updateTotal = OeGlobals.REAL_GAME_SPEED_MULTIPLIER;
            }

            // In fixed-timestep mode the framework paces Update calls, so each call is exactly one
            // tick; the accumulator is zeroed so DrawLoop's interpolation stays neutral, and the
            // debug logic speed resets to 1.
            if (IsFixedTimeStep)
            {
                for (int i = 0; i < updateTotal; i++)
                {
                    UpdateGame();
                }

			    _mDeltaAccumulator = 0;
			    OeGlobals.DEBUG_GAME_LOGIC_SPEED = 1;
			    return;
            }

            // Auto speed runs one tick per Update call at whatever rate the framework reaches,
            // with vsync off from ToggleDebugAutoSpeed, so the rate is measured rather than paced.
            if (_mIsDebugAutoSpeedOn)
            {
                UpdateGame();
                _mDeltaAccumulator = 0;
                return;
            }

            int numberOfTimesUpdated = 0;
            _mDeltaAccumulator += delta;
           
            double tickStep = OeGlobals.GetStepLength();

            // Ticks are paid out of accumulated time. E.g. with a 1/60 s step (about 0.0167 s) and
            // a 0.04 s frame, two ticks run, about 0.0067 s is left over, and SkippedFrames rises
            // by one because every tick after the first in a frame counts as catch-up.
            if (_mDeltaAccumulator >= tickStep)
			{
                do
                {
                    for (int i = 0; i < updateTotal; i++)
                    {
                        UpdateGame();
                    }

                    _mDeltaAccumulator -= tickStep;

                    if (numberOfTimesUpdated > 0)
                    {
                        _mSkippedFrames ++;
                    }
                    
                    numberOfTimesUpdated ++;
                }
                while (_mDeltaAccumulator >= tickStep);
            }
        }

		/// <summary>
		/// One logic tick: input, last-render positions for interpolation, console, debug keys,
		/// managers, then the editor or map, then mouse auto-hide. It may recurse once per chained
		/// request from the map manager.
		/// </summary>
		private void UpdateGame()
		{
			// In editor mode an unfocused window runs nothing, not even the frame counter, so the
			// editor doesn't react to input meant for other windows.
			if (OeGlobals.IS_EDITOR_MODE && IsActive == false)
			{
				return;
			}

            bool nextStep = false;
			
			OeInput.Instance().Update();

			// Previous positions are stored before anything moves, so drawing can blend between
			// the last and the current state.
			GetCurrentCamera().UpdateLastRenderPosition();
			_mMapManager.UpdateLastRenderPosition();

			if (OeGlobals.IS_EDITOR_MODE == false)
            {
				_mConsole.Update();

                // An open console in game mode swallows the tick after its own update; the world
                // freezes and the frame counter doesn't advance.
                if (_mConsole.IsPresent)
                {
                    return;
                }
			}

            HandleStringDebug();
            DebugToggles();

            // Debug pause stops world updates unless a single step was requested or the editor is
            // active; the step flag is cleared just below, so each request advances exactly one
            // tick.
            if (OeGlobals.DEBUG_IS_PAUSED == false || OeGlobals.DEBUG_IS_STEP || OeGlobals.IS_EDITOR_MODE)
            {

                if (OeGlobals.IS_DEBUG)
                {
                    OeGui.Tick();
                }

                OeAudioManager.Instance().Update();
                OeAnimTileManager.Instance().Update();
                OePropManager.Instance().Update();

                if (OeGlobals.IS_EDITOR_MODE)
                {
                    _mEditor.Update();
                }
                else
                {
                    nextStep = _mMapManager.Update();
                }
            }

            OeGlobals.DEBUG_IS_STEP = false;

            _mGlobalFrameCounter++;

		    if (OeConfigFileUser.USER_IS_AUTO_HIDE_MOUSE)
		    {
				// In a window the cursor is always shown and the counter reset, so hiding happens
				// only in fullscreen after the mouse has been still for more than the configured
				// number of ticks.
				if (OeInput.Instance().MouseHasChangedPosition() || IsFullScreen == false)
				{
                    _mAutoHideMouseCounter = 0;

                    if (IsMouseVisible == false)
                    {
                        IsMouseVisible = true;
                    }
				}
		        else
		        {
		            if (IsMouseVisible)
		            {
		                _mAutoHideMouseCounter++;

                        if ((_mAutoHideMouseCounter > OeConfigFile.ENGINE_AUTO_HIDE_MOUSE_TIME))
                        {
                            IsMouseVisible = false;
                        }
		            }
		        }
                
		    }

			// The map manager can request another tick straight away; recursion runs a full tick
			// again, including input and frame counting.
			if (nextStep)
			{
				UpdateGame();
			}
		}

		private void DrawLoop()
		{
            if (_mLoader.IsLoading())
            {
                _mLoader.Draw(this, _mSpriteBatch);
                return;
            }

            // The step length is passed through unchanged on the fixed-timestep and auto-speed
            // paths.
            double step = OeGlobals.GetStepLength();
         
            if (IsFixedTimeStep)
            {
                DrawToRender(_mSpriteBatch, step);
                return;
            }

            if (_mIsDebugAutoSpeedOn)
            {
                // Draws at most once per 1/60 s of real time, subtracting rather than zeroing so
                // leftover time carries over; e.g. 0.01 s frames draw on every second frame.
                _mDebugAutoSpeedDrawDeltaAccumulator += _mLastDelta; 
                double tickStep = 1 / 60d; 
                if (_mDebugAutoSpeedDrawDeltaAccumulator >= tickStep)
                {
                    DrawToRender(_mSpriteBatch, step);
                    _mDebugAutoSpeedDrawDeltaAccumulator -= tickStep;
                }
            }
            else
            {
                // The remainder after whole steps says how far between ticks this frame lies; e.g.
                // 0.0067 s left with a 0.0167 s step is about 40 percent of the way to the next
                // tick.
                double delta = _mDeltaAccumulator % step;

                DrawToRender(_mSpriteBatch, delta);
            }
        }

        /// <summary>
        /// The editor draws straight to the back buffer at scale 1. The game path renders at canvas
        /// scale into targets and composites them onto the window, with a shaderless route when
        /// post processing is disabled.
        /// </summary>
        private void DrawToRender(SpriteBatch spriteBatch, double delta)
        {
            if (OeGlobals.IS_EDITOR_MODE)
            {
				GraphicsDevice.Clear(OeConfigFileEditor.EDITOR_USE_MAGENTA ? Color.Magenta : Color.Transparent);
 
                _mEditor.Draw(_mOrangeSpriteBatch, delta);
                
                // Each Commit flushes what was queued since the previous one under its own camera,
                // so world sprites must be committed before the HUD is queued.
                _mOrangeSpriteBatch.Commit(GetCurrentCamera().GetInterpCamera(0, 0, delta, 1));

                // draws over map
				_mEditor.DrawHud(_mOrangeSpriteBatch);
                OeGui.DrawHud(_mOrangeSpriteBatch);

                // commit
				_mOrangeSpriteBatch.Commit(OeCamera.GetTranslation(0, 0, 0, 1, 0, 0));

                return;
            }

            // Without post processing, game and HUD are drawn into the same combined target in
            // order, so the HUD lands on top with no shader or brightness pass.
            if (OeConfigFile.ENGINE_DISABLE_POST_PROCESSING)
            {
                // game (no shaders)
                GraphicsDevice.SetRenderTarget(_mRenderCombined);
                GraphicsDevice.Clear(Color.Transparent);
                _mMapManager.Draw(_mOrangeSpriteBatch, delta);
                _mOrangeSpriteBatch.Commit(GetCurrentCamera().GetInterpCamera(0, 0, delta, _mScale));

                // hud (no shaders)
                if (OeGlobals.DEBUG_SHOW_HUD)
                {
                    _mMapManager.DrawHud(_mOrangeSpriteBatch);
                    _mOrangeSpriteBatch.Commit(OeCamera.GetTranslation(0, 0, 0, _mScale, 0, 0));
                }

                // draw the game
                GraphicsDevice.SetRenderTarget(null);
                DrawFinalComposite();
            }
            else
            {

                // game
                GraphicsDevice.SetRenderTarget(_mRenderGame);
                GraphicsDevice.Clear(Color.Transparent);
                _mMapManager.Draw(_mOrangeSpriteBatch, delta);
                _mOrangeSpriteBatch.Commit(GetCurrentCamera().GetInterpCamera(0, 0, delta, _mScale));
                GraphicsDevice.SetRenderTarget(null);

                // hud
                GraphicsDevice.SetRenderTarget(_mRenderHud);
                GraphicsDevice.Clear(Color.Transparent);
                // The HUD target is still cleared while the HUD is hidden, so no stale HUD from an
                // earlier frame reaches the composite.
                if (OeGlobals.DEBUG_SHOW_HUD)
                {
                    _mMapManager.DrawHud(_mOrangeSpriteBatch);
                    _mOrangeSpriteBatch.Commit(OeCamera.GetTranslation(0, 0, 0, _mScale, 0, 0));
                }
                GraphicsDevice.SetRenderTarget(null);

                // post process to temp buffer

                // game
                DrawToPostProcessRender(spriteBatch, _mRenderGamePost, _mRenderGame, _mPostBrightnessGame);

                // hud
                DrawToPostProcessRender(spriteBatch, _mRenderHudPost, _mRenderHud, _mPostBrightnessHUD);

                // draw back to combined render
                GraphicsDevice.SetRenderTarget(_mRenderCombined);
                GraphicsDevice.Clear(Color.Transparent);
                // Alpha blending here lets the HUD layer, drawn second, cover the game layer only
                // where it has pixels.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointWrap, null, null);
                spriteBatch.Draw(_mRenderGamePost, Vector2.Zero, Color.White);
                spriteBatch.Draw(_mRenderHudPost, Vector2.Zero, Color.White);
                spriteBatch.End();
                GraphicsDevice.SetRenderTarget(null);

                // draw it
                DrawFinalComposite();
            }
        }

        private void DrawPerfectScreen()
        {
        }

        /// <summary>
        /// Order matters: the back buffer is cleared, borders go down first, the game image covers
        /// the centre, and debug GUI and console are drawn last at window scale so they stay crisp
        /// over everything.
        /// </summary>
        private void DrawFinalComposite()
        {
	        
				GraphicsDevice.Clear(Color.Transparent);

				DrawBorders();

				// Opaque blending replaces whatever the borders drew under the game rectangle; the
				// user setting chooses smooth or blocky scaling.
				_mSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, OeConfigFileUser.USER_IS_LINEAR_FILTER_ALLOWED ? SamplerState.LinearWrap : SamplerState.PointWrap, null, null);
				Rectangle rect = new Rectangle(SCREEN_OFFSET_X, SCREEN_OFFSET_Y, _mCurrentDisplayWidth, _mCurrentDisplayHeight);
				_mSpriteBatch.Draw(_mRenderCombined, rect, Color.White);
				_mSpriteBatch.End();

				// draws over map
				if (OeGlobals.IS_DEBUG)
				{
					OeGui.DrawHud(_mOrangeSpriteBatch);
				}

				_mConsole.DrawHud(_mOrangeSpriteBatch);
				
				// commit
				_mOrangeSpriteBatch.Commit(OeCamera.GetTranslation(0, 0, 0, 1, 0, 0));
        }

	    /// <summary>
	    /// Fills the bars around the game image. Type -1 draws nothing; a type with loaded art
	    /// draws it untinted; any other type falls back to a black single-pixel texture.
	    /// </summary>
	    private void DrawBorders()
	    {
	        int type = OeConfigFileUser.USER_BORDER_TYPE;
            if (type == -1) return;

            Color textureColor = Color.Black;
            Texture2D pixelTexture = OeDrawTool.GetSinglePixel().GetTexture();
            Texture2D textureLeft = pixelTexture;
            Texture2D textureRight = pixelTexture;

            if (type >= 0 && type <= (_mBorderTexturesLeft.Count - 1))
            {
                textureLeft = _mBorderTexturesLeft[type];
                textureRight = _mBorderTexturesRight[type];
                textureColor = Color.White;
            }

	        _mSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointWrap, null, null);
            
            // With bars on both axes one texture covers the whole window and the game image is
            // drawn over it later. The source rectangle is window size divided by border scale,
            // then scaled back up, so art keeps its pixel size; the wrap sampler repeats art
            // smaller than the area.
            if (SCREEN_OFFSET_X != 0 && SCREEN_OFFSET_Y != 0)
            {
                Rectangle source = new Rectangle(0, 0, WindowClientBoundsWidth / _mBorderScale, WindowClientBoundsHeight / _mBorderScale);
                _mSpriteBatch.Draw(textureLeft, new Vector2(0, 0), source, textureColor, 0.0f, Vector2.Zero, _mBorderScale, SpriteEffects.None, 1.0f);
            }
            else if (SCREEN_OFFSET_X != 0)
            {
                // Side bars only: the same source rectangle is used for the left bar at x 0 and
                // the right bar just past the game image.
                Rectangle source = new Rectangle(0, 0, SCREEN_OFFSET_X / _mBorderScale, WindowClientBoundsHeight / _mBorderScale);
                _mSpriteBatch.Draw(textureLeft, new Vector2(0, 0), source, textureColor, 0.0f, Vector2.Zero, _mBorderScale, SpriteEffects.None, 1.0f);
                _mSpriteBatch.Draw(textureRight, new Vector2(SCREEN_OFFSET_X + _mCurrentDisplayWidth, 0), source, textureColor, 0.0f, Vector2.Zero, _mBorderScale, SpriteEffects.None, 1.0f);
            }
            else if (SCREEN_OFFSET_Y != 0)
            {
                Rectangle source = new Rectangle(0, 0, WindowClientBoundsWidth / _mBorderScale, SCREEN_OFFSET_Y / _mBorderScale);
                _mSpriteBatch.Draw(textureLeft, new Vector2(0, 0), source, textureColor, 0.0f, Vector2.Zero, _mBorderScale, SpriteEffects.None, 1.0f);
                _mSpriteBatch.Draw(textureRight, new Vector2(0, SCREEN_OFFSET_Y + _mCurrentDisplayHeight), source, textureColor, 0.0f, Vector2.Zero, _mBorderScale, SpriteEffects.None, 1.0f);
            }

	        if (OeConfigFileUser.USER_IS_BORDER_FRAME_ON)
	        {
                // The frame is two bands, each one border-scale unit thick, around the image: a
                // lighter band touching it and a darker band outside. With bars on one axis only,
                // the bands run the full window length.
                if (type >= 0)
                {
                    Color front = new Color(0x4C, 0x4C, 0x4C, 0xFF);
                    Color back = new Color(0x33, 0x33, 0x33, 0xFF);

                    if (SCREEN_OFFSET_X != 0 && SCREEN_OFFSET_Y != 0)
                    {
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X - _mBorderScale, SCREEN_OFFSET_Y, _mBorderScale, _mCurrentDisplayHeight), front);
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X - _mBorderScale * 2, SCREEN_OFFSET_Y, _mBorderScale, _mCurrentDisplayHeight), back);

                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X + _mCurrentDisplayWidth, SCREEN_OFFSET_Y, _mBorderScale, _mCurrentDisplayHeight), front);
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X + _mCurrentDisplayWidth + _mBorderScale, SCREEN_OFFSET_Y, _mBorderScale, _mCurrentDisplayHeight), back);

                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X, SCREEN_OFFSET_Y - _mBorderScale, _mCurrentDisplayWidth, _mBorderScale), front);
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X, SCREEN_OFFSET_Y - _mBorderScale * 2, _mCurrentDisplayWidth, _mBorderScale), back);

                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X, SCREEN_OFFSET_Y + _mCurrentDisplayHeight, _mCurrentDisplayWidth, _mBorderScale), front);
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X, SCREEN_OFFSET_Y + _mCurrentDisplayHeight + _mBorderScale, _mCurrentDisplayWidth, _mBorderScale), back);
                    }
                    else if (SCREEN_OFFSET_X != 0)
                    {
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X - _mBorderScale, 0, _mBorderScale, WindowClientBoundsHeight), front);
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X - _mBorderScale * 2, 0, _mBorderScale, WindowClientBoundsHeight), back);

                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X + _mCurrentDisplayWidth, 0, _mBorderScale, WindowClientBoundsHeight), front);
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(SCREEN_OFFSET_X + _mCurrentDisplayWidth + _mBorderScale, 0, _mBorderScale, WindowClientBoundsHeight), back);
                    }
                    else if (SCREEN_OFFSET_Y != 0)
                    {
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(0, SCREEN_OFFSET_Y - _mBorderScale, WindowClientBoundsWidth, _mBorderScale), front);
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(0, SCREEN_OFFSET_Y - _mBorderScale * 2, WindowClientBoundsWidth, _mBorderScale), back);

                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(0, SCREEN_OFFSET_Y + _mCurrentDisplayHeight, WindowClientBoundsWidth, _mBorderScale), front);
                        _mSpriteBatch.Draw(pixelTexture, new Rectangle(0, SCREEN_OFFSET_Y + _mCurrentDisplayHeight + _mBorderScale, WindowClientBoundsWidth, _mBorderScale), back);
                    }
                }
	        }

            _mSpriteBatch.End();
	    }

        /// <summary>
        /// Copies one layer into its target through the optional post shader. Brightness is the
        /// vertex colour: on the default sprite path 0.5 halves each RGB channel; with a custom
        /// effect the shader decides what to do with it. Opaque blending keeps the source alpha as
        /// it is.
        /// </summary>
        private void DrawToPostProcessRender(SpriteBatch spriteBatch, RenderTarget2D renderTo, RenderTarget2D renderFrom, float brightness)
        {
            GraphicsDevice.SetRenderTarget(renderTo);
            GraphicsDevice.Clear(Color.Transparent);
            Effect effect = null;
            if (_mPostShaderProgram != null)
            {
                effect = _mPostShaderProgram.mEffect;
            }
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointWrap, null, null, effect);
            spriteBatch.Draw(renderFrom, Vector2.Zero, new Color(brightness, brightness, brightness, 1.0f));
            spriteBatch.End();
            GraphicsDevice.SetRenderTarget(null);
        }

		/// <summary>
		/// The editor's camera in editor mode, otherwise the map's current one; UpdateGame and
		/// DrawToRender both need the same choice.
		/// </summary>
		private OeCamera GetCurrentCamera()
		{
		    OeCamera cam = null;
			if (OeGlobals.IS_EDITOR_MODE)
			{
				cam = _mEditor.GetCamera();
			}
			else
			{
				cam = _mMapManager.GetCurrentCamera();
			}

		    return cam;
		}

        private void HandleStringDebug()
        {

        }

		/// <summary>
		/// Debug keys act only in debug builds and not while text entry is active. Ctrl selects one
		/// set of actions; the plain set needs both Shift and Alt released, so those modifiers
		/// disable both sets.
		/// </summary>
		private void DebugToggles()
		{
			if(OeGlobals.IS_DEBUG == false)
			{
				return;
			}

            // don't use debug controls when user is typing
            if (OeInput.Instance().IsPollingText())
                return;
            
            if (OeInput.Instance().IsCtrlPressed())
			{
				if (OeInput.KEY_NUM_ZERO.IsTapped())
				{
                    OeGlobals.DEBUG_SHOW_INFO = !OeGlobals.DEBUG_SHOW_INFO;
				}

				// Resets logic speed to normal and leaves auto speed.
				if (OeInput.KEY_NUM_ONE.IsTapped())
				{
                    SetDebugAutoSpeedOff();
                    OeGlobals.DEBUG_GAME_LOGIC_SPEED = 1;
				}

				if (OeInput.KEY_NUM_TWO.IsTapped())
				{
                    ToggleDebugAutoSpeed();
				}

				if (OeInput.KEY_NUM_THREE.IsTapped()) // AUDIO
				{
                    OeAudioManager.Instance().Setup(false);
				}

				if (OeInput.KEY_NUM_FOUR.IsTapped())
				{
				    // Returns straight after reloading so no further checks run against the
				    // rebuilt managers this tick.
				    DebugReloadAssets();
				    return;
				}
			}
			else if (OeInput.Instance().IsShiftPressed() == false && OeInput.Instance().IsAltPressed() == false)
			{
				if (OeInput.KEY_NUM_ZERO.IsTapped())
				{
                    OeGlobals.DEBUG_IS_GOD_MODE = !OeGlobals.DEBUG_IS_GOD_MODE;
				}

				// Slows logic in 0.1 steps with a floor of 0.1, e.g. 0.15 would become 0.1;
				// speeding up by the next key has no upper limit. Both leave auto speed.
				if (OeInput.KEY_NUM_ONE.IsTapped())
				{
                    SetDebugAutoSpeedOff();
                    OeGlobals.DEBUG_GAME_LOGIC_SPEED -= .1;
                    OeGlobals.DEBUG_GAME_LOGIC_SPEED = OeMath.Max(OeGlobals.DEBUG_GAME_LOGIC_SPEED, 0.1);
				}

				if (OeInput.KEY_NUM_TWO.IsTapped())
				{
                    SetDebugAutoSpeedOff();
                    OeGlobals.DEBUG_GAME_LOGIC_SPEED += .1;
				}

				if (OeInput.KEY_NUM_THREE.IsTapped())
				{
                    OeGlobals.DEBUG_IS_PAUSED = !OeGlobals.DEBUG_IS_PAUSED;
				}

				// Flips the single-step flag; UpdateGame clears it after one tick, so while paused
				// each press advances the world one tick.
				if (OeInput.KEY_NUM_FOUR.IsTapped())
				{
                    OeGlobals.DEBUG_IS_STEP = !OeGlobals.DEBUG_IS_STEP;
				}

                if (OeInput.KEY_NUM_FIVE.IsTapped())
                {
                    OeConfigFileEditor.EDITOR_SHOW_PROPS = !OeConfigFileEditor.EDITOR_SHOW_PROPS;
                }

                if (OeInput.KEY_NUM_SIX.IsTapped())
                {
                    OeConfigFileEditor.EDITOR_SHOW_THINGS = !OeConfigFileEditor.EDITOR_SHOW_THINGS;
                }

                if (OeInput.KEY_NUM_SEVEN.IsTapped())
                {
                    OeConfigFileEditor.EDITOR_SHOW_TILES = !OeConfigFileEditor.EDITOR_SHOW_TILES;
                }

                // Collision view has separate flags for the editor and the game, so one key flips
                // whichever mode is active.
                if (OeInput.KEY_NUM_EIGHT.IsTapped())
                {
                    if (OeGlobals.IS_EDITOR_MODE)
                    {
                        OeConfigFileEditor.EDITOR_SHOW_COLLISION = !OeConfigFileEditor.EDITOR_SHOW_COLLISION;
                    }
                    else
                    {
                        OeGlobals.INGAME_SHOW_COLLISION = !OeGlobals.INGAME_SHOW_COLLISION;
                    }
                }

                if (OeInput.KEY_NUM_NINE.IsTapped())
                {
                    OeGlobals.DEBUG_SHOW_HUD = !OeGlobals.DEBUG_SHOW_HUD;
                }

				if (OeInput.KEY_F8.IsTapped())
				{
				    DebugReloadMap();
				}

				if (OeInput.KEY_F9.IsTapped())
				{
				    SaveMap();
				}

				if (OeInput.KEY_F10.IsTapped())
				{
                    FastReset();
				}

                if (OeInput.KEY_F11.IsTapped())
                {
                    FastResetPlusMove();
                }

                if (OeInput.KEY_F12.IsTapped())
                {
                    ToggleEditor();
                }
			}
        }

        /// <summary>
        /// Clearing the quick positions to -1 makes the forced reload use no override spawn point.
        /// </summary>
        public static void DebugReloadMap()
        {
            OeGlobals.DEBUG_QUICK_PLAYER_POSITION_X = -1;
            OeGlobals.DEBUG_QUICK_PLAYER_POSITION_Y = -1;

            _mMapManager.DebugForceReloadMapNow();
        }

        /// <summary>
        /// Saves the loaded map's level data and, if an editor exists, the editor's own data, then
        /// plays a confirmation sound.
        /// </summary>
        public static void SaveMap()
        {
            _mMapManager.GetLoadedMap().GetLevelData().Save();

            if (_mEditor != null)
            {
                _mEditor.Save();
            }

            // play a sound
            float volume = 1.0f;
            OeAudioManager.Instance().PlaySound("editorSave", volume);
        }

        public static void FastReset()
        {
            OeGlobals.DEBUG_QUICK_PLAYER_POSITION_X = -1;
            OeGlobals.DEBUG_QUICK_PLAYER_POSITION_Y = -1;

            _mMapManager.GetLoadedMap().EditorFastReset();
            OeGlobals.IS_EDITOR_MODE = false;
        }

        /// <summary>
        /// Uses the mouse position under the editor camera as the player's reset position, so an
        /// editor must exist; it also leaves editor mode.
        /// </summary>
        public static void FastResetPlusMove()
        {
            OeGlobals.DEBUG_QUICK_PLAYER_POSITION_X = OeInput.Instance().GetCameraAdjustedMouseX(_mEditor.GetCamera());
            OeGlobals.DEBUG_QUICK_PLAYER_POSITION_Y = OeInput.Instance().GetCameraAdjustedMouseY(_mEditor.GetCamera());

            _mEditor.GetMap().EditorFastReset();
            OeGlobals.IS_EDITOR_MODE = false;
	    }

        public static void ToggleEditor()
        {
            OeGlobals.IS_EDITOR_MODE = !OeGlobals.IS_EDITOR_MODE;
        }

        /// <summary>
        /// Turning auto speed on forces variable timestep and vsync off and applies them so updates
        /// aren't capped; turning it off restores neither.
        /// </summary>
        public static void ToggleDebugAutoSpeed()
        {
            _mIsDebugAutoSpeedOn = !_mIsDebugAutoSpeedOn;

            // let it run without fixed timestep
            if (_mIsDebugAutoSpeedOn)
            {
                OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED = false;

                // apply changes
                IsVsync = false;
                ApplyGraphicsChanges();
            }
        }

        public static void SetDebugAutoSpeedOff()
        {
            _mIsDebugAutoSpeedOn = false;
        }

        public static bool IsDebugAutoSpeedOn()
        {
            return _mIsDebugAutoSpeedOn;
        }

        /// <summary>
        /// Textures are disposed before every manager re-runs setup, then the tileset texture is
        /// reloaded and the map is rebuilt so it refers to the new assets.
        /// </summary>
        public static void DebugReloadAssets()
        {
            OeTextureManager.Instance().DisposeAllTextures(true);
            OeSheetManager.Instance().Setup(false);
            OeAnimTileManager.Instance().Setup(false);
            OeFontManager.Instance().Setup(false);
            OeParticleManager.Instance().Setup(false);
            OePropManager.Instance().Setup(false);
            OeAudioManager.Instance().Setup(false);

			_mMapManager.GetLoadedMap().GetLevelData().ReloadTilesetTexture();

			_mMapManager.DebugForceReloadMapNow();
        }

	    /// <summary>
	    /// Width over height of the internal resolution, e.g. 320x180 gives about 1.78.
	    /// </summary>
	    private static float GetCurrentInternalRatio()
	    {
	        return ((float)OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH) / OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT;
	    }

        private void UpdateCurrentDisplayDimensions()
        {

            float displayWidth = WindowClientBoundsWidth;
            float displayHeight = WindowClientBoundsHeight;
            float displayX = 0.0f;
            float displayY = 0.0f;

	        // Perfect mode needs the window to hold at least one full internal-size image;
	        // otherwise the user's mode is switched to Retro, and that change stays in the config.
	        if (OeConfigFileUser.USER_DRAW_MODE == (int)OeConfigFile.DrawMode.Perfect)
	        {
                if (OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH > displayWidth || OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT > displayHeight)
                {
                    OeConfigFileUser.USER_DRAW_MODE = (int)OeConfigFile.DrawMode.Retro;
                }
	        }

            switch (OeConfigFileUser.USER_DRAW_MODE)
            {
                case (int)OeConfigFile.DrawMode.Retro:

                    // Retro keeps the aspect ratio. When the internal ratio is below OeGlobals'
                    // hardware ratio the height fills and the width follows; otherwise the width
                    // fills. E.g. with a 320x180 internal size on an 800x600 window with a 4:3
                    // hardware ratio, the width is 800, the height 450, the offset 75 and the
                    // scale 0.4.
                    if (GetCurrentInternalRatio() < OeGlobals.GetCurrentHardwareRatio())
                    {
                        displayY = displayHeight;
                        displayX = displayY * GetCurrentInternalRatio();

                        RETRO_SCREEN_SCALE_X = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH / displayX;
                        RETRO_SCREEN_SCALE_Y = RETRO_SCREEN_SCALE_X;
                    }
                    else
                    {
                        displayX = displayWidth;
                        displayY = displayX / GetCurrentInternalRatio();

                        RETRO_SCREEN_SCALE_Y = OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT / displayY;
                        RETRO_SCREEN_SCALE_X = RETRO_SCREEN_SCALE_Y;
                    }

                    break;

                // Perfect shows the canvas unscaled, an integer multiple of the internal size,
                // centred with bars on both sides.
                case (int)OeConfigFile.DrawMode.Perfect:

                    displayX = _mCanvasWidth;
                    displayY = _mCanvasHeight;

                    RETRO_SCREEN_SCALE_X = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH / displayX;
                    RETRO_SCREEN_SCALE_Y = RETRO_SCREEN_SCALE_X;
                    break;

                // Stretch fills the window, so the two scales differ whenever the aspect ratios
                // differ.
                case (int)OeConfigFile.DrawMode.Stretch:

                    displayX = displayWidth;
                    displayY = displayHeight;

                    RETRO_SCREEN_SCALE_X = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH / displayX;
                    RETRO_SCREEN_SCALE_Y = OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT / displayY;

                    break;
            }
            
	        // Half the unused space on each axis centres the image; truncation to int may leave
	        // one pixel more on one side.
	        float offsetX = (displayWidth - displayX) / 2.0f;
	        float offsetY = (displayHeight - displayY) / 2.0f;

	        SCREEN_OFFSET_X = (int)offsetX;
	        SCREEN_OFFSET_Y = (int)offsetY;

            _mCurrentDisplayWidth = (int)displayX;
		    _mCurrentDisplayHeight = (int)displayY;
        }

        /// <summary>
        /// Picks the largest whole multiple of the internal size that fits the window, e.g.
        /// 1000x700 over 320x180 gives 3 and a 3, so 3 and a 960x540 canvas. A positive user
        /// multiple overrides it, and 0 is raised to 1. Targets are rebuilt only when the multiple
        /// changes.
        /// </summary>
        public void UpdateRenderTargets()
        {
            int width = WindowClientBoundsWidth;
            int height = WindowClientBoundsHeight;

			_mCameraHardware = OeCamera.GetTranslation(0, 0, 0, 1, width, height);

			if (_mEditor != null)
			{
                _mEditor.GetCamera().Resize(width, height);
			}

            int internalWidth = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH;
            int internalHeight = OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT;

            int rtWidth = width / internalWidth; 
            int rtHeight = height / internalHeight;

            int rtSmallest = rtWidth < rtHeight ? rtWidth : rtHeight;

            // Computed before the user override so border art always follows the window fit, not
            // the chosen render multiple.
            _mBorderScale = rtSmallest;
            if (_mBorderScale <= 0)
            {
                _mBorderScale = 1;
            }
            
            if (OeConfigFileUser.USER_INTERNAL_RESOLUTION_MULTIPLE > 0)
            {
                rtSmallest = OeConfigFileUser.USER_INTERNAL_RESOLUTION_MULTIPLE;
            }
            if (rtSmallest <= 0) rtSmallest = 1;

			if (rtSmallest != _mScale)
			{
                _mScale = rtSmallest;

                // All five targets are created together, so a non-null combined target means all
                // exist and can be disposed before they are replaced.
                if (_mRenderCombined != null)
                {
                    _mRenderGamePost.Dispose();
                    _mRenderHudPost.Dispose();
                    _mRenderCombined.Dispose();
                    _mRenderGame.Dispose();
                    _mRenderHud.Dispose();
                }

                _mCanvasWidth = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH * _mScale;
                _mCanvasHeight = OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT * _mScale;
                
                _mRenderCombined = GetNewRenderTarget(_mCanvasWidth, _mCanvasHeight);
                _mRenderGame = GetNewRenderTarget(_mCanvasWidth, _mCanvasHeight);
                _mRenderHud = GetNewRenderTarget(_mCanvasWidth, _mCanvasHeight);
                _mRenderGamePost = GetNewRenderTarget(_mCanvasWidth, _mCanvasHeight);
                _mRenderHudPost = GetNewRenderTarget(_mCanvasWidth, _mCanvasHeight);

                _mCameraScaled = OeCamera.GetTranslation(0, 0, 0, 1, _mCanvasWidth, _mCanvasHeight);

                OeConsole.LogMessage("Render Target at " + _mScale + "x (" + _mCanvasWidth + "x" + _mCanvasHeight + ")");
			}
        }

        public static RenderTarget2D GetNewRenderTarget(int width, int height)
        {
            return new RenderTarget2D(GameGraphicsDevice, width, height);
        }

		/// <summary>
		/// Rebuilds render targets for the new client size and records that size as the preferred
		/// back buffer, without applying it here.
		/// </summary>
		private void Resize(Object sender, EventArgs e)
		{
            UpdateRenderTargets();
            SetBackBuffer(WindowClientBoundsWidth, WindowClientBoundsHeight);
		}
		
		private void Destroy()
		{
		    
		}

	    /// <summary>
	    /// Drops to windowed mode so the error box is visible, shows the exception text, saves
	    /// fullscreen off so the next launch starts windowed, then logs the exception.
	    /// </summary>
	    private void HandleException(Exception e)
		{
		    OeUtils.InvokeWindowedMode();

			// over-ride these values and save manually
		    SDL2.SDL.SDL_ShowSimpleMessageBox(SDL2.SDL.SDL_MessageBoxFlags.SDL_MESSAGEBOX_ERROR, "Fatal Exception", "Sorry about this! Send a screenshot of this and or a copy of log.txt (located in your save folder) to help@gamesupport.example.\n\n" + e.ToString(), this.Window.Handle);
            OeConfigFileUser.USER_IS_FULLSCREEN = false;
            OeConfigFileUser.Save(false);

            OeConsole.Log(e);
            OeConsole.LogMessage("Game has encountered a fatal exception");
		}

		/// <summary>
		/// Goes through the content manager rooted at ".", so relative names resolve from the
		/// working directory.
		/// </summary>
		public static T Load<T>(string assetName)
		{
			return _mContentManager.Load<T>(assetName);
		}

		public static void SetIsCursorDisabled(bool value)
		{
        }

		public static void SetCursorVisible(bool value)
		{
        }

		public static void ExitGame()
		{
		    _mInstance.Exit();
		}

		/// <summary>
		/// After applying, the client size may have changed, so render targets are rebuilt; the log
		/// line records the resulting mode.
		/// </summary>
		public static void ApplyGraphicsChanges()
		{
		    _mGraphicsDeviceManager.ApplyChanges();
		    OeConsole.LogMessage("Running at " + WindowClientBoundsWidth + "x" + WindowClientBoundsHeight + " " + (_mGraphicsDeviceManager.IsFullScreen ? "fullscreen" : "windowed") + " " + (IsVsync ? "vsync on" : "vsync off"));
            _mInstance.UpdateRenderTargets();
        }
        
        public static Texture2D CreateTexture(int width, int height)
        {
            return new Texture2D(GameGraphicsDevice, width, height);
        }

        /// <summary>
        /// The unspent time in the variable-step accumulator; always 0 in fixed-timestep and
        /// auto-speed modes, since UpdateLoop clears it there.
        /// </summary>
        public static double GetDeltaAcc()
        {
            return _mDeltaAccumulator;
        }

        public static double GetDelta()
        {
            return _mLastDelta;
        }

        /// <summary>
        /// Only sets the preferred size; it takes effect on the next ApplyChanges, as in
        /// LoadContent or ApplyGraphicsChanges.
        /// </summary>
        public static void SetBackBuffer(int width, int height)
        {
            _mGraphicsDeviceManager.PreferredBackBufferWidth = width;
            _mGraphicsDeviceManager.PreferredBackBufferHeight = height;
        }
    }
}
