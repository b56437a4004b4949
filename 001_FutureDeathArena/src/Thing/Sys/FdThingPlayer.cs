/*
 * Drives the player ship each frame. It turns device or recorded input into a scaled stick vector,
 * then moves, faces, shoots and boosts, adding per-character effects, and it handles damage,
 * power-up loss, invincibility blinking and a timed death sequence. Do_JustStarted loads shared
 * sprites and animations once into static fields and then calls ResetHelper, which reinitialises
 * all per-run state; that order matters because ResetHelper loops over the shared health cells.
 * Do_Action runs the frame: it picks a lock-on target, advances the HUD animations, polls input
 * (menu demo, debug robot, or map-manager frames) and then runs the alive or dying step. Collision
 * callbacks feed TakeDamage, and Do_Draw and Do_DrawHud render the reticle, shield, boost pips and
 * the top status bar from the same fields and the shared game status.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Collision;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;
using FutureDeathArena.Thing.Object;

namespace FutureDeathArena.Thing.Sys
{
	/// <summary>
	/// Player entity. Most fields are public and are restored together in ResetHelper, so any new
	/// field that must start fresh on each run needs a matching line there.
	/// </summary>
	class FdThingPlayer : FdThing
	{
		//========================================================================================//
		#region FIELDS
		//=======================================================================================//
		//
		// STATIC FIELDS
		//
		private const float AXIS_GATE_LIMIT = 0.7f;

		/// <summary>
		/// Debug flags shared by every player instance, toggled with the bracket keys in
		/// DebugToggles and shown as magenta text on the HUD. DEBUG_IS_ROBOT swaps Poll for
		/// DebugRobotPoll and makes TakeDamage ignore every hit.
		/// </summary>
		public static bool DEBUG_IS_ROBOT_CYCLE = false;
		public static bool DEBUG_IS_ROBOT = false;
		
		/// <summary>
		/// Camera-pan cheat modes. FULL (key T) disables the body and drags the camera along with
		/// the player. INCAMERA (key Y) keeps the body enabled and leaves the camera alone. Both
		/// ignore baked map collision and set invincibility.
		/// </summary>
		public const int DEBUG_CHEAT_PAN_STATE_OFF = 0;
		public const int DEBUG_CHEAT_PAN_STATE_FULL = 1;
		public const int DEBUG_CHEAT_PAN_STATE_INCAMERA = 2;
		public static int DEBUG_CHEAT_PAN_STATE = DEBUG_CHEAT_PAN_STATE_OFF;
		public static bool DEBUG_CHEAT_DISABLE_DOORS = false;

		//
		// COLLISION BITS
		//
		private const int BODY_TYPE_PLAYER = -125;
		/// <summary>
		/// Collision bits. The four wall bits make Is_BlockingLineOfSight report true. The three
		/// hurt bits are the only values for which TakeDamage does anything. C_BIT_KILLS_PLAYER
		/// also bypasses the invincibility guards and turns the damage into the whole current
		/// health.
		/// </summary>
		private const int C_BIT_SOLID = 2;
		private const int C_BIT_WALL_SKULL = 3;
		private const int C_BIT_WALL_TRACK_ONLY = 4;
		private const int C_BIT_WALL_PLAYER_BULLET = 5;
		private const int C_BIT_HURT_PLAYER = 70;
		private const int C_BIT_HURT_BOSS_PLAYER = 71;
		private const int C_BIT_KILLS_PLAYER = 72;

		//
		// PLAYER TYPES
		//
		private const int TYPE_SHIBA = 1;
		/// <summary>
		/// Values of mPlayerType, read from the PLAYER_TYPE tuning. They choose the bullet kind,
		/// shot sounds, thruster particles, ninja melee and the parasite lock-on.
		/// </summary>
		private const int TYPE_NINJA = 2;
		private const int TYPE_WARRIOR = 3;
		private const int TYPE_RED = 4;
		private const int TYPE_PARASITE = 5;

		//
		// IMAGE STATES AND PHASES
		//
		private const int IMAGE_AS_IS = 0;
		/// <summary>
		/// Image state indices. SetImage and ClearStates keep the two states from holding phases
		/// together, and IMAGE_NOT_PRESENT marks a state with no phase.
		/// </summary>
		private const int IMAGE_PLAYER_CYCLE = 0;
		private const int IMAGE_PLAYER_GLITCH_CYCLE = 8;
		private const int IMAGE_NOT_PRESENT = int.MinValue;
		private const int PHASE_SUPER_SHOT = 1;
		private const int PHASE_PLAYER_MG_BULLET = 9;
		private const int PHASE_BOOST = 11;
		private const int PHASE_HURT = 21;
		private const int PHASE_DYING = 27;
		private const int PHASE_UP_BLANK_MIRROR = 49;
		private const int PHASE_UP_BLANK = 50;
		private const int PHASE_STRAIGHT = 51;
		private const int PHASE_FLYING_BACKWARDS_MIRROR = 137;
		private const int PHASE_FLYING_BACKWARDS = 138;

		//
		// OTHER IDS
		//
		private const int TAG_INDEX_ATTACK = 5;
		/// <summary>
		/// Ids passed to AttachThing when the muzzle-flash particle and the boost-ready particle
		/// are pinned to the player.
		/// </summary>
		private const int PARTICLE_ID_MINIGUN = 11;
		private const int PARTICLE_ID_BOOST = 0;
		/// <summary>
		/// Broadcast ids that debug key B sends together.
		/// </summary>
		private const int BROADCAST_KING_SAID_WATCH_OUT = 24;
		private const int BROADCAST_LICH_TIME_TO_GET_MAD = 29;
		/// <summary>
		/// Values of OeTuningManager.DIFFICULTY that map to the one-letter HUD label; any other
		/// value shows a question mark.
		/// </summary>
		private const int DIFFICULTY_EASY = 0;
		private const int DIFFICULTY_NORMAL = 1;
		private const int DIFFICULTY_HARD = 2;
		private const int DIFFICULTY_INSANE = 3;
		
		//
		// FIELDS
		//
		public int mMenuDemoCounter = 0;
		/// <summary>
		/// Cycles 0 to 3 to give TYPE_RED shots a vertical offset of 0, +4, 0 and -4 pixels.
		/// </summary>
		public int mBoneCounter = 0;
		public int mPlayerType = 0;
		public int mEscapeSequenceGoBackCounter = 0;
		/// <summary>
		/// Boosts used since the last recharge. Boosting is refused once this reaches
		/// GetCurrentBoostLimit. It returns to 0 when mTimerBoostDisable completes, on
		/// StopBoosting, or on a room change.
		/// </summary>
		public int mBoostCounter = 0;
		/// <summary>
		/// Frames into the dying sequence. DyingState advances it and puts it back to 0 when death
		/// completes.
		/// </summary>
		public int mDeathCounter = 0;
		/// <summary>
		/// Signed turn counter, clamped to plus or minus GetTurningTime. UpdateImageState picks the
		/// straight, up or backwards phase from its size and sign.
		/// </summary>
		public int mFacingCounter = 0;
		/// <summary>
		/// Max health is re-read from tuning on reset. RestoreHealth clamps mHealth to it, while
		/// debug key L sets health straight from tuning.
		/// </summary>
		public int mMaxHealth;
		public int mHealth;
		/// <summary>
		/// Countdown from 50, started when the third power-up arrives. When it reaches 0 with three
		/// or more powers still held, a power-max notification appears.
		/// </summary>
		public int mShowPowerMaxCounter = 0;
		/// <summary>
		/// 0 draws everything, 1 skips the boost pips, and 2 also skips the shield. The lock
		/// reticle and the debug hitbox are drawn in every case.
		/// </summary>
		public int mDoNotDrawStuff = 0;
		//
		public bool mIsInputLocked = false;
		public bool mHasKilledBoss = false;
		public bool mIsEscapeSequenceGoBack = false;
		public bool mHasTouchedGem = false;
		/// <summary>
		/// Set on each boost. Do_Action clears it only after the boost counter has recharged to 0
		/// and mTimerBoostShowBubbles has run out.
		/// </summary>
		public bool mShowBoostBubbles = false;
		/// <summary>
		/// True only until the first Do_Action, so the shield is not drawn on the frame the player
		/// appears.
		/// </summary>
		public bool mIsFirstFrame = false;
		public bool mIsDead = false;
		public bool mIsDying = false;
		public bool mWasShooting = false;
		public bool mIsBoosting = false;
		public bool mIsInvincible = false;
		/// <summary>
		/// Set by any hit that costs health; cleared by OnRoomChange and ResetHelper.
		/// </summary>
		public bool mWasHitDuringRoom = false;
		/// <summary>
		/// Set when the shield absorbs a hit. The next AliveState fires the eight-way bullet burst
		/// and clears it.
		/// </summary>
		public bool mSpawnShieldBullets = false;
		/// <summary>
		/// Flips on each thruster tick for TYPE_RED, so its trail spawns on every second tick.
		/// </summary>
		public bool mTimerDoubler = false;
		//
		public bool mInputIsMenuSelectTapped = false;
		public bool mInputIsUpTapped = false;
		public bool mInputIsDownTapped = false;
		public bool mInputIsBoostPressed = false;
		public bool mInputIsShootingPressed = false;
		public bool mInputIsShootingTwoPressed = false;
		//
		public FdThing mClosestEnemy = null;
		//
		public OeRectangle mBulletHitbox = new OeRectangle();
		//
		public OeVector2 mInputLeftAxisRaw = new OeVector2();
		/// <summary>
		/// Raw holds the stick as read or replayed. Power holds the per-axis gate scaling from
		/// GetAxisPower. Fixed is Raw normalised and multiplied by Power, and movement, facing and
		/// boosting all use it. NormalizedBoost freezes the direction when a boost starts.
		/// </summary>
		public OeVector2 mInputLeftAxisPower = new OeVector2();
		public OeVector2 mInputLeftAxisFixed = new OeVector2();
		public OeVector2 mInputNormalizedBoost = new OeVector2();
		//
		// TIMERS
		//
		public OeFrameTimer mTimerBoostShowBubbles = new OeFrameTimer();
		/// <summary>
		/// Frame timers whose limits are set in ResetHelper, several of them from tuning.
		/// mTimerInvincible starts with a limit of 0 and grows through GoInvincible.
		/// </summary>
		public OeFrameTimer mTimerBoostDisable = new OeFrameTimer();
		public OeFrameTimer mTimerBoost = new OeFrameTimer();
		public OeFrameTimer mTimerAddThrusterPuff = new OeFrameTimer();
		public OeFrameTimer mTimerAddAuraSpark = new OeFrameTimer();
		public OeFrameTimer mTimerShoot = new OeFrameTimer();
		public OeFrameTimer mTimerInvincible = new OeFrameTimer();
		//
		public OeFrameTimer mDebugTimerRobotShoot = new OeFrameTimer();
		/// <summary>
		/// Robot-mode timers, set to 60 for the boost press and 45 for a randomly chosen shot
		/// button. Each fires when its Update reports true.
		/// </summary>
		public OeFrameTimer mDebugTimerRobotBoost = new OeFrameTimer();
		//
		// POINTS
		//
		private OePoint mPointTemp = new OePoint();
		//
		// SHARED ANIMATION
		//
		static private OeAnimation			_mAnimationLock;
		/// <summary>
		/// These are static, so every player instance shares them. Do_JustStarted builds each group
		/// only while its first member is still null.
		/// </summary>
		static private OeAnimation			_mAnimationLockSmall;

		//
		// SHARED SHEETS
		//
		static private OeSheet				_mSheetPlayerBoostAOn;
		/// <summary>
		/// A, B and C are the left, middle and right boost pips, drawn 6 px apart and 12 px above
		/// the ship. For each pip, mBoostCounter decides between the On and Off sheet.
		/// </summary>
		static private OeSheet				_mSheetPlayerBoostBOn;
		static private OeSheet				_mSheetPlayerBoostCOn;

		static private OeSheet				_mSheetPlayerBoostAOff;
		static private OeSheet				_mSheetPlayerBoostBOff;
		static private OeSheet				_mSheetPlayerBoostCOff;

		/// <summary>
		/// HUD sheets, loaded together when _mSheetStaminaCell is null. Do_DrawHud tests
		/// _mSheetHudCategorySlot to tell whether this load has happened.
		/// </summary>
		static private OeSheet				_mSheetStaminaCell;
		static private OeSheet				_mSheetHudStaminaContainer;
		static private OeSheet				_mSheetHudHealthCell02;
		static private OeSheet				_mSheetHudHealthCell01;
		static private OeSheet				_mSheetHudHealthCell00;
		static private OeSheet				_mSheetHudHealthCellGray;
		static private OeSheet				_mSheetHudCategorySlot;
		static private OeSheet				_mSheetHudFullSlot;
		static private OeSheet				_mSheetHudCategorySlotPowerUp;
		static private OeSheet				_mSheetHudPowerUpGun;
		static private OeSheet				_mSheetHudPowerUpBoost;
		static private OeSheet				_mSheetHudPowerUpShield;
		static private OeSheet				_mSheetHudRoomNameContainer;
		static private OeSheet				_mSheetHudScoreContainer;

		//
		// SHARED OTHER
		//
		static private OeAnimation			_mAnimationShield;
		/// <summary>
		/// Four animated health cells in each array, normal and shield-blue. Do_Action plays each
		/// cell forward or backward depending on whether its index is within mHealth.
		/// </summary>
		static private OeAnimation[]		_mHealthCells;
		static private OeAnimation[]		_mHealthCellsBlue;
		//========================================================================================//
		#endregion
		//========================================================================================//

		//========================================================================================//
		#region METHODS
		//=======================================================================================//

		public FdThingPlayer()
		{
			// Adds the extra body that HandleBoosting gives an attack id and damage each time a
			// boost starts. It has the player's body type, is flagged as a bullet, cannot be
			// pushed and ignores baked map collision.
			OeBody extraBody = Do_ExtraBodyAdd(10, 16);
			extraBody.mType = BODY_TYPE_PLAYER;
			extraBody.mIsBullet = true;
			extraBody.mCannotBePushed = true;
			extraBody.mIgnoreBakedCollision = true;
			extraBody.mSpecialTag = 1;//show offset
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			// Both image states are cleared first, so the player starts with no phase left over
			// from an earlier run.
			ClearStates();

			// SHEETS
			if (_mSheetPlayerBoostAOn == null)
			{
				// Loaded only while the static is still null. Only the A-on sheet is tested, so
				// all six sheets load or skip together.
				_mSheetPlayerBoostAOn = OeSheetManager.Instance().GetSheet("HUDPlayerBoostAOn");
				_mSheetPlayerBoostBOn = OeSheetManager.Instance().GetSheet("HUDPlayerBoostBOn");
				_mSheetPlayerBoostCOn = OeSheetManager.Instance().GetSheet("HUDPlayerBoostCOn");

				_mSheetPlayerBoostAOff = OeSheetManager.Instance().GetSheet("HUDPlayerBoostAOff");
				_mSheetPlayerBoostBOff = OeSheetManager.Instance().GetSheet("HUDPlayerBoostBOff");
				_mSheetPlayerBoostCOff = OeSheetManager.Instance().GetSheet("HUDPlayerBoostCOff");
			}

			// Lock reticles play once instead of looping. GetClosestEnemy restarts them whenever
			// the target changes.
			if (_mAnimationLock == null)
			{
				int timeEach = 1;
				_mAnimationLock = new OeAnimation("playerParasiteReticle_00", timeEach);
				_mAnimationLock.SetIsLoopingDisabled(true);
				_mAnimationLockSmall = new OeAnimation("playerParasiteReticleSmall_00", timeEach);
				_mAnimationLockSmall.SetIsLoopingDisabled(true);
			}
			// Reset on every start, even when already built, because the statics keep whatever
			// frame an earlier run left them on.
			_mAnimationLock.ResetAnimation();
			_mAnimationLockSmall.ResetAnimation();
			
			if (_mAnimationShield == null)
			{
				int timeEach = 4;
				_mAnimationShield = new OeAnimation("playerShield_00", timeEach);
			}
			_mAnimationShield.ResetAnimation();
			
			// The health cells must exist before ResetHelper runs, because it loops over them.
			if (_mHealthCells == null)
			{
				int timeEach = 5;
				_mHealthCells = new OeAnimation[4];
				_mHealthCellsBlue = new OeAnimation[4];
				for (int i = 0; i < _mHealthCells.Length; i++)
				{
					_mHealthCells[i] = new OeAnimation("hudHealthCell_00", timeEach);
					_mHealthCells[i].SetIsLoopingDisabled(true);
					_mHealthCellsBlue[i] = new OeAnimation("hudHealthCellBlue_00", timeEach);
					_mHealthCellsBlue[i].SetIsLoopingDisabled(true);
				}
			}

			if (_mSheetStaminaCell == null)
			{
				_mSheetStaminaCell = OeSheetManager.Instance().GetSheet("staminaCell");
				_mSheetHudStaminaContainer = OeSheetManager.Instance().GetSheet("hudStaminaContainer");
				_mSheetHudHealthCell02 = OeSheetManager.Instance().GetSheet("hudHealthCell_02");
				_mSheetHudHealthCell01 = OeSheetManager.Instance().GetSheet("hudHealthCell_01");
				_mSheetHudHealthCell00 = OeSheetManager.Instance().GetSheet("hudHealthCell_00");
				_mSheetHudHealthCellGray = OeSheetManager.Instance().GetSheet("hudHealthCellGray_02");
				_mSheetHudCategorySlot = OeSheetManager.Instance().GetSheet("hudCategorySlot");
				_mSheetHudFullSlot = OeSheetManager.Instance().GetSheet("hudWeaponSlot");
				_mSheetHudCategorySlotPowerUp = OeSheetManager.Instance().GetSheet("hudCategorySlotPowerUp");
				_mSheetHudPowerUpGun = OeSheetManager.Instance().GetSheet("hudPowerUpGun");
				_mSheetHudPowerUpBoost = OeSheetManager.Instance().GetSheet("hudPowerUpBoost");
				_mSheetHudPowerUpShield = OeSheetManager.Instance().GetSheet("hudPowerUpShield");
				_mSheetHudRoomNameContainer = OeSheetManager.Instance().GetSheet("hudRoomNameContainer");
				_mSheetHudScoreContainer = OeSheetManager.Instance().GetSheet("hudScoreContainer");
			}
			//

			ResetHelper();

			//
			Get_Body().mCollideWithBody = CollidedWithBody;
			// These callbacks send contacts to TakeDamage. BeforeColliderBody can veto a body
			// contact before that happens.
			Get_Body().mCollideWithCollision = CollidedWithCollision;
			Get_Body().mBeforeCollideWithBody = BeforeColliderBody;

			Do_DefaultQuickDebugCamera();

			Do_SetDrawAiForced(true);
			Do_SetIgnoringTransitions(true);
			Do_SetDrawHudForced(true);
		}

		/// <summary>
		/// Restores every per-run field to its starting value. Tuning values are read again here,
		/// so after a tuning reload the new values take effect on the next reset.
		/// </summary>
		public void ResetHelper()
		{
			mMenuDemoCounter = 0;
			mBoneCounter = 0;

			mPlayerType = Get_GlobalTuningAsInt("PLAYER_TYPE");

			mEscapeSequenceGoBackCounter = 0;
			mBoostCounter = 0;
			mDeathCounter = 0;
			mFacingCounter = 0;
			mMaxHealth = GetMaxHealth();
			mHealth = mMaxHealth;
			mShowPowerMaxCounter = 0;
			mDoNotDrawStuff = 0;
            //
			mIsInputLocked = false;
			mHasKilledBoss = false;
			mIsEscapeSequenceGoBack = false;
			mHasTouchedGem = false;
			mShowBoostBubbles = false;
			mIsFirstFrame = true;
			mIsDead = false;
			mIsDying = false;
			mWasShooting = false;
			mIsBoosting = false;
			mIsInvincible = false;
			mWasHitDuringRoom = false;
			mSpawnShieldBullets = false;
			mTimerDoubler = false;
            //
			mInputIsMenuSelectTapped = false;
			mInputIsUpTapped = false;
			mInputIsDownTapped = false;
			mInputIsBoostPressed = false;
			mInputIsShootingPressed = false;
			mInputIsShootingTwoPressed = false;
            //
			mClosestEnemy = null;
            //
			mBulletHitbox.Reset();
            //
			mInputLeftAxisRaw.Reset();
			mInputLeftAxisPower.Reset();
			mInputLeftAxisFixed.Reset();
			mInputNormalizedBoost.Reset();
			Do_ResetFrameTimer(mTimerBoostShowBubbles, 30);
			// Starting limit only. HandleShooting overwrites this limit every frame depending on
			// whether the super gun is held.
			Do_ResetFrameTimer(mTimerShoot, Get_GlobalTuningAsInt("FRAMES_SHOOT_MG_LENGTH"));
			mTimerShoot.SetToFourFourths();
			Do_ResetFrameTimer(mTimerBoostDisable, Get_GlobalTuningAsInt("FRAMES_BOOST_DISABLED_LENGTH"));
			Do_ResetFrameTimer(mTimerAddAuraSpark, 5);
			Do_ResetFrameTimer(mTimerAddThrusterPuff, Get_GlobalTuningAsInt("FRAMES_ADD_THRUSTERPUFF_LENGTH"));
			Do_ResetFrameTimer(mTimerBoost, Get_GlobalTuningAsInt("FRAMES_BOOST_LENGTH"));
			// Starts at a limit of 0; GoInvincible adds to it rather than replacing it.
			Do_ResetFrameTimer(mTimerInvincible, 0);
			Do_ResetFrameTimer(mDebugTimerRobotShoot, 45);
			Do_ResetFrameTimer(mDebugTimerRobotBoost, 60);
			mPointTemp.Reset();

            //
			for (int i = 0; i < _mHealthCells.Length; i++)
			{
				//fix hp bar
				_mHealthCells[i].ResetAnimation();
				_mHealthCellsBlue[i].ResetAnimation();
			}
            //
			Do_SetFlipX(false);

			//
			Get_Body().mType = BODY_TYPE_PLAYER;
			// Undoes the body disable set on death and by the pan cheat.
			Get_Body().mIsDisabled = false;
			Do_SetDrawDisabled(false);
            //
			if (Get_System777TuningAsInt("MISC_RULE_START_WITH_BOOST") == 1)
			{
				// These rule tunings only ever grant a power-up; a power already held is left
				// unchanged.
				FdGameStatus.Current().HAS_POWER_UP_BOOST = true;
			}
			if (Get_System777TuningAsInt("MISC_RULE_START_WITH_GUN") == 1)
			{
				FdGameStatus.Current().HAS_POWER_UP_GUN = true;
			}
			if (Get_System777TuningAsInt("MISC_RULE_START_WITH_SHIELD") == 1)
			{
				FdGameStatus.Current().HAS_POWER_UP_SHIELD = true;
			}
		}

		/// <summary>
		/// The other body's type is passed as the collision bit, so only bodies typed with one of
		/// the hurt values cause damage. The name only appears in the beta death log.
		/// </summary>
		public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			string name = "N/A";
			if (body2.GetThing() != null)
			{
				name = body2.GetThing().Get_Name();
			}
			TakeDamage(name, body2.mType);
        }

		public bool CollidedWithCollision(int x, int y, int width, int height, 
			int directionX, int directionY, int collisionBit, bool isVertical)
		{
			// Every touched map collision goes to TakeDamage with its bit, and non-hurt bits have
			// no effect there. The method returns true in every case.
			TakeDamage("collision", collisionBit);
			return true;
		}

		/// <summary>
		/// For other bodies flagged mUsesSmallerHurtbox, the contact counts only when their
		/// rectangle meets the 4 by 4 box around the player's centre point. Contacts with all other
		/// bodies always count.
		/// </summary>
		public bool BeforeColliderBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, 
			int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			if (otherBody.mUsesSmallerHurtbox)
			{
				OeRectangle myHitbox = otherBody.GetRect();
				// The box is rebuilt here, so the test uses the current position rather than the
				// one from the end of the last Do_Action.
				UpdateBulletHitbox();
				if (myHitbox.Intersects(mBulletHitbox))
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a 4 by 4 box centred on the position: at (100, 50) it spans x 98 to 102 and y 48
		/// to 52. It is also refreshed at the end of Do_Action and drawn in blue when collision
		/// display is on.
		/// </summary>
		public void UpdateBulletHitbox()
		{
			int width = 4;
			int offset = width / 2;
			mBulletHitbox.x = (int)(Get_X() - offset);
			mBulletHitbox.y = (int)(Get_Y() - offset);
			mBulletHitbox.width = width;
			mBulletHitbox.height = width;
		}

		public void OnDeath()
		{
			Get_Body().mMovingPlatformBody = null;
		}

		/// <summary>
		/// Draws world-space extras on top of the base sprite: lock reticle, debug hitbox, shield
		/// and boost pips, with mDoNotDrawStuff cutting the list short.
		/// </summary>
		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			// enemy lock
			if (mClosestEnemy != null)
			{
				// The reticle is one corner sprite drawn four times, rotated 0, 90, 270 and 180
				// degrees. The copies sit 8 px outside the target's trackable rectangle
				// horizontally and 2 px vertically, all with additive blending.
				OeRectangle enemyTrackRect = mClosestEnemy.Get_TrackableRectangle();
				int hDistanceOut = 8;
				int vDistanceOut = 2;
				float upperLeftX = enemyTrackRect.GetLeft() - hDistanceOut;
				float upperRightX = enemyTrackRect.GetRight() + hDistanceOut;
				float upperLeftY = enemyTrackRect.GetTop() - vDistanceOut;
				float bottomLeftY = enemyTrackRect.GetBottom() + vDistanceOut;
				int toSmall = 16;
				int toSmallY = 16;
				int enemyWidth = enemyTrackRect.width;
				int enemyHeight = enemyTrackRect.height;
				// The large reticle is used when either side exceeds 16 px: a 20 by 10 target gets
				// it, while a 16 by 16 target gets the small one.
				OeAnimation anim = (enemyWidth > toSmall || enemyHeight > toSmallY) ? _mAnimationLock : _mAnimationLockSmall;
				OeDrawInstance inst0 = anim.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
					upperLeftX, upperLeftY, 1f, 1f, 0f);
				OeDrawInstance inst1 = anim.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
					upperRightX, upperLeftY, 1f, 1f, 90f);
				OeDrawInstance inst2 = anim.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
					upperLeftX, bottomLeftY, 1f, 1f, 270f);
				OeDrawInstance inst3 = anim.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
					upperRightX, bottomLeftY, 1f, 1f, 180f);
				inst0.mBlendState = BlendState.Additive;
				inst1.mBlendState = BlendState.Additive;
				inst2.mBlendState = BlendState.Additive;
				inst3.mBlendState = BlendState.Additive;
			}


			//
			if (OeGlobals.INGAME_SHOW_COLLISION)
			{
				OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLUE, float.MaxValue, mBulletHitbox, 0f, false);
			}

			if (mDoNotDrawStuff == 2) return;

			// The shield and pips follow the interpolated position for this delta, while the
			// hitbox uses the logic position.
			float drawX = Get_InterpolatedX(delta);
			float drawY = Get_InterpolatedY(delta);
			
			if (FdGameStatus.Current().HAS_POWER_UP_SHIELD && !mIsFirstFrame)//hide shield on start
			{
				OeDrawInstance inst = _mAnimationShield.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
					drawX, drawY);
				inst.mBlendState = BlendState.Additive;
			} 
			
			if (mDoNotDrawStuff == 1) return;

			// Pips are drawn only after at least one boost has been used; a fully recharged
			// counter of 0 hides them.
			if (mBoostCounter != 0)
			{
				int limit = GetCurrentBoostLimit();

				float yOff = -12f;
				// With a limit of 6, each pip covers two boosts. At counter 4, A and B are on and
				// C is off; at 6, all three are off.
				if (limit == 6)
				{
					OeSheet sheet0 = (mBoostCounter <= 5) ? _mSheetPlayerBoostAOn : _mSheetPlayerBoostAOff;
					sheet0.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
						drawX - 6f, drawY + yOff);
					OeSheet sheet1 = (mBoostCounter <= 4) ? _mSheetPlayerBoostBOn : _mSheetPlayerBoostBOff;
					sheet1.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
						drawX, drawY + yOff);
					OeSheet sheet2 = (mBoostCounter <= 3) ? _mSheetPlayerBoostCOn : _mSheetPlayerBoostCOff;
					sheet2.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
						drawX + 6f, drawY + yOff);
				} 
				else if (limit == 3)
				{
					// With a limit of 3, each pip is one boost. The counter is at least 1 here, so
					// C is never on: counter 1 shows A and B, and counter 3 shows none.
					OeSheet sheet0 = (mBoostCounter <= 2) ? _mSheetPlayerBoostAOn : _mSheetPlayerBoostAOff;
					sheet0.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
						drawX - 6f, drawY + yOff);
					OeSheet sheet1 = (mBoostCounter <= 1) ? _mSheetPlayerBoostBOn : _mSheetPlayerBoostBOff;
					sheet1.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
						drawX, drawY + yOff);
					OeSheet sheet2 = (mBoostCounter <= 0) ? _mSheetPlayerBoostCOn : _mSheetPlayerBoostCOff;
					sheet2.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
						drawX + 6f, drawY + yOff);
				}
				else if (limit == 2)
				{
					// A limit of 2 uses only the middle and right pips; any other limit draws no
					// pips.
					OeSheet sheet1 = (mBoostCounter <= 1) ? _mSheetPlayerBoostBOn : _mSheetPlayerBoostBOff;
					sheet1.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
						drawX, drawY + yOff);
					OeSheet sheet2 = (mBoostCounter <= 0) ? _mSheetPlayerBoostCOn : _mSheetPlayerBoostCOff;
					sheet2.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null,
						drawX + 6f, drawY + yOff);
				}
			}
		}

		/// <summary>
		/// Draws the 480 by 8 status strip left to right in 16 px slots, advancing xStart after
		/// each. HP label at 0, cells at 16 to 64, panel 80, lives 96, power-up label 112, then
		/// gun, boost and shield at 128, 144 and 160. Section name at 176 spanning ten slots,
		/// difficulty at 336, par label 352, par time 368, score label 384, score at 400 spanning
		/// four slots, and multiplier at 464.
		/// </summary>
		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);

			if (Is_CreditsSequence())
			{
				return;
			}

			if (Get_FdExtension().IsMenu())
			{
				return;
			}

			if (_mSheetHudCategorySlot == null)
			{
				// could be behind intro wall
				return;
			}

			float z = 0.99f;
			int xStart = 0;
			int xSize = 16;
			//
			OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLACK, z,
				 0, 0, 480, 8);//stat bar - info layer
			//
			_mSheetHudCategorySlot.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			spriteBatch.DrawString("6x6", "HP", OeColor.WHITE, z, xStart + 4, 4);
			xStart += xSize;//1
			//
			int staminaNumberOfSprites = 4;
			// Cells past the tuned max health are drawn grey. With MAX_HEALTH 3, the fourth cell
			// is grey and the first three show their animations, in blue while the shield is held.
			int maxHealth = GetMaxHealth();
			for (int i = 0; i < staminaNumberOfSprites; i++)
			{
				OeSheet staminaCell = null;
				if (FdGameStatus.Current().HAS_POWER_UP_SHIELD)
				{
					staminaCell = _mHealthCellsBlue[i].GetCurrentSheet();
				}
				else
				{
					staminaCell = _mHealthCells[i].GetCurrentSheet();
				}
				//
				if (i >= maxHealth)
				{
					staminaCell = _mSheetHudHealthCellGray;
				}
				staminaCell.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
				//
				xStart += xSize;
			}
			//
			FdGameStatus.GetPlayerPanelSheet().Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			xStart += xSize;
			FdGameStatus current = FdGameStatus.Current();
			_mSheetHudFullSlot.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			spriteBatch.DrawString("6x6", current.GetLifeString(), OeColor.WHITE, z, xStart + 3, 4);
			xStart += xSize;//
			_mSheetHudCategorySlotPowerUp.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);//hud slot
			xStart += xSize;
			// The empty weapon slot and the gun icon share this x, so the icon is drawn over the
			// slot.
			OeSheetManager.Instance().GetSheet("hudWeaponSlot").
				Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);//power left
			// Power-up icons are looked up by name every frame rather than cached, and the On
			// sheet is chosen while the power is held.
			OeSheet hud3 = OeSheetManager.Instance().GetSheet("hudWeaponGunOff");
			if (FdGameStatus.Current().HAS_POWER_UP_GUN)
				hud3 = OeSheetManager.Instance().GetSheet("hudWeaponGunOn");
			hud3.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			xStart += xSize;//
			OeSheet hud4 = OeSheetManager.Instance().GetSheet("hudWeaponBoostOff");
			if (FdGameStatus.Current().HAS_POWER_UP_BOOST)
				hud4 = OeSheetManager.Instance().GetSheet("hudWeaponBoostOn");
			hud4.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			xStart += xSize;//
			OeSheet hud5 = OeSheetManager.Instance().GetSheet("hudWeaponShieldOff");
			if (FdGameStatus.Current().HAS_POWER_UP_SHIELD)
				hud5 = OeSheetManager.Instance().GetSheet("hudWeaponShieldOn");
			hud5.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			xStart += xSize;
            //
			// area
            //
			_mSheetHudRoomNameContainer.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			int sectionNameTextOffsetY = 4;
			spriteBatch.DrawString("6x6", 
				Get_FdExtension().GetSectionName(), OeColor.WHITE, z, xStart + sectionNameTextOffsetY, 4);
			// The section name gets ten slots, 160 px.
			xStart += xSize * 10;
            //
			// par
			//
			OeSheetManager.Instance().GetSheet("hudParTimeContainer").
				Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			string difficultyStr = "?";
			switch (OeTuningManager.DIFFICULTY)
			{
				case DIFFICULTY_EASY: difficultyStr = "E"; break;
				case DIFFICULTY_NORMAL: difficultyStr = "N"; break;
				case DIFFICULTY_HARD: difficultyStr = "H"; break;
				case DIFFICULTY_INSANE: difficultyStr = "V"; break;
			}
			spriteBatch.DrawString("6x6", 
				difficultyStr, OeColor.WHITE, z, xStart + 6, 4);
			xStart += xSize;
			//
			OeSheetManager.Instance().GetSheet("hudCategoryPar").
				Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			xStart += xSize;
			//
			OeSheetManager.Instance().GetSheet("hudParTimeContainer").
				Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			// The par time turns red once it reaches 0 or below.
			int parTime = Get_FdExtension().GetParTimeSeconds();
			spriteBatch.DrawString("6x6", 
				OeUtils.GetStringFromNumberWithZerosTens(parTime), 
				(parTime <= 0) ? OeColor.RED : OeColor.WHITE, z, xStart + 3, 4);
			xStart += xSize;
            
            //
            // score
            //
			_mSheetHudCategorySlot.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			int scoreTextOffsetY = 4;
			spriteBatch.DrawString("6x6", "SC", OeColor.WHITE, z, xStart + scoreTextOffsetY, 4);
			xStart += xSize;
            //
            _mSheetHudScoreContainer.Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
            //
			int textOffsetY = 6;
			// The score is drawn red while the game status reports it going down.
			spriteBatch.DrawString("6x6", current.GetScoreString(false), 
				current.IsScoreGoingDown() ? OeColor.RED : OeColor.WHITE, z, xStart + textOffsetY, 4);
			xStart += xSize * 4;
			//
            //
			// multiplier
            //
			OeSheetManager.Instance().GetSheet("hudMultiplierContainer").
				Draw(spriteBatch, OeColor.WHITE, z, false, false, null, xStart, 0);
			//
            spriteBatch.DrawString("6x6", current.GetMultiplierString(), 
				current.GetMultiplierColor(), z, xStart + 8, 4);

			//
			FdGameStatus.Current().DrawScoreLog(spriteBatch);

			// Robot labels are drawn at the top left, 8 px apart, over the strip.
			if (DEBUG_IS_ROBOT)
			{
				spriteBatch.DrawString("game", "ROBOT MODE", OeColor.MAGENTA, z, 0f, 0f);
			}
			if (DEBUG_IS_ROBOT_CYCLE)
			{
				spriteBatch.DrawString("game", "ROBOT MODE CYCLE MAPS", OeColor.MAGENTA, z, 0f, 8f);
			}
		}

		/// <summary>
		/// Only TYPE_PARASITE locks on, and not while touching a wall bit that blocks line of
		/// sight. Keeping the same target advances the shared reticle animations. A new target,
		/// including a change to or from null, restarts them so the play-once animation runs again.
		/// </summary>
		public void GetClosestEnemy()
		{
			if (mPlayerType != TYPE_PARASITE || Is_BlockingLineOfSight())
			{
				mClosestEnemy = null;
				return;
			}

			FdThing dudeA = mClosestEnemy;
			mClosestEnemy = (FdThing)GetClosestThing();
			if (dudeA != mClosestEnemy)
			{
				_mAnimationLock.ResetAnimation();
				_mAnimationLockSmall.ResetAnimation();
			}
			else
			{
				_mAnimationLock.Update();
				_mAnimationLockSmall.Update();
			}
		}
		
		/// <summary>
		/// Scans the map's things in order for the nearest live, collidable candidate in line of
		/// sight. Ties keep the earliest candidate because the comparison is strict, and null is
		/// returned when nothing qualifies.
		/// </summary>
		private OeThing GetClosestThing()
		{
			OeList<OeThing> things = Get_Map().GetThings();
			int collisionBitIndex = TAG_INDEX_ATTACK;
			int closestThingIndex = -1;
			double bestDistance = Double.MaxValue;
			for (int i = 0; i < things.Count; i++)
			{
				OeThing dude = things[i];
				// Things not yet started or already complete are never targets.
				if (!dude.Is_Started() || dude.Is_Complete())
				{
					continue;
				}
				//
				if (Is_CreditsSequence() && (dude.Get_Y() > Get_Camera().GetBottom() || dude.Get_Y() < 0)) 
				{
					//very hacky to make this approximation
					continue;
				}
				//
				if (dude.Is_BodyPresent())
				{
					// A thing with no body skips these checks. One whose body is disabled, or
					// ignores all collision or bodies, is skipped.
					OeBody body = dude.Get_Body();
					if (body.mIsDisabled || body.mIgnoreAllCollision || body.mIgnoreBodies)
					{
						continue;
					}
				}
				//
				bool isMiniDemon = dude.Get_Name().Equals("MINI_DEMON");
				// A candidate needs a tag at the attack index other than -1. MINI_DEMON is the
				// exception, and it also skips the line-of-sight test below.
				if (dude.Get_TagByIndex(collisionBitIndex) == -1 && !isMiniDemon)
				{
					continue;
				}
				bool isClear = true;
				//
				if (!isMiniDemon)
				{
					if (isClear && !Is_InLineOfSightWith(dude.Get_X(), dude.Get_Y(), 
						0, 0, false))
					{
						isClear = false;
					}
				}
				//				
				if (isClear)
				{					
					// bestDistance starts at Double.MaxValue, so the first clear candidate always
					// becomes the best so far.
					double dist = Get_DistanceToSomewhere(dude.Get_X(), dude.Get_Y());
					if (dist < bestDistance)
					{
						closestThingIndex = i;
						bestDistance = dist;
					}
				}
			}
			if (closestThingIndex != -1)
			{
				return things[closestThingIndex];
			}
			return null;
		}

		/// <summary>
		/// Order matters. Targeting and HUD animations come first, then input, so the mInput fields
		/// are current for the alive step. The bullet hitbox is updated last so it matches the
		/// end-of-frame position.
		/// </summary>
		public override void Do_Action()
		{
			base.Do_Action();

			GetClosestEnemy();

			mIsFirstFrame = false;

			// Bubbles stay up until the counter has recharged and one more mTimerBoostShowBubbles
			// period has passed.
			if (mShowBoostBubbles && mBoostCounter == 0 && mTimerBoostShowBubbles.Update())
			{
				mShowBoostBubbles = false;
			}

			// Without the shield, its animation is held at the start, so it replays from the
			// beginning when the shield is regained.
			if (FdGameStatus.Current().HAS_POWER_UP_SHIELD)
			{
				_mAnimationShield.Update();
			}
			else
			{
				_mAnimationShield.ResetAnimation();
			}

			for (int i = 0; i < _mHealthCells.Length; i++)
			{
				// Cell i plays forward while i + 1 is within health. With mHealth 2, cells 0 and 1
				// fill and cells 2 and 3 run in reverse, emptying.
				if ((i + 1) <= mHealth)
				{
					_mHealthCells[i].SetGoInReverse(false);
					_mHealthCellsBlue[i].SetGoInReverse(false);
				}
				else
				{
					_mHealthCells[i].SetGoInReverse(true);
					_mHealthCellsBlue[i].SetGoInReverse(true);
				}
				//
				_mHealthCells[i].Update();
				_mHealthCellsBlue[i].Update();
			}

			// In the menu, device input is ignored. The ship faces right and the second shot
			// button is simulated from frame 30 to frame 179, which is 150 frames.
			if (Get_FdExtension().IsMenu())
			{
				Do_SetFlipX(false);
				//
				if (mMenuDemoCounter >= 30 && mMenuDemoCounter < 180)
				{
					mInputIsShootingTwoPressed = true;
				}
				else
				{
					mInputIsShootingTwoPressed = false;
				}
				mMenuDemoCounter++;
			}
			else
			{
				if (DEBUG_IS_ROBOT)
				{
					DebugRobotPoll();
				}
				else
				{
					Poll();
				}
			}
			
			// Once mIsDead is set, neither step runs again until ResetHelper clears it.
			if (!mIsDead)
			{
				if (!mIsDying)
				{
					AliveState();
				}
				else
				{
					// dying state
					DyingState();
				}
			}

			UpdateBulletHitbox();
        }

		/// <summary>
		/// One gameplay frame for a living player: pending shield burst, power-max countdown, god
		/// mode and invincibility blink, then either the debug pan or normal input. After that come
		/// the escape-sequence offscreen kill, image selection and the debug keys.
		/// </summary>
		public void AliveState()
		{
			// TakeDamage pointed mPointTemp up. Each pass fires a bullet along it and then rotates
			// it one step clockwise, giving eight shots in turn.
			if (mSpawnShieldBullets)
			{
				//div8
				for (int i = 0; i < 8; i++)
				{
					FdThingObjectBullet bullet = HandleNormalAttack(true);
					bullet.mOnlyCollisionCollidesDestroy = true;
					float multiplier = 1f;
					// Scaling diagonals by this factor keeps diagonal shots from travelling faster
					// than straight ones.
					if (mPointTemp.IsDiagonal())
					{
						// 1/sqrt(2)
						multiplier = 0.7071f;
					}
					bullet.Get_Body().mCannotBePushed = true;
					bullet.mDirectionX = mPointTemp.x * multiplier;
					bullet.mDirectionY = mPointTemp.y * multiplier;
					// Shield shots use the generic bullet at half its tuned speed. They live up to
					// 600 frames, ignore pushes and are destroyed only by map collision.
					bullet.mPlayerBulletDespawnMax = 600;
					bullet.mSpeed = bullet.mSpeed / 2;
					bullet.mRefreshAttackIdMax = 10;
					bullet.Do_SetImage(IMAGE_AS_IS, PHASE_PLAYER_MG_BULLET);
					mPointTemp.RotateClockwise(1);
				}
				mSpawnShieldBullets = false;
			}
			if (mShowPowerMaxCounter > 0)
			{
				mShowPowerMaxCounter--;
				if (mShowPowerMaxCounter == 0 && FdGameStatus.Current().NumberOfPowers() >= 3)
				{
					Do_AddParticle("NOTIFICATIONPOWERMAX", Get_PlayerX(), Get_PlayerY() - 12);
				}
			}
			//
			if (OeGlobals.DEBUG_IS_GOD_MODE)
			{
				// God mode adds 4 health every frame, and RestoreHealth clamps the result to max.
				RestoreHealth(4);
			}
			//
			HandleInvincibility();
			//DEBUG PAN CAMERA - START
			if (DEBUG_CHEAT_PAN_STATE != DEBUG_CHEAT_PAN_STATE_OFF)
			{
				// The debug pan reads only the sign of the fixed stick. PlayerInput is skipped, so
				// no shooting, boosting or facing changes happen while panning.
				bool isUpPressed = false;
				bool isDownPressed = false;
				bool isLeftPressed = false;
				bool isRightPressed = false;
				if (mInputLeftAxisFixed.x < 0)
				{
					isLeftPressed = true;
				}
                else if (mInputLeftAxisFixed.x > 0)
				{
					isRightPressed = true;
				}
				if (mInputLeftAxisFixed.y < 0)
				{
					isUpPressed = true;
				}
                else if (mInputLeftAxisFixed.y > 0)
				{
					isDownPressed = true;
				}
                HandleDebugPan(isUpPressed, isRightPressed, isDownPressed, isLeftPressed);
            } 
			else 
			{
                PlayerInput();
			}
            //DEBUG PAN CAMERA - END
			if (Get_FdExtension().IsEscapeSequence())
			{
				// During the escape sequence, falling behind the camera's left edge is a forced
				// 999-damage hit. That hit ignores invincibility, and the shield does not absorb
				// it.
				if (Get_X() < Get_Camera().GetLeft())
				{
					TakeDamage("went offscreen in escape, rip", 
						C_BIT_HURT_PLAYER, 999, true);
				}
			}
			UpdateImageState();
			//
			DebugToggles();
		}

		/// <summary>
		/// Sets the particle's mConstant to the given components. DyingState passes eight
		/// directions: cardinals at 3, and diagonals at 2.5 per axis, about 3.54 in length.
		/// </summary>
		public void SpawnDeathOrbs(float xSpeed, float ySpeed)
		{
			OeParticleInstance orb = Do_AddParticle("PLAYERDEATHORBS", Get_X(), Get_Y());
			orb.mConstant.x = xSpeed;
			orb.mConstant.y = ySpeed;
		}

		/// <summary>
		/// Timeline driven by mDeathCounter: effects on frame 0, minor explosions while under 20,
		/// and at 20 the big burst with orbs, shake, vibration and 200 sparks. A smaller shake
		/// follows at 80. mIsDead is set on the call that finds 125, which is the 126th call.
		/// </summary>
		public void DyingState()
		{
			if (mDeathCounter == 0)
			{
				Do_Vibrate(0, 10, 0.6f, 0.6f);
				Do_PlaySound("genShatter");
				Do_AddParticle("PLAYERDEATHGUNDISARMED");
				Do_AddParticle("PLAYERDEATHFLASH");
			}

			//
			if (mDeathCounter < 20 && Is_LevelFrameCountModulo(1, 0))
			{
				Do_AddParticle("GENMINOREXPLOSION");
			}
			if (mDeathCounter == 20)
			{
				SpawnDeathOrbs(3, 0);
				SpawnDeathOrbs(2.5f, 2.5f);
				SpawnDeathOrbs(0, 3);
				SpawnDeathOrbs(-2.5f, 2.5f);
				SpawnDeathOrbs(-3, 0);
				SpawnDeathOrbs(-2.5f, -2.5f);
				SpawnDeathOrbs(0, -3);
				SpawnDeathOrbs(2.5f, -2.5f);
				Do_AddCameraShake(60, 0, 2, 0, 2);
				Do_Vibrate(0, 60, 0.9f, 0.9f);
				Do_AddParticle("GENMAJOREXPLOSION");
				Do_AddParticles("PLAYERDEATHSPARKS", 200);
			}

			if (mDeathCounter == 80)
			{
				Do_AddCameraShake(30, 0, 1, 0, 1);
				Do_Vibrate(0, 10, 0.4f, 0.4f);
			}
			if (mDeathCounter >= 125)
			{
				mDeathCounter = 0;
				mIsDead = true;
			}
			else
			{
				mDeathCounter++;
			}
		}

		/// <summary>
		/// Exactly three powers selects the glitch image state; any other count uses the normal
		/// cycle.
		/// </summary>
		public int GetCurrentState()
		{
			bool isThreePowers = FdGameStatus.Current().NumberOfPowers() == 3;
			//
			int state = -1;
			if (!isThreePowers)
			{
                state = IMAGE_PLAYER_CYCLE;
			}
			else
			{
				state = IMAGE_PLAYER_GLITCH_CYCLE;
			}
			return state;
		}

		/// <summary>
		/// When the chosen state has no phase, as after ClearStates or a change in power count,
		/// both states are cleared before it is set, so the state left behind does not keep a
		/// phase.
		/// </summary>
		public void SetImage(int phase)
		{
			int state = GetCurrentState();
			if (Get_CurrentImagePhase(state) == IMAGE_NOT_PRESENT)
			{
				ClearStates();
			}
			Do_SetImage(state, phase);
		}

		public void ClearStates()
		{
			Do_SetImage(IMAGE_PLAYER_CYCLE, IMAGE_NOT_PRESENT);
			Do_SetImage(IMAGE_PLAYER_GLITCH_CYCLE, IMAGE_NOT_PRESENT);
		}

		/// <summary>
		/// Going back and boosting override the turn phases. With a turning time of 10: counter 0
		/// gives PHASE_STRAIGHT, 5 to 9 PHASE_UP_BLANK, 10 PHASE_FLYING_BACKWARDS, and the matching
		/// negatives give the mirror phases. Values 1 to 4 and -1 to -4 change nothing, so the last
		/// image stays.
		/// </summary>
		public void UpdateImageState()
		{
			if (mIsEscapeSequenceGoBack)
			{
				Do_SetFlipX(false);
				SetImage(PHASE_FLYING_BACKWARDS);
				return;
			}
			else if (mIsBoosting)
			{
				SetImage(PHASE_BOOST);
				return;
			}

			int turningTime = GetTurningTime();

			// in-between flip
			if (mFacingCounter == 0)
			{
                // going straight from flip flap
				SetImage(PHASE_STRAIGHT);
			}
			else if (mFacingCounter >= turningTime)
			{
				//suffix R
				SetImage(PHASE_FLYING_BACKWARDS);
			}
			else if (mFacingCounter >= (turningTime / 2))
			{
                // pointing up from flip flap
                SetImage(PHASE_UP_BLANK);
			}
			else if (mFacingCounter <= -turningTime)
			{
				//suffix L
				SetImage(PHASE_FLYING_BACKWARDS_MIRROR);
			}
			else if (mFacingCounter <= -(turningTime / 2))
			{
				//pointing up from flip flap
				SetImage(PHASE_UP_BLANK_MIRROR);
			}
		}

		public void RestoreHealth(int amount)
		{
			mHealth = mHealth + amount;
			if (mHealth > mMaxHealth)
			{
				mHealth = mMaxHealth;
			}
		}

		public void GetPowerUpGun()
		{
			FdGameStatus.Current().HAS_POWER_UP_GUN = true;
			//
			AddPowerupNotification("NOTIFICATIONSUPERGUNGET");
		}

		public void GetPowerUpShield()
		{
			FdGameStatus.Current().HAS_POWER_UP_SHIELD = true;
			//
			AddPowerupNotification("NOTIFICATIONBARRIERGET");
		}

		public void GetPowerUpBoost()
		{
			FdGameStatus.Current().HAS_POWER_UP_BOOST = true;
			//
			AddPowerupNotification("NOTIFICATIONBOOSTERGET");
		}

		/// <summary>
		/// Checked after the caller has set its flag, so the third power starts the 50-frame
		/// countdown that AliveState turns into a power-max notice. The pickup notice appears 12 px
		/// above the player.
		/// </summary>
		public void AddPowerupNotification(string notification)
		{
			if (FdGameStatus.Current().NumberOfPowers() >= 3)
			{
				mShowPowerMaxCounter = 50;
			}
			Do_AddParticle(notification, Get_PlayerX(), Get_PlayerY() - 12);
		}

		/// <summary>
		/// The overloads default to 1 damage and not forced.
		/// </summary>
		public void TakeDamage(string name, int collisionBit)
		{
			TakeDamage(name, collisionBit, 1);
		}

		public void TakeDamage(string name, int collisionBit, int damage)
		{
			TakeDamage(name, collisionBit, damage, false);
		}

		/// <summary>
		/// Only the three hurt bits do anything. A hit first strips one power, in the order shield,
		/// boost, gun. A shield hit costs no health unless forced, and it arms the eight-way burst.
		/// Example: with health 3 and only the boost, a normal hit removes the boost and leaves
		/// health 2; with shield and boost, it removes just the shield and health stays 3.
		/// </summary>
		public void TakeDamage(string name, int collisionBit, int damage, bool forced)
		{
			// Robot mode never takes damage, even from forced hits.
			if (DEBUG_IS_ROBOT)
			{
				return;
			}

			// Forced hits and the kill bit skip these guards. Otherwise mHasKilledBoss makes the
			// player untouchable until OnRoomChange clears it.
			if (!forced && collisionBit != C_BIT_KILLS_PLAYER)
			{
				if (mIsDying || mIsDead || mIsInvincible || OeGlobals.DEBUG_IS_GOD_MODE || mHasKilledBoss)
				{
					return;
				}			
			}

			if (collisionBit == C_BIT_HURT_PLAYER || 
				collisionBit == C_BIT_HURT_BOSS_PLAYER || 
				collisionBit == C_BIT_KILLS_PLAYER)
			{
				if (collisionBit == C_BIT_KILLS_PLAYER)
				{
					// The kill bit costs the whole remaining health.
					damage = mHealth;
				}
				//
				bool isShield = false;
				if (FdGameStatus.Current().HAS_POWER_UP_SHIELD || 
					FdGameStatus.Current().HAS_POWER_UP_GUN || 
					FdGameStatus.Current().HAS_POWER_UP_BOOST)
				{
					if (FdGameStatus.Current().HAS_POWER_UP_SHIELD)
					{
						isShield = true;
						FdGameStatus.Current().HAS_POWER_UP_SHIELD = false;
						Do_AddParticle("NOTIFICATIONSHIELDLOST", Get_PlayerX(), Get_PlayerY() - 12);
					}
					else if (FdGameStatus.Current().HAS_POWER_UP_BOOST)
					{
						FdGameStatus.Current().HAS_POWER_UP_BOOST = false;
						Do_AddParticle("NOTIFICATIONBOOSTLOST", Get_PlayerX(), Get_PlayerY() - 12);
					}
					else if (FdGameStatus.Current().HAS_POWER_UP_GUN)
					{
						FdGameStatus.Current().HAS_POWER_UP_GUN = false;
						Do_AddParticle("NOTIFICATIONGUNLOST", Get_PlayerX(), Get_PlayerY() - 12);
					}
					Do_PlaySound("genPowerDown");
				}
				if (!isShield || forced)
				{
                    // The one-hit-death mod raises any health-costing hit to 999.
                    if (FdGameStatus.IS_MOD_ONE_HIT_DEATH)
                    {
						damage = 999;
                    }
					//
					mHealth = mHealth - damage;
					mWasHitDuringRoom = true;
					FdGameStatus.Current().DAMAGE_TAKEN++;
					// Each health-costing hit counts toward DAMAGE_TAKEN and lowers the multiplier
					// by 1; the restart mod restarts the run at once.
					FdGameStatus.Current().MultiplierDown(1);
					//
					if (FdGameStatus.IS_MOD_RESTART_ON_DAMAGE)
					{
						Get_FdExtension().RestartRun();
					}
				}
				// Death clears every power, counts a death, drops the multiplier by 999, fades the
				// music when no lives are left, disables the body and sets mIsDying, so Do_Action
				// runs DyingState from the next frame.
				if (mHealth <= 0)
				{
					if (FdGlobals.DEBUG_IS_BETA)
					{
						OeConsole.LogMessage("Died in Level: " + 
							Get_FdExtension().GetMap().GetLevelData().GetFileName() + 
							", Section: " + Get_FdExtension().GetSectionName() + ", By: " + name);
					}
					//
					FdGameStatus.Current().HAS_POWER_UP_SHIELD = false;
					FdGameStatus.Current().HAS_POWER_UP_BOOST = false;
					FdGameStatus.Current().HAS_POWER_UP_GUN = false;
					FdGameStatus.Current().IncrementDeaths();
					FdGameStatus.Current().MultiplierDown(999);
					//
					if (FdGameStatus.Current().GetCurrentLives() <= 0)
					{
						Do_FadeOutMusic(120);
					}
					//
					Do_DestroySummons();
					SetImage(PHASE_DYING);
					Do_Vibrate(0, 15, 1f, 1f);
					Do_PlaySound("playerDeath");
					//
					Get_Body().mIsDisabled = true;
					mIsDying = true;
					//
					if (FdGameStatus.IS_MOD_RESTART_ON_DEATH)
					{
						Get_FdExtension().RestartRun();
					}
				}
				else
				{
					// A hit the player survives gets hit-stop, with its own tuned length for a
					// shield pop and half that length as the third argument. Tuned invincibility
					// frames follow, added to any that remain.
					int timeHitStop = Get_GlobalTuningAsInt("FRAMES_DAMAGE_HITSTOP_LENGTH");
					if (isShield)
					{
						mPointTemp.SetUp();
						mSpawnShieldBullets = true;
						timeHitStop = Get_GlobalTuningAsInt("FRAMES_DAMAGE_HITSTOP_SHIELD_POP_LENGTH");
					}
					Get_FdExtension().AddHitStop(timeHitStop, true, timeHitStop / 2);
					if (!isShield)
					{
						SetImage(PHASE_HURT);
						// When health is 1 after the hit, the critical sound plays before the hurt
						// sound.
						if (mHealth == 1)
						{
							Do_PlaySound("playerHealthCritical");
						}
						Do_PlaySound("playerHurt");
						Do_Vibrate(0, 10, 0.6f, 0.6f);
					}
					int durationInvinc = Get_GlobalTuningAsInt("FRAMES_INVINCIBLE_LENGTH");
					GoInvincible(durationInvinc);
				}
			}
		}

		/// <summary>
		/// Adds to the timer limit rather than replacing it. With a limit of 30, adding 60 makes it
		/// 90, so invincibility granted while already invincible extends the current stretch.
		/// </summary>
		public void GoInvincible(int time)
		{
			mIsInvincible = true;
			mTimerInvincible.mFrameLimit += time;
		}

		/// <summary>
		/// Ends a boost and clears the used-boost count and both boost timers at once, skipping the
		/// recharge wait.
		/// </summary>
		public void StopBoosting()
		{
			mIsBoosting = false;
			mBoostCounter = 0;
			mTimerBoost.Reset();
			mTimerBoostDisable.Reset();
		}
		
		/// <summary>
		/// Blinks by hiding the sprite on frames whose timer count is a multiple of 5, one frame in
		/// five. When the timer completes, ResetInvincibility zeroes it, so the next GoInvincible
		/// starts from nothing.
		/// </summary>
		protected void HandleInvincibility()
		{
			if (mIsInvincible)
			{
				if ((mTimerInvincible.mCurrentFrame % 5) == 0)
				{
					Do_SetDrawDisabled(true);
				}
				else
				{
					Do_SetDrawDisabled(false);
				}
				if (mTimerInvincible.Update())
				{
					ResetInvincibility();
				}
			}
		}

		public void ResetInvincibility()
		{
			mIsInvincible = false;
			mTimerInvincible.mFrameLimit = 0;
			mTimerInvincible.mCurrentFrame = 0;
			//
			Do_SetDrawDisabled(false);
		}
		
		/// <summary>
		/// Digital presses win over analog. If any direction is pressed not from an analog source,
		/// each axis becomes -1, 0 or 1, with up and left negative, and holding both opposites
		/// leaves that axis at 0. Otherwise analog values are used, taking left over right and up
		/// over down when pressed, and y is negated.
		/// </summary>
		public void GetRawAxis(OeVector2 raw, string strUp, string strRight, string strDown, string strLeft)
		{
			raw.Reset();
			OeInputPlayer player = OeInput.Instance().GetPlayer(0);
			//dpad
			OeInputAction up = player.GetAction(strUp);
			OeInputAction right = player.GetAction(strRight);
			OeInputAction down = player.GetAction(strDown);
			OeInputAction left = player.GetAction(strLeft);
			int dUp = (up.IsPressed() && !up.WasAnalog()) ? -1 : 0;
			int dDown = (down.IsPressed() && !down.WasAnalog()) ? 1 : 0;
			int dLeft = (left.IsPressed() && !left.WasAnalog()) ? -1 : 0;
			int dRight = (right.IsPressed() && !right.WasAnalog()) ? 1 : 0;
			//
			if (dUp != 0 || dRight != 0 || dDown != 0 || dLeft != 0)
			{
				if (dLeft == 0 || dRight == 0)
				{
					raw.x = dLeft == 0 ? dRight : dLeft;
				}
				if (dUp == 0 || dDown == 0)
				{
					raw.y = dUp == 0 ? dDown : dUp;
				}
			}
			else
			{
				float fUp = up.GetAnalogValue();
				float fDown = down.GetAnalogValue();
				float fLeft = left.GetAnalogValue();
				float fRight = right.GetAnalogValue();
				if (fUp != 0 || fDown != 0 || fLeft != 0 || fRight != 0)
				{
					raw.x = left.IsPressed() ? left.GetAnalogValue() : right.GetAnalogValue();
					raw.y = up.IsPressed() ? up.GetAnalogValue() : down.GetAnalogValue();
					raw.y = -raw.y;
				}
			}
		}

		/// <summary>
		/// Replaces device input with random presses and stick values. It still applies the input
		/// lock and the escape-sequence override, then runs FixAnalogInput as Poll does. It writes
		/// no recording frame but still sets mWasInputWritten.
		/// </summary>
		private void DebugRobotPoll()
		{
			mInputIsMenuSelectTapped = false;
			mInputIsUpTapped = false;
			mInputIsDownTapped = false;
			//
			mInputIsBoostPressed = false;
			if (mDebugTimerRobotBoost.Update())
			{
				mInputIsBoostPressed = true;
			}
			//
			mInputIsShootingPressed = false;
			mInputIsShootingTwoPressed = false;
			if (mDebugTimerRobotShoot.Update())
			{
				if (OeGlobals.SHARED_RANDOM.NextBoolean())
				{
					mInputIsShootingPressed = true;
				}
				else
				{
					mInputIsShootingTwoPressed = true;
				}
			}
			//
			mInputLeftAxisRaw.x = OeGlobals.SHARED_RANDOM.NextFloat() * 
				(OeGlobals.SHARED_RANDOM.NextBoolean() ? 1 : -1);
			mInputLeftAxisRaw.y = OeGlobals.SHARED_RANDOM.NextFloat() * 
				(OeGlobals.SHARED_RANDOM.NextBoolean() ? 1 : -1);
			if (mIsInputLocked)
			{
				mInputIsMenuSelectTapped = false;
				mInputIsUpTapped = false;
				mInputIsDownTapped = false;
				mInputIsBoostPressed = false;
				mInputIsShootingPressed = false;
				mInputIsShootingTwoPressed = false;
				mInputLeftAxisRaw.Reset();
			}
			// In the escape sequence, the robot holds the second shot button and is steered toward
			// 160 px right of the camera's left edge at its vertical centre, ignoring baked
			// collision and pushes.
			if (Get_FdExtension().IsEscapeSequence())
			{
                mInputIsBoostPressed = false;
				mInputIsShootingPressed = false;
				mInputIsShootingTwoPressed = true;
                Get_Body().mIgnoreBakedCollision = true;
				Get_Body().mCannotBePushed = true;
				Do_MoveSomewhere(Get_Camera().GetLeft() + 160, Get_Camera().GetCenterY(), 8f);
            }
			FixAnalogInput();
			Get_MapManager().mWasInputWritten = true;
		}

		/// <summary>
		/// Records this frame's device input into the map manager's write frame. The input actually
		/// used is then taken from GetCurrentPlayerFrame, so gameplay always reads a frame the map
		/// manager supplies.
		/// </summary>
		public void Poll()
		{
			// Axis values are stored as ints scaled by one billion: 0.5 becomes 500000000 and
			// decodes back to 0.5, and a full 1.0 still fits in an int.
			int multiplier = 1000 * 1000 * 1000;
			OeInputPlayer player = OeInput.Instance().GetPlayer(0);
			GetRawAxis(mInputLeftAxisRaw, "GAME_LS_UP",
				"GAME_LS_RIGHT",
				"GAME_LS_DOWN",
				"GAME_LS_LEFT");
			//
			FdRecordingFrame writeFrame = (FdRecordingFrame)Get_MapManager().GetFrameToWriteTo(this);
			writeFrame.mIsMenuSelectTapped = player.GetAction("GAME_MENU_SELECT").IsTapped();
			writeFrame.mIsUpTapped = player.GetAction("GAME_LS_UP").IsTapped();
			writeFrame.mIsDownTapped = player.GetAction("GAME_LS_DOWN").IsTapped();
			writeFrame.mIsBoostPressed = player.GetAction("GAME_A").IsPressed();
			writeFrame.mIsShootingPressed = player.GetAction("GAME_X").IsPressed();
			writeFrame.mIsShootingTwoPressed = player.GetAction("GAME_B").IsPressed();
			writeFrame.mLeftAxis.x = (int)(mInputLeftAxisRaw.x * multiplier);
			writeFrame.mLeftAxis.y = (int)(mInputLeftAxisRaw.y * multiplier);
			Get_MapManager().DoneWriting(this, writeFrame);
			//
			FdRecordingFrame player0Frame = (FdRecordingFrame)Get_MapManager().GetCurrentPlayerFrame(this);
            // With no frame available, the previous snapshot stays, FixAnalogInput is skipped and
            // mWasInputWritten is not set.
            if (player0Frame == null)
            {
                return;
            }
			mInputIsMenuSelectTapped = player0Frame.mIsMenuSelectTapped;
			mInputIsUpTapped = player0Frame.mIsUpTapped;
			mInputIsDownTapped = player0Frame.mIsDownTapped;
			mInputIsBoostPressed = player0Frame.mIsBoostPressed;
			mInputIsShootingPressed = player0Frame.mIsShootingPressed;
			mInputIsShootingTwoPressed = player0Frame.mIsShootingTwoPressed;
			mInputLeftAxisRaw.x = (float)player0Frame.mLeftAxis.x / (float)multiplier;
			mInputLeftAxisRaw.y = (float)player0Frame.mLeftAxis.y / (float)multiplier;
			// The lock blanks input only after it has been read, so the recorded frame still holds
			// the real presses.
			if (mIsInputLocked)
			{
				mInputIsMenuSelectTapped = false;
				mInputIsUpTapped = false;
				mInputIsDownTapped = false;
				mInputIsBoostPressed = false;
				mInputIsShootingPressed = false;
				mInputIsShootingTwoPressed = false;
				mInputLeftAxisRaw.Reset();
			}
			FixAnalogInput();
			Get_MapManager().mWasInputWritten = true;
		}

		/// <summary>
		/// Fixed is the raw direction normalised and then multiplied by the power vector, so a
		/// small tilt moves slowly while a push beyond the gate moves at full power on that axis.
		/// </summary>
		private void FixAnalogInput()
		{
			UpdateAxisPower(mInputLeftAxisPower, mInputLeftAxisRaw);
			mInputLeftAxisRaw.NormalizeTo(mInputLeftAxisFixed);
			mInputLeftAxisFixed.Mul(mInputLeftAxisPower);
		}

		/// <summary>
		/// Normal control for one frame: the escape go-back drift, gem flash and extra-life notice
		/// come first, then boosting. Stick facing, the turn counter, shooting and movement run
		/// only when not boosting, because HandleBoosting does its own movement.
		/// </summary>
		public void PlayerInput()
		{
			if (mIsEscapeSequenceGoBack)
			{
				// Go-back ends only once the ship is within 80 px of the camera's left edge and
				// more than 120 frames have passed; until then it drifts left at the scrolling
				// speed.
				if (Get_X() < Get_Camera().GetLeft() + 80)//320 / 4 = 80
				{
					if (mEscapeSequenceGoBackCounter > 120)
					{
						mIsEscapeSequenceGoBack = false;
					}
				}
				else
				{
					Do_Move(-Get_FdExtension().GetScrollingSpeed(), 0);				
				}
				mEscapeSequenceGoBackCounter++;
			}

			//player visuals
			if (mHasTouchedGem)
			{
				// The white flash lasts one frame, because the next frame without a new touch
				// resets the shader.
				Do_SetShaderAsWhiteFlash();
				mHasTouchedGem = false;
			}
			else
			{
				Do_SetShader(null);
			}

			if (FdGameStatus.Current().ShowExtend() && !Is_CreditsSequence())
			{
				Do_AddParticle("NOTIFICATION1UPGET", Get_PlayerX(), Get_PlayerY() - 12);
				Do_PlaySound("genLifeGet");
			}

			HandleBoosting();

			if (!mIsBoosting)
			{
				// While a shot continues from the previous frame, the stick does not flip the
				// ship, so holding fire keeps the facing set by SetDirectionFromButton.
				if (!mWasShooting || !IsShooting())
				{
					if (mInputLeftAxisFixed.x < 0)
					{
						Do_SetFlipX(true);
					}
                    else if (mInputLeftAxisFixed.x > 0)
					{
						Do_SetFlipX(false);
					}
				}
				if (Get_FdExtension().IsEscapeSequence())
				{
					Do_SetFlipX(false);
				}

				// turn around spinning
				int turningTime = GetTurningTime();//time before solidifying facing direction
				// With no horizontal input, the counter steps one toward 0 each frame.
				if (mInputLeftAxisFixed.x == 0)
				{
					if (mFacingCounter < 0)
					{
						mFacingCounter++;
					}
                    else if (mFacingCounter > 0)
					{
						mFacingCounter--;
					}
				}
                else
                {
					// Pushing against the current facing, which can happen while firing holds the
					// flip, counts down toward -turningTime. Pushing along the facing counts up
					// toward +turningTime.
					if ((!Is_FlipX() && mInputLeftAxisFixed.x < 0) || 
						(Is_FlipX() && mInputLeftAxisFixed.x > 0))
					{
						mFacingCounter--;
						mFacingCounter = OeMath.Max(mFacingCounter, -turningTime);
					}
                    else
					{
						mFacingCounter++;
						mFacingCounter = OeMath.Min(mFacingCounter, turningTime);
					}
				}
				//
				HandleShooting();
				//
				Movement();
			}
		}

		/// <summary>
		/// Exactly one shot button counts as shooting; both held together count as not shooting.
		/// </summary>
		public bool IsShooting()
		{
			if (mInputIsShootingPressed && mInputIsShootingTwoPressed)
			{
				return false;
			}
			if (mInputIsShootingPressed || mInputIsShootingTwoPressed)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves the body 10 px per frame on each axis through ForceMove. When opposite flags are
		/// both set, down and left win because they are checked last.
		/// </summary>
		public void HandleDebugPan(bool isUpPressed, bool isRightPressed, bool isDownPressed, bool isLeftPressed)
		{
			float speed = 10f;
			float newX = 0;
			float newY = 0;
			if (isUpPressed)
			{
				newY =-speed;
			}
			if (isRightPressed)
			{
				newX = speed;
			}
			if (isDownPressed)
			{
				newY = speed;
			}
			if (isLeftPressed)
			{
				newX = -speed;
			}
			Get_Body().ForceMove(newX, newY);
			if (DEBUG_CHEAT_PAN_STATE == DEBUG_CHEAT_PAN_STATE_FULL)
			{
				Get_Camera().MoveTo(Get_X(), Get_Y());
				Get_Camera().SetIsHingedCamera(false);
			}
		}

		/// <summary>
		/// Runs only while debug is on, no text is being typed and no modifier key is held.
		/// </summary>
		public void DebugToggles()
		{
			if (!OeGlobals.IS_DEBUG)
			{
				return;
			}
			if (OeInput.Instance().IsPollingText())
			{
				return;
			}
			if (OeInput.Instance().IsCtrlPressed() || 
				OeInput.Instance().IsShiftPressed() || 
				OeInput.Instance().IsAltPressed())
			{
				return;
			}
			if (OeInput.KEY_T.IsTapped())
			{
				if (DEBUG_CHEAT_PAN_STATE == DEBUG_CHEAT_PAN_STATE_OFF)
				{
					DEBUG_CHEAT_PAN_STATE = DEBUG_CHEAT_PAN_STATE_FULL;
					Get_Body().mIsDisabled = true;
					Get_Body().mIgnoreBakedCollision = true;
					mIsInvincible = true;
				}
				else
				{
					DEBUG_CHEAT_PAN_STATE = DEBUG_CHEAT_PAN_STATE_OFF;
					Get_Body().mIsDisabled = false;
					Get_Body().mIgnoreBakedCollision = false;
					mIsInvincible = false;
				}
			}
			if (OeInput.KEY_Y.IsTapped())
			{
				if (DEBUG_CHEAT_PAN_STATE == DEBUG_CHEAT_PAN_STATE_OFF)
				{
					DEBUG_CHEAT_PAN_STATE = DEBUG_CHEAT_PAN_STATE_INCAMERA;
					Get_Body().mIgnoreBakedCollision = true;
					mIsInvincible = true;
				}
				else
				{
					DEBUG_CHEAT_PAN_STATE = DEBUG_CHEAT_PAN_STATE_OFF;
					Get_Body().mIgnoreBakedCollision = false;
					mIsInvincible = false;
				}
			}
			// Reloads tunings and resets the map, so tuning edits take effect without a restart.
			if (OeInput.KEY_I.IsTapped())
			{
				OeTuningManager.ReloadTunings();
				Get_FdExtension().ResetMap(false);
			}
			if (OeInput.KEY_P.IsTapped())
			{
				DEBUG_CHEAT_DISABLE_DOORS = !DEBUG_CHEAT_DISABLE_DOORS;
			}
			if (OeInput.KEY_F.IsTapped())
			{
				if (FdGameStatus.Current().HAS_POWER_UP_GUN)
				{
					FdGameStatus.Current().HAS_POWER_UP_GUN = false;
				}
				else
				{
					GetPowerUpGun();
				}
			}
			if (OeInput.KEY_G.IsTapped())
			{
				if (FdGameStatus.Current().HAS_POWER_UP_BOOST)
				{
					FdGameStatus.Current().HAS_POWER_UP_BOOST = false;
				}
				else
				{
					GetPowerUpBoost();
				}
			}
			if (OeInput.KEY_H.IsTapped())
			{
				if (FdGameStatus.Current().HAS_POWER_UP_SHIELD)
				{
					FdGameStatus.Current().HAS_POWER_UP_SHIELD = false;
				}
				else
				{
					GetPowerUpShield();
				}
			}
			if (OeInput.KEY_J.IsTapped())
			{
				TakeDamage("debug hit", 
					C_BIT_HURT_PLAYER, 1);
			}
			if (OeInput.KEY_K.IsTapped())
			{
				TakeDamage("debug instant death", 
					C_BIT_HURT_PLAYER, 999, true);
			}
			// Health is set from the tuned max, which can differ from mMaxHealth after a tuning
			// reload.
			if (OeInput.KEY_L.IsTapped())
			{
				mHealth = GetMaxHealth();
			}
			if (OeInput.KEY_B.IsTapped())
			{
				Do_SendBroadcast(BROADCAST_KING_SAID_WATCH_OUT);
				Do_SendBroadcast(BROADCAST_LICH_TIME_TO_GET_MAD);
			}
			if (OeInput.KEY_RIGHT_BRACKET.IsTapped())
			{
				DEBUG_IS_ROBOT = !DEBUG_IS_ROBOT;
			}
			if (OeInput.KEY_LEFT_BRACKET.IsTapped())
			{
				DEBUG_IS_ROBOT_CYCLE = !DEBUG_IS_ROBOT_CYCLE;
			}
		}

		/// <summary>
		/// Touching any of the four wall bits in the last step blocks line of sight, unless the
		/// body was last pushed by one-way collision.
		/// </summary>
		public override bool Is_BlockingLineOfSight()
		{
			if (!Get_Body().mWasPushedByOneWayCollision)
			{
				if (Get_Body().mLastCollisionsTouched.Contains(C_BIT_SOLID) ||
					Get_Body().mLastCollisionsTouched.Contains(C_BIT_WALL_SKULL) ||
					Get_Body().mLastCollisionsTouched.Contains(C_BIT_WALL_TRACK_ONLY) ||
					Get_Body().mLastCollisionsTouched.Contains(C_BIT_WALL_PLAYER_BULLET))
				{
					return true;
				}
			}
			return false;
		}

		private void UpdateAxisPower(OeVector2 power, OeVector2 axis)
		{
			float x = OeMath.Abs(axis.x), y = OeMath.Abs(axis.y);
			power.x = GetAxisPower(x);
			power.y = GetAxisPower(y);
		}

		/// <summary>
		/// Linear below 0.7 and full beyond it: 0.35 gives 0.5, 0.7 gives 1.0, and 0.9 gives 1.0.
		/// </summary>
		public float GetAxisPower(float val)
		{
			if (val > AXIS_GATE_LIMIT)
			{
				return 1.0f;
			}
			return val / AXIS_GATE_LIMIT;
		}

		/// <summary>
		/// Speed comes from tuning and is damped by a tuned factor while shooting. During go-back
		/// only the vertical part is applied, because PlayerInput drives the horizontal drift.
		/// </summary>
		private void Movement()
		{
            if (mInputLeftAxisFixed.x != 0 || mInputLeftAxisFixed.y != 0)
			{
				HandleThrusterPuffs();
			}
			if (mInputLeftAxisFixed.x == 0 && mInputLeftAxisFixed.y == 0)
			{
				HandleThrusterPuffs();
			}

			//
			float speed = GetSpeed();
			//
			if (IsShooting())
			{
				speed = speed * Get_GlobalTuningAsFloat("SPEED_MUL_DAMPEN_WHILE_SHOOTING");
            }
			//

			float x = mInputLeftAxisFixed.x * (float)speed;
			float y = mInputLeftAxisFixed.y * (float)speed;
			//
			if (mIsEscapeSequenceGoBack)
			{
				Do_Move(0f, y);
				return;
			}
            //            
            Do_Move(x, y);
		}

		/// <summary>
		/// The shot timer's limit is set again every frame from tuning, so gaining or losing the
		/// super gun changes the fire rate at once. The ninja enables a melee summon instead of
		/// firing; the other types fire when the timer completes.
		/// </summary>
		private void HandleShooting()
		{
            if (FdGameStatus.Current().HAS_POWER_UP_GUN)
            {
				mTimerShoot.mFrameLimit = Get_GlobalTuningAsInt("FRAMES_SUPER_GUN_SHOOT_MG_LENGTH");
			}
            else
            {
				mTimerShoot.mFrameLimit = Get_GlobalTuningAsInt("FRAMES_SHOOT_MG_LENGTH");
			}
			if (IsShooting())
			{
				if (mPlayerType == TYPE_NINJA)
				{
					HandleNinjaAttack();
				}
                else
				{
					if (mTimerShoot.Update())
					{
						HandleNormalAttack(false);
					}
				}
				mWasShooting = true;
			}
            else
            {
				HandleNotShooting();
            }
		}

		/// <summary>
		/// Called both while not shooting and on every boost frame. The melee is switched off only
		/// outside a boost, and the shot timer is incremented either way.
		/// </summary>
		private void HandleNotShooting()
		{
			if (!mIsBoosting)
			{
				DisableMelee();
			}
			mTimerShoot.Increment();
			mWasShooting = false;
		}

		public void DisableMelee()
		{
			if (mPlayerType == TYPE_NINJA)
			{
				GetMelee().Disable();
			}
		}

		/// <summary>
		/// The X button faces the ship left and B faces it right, unless one-direction shooting is
		/// tuned on or the escape sequence is running.
		/// </summary>
		private void SetDirectionFromButton()
		{
			//turn off turn around spinning
			int isOneDirectionShooting = Get_GlobalTuningAsInt("IS_ONE_DIRECTION_SHOOTING");
			if (!Get_FdExtension().IsEscapeSequence() && isOneDirectionShooting == 0)
			{
				if (mInputIsShootingPressed)
				{
					Do_SetFlipX(true);
				}
                else
				{
					Do_SetFlipX(false);
				}
			}
		}

		/// <summary>
		/// Builds a bullet summon at the player's position and aims it along the facing. It applies
		/// normal or super-gun speed, lifetime and damage from tuning, adds per-character rules,
		/// and tags the bullet with the current attack id. Shield shots skip the character bullet
		/// and rules, and AliveState overrides their direction afterwards.
		/// </summary>
		private FdThingObjectBullet HandleNormalAttack(bool isShieldShot)
		{
			SetDirectionFromButton();
			//
			int noseBarrel = 0;
			float bulletX = Get_X() + noseBarrel * Get_FacingDirection();
			float bulletY = Get_Y();
			//
			string bulletName = "OBJECT_BULLET_MG";
			if (!isShieldShot)
			{
				if (mPlayerType == TYPE_SHIBA)
				{
					bulletName = "PLAYER_SHIBA_BULLET";
                }
				else if (mPlayerType == TYPE_WARRIOR)
				{
					bulletName = "PLAYER_CHAMP_BULLET";
				}
				else if (mPlayerType == TYPE_RED)
				{
					bulletName = "PLAYER_SKELETON_BULLET";
					int skeletonOffset = 0;
					int amount = 4;
					// Four shots in a row get offsets 0, +4, 0 and -4, and then the cycle repeats.
					switch (mBoneCounter)
					{
						case 0: skeletonOffset = 0; break;
						case 1: skeletonOffset = +amount; break;
						case 2: skeletonOffset = 0; break;
						case 3: skeletonOffset = -amount; break;
					}
					mBoneCounter++;
					if (mBoneCounter > 3)
					{
						mBoneCounter = 0;
					}
					bulletY += skeletonOffset;
				}
				else if (mPlayerType == TYPE_PARASITE)
				{
					bulletName = "PLAYER_PARASITE_BULLET";
				}
			}
			//
			OeThing bullet = Do_BuildSummon(bulletX, bulletY, true, null, bulletName);
			FdThingObjectBullet bullet2 = (FdThingObjectBullet)bullet;
			Do_AddParticle("MGUNFLASH")
				.AttachThing(this, PARTICLE_ID_MINIGUN, -1, true);
			bullet2.mDirectionX = Get_FacingDirection();
			bullet2.mDirectionY = 0;
			//
			int framesBulletDespawn = 0;
			float speed = 0f;
			int damage = 0;
			//
			if (FdGameStatus.Current().HAS_POWER_UP_GUN)
			{
				framesBulletDespawn = Get_GlobalTuningAsInt("GUN_SUPER_GUN_MG_FRAMES_BULLET_DESPAWN");
				speed = Get_GlobalTuningAsFloat("GUN_SUPER_GUN_MG_SPEED");
				damage = Get_GlobalTuningAsInt("GUN_SUPER_GUN_MG_DAMAGE");
				((FdThingObjectBullet)bullet).mIsSuperBullet = true;
				bullet2.Do_SetImage(IMAGE_AS_IS, PHASE_SUPER_SHOT);
				switch (mPlayerType)
				{
					case TYPE_PARASITE: Do_PlaySound("playerParasiteShotB"); break;
					case TYPE_RED: Do_PlaySound("playerSkeletonBoneSuper"); break;
					case TYPE_WARRIOR: Do_PlaySound("playerChampShotB"); break;
					case TYPE_NINJA: Do_PlaySound("playerShotSuper"); break;
					case TYPE_SHIBA: Do_PlaySound("playerShibaShotB"); break;
					default: Do_PlaySound("playerShotSuper"); break;
				}
			}
			else
			{
				framesBulletDespawn = Get_GlobalTuningAsInt("GUN_MG_FRAMES_BULLET_DESPAWN");
				speed = Get_GlobalTuningAsFloat("GUN_MG_SPEED");
				damage = Get_GlobalTuningAsInt("GUN_MG_DAMAGE");
				switch (mPlayerType)
				{
					case TYPE_PARASITE: Do_PlaySound("playerParasiteShotA"); break;
					case TYPE_RED: Do_PlaySound("playerSkeletonBoneNormal"); break;
					case TYPE_WARRIOR: Do_PlaySound("playerChampShotA"); break;
					case TYPE_NINJA: Do_PlaySound("playerShotA"); break;
					case TYPE_SHIBA: Do_PlaySound("playerShibaShotA"); break;
					default: Do_PlaySound("playerShotA"); break;
				}
			}
			//
			bullet2.mPlayerBulletDespawnMax = framesBulletDespawn;
			bullet2.mSpeed = speed;
			bullet2.SetType(BODY_TYPE_PLAYER);//set body type
			if (!isShieldShot)
			{
				//unique rules
				if (mPlayerType == TYPE_WARRIOR)
				{
					float decel = 0f;
					if (FdGameStatus.Current().HAS_POWER_UP_GUN)
					{
						decel = Get_GlobalTuningAsFloat("GUN_SUPER_GUN_DECEL");
					}
					else
					{
						decel = Get_GlobalTuningAsFloat("GUN_DECEL");
					}

					// The warrior shot starts at speed 0 and takes the tuned shot speed as its
					// starting acceleration, with deceleration from tuning. Its explosion callback
					// runs when it dies.
					bullet2.mSpeed = 0;
					bullet2.mIsChampionBullet = true;
					bullet2.mIsDecel = true;
					bullet2.mAccel = decel;
					bullet2.mCurrentAccel = speed;
					bullet2.mCallbackOnDeath = bullet2.CallbackExplosionChamp;
				}
				else if (mPlayerType == TYPE_RED)
				{
					bullet2.mIsReflecting = true;
					bullet2.mMaxReflects = 2;
					bullet.Get_Body().mCannotBePushed = false;
				}
				else if (mPlayerType == TYPE_PARASITE)
				{
					bullet2.mIsAttackingClosestEnemy = true;
                }
			}
			//
			bullet.Get_Body().mIntTag = Get_AttackId();
			bullet.Get_Body().mDamage = damage;
			//
			Do_AddSummon(bullet);
			return bullet2;
		}

		private void HandleNinjaAttack()
		{
			SetDirectionFromButton();
			GetMelee().Enable();
		}

		/// <summary>
		/// Reuses the existing melee summon by name and builds one at the player only when none
		/// exists, so Enable and Disable act on one instance.
		/// </summary>
		private FdThingPlayerNinjaMelee GetMelee()
		{
			string meleeName = "PLAYER_NINJA_MELEE";
			OeThing melee = Get_SummonByName(meleeName);
			if (melee == null)
			{
				melee = Do_BuildSummon(Get_X(), Get_Y(), true, null, meleeName);
				Do_AddSummon(melee);
			}
			return (FdThingPlayerNinjaMelee)melee;
		}

		/// <summary>
		/// Each type spawns its exhaust when mTimerAddThrusterPuff completes. thrusterX works out
		/// to X minus the facing direction: with facing direction 1 at X 100, it gives 99. The
		/// parasite puff sits 3 px ahead instead, and TYPE_RED spawns only on every second tick
		/// through mTimerDoubler.
		/// </summary>
		private void HandleThrusterPuffs()
		{
			if (mPlayerType == TYPE_PARASITE)
			{
				float xOff, yOff;
				if (mTimerAddThrusterPuff.Update())
				{
					xOff = 3;
					yOff = 0;
					Do_AddParticle("PLAYERPARASITETHRUSTERPUFF", 
						Get_X() + xOff * Get_FacingDirection(), Get_Y() + yOff);
                }
            }
			else if (mPlayerType == TYPE_RED)
			{
				float xOff, yOff, bonePos;
				if (mTimerAddThrusterPuff.Update())
				{
					// Alternates: a true flag spawns the trail and clears itself, while a false
					// flag only sets itself.
					if (mTimerDoubler)
					{
						xOff = 0;
						yOff = 0;
						bonePos = Get_X() + (-Get_FacingDirection() * 2) + Get_FacingDirection();
						Do_AddParticle("PLAYERSKELETONTRAIL", 
							bonePos + xOff, Get_Y() + yOff).mFlipX = Is_FlipX();
						 mTimerDoubler = !mTimerDoubler; 
					}
					else
					{
						 mTimerDoubler = true; 
					}
				}
			}
			else if (mPlayerType == TYPE_WARRIOR)
			{
				float xOff, yOff, thrusterX;
				if (mTimerAddThrusterPuff.Update())
				{
					xOff = 0;
					yOff = 0;
					thrusterX = Get_X() + (-Get_FacingDirection() * 2) + Get_FacingDirection();
					Do_AddParticle("PLAYERCHAMPTHRUSTERPUFF", 
						thrusterX + xOff, Get_Y() + yOff);
                }
            }
            else if (mPlayerType == TYPE_NINJA)
            {
				float xOff, yOff, thrusterX;
                if (mTimerAddThrusterPuff.Update())
                {
					xOff = 2;
					yOff = 2;
					thrusterX = Get_X() + (-Get_FacingDirection() * 2) + Get_FacingDirection();
					Do_AddParticle("THRUSTERPUFF", 
						thrusterX + xOff, Get_Y() + yOff);
					Do_AddParticle("THRUSTERPUFF", 
						thrusterX - xOff, Get_Y() + yOff);
                }
            }
			else if (mPlayerType == TYPE_SHIBA)
			{
				float xOff, yOff, thrusterX;
				if (mTimerAddThrusterPuff.Update())
				{
					xOff = 2;
					yOff = 2;
					thrusterX = Get_X() + (-Get_FacingDirection() * 2) + Get_FacingDirection();
					Do_AddParticle("THRUSTERPUFF", 
						thrusterX + xOff, Get_Y() + yOff);
					Do_AddParticle("THRUSTERPUFF", 
						thrusterX - xOff, Get_Y() + yOff);
				}
			}
			else
            {
                if (mTimerAddThrusterPuff.Update())
                {
					float xOff = 2;
					float yOff = 2;
					float thrusterX = Get_X() + (-Get_FacingDirection() * 2) + Get_FacingDirection();
					Do_AddParticle("THRUSTERPUFF", 
						thrusterX + xOff, Get_Y() + yOff);
					Do_AddParticle("THRUSTERPUFF", 
						thrusterX - xOff, Get_Y() + yOff);
				}
			}
		}

		private void HandlePowerAura()
		{
			if (mTimerAddAuraSpark.Update())
			{
				if (FdGameStatus.Current().HAS_POWER_UP_SHIELD)
				{
					Do_AddParticle("PLAYERAURASHIELD", Get_X(), Get_Y());
				}
				if (FdGameStatus.Current().HAS_POWER_UP_GUN)
				{
					Do_AddParticle("PLAYERAURASUPERGUN", Get_X(), Get_Y());
				}
				if (FdGameStatus.Current().HAS_POWER_UP_BOOST)
				{
					Do_AddParticle("PLAYERAURABOOSTERS", Get_X(), Get_Y());
				}
			}
		}

		/// <summary>
		/// While the boost power is held, the super-boost tuning replaces the normal limit.
		/// </summary>
		private int GetCurrentBoostLimit()
		{
			int limit = Get_GlobalTuningAsInt("BOOST_LIMIT");
			if (FdGameStatus.Current().HAS_POWER_UP_BOOST)
			{
				limit = Get_GlobalTuningAsInt("SUPER_BOOST_LIMIT");
			}
			return limit;
		}

		private bool IsBoostingDisabled()
		{
			int limit = GetCurrentBoostLimit();
			if (mBoostCounter >= limit)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A boost starts only when not already boosting, under the limit, not going back, with the
		/// stick moved and the button held. Starting one arms the extra body, grants tuned
		/// invincibility, freezes the direction and restarts both timers. Each boost frame moves
		/// along that direction. Afterwards the used count recharges to 0 when mTimerBoostDisable
		/// completes, and every new boost restarts that wait.
		/// </summary>
		private void HandleBoosting()
		{
			if (!mIsBoosting)
			{
				if (!IsBoostingDisabled() && !mIsEscapeSequenceGoBack &&
					(mInputLeftAxisFixed.x != 0 || mInputLeftAxisFixed.y != 0))
				{
					if (mInputIsBoostPressed)
					{
						mTimerBoostShowBubbles.Reset();
						mShowBoostBubbles = true;
						Get_ExtraBody(0).mIntTag = Get_AttackId();
						// The first six boosts play sounds in the order A, B, C, C, B, A; counts
						// of 6 or more play none.
						if (mBoostCounter == 0)
						{
							Do_PlaySound("playerBoostA");
						}
						else if (mBoostCounter == 1)
						{
							Do_PlaySound("playerBoostB");
						}
						else if (mBoostCounter == 2)
						{
							Do_PlaySound("playerBoostC");
						}
						else if (mBoostCounter == 3)
						{
							Do_PlaySound("playerBoostC");
						}
						else if (mBoostCounter == 4)
						{
							Do_PlaySound("playerBoostB");
						}
						else if (mBoostCounter == 5)
						{
							Do_PlaySound("playerBoostA");
						}
						mBoostCounter++;
						mIsBoosting = true;
						int durationInvinc = Get_GlobalTuningAsInt("FRAMES_BOOST_INVINCIBLE_LENGTH");
						GoInvincible(durationInvinc);
						mInputLeftAxisFixed.NormalizeTo(mInputNormalizedBoost);
						mTimerBoostDisable.Reset();
						mTimerBoost.Reset();
						if (FdGameStatus.Current().HAS_POWER_UP_SHIELD)
						{
							// With the shield held, the extra body's damage comes from a separate
							// tuning.
							Get_ExtraBody(0).mDamage = Get_GlobalTuningAsInt("BODY_DAMAGE_WITH_SHIELD");
						}
						else
						{
							Get_ExtraBody(0).mDamage = Get_GlobalTuningAsInt("BODY_DAMAGE");
						}
					}
				}
			}
			if (mIsBoosting)
			{
				if (mTimerBoost.Update())
				{
					mIsBoosting = false;
				}
				else
				{
					HandleNotShooting();
					//
					if (Is_LevelFrameCountModulo(2, 0))
					{
						Do_AddParticle("SMOKE_PUFF");
					}
					float speed = GetSpeed();
					float maxBoosSpeed = Get_GlobalTuningAsFloat("MAX_BOOST_SPEED");
					// Boost speed is the normal speed plus MAX_BOOST_SPEED scaled by the boost
					// timer's inverse percentage, both along the frozen direction.
					float x = speed * mInputNormalizedBoost.x + 
							mInputNormalizedBoost.x * mTimerBoost.GetInversePercentage() * maxBoosSpeed;
					float y = speed * mInputNormalizedBoost.y + 
							mInputNormalizedBoost.y * mTimerBoost.GetInversePercentage() * maxBoosSpeed;
					Do_Move(x, y);
				}
                //force teleport extraBodies to me!
				int isBodyDamaging = Get_GlobalTuningAsInt("IS_BODY_DAMAGING");
				// With body damage tuned on, the extra bodies are snapped to the player on every
				// boost frame, including the last, so the damaging body moves with the ship.
				if (isBodyDamaging == 1)
				{
					Do_ExtraBodiesForceToMyPosition(0, 0, true);
					Do_ExtraBodiesUpdate();
				}
			}
			else if (mBoostCounter > 0)
			{
				// The charging sound plays while the recharge timer is still on its first frame.
				if (mTimerBoostDisable.mCurrentFrame == 0)
				{
					Do_PlaySound("playerBoostCharging");
				}
				
				if (mTimerBoostDisable.Update())
				{
					Do_AddParticle("BOOSTREADY")
						.AttachThing(this, PARTICLE_ID_BOOST, 0, true);
					Do_Vibrate(0, 10, 0.3f, 0.3f);
					mBoostCounter = 0;
					Do_PlaySound("playerBoostReady");
				}
			}
		}

		/// <summary>
		/// Per-room reset that clears the boss flag that blocks damage, the hit flag, invincibility
		/// and all boost state, so each room starts with a full set of boosts.
		/// </summary>
		public void OnRoomChange()
		{
			mHasKilledBoss = false;
			mWasHitDuringRoom = false;
			ResetInvincibility();
			mShowBoostBubbles = false;
			mTimerBoostShowBubbles.Reset();
			mIsBoosting = false;
			mBoostCounter = 0;
			mTimerBoostDisable.Reset();
		}

		/// <summary>
		/// These getters read tuning on every call, so a reload changes their values at once.
		/// </summary>
		public int GetMaxHealth()
		{
			return Get_GlobalTuningAsInt("MAX_HEALTH");
		}

		public int GetTurningTime()
		{
			return Get_GlobalTuningAsInt("FRAMES_TURNING_TIME");
		}

		public float GetSpeed()
		{
			return Get_GlobalTuningAsFloat("SPEED");
		}
		//========================================================================================//
		#endregion
		//========================================================================================//
	}
}
