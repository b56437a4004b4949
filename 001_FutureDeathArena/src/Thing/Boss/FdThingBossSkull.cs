/*
 * Runs a boss fight. Each frame, after its intro, death and credits checks, the boss either slides
 * its body to one of four vertical slots or runs one step of its current attack. Do_JustStarted
 * resets all attack state, builds a padded arena rectangle in mBounds and loads every frame timer
 * from tuning values. Do_Action then dispatches on mMove, and each attack advances mStep through
 * startup, attack and cooldown before it sets mMove back to MOVE_CHOOSE. MoveChoose picks the next
 * slot and attack and raises mIsBodyMoving. Once MoveBody reaches that slot it calls SetupShields
 * to send wall broadcasts, and only then does the chosen attack begin.
 */
using Microsoft.Xna.Framework;
using AlreNo;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Object;
namespace FutureDeathArena.Thing.Boss
{
	internal class FdThingBossSkull:FdThing
	{
		/// <summary>
		/// Wired as the kit's death callback in the constructor. It despawns trackers, beam eyes,
		/// default enemy bullets and stationary eye bullets, each with its own effect. ClearAll
		/// then sends broadcast type 5 to all 24 wall slots, and the break effects play before the
		/// core is summoned.
		/// </summary>
		public void Callback(object o)
		{
			this.Do_DestroySummonsByName("BOSS_SKULL_TRACKER", "GENMEDEXPLOSIONSMOKE");
			this.Do_DestroySummonsByName("BOSS_SKULL_EYE", "GENMEDEXPLOSIONSMOKE");
			this.Do_DestroySummonsByName(FdThing.STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK");
			this.Do_DestroyThingsByName("OBJECT_BULLET_BOSS_SKULL_EYE", "BULLETBOSSSKULLSTATIONARYDESPAWN");
			this.ClearAll();
			this.Do_PlaySound("genShatter");
			this.Do_AddParticle("ENEMYWALKERRETALIATORSHIELDBREAK");
			this.Do_SummonCore();
		}
		/// <summary>
		/// MOVE_CHOOSE is -1 and so is never one of mMoveGetter's entries. ROPE to CIRCLE (0 to 5)
		/// match the order in which the constructor adds the moves, and MoveChoose assigns
		/// GetMove's result straight to mMove for the switch in Do_Action.
		/// </summary>
		public const int MOVE_CHOOSE = -1;
		public const int MOVE_ROPE = 0;
		public const int MOVE_SPIT = 1;
		public const int MOVE_SUCK = 2;
		public const int MOVE_BEAM = 3;
		public const int MOVE_TRACK = 4;
		public const int MOVE_CIRCLE = 5;
		/// <summary>
		/// mStep is the phase inside the current move (0 startup, 1 attack, 2 cooldown for every
		/// move). MoveChoose sets it back to 0 whenever it picks a new move.
		/// </summary>
		public int mMove;
		public int mStep;
		public OeMoveGetter mMoveGetter;
		/// <summary>
		/// While this is true, Do_Action runs MoveBody instead of the move switch. MoveChoose sets
		/// it and MoveBody clears it on arrival.
		/// </summary>
		public bool mIsBodyMoving;
		/// <summary>
		/// Slot index from 0 to 3. MoveBody turns it into a target Y, and the shield methods turn
		/// it into a base wall slot of position * 3. It starts at 1.
		/// </summary>
		public int mBodyMovementPosition;
		/// <summary>
		/// Number of full turns mMoveRopeDegree has made, recomputed on every rope attack frame.
		/// The rope attack ends once it reaches MOVE_ROPE_MAX_ROPE_COUNT.
		/// </summary>
		public int mMoveRopeCount;
		public float mMoveRopeDegree;
		public float mMoveSpitDegree;
		/// <summary>
		/// Number of full turns of mMoveSpitDegree. Firing stops once it reaches
		/// MOVE_SPIT_ROTATIONS_LIMIT.
		/// </summary>
		public int mMoveSpitRotations;
		/// <summary>
		/// Sign (+1 or -1) of the spit sweep, taken at the end of startup as the side opposite the
		/// player.
		/// </summary>
		public int mMoveSpitDirection;
		/// <summary>
		/// Flips on every beam spawn so that the left and right eyes alternate.
		/// mMoveBeamDirectionOdd flips only on right-eye spawns and gives the sign of that eye's
		/// angle offset.
		/// </summary>
		public int mMoveBeamDirection;
		public int mMoveBeamDirectionOdd;
		/// <summary>
		/// Index of the next suck bullet along the mBounds perimeter. It is reset to 0 when the
		/// suck attack ends.
		/// </summary>
		public int mMoveSuckPositionCounter;
		/// <summary>
		/// Offsets from the boss position, filled in by Do_JustStarted: eyes at (-24, -5) and (24,
		/// -5), head gem at (1, -20), throat at (0, 10).
		/// </summary>
		public OeVector2 mLeftEye;
		public OeVector2 mRightEye;
		public OeVector2 mHeadGem;
		public OeVector2 mThroat;
		/// <summary>
		/// The room rectangle inset by 16 px on the left and right and 32 px on the top and bottom.
		/// It sets the body slot heights, the wall Y positions and the perimeter along which suck
		/// bullets spawn.
		/// </summary>
		public OeRectangle mBounds;
		public OeFrameTimer mTimerMoveChoose;
		/// <summary>
		/// Every move has the same three step values and one timer per step.
		/// </summary>
		public const int ROPE_STEP_STARTUP = 0;
		public const int ROPE_STEP_ATTACK = 1;
		public const int ROPE_STEP_COOLDOWN = 2;
		public OeFrameTimer mTimerMoveRopeStartup;
		public OeFrameTimer mTimerMoveRopeAttack;
		public OeFrameTimer mTimerMoveRopeCooldown;
		public const int SPIT_STEP_STARTUP = 0;
		public const int SPIT_STEP_ATTACK = 1;
		public const int SPIT_STEP_COOLDOWN = 2;
		public OeFrameTimer mTimerMoveSpitStartup;
		public OeFrameTimer mTimerMoveSpitAttack;
		public OeFrameTimer mTimerMoveSpitCooldown;
		public const int SUCK_STEP_STARTUP = 0;
		public const int SUCK_STEP_ATTACK = 1;
		public const int SUCK_STEP_COOLDOWN = 2;
		public OeFrameTimer mTimerMoveSuckStartup;
		public OeFrameTimer mTimerMoveSuckAttack;
		public OeFrameTimer mTimerMoveSuckCooldown;
		public const int BEAM_STEP_STARTUP = 0;
		public const int BEAM_STEP_ATTACK = 1;
		public const int BEAM_STEP_COOLDOWN = 2;
		public OeFrameTimer mTimerMoveBeamStartup;
		public OeFrameTimer mTimerMoveBeamAttack;
		public OeFrameTimer mTimerMoveBeamCooldown;
		public const int TRACK_STEP_STARTUP = 0;
		public const int TRACK_STEP_ATTACK = 1;
		public const int TRACK_STEP_COOLDOWN = 2;
		public OeFrameTimer mTimerMoveTrackStartup;
		public OeFrameTimer mTimerMoveTrackAttack;
		public OeFrameTimer mTimerMoveTrackCooldown;
		public const int CIRCLE_STEP_STARTUP = 0;
		public const int CIRCLE_STEP_ATTACK = 1;
		public const int CIRCLE_STEP_COOLDOWN = 2;
		public OeFrameTimer mTimerMoveCircleStartup;
		public OeFrameTimer mTimerMoveCircleAttack;
		public OeFrameTimer mTimerMoveCircleCooldown;
		/// <summary>
		/// Only allocates the move list, extra body, kit settings, timers and offset vectors. The
		/// timer lengths and vector values are set in Do_JustStarted.
		/// </summary>
		public FdThingBossSkull()
		{
			// The moves are added in the same order as the MOVE_ ids 0 to 5.
			this.mMoveGetter = new OeMoveGetter("Skull", 4);
			this.mMoveGetter.AddMove("Rope");
			this.mMoveGetter.AddMove("Spit");
			this.mMoveGetter.AddMove("Suck");
			this.mMoveGetter.AddMove("Beam");
			this.mMoveGetter.AddMove("Track");
			this.mMoveGetter.AddMove("Circle");
			this.mBounds = new OeRectangle();
			// A 368 by 24 extra body. Its type 70 is the same type that MoveSuck gives to its
			// bullets.
			OeBody body = this.Do_ExtraBodyAdd(368, 24);
			body.mType = 70;
			body.mIgnoreBakedCollision = true;
			body.mIgnoreBullets = true;
			this.Do_InitKit();
			this.Get_Kit().mPermEnemyType = 3;
			this.Get_Kit().mPermIsIgnoringGravity = true;
			// On death the kit calls Callback, which clears summons and walls and summons the
			// core.
			this.Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(this.Callback);
			this.Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
			this.Get_Kit().mPermDeathBoxPercentage.y = 1f;
			this.mTimerMoveChoose = new OeFrameTimer();
			this.mTimerMoveRopeStartup = new OeFrameTimer();
			this.mTimerMoveRopeAttack = new OeFrameTimer();
			this.mTimerMoveRopeCooldown = new OeFrameTimer();
			this.mTimerMoveSpitStartup = new OeFrameTimer();
			this.mTimerMoveSpitAttack = new OeFrameTimer();
			this.mTimerMoveSpitCooldown = new OeFrameTimer();
			this.mTimerMoveSuckStartup = new OeFrameTimer();
			this.mTimerMoveSuckAttack = new OeFrameTimer();
			this.mTimerMoveSuckCooldown = new OeFrameTimer();
			this.mTimerMoveBeamStartup = new OeFrameTimer();
			this.mTimerMoveBeamAttack = new OeFrameTimer();
			this.mTimerMoveBeamCooldown = new OeFrameTimer();
			this.mTimerMoveTrackStartup = new OeFrameTimer();
			this.mTimerMoveTrackAttack = new OeFrameTimer();
			this.mTimerMoveTrackCooldown = new OeFrameTimer();
			this.mTimerMoveCircleStartup = new OeFrameTimer();
			this.mTimerMoveCircleAttack = new OeFrameTimer();
			this.mTimerMoveCircleCooldown = new OeFrameTimer();
			this.mLeftEye = new OeVector2();
			this.mRightEye = new OeVector2();
			this.mHeadGem = new OeVector2();
			this.mThroat = new OeVector2();
		}
		/// <summary>
		/// Passes int.MinValue as the image for layers 0, 8 and 9, then sets up the intro. Outside
		/// the credits sequence it also force-moves the body by (8, 0).
		/// </summary>
		public override void Do_JustReset()
		{
			base.Do_JustReset();
			this.Do_SetImage(0, -2147483648);
			this.Do_SetImage(8, -2147483648);
			this.Do_SetImage(9, -2147483648);
			this.Get_Kit().SetupIntro();
			if (this.Is_CreditsSequence())
			{
				return;
			}
			base.Get_Body().ForceMove(8f, 0f);
		}
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			// Seeds the boss random source before any of the seeded draws made by
			// FindNewBodyPosition, the shield methods or GetMove.
			this.Do_SetBossSeed();
			this.mMove = MOVE_CHOOSE;
			this.mStep = 0;
			this.mMoveGetter.Reset();
			this.mIsBodyMoving = false;
			// Because the first slot is 1, FindNewBodyPosition's first pick can never be 1.
			this.mBodyMovementPosition = 1;
			this.mMoveRopeCount = 0;
			this.mMoveRopeDegree = 0f;
			this.mMoveSpitDegree = 0f;
			this.mMoveSpitRotations = 0;
			this.mMoveSpitDirection = 0;
			this.mMoveBeamDirection = 1;
			this.mMoveBeamDirectionOdd = 1;
			this.mMoveSuckPositionCounter = 0;
			int eyeOffsetX = 24;
			int eyeOffsetY = -5;
			this.mLeftEye.Reset();
			this.mLeftEye.x = -eyeOffsetX;
			this.mLeftEye.y = eyeOffsetY;
			this.mRightEye.Reset();
			this.mRightEye.x = eyeOffsetX;
			this.mRightEye.y = eyeOffsetY;
			this.mHeadGem.Reset();
			this.mHeadGem.x = 1f;
			this.mHeadGem.y = -20f;
			this.mThroat.Reset();
			this.mThroat.x = 0f;
			this.mThroat.y = 10f;
			this.mBounds.Reset();
			// Example: a room from (0, 0) to (480, 270) gives x 16, y 32, width 480 - 16 - 16 =
			// 448 and height 270 - 32 - 32 = 206.
			OeRectangle room = this.Get_RoomRectangle();
			this.mBounds.x = room.GetLeft() + 16;
			this.mBounds.y = room.GetTop() + 32;
			this.mBounds.width = room.GetRight() - 16 - this.mBounds.x;
			this.mBounds.height = room.GetBottom() - 32 - this.mBounds.y;
			// Each timer is loaded with its frame count from the matching tuning key, so changing
			// a phase's length needs only a tuning change.
			this.Do_ResetFrameTimer(this.mTimerMoveChoose, this.Get_TuningAsInt("MOVE_CHOOSE_FRAMES_MOVE"));
			this.Do_ResetFrameTimer(this.mTimerMoveRopeStartup, this.Get_TuningAsInt("MOVE_ROPE_FRAMES_STARTUP"));
			this.Do_ResetFrameTimer(this.mTimerMoveRopeAttack, this.Get_TuningAsInt("MOVE_ROPE_FRAMES_ATTACK"));
			this.Do_ResetFrameTimer(this.mTimerMoveRopeCooldown, this.Get_TuningAsInt("MOVE_ROPE_FRAMES_COOLDOWN"));
			this.Do_ResetFrameTimer(this.mTimerMoveSpitStartup, this.Get_TuningAsInt("MOVE_SPIT_FRAMES_STARTUP"));
			this.Do_ResetFrameTimer(this.mTimerMoveSpitAttack, this.Get_TuningAsInt("MOVE_SPIT_FRAMES_ATTACK"));
			this.Do_ResetFrameTimer(this.mTimerMoveSpitCooldown, this.Get_TuningAsInt("MOVE_SPIT_FRAMES_COOLDOWN"));
			this.Do_ResetFrameTimer(this.mTimerMoveSuckStartup, this.Get_TuningAsInt("MOVE_SUCK_FRAMES_STARTUP"));
			this.Do_ResetFrameTimer(this.mTimerMoveSuckAttack, this.Get_TuningAsInt("MOVE_SUCK_FRAMES_ATTACK"));
			this.Do_ResetFrameTimer(this.mTimerMoveSuckCooldown, this.Get_TuningAsInt("MOVE_SUCK_FRAMES_COOLDOWN"));
			this.Do_ResetFrameTimer(this.mTimerMoveBeamStartup, this.Get_TuningAsInt("MOVE_BEAM_FRAMES_STARTUP"));
			this.Do_ResetFrameTimer(this.mTimerMoveBeamAttack, this.Get_TuningAsInt("MOVE_BEAM_FRAMES_ATTACK"));
			this.Do_ResetFrameTimer(this.mTimerMoveBeamCooldown, this.Get_TuningAsInt("MOVE_BEAM_FRAMES_COOLDOWN"));
			this.Do_ResetFrameTimer(this.mTimerMoveTrackStartup, this.Get_TuningAsInt("MOVE_TRACK_FRAMES_STARTUP"));
			this.Do_ResetFrameTimer(this.mTimerMoveTrackAttack, this.Get_TuningAsInt("MOVE_TRACK_FRAMES_ATTACK"));
			this.Do_ResetFrameTimer(this.mTimerMoveTrackCooldown, this.Get_TuningAsInt("MOVE_TRACK_FRAMES_COOLDOWN"));
			this.Do_ResetFrameTimer(this.mTimerMoveCircleStartup, this.Get_TuningAsInt("MOVE_CIRCLE_FRAMES_STARTUP"));
			this.Do_ResetFrameTimer(this.mTimerMoveCircleAttack, this.Get_TuningAsInt("MOVE_CIRCLE_FRAMES_ATTACK"));
			this.Do_ResetFrameTimer(this.mTimerMoveCircleCooldown, this.Get_TuningAsInt("MOVE_CIRCLE_FRAMES_COOLDOWN"));
			base.Get_Body().mIgnoreBakedCollision = true;
			this.Do_PlayBossMusic("miscThemeBossBase");
			this.Do_SetAsEnemy();
			this.Do_SetAsUsingBulletCollisionEngine();
		}
		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);
			this.Get_Kit().DrawBossBar(spriteBatch, "");
		}
		/// <summary>
		/// Order matters here. While IntroLoop returns true nothing else runs. During DeathLoop
		/// layers 8 and 9 get int.MinValue. In the credits sequence the images are fixed at 0. In
		/// each of these cases Do_UpdateKit is skipped for that frame.
		/// </summary>
		public override void Do_Action()
		{
			base.Do_Action();
			if (this.Get_Kit().IntroLoop())
			{
				return;
			}
			if (this.Get_Kit().DeathLoop())
			{
				this.Do_SetImage(8, -2147483648);
				this.Do_SetImage(9, -2147483648);
				return;
			}
			if (this.Is_CreditsSequence())
			{
				this.Do_SetImage(0, 0);
				this.Do_SetImage(8, 0);
				this.Do_SetImage(9, 0);
				return;
			}
			// mMoveGetter.Update runs every active frame, including frames spent moving the body.
			this.mMoveGetter.Update();
			// While the body travels, the move switch is skipped entirely, so the chosen move's
			// startup timer does not advance until MoveBody clears the flag.
			if (this.mIsBodyMoving)
			{
				this.MoveBody();
			}
			else
			{
				switch (this.mMove)
				{
				case MOVE_CHOOSE:
					this.MoveChoose();
					break;
				case MOVE_ROPE:
					this.MoveRope();
					break;
				case MOVE_SPIT:
					this.MoveSpit();
					break;
				case MOVE_SUCK:
					this.MoveSuck();
					break;
				case MOVE_BEAM:
					this.MoveBeam();
					break;
				case MOVE_TRACK:
					this.MoveTrack();
					break;
				case MOVE_CIRCLE:
					this.MoveCircle();
					break;
				}
			}
			this.Do_UpdateKit();
		}
		/// <summary>
		/// Direction -1 puts the wall 40 px left of the boss and 1 puts it 40 px right. The Y is
		/// mBounds top + 8 + slot * 16. Example: with a top of 32, slot 3 gives 32 + 8 + 48 = 88.
		/// </summary>
		public void SetWall(int direction, int positionY, int type)
		{
			int wallX = (int)base.Get_X() + direction * 40;
			int wallY = this.mBounds.GetTop() + 8 + positionY * 16;
			this.Do_SendBroadcast(type, wallX, wallY);
		}
		/// <summary>
		/// Sends broadcast type 5 to slots 0 to 11 on both sides.
		/// </summary>
		public void ClearAll()
		{
			for (int i = 0; i < 12; i++)
			{
				this.SetWall(-1, i, 5);
				this.SetWall(1, i, 5);
			}
		}
		/// <summary>
		/// Sends type 4 on the player's side, or the far side when isOpposite is true, centred on
		/// slot position * 3 + 1. Example: position 2 with size 2 gives base 6 and slots 7 and 7
		/// for i = 0, then 6 and 8 for i = 1. The centre slot is sent twice.
		/// </summary>
		public void ShieldMe(int size, bool isOpposite)
		{
			int side = this.Get_Player().Is_OnRightSideOfScreen() ? 1 : -1;
			if (isOpposite)
			{
				side = -side;
			}
			int baseSlot = this.mBodyMovementPosition * 3;
			for (int i = 0; i < size; i++)
			{
				this.SetWall(side, baseSlot + 1 - i, 4);
				this.SetWall(side, baseSlot + 1 + i, 4);
			}
		}
		/// <summary>
		/// Each wall gets its own independent slot from 0 to 11, so repeats can leave fewer
		/// distinct slots than the amount requested.
		/// </summary>
		public void ShieldRandom(int amountLeft, int amountRight)
		{
			for (int i = 0; i < amountLeft; i++)
			{
				this.SetWall(-1, this.Get_SeededRandom().NextInt(12), 4);
			}
			for (int i = 0; i < amountRight; i++)
			{
				this.SetWall(1, this.Get_SeededRandom().NextInt(12), 4);
			}
		}
		/// <summary>
		/// Sends type 5 to every slot first, then type 4 walls, then type 5 again to one slot near
		/// the boss. Because MoveChoose already set mMove before the body moved, the rope and spit
		/// check below sees the upcoming attack.
		/// </summary>
		public void SetupShields()
		{
			this.ClearAll();
			float healthPercentage = this.Get_Kit().GetHealthPercentage();
			int shieldSize;
			int randomAmount;
			// Breakpoints are tested from intensity 4 down, and the first one the health is at or
			// below wins. Example: with breakpoints 0.25, 0.5 and 0.75, a health of 0.4 fails 0.25
			// and passes 0.5, so intensity 3 is used. Above every breakpoint, intensity 1 is used.
			if (healthPercentage <= this.Get_TuningAsFloat("DEFENSE_SHIELD_INTENSITY_4_BREAKPOINT"))
			{
				shieldSize = this.Get_TuningAsInt("DEFENSE_SHIELD_ME_INTENSITY_4");
				randomAmount = this.Get_TuningAsInt("DEFENSE_SHIELD_RANDOM_INTENSITY_4");
			}
			else
			{
				if (healthPercentage <= this.Get_TuningAsFloat("DEFENSE_SHIELD_INTENSITY_3_BREAKPOINT"))
				{
					shieldSize = this.Get_TuningAsInt("DEFENSE_SHIELD_ME_INTENSITY_3");
					randomAmount = this.Get_TuningAsInt("DEFENSE_SHIELD_RANDOM_INTENSITY_3");
				}
				else
				{
					if (healthPercentage <= this.Get_TuningAsFloat("DEFENSE_SHIELD_INTENSITY_2_BREAKPOINT"))
					{
						shieldSize = this.Get_TuningAsInt("DEFENSE_SHIELD_ME_INTENSITY_2");
						randomAmount = this.Get_TuningAsInt("DEFENSE_SHIELD_RANDOM_INTENSITY_2");
					}
					else
					{
						shieldSize = this.Get_TuningAsInt("DEFENSE_SHIELD_ME_INTENSITY_1");
						randomAmount = this.Get_TuningAsInt("DEFENSE_SHIELD_RANDOM_INTENSITY_1");
					}
				}
			}
			this.ShieldMe(shieldSize, false);
			// The same random amount is used on both sides.
			this.ShieldRandom(randomAmount, randomAmount);
			int playerSide = this.Get_Player().Is_OnRightSideOfScreen() ? 1 : -1;
			int baseSlot = this.mBodyMovementPosition * 3;
			// Picks one of the three slots belonging to the current body position, on the side
			// away from the player.
			this.SetWall(-playerSide, baseSlot + this.Get_SeededRandom().NextInt(3), 5);
			if (this.mMove == MOVE_ROPE || this.mMove == MOVE_SPIT)
			{
				this.SetWall(playerSide, baseSlot + this.Get_SeededRandom().NextInt(3), 5);
			}
		}
		/// <summary>
		/// Slot targets sit 24, 72, 120 and 168 px below the top of mBounds for positions 0 to 3.
		/// Spit ignores the slot and uses the vertical centre of mBounds.
		/// </summary>
		public void MoveBody()
		{
			this.Do_SetImage(0, 0);
			this.Do_SetImage(8, 0);
			this.Do_SetImage(9, 0);
			float targetY = this.mBounds.GetTop() + 24 + this.mBodyMovementPosition * 48;
			if (this.mMove == MOVE_SPIT)
			{
				targetY = this.mBounds.GetCenterY();
			}
			// The arrival frame sets up the shields, despawns leftover default bullets and clears
			// the flag, so the attack starts on the next frame.
			if (this.Do_MoveSomewhere(base.Get_X(), targetY, this.Get_TuningAsFloat("MOVEMENT_SPEED")))
			{
				this.SetupShields();
				this.Do_DestroySummonsByName(FdThing.STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK");
				this.mIsBodyMoving = false;
			}
		}
		/// <summary>
		/// Startup and cooldown only wait on their timers. The startup's completing frame returns
		/// at once, so the attack begins on the next frame.
		/// </summary>
		public void MoveCircle()
		{
			if (this.mStep == CIRCLE_STEP_STARTUP)
			{
				this.Do_SetImage(0, 0);
				this.Do_SetImage(8, 0);
				this.Do_SetImage(9, 85);
				if (this.mTimerMoveCircleStartup.Update())
				{
					this.mStep = CIRCLE_STEP_ATTACK;
					return;
				}
			}
			else
			{
				if (this.mStep == CIRCLE_STEP_ATTACK)
				{
					this.Do_SetImage(0, 0);
					this.Do_SetImage(8, 0);
					this.Do_SetImage(9, 86);
					int attackFrame = this.mTimerMoveCircleAttack.mCurrentFrame;
					// Integer division, so the ring rotation steps every 8 frames. Example: frame
					// 150 gives 150 / 8 = 18.
					int angleOffset = attackFrame / 8;
					int bulletCount = this.Get_TuningAsInt("MOVE_CIRCLE_AMOUNT_BULLETS");
					float slowSpeed = this.Get_TuningAsFloat("MOVE_CIRCLE_SLOW_SPEED");
					float fastSpeed = this.Get_TuningAsFloat("MOVE_CIRCLE_FAST_SPEED");
					// Slow rings come from the left eye on frames 30, 120, 180 and 270, and fast
					// rings from the right eye on frames 60, 150 and 240. A ring whose frame lies
					// beyond the tuned attack length never fires.
					if (attackFrame == 30 || attackFrame == 120 || attackFrame == 180 || attackFrame == 270)
					{
						this.Do_Shoot360(bulletCount, slowSpeed, angleOffset, this.mLeftEye.x, this.mLeftEye.y);
						this.Do_PlaySound("bossSkullCircleFire");
					}
					if (attackFrame == 60 || attackFrame == 150 || attackFrame == 240)
					{
						this.Do_Shoot360(bulletCount, fastSpeed, angleOffset, this.mRightEye.x, this.mRightEye.y);
						this.Do_PlaySound("bossSkullCircleFire");
					}
					// A final fast right-eye ring fires on the frame the attack timer completes,
					// whatever its length.
					if (this.mTimerMoveCircleAttack.Update())
					{
						this.Do_Shoot360(bulletCount, fastSpeed, angleOffset, this.mRightEye.x, this.mRightEye.y);
						this.Do_PlaySound("bossSkullCircleFire");
						this.mStep = CIRCLE_STEP_COOLDOWN;
						return;
					}
				}
				else
				{
					if (this.mStep == CIRCLE_STEP_COOLDOWN)
					{
						this.Do_SetImage(0, 0);
						this.Do_SetImage(8, 0);
						this.Do_SetImage(9, 0);
						if (this.mTimerMoveCircleCooldown.Update())
						{
							this.mMove = MOVE_CHOOSE;
						}
					}
				}
			}
		}
		/// <summary>
		/// The track startup ends when the layer 8 animation 9 completes, not when its timer runs
		/// out. The startup timer is only counted up so the sound can play on its frame 0, and it
		/// is reset once the animation finishes.
		/// </summary>
		public void MoveTrack()
		{
			switch (this.mStep)
			{
			case TRACK_STEP_STARTUP:
				this.Do_SetImage(0, 0);
				this.Do_SetImage(8, 9);
				this.Do_SetImage(9, 0);
				if (this.mTimerMoveTrackStartup.mCurrentFrame == 0)
				{
					this.Do_PlaySound("bossSkullEyeShutDown");
				}
				if (this.Is_AnimationComplete(8, 9))
				{
					this.mTimerMoveTrackStartup.Reset();
					this.Do_SetImage(9, 9);
					this.mStep = TRACK_STEP_ATTACK;
					return;
				}
				this.mTimerMoveTrackStartup.Increment();
				return;
			case TRACK_STEP_ATTACK:
			{
				// Both trackers spawn once, on attack frame 30, one at each eye. The right one is
				// set up as the slow eye before it is added.
				if (this.mTimerMoveTrackAttack.mCurrentFrame == 30)
				{
					this.Do_PlaySound("bossSkullEyePopOut");
					this.Do_AddSummon(this.Do_BuildSummon(base.Get_X() + this.mLeftEye.x, base.Get_Y() + this.mLeftEye.y, true, null, "BOSS_SKULL_TRACKER"));
					var slowEye = this.Do_BuildSummon(base.Get_X() + this.mRightEye.x, base.Get_Y() + this.mRightEye.y, true, null, "BOSS_SKULL_TRACKER");
					((FdThingBossSkullTracker)slowEye).SetupAsSlowEye();
					this.Do_AddSummon(slowEye);
				}
				if (this.mTimerMoveTrackAttack.Update())
				{
					this.mStep = TRACK_STEP_COOLDOWN;
					return;
				}
				return;
			}
			case TRACK_STEP_COOLDOWN:
				// When the cooldown timer completes it sends broadcast 8 and starts animation 84
				// on layer 8. The move ends on the frame that animation reports complete.
				if (this.mTimerMoveTrackCooldown.Update())
				{
					this.Do_PlaySound("bossSkullEyeTurnOn");
					this.Do_SendBroadcast(8, 0);
					this.Do_SetImage(0, 0);
					this.Do_SetImage(8, 84);
				}
				if (this.Is_AnimationComplete(8, 84))
				{
					this.Do_SetImage(9, 0);
					this.mMove = MOVE_CHOOSE;
					return;
				}
				return;
			default:
				return;
			}
		}
		public void MoveBeam()
		{
			if (this.mStep == BEAM_STEP_STARTUP)
			{
				this.Do_SetImage(0, 0);
				this.Do_SetImage(8, 7);
				this.Do_SetImage(9, 7);
				if (this.mTimerMoveBeamStartup.Update())
				{
					this.Do_SetImage(0, 0);
					this.Do_SetImage(8, 8);
					this.Do_SetImage(9, 8);
					this.mStep = BEAM_STEP_ATTACK;
					// Both direction signs are reset here, so every beam attack opens with the
					// left eye and a positive odd offset.
					this.mMoveBeamDirection = 1;
					this.mMoveBeamDirectionOdd = 1;
					return;
				}
			}
			else
			{
				if (this.mStep == BEAM_STEP_ATTACK)
				{
					// Example: with a spawn frequency of 10, frame 0 spawns the left eye, 10 the
					// right eye with +offset, 20 the left eye again, and 30 the right eye with
					// -offset.
					if (this.mTimerMoveBeamAttack.mCurrentFrame % this.Get_TuningAsInt("MOVE_BEAM_SPAWN_FREQUENCY") == 0)
					{
						if (this.mMoveBeamDirection == 1)
						{
							this.Do_AddSummon(this.Do_BuildSummon(base.Get_X() + this.mLeftEye.x, base.Get_Y() + this.mLeftEye.y, true, null, "BOSS_SKULL_EYE"));
							this.Do_PlaySound("bossSkullBeamFire");
						}
						else
						{
							var rightEye = this.Do_BuildSummon(base.Get_X() + this.mRightEye.x, base.Get_Y() + this.mRightEye.y, true, null, "BOSS_SKULL_EYE");
							((FdThingBossSkullEye)rightEye).mAngleOffset = OeMath.ToRadians(this.Get_TuningAsFloat("MOVE_BEAM_ODD_EYE_ANGLE_OFFSET") * this.mMoveBeamDirectionOdd);
							this.Do_AddSummon(rightEye);
							this.Do_PlaySound("bossSkullBeamFire");
							this.mMoveBeamDirectionOdd = -this.mMoveBeamDirectionOdd;
						}
						this.mMoveBeamDirection = -this.mMoveBeamDirection;
					}
					if (this.mTimerMoveBeamAttack.Update())
					{
						this.mStep = BEAM_STEP_COOLDOWN;
						return;
					}
				}
				else
				{
					if (this.mStep == BEAM_STEP_COOLDOWN)
					{
						this.Do_SetImage(0, 0);
						this.Do_SetImage(8, 0);
						this.Do_SetImage(9, 0);
						if (this.mTimerMoveBeamCooldown.Update())
						{
							this.mMove = MOVE_CHOOSE;
							return;
						}
					}
				}
			}
		}
		/// <summary>
		/// Pushes the player horizontally toward the other side: -1 when the player is on the right
		/// half of the screen. Every second level frame, wind particles spawn 232 px left and right
		/// of the room centre, and the right-hand ones get an influenced x direction of -1.
		/// </summary>
		public void SuckPlayerIn()
		{
			int pushDirection = this.Get_Player().Is_OnRightSideOfScreen() ? -1 : 1;
			this.Get_Player().Is_OnBottomSideOfScreen();
			this.Get_Player().Do_Move(pushDirection, 0f, this.Get_TuningAsFloat("SUCKING_PUSH_SPEED"));
			if (this.Is_LevelFrameCountModulo(2, 0))
			{
				OeRectangle room = this.Get_RoomRectangle();
				this.Do_AddParticles("BOSSSKULLWINDBIG", 2, room.GetCenterX() - 232, room.GetCenterY());
				this.Do_AddParticles("BOSSSKULLWINDSMALL", 2, room.GetCenterX() - 232, room.GetCenterY());
				for (int i = 0; i < 2; i++)
				{
					this.Do_AddParticle("BOSSSKULLWINDBIG", room.GetCenterX() + 232, room.GetCenterY()).mInfluencedDirection.x = -1;
					this.Do_AddParticle("BOSSSKULLWINDSMALL", room.GetCenterX() + 232, room.GetCenterY()).mInfluencedDirection.x = -1;
				}
			}
		}
		/// <summary>
		/// The reverse of SuckPlayerIn: the player is pushed toward their own side, and the
		/// particles spawn 30 px either side of the room centre.
		/// </summary>
		public void BlowPlayerOut()
		{
			int pushDirection = this.Get_Player().Is_OnRightSideOfScreen() ? 1 : -1;
			this.Get_Player().Do_Move(pushDirection, 0f, this.Get_TuningAsFloat("BLOWING_PUSH_SPEED"));
			if (this.Is_LevelFrameCountModulo(2, 0))
			{
				OeRectangle room = this.Get_RoomRectangle();
				this.Do_AddParticles("BOSSSKULLWINDBIG", 2, room.GetCenterX() + 30, room.GetCenterY());
				this.Do_AddParticles("BOSSSKULLWINDSMALL", 2, room.GetCenterX() + 30, room.GetCenterY());
				for (int i = 0; i < 2; i++)
				{
					this.Do_AddParticle("BOSSSKULLWINDBIG", room.GetCenterX() - 30, room.GetCenterY()).mInfluencedDirection.x = -1;
					this.Do_AddParticle("BOSSSKULLWINDSMALL", room.GetCenterX() - 30, room.GetCenterY()).mInfluencedDirection.x = -1;
				}
			}
		}
		/// <summary>
		/// Startup and attack keep the body at 36 by 68 and ignore baked collision. The cooldown
		/// keeps pulling the player and, when its timer completes, restores 36 by 48 and baked
		/// collision before handing back to MOVE_CHOOSE.
		/// </summary>
		public void MoveSuck()
		{
			if (this.mStep == SUCK_STEP_STARTUP)
			{
				this.Do_SetImage(0, 1);
				this.Do_SetImage(8, 5);
				this.Do_SetImage(9, 3);
				this.Get_Body().mIgnoreBakedCollision = true;
				base.Get_Body().Resize(36, 68);
				if (this.mTimerMoveSuckStartup.Update())
				{
					this.Do_SetImage(0, 1);
					this.Do_SetImage(8, 5);
					this.Do_SetImage(9, 3);
					this.mStep = SUCK_STEP_ATTACK;
					return;
				}
			}
			else
			{
				if (this.mStep == SUCK_STEP_ATTACK)
				{
					this.SuckPlayerIn();
					if (this.mTimerMoveSuckAttack.mCurrentFrame == 0)
					{
						this.Do_PlaySound("bossSkullWind");
					}
					if (this.mTimerMoveSuckAttack.mCurrentFrame % this.Get_TuningAsInt("MOVE_SUCK_BULLET_FREQUENCY") == 0)
					{
						// Bullet spawns walk the mBounds perimeter from the top-left corner: along
						// the top, down the right side, back along the bottom and up the left
						// side.
						int perimeter = this.mBounds.width * 2 + this.mBounds.height * 2;
						// Example: bounds 448 by 206 give a perimeter of 1308. With a spacing of
						// 100, counter 5 gives 500, which is past the top edge (448), so the
						// bullet spawns on the right side at top + 52. Counter 14 wraps to 1400 %
						// 1308 = 92, at left + 92 on the top edge.
						int position = this.mMoveSuckPositionCounter * this.Get_TuningAsInt("MOVE_SUCK_BULLET_SPACING") % perimeter;
						this.mMoveSuckPositionCounter++;
						float bulletX;
						float bulletY;
						if (position < this.mBounds.width)
						{
							bulletX = this.mBounds.GetLeft() + position;
							bulletY = this.mBounds.GetTop();
						}
						else
						{
							if (position < this.mBounds.width + this.mBounds.height)
							{
								int edgeOffset = position - this.mBounds.width;
								bulletX = this.mBounds.GetRight();
								bulletY = this.mBounds.GetTop() + edgeOffset;
							}
							else
							{
								if (position < this.mBounds.width + this.mBounds.height + this.mBounds.width)
								{
									int edgeOffset = position - this.mBounds.width - this.mBounds.height;
									bulletX = this.mBounds.GetRight() - edgeOffset;
									bulletY = this.mBounds.GetBottom();
								}
								else
								{
									int edgeOffset = position - this.mBounds.width - this.mBounds.height - this.mBounds.width;
									bulletX = this.mBounds.GetLeft();
									bulletY = this.mBounds.GetBottom() - edgeOffset;
								}
							}
						}
						// Each bullet is aimed at the throat's position on this frame, so later
						// bullets follow the boss if it moves.
						FdThingObjectBullet bullet = (FdThingObjectBullet)this.Do_BuildSummon(bulletX, bulletY, true, null, FdThing.STR_DEFAULT_ENEMY_BULLET);
						bullet.mTargetPosition.x = base.Get_X() + this.mThroat.x;
						bullet.mTargetPosition.y = base.Get_Y() + this.mThroat.y;
						bullet.mSpeed = this.Get_TuningAsFloat("MOVE_SUCK_BULLET_SPEED");
						bullet.SetType(70);
						bullet.Get_Body().mIgnoreBakedCollision = true;
						this.Do_AddSummon(bullet);
					}
					if (this.mTimerMoveSuckAttack.Update())
					{
						this.mMoveSuckPositionCounter = 0;
						this.mStep = SUCK_STEP_COOLDOWN;
						return;
					}
				}
				else
				{
					if (this.mStep == SUCK_STEP_COOLDOWN)
					{
						this.SuckPlayerIn();
						if (this.mTimerMoveSuckCooldown.Update())
						{
							this.Do_SetImage(0, 0);
							this.Do_SetImage(8, 0);
							this.Do_SetImage(9, 0);
							this.Get_Body().mIgnoreBakedCollision = false;
							base.Get_Body().Resize(36, 48);
							this.mMove = MOVE_CHOOSE;
						}
					}
				}
			}
		}
		/// <summary>
		/// Startup despawns the same summons and bullets as Callback on its frame 0 (without
		/// touching the walls), shakes the camera at frame 15, and fixes the sweep direction on
		/// completion. The cooldown reapplies the normal body size on every frame until its timer
		/// ends.
		/// </summary>
		public void MoveSpit()
		{
			if (this.mStep == SPIT_STEP_STARTUP)
			{
				this.Get_Body().mIgnoreBakedCollision = true;
				base.Get_Body().Resize(36, 68);
				this.Do_SetImage(0, 1);
				this.Do_SetImage(8, 3);
				this.Do_SetImage(9, 2);
				this.Do_AddParticles("BOSSSKULLSPITSPARKS", 2, base.Get_X() + this.mThroat.x, base.Get_Y() + this.mThroat.y);
				if (this.mTimerMoveSpitStartup.mCurrentFrame == 0)
				{
					this.Do_DestroySummonsByName("BOSS_SKULL_TRACKER", "GENMEDEXPLOSIONSMOKE");
					this.Do_DestroySummonsByName("BOSS_SKULL_EYE", "GENMEDEXPLOSIONSMOKE");
					this.Do_DestroySummonsByName(FdThing.STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK");
					this.Do_DestroyThingsByName("OBJECT_BULLET_BOSS_SKULL_EYE", "BULLETBOSSSKULLSTATIONARYDESPAWN");
					this.Do_PlaySound("bossSkullWind");
					this.Do_PlaySound("bossSkullSpitTelegraph");
				}
				if (this.mTimerMoveSpitStartup.mCurrentFrame == 15)
				{
					this.Do_AddCameraShakeWhileOnScreen(60, 0, 0, 1, 1, 1f);
				}
				if (this.mTimerMoveSpitStartup.Update())
				{
					this.mMoveSpitDirection = (this.Get_Player().Is_OnRightSideOfScreen() ? -1 : 1);
					this.Do_SetImage(0, 1);
					this.Do_SetImage(8, 3);
					this.Do_SetImage(9, 2);
					this.Do_AddCameraShakeWhileOnScreen(360, 1, 1, 1, 1, 1f);
					this.mStep = SPIT_STEP_ATTACK;
					return;
				}
			}
			else
			{
				if (this.mStep == SPIT_STEP_ATTACK)
				{
					this.BlowPlayerOut();
					this.Do_AddParticles("BOSSSKULLSPITSPARKS", 2, base.Get_X() + this.mThroat.x, base.Get_Y() + this.mThroat.y);
					if (this.mTimerMoveSpitAttack.Update())
					{
						this.mMoveSpitRotations = 0;
						this.mMoveSpitDegree = 0f;
						this.mStep = SPIT_STEP_COOLDOWN;
						return;
					}
					// The turn count is taken before shooting, and the shot is skipped once it
					// reaches the limit. The attack still runs until its timer ends, and the
					// player is still blown out during that time.
					this.mMoveSpitRotations = (int)(OeMath.Abs(this.mMoveSpitDegree) / 360f);
					if (this.mMoveSpitRotations >= this.Get_TuningAsInt("MOVE_SPIT_ROTATIONS_LIMIT"))
					{
						return;
					}
					this.Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(this.mMoveSpitDegree - 90f), this.Get_TuningAsFloat("MOVE_SPIT_BULLET_SPEED"), this.mThroat.x, this.mThroat.y);
					// The step grows by one unit with each full turn. Example: with a multiplier
					// of 1, the first turn moves 3 degrees a frame (120 frames) and the second 4
					// degrees a frame (90 frames).
					this.mMoveSpitDegree += (3 + this.mMoveSpitRotations) * this.Get_TuningAsFloat("MOVE_SPIT_ROTATION_MUL") * this.mMoveSpitDirection;
					return;
				}
				else
				{
					if (this.mStep == SPIT_STEP_COOLDOWN)
					{
						this.BlowPlayerOut();
						this.Do_SetImage(8, 3);
						this.Get_Body().mIgnoreBakedCollision = false;
						base.Get_Body().Resize(36, 48);
						if (this.mTimerMoveSpitCooldown.Update())
						{
							this.mMove = MOVE_CHOOSE;
							return;
						}
					}
				}
			}
		}
		/// <summary>
		/// Redraws from 0 to 3 until the result differs from the previous slot, so the boss always
		/// changes position.
		/// </summary>
		public void FindNewBodyPosition()
		{
			int previousPosition = this.mBodyMovementPosition;
			while (this.mBodyMovementPosition == previousPosition)
			{
				this.mBodyMovementPosition = this.Get_SeededRandom().NextInt(4);
			}
		}
		public void MoveRope()
		{
			if (this.mStep == ROPE_STEP_STARTUP)
			{
				if (this.mTimerMoveRopeStartup.mCurrentFrame == 0)
				{
					this.Do_PlaySound("bossSkullRopeTelegraph");
				}
				this.Do_SetImage(0, 0);
				this.Do_SetImage(8, 1);
				this.Do_SetImage(9, 0);
				if (this.mTimerMoveRopeStartup.Update())
				{
					// The rope angle starts at 180 when the player is on the right. Otherwise it
					// keeps the 0 set when the previous rope attack ended, or at start.
					if (this.Get_Player().Is_OnRightSideOfScreen())
					{
						this.mMoveRopeDegree = 180f;
					}
					this.Do_PlaySound("bossSkullRopeFire");
					this.Do_SetImage(0, 0);
					this.Do_SetImage(8, 2);
					this.Do_SetImage(9, 0);
					this.mStep = ROPE_STEP_ATTACK;
					return;
				}
			}
			else
			{
				if (this.mStep == ROPE_STEP_ATTACK)
				{
					// The check uses the turn count stored on the previous frame. On reaching the
					// maximum it resets the angle and count for the next rope attack.
					if (this.mMoveRopeCount >= this.Get_TuningAsInt("MOVE_ROPE_MAX_ROPE_COUNT"))
					{
						this.mMoveRopeCount = 0;
						this.mMoveRopeDegree = 0f;
						this.Do_SetImage(0, 0);
						this.Do_SetImage(8, 0);
						this.Do_SetImage(9, 0);
						this.mStep = ROPE_STEP_COOLDOWN;
						return;
					}
					// The two bullets at +degree and -degree are mirror images of each other
					// across the horizontal axis through the head gem.
					this.Do_ShootBullet(false, OeMath.ToRadians(this.mMoveRopeDegree), 3f, this.mHeadGem.x, this.mHeadGem.y);
					this.Do_ShootBullet(false, OeMath.ToRadians(-this.mMoveRopeDegree), 3f, this.mHeadGem.x, this.mHeadGem.y);
					this.mMoveRopeCount = (int)(OeMath.Abs(this.mMoveRopeDegree) / 360f);
					// Example: with DEGREE_ADD 4 and MUL 1.5, the first turn moves 6 degrees a
					// frame, and once the angle has passed 360 the next frame's step becomes (1 +
					// 4) * 1.5 = 7.5.
					this.mMoveRopeDegree += (this.mMoveRopeCount + this.Get_TuningAsInt("MOVE_ROPE_DEGREE_ADD")) * this.Get_TuningAsFloat("MOVE_ROPE_MUL");
					// The stray shot fires only on a frame where the angle lands exactly on a
					// multiple of 360. Its speed uses the turn count from before that frame's
					// advance, plus one.
					if (this.mMoveRopeDegree % 360f == 0f && this.Get_TuningAsInt("MOVE_ROPE_SHOOTS_STRAY_BULLETS") == 1)
					{
						this.Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0.0, (this.mMoveRopeCount + 1) * this.Get_TuningAsFloat("MOVE_ROPE_STRAY_BULLET_SPEED"), this.mHeadGem.x, this.mHeadGem.y);
						this.Do_PlaySound("genEnemyShotWeak");
						return;
					}
				}
				else
				{
					if (this.mStep == ROPE_STEP_COOLDOWN && this.mTimerMoveRopeCooldown.Update())
					{
						this.mMove = MOVE_CHOOSE;
						return;
					}
				}
			}
		}
		/// <summary>
		/// Waits on the choose timer, then chooses the next slot and attack together. Slot 0 is the
		/// top one (smallest target Y in MoveBody), and only there is MOVE_ROPE passed to
		/// AddConstraint, before GetMove is called.
		/// </summary>
		public void MoveChoose()
		{
			this.Do_SetImage(0, 0);
			this.Do_SetImage(8, 0);
			this.Do_SetImage(9, 0);
			if (this.mTimerMoveChoose.Update())
			{
				this.FindNewBodyPosition();
				this.mIsBodyMoving = true;
				if (this.mBodyMovementPosition == 0)
				{
					this.mMoveGetter.AddConstraint(MOVE_ROPE);
				}
				this.mMove = this.mMoveGetter.GetMove(this.Get_SeededRandom());
				// The new move always starts at step 0, its startup.
				this.mStep = 0;
			}
		}
	}
}
