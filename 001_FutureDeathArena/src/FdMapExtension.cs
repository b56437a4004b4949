/*
 * Runs one loaded map as a state machine keyed by an integer game state: each frame Update calls
 * only the handler object for the current state, and a handler whose Update returns true moves the
 * map to a next state, starts a level load or triggers a reset. Init reads the starting state and
 * sequence flags from the level's custom data strings, builds the per-level room time tables,
 * creates the player and sets the first respawn entry. During play, HandleCameraChange,
 * TransitionStarted and TransitionOver update the room name, par timer, barriers and respawn list,
 * and ResetMap later reads these. Draw and DrawHud follow the same state for rendering, while
 * SaveScore and the achievement helpers write progress into the save data.
 */
using FutureDeathArena.Thing.Object;
using FutureDeathArena.Thing.Sys;
using AlreNo;
using AlreNo.Collections;
using AlreNo.Collision;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Gui;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;
using System;
using System.IO;
namespace FutureDeathArena
{
	/// <summary>
	/// The instance fields belong to one map, but the achievement handler, the room time tables and
	/// the save icon animation are static, so they outlive the map and are shared by every map
	/// loaded afterwards.
	/// </summary>
	internal class FdMapExtension : OeMapExtension
	{
		/// <summary>
		/// The DATA_TYPE values index a camera data entry's mStringData and are the keys passed to
		/// IsDataSet: section name, par time in seconds as text, room type and position type.
		/// </summary>
		public const int DATA_TYPE_SECTION_NAME = 0;

		public const int DATA_TYPE_PAR_TIME = 1;

		public const int DATA_TYPE_ROOM_TYPE = 2;

		public const int DATA_TYPE_POSITION_TYPE = 3;

		/// <summary>
		/// The BARRIER values index _mBarriers. The constructor sizes UP and DOWN as the full
		/// internal width and one tile high, and RIGHT and LEFT as one tile wide and the full
		/// internal height.
		/// </summary>
		public const int BARRIER_UP = 0;

		public const int BARRIER_DOWN = 1;

		public const int BARRIER_RIGHT = 2;

		public const int BARRIER_LEFT = 3;

		/// <summary>
		/// Read from a room's DATA_TYPE_ROOM_TYPE entry. ResetMap restarts the level music only
		/// when the current room is ROOM_TYPE_NORMAL, so a reset inside a boss room leaves the
		/// music as it is.
		/// </summary>
		public const int ROOM_TYPE_NORMAL = 0;

		public const int ROOM_TYPE_BOSS = 1;

		/// <summary>
		/// Read from a room's DATA_TYPE_POSITION_TYPE entry. In TransitionOver, CHECKPOINT clears
		/// the respawn list before the new entry is added, IGNORE adds no entry, and NORMAL (the
		/// default when unset) appends one.
		/// </summary>
		public const int POSITION_TYPE_NORMAL = 0;

		public const int POSITION_TYPE_CHECKPOINT = 1;

		public const int POSITION_TYPE_IGNORE = 2;

		private const int TYPE_FULLSCREEN = 0;

		private const int TYPE_WINDOWED = 1;

		/// <summary>
		/// Init parses custom data slot 2 of a level as one of these integers, so level files have
		/// to hold exactly these numbers. Any value with no case in Update or DrawHud runs no state
		/// handler at all.
		/// </summary>
		private const int GAME_STATE_NORMAL = 0;

		private const int GAME_STATE_PRESS_START_MENU = 100;

		private const int GAME_STATE_MENU = 200;

		private const int GAME_STATE_GAME_OVER = 300;

		private const int GAME_STATE_MOVIE = 400;

		private const int GAME_STATE_INFO_SCREEN = 500;

		private const int GAME_STATE_LOAD_LEVEL = 700;

		private const int GAME_STATE_GRADING = 800;

		private const int GAME_STATE_CONTINUE = 900;

		private const int GAME_STATE_RESET_WIPE = 1000;

		private const int GAME_STATE_SPAWN = 1100;

		private const int GAME_STATE_TRANSITION = 1200;

		private const int GAME_STATE_RESET_MAP = 1300;

		private const int GAME_STATE_CLEAR = 1400;

		private const int GAME_STATE_INITIAL = 1500;

		private const int GAME_STATE_NOTIFICATIONS = 1600;

		private const int GAME_STATE_INITIAL_MENU = 1700;

		private const int GAME_STATE_GRADING_FINAL = 1800;

		private const int BOTTOM_OFFSET = 13;

		private const int MENU_START_LOC = 36;

		private const int MENU_DIFF = 43;

		private const int MENU_BUTTON_SIDE_OFFSET_X = -28;

		/// <summary>
		/// Each read goes to the tuning manager. The constructor copies these values into fields,
		/// and ResetMap copies the initial speed again, so a tuning change takes effect on the next
		/// reset or new map rather than mid-room.
		/// </summary>
		public int MISC_ESCAPE_SEQUENCE_INITIAL_SPEED
		{
			get
			{
				return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_ESCAPE_SEQUENCE_INITIAL_SPEED");
			}
		}

		public int MISC_ESCAPE_SEQUENCE_SHAKE_AMOUNT
		{
			get
			{
				return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_ESCAPE_SEQUENCE_SHAKE_AMOUNT");
			}
		}

		public float MISC_ESCAPE_SEQUENCE_SHAKE_MUL
		{
			get
			{
				return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_ESCAPE_SEQUENCE_SHAKE_MUL");
			}
		}

		/// <summary>
		/// Runs once for the type, so every map shares the same achievement handler, room time
		/// table and save icon animation until ResetAchievementHandler replaces the handler.
		/// </summary>
		static FdMapExtension()
		{
			FdMapExtension._mAchievementHandler = new FdAchievementHandler();
			FdMapExtension._mDictionaryTimes = new OeDictionaryStringObject<OeDictionaryStringInt>();
			FdMapExtension._mSaveAnimation = new OeAnimation("saveIcon_00", OeConfigFile.ENGINE_SAVE_ICON_FLIP_SPEED);
		}

		/// <summary>
		/// Builds most state handlers up front, each given this extension. The press start, game
		/// over and movie handlers are built in Init, and only when the starting state needs them.
		/// </summary>
		public FdMapExtension(OeMap map, string[] args) : base(map, args)
		{
			// Both debug minima start at their type's maximum value, so the first measured FPS or
			// auto speed is always lower and gets recorded. LogRoomPerformance puts them back to
			// the maximum after logging.
			this._mDebugLowestFps = int.MaxValue;
			this._mDebugAutoSpeedLowest = float.MaxValue;
			this._mStateInitial = new FdStateInitial(this);
			this._mStateMenu = new FdStateMenu(this);
			this._mStateNormal = new FdStateNormal(this);
			this._mStateNotifications = new FdStateNotifications(this);
			this._mStateInfoScreen = new FdStateInfoScreen(this);
			this._mStateClear = new FdStateClear(this);
			this._mStateTransition = new FdStateTransition(this);
			this._mStateSpawn = new FdStateSpawn(this);
			this._mStateResetMap = new FdStateResetMap(this);
			this._mStateResetWipe = new FdStateResetWipe(this);
			this._mStateLoadLevel = new FdStateLoadLevel(this);
			this._mStateGrading = new FdStateGrading(this);
			this._mStateContinue = new FdStateContinue(this);
			this._mStateGradingFinal = new FdStateGradingFinal(this);
			this._mLastPositions = new OeList<FdLastPosition>();
			// Copies the escape sequence tuning into fields; SetEscapeSequenceShakeAmount and
			// SetScrollingSpeed can change these fields later in the map.
			this._mEscapeSequenceShakeMul = this.MISC_ESCAPE_SEQUENCE_SHAKE_MUL;
			this._mEscapeSequenceShakeAmount = this.MISC_ESCAPE_SEQUENCE_SHAKE_AMOUNT;
			this._mScrollingSpeed = this.MISC_ESCAPE_SEQUENCE_INITIAL_SPEED;
			this._mIsEscapeSequence = false;
			// Four room edge bodies that push and cannot be pushed, and that ignore baked
			// collision. They are not in the collision engine here: only HandleNormalBarriers adds
			// them, and only HandleCameraChange or HandleNormalBarriers moves them.
			this._mBarriers = new OeBody[4];
			for (int i = 0; i < 4; i++)
			{
				int width = 0;
				int height = 0;
				// The two ifs split the four indices between horizontal bars (UP, DOWN) and
				// vertical bars (RIGHT, LEFT); every index from 0 to 3 matches exactly one of
				// them.
				if (i == BARRIER_UP || i == BARRIER_DOWN)
				{
					width = OeConfigFile.ENGINE_INTERNAL_WIDTH;
					height = OeConfigFile.ENGINE_TILE_SIZE;
				}
				if (i == BARRIER_RIGHT || i == BARRIER_LEFT)
				{
					width = OeConfigFile.ENGINE_TILE_SIZE;
					height = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
				}
				OeBody barrier = new OeBody(null, width, height)
				{
					mPushes = true,
					mType = 1,
					mCannotBePushed = true,
					mIgnoreBakedCollision = true
				};
				this._mBarriers[i] = barrier;
			}
			// "NOT_SET" marks that no section has been entered yet. HandleCameraChange looks this
			// name up in the time table, so with no real room it finds no entry and records no
			// time.
			this._mRoomName = "NOT_SET";
			this._mLastRoomName = "NOT_SET";
			this._mInitialCheckpoint = new OeVector2();
		}

		/// <summary>
		/// Works once per save: when the early unlock flag is already set it returns with no sound
		/// and no reload. Otherwise it sets and saves the flag, which HasBeatenHelper counts as
		/// beaten for every check called with allowEarly, and then fades to the main menu.
		/// </summary>
		public void ActivateSecretCode()
		{
			if (this.GetFdSaveData().mIsStuffUnlockedEarly)
			{
				return;
			}
			OeAudioManager.Instance().PlaySound("genGradeS");
			this.GetFdSaveData().mIsStuffUnlockedEarly = true;
			this.GetFdSaveData().Save();
			this.SetupLoadLevelWithFade("MAINMENU");
		}

		/// <summary>
		/// Debug only. Tracks the lowest auto speed, or the lowest drawn FPS when auto speed is
		/// off; LogRoomPerformance reports and resets both values per room.
		/// </summary>
		private void HandlePerformanceStuff()
		{
			if (!OeGlobals.IS_DEBUG)
			{
				return;
			}
			if (OeGame.IsDebugAutoSpeedOn())
			{
				float autoSpeedUpdateSpeed = OeGame.GetAutoSpeedUpdateSpeed();
				// A new auto speed is recorded only when it is more than 0.1 below the current
				// lowest. With lowest 1.0 the threshold is 0.9, so 0.95 is ignored and 0.85 is
				// kept. Starting from float.MaxValue, subtracting 0.1f leaves the maximum, so the
				// first reading is taken.
				float recordThreshold = this._mDebugAutoSpeedLowest - 0.1f;
				if (autoSpeedUpdateSpeed < recordThreshold)
				{
					this._mDebugAutoSpeedLowest = autoSpeedUpdateSpeed;
					return;
				}
			}
			else
			{
				// The cast drops the fraction, so an FPS of 59.9 is recorded as 59.
				int fpsDraw = (int)OeGame.FpsDraw;
				if (fpsDraw < this._mDebugLowestFps)
				{
					this._mDebugLowestFps = fpsDraw;
				}
			}
		}

		/// <summary>
		/// Called every frame. Housekeeping (save icon, debug tools, controller, achievements) runs
		/// first, then a possible pause, then the state handler for the current state, the run time
		/// increment and the debug keys.
		/// </summary>
		public override void Update()
		{
			// A dummy map, set by Init for skipped movies, info screens or an empty final grading,
			// does nothing but request its next level straight away, without a fade.
			if (this._mIsDummy)
			{
				this.SetupLoadMap(this.GetCustomDataNextLevel());
				return;
			}
			OeGame.PlatformService.CheckLeaderboardSendStatus(true);
			// The save icon animates while CheckSave reports true here and is rewound otherwise,
			// so each save starts the icon from its first frame. DrawHud draws it under the same
			// check with false.
			if (OeGlobals.CheckSave(true))
			{
				FdMapExtension._mSaveAnimation.Update();
			}
			else
			{
				FdMapExtension._mSaveAnimation.ResetAnimation();
			}
			this.HandlePerformanceStuff();
			this.HandleMiscTool();
			this.HandleTimeTool();
			OeControllerUtils.DoDefaultControllerChange(0, true, true);
			// Tells the input layer every frame whether this map is in the menu state.
			OeInput.HACK_IS_ON_MENU = (this._mGameState == GAME_STATE_MENU);
			this.AchievementStuff();
			FdMapExtension._mAchievementHandler.Update();
			// Pausing is only offered in normal play outside the credits. The early return means
			// no state handler runs, no run time is counted and no debug key is read on the frame
			// the pause starts.
			if (this._mGameState == GAME_STATE_NORMAL && !this._mIsCreditsSequence && (OeInput.Instance().GetPlayerAction("GAME_START").IsTapped() || OeInput.KEY_ESCAPE.IsTapped()))
			{
				this.GetMapManager().SetPauseStatus(true);
				OeAudioManager.Instance().PauseAllSounds(1);
				OeAudioManager.Instance().PlaySound("menuPause");
				return;
			}
			switch (this._mGameState)
			{
			case GAME_STATE_NORMAL:
				// The normal state returns true to ask for a map reset; the reset state is set up
				// before the state switches so that its first Update starts from a fresh setup.
				if (this._mStateNormal.Update(false))
				{
					this._mStateResetMap.Setup();
					this._mGameState = GAME_STATE_RESET_MAP;
				}
				break;
			case GAME_STATE_PRESS_START_MENU:
				if (this._mStatePressStart.Update())
				{
					this.SetupLoadLevelWithFade("MAINMENU");
				}
				break;
			case GAME_STATE_MENU:
				this._mStateMenu.Update();
				break;
			case GAME_STATE_GAME_OVER:
				if (this._mStateGameOver.Update())
				{
					this.SetupLoadMap("MAINMENU");
				}
				break;
			case GAME_STATE_MOVIE:
				if (this._mStateMovie.Update())
				{
					this.LoadNextLevel();
				}
				break;
			case GAME_STATE_INFO_SCREEN:
				if (this._mStateInfoScreen.Update())
				{
					OeAudioManager.Instance().FadeOutMusic(45);
					this.LoadNextLevel();
				}
				break;
			case GAME_STATE_LOAD_LEVEL:
				// When the load handler finishes on a pause menu map, it is reset and the state
				// goes back to MENU. A map load is then requested in every case, and a run
				// restarted through RestartRun also has its status reset. The return skips the run
				// time increment and the debug keys for this frame.
				if (this._mStateLoadLevel.Update())
				{
					if (base.GetMap().IsPauseMenu())
					{
						this._mStateLoadLevel.Reset();
						this._mGameState = GAME_STATE_MENU;
					}
					this.SetupLoadMap(this._mLevelToLoad);
					if (this._mIsRestartingRun)
					{
						FdGameStatus.Current().Reset();
					}
					return;
				}
				break;
			case GAME_STATE_GRADING:
				if (this._mStateGrading.Update())
				{
					this._mGameState = GAME_STATE_CLEAR;
				}
				break;
			case GAME_STATE_CONTINUE:
				if (this._mStateContinue.Update())
				{
					this._mGameState = GAME_STATE_NORMAL;
				}
				break;
			case GAME_STATE_RESET_WIPE:
				if (this._mStateResetWipe.Update())
				{
					this._mGameState = GAME_STATE_NORMAL;
				}
				break;
			case GAME_STATE_SPAWN:
				if (this._mStateSpawn.Update())
				{
					this._mGameState = GAME_STATE_NORMAL;
				}
				break;
			case GAME_STATE_TRANSITION:
				if (this._mStateTransition.Update())
				{
					this._mGameState = GAME_STATE_NORMAL;
				}
				break;
			case GAME_STATE_RESET_MAP:
				// After the reset animation, sounds stop and a life is taken. Lives only run out
				// below zero: with 0 lives left the decrement gives -1, which leads to a continue
				// when credits remain or in any boss rush mode, and to the game over map
				// otherwise.
				if (this._mStateResetMap.Update())
				{
					OeAudioManager.Instance().StopAllSounds();
					FdGameStatus fdGameStatus = FdGameStatus.Current();
					fdGameStatus.DecrementLives();
					if (fdGameStatus.GetCurrentLives() < 0)
					{
						if (fdGameStatus.GetCredits() > 0 || FdGameStatus.IsAnyBossRushMode())
						{
							this._mGameState = GAME_STATE_CONTINUE;
							// With the restart-on-continue mod, RestartRun sets the state to
							// LOAD_LEVEL straight after CONTINUE was set, so the continue screen
							// is replaced by a reload of the session's first map.
							if (FdGameStatus.IS_MOD_RESTART_ON_CONTINUE)
							{
								this.RestartRun();
							}
						}
						else
						{
							this.LoadGameOverMap();
						}
					}
					else
					{
						// Lives remain, so the player respawns in this map; ResetMap sets the
						// state to RESET_WIPE itself.
						this.ResetMap(false);
					}
				}
				break;
			case GAME_STATE_CLEAR:
				// The music fade only happens after an escape sequence; other cleared levels keep
				// playing their music into the next load.
				if (this._mStateClear.Update())
				{
					if (this._mIsEscapeSequence)
					{
						OeAudioManager.Instance().FadeOutMusic(45);
					}
					this.LoadNextLevel();
				}
				break;
			case GAME_STATE_INITIAL:
				// The credits go straight into normal play, since their map does not run the spawn
				// state; other maps spawn the player first.
				if (this._mStateInitial.Update())
				{
					if (this._mIsCreditsSequence)
					{
						this._mGameState = GAME_STATE_NORMAL;
					}
					else
					{
						this._mGameState = GAME_STATE_SPAWN;
					}
				}
				break;
			case GAME_STATE_NOTIFICATIONS:
				if (this._mStateNotifications.Update())
				{
					this._mGameState = GAME_STATE_MENU;
				}
				break;
			case GAME_STATE_INITIAL_MENU:
				// INITIAL_MENU reuses the initial state handler and then enters the menu.
				// HandleNotifications may switch the state straight on to NOTIFICATIONS when
				// something new has been unlocked.
				if (this._mStateInitial.Update())
				{
					this._mGameState = GAME_STATE_MENU;
					this.HandleNotifications();
				}
				break;
			case GAME_STATE_GRADING_FINAL:
				// The fade uses 50 here, compared with 45 for the other level fades in this
				// method.
				if (this._mStateGradingFinal.Update())
				{
					OeAudioManager.Instance().FadeOutMusic(50);
					this.SetupLoadLevelWithFade("MAINMENU");
				}
				break;
			}
			// Run time counts only in normal play, room transitions and the two reset states, and
			// not during the credits. Spawn, continue, grading, clear and the menus do not add to
			// the timer.
			if (!this.IsCreditsSequence() && (this._mGameState == GAME_STATE_NORMAL || this._mGameState == GAME_STATE_TRANSITION || this._mGameState == GAME_STATE_RESET_MAP || this._mGameState == GAME_STATE_RESET_WIPE))
			{
				FdGameStatus.Current().IncrementRunTime();
			}
			this.DebugToggles();
		}

		/// <summary>
		/// Checks each notification index against its unlock condition and queues the ones that are
		/// unlocked but not yet in the save data's shown list. Adding an index to that list means
		/// it is queued once per save; the list is changed here but is not saved by this method.
		/// </summary>
		private void HandleNotifications()
		{
			OeListInt shownNotifications = this.GetFdSaveData().mNotifications;
			for (int i = 0; i < FdStateNotifications.NOTIFICATIONS.Length; i++)
			{
				bool isUnlocked = false;
				// Several indices share one condition, for example 0, 6 and 10 all check the easy
				// arcade clear. An index above 10 has no case, so isUnlocked stays false and it is
				// never queued.
				switch (i)
				{
				case 0:
					isUnlocked = this.HasBeatenArcadeModeEasy();
					break;
				case 1:
					isUnlocked = this.HasBeatenArcadeModeNormal();
					break;
				case 2:
					isUnlocked = this.HasBeatenArcadeModeHard();
					break;
				case 3:
					isUnlocked = this.HasBeatenArcadeModeVeryHard();
					break;
				case 4:
					isUnlocked = this.HasBeatenLeaderWithStriker();
					break;
				case 5:
					isUnlocked = this.HasBeatenCrab();
					break;
				case 6:
					isUnlocked = this.HasBeatenArcadeModeEasy();
					break;
				case 7:
					isUnlocked = this.HasBeatenArcadeModeHard();
					break;
				case 8:
					isUnlocked = this.HasBeatenLeaderWithAnyone();
					break;
				case 9:
					isUnlocked = this.HasBeatenArcadeModeVeryHard();
					break;
				case 10:
					isUnlocked = this.HasBeatenArcadeModeEasy();
					break;
				}
				if (isUnlocked && !shownNotifications.Contains(i))
				{
					// One newly unlocked index is enough to switch the state to NOTIFICATIONS, and
					// all of them are queued in the same pass.
					this._mGameState = GAME_STATE_NOTIFICATIONS;
					this._mStateNotifications.AddNotification(i);
					shownNotifications.Add(i);
				}
			}
		}

		/// <summary>
		/// Draws in a fixed order (tiles, props, things, particles, collision, camera data), so
		/// each layer is drawn over the ones before it. Dummy maps draw nothing.
		/// </summary>
		public override void Draw(OeSpriteBatch spriteBatch, double delta)
		{
			if (this._mIsDummy)
			{
				return;
			}
			float tileMul = 1f;
			// During a room transition the tiles get a multiplier of 1.333 instead of 1, and only
			// things that ignore the transition are drawn.
			if (this._mGameState == GAME_STATE_TRANSITION)
			{
				tileMul = 1.333f;
			}
            this._mMap.GetLevelData().DrawTiles(spriteBatch, base.GetCamera(), -1, tileMul);
			this._mMap.GetLevelData().DrawProps(spriteBatch, base.GetCamera());
			if (this._mGameState != GAME_STATE_TRANSITION)
			{
				this._mMap.DrawThings(spriteBatch, delta);
			}
			else
			{
				this._mMap.DrawThingsIfIgnoringTransition(spriteBatch, delta);
			}
			this._mMap.DrawParticles(spriteBatch, delta);
			this._mMap.DrawCollision(spriteBatch, delta);
			this._mMap.DrawCameraData(spriteBatch, delta);
		}

		/// <summary>
		/// The current state's HUD is drawn first, and the overlays (FPS, timer, beta label, save
		/// icon, leaderboard status, debug tag) are drawn on top of it.
		/// </summary>
		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			if (this._mIsDummy)
			{
				return;
			}
			switch (this._mGameState)
			{
			case GAME_STATE_NORMAL:
				this._mStateNormal.DrawHud(spriteBatch);
				break;
			case GAME_STATE_PRESS_START_MENU:
				this._mStatePressStart.DrawHud(spriteBatch);
				break;
			case GAME_STATE_MENU:
				this._mStateMenu.DrawHud(spriteBatch);
				break;
			case GAME_STATE_GAME_OVER:
				this._mStateGameOver.DrawHud(spriteBatch);
				break;
			case GAME_STATE_MOVIE:
				this._mStateMovie.DrawHud(spriteBatch);
				break;
			case GAME_STATE_INFO_SCREEN:
				this._mStateInfoScreen.DrawHud(spriteBatch);
				break;
			case GAME_STATE_LOAD_LEVEL:
				this._mStateLoadLevel.DrawHud(spriteBatch);
				break;
			case GAME_STATE_GRADING:
				this._mStateGrading.DrawHud(spriteBatch);
				break;
			case GAME_STATE_CONTINUE:
				this._mStateContinue.DrawHud(spriteBatch);
				break;
			case GAME_STATE_RESET_WIPE:
				this._mStateResetWipe.DrawHud(spriteBatch);
				break;
			case GAME_STATE_SPAWN:
				this._mStateSpawn.DrawHud(spriteBatch);
				break;
			case GAME_STATE_TRANSITION:
				this._mStateTransition.DrawHud(spriteBatch);
				break;
			case GAME_STATE_RESET_MAP:
				this._mStateResetMap.DrawHud(spriteBatch);
				break;
			case GAME_STATE_CLEAR:
				this._mStateClear.DrawHud(spriteBatch);
				break;
			case GAME_STATE_INITIAL:
				this._mStateInitial.DrawHud(spriteBatch);
				break;
			case GAME_STATE_NOTIFICATIONS:
				this._mStateNotifications.DrawHud(spriteBatch);
				break;
			case GAME_STATE_INITIAL_MENU:
				this._mStateInitial.DrawHud(spriteBatch);
				break;
			case GAME_STATE_GRADING_FINAL:
				this._mStateGradingFinal.DrawHud(spriteBatch);
				break;
			}
			string gameFont = "6x6";
			if (OeConfigFileUser.USER_IS_SHOWING_FPS)
			{
				float fpsX = 1f;
				// Seven pixels above the bottom edge leaves room for one line of the 6x6 font. The
				// text is drawn in black one pixel down and right first and then in white, which
				// gives it a drop shadow.
				float fpsY = OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT - 7;
				string fpsString = OeGame.GetFpsString();
				spriteBatch.DrawString(gameFont, fpsString, OeColor.BLACK, 1f, fpsX + 1f, fpsY + 1f);
				spriteBatch.DrawString(gameFont, fpsString, OeColor.WHITE, 1f, fpsX, fpsY);
			}
			// The timer is hidden in the credits and in menu, movie, info, loading, continue,
			// notification, game over and initial states; it shows during play, transitions,
			// resets, spawn, grading and clear.
			if (OeConfigFileUser.USER_IS_SHOWING_IN_GAME_TIMER && !this.IsCreditsSequence() && this._mGameState != GAME_STATE_INITIAL && this._mGameState != GAME_STATE_MENU && this._mGameState != GAME_STATE_MOVIE && this._mGameState != GAME_STATE_INFO_SCREEN && this._mGameState != GAME_STATE_LOAD_LEVEL && this._mGameState != GAME_STATE_PRESS_START_MENU && this._mGameState != GAME_STATE_CONTINUE && this._mGameState != GAME_STATE_NOTIFICATIONS && this._mGameState != GAME_STATE_GAME_OVER)
			{
				// The timer starts 58 pixels from the right edge of the render area; with a render
				// width of 320 it would be drawn at x 262.
				float timerX = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH - 60 + 2;
				float timerY = OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT - 7;
				string timerString = FdGameStatus.Current().GetTimerString();
				spriteBatch.DrawString(gameFont, timerString, OeColor.BLACK, 1f, timerX + 1f, timerY + 1f);
				spriteBatch.DrawString(gameFont, timerString, OeColor.WHITE, 1f, timerX, timerY);
			}
			if (FdGlobals.DEBUG_IS_BETA)
			{
				spriteBatch.DrawString(gameFont, "WORK IN PROGRESS", OeColor.WHITE, 1f, OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH - 90, OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT - 7);
			}
			if (OeGlobals.CheckSave(false))
			{
				OeSheet currentSheet = FdMapExtension._mSaveAnimation.GetCurrentSheet();
				// Drawn in the top right corner: x is the render width minus the width of the
				// current animation frame, and y is 0.
				currentSheet.Draw(spriteBatch, OeColor.WHITE, 1f, false, false, null, OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH - currentSheet.GetRectangle().width, 0f);
			}
			// -1 means no leaderboard send to report. 0 shows as sending, 1 as sent, and every
			// other value as failed.
			int sendStatus = OeGame.PlatformService.CheckLeaderboardSendStatus(false);
			if (sendStatus != -1)
			{
				string statusText = null;
				switch (sendStatus)
				{
				case 0:
					statusText = "SENDING SCORE...";
					break;
				case 1:
					statusText = "SCORE SENT";
					break;
				default:
					statusText = "SENDING FAILED";
					break;
				}
				spriteBatch.DrawString("6x6", statusText, OeColor.WHITE, 1f, 0f, 0f);
			}
			if (OeGlobals.IS_DEBUG && this._mGameState != GAME_STATE_NORMAL && this._mGameState != GAME_STATE_TRANSITION)
			{
				// The first pass draws a black shadow offset by one pixel, and the second draws
				// the yellow text on top of it.
				for (int i = 0; i < 2; i++)
				{
					OeColor color;
					if (i == 0)
					{
						color = OeColor.BLACK;
					}
					else
					{
						color = OeColor.YELLOW;
					}
					int offsetX;
					if (i == 0)
					{
						offsetX = 1;
					}
					else
					{
						offsetX = 0;
					}
					int offsetY;
					if (i == 0)
					{
						offsetY = 1;
					}
					else
					{
						offsetY = 0;
					}
					spriteBatch.DrawString("game", "DEBUG", color, 1f, offsetX, offsetY);
				}
			}
		}

		/// <summary>
		/// Sets the starting state from custom data and keeps it in _mInitialGameState for
		/// SaveScore. Three cases turn the map into a dummy and return at once: final grading with
		/// no ranks, a movie that is skipped, and an info screen skipped by the mod.
		/// </summary>
		public override void Init(bool isDebugLoad)
		{
			this._mGameState = this.GetCustomDataGameState();
			this._mInitialGameState = this._mGameState;
			if (this._mGameState == GAME_STATE_GRADING_FINAL && FdGameStatus.Current().AmountOfRanks() == 0)
			{
				this._mIsDummy = true;
				return;
			}
			if (this._mGameState == GAME_STATE_MOVIE)
			{
				// The movie is skipped either for the intro under the skip-intro mod or for any
				// player type other than 0, whatever the mods.
				if ((FdGameStatus.IS_MOD_SKIP_INTRO && base.GetMap().GetLevelData().GetFileName().Equals("INTRO")) || FdGameStatus.CURRENT_PLAYER_TYPE != 0)
				{
					this._mIsDummy = true;
					return;
				}
			}
			else if (this._mGameState == GAME_STATE_INFO_SCREEN && FdGameStatus.IS_MOD_SKIP_INFO_SCREENS)
			{
				this._mIsDummy = true;
				return;
			}
            // The static handler outlives maps, so it is given the current save data on each Init
            // before its update.
            FdMapExtension._mAchievementHandler.SetSaveData(this.GetFdSaveData());
            FdMapExtension._mAchievementHandler.Update();
			FdThingObjectTeleporter.ResetTeleporter();
			// The room time table is built once per level file name and then kept for the rest of
			// the process. Each named section is stored with its par time, falling back to 99 when
			// none is set or it does not parse. A repeated section name keeps its first value and
			// is only logged.
			string fileName = base.GetMap().GetLevelData().GetFileName();
			if (!FdMapExtension._mDictionaryTimes.ContainsKey(fileName))
			{
				OeDictionaryStringInt roomTimes = new OeDictionaryStringInt();
				FdMapExtension._mDictionaryTimes.Add(fileName, roomTimes);
				OeList<OeLevelCameraData> cameraData = base.GetMap().GetLevelData().mData.mCameraData;
				for (int i = 0; i < cameraData.Count; i++)
				{
					OeLevelCameraData roomData = cameraData[i];
					if (roomData.IsDataSet(DATA_TYPE_SECTION_NAME))
					{
						string roomName = roomData.mStringData[DATA_TYPE_SECTION_NAME];
						if (!roomTimes.ContainsKey(roomName))
						{
							int roomTime = 99;
							if (roomData.IsDataSet(DATA_TYPE_PAR_TIME))
							{
								roomTime = OeUtils.TryParseInt(roomData.mStringData[DATA_TYPE_PAR_TIME], 99);
							}
							roomTimes.Add(roomName, roomTime);
						}
						else
						{
							OeConsole.LogMessage("Duplicate Room Name: " + roomName);
						}
					}
				}
			}
			FdGameStatus.CopyToBackup();
			// A pause menu map only creates its permanent things. Sequence flags, music,
			// difficulty and the player are left as they are, because the game underneath is still
			// loaded.
			if (base.GetMap().IsPauseMenu())
			{
				base.GetMap().InitAllPermanentThings();
			}
			else
			{
				this._mIsCreditsSequence = this.GetCustomDataIsCreditsSequence();
				this._mIsEscapeSequence = this.GetCustomDataIsEscapeSequence();
				// An escape sequence map needs DIFFICULTY of 2 or more. Below that, Init fades
				// back to the main menu and returns before the reset wipe setup at the end. The
				// room name "ESCAPE" is set here because this map uses it as its section name from
				// the start.
				if (this._mIsEscapeSequence)
				{
					if (OeTuningManager.DIFFICULTY < 2)
					{
						this.SetupLoadLevelWithFade("MAINMENU");
						return;
					}
					this._mRoomName = "ESCAPE";
				}
				OeCamera.EXTENDED_CAMERA = 1f;
				// Entering the main menu map forces difficulty 3 and resets the run status. In
				// debug builds every other map reloads its tunings instead.
				if (this._mGameState == GAME_STATE_MENU)
				{
					OeTuningManager.ChangeDifficulty(3);
					FdGameStatus.Current().Reset();
				}
				else if (OeGlobals.IS_DEBUG)
				{
					OeTuningManager.ReloadTunings();
				}
				this.PlayLevelMusicTrack();
				// The spawn lookup fills _mInitialCheckpoint; a result of (-1, -1) means there is
				// no spawn marker, in which case no player is created and all permanent things are
				// created at once.
				base.GetMap().FindThingPositionInTileData("PLAYER_SPAWN", this._mInitialCheckpoint);
				if (!this._mInitialCheckpoint.IsNegativeOne())
				{
					(this._mMap.CreatePlayer(this._mInitialCheckpoint.x, this._mInitialCheckpoint.y, FdGameStatus.GetPlayerThingName()) as FdThingPlayer).SetImage(3);
					// Escape maps create all permanent things up front. Other maps with a player
					// get theirs per room from HandleCameraChange, which creates them by room
					// bounds.
					if (this._mIsEscapeSequence)
					{
						base.GetMap().InitAllPermanentThings();
					}
					// The debug override is applied after the player has been created, so it moves
					// only the respawn entry added below and not the player's first position.
					if (OeGlobals.DEBUG_QUICK_PLAYER_POSITION_X != -1f && OeGlobals.DEBUG_QUICK_PLAYER_POSITION_Y != -1f)
					{
						this._mInitialCheckpoint.x = OeGlobals.DEBUG_QUICK_PLAYER_POSITION_X;
						this._mInitialCheckpoint.y = OeGlobals.DEBUG_QUICK_PLAYER_POSITION_Y;
					}
				}
				else
				{
					base.GetMap().InitAllPermanentThings();
				}
				if (this._mMap.HasPlayers())
				{
					this._mMap.HandleCamera(true, true);
					// The first respawn entry takes _mLastRoomData, which holds whatever
					// HandleCameraChange last stored and is null if no room has been entered yet.
					// In that case ResetMap centres the camera instead of loading room data.
					this._mLastPositions.Add(new FdLastPosition(this._mLastRoomData, this._mInitialCheckpoint.x, this._mInitialCheckpoint.y));
				}
			}
			// Normal maps open with the initial state unless they are a debug load or the credits.
			// This check runs before the movie fallback below, so a movie map without a script
			// plays in NORMAL without passing through INITIAL.
			if (this._mGameState == GAME_STATE_NORMAL && !isDebugLoad && !this._mIsCreditsSequence)
			{
				this._mGameState = GAME_STATE_INITIAL;
			}
			if (this._mGameState == GAME_STATE_PRESS_START_MENU)
			{
				this._mStatePressStart = new FdStatePressStart(this);
			}
			if (this._mGameState == GAME_STATE_GAME_OVER)
			{
				this._mStateGameOver = new FdStateGameOver(this);
			}
			if (this._mGameState == GAME_STATE_MENU)
			{
				base.GetMap().StartMenuThings();
				base.GetMap().ResetMenuToDefaultView();
			}
			if (this._mGameState == GAME_STATE_MOVIE)
			{
				// The movie script is looked up as data/movies/<level name>.txt. When the file is
				// missing there is no movie handler, and the state falls back to NORMAL.
				FileInfo fileInfo = OeGlobals.CreateFileHandle("data/movies/" + base.GetMap().GetLevelData().mData.mLevelName + ".txt");
				if (fileInfo.Exists)
				{
					this._mStateMovie = new FdStateMovie(this, fileInfo);
				}
				else
				{
					this._mGameState = GAME_STATE_NORMAL;
				}
			}
			// Every Init that reaches this point sets up the reset wipe, so its handler is ready
			// before the first reset.
			this._mStateResetWipe.Setup();
			// Unlock notifications are checked when the main menu map loads, but not for the pause
			// menu.
			if (!base.GetMap().IsPauseMenu() && this._mGameState == GAME_STATE_MENU)
			{
				this.HandleNotifications();
			}
		}

		/// <summary>
		/// True when the achievement is set in the save data or debug god mode is on. With
		/// allowEarly, the saved early unlock flag and the debug unlock flag also count, so
		/// HasBeatenLeaderWithStriker, which passes false, can only be satisfied by the real
		/// achievement or god mode.
		/// </summary>
		private bool HasBeatenHelper(int achievement, bool allowEarly)
		{
			return this.GetFdSaveData().GetAchievement(achievement) || (allowEarly && this.GetFdSaveData().mIsStuffUnlockedEarly) || OeGlobals.DEBUG_IS_GOD_MODE || (allowEarly && FdGlobals.DEBUG_UNLOCK_STUFF_EARLY);
		}

		public bool HasBeatenArcadeModeEasy()
		{
			return this.HasBeatenHelper(8, true);
		}

		public bool HasBeatenCrab()
		{
			return this.HasBeatenHelper(0, true);
		}

		public bool HasBeatenBeetle()
		{
			return this.HasBeatenHelper(1, true);
		}

		public bool HasBeatenSkull()
		{
			return this.HasBeatenHelper(2, true);
		}

		public bool HasBeatenChamp()
		{
			return this.HasBeatenHelper(3, true);
		}

		public bool HasBeatenArcadeModeHard()
		{
			return this.HasBeatenHelper(10, true);
		}

		public bool HasBeatenArcadeModeVeryHard()
		{
			return this.HasBeatenHelper(11, true);
		}

		public bool HasBeatenArcadeModeNormal()
		{
			return this.HasBeatenHelper(9, true);
		}

		public bool HasBeatenLeaderWithStriker()
		{
			return this.HasBeatenHelper(7, false);
		}

		public bool HasBeatenLeaderWithAnyone()
		{
			// True if any of the six listed achievements counts as beaten, each checked with
			// allowEarly.
			return this.HasBeatenHelper(7, true) || this.HasBeatenHelper(61, true) || this.HasBeatenHelper(64, true) || this.HasBeatenHelper(67, true) || this.HasBeatenHelper(70, true) || this.HasBeatenHelper(73, true);
		}

		/// <summary>
		/// Runs every Update. It sets achievement 58 once the run score reaches 20,000,000 and sets
		/// 99 once 99 or more flags are set in the save data. After 99 is set, the counting loop is
		/// skipped. For example, 98 set flags leave 99 unset and 99 set flags grant it.
		/// </summary>
		public void AchievementStuff()
		{
			FdGameSaveData fdSaveData = this.GetFdSaveData();
			if (!fdSaveData.GetAchievement(58) && FdGameStatus.Current().SCORE >= 20000000)
			{
				fdSaveData.SetAchievement(58);
			}
			if (!fdSaveData.GetAchievement(99))
			{
				int unlockedCount = 0;
				for (int i = 0; i < fdSaveData.mAchievements.Length; i++)
				{
					if (fdSaveData.mAchievements[i])
					{
						unlockedCount++;
					}
				}
				if (unlockedCount >= 99)
				{
					fdSaveData.SetAchievement(99);
				}
			}
		}

		/// <summary>
		/// RestartRun only prepares the restart: the load itself and the run status reset happen in
		/// Update once the load handler finishes and the flag is read.
		/// </summary>
		public void RestartRun()
		{
			this._mIsRestartingRun = true;
			this._mLevelToLoad = FdGlobals.FIRST_MAP_IN_SESSION;
			this._mGameState = GAME_STATE_LOAD_LEVEL;
		}

		public FdAchievementHandler GetAchievementHandler()
		{
			return FdMapExtension._mAchievementHandler;
		}

		public override OeRecordingFrame CreateRecordingFrame()
		{
			return new FdRecordingFrame();
		}

		public override string GetPlayerThingName()
		{
			return "PLAYER";
		}

		public override OeGameSaveData CreateSaveData()
		{
			return new FdGameSaveData();
		}

		/// <summary>
		/// Casts the map's current save data; CreateSaveData is what makes it an FdGameSaveData,
		/// and a save of any other type would make the cast throw.
		/// </summary>
		public FdGameSaveData GetFdSaveData()
		{
			return (FdGameSaveData)this._mMap.GetCurrentSaveData();
		}

		/// <summary>
		/// Read-and-clear: the pending time bonus is handed out once, and later calls return 0
		/// until HandleCameraChange sets it again.
		/// </summary>
		public int GetTimeBonusScoreToAdd()
		{
			int timeBonusScoreToAdd = this._mTimeBonusScoreToAdd;
			this._mTimeBonusScoreToAdd = 0;
			return timeBonusScoreToAdd;
		}

		/// <summary>
		/// A transition entry switches the state to TRANSITION and stops there. An arriving room
		/// entry does the rest: it records the best time for the room just left, resets the room
		/// timers and moves the barriers and the room's things to the new bounds.
		/// </summary>
		public override void HandleCameraChange(OeLevelCameraData data)
		{
			if (data.mIsTransition)
			{
				this._mGameState = GAME_STATE_TRANSITION;
				this._mStateTransition.Setup(data);
				return;
			}
			// Only an arrival that ends a transition records a time. The room timer in whole
			// seconds replaces the stored value only when it is lower; with 99 stored and 42
			// seconds spent, the table then holds 42.
			if (this._mGameState == GAME_STATE_TRANSITION)
			{
				OeDictionaryStringInt currentLevelTimeDictionary = this.GetCurrentLevelTimeDictionary();
				if (currentLevelTimeDictionary != null && currentLevelTimeDictionary.ContainsKey(this._mRoomName))
				{
					int roomTimeInSeconds = this.GetRoomTimeInSeconds();
					if (roomTimeInSeconds < currentLevelTimeDictionary[this._mRoomName])
					{
						currentLevelTimeDictionary[this._mRoomName] = roomTimeInSeconds;
					}
				}
			}
			this._mRoomTimer = 0;
			this._mLostPar = false;
			// The bonus is computed before _mParTime is reset below, so it is the par seconds left
			// over from the room just left. For example, 150 frames left rounds up to 3 seconds.
			this._mTimeBonusScoreToAdd = this.GetParTimeSeconds();
			if (data.IsDataSet(DATA_TYPE_SECTION_NAME))
			{
				this._mLastRoomName = this._mRoomName;
				this._mRoomName = data.mStringData[DATA_TYPE_SECTION_NAME];
				// The final hallway music starts once, on the first entry to the "Parting Gift"
				// section. The flag also makes PlayLevelMusicTrack pick this track after later
				// resets.
				if (this._mRoomName.Equals("Parting Gift") && !this._mPlayFinalHallwayMusic)
				{
					this.PlayFinalHallwayMusic();
					this._mPlayFinalHallwayMusic = true;
				}
			}
			this._mIsScoreGoing = false;
			this._mParTime = 0;
			if (data.IsDataSet(DATA_TYPE_PAR_TIME))
			{
				// Par time is stored in seconds and counted down in 60 frames per second, so "30"
				// becomes 1800 frames. An unset or zero par keeps _mIsScoreGoing false, and
				// HandleNormalTimers then counts no misses.
				this._mParTime = OeUtils.TryParseInt(data.mStringData[DATA_TYPE_PAR_TIME]) * 60;
			}
			if (this._mParTime > 0)
			{
				this._mIsScoreGoing = true;
			}
			this._mRoomType = ROOM_TYPE_NORMAL;
			if (data.IsDataSet(DATA_TYPE_ROOM_TYPE))
			{
				this._mRoomType = OeUtils.TryParseInt(data.mStringData[DATA_TYPE_ROOM_TYPE]);
			}
			this._mLastRoomData = data;
			// The camera target keeps its own size but is moved to the first point of the active
			// bounds. Each edge is pushed out by half a tile, and each barrier is placed at the
			// midpoint of its edge. With 16 pixel tiles and a 320 by 180 target at (100, 50): left
			// 92, top 42, right 428, bottom 238, centre (260, 140).
			OePointRectangle activeBoundsPointRectangle = data.GetActiveBoundsPointRectangle();
			OeRectangle cameraTarget = this._mStateTransition.GetCameraTarget();
			cameraTarget.x = activeBoundsPointRectangle.mPointOne.x;
			cameraTarget.y = activeBoundsPointRectangle.mPointOne.y;
			int halfTile = OeConfigFile.ENGINE_TILE_SIZE / 2;
			float left = (float)cameraTarget.x - halfTile;
			float top = (float)cameraTarget.y - halfTile;
			float right = cameraTarget.GetRight() + (float)halfTile;
			float bottom = cameraTarget.GetBottom() + (float)halfTile;
			float halfWidth = (right - left) / 2f;
			float halfHeight = (bottom - top) / 2f;
			float centerX = left + halfWidth;
			float centerY = top + halfHeight;
			this._mBarriers[BARRIER_UP].ForcePosition(centerX, top);
			this._mBarriers[BARRIER_DOWN].ForcePosition(centerX, bottom);
			this._mBarriers[BARRIER_RIGHT].ForcePosition(right, centerY);
			this._mBarriers[BARRIER_LEFT].ForcePosition(left, centerY);
			// On entering a room, finished particles, summoned things and permanent things are
			// removed, and the permanent things are then created again for the new room's bounds
			// only.
			this._mMap.RemoveCompleteParticles(true);
			this._mMap.RemoveAllSummonedThings(true);
			this._mMap.RemoveAllPermanentThings(true);
			this._mMap.InitPermanentThingsByRoomBounds(data, true);
		}

		private void PlayFinalHallwayMusic()
		{
			OeAudioManager.Instance().PlayMusic("miscThemeFinalHallway", true, false, false, 0, true, 120);
		}

		public override OeRecordingHandler GetRecordingWriter()
		{
			return new FdRecordingHandler();
		}

		/// <summary>
		/// After the base resume, the menu handler is told the game is resuming.
		/// </summary>
		public override void ResumeGame()
		{
			base.ResumeGame();
			this._mStateMenu.SetResumeState(true);
		}

		public FdStateNormal GetStateNormal()
		{
			return this._mStateNormal;
		}

		public void GoToClearState()
		{
			this._mGameState = GAME_STATE_CLEAR;
		}

		/// <summary>
		/// _mWasGraded is what lets SaveScore treat this map's run as finished rather than only
		/// scored.
		/// </summary>
		public void GoToGradingState()
		{
			this._mWasGraded = true;
			this._mGameState = GAME_STATE_GRADING;
			this._mStateGrading.Setup();
		}

		/// <summary>
		/// Drops up to amount entries from the end of the respawn list but always keeps at least
		/// one. With 3 entries and amount 5, two are removed and the loop stops.
		/// </summary>
		public void GoBackPositions(int amount)
		{
			for (int i = 0; i < amount; i++)
			{
				if (this._mLastPositions.Count <= 1)
				{
					break;
				}
				this._mLastPositions.RemoveLast();
			}
		}

		/// <summary>
		/// Returns null when no time table exists for the loaded file name.
		/// </summary>
		private OeDictionaryStringInt GetCurrentLevelTimeDictionary()
		{
			string fileName = base.GetMap().GetLevelData().GetFileName();
			if (FdMapExtension._mDictionaryTimes.ContainsKey(fileName))
			{
				return FdMapExtension._mDictionaryTimes[fileName];
			}
			return null;
		}

		/// <summary>
		/// Debug tool. It scans every tile's instance list for SYS_PAINTING entries whose
		/// BLN_IS_SPECIAL setting is "T" and builds each one at its tile indices. An entry without
		/// that setting is skipped.
		/// </summary>
		public void DebugLoadTheDumbSpecialPaintingThings()
		{
			OeTile[,] tileData = base.GetMap().GetLevelData().mTileData;
			for (int i = 0; i < tileData.GetLength(0); i++)
			{
				for (int j = 0; j < tileData.GetLength(1); j++)
				{
					OeList<OeThingInstance> instances = tileData[i, j].mArrayInstanceData;
					for (int k = 0; k < instances.Count; k++)
					{
						OeThingInstance instance = instances[k];
						if (instance.GetName().Equals("SYS_PAINTING"))
						{
							OeStringPair setting = instance.GetSetting("BLN_IS_SPECIAL");
							if (setting != null && setting.mValue.Equals("T"))
							{
								base.GetMap().BuildThingFromData(i, j, instance, true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Picks the next level and starts the load. Outside arcade mode it is always the main
		/// menu. In arcade mode, ESCAPE goes to "5" once the true final boss was reached. A level
		/// that ends badly goes to an outro, and every other level goes to custom data slot 1.
		/// </summary>
		public void LoadNextLevel()
		{
			string fileName = base.GetMap().GetLevelData().GetFileName();
			FdGameStatus.Current().LogStatus(fileName);
			bool isBadEnding = this.IsBadEnding();
			string nextLevel = null;
			if (!FdGameStatus.IsArcadeMode())
			{
				nextLevel = "MAINMENU";
			}
			else if (fileName.Equals("ESCAPE") && this._mHasReachedTrueFinalBoss)
			{
				nextLevel = "5";
			}
			else
			{
				// IsBadEnding is true only at difficulty 0 or 1, so one of these two branches
				// always sets nextLevel.
				if (isBadEnding)
				{
					if (OeTuningManager.DIFFICULTY == 0)
					{
						nextLevel = "OUTROEASY";
					}
					else if (OeTuningManager.DIFFICULTY == 1)
					{
						nextLevel = "OUTRONORMAL";
					}
				}
				if (!isBadEnding)
				{
					nextLevel = this.GetCustomDataNextLevel();
				}
			}
			// Bad endings load their outro at once through SetupLoadMap; every other case goes
			// through the load state with a fade.
			if (isBadEnding)
			{
				this.SetupLoadMap(nextLevel);
				return;
			}
			this.SetupLoadLevelWithFade(nextLevel);
		}

		/// <summary>
		/// Passes the map name on to the map manager. In the debug robot cycle, the name is
		/// replaced by one of ten random levels (cases 0 to 9), and difficulty 0 to 3, player type
		/// 0 to 5 and a matching game mode are rolled as well.
		/// </summary>
		private void SetupLoadMap(string map)
		{
			if (FdThingPlayer.DEBUG_IS_ROBOT && FdThingPlayer.DEBUG_IS_ROBOT_CYCLE)
			{
				int randomLevel = OeGlobals.SHARED_RANDOM.NextInt(10);
				OeTuningManager.ChangeDifficulty(OeGlobals.SHARED_RANDOM.NextInt(4));
				FdGameStatus.CURRENT_PLAYER_TYPE = OeGlobals.SHARED_RANDOM.NextInt(6);
				switch (randomLevel)
				{
				case 0:
					map = "0";
					FdGameStatus.CURRENT_GAME_MODE = 1;
					break;
				case 1:
					map = "1";
					FdGameStatus.CURRENT_GAME_MODE = 1;
					break;
				case 2:
					map = "2";
					FdGameStatus.CURRENT_GAME_MODE = 1;
					break;
				case 3:
					map = "3";
					FdGameStatus.CURRENT_GAME_MODE = 1;
					break;
				case 4:
					map = "4";
					FdGameStatus.CURRENT_GAME_MODE = 1;
					break;
				case 5:
					map = "BOSSRUSHMINI";
					FdGameStatus.CURRENT_GAME_MODE = 2;
					break;
				case 6:
					map = "BOSSRUSH";
					FdGameStatus.CURRENT_GAME_MODE = 3;
					break;
				case 7:
					map = "BOSSRUSHPLUS";
					FdGameStatus.CURRENT_GAME_MODE = 4;
					break;
				case 8:
					map = "ESCAPE";
					FdGameStatus.CURRENT_GAME_MODE = 1;
					break;
				case 9:
					map = "5";
					FdGameStatus.CURRENT_GAME_MODE = 1;
					break;
				}
			}
			this.GetMapManager().SetupLoadMap(map);
		}

		/// <summary>
		/// True only for file "4" at difficulty 0 or 1. LoadNextLevel then loads that difficulty's
		/// outro, and SaveScore counts such a graded arcade run as finished.
		/// </summary>
		public bool IsBadEnding()
		{
			bool isLevelFour = base.GetMap().GetLevelData().GetFileName().Equals("4");
			bool isBadEnding = false;
			if (isLevelFour)
			{
				if (OeTuningManager.DIFFICULTY == 0)
				{
					isBadEnding = true;
				}
				else if (OeTuningManager.DIFFICULTY == 1)
				{
					isBadEnding = true;
				}
			}
			return isBadEnding;
		}

		public override OeCollisionEngine CreateCollisionEngine()
		{
			return new FdCollisionEngine();
		}

		/// <summary>
		/// Debug window for editing this level's room time table. The header buttons act on every
		/// row, and a row's own buttons act on that row alone. The window returns without drawing
		/// its contents when StartWindow returns true.
		/// </summary>
		public void HandleTimeTool()
		{
			if (!this._mShowTimeTool || !OeGlobals.IS_DEBUG)
			{
				return;
			}
			OeDictionaryStringInt currentLevelTimeDictionary = this.GetCurrentLevelTimeDictionary();
			if (currentLevelTimeDictionary == null)
			{
				return;
			}
			if (OeGui.StartWindow("CS Time Tool", 1600, 900, true))
			{
				return;
			}
			OeGui.Label("Section Name", 0, 0);
			int currentX = 350;
			OeGui.Label("Current", currentX, 0);
			int newX = currentX + 150;
			OeGui.Label("New", newX, 0);
			int textBoxWidth = 100;
			int buttonSize = 20;
			bool isPlusTapped = false;
			if (OeGui.Button("+", newX + textBoxWidth, 0, buttonSize, buttonSize))
			{
				isPlusTapped = true;
			}
			bool isMinusTapped = false;
			if (OeGui.Button("-", newX + textBoxWidth + buttonSize, 0, buttonSize, buttonSize))
			{
				isMinusTapped = true;
			}
			bool isCopyTapped = false;
			if (OeGui.Button("Copy", newX + textBoxWidth + buttonSize + buttonSize, 0, buttonSize * 3, buttonSize))
			{
				isCopyTapped = true;
			}
			bool isResetTapped = false;
			if (OeGui.Button("Reset", newX + textBoxWidth + buttonSize + buttonSize + buttonSize * 3, 0, buttonSize * 3, buttonSize))
			{
				isResetTapped = true;
			}
			int rowY = buttonSize;
			int rowCount = 0;
			OeList<OeLevelCameraData> cameraData = base.GetMap().GetLevelData().mData.mCameraData;
			// Rows appear only for table names that still match a camera entry's section name. The
			// Current column shows the par text stored in the camera data, and New shows the value
			// in the table.
			for (int j = 0; j < currentLevelTimeDictionary.Count(); j++)
			{
				string roomName = currentLevelTimeDictionary.Keys[j];
				OeLevelCameraData roomData = null;
				if (cameraData != null)
				{
					for (int k = 0; k < cameraData.Count; k++)
					{
						OeLevelCameraData candidate = cameraData[k];
						if (candidate.IsDataSet(DATA_TYPE_SECTION_NAME) && candidate.mStringData[DATA_TYPE_SECTION_NAME].Equals(roomName))
						{
							roomData = candidate;
							break;
						}
					}
				}
				if (roomData != null)
				{
					int columnX = 0;
					int rowsPerColumn = 40;
					// 40 rows fill the first column. The 41st row restarts at the top, and every
					// row from then on is drawn in a second column starting at x 800.
					if (rowCount == rowsPerColumn)
					{
						rowY = buttonSize;
					}
					if (rowCount >= rowsPerColumn)
					{
						columnX = 800;
						currentX = columnX + 350;
						newX = currentX + 150;
					}
					OeGui.Label(roomName, columnX, rowY);
					// Typed text is parsed back into the table, and text that does not parse
					// becomes 99.
					OeGui.TextBox(newX, rowY, textBoxWidth, buttonSize, currentLevelTimeDictionary.Values[j].ToString(), delegate(string value)
					{
						currentLevelTimeDictionary.Values[j] = OeUtils.TryParseInt(value, 99);
					});
					OeGui.Label(roomData.mStringData[DATA_TYPE_PAR_TIME], currentX, rowY);
					if (isResetTapped)
					{
						currentLevelTimeDictionary.Values[j] = 99;
					}
					if (OeGui.Button("+", newX + textBoxWidth, rowY, buttonSize, buttonSize) || isPlusTapped)
					{
						currentLevelTimeDictionary.Values[j]++;
					}
					if (OeGui.Button("-", newX + textBoxWidth + buttonSize, rowY, buttonSize, buttonSize) || isMinusTapped)
					{
						currentLevelTimeDictionary.Values[j]--;
					}
					// Copy writes the table value back into the camera entry's par time text,
					// which HandleCameraChange reads the next time that room is entered.
					if (OeGui.Button("Copy", newX + textBoxWidth + buttonSize + buttonSize, rowY, buttonSize * 3, buttonSize) || isCopyTapped)
					{
						roomData.mStringData[DATA_TYPE_PAR_TIME] = currentLevelTimeDictionary.Values[j].ToString();
					}
					rowY += buttonSize;
					rowCount++;
				}
			}
			OeGui.EndWindow();
		}

		/// <summary>
		/// Debug window with one checkbox for each of the six player types; ticking one sets
		/// CURRENT_PLAYER_TYPE to it.
		/// </summary>
		public void HandleMiscTool()
		{
			if (!this._mShowMiscTool || !OeGlobals.IS_DEBUG)
			{
				return;
			}
			if (OeGui.StartWindow("CS Misc Tool", 800, 600, true))
			{
				return;
			}
			OeGui.Label("Character", 0, 0);
			int rowHeight = 30;
			for (int i = 0; i < 6; i++)
			{
				bool isSelected = FdGameStatus.CURRENT_PLAYER_TYPE == i;
				if (OeGui.CheckBox(FdGameStatus.GetPlayerThingName(i), 0, rowHeight * (i + 1), ref isSelected))
				{
					FdGameStatus.CURRENT_PLAYER_TYPE = i;
				}
			}
			OeGui.EndWindow();
		}

		/// <summary>
		/// Only records the level and switches to LOAD_LEVEL. Update requests the map once the load
		/// handler reports its fade done.
		/// </summary>
		public void SetupLoadLevelWithFade(string level)
		{
			this._mLevelToLoad = level;
			this._mGameState = GAME_STATE_LOAD_LEVEL;
		}

		/// <summary>
		/// Per frame: the room timer counts up and the par timer counts down. The par timer can go
		/// below zero, and GetParTimeSeconds clamps its result at 0. _mLostPar makes sure a missed
		/// par is counted once per room.
		/// </summary>
		public void HandleNormalTimers()
		{
			base.GetMap().IncrementFrameCounter();
			this._mRoomTimer++;
			this._mParTime--;
			if (!this._mLostPar && this._mIsScoreGoing)
			{
				int parTimeSeconds = this.GetParTimeSeconds();
				FdThingPlayer fdPlayer = this.GetFdPlayer();
				if (FdGameStatus.IS_MOD_DOOM_TIMER_ON)
				{
					// frameInSecond is the frame within the current second. 0 is the frame a new second
					// begins, so the clock ticks once per second during the last 6 seconds.
					int frameInSecond = this._mParTime % 60;
					// For example, _mParTime 360 is 6 seconds with frameInSecond 0, so the clock
					// ticks; at 359 it is still 6 seconds but frameInSecond is 59, so there is no
					// tick.
					if (parTimeSeconds <= 6 && frameInSecond == 0)
					{
						fdPlayer.Do_PlaySound("genClockTick");
					}
					// In the last 3 seconds, frames 51 to 59 of each second add blood particles
					// and frames 46 to 59 shake the camera. For example, _mParTime 170 gives 3
					// seconds and frameInSecond 50, so the camera shakes but no particles are
					// added.
					if (parTimeSeconds <= 3)
					{
						if (frameInSecond > 50)
						{
							fdPlayer.Do_AddParticles("BLOODSPLOSION", 3);
						}
						if (frameInSecond > 45)
						{
							base.GetCamera().ShakeCamera(1, 2, 1, 2);
						}
					}
				}
				// The par runs out once _mParTime reaches 0 or less, because GetParTimeSeconds
				// then returns 0. The miss is counted, and with the doom timer mod the player also
				// takes 999 damage.
				if (parTimeSeconds <= 0)
				{
					FdGameStatus.Current().PAR_TIMES_MISSED++;
					this._mLostPar = true;
					if (FdGameStatus.IS_MOD_DOOM_TIMER_ON)
					{
						fdPlayer.TakeDamage("doom timer", 70, 999, true);
					}
				}
			}
		}

		/// <summary>
		/// Things and particles are updated only when hit stop lets this run. In an escape sequence
		/// the player is moved by the scrolling speed, and summoned bullets whose body type is -125
		/// move with it. Other bodies get a zero move after the update.
		/// </summary>
		public void HandleNormalHitStoppableStuff()
		{
			if (this._mIsEscapeSequence)
			{
				this._mMap.UpdateThings();
                OeList<OeThing> things = this._mMap.GetThings();
				for (int i = 0; i < things.Count; i++)
				{
					OeThing thing = things[i];
					if (thing.Is_Player())
					{
						thing.Do_Move(this._mScrollingSpeed, 0f);
					}
					if (thing.Is_BodyPresent())
					{
						float moveX = 0f;
						if (thing.Is_Summon() && thing.Get_Body().mIsBullet && thing.Get_Body().mType == -125)
						{
							moveX = this._mScrollingSpeed;
						}
						thing.Do_Move(moveX, 0f);
					}
				}
			}
			else
			{
				this._mMap.UpdateThings(false, true);
			}
			this._mMap.UpdateParticles();
		}

		/// <summary>
		/// In the credits, every thing whose Y is above -544 is marked complete.
		/// </summary>
		public void HandleNormalCreditsCull()
		{
			if (this._mIsCreditsSequence)
			{
                OeList<OeThing> things = base.GetMap().GetThings();
				for (int i = 0; i < things.Count; i++)
				{
					OeThing thing = things[i];
					if (thing.Get_Y() < -544f)
					{
						thing.Do_SetComplete();
					}
				}
			}
		}

		/// <summary>
		/// In the credits, every body except those of type -125 has its velocity forced straight up
		/// at the credits scroll speed. Horizontal motion is set to zero each time this runs.
		/// </summary>
		public void HandleNormalCreditsScroll()
		{
			if (this._mIsCreditsSequence)
			{
                OeList<OeThing> things = base.GetMap().GetThings();
				for (int i = 0; i < things.Count; i++)
				{
					OeThing thing = things[i];
					if (thing.Is_BodyPresent())
					{
                        OeBody body = thing.Get_Body();
						if (body.mType != -125)
						{
							body.ForceVelocity(0f, -this._mCreditsSequenceScrollSpeed);
						}
					}
				}
			}
		}

		/// <summary>
		/// Outside an escape sequence, all four room barriers are added. In an escape sequence only
		/// the right barrier is added, and it blocks only the player and sits past the camera's
		/// right edge. With camera right 320 and speed 2 it is at x 330. The flag that makes it
		/// ignore everything but the player is not cleared afterwards.
		/// </summary>
		public void HandleNormalBarriers()
		{
			if (!this._mIsEscapeSequence)
			{
				for (int i = 0; i < 4; i++)
				{
					this._mMap.GetCollision().AddBody(this._mBarriers[i]);
				}
				return;
			}
            OeBody rightBarrier = this._mBarriers[BARRIER_RIGHT];
			rightBarrier.mIgnoreEverythingExceptPlayer = true;
			rightBarrier.ForcePosition(base.GetCamera().GetRight() + 8 + this.GetScrollingSpeed(), base.GetCamera().GetCenterY());
			this._mMap.GetCollision().AddBody(rightBarrier);
		}

		/// <summary>
		/// Debug key shortcuts. They are ignored while text is being typed, so typing in a tool
		/// window does not trigger them. Ctrl, Shift and Alt each pick a different key set, and the
		/// plain keys are checked only when no modifier is held.
		/// </summary>
		private void DebugToggles()
		{
			if (!OeGlobals.IS_DEBUG)
			{
				return;
			}
			if (OeInput.Instance().IsPollingText())
			{
				return;
			}
			if (this._mGameState == GAME_STATE_NORMAL && OeInput.KEY_W.IsTapped())
			{
				// W in normal play clears the level. The Ctrl, Shift and Alt branches below read
				// the same key to jump to final grading.
				this.GoToClearState();
			}
			string level = null;
			if (OeInput.Instance().IsCtrlPressed())
			{
				if (OeInput.KEY_EIGHT.IsTapped())
				{
					level = "ESCAPE";
				}
				if (OeInput.KEY_NINE.IsTapped())
				{
					level = "GAMEOVER";
				}
                if (OeInput.KEY_ZERO.IsTapped())
                {
                    level = "CREDITS";
                }
                if (OeInput.KEY_W.IsTapped())
				{
					// Each modifier fills the final grading with a different number of random
					// ranks: 6 with Ctrl, 7 with Shift and 5 with Alt.
					this.CreateRandomRanks(6);
					level = "GRADINGFINAL";
                }
			}
			else if (OeInput.Instance().IsShiftPressed())
			{
				bool isDifficultyChosen = false;
				int difficulty = 0;
				if (OeInput.KEY_ONE.IsTapped())
				{
					difficulty = 0;
					isDifficultyChosen = true;
				}
				if (OeInput.KEY_TWO.IsTapped())
				{
					difficulty = 1;
					isDifficultyChosen = true;
				}
				if (OeInput.KEY_THREE.IsTapped())
				{
					difficulty = 2;
					isDifficultyChosen = true;
				}
				if (OeInput.KEY_FOUR.IsTapped())
				{
					difficulty = 3;
					isDifficultyChosen = true;
				}
				if (OeInput.KEY_SIX.IsTapped())
				{
					level = "INTRO";
				}
				if (OeInput.KEY_SEVEN.IsTapped())
				{
					level = "OUTRO";
				}
				if (OeInput.KEY_EIGHT.IsTapped())
				{
					level = "OUTRO1CC";
				}
				if (OeInput.KEY_NINE.IsTapped())
				{
					level = "OUTROEASY";
				}
				if (OeInput.KEY_ZERO.IsTapped())
				{
					level = "OUTRONORMAL";
				}
				if (OeInput.KEY_W.IsTapped())
				{
					this.CreateRandomRanks(7);
					level = "GRADINGFINAL";
				}
				// A difficulty key changes the difficulty and resets the map straight away, so the
				// player respawns under the new tuning.
				if (isDifficultyChosen)
				{
					OeTuningManager.ChangeDifficulty(difficulty);
					this.ResetMap(false);
				}
			}
			else if (OeInput.Instance().IsAltPressed())
			{
				if (OeInput.KEY_ONE.IsTapped())
				{
					OeGame.PlatformService.SimulateSendingLeaderboardStatus(180, 0);
				}
				if (OeInput.KEY_TWO.IsTapped())
				{
					OeGame.PlatformService.SimulateSendingLeaderboardStatus(180, 1);
				}
				if (OeInput.KEY_THREE.IsTapped())
				{
					OeGame.PlatformService.SimulateSendingLeaderboardStatus(180, 2);
				}
				if (OeInput.KEY_EIGHT.IsTapped())
				{
					level = "BOSSRUSH";
				}
				if (OeInput.KEY_NINE.IsTapped())
				{
					level = "BOSSRUSHMINI";
				}
				if (OeInput.KEY_ZERO.IsTapped())
				{
					level = "BOSSRUSHPLUS";
				}
				if (OeInput.KEY_W.IsTapped())
				{
					this.CreateRandomRanks(5);
					level = "GRADINGFINAL";
				}
			}
			else
			{
				if (OeInput.KEY_F1.IsTapped())
				{
					this._mShowTimeTool = !this._mShowTimeTool;
				}
				if (OeInput.KEY_F2.IsTapped())
				{
					this.DebugLoadTheDumbSpecialPaintingThings();
				}
				if (OeInput.KEY_F3.IsTapped())
				{
					OeThingObjectPainting.IS_SHOWING_TOOL = !OeThingObjectPainting.IS_SHOWING_TOOL;
				}
				if (OeInput.KEY_F4.IsTapped())
				{
					this._mShowMiscTool = !this._mShowMiscTool;
				}
				if (OeInput.KEY_ONE.IsTapped())
				{
					level = "0";
				}
				if (OeInput.KEY_TWO.IsTapped())
				{
					level = "1";
				}
				if (OeInput.KEY_THREE.IsTapped())
				{
					level = "2";
				}
				if (OeInput.KEY_FOUR.IsTapped())
				{
					level = "3";
				}
				if (OeInput.KEY_FIVE.IsTapped())
				{
					level = "4";
				}
				if (OeInput.KEY_SIX.IsTapped())
				{
					level = "5";
				}
				if (OeInput.KEY_SEVEN.IsTapped())
				{
					level = "777";
				}
				if (OeInput.KEY_EIGHT.IsTapped())
				{
					level = "MAINMENU";
				}
				if (OeInput.KEY_NINE.IsTapped())
				{
					level = "TEST";
				}
				if (OeInput.KEY_ZERO.IsTapped())
				{
					this.LoadNextLevel();
				}
				if (OeInput.KEY_M.IsTapped())
				{
					base.GetMap().SendBroadcast(27, -1, -1, -1);
				}
				if (OeInput.KEY_N.IsTapped())
				{
					this.ResetAchievementHandler();
				}
			}
			// Every level jump resets the run status, sets the game mode to 0 and loads the map at
			// once, without the fade state.
			if (level != null)
			{
				FdGameStatus.Current().Reset();
				FdGameStatus.CURRENT_GAME_MODE = 0;
				this.SetupLoadMap(level);
			}
		}

		/// <summary>
		/// Replaces the shared handler for all maps and gives the new one the current save data.
		/// </summary>
		public void ResetAchievementHandler()
		{
			FdMapExtension._mAchievementHandler = new FdAchievementHandler();
			FdMapExtension._mAchievementHandler.SetSaveData(this.GetFdSaveData());
		}

		/// <summary>
		/// Resets the run status first, so the final grading shows exactly amount ranks, each a
		/// random value from NextInt(5).
		/// </summary>
		private void CreateRandomRanks(int amount)
		{
			FdGameStatus.Current().Reset();
			for (int i = 0; i < amount; i++)
			{
				FdGameStatus.Current().AddRank(OeGlobals.SHARED_RANDOM.NextInt(5));
			}
		}

		public void LoadGameOverMap()
		{
			this.SetupLoadMap("GAMEOVER");
		}

		/// <summary>
		/// Respawns the player in this map: the map's data is cleared, the player is reset and
		/// moved to the last respawn entry, the score is restored from that entry, the music is
		/// restarted in normal rooms and the reset wipe begins. Any pending time bonus is dropped.
		/// </summary>
		public void ResetMap(bool isFromGameOver)
		{
			if (this._mIsEscapeSequence)
			{
				// Restores the permanent things, so the escape sequence starts again whole. Things
				// that ignore transitions, the player among them, are kept as they are.
				base.GetMap().ResetAllPermanentThings(true);
			}
			// The scrolling speed is set back to its tuned start value, and the true final boss
			// flag is cleared, so a reset sends ESCAPE to its usual next level again.
			this._mScrollingSpeed = this.MISC_ESCAPE_SEQUENCE_INITIAL_SPEED;
			this._mHasReachedTrueFinalBoss = false;
			this._mIsScoreGoing = false;
			this._mMap.RemoveCompleteParticles(true);
			this._mMap.ResetCameraData();
			this._mMap.ResetGameFrameCount();
			this._mMap.ResetCollisionGrid();
			FdThingPlayer fdPlayer = this.GetFdPlayer();
			fdPlayer.ResetHelper();
			fdPlayer.OnDeath();
			base.GetMap().ResetGameFrameCount();
			this._mMap.RemoveCompleteParticles(true);
			this._mMap.RemoveAllSummonedThings();
			// With an empty respawn list, the player stays where it is and the score is not
			// changed.
			if (this._mLastPositions.Count > 0)
			{
				FdLastPosition lastPosition = this._mLastPositions[this._mLastPositions.Count - 1];
				if (lastPosition.mRoomData != null)
				{
					// A null room entry, as from Init before any room was entered, centres the
					// camera on the internal screen instead of loading room data.
					base.GetMap().LoadCamera(true, true, lastPosition.mRoomData);
				}
				else
				{
					base.GetMap().GetCamera().SetPosition(OeConfigFile.ENGINE_INTERNAL_WIDTH / 2, OeConfigFile.ENGINE_INTERNAL_HEIGHT / 2);
				}
				if (isFromGameOver)
				{
					// When reset from game over, the entry's stored score is raised by 1 before it
					// is applied, and the change stays in the entry.
					lastPosition.mScore++;
				}
				FdGameStatus.Current().SetScore(lastPosition.mScore);
				fdPlayer.Get_Body().ForcePosition(lastPosition.mPosition.x, lastPosition.mPosition.y);
			}
			if (this._mRoomType == ROOM_TYPE_NORMAL)
			{
				this.PlayLevelMusicTrack();
			}
			this._mStateResetWipe.Setup();
			this._mGameState = GAME_STATE_RESET_WIPE;
			this._mTimeBonusScoreToAdd = 0;
		}

		/// <summary>
		/// Passes the hit stop time to the normal state handler; when asked, it also creates a
		/// camera shake on the player for shakeTime.
		/// </summary>
		public void AddHitStop(int time, bool addShake, int shakeTime)
		{
			this._mStateNormal.SetHitStop(time);
			if (addShake)
			{
				OeThingSpecialShakeCamera.Create(this.GetFdPlayer(), shakeTime, 1, 2, 1, 2);
			}
		}

		/// <summary>
		/// Once the final hallway track has started, it replaces the level's own track after every
		/// reset. Otherwise custom data slot 0 is played unless it reads "NOT_SET". The force
		/// restart flag is cleared in both cases, so it applies to one call only.
		/// </summary>
		public void PlayLevelMusicTrack()
		{
			if (this._mPlayFinalHallwayMusic)
			{
				this.PlayFinalHallwayMusic();
			}
			else
			{
				string customDataMusicTrack = this.GetCustomDataMusicTrack();
				if (!customDataMusicTrack.Equals("NOT_SET"))
				{
					OeAudioManager.Instance().PlayMusic(customDataMusicTrack, true, FdGlobals.HACK_TO_FORCE_MUSIC_RESTART);
				}
			}
			FdGlobals.HACK_TO_FORCE_MUSIC_RESTART = false;
		}

		public void SetEscapeSequenceShakeAmount(float mul, int amount)
		{
			this._mEscapeSequenceShakeMul = mul;
			this._mEscapeSequenceShakeAmount = amount;
		}

		public void SetAsReachedTrueFinalBoss()
		{
			this._mHasReachedTrueFinalBoss = true;
		}

		/// <summary>
		/// Saves only for levels that began in normal play, and never for the credits. justScore starts
		/// true and becomes false when a graded run ends on the last level for its difficulty. Only
		/// then are the completion achievements granted and the best score kept.
		/// </summary>
		public void SaveScore()
		{
			// Early returns cover maps that began in a state other than normal play and the
			// credits map.
			string name = base.GetMap().GetLevelData().GetFileName();
			if (this._mInitialGameState != GAME_STATE_NORMAL)
			{
				return;
			}
			if (name.Equals("CREDITS"))
			{
				return;
			}
			FdGameSaveData fdSaveData = this.GetFdSaveData();
			bool justScore = true;
			int character = FdGameStatus.CURRENT_PLAYER_TYPE;
			int difficulty = OeTuningManager.DIFFICULTY;
			// A graded arcade run is complete on level "4" at difficulty 0 or 1, on ESCAPE at 2,
			// and on "5" at 3. At difficulty 3, ESCAPE also counts when the true final boss was
			// never reached.
			if (FdGameStatus.IsArcadeMode())
			{
				if (this._mWasGraded)
				{
					if (difficulty == 0 || difficulty == 1)
					{
						if (name.Equals("4"))
						{
							justScore = false;
						}
					}
					else if (difficulty == 2)
					{
						if (name.Equals("ESCAPE"))
						{
							justScore = false;
						}
					}
					else if (difficulty == 3)
					{
						if (name.Equals("5"))
						{
							justScore = false;
						}
						else if (!this._mHasReachedTrueFinalBoss && name.Equals("ESCAPE"))
						{
							justScore = false;
						}
					}
				}
				if (!justScore)
				{
					this.HandleAchievementsArcade(fdSaveData, character, difficulty);
                    FdGlobals.UpdateScoreKeepBest("ARCADE");
                }
                // Arcade score data is updated on every call, whether or not the run is complete,
                // and the save is written at once.
                fdSaveData.UpdateScoreData("ARCADE", justScore);
                fdSaveData.Save();
				return;
			}
			// A graded non-arcade run counts as complete. It grants boss rush achievements and
			// keeps the best score for its mode; single planet mode (game mode 1) picks the board
			// by level file name "0" to "4".
			if (this._mWasGraded)
			{
				justScore = false;
				this.HandleAchievementsBossRush(fdSaveData, character, difficulty);
				if (FdGameStatus.CURRENT_GAME_MODE == 2)
				{
                    FdGlobals.UpdateScoreKeepBest("BOSSRUSH0MINI");
				}
				if (FdGameStatus.CURRENT_GAME_MODE == 3)
				{
                    FdGlobals.UpdateScoreKeepBest("BOSSRUSH1");
                }
				if (FdGameStatus.CURRENT_GAME_MODE == 4)
				{
                    FdGlobals.UpdateScoreKeepBest("BOSSRUSH2PLUS");
				}
				if (FdGameStatus.CURRENT_GAME_MODE == 1)
				{
					if (name.Equals("0"))
					{
                        FdGlobals.UpdateScoreKeepBest("SP0AQUARIO");
                    }
					if (name.Equals("1"))
					{
                        FdGlobals.UpdateScoreKeepBest("SP1FLOREAU");
                    }
					if (name.Equals("2"))
					{
                        FdGlobals.UpdateScoreKeepBest("SP2BASSOR");
                    }
					if (name.Equals("3"))
					{
                        FdGlobals.UpdateScoreKeepBest("SP3ARIS");
                    }
					if (name.Equals("4"))
					{
                        FdGlobals.UpdateScoreKeepBest("SP4BIOSTATION");
                    }
				}
			}
			// An ungraded non-arcade map is saved under its own file name with justScore still
			// true.
			fdSaveData.UpdateScoreData(name, justScore);
			fdSaveData.Save();
		}

		/// <summary>
		/// Grants arcade achievements in tiers: each difficulty above a threshold adds more on top
		/// of the lower tiers. Time, no-continue and no-death bonuses follow the same tiers, and
		/// player types 1 to 5 get their own pair of achievements from difficulty 2 up.
		/// </summary>
		public void HandleAchievementsArcade(FdGameSaveData data, int character, int difficulty)
		{
			// The names read the limits as 50 and 40 minutes: 180000 is 50 × 3600 and 144000 is 40
			// × 3600.
			bool isUnder50Minutes = FdGameStatus.Current().TIME < 180000;
			bool isUnder40Minutes = FdGameStatus.Current().TIME < 144000;
			data.SetAchievement(8);
			if (difficulty > 0)
			{
				data.SetAchievement(9);
			}
			if (difficulty > 1)
			{
				if (isUnder50Minutes)
				{
					data.SetAchievement(54);
				}
				if (isUnder40Minutes)
				{
					data.SetAchievement(56);
				}
				data.SetAchievement(10);
			}
			if (difficulty > 2)
			{
				if (isUnder50Minutes)
				{
					data.SetAchievement(55);
				}
				if (isUnder40Minutes)
				{
					data.SetAchievement(57);
				}
				data.SetAchievement(11);
				if (FdGameStatus.IS_MOD_DOOM_TIMER_ON)
				{
					data.SetAchievement(49);
				}
				if (FdGameStatus.IS_MOD_NO_POWER_UP_ON)
				{
					data.SetAchievement(50);
				}
				if (FdGameStatus.IS_MOD_NO_HEALING_ON)
				{
					data.SetAchievement(52);
				}
			}
			// Only runs that used no credits get 12 to 15, and only runs with no deaths get 16 to
			// 19, each tiered by difficulty.
			if (FdGameStatus.Current().CREDITS_USED == 0)
			{
				data.SetAchievement(12);
				if (difficulty > 0)
				{
					data.SetAchievement(13);
				}
				if (difficulty > 1)
				{
					data.SetAchievement(14);
				}
				if (difficulty > 2)
				{
					data.SetAchievement(15);
				}
			}
			if (FdGameStatus.Current().DEATHS == 0)
			{
				data.SetAchievement(16);
				if (difficulty > 0)
				{
					data.SetAchievement(17);
				}
				if (difficulty > 1)
				{
					data.SetAchievement(18);
				}
				if (difficulty > 2)
				{
					data.SetAchievement(19);
				}
			}
			// Player type 0 has no case here, and its arcade clears are covered only by the shared
			// achievements above.
			switch (character)
			{
			case 1:
				if (difficulty > 1)
				{
					data.SetAchievement(71);
				}
				if (difficulty > 2)
				{
					data.SetAchievement(72);
					return;
                }
				break;
			case 2:
				if (difficulty > 1)
				{
					data.SetAchievement(59);
				}
				if (difficulty > 2)
				{
					data.SetAchievement(60);
					return;
				}
				break;
			case 3:
				if (difficulty > 1)
				{
					data.SetAchievement(65);
				}
				if (difficulty > 2)
				{
					data.SetAchievement(66);
					return;
				}
				break;
			case 4:
				if (difficulty > 1)
				{
					data.SetAchievement(62);
				}
				if (difficulty > 2)
				{
					data.SetAchievement(63);
					return;
				}
				break;
			case 5:
				if (difficulty > 1)
				{
					data.SetAchievement(68);
				}
				if (difficulty > 2)
				{
					data.SetAchievement(69);
					return;
                }
				break;
			}
		}

		/// <summary>
		/// Achievements depend on the boss rush mode and the player type. In modes 2 and 3, player
		/// type 0 gets a base achievement plus one per difficulty tier, and the other types get two
		/// from difficulty 2 up. Mode 4 grants one achievement per type whatever the difficulty.
		/// </summary>
		public void HandleAchievementsBossRush(FdGameSaveData data, int character, int difficulty)
		{
			if (FdGameStatus.CURRENT_GAME_MODE == 2)
			{
				switch (character)
				{
				case 0:
					data.SetAchievement(20);
					if (difficulty > 0)
					{
						data.SetAchievement(21);
					}
					if (difficulty > 1)
					{
						data.SetAchievement(22);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(23);
					}
					break;
				case 1:
					if (difficulty > 1)
					{
						data.SetAchievement(82);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(83);
					}
					break;
				case 2:
					if (difficulty > 1)
					{
						data.SetAchievement(74);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(75);
					}
					break;
				case 3:
					if (difficulty > 1)
					{
						data.SetAchievement(78);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(79);
					}
					break;
				case 4:
					if (difficulty > 1)
					{
						data.SetAchievement(76);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(77);
					}
					break;
				case 5:
					if (difficulty > 1)
					{
						data.SetAchievement(80);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(81);
					}
					break;
				}
			}
			if (FdGameStatus.CURRENT_GAME_MODE == 3)
			{
				switch (character)
				{
				case 0:
					data.SetAchievement(24);
					if (difficulty > 0)
					{
						data.SetAchievement(25);
					}
					if (difficulty > 1)
					{
						data.SetAchievement(26);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(27);
					}
					break;
				case 1:
					if (difficulty > 1)
					{
						data.SetAchievement(92);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(93);
					}
					break;
				case 2:
					if (difficulty > 1)
					{
						data.SetAchievement(84);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(85);
					}
					break;
				case 3:
					if (difficulty > 1)
					{
						data.SetAchievement(88);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(89);
					}
					break;
				case 4:
					if (difficulty > 1)
					{
						data.SetAchievement(86);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(87);
					}
					break;
				case 5:
					if (difficulty > 1)
					{
						data.SetAchievement(90);
					}
					if (difficulty > 2)
					{
						data.SetAchievement(91);
					}
					break;
				}
			}
			if (FdGameStatus.CURRENT_GAME_MODE == 4)
			{
				switch (character)
				{
				case 0:
					data.SetAchievement(28);
					return;
				case 1:
					data.SetAchievement(98);
					return;
				case 2:
					data.SetAchievement(94);
					return;
				case 3:
					data.SetAchievement(96);
					return;
				case 4:
					data.SetAchievement(95);
					return;
				case 5:
					data.SetAchievement(97);
					return;
				}
			}
		}

		public void SetCreditsScrollSpeed(float value)
		{
			this._mCreditsSequenceScrollSpeed = value;
		}

		public void SetBossRoomTrigger(float x, float y)
		{
			this._mStateTransition.SetBossRoomTrigger(x, y);
		}

		public void SetScrollingSpeed(int value)
		{
			this._mScrollingSpeed = value;
		}

		public bool IsCreditsSequence()
		{
			return this._mIsCreditsSequence;
		}

		/// <summary>
		/// False when the map has no player.
		/// </summary>
		public bool IsPlayerDead()
		{
			return this._mMap.HasPlayers() && this.GetFdPlayer().mIsDead;
		}

		public bool IsPlayerDying()
		{
			return this._mMap.HasPlayers() && this.GetFdPlayer().mIsDying;
		}

		public bool IsEscapeSequence()
		{
			return this._mIsEscapeSequence;
		}

		/// <summary>
		/// Each of these checks asks whether any thing on the map carries the given tag number.
		/// </summary>
		public bool IsThereAnyEnemies()
		{
			return this._mMap.IsThereAnyThingWithThisTag(0);
		}

		public bool IsThereAnyKeys()
		{
			return this._mMap.IsThereAnyThingWithThisTag(1);
		}

		public bool IsThereAnyRedKeys()
		{
			return this._mMap.IsThereAnyThingWithThisTag(2);
		}

		public bool IsThereAnyGreenKeys()
		{
			return this._mMap.IsThereAnyThingWithThisTag(3);
		}

		public bool IsThereAnyBlueKeys()
		{
			return this._mMap.IsThereAnyThingWithThisTag(4);
		}

		/// <summary>
		/// Returns null when the map has no player or when the first player is not an
		/// FdThingPlayer.
		/// </summary>
		public FdThingPlayer GetFdPlayer()
		{
			if (this._mMap.HasPlayers())
			{
				return this._mMap.GetFirstPlayer() as FdThingPlayer;
			}
			return null;
		}

		/// <summary>
		/// Rounds up, so any part of a second left counts as a whole one: 61 frames gives 2 and 60
		/// gives 1. Zero and negative par times return 0.
		/// </summary>
		public int GetParTimeSeconds()
		{
			int seconds = (int)OeMath.Ceil(this._mParTime / 60f);
			if (seconds <= 0)
			{
				return 0;
			}
			return seconds;
		}

		/// <summary>
		/// Rounds down: 119 frames give 1 second.
		/// </summary>
		public int GetRoomTimeInSeconds()
		{
			return (int)OeMath.Floor(this._mRoomTimer / 60f);
		}

		public float GetCreditsScrollSpeed()
		{
			return this._mCreditsSequenceScrollSpeed;
		}

		public string GetSectionName()
		{
			return this._mRoomName;
		}

		public int GetRoomType()
		{
			return this._mRoomType;
		}

		public int GetScrollingSpeed()
		{
			return this._mScrollingSpeed;
		}

		public OeLevelCameraData GetLastRoomData()
		{
			return this._mLastRoomData;
		}

		public OeList<FdLastPosition> GetLastPositions()
		{
			return this._mLastPositions;
		}

		/// <summary>
		/// The level's custom data slots used here are 0 for the music track, 1 for the next level,
		/// 2 for the game state, 3 for the escape flag and 6 for the credits flag. "NOT_SET" marks
		/// a slot left empty.
		/// </summary>
		public string GetCustomDataMusicTrack()
		{
			return this._mMap.GetLevelData().mData.mCustomData[0];
		}

		public string GetCustomDataNextLevel()
		{
			return this._mMap.GetLevelData().mData.mCustomData[1];
		}

		public int GetCustomDataGameState()
		{
			string gameStateText = this._mMap.GetLevelData().mData.mCustomData[2];
			if (gameStateText.Equals("NOT_SET"))
			{
				return GAME_STATE_NORMAL;
			}
			// Text that is not a number falls back to GAME_STATE_NORMAL, just as "NOT_SET" does.
			return OeUtils.TryParseInt(gameStateText, GAME_STATE_NORMAL);
		}

		public bool GetCustomDataIsEscapeSequence()
		{
			string isEscapeText = this._mMap.GetLevelData().mData.mCustomData[3];
			// "NOT_SET" and text that does not parse as a boolean character both read as false.
			return !isEscapeText.Equals("NOT_SET") && OeUtils.TryParseBooleanFromChar(isEscapeText, false);
		}

		public bool GetCustomDataIsCreditsSequence()
		{
			string isCreditsText = this._mMap.GetLevelData().mData.mCustomData[6];
			return !isCreditsText.Equals("NOT_SET") && OeUtils.TryParseBooleanFromChar(isCreditsText, false);
		}

		public bool IsMenu()
		{
			return this._mGameState == GAME_STATE_MENU;
		}

		/// <summary>
		/// Debug only. Logs the room's lowest auto speed or FPS together with the file name and a
		/// room name, then resets both minima for the next room. At a transition start it names the
		/// previous room, and after the last room it names the current one.
		/// </summary>
		private void LogRoomPerformance(bool useCurrentRoomName)
		{
			if (OeGlobals.IS_DEBUG)
			{
				string location = " at " + base.GetMap().GetLevelData().GetFileName() + " in " + (useCurrentRoomName ? this._mRoomName : this._mLastRoomName);
				if (OeGame.IsDebugAutoSpeedOn())
				{
					OeConsole.LogMessage("Auto Speed reached " + this._mDebugAutoSpeedLowest + location);
				}
				else
				{
					OeConsole.LogMessage("FPS reached " + this._mDebugLowestFps + location);
				}
				this._mDebugAutoSpeedLowest = float.MaxValue;
				this._mDebugLowestFps = int.MaxValue;
			}
		}

		/// <summary>
		/// Called when a room transition begins. It freezes the player and turns off its collision,
		/// raises the multiplier when the player was not hit in the room, pays out the pending time
		/// bonus, and notes a checkpoint in arcade or single planet mode.
		/// </summary>
		public void TransitionStarted()
		{
			this.LogRoomPerformance(false);
			FdGameStatus.Current().ClearScoreLog();
            FdThingPlayer fdPlayer = this.GetFdPlayer();
			OeBody playerBody = fdPlayer.Get_Body();
			playerBody.mIgnoreAllCollision = true;
			playerBody.ForceVelocityX(0f);
			playerBody.ForceVelocityY(0f);
			if (!fdPlayer.mWasHitDuringRoom)
			{
				FdGameStatus.Current().MultiplierUp(1);
			}
			int timeBonusScoreToAdd = this.GetTimeBonusScoreToAdd();
			if (timeBonusScoreToAdd > 0)
			{
				FdGameStatus.Current().AddScore(timeBonusScoreToAdd, true, true);
			}
			if (this.GetRoomPositionType() == POSITION_TYPE_CHECKPOINT)
			{
				if (FdGameStatus.IsArcadeMode() || FdGameStatus.IsSinglePlanetMode())
				{
					FdGameStatus.Current().AddScoreLogEntry("CHECKPOINT REACHED!", 2);
				}
			}
			fdPlayer.OnRoomChange();
			base.GetMap().SendBroadcast(32, -1, -1, -1);
		}

		/// <summary>
		/// Reads the position type of the room data stored last. The default is
		/// POSITION_TYPE_NORMAL when the entry is unset.
		/// </summary>
		private int GetRoomPositionType()
		{
			int positionType = POSITION_TYPE_NORMAL;
			if (this.GetLastRoomData().IsDataSet(DATA_TYPE_POSITION_TYPE))
			{
				positionType = OeUtils.TryParseInt(this.GetLastRoomData().mStringData[DATA_TYPE_POSITION_TYPE]);
			}
			return positionType;
		}

		/// <summary>
		/// Called when the transition ends. The player's collision comes back on, and its current
		/// position is stored as the newest respawn entry, unless the room is marked IGNORE. A
		/// checkpoint clears the older entries first, so GoBackPositions and ResetMap cannot go
		/// back past it.
		/// </summary>
		public void TransitionOver()
		{
			base.GetMap().SendBroadcast(28, -1, -1, -1);
			FdThingPlayer fdPlayer = this.GetFdPlayer();
			fdPlayer.Get_Body().mIgnoreAllCollision = false;
			int roomPositionType = this.GetRoomPositionType();
			if (roomPositionType == POSITION_TYPE_CHECKPOINT)
			{
				this.GetLastPositions().Clear();
			}
			if (roomPositionType != POSITION_TYPE_IGNORE)
			{
				this.GetLastPositions().Add(new FdLastPosition(this.GetLastRoomData(), fdPlayer.Get_X(), fdPlayer.Get_Y()));
			}
		}

		/// <summary>
		/// Ends scoring for the final room: the multiplier is raised when the player was not hit,
		/// and the par seconds left are added as score. Clearing _mIsScoreGoing and _mParTime stops
		/// HandleNormalTimers from counting a miss afterwards.
		/// </summary>
		public void LastRoomScoreStuff()
		{
			this.LogRoomPerformance(true);
			if (!this.GetFdPlayer().mWasHitDuringRoom)
			{
				FdGameStatus.Current().MultiplierUp(1);
			}
			int parTimeSeconds = this.GetParTimeSeconds();
			if (parTimeSeconds > 0)
			{
				FdGameStatus.Current().AddScore(parTimeSeconds, true, true);
			}
			this._mIsScoreGoing = false;
			this._mParTime = 0;
		}

		/// <summary>
		/// Set once "Parting Gift" is first entered; from then on PlayLevelMusicTrack plays the
		/// hallway track.
		/// </summary>
		private bool _mPlayFinalHallwayMusic;

		private int _mDebugLowestFps;

		private float _mDebugAutoSpeedLowest;

		private bool _mIsRestartingRun;

		private bool _mWasGraded;

		/// <summary>
		/// Set by Init for skipped maps. Update then only loads the next level, and Draw and
		/// DrawHud draw nothing.
		/// </summary>
		private bool _mIsDummy;

		private int _mEscapeSequenceShakeAmount;

		private int _mScrollingSpeed;

		/// <summary>
		/// The state read from custom data before Init changes it; SaveScore saves only when this
		/// was GAME_STATE_NORMAL.
		/// </summary>
		private int _mInitialGameState;

		private int _mGameState;

		/// <summary>
		/// Frames spent in the current room, which HandleCameraChange reads as whole seconds for
		/// the time table.
		/// </summary>
		private int _mRoomTimer;

		/// <summary>
		/// Par frames left in the current room. It counts down by one per frame in
		/// HandleNormalTimers and can go negative.
		/// </summary>
		private int _mParTime;

		private int _mRoomType;

		/// <summary>
		/// The leftover par seconds waiting to be paid; GetTimeBonusScoreToAdd reads it and sets it
		/// back to 0.
		/// </summary>
		private int _mTimeBonusScoreToAdd;

		private float _mEscapeSequenceShakeMul;

		private float _mCreditsSequenceScrollSpeed;

		private bool _mHasReachedTrueFinalBoss;

		private bool _mIsCreditsSequence;

		private bool _mIsEscapeSequence;

		private bool _mLostPar;

		private bool _mIsScoreGoing;

		private bool _mShowTimeTool;

		private bool _mShowMiscTool;

		private string _mRoomName;

		private string _mLastRoomName;

		private string _mLevelToLoad;

		private FdStateInitial _mStateInitial;

		private FdStateMenu _mStateMenu;

		private FdStateMovie _mStateMovie;

		private FdStateNormal _mStateNormal;

		private FdStateNotifications _mStateNotifications;

		private FdStateInfoScreen _mStateInfoScreen;

		private FdStateClear _mStateClear;

		private FdStateTransition _mStateTransition;

		private FdStateSpawn _mStateSpawn;

		private FdStateResetWipe _mStateResetWipe;

		private FdStateResetMap _mStateResetMap;

		private FdStateLoadLevel _mStateLoadLevel;

		private FdStateGrading _mStateGrading;

		private FdStateContinue _mStateContinue;

		private OeLevelCameraData _mLastRoomData;

		private FdStatePressStart _mStatePressStart;

		private FdStateGameOver _mStateGameOver;

		private FdStateGradingFinal _mStateGradingFinal;

		private OeBody[] _mBarriers;

		private OeVector2 _mInitialCheckpoint;

		/// <summary>
		/// Per level file name, a table of section name to best room time in seconds. It starts
		/// from the par times and is filled once per file name for the whole process.
		/// </summary>
		private static OeDictionaryStringObject<OeDictionaryStringInt> _mDictionaryTimes;

		private static OeAnimation _mSaveAnimation;

		/// <summary>
		/// Respawn entries holding room data, position and score. ResetMap uses the last one;
		/// TransitionOver appends entries, and checkpoints clear the list before appending.
		/// </summary>
		private OeList<FdLastPosition> _mLastPositions;

		private static FdAchievementHandler _mAchievementHandler;
	}
}
