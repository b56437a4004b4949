/*
 * Runs the Core mini-boss as a frame-driven state machine. Each Do_Action call pins two 48×80
 * shield bodies above and below the core, then dispatches on mMove to one of four attack routines.
 * Each routine walks mStep from startup through action to cooldown and then hands back to
 * MOVE_CHOOSE. The startup, action, cooldown and choose timers are shared by the moves, so each
 * routine finishes its own timer and clears the per-move fields it touched before the next pick.
 * Reflect also spawns crawlers from here, and on death the callback leaves a blank husk in place
 * before calling Do_SummonCore.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Object;

namespace FutureDeathArena.Thing.Mini
{
	/// <summary>
	/// AI script for the Core Mini-Boss
	/// </summary>
	internal class FdThingMiniCore : FdThing
	{
		// Move types
		public const int MOVE_CHOOSE = -1;

		/// <summary>
		/// These values must stay in the same order as the AddMove calls in the constructor (Slow,
		/// Reflect, Circle, Bombard), because PickMove stores GetMove's result in mMove and
		/// Do_Action dispatches on these values.
		/// </summary>
		public const int MOVE_SLOW = 0;
		public const int MOVE_REFLECT = 1;
		public const int MOVE_CIRCLE = 2;
		public const int MOVE_BOMBARD = 3;

		/// <summary>
		/// Every move routine advances STEP_STARTUP, then STEP_ACTION, then STEP_COOLDOWN, and
		/// moves on only when the matching timer's Update returns true.
		/// </summary>
		public const int STEP_STARTUP = 0;
		public const int STEP_ACTION = 1;
		public const int STEP_COOLDOWN = 2;

		public int mMove;
		public int mStep;

		/// <summary>
		/// Alternates each crawler spawn between 96 pixels below and 96 pixels above the core. It
		/// is not cleared when a move ends, so the side carries over into the next Reflect.
		/// </summary>
		public bool mIsCrawlerFlipped;

		public bool mIsFirstFrameOfNewMove;

		public OeMoveGetter mMoveGetter;

		/// <summary>
		/// Circle stream state: Degree is the sweep offset added per shot and wraps to 0 once it
		/// passes 180. Each wrap bumps Rotations, which shifts later sweeps by 2 degrees. The B
		/// fields mirror these for the optional mirrored pair.
		/// </summary>
		public int mMoveCircleFirstDegree;
		public int mMoveCircleFirstRotations;

		public int mMoveCircleSecondDegree;
		public int mMoveCircleSecondRotations;

		public int mMoveCircleFirstDegreeB;
		public int mMoveCircleFirstRotationsB;

		public int mMoveCircleSecondDegreeB;
		public int mMoveCircleSecondRotationsB;

		public bool mMoveSlowFlip;
		public int mMoveSlowCounter;

		public bool mMoveReflectFlip;
		public int mMoveReflectCounter;
		/// <summary>
		/// Reflect aim in degrees, swept between 40 and 55 by MoveReflectAngleHandler.
		/// </summary>
		public int mMoveReflectAngle;
		public bool mMoveReflectAngleIncreasing;

		public int mSweepShotCounter;
		/// <summary>
		/// Bombard skull sweep offset, which grows from 0 toward 180 and is set back to 0 when the
		/// action step ends.
		/// </summary>
		public int mSweepShotAngle;

		/// <summary>
		/// True means the next big Bombard volley is the 15-degree pair, and false means a single
		/// straight shot. It is forced back to true during cooldown, so each Bombard opens with the
		/// pair.
		/// </summary>
		public bool mMoveBombardTwoShot;

		public OeFrameTimer mTimerCrawlerSpawn;
		public OeFrameTimer mTimerMoveChoose;
		/// <summary>
		/// Used by Slow, Reflect and Circle. Bombard has its own, longer startup timer below.
		/// </summary>
		public OeFrameTimer mTimerMoveAllStartup;
		public OeFrameTimer mTimerMoveAllAction;
		public OeFrameTimer mTimerMoveAllCooldown;
		public OeFrameTimer mTimerMoveBombardStartup;

		public FdThingMiniCore()
		{
			// Shield bodies push others but cannot be pushed, and they pass through baked level
			// collision. The 70 listed in mIgnore is the body type the crawler and orb give
			// themselves. ShieldHandler repositions these bodies every frame.
			OeBody bodyExtraA = Do_ExtraBodyAdd(48, 80);
			bodyExtraA.mType = 1;
			bodyExtraA.mPushes = true;
			bodyExtraA.mCannotBePushed = true;
			bodyExtraA.mIgnoreBakedCollision = true;
			bodyExtraA.mIgnore.Add(70);

			OeBody bodyExtraB = Do_ExtraBodyAdd(48, 80);
			bodyExtraB.mType = 1;
			bodyExtraB.mPushes = true;
			bodyExtraB.mCannotBePushed = true;
			bodyExtraB.mIgnoreBakedCollision = true;
			bodyExtraB.mIgnore.Add(70);

			mMoveGetter = new OeMoveGetter("Core", 3);
			mMoveGetter.AddMove("Slow");
			mMoveGetter.AddMove("Reflect");
			mMoveGetter.AddMove("Circle");
			mMoveGetter.AddMove("Bombard");
			
			Do_InitKit();
			Get_Kit().mHitFlashKit.mState = 0;
			Get_Kit().mPermIsIgnoringGravity = true;
			Get_Kit().mPermEnemyType = 2;
			Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
			Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
			// When the kit reports death, Callback leaves the blank husk in place.
			Get_Kit().mCallbackOnDeath = Callback;
			mTimerCrawlerSpawn = new OeFrameTimer();
			mTimerMoveChoose = new OeFrameTimer();
			mTimerMoveAllStartup = new OeFrameTimer();
			mTimerMoveAllAction = new OeFrameTimer();
			mTimerMoveAllCooldown = new OeFrameTimer();
			mTimerMoveBombardStartup = new OeFrameTimer();
		}

		/// <summary>
		/// The callback when the core has died.
		/// </summary>
		public void Callback(object o)
		{
			// The blank is built at the core's current position, so its identical shields stay
			// where the core's were.
			Do_AddSummon(Do_BuildSummon(Get_X(), Get_Y(), true, null, "MINI_CORE_BLANK"));

			Do_SummonCore();
		}

		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);

			Get_Kit().DrawBossBar(spriteBatch, "");
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			Do_SetBossSeed();

			mMove = MOVE_CHOOSE;
			mStep = STEP_STARTUP;

			mIsCrawlerFlipped = false;

			mIsFirstFrameOfNewMove = true;
			mMoveGetter.Reset();
			mMoveCircleFirstDegree = 0;
			mMoveCircleSecondDegree = 0;
			mMoveCircleFirstRotations = 0;
			mMoveCircleSecondRotations = 0;

			mMoveCircleFirstDegreeB = 0;
			mMoveCircleFirstRotationsB = 0;
			mMoveCircleSecondDegreeB = 0;
			mMoveCircleSecondRotationsB = 0;

			mMoveSlowFlip = false;
			mMoveSlowCounter = 0;

			mMoveReflectFlip = false;
			mMoveReflectCounter = 0;
			mMoveReflectAngle = 55;
			mMoveReflectAngleIncreasing = true;

			mSweepShotCounter = 0;
			mSweepShotAngle = 0;

			mMoveBombardTwoShot = true;

			Do_ResetFrameTimer(mTimerCrawlerSpawn, Get_TuningAsInt("FRAMES_CRAWLER_SPAWN_TIME"));
			Do_ResetFrameTimer(mTimerMoveChoose, Get_TuningAsInt("FRAMES_MOVE_CHOOSE_TIME"));
			Do_ResetFrameTimer(mTimerMoveAllStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveAllAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
			Do_ResetFrameTimer(mTimerMoveAllCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
			// Bombard's telegraph runs three times the shared startup length; for example, a
			// startup of 50 frames gives 150 here, which is long enough to reach the shake cues at
			// frames 0, 60 and 120.
			Do_ResetFrameTimer(mTimerMoveBombardStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP") * 3);

			Do_SetAsEnemy();

			// mMove was just set to MOVE_CHOOSE, but PickMove overwrites it, so the first attack
			// begins at once without waiting on mTimerMoveChoose.
			PickMove();

			Do_SetDrawForced(true);

			Get_Body().mIgnoreBakedCollision = true; // Ignore baked collision because camera is moving
			Get_Body().mCannotBePushed = true;

			Do_PlayMiniBossMusic();

			Do_SetImage(0, 0);

			Do_SetImage(8, 0);

			Do_SetAsUsingBulletCollisionEngine();
		}

		public override void Do_Action()
		{
			base.Do_Action();

			Do_SendCreditsBroadcast(5);

			// Shields are positioned before the death check, so they follow the core even while
			// the death loop runs.
			ShieldHandler();

			// While DeathLoop returns true, the move logic and Do_UpdateKit are skipped entirely.
			// The same happens during the credits sequence below.
			if (Get_Kit().DeathLoop())
			{
				Do_SetImage(8, 1);
				return;
			}

			if (Is_CreditsSequence())
			{
				return;
			}

			mMoveGetter.Update();

			switch (mMove)
			{
				case MOVE_CHOOSE: MoveChoose(); break;
				case MOVE_SLOW: MoveSlow(); break;
				case MOVE_REFLECT: MoveReflect(); break;
				case MOVE_CIRCLE: MoveCircle(); break;
				case MOVE_BOMBARD: MoveBombard(); break;
			}

			Do_UpdateKit();
		}

		private void ShieldHandler()
		{
			// The shields sit 64 pixels above and below the core's centre, and they are pushed
			// into place before Do_ExtraBodiesUpdate runs.
			Get_ExtraBody(0).ForcePosition(Get_X(), Get_Y() - 64f);
			Get_ExtraBody(1).ForcePosition(Get_X(), Get_Y() + 64f);

			Do_ExtraBodiesUpdate();
		}

		/// <summary>
		/// Oscillates mMoveReflectAngle between 40 and 55, one degree per call, holding each end
		/// for one extra call while it turns. From 55 while increasing, the first call only flips
		/// direction; later calls give 54, 53 and so on down to 40. A call at 40 then flips back,
		/// and the next call climbs to 41.
		/// </summary>
		public void MoveReflectAngleHandler()
		{
			if (mMoveReflectAngleIncreasing)
			{
				if (mMoveReflectAngle + 1 <= 55)
				{
					mMoveReflectAngle += 1;
				}
				else
				{
					mMoveReflectAngle = 55;
					mMoveReflectAngleIncreasing = false;
				}
			}
			else
			{
				if (mMoveReflectAngle - 1 >= 40)
				{
					mMoveReflectAngle -= 1;
				}
				else
				{
					mMoveReflectAngle = 40;
					mMoveReflectAngleIncreasing = true;
				}
			}
		}

		public void MoveBombard()
		{
			switch (mStep)
			{
				case STEP_STARTUP:
					Do_SetImage(0, 4);

					// Three escalating camera shakes at frames 0, 60 and 120 of the telegraph.
					if (mTimerMoveBombardStartup.mCurrentFrame == 0)
					{
						Do_PlaySound("miniCoreBombardTelegraph");
						Do_AddCameraShake(60, 1, 1, 1, 1);
					}

					if (mTimerMoveBombardStartup.mCurrentFrame == 60)
					{
						Do_AddCameraShake(60, 1, 2, 1, 2);
					}

					if (mTimerMoveBombardStartup.mCurrentFrame == 120)
					{
						Do_AddCameraShake(60, 2, 2, 2, 2);
					}

					if (mTimerMoveBombardStartup.Update())
					{
						Do_SetImage(0, 3);

						mStep = STEP_ACTION;
					}
					break;

				case STEP_ACTION:
					// A ring of small bullets goes out every MOVE_BOMBARD_SMALL_BULLET_FREQUENCY
					// frames for the whole action step.
					if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_BOMBARD_SMALL_BULLET_FREQUENCY") == 0)
					{
						float speed = Get_TuningAsFloat("MOVE_BOMBARD_SMALL_BULLET_SPEED");

						int bullets = Get_TuningAsInt("MOVE_BOMBARD_SMALL_BULLET_AMOUNT");
						// Spreads the bullets evenly around 360 degrees. With 0 bullets this
						// division yields infinity, but the loop below never runs.
						float bulletAngle = 360f / bullets;

						// The ring turns by one degree every 30 action frames. At frame 90, turn
						// is 3, so every bullet in that ring starts 3 degrees further round.
						int turn = mTimerMoveAllAction.mCurrentFrame / 30;
						
						for (int i = 0; i < bullets; i++)
						{
							if (i <= 16)
							{
								Do_ShootBullet(STR_DEFAULT_ENEMY_BULLET, false, OeMath.ToRadians(-90f + i * bulletAngle + turn), speed, 0, 0).Get_Body().mIgnoreBakedCollision = true;
							}
						}
					}

					// Big bullets fire only up to frame 400. They alternate between a ±15-degree
					// pair and a single shot at angle 0, starting with the pair because
					// mMoveBombardTwoShot begins true.
					if (mTimerMoveAllAction.mCurrentFrame <= 400)
					{
						float speed = Get_TuningAsFloat("MOVE_BOMBARD_BIG_BULLET_SPEED");

						if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_BOMBARD_BIG_BULLET_FREQUENCY") == 0)
						{
							Do_AddCameraShake(6, 1, 1, 1, 1);

							if (!mMoveBombardTwoShot)
							{
								Do_PlaySound("genEnemyShotGreater");
								Do_ShootBullet("OBJECT_BULLET_BIG", true, 0, speed, 0, 0).Get_Body().mIgnoreBakedCollision = true;
								mMoveBombardTwoShot = true;
							}
							else
							{
								Do_PlaySound("genEnemyShotGreater");
								Do_ShootBullet("OBJECT_BULLET_BIG", true, -OeMath.ToRadians(15f), speed, 0, 0).Get_Body().mIgnoreBakedCollision = true;
								Do_ShootBullet("OBJECT_BULLET_BIG", true, OeMath.ToRadians(15f), speed, 0, 0).Get_Body().mIgnoreBakedCollision = true;
								mMoveBombardTwoShot = false;
							}
						}
					}

					// Frame 400 is the hand-off from big bullets to the skull sweep, cued by the
					// laser sound, with further shakes at 430 and 550.
					if (mTimerMoveAllAction.mCurrentFrame == 400)
					{
						Do_PlaySound("miniCoreBombardLaserFire");

						Do_AddCameraShake(30, 1, 1, 1, 1);
					}

					if (mTimerMoveAllAction.mCurrentFrame == 430)
					{
						Do_AddCameraShake(120, 2, 2, 2, 2);
					}

					if (mTimerMoveAllAction.mCurrentFrame == 550)
					{
						Do_AddCameraShake(30, 1, 1, 1, 1);
					}

					// Skull sweep on even frames after 400: the offset climbs by the rotation
					// speed, and shots stop once the next step would pass 180. With a speed of 5,
					// shots go out at -90, -85 and so on up to 85 degrees, and the last one leaves
					// mSweepShotAngle at 180.
					if (mTimerMoveAllAction.mCurrentFrame > 400 && mTimerMoveAllAction.mCurrentFrame % 2 == 0)
					{
						int adjustedSweepShotAngle = mSweepShotAngle + Get_TuningAsInt("MOVE_BOMBARD_SKULL_SHOT_ROTATION_SPEED");

						if (adjustedSweepShotAngle <= 180)
						{
							Do_ShootBullet("OBJECT_BULLET_BOSS_SKULL_BIG", false, OeMath.ToRadians(mSweepShotAngle - 90), 5, 0, 0).Get_Body().mIgnoreBakedCollision = true;

							mSweepShotAngle = adjustedSweepShotAngle;
						}
					}

					if (mTimerMoveAllAction.Update())
					{
						// Resets the sweep so the next Bombard starts from -90 again, and clears
						// leftover summons named STR_DEFAULT_ENEMY_BULLET using the given despawn
						// effect.
						mSweepShotAngle = 0;

						Do_DestroySummonsByName(STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK");

						mStep = STEP_COOLDOWN;
					}
					break;

				case STEP_COOLDOWN:
					mMoveBombardTwoShot = true;

					if (mTimerMoveAllCooldown.Update())
					{
						mMove = MOVE_CHOOSE;
					}
					break;
			}
		}

		public void MoveCircle()
		{
			Do_SetImage(0, 2);

			switch (mStep)
			{
				case STEP_STARTUP:
					if (mTimerMoveAllStartup.Update())
					{
						mStep = STEP_ACTION;

						Do_PlaySound("miniCoreCircleFiring");
					}
					break;

				case STEP_ACTION:
					// direction1 starts the primary streams pointing at -90 degrees. direction2
					// starts the mirrored streams at 90 and subtracts their offsets, so they sweep
					// the opposite way.
					int direction1 = -90;
					float amount1 = Get_TuningAsFloat("MOVE_CIRCLE_BULLET_SPEED");
					int amount2 = Get_TuningAsInt("MOVE_CIRCLE_FREQUENCY");
					int amount3 = Get_TuningAsInt("MOVE_CIRCLE_ROTATION_SPEED");
					int direction2 = 90;

					// Both primary streams fire on the same frames. The second advances twice as
					// far per shot, so it wraps past 180 twice as often.
					if (mTimerMoveAllAction.mCurrentFrame % amount2 == 0)
					{
						Do_ShootBullet(false, OeMath.ToRadians(direction1 + mMoveCircleFirstDegree + mMoveCircleFirstRotations * 2), amount1).Get_Body().mIgnoreBakedCollision = false;

						// Wrap example with a rotation speed of 10: the shot at offset 180 fires
						// at 90 degrees, and the offset then becomes 190. The check below resets
						// it to 0 with one rotation, so the next shot fires at -90 + 0 + 2 = -88.
						mMoveCircleFirstDegree += amount3;
					}
					if (mTimerMoveAllAction.mCurrentFrame % amount2 == 0)
					{
						Do_ShootBullet(false, OeMath.ToRadians(direction1 + mMoveCircleSecondDegree + mMoveCircleSecondRotations * 2), amount1).Get_Body().mIgnoreBakedCollision = false;

						mMoveCircleSecondDegree += amount3 * 2;
					}
					// Check if you need to increment rotations
					if (mMoveCircleFirstDegree > 180)
					{
						mMoveCircleFirstRotations++;
						mMoveCircleFirstDegree = 0;
					}
					if (mMoveCircleSecondDegree > 180)
					{
						mMoveCircleSecondRotations++;
						mMoveCircleSecondDegree = 0;

						// The wrap sound is tied only to the faster second stream.
						Do_PlaySound("miniCoreCircleFiring");
					}

					// The mirrored streams run only when MOVE_CIRCLE_MIRROR_DOUBLE is 1. Otherwise
					// their B fields stay at 0.
					if (Get_TuningAsInt("MOVE_CIRCLE_MIRROR_DOUBLE") == 1)
					{
						if (mTimerMoveAllAction.mCurrentFrame % amount2 == 0)
						{
							Do_ShootBullet(false, OeMath.ToRadians(direction2 + -mMoveCircleFirstDegreeB + -mMoveCircleFirstRotationsB * 2), amount1).Get_Body().mIgnoreBakedCollision = false;

							mMoveCircleFirstDegreeB += amount3;
						}
						if (mTimerMoveAllAction.mCurrentFrame % amount2 == 0)
						{
							Do_ShootBullet(false, OeMath.ToRadians(direction2 + -mMoveCircleSecondDegreeB + -mMoveCircleSecondRotationsB * 2), amount1).Get_Body().mIgnoreBakedCollision = false;

							mMoveCircleSecondDegreeB += amount3 * 2;
						}
						// Check if you need to increment rotations
						if (mMoveCircleFirstDegreeB > 180)
						{
							mMoveCircleFirstRotationsB++;
							mMoveCircleFirstDegreeB = 0;
						}
						if (mMoveCircleSecondDegreeB > 180)
						{
							mMoveCircleSecondRotationsB++;
							mMoveCircleSecondDegreeB = 0;
						}
					}

					// All eight counters are cleared here, so the next Circle starts from the same
					// angles.
					if (mTimerMoveAllAction.Update())
					{
						mMoveCircleFirstRotations = 0;
						mMoveCircleSecondRotations = 0;
						mMoveCircleFirstDegree = 0;
						mMoveCircleSecondDegree = 0;

						mMoveCircleFirstRotationsB = 0;
						mMoveCircleSecondRotationsB = 0;
						mMoveCircleFirstDegreeB = 0;
						mMoveCircleSecondDegreeB = 0;

						mStep = STEP_COOLDOWN;
					}
					break;

				case STEP_COOLDOWN:
					if (mTimerMoveAllCooldown.Update())
					{
						mMove = MOVE_CHOOSE;
					}
					break;
			}
		}

		public void MoveReflect()
		{
			Do_SetImage(0, 1);

			switch (mStep)
			{
				case STEP_STARTUP:
					if (mTimerMoveAllStartup.Update())
					{
						// Picks a random starting side for the reflecting bullets from the
						// boss-seeded random source.
						mMoveReflectFlip = Get_SeededRandom().NextBoolean();

						mStep = STEP_ACTION;
					}
					break;

				case STEP_ACTION:
					// Crawlers spawn only during the action step. mTimerCrawlerSpawn is reset when
					// this step ends.
					if (mTimerCrawlerSpawn.Update())
					{
						int crawlerOffset = 96;

						if (mIsCrawlerFlipped)
						{
							crawlerOffset = -crawlerOffset;
						}

						OeThing crawler = Do_BuildSummon(Get_X(), Get_Y() + crawlerOffset, true, null, "MINI_CORE_CRAWLER");
						Do_AddSummon(crawler);

						mIsCrawlerFlipped = !mIsCrawlerFlipped;
					}

					// Fires a slow fan of five oval bullets, whose last argument steps 16, 8, 0,
					// -8 and -16.
					if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_REFLECT_SLOW_BULLET_FREQUENCY") == 0)
					{
						Do_PlaySound("miniCoreReflectNormalShotsFiring");

						float slowSpeed = Get_TuningAsFloat("MOVE_REFLECT_SLOW_BULLET_SPEED");

						int separateDegrees = 16;
						
						Do_ShootBullet("OBJECT_BULLET_OVAL", 1f, 0, slowSpeed, 0, 0 + separateDegrees);
						Do_ShootBullet("OBJECT_BULLET_OVAL", 1f, 0, slowSpeed, 0, 0 + (separateDegrees / 2));
						Do_ShootBullet("OBJECT_BULLET_OVAL", 1f, 0, slowSpeed, 0, 0);
						Do_ShootBullet("OBJECT_BULLET_OVAL", 1f, 0, slowSpeed, 0, 0 - (separateDegrees / 2));
						Do_ShootBullet("OBJECT_BULLET_OVAL", 1f, 0, slowSpeed, 0, 0 - separateDegrees);
					}

					// Reflecting bullets aim at minus the current angle and flip sign with each
					// shot, so consecutive shots alternate. With an angle of 50 and flip false,
					// the first goes at -50 degrees and the next at 50.
					if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_REFLECT_BULLET_FREQUENCY") == 0)
					{
						int reflectDegree = -mMoveReflectAngle;
						if (mMoveReflectFlip)
						{
							reflectDegree = -reflectDegree;
						}

						// The angle drifts only on even frames, and only when
						// MOVE_REFLECT_ANGLE_CHANGES is 1. The change takes effect on the next
						// shot, because reflectDegree was already taken.
						if (mTimerMoveAllAction.mCurrentFrame % 2 == 0)
						{
							if (Get_TuningAsInt("MOVE_REFLECT_ANGLE_CHANGES") == 1)
							{
								MoveReflectAngleHandler();
							}
						}

						// The cast requires BOSS_CHAMPION_BULLET_REFLECT to build an
						// FdThingObjectBullet; any other type throws InvalidCastException.
						FdThingObjectBullet bullet = (FdThingObjectBullet)Do_ShootBullet("BOSS_CHAMPION_BULLET_REFLECT", false, OeMath.ToRadians(reflectDegree), Get_TuningAsInt("MOVE_REFLECT_BULLET_SPEED"), 0, 0);

						bullet.mIsReflecting = true;
						bullet.mMaxReflects = Get_TuningAsInt("MOVE_REFLECT_MAX_REFLECTS");

						if (mMoveReflectCounter >= 6)
						{
							mMoveReflectCounter = 0;
						}
						else
						{
							mMoveReflectCounter += 1;
						}

						mMoveReflectFlip = !mMoveReflectFlip;
					}

					if (mTimerMoveAllAction.Update())
					{
						mTimerCrawlerSpawn.Reset();

						// Restores the reflect state. With increasing false at 55, the handler
						// steps down to 54 on its first call next time, whereas after
						// Do_JustStarted the first call only turns around.
						mMoveReflectFlip = false;
						mMoveReflectCounter = 0;
						mMoveReflectAngleIncreasing = false;
						mMoveReflectAngle = 55;

						mStep = STEP_COOLDOWN;
					}
					break;

				case STEP_COOLDOWN:
					if (mTimerMoveAllCooldown.Update())
					{
						mMove = MOVE_CHOOSE;
					}
					break;
			}
		}

		public void MoveSlow()
		{
			Do_SetImage(0, 0);

			switch (mStep)
			{
				case STEP_STARTUP:
					if (mTimerMoveAllStartup.Update())
					{
						mStep = STEP_ACTION;
					}
					break;

				case STEP_ACTION:
					// Waves alternate: a small wave with an offset of counter × 8, then a big wave
					// with an offset of counter × 3 whose sign flips with the counter's parity.
					// The counter rises after each small wave, so the offsets run 0, -3, 8, 6, 16,
					// -9 and so on.
					int slowWaveFrequency = Get_TuningAsInt("MOVE_SLOW_WAVE_FREQUENCY");

					if (mTimerMoveAllAction.mCurrentFrame % slowWaveFrequency == 0)
					{
						// Play sound twice as less as bullets are being shot out
						if (mTimerMoveAllAction.mCurrentFrame % (slowWaveFrequency * 2) == 0)
						{
							Do_PlaySound("miniCoreSlowFiring");
						}

						int bullets = 0;
						int offsetAngle = 0;

						if (mMoveSlowFlip)
						{
							bullets = Get_TuningAsInt("MOVE_SLOW_BIG_WAVE_BULLET_AMOUNT");
							if (mMoveSlowCounter % 2 == 0)
							{
								offsetAngle = mMoveSlowCounter * 3;
							}
							else
							{
								offsetAngle = mMoveSlowCounter * -3;
							}
						}
						else
						{
							bullets = Get_TuningAsInt("MOVE_SLOW_SMALL_WAVE_BULLET_AMOUNT");
							offsetAngle = mMoveSlowCounter * 8;
						}
						
						// Avoid dividing by zero when the configured amount is 0
						if (bullets > 0)
						{
							// Bullets fan across 180 degrees from -90 in integer steps. For
							// example, 7 bullets give steps of 25, so the angles are -90, -65 and
							// so on up to 60, before the offset is added.
							int angle = 180 / bullets;

							for (int i = 0; i < bullets; i++)
							{
								Do_ShootBullet(false, OeMath.ToRadians(i * angle - 90 + offsetAngle), Get_TuningAsFloat("MOVE_SLOW_BULLET_SPEED")).Get_Body().mIgnoreBakedCollision = true;
							}
						}

						if (!mMoveSlowFlip)
						{
							mMoveSlowCounter += 1;
						}

						mMoveSlowFlip = !mMoveSlowFlip;
					}

					if (mTimerMoveAllAction.Update())
					{
						// Only the counter is reset here. mMoveSlowFlip carries into the next
						// Slow, which can therefore open with a big wave.
						mMoveSlowCounter = 0;

						mStep = STEP_COOLDOWN;
					}
					break;

				case STEP_COOLDOWN:
					if (mTimerMoveAllCooldown.Update())
					{
						mMove = MOVE_CHOOSE;
					}
					break;
			}
		}

		public void MoveChoose()
		{
			Do_SetColor(OeColor.WHITE);

			// Between moves the core waits out mTimerMoveChoose, then picks a new move and
			// restarts at STEP_STARTUP.
			if (mTimerMoveChoose.Update())
			{
				PickMove();
				
				mIsFirstFrameOfNewMove = true;

				mStep = STEP_STARTUP;
			}
		}

		/// <summary>
		/// Selects a random move off of a bucket system.
		/// </summary>
		public void PickMove()
		{
			// Turns to face the player each time a move is chosen.
			Do_FacePlayer(false);

			// Constraints on Bombard and Reflect are added only while mTotalMovesCounter is 0.
			if (mMoveGetter.mTotalMovesCounter == 0)
			{
				mMoveGetter.AddConstraint(MOVE_BOMBARD);
				mMoveGetter.AddConstraint(MOVE_REFLECT);
			}

			mMove = mMoveGetter.GetMove(Get_SeededRandom());
		}
	}
}
