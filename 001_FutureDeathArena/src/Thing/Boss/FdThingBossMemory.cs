/*
 * Runs a boss that, after the intro, death and credits gates in Do_Action, either picks its next
 * form or advances one of five form routines (crab, beetle, champion, skull, orb) picked by a
 * seeded move getter. Each form is a small state machine driven by mStep and its own frame timers.
 * It travels as an orb to a start point with rising speed, waits, attacks by spawning summons,
 * bullets and particles, then cools down and sets mMove back to -1. Do_JustStarted must run first,
 * since it resets the shared state, computes mBounds from the room and loads every timer length
 * from tuning. On death the callback clears the summon types the forms create and summons the
 * core.
 */
using System;
using FutureDeathArena.Thing.Enemy;
using AlreNo;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
	internal class FdThingBossMemory : FdThing
	{
		public FdThingBossMemory()
		{
			// The Do_Action switch expects move values 0 to 4 in the same order as these names are
			// added: crab, beetle, champion, skull, orb.
			this.mMoveGetter = new OeMoveGetter("Memory", 5);
			this.mMoveGetter.AddMove("Crab");
			this.mMoveGetter.AddMove("Beetle");
			this.mMoveGetter.AddMove("Champion");
			this.mMoveGetter.AddMove("Skull");
			this.mMoveGetter.AddMove("Orb");
			// A second 368 by 24 body that skips baked collision and bullets, tagged with type 70.
			OeBody extraBody = this.Do_ExtraBodyAdd(368, 24);
			extraBody.mType = 70;
			extraBody.mIgnoreBakedCollision = true;
			extraBody.mIgnoreBullets = true;
			this.mMoveCrabLeftClaw = new OeVector2();
			this.mMoveCrabRightClaw = new OeVector2();
			this.Do_InitKit();
			this.Get_Kit().mPermEnemyType = 3;
			this.Get_Kit().mPermIsIgnoringGravity = true;
			// On death the kit calls Callback, which clears the arena of this boss's summons
			// before the core appears.
			this.Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(this.Callback);
			// Widens the death box to 1.5 times the body width while keeping its full height.
			this.Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
			this.Get_Kit().mPermDeathBoxPercentage.y = 1f;
			this.mTimerMoveChoose = new OeFrameTimer();
			this.mMoveChampionSpot = new OeVector2();
			this.mTimerMoveCrabWait = new OeFrameTimer();
			this.mTimerMoveCrabAction = new OeFrameTimer();
			this.mTimerMoveCrabCooldown = new OeFrameTimer();
			this.mTimerMoveBeetleWait = new OeFrameTimer();
			this.mTimerMoveBeetleCooldown = new OeFrameTimer();
			this.mTimerMoveChampionStartup = new OeFrameTimer();
			this.mTimerMoveChampionAction = new OeFrameTimer();
			this.mTimerMoveChampionCooldown = new OeFrameTimer();
			this.mTimerMoveSkullStartup = new OeFrameTimer();
			this.mTimerMoveSkullAction = new OeFrameTimer();
			this.mTimerMoveSkullWait = new OeFrameTimer();
			this.mTimerMoveSkullCooldown = new OeFrameTimer();
			this.mTimerMoveOrbWait = new OeFrameTimer();
			this.mTimerMoveOrbCooldown = new OeFrameTimer();
			this.mBounds = new OeRectangle();
		}

		public void Callback(object o)
		{
			// The spheroids go through Do_DestroyThingsByName, not the summon variant used for
			// every other name here, and the skull form clears them the same way.
			this.Do_DestroySummonsByName("BOSS_MEMORY_SPINNER");
			this.Do_DestroyThingsByName("BOSS_MEMORY_SPHEROID");
			this.Do_DestroySummonsByName("BOSS_MEMORY_BUBBLE");
			this.Do_DestroySummonsByName("BOSS_MEMORY_LARGE_BOMB");
			this.Do_DestroySummonsByName("BOSS_MEMORY_MISSILE");
			this.Do_DestroySummonsByName("BOSS_MEMORY_TRACKER");
			this.Do_DestroySummonsByName("BOSS_MEMORY_SIDEWINDER");
			this.Do_DestroySummonsByName("BOSS_CHAMPION_FIRE");
			this.Do_DestroySummonsByName(FdThing.STR_DEFAULT_ENEMY_BULLET);
			// Runs only after every listed summon and the default enemy bullets are removed.
			this.Do_SummonCore();
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();
			// Frame 0 is the orb image that ResetToOrb also restores.
			base.Do_SetImage(0, int.MinValue);
			this.Get_Kit().SetupIntro();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.Do_SetBossSeed();
			// mMove of -1 makes the first Do_Action call run MoveChoose, and the first-frame flag
			// is raised so the chosen form runs its one-time setup.
			this.mIsFirstFrameOfNewMove = true;
			this.mMove = -1;
			this.mStep = 0;
			this.mMoveGetter.Reset();
			this.mOrbMoveVelocity = 0f;
			this.mMoveCrabSidewinderCounter = 0;
			this.mMoveCrabSide = 0;
			this.mMoveCrabSidewinderSide = 0;
			this.mMoveCrabLeftClaw.Reset();
			this.mMoveCrabRightClaw.Reset();
			this.mMoveBeetleSide = 0;
			this.mMoveBeetleSlamVelocity = 0f;
			this.mMoveChampionSpot.Reset();
			this.mMoveChampionLargeBombCurrentVel = 0f;
			this.mMoveChampionSmallBombCurrentVel = 0f;
			this.mMoveChampionLargeBombPlayerAngle = 0.0;
			this.mMoveOrbEveryOther = false;
			// The orb circle starts at 90 degrees, a multiple of 90, so the first MoveOrb action
			// frame is already a spinner checkpoint.
			this.mMoveOrbDegree = 90f;
			this.mMoveOrbFlip = false;
			this.mMoveOrbCounter = 0;
			this.mBounds.Reset();
			// mBounds is the box the boss centre may occupy. It starts two tiles in from the
			// room's top-left, spans 26 by 13 tiles, then shrinks by half the boss size on each
			// side. For example, a 20-pixel-wide body moves x right by 10 and cuts the width by
			// 20.
			OeRectangle roomRectangle = this.Get_RoomRectangle();
			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
			this.mBounds.x = roomRectangle.GetLeft() + tileSize * 2;
			this.mBounds.y = roomRectangle.GetTop() + tileSize * 2;
			this.mBounds.width = tileSize * 26;
			this.mBounds.height = tileSize * 13;
			int halfWidth = base.Get_Width() / 2;
			int halfHeight = base.Get_Height() / 2;
			this.mBounds.x += halfWidth;
			this.mBounds.width -= halfWidth * 2;
			this.mBounds.y += halfHeight;
			this.mBounds.height -= halfHeight * 2;
			// Timer lengths come from tuning, so the move pacing is set by data. The blink logic
			// in the wait steps tests frame 60 exactly.
			base.Do_ResetFrameTimer(this.mTimerMoveChoose, base.Get_TuningAsInt("FRAMES_MOVE_CHOOSE_TIME"));
			base.Do_ResetFrameTimer(this.mTimerMoveCrabWait, base.Get_TuningAsInt("FRAMES_MOVE_CRAB_WAIT"));
			base.Do_ResetFrameTimer(this.mTimerMoveCrabAction, base.Get_TuningAsInt("FRAMES_MOVE_CRAB_ACTION"));
			base.Do_ResetFrameTimer(this.mTimerMoveCrabCooldown, base.Get_TuningAsInt("FRAMES_MOVE_CRAB_COOLDOWN"));
			base.Do_ResetFrameTimer(this.mTimerMoveBeetleWait, base.Get_TuningAsInt("FRAMES_MOVE_BEETLE_WAIT"));
			base.Do_ResetFrameTimer(this.mTimerMoveBeetleCooldown, base.Get_TuningAsInt("FRAMES_MOVE_BEETLE_COOLDOWN"));
			base.Do_ResetFrameTimer(this.mTimerMoveChampionStartup, base.Get_TuningAsInt("FRAMES_MOVE_CHAMPION_STARTUP"));
			base.Do_ResetFrameTimer(this.mTimerMoveChampionAction, base.Get_TuningAsInt("FRAMES_MOVE_CHAMPION_ACTION"));
			base.Do_ResetFrameTimer(this.mTimerMoveChampionCooldown, base.Get_TuningAsInt("FRAMES_MOVE_CHAMPION_COOLDOWN"));
			base.Do_ResetFrameTimer(this.mTimerMoveSkullStartup, base.Get_TuningAsInt("FRAMES_MOVE_SKULL_STARTUP"));
			base.Do_ResetFrameTimer(this.mTimerMoveSkullAction, base.Get_TuningAsInt("FRAMES_MOVE_SKULL_ACTION"));
			base.Do_ResetFrameTimer(this.mTimerMoveSkullWait, base.Get_TuningAsInt("FRAMES_MOVE_SKULL_WAIT"));
			base.Do_ResetFrameTimer(this.mTimerMoveSkullCooldown, base.Get_TuningAsInt("FRAMES_MOVE_SKULL_COOLDOWN"));
			base.Do_ResetFrameTimer(this.mTimerMoveOrbWait, base.Get_TuningAsInt("FRAMES_MOVE_ORB_WAIT"));
			base.Do_ResetFrameTimer(this.mTimerMoveOrbCooldown, base.Get_TuningAsInt("FRAMES_MOVE_ORB_COOLDOWN"));
			base.Do_PlayBossMusic("miscThemeBossMemory");
			base.Do_SetAsEnemy();
			base.Do_SetAsUsingBulletCollisionEngine();
		}

		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);
			this.Get_Kit().DrawBossBar(spriteBatch, "");
		}

		public override void Do_Action()
		{
			base.Do_Action();
			// Sent before any early return, so it goes out every frame, even during the intro and
			// death loops.
			this.Do_SendCreditsBroadcast(12);
			// While the intro, death loop or credits run, the function returns early, so neither a
			// move nor Do_UpdateKit runs that frame.
			if (this.Get_Kit().IntroLoop())
			{
				return;
			}
			if (this.Get_Kit().DeathLoop())
			{
				return;
			}
			if (this.Is_CreditsSequence())
			{
				return;
			}
			// The move getter is updated every active frame, even when no new move is being
			// picked.
			this.mMoveGetter.Update();
			switch (this.mMove)
			{
			case -1:
				this.MoveChoose();
				break;
			case 0:
				this.MoveCrab();
				break;
			case 1:
				this.MoveBeetle();
				break;
			case 2:
				this.MoveChampion();
				break;
			case 3:
				this.MoveSkull();
				break;
			case 4:
				this.MoveOrb();
				break;
			}
			// Runs after the move so the kit sees this frame's movement. HasTouchedCollisionX in
			// MoveBeetle depends on it.
			this.Do_UpdateKit();
		}

		/// <summary>
		/// Emits 8 orb spark particles whenever the level frame count passes the modulo-1 check.
		/// The travel and cooldown steps use it so the orb look has sparks.
		/// </summary>
		public void HandleOrbSparks()
		{
			if (base.Is_LevelFrameCountModulo(1, 0))
			{
				this.Do_AddParticles("BOSSMEMORYORBSPARKA", 8);
			}
		}

		public void ResetOrbSpeed()
		{
			this.mOrbMoveVelocity = 0f;
		}

		/// <summary>
		/// Called once per frame while the orb has not reached its target, so the speed ramps by
		/// 0.075 a frame and hits the cap of 6 after 80 frames. ResetOrbSpeed restarts it at each
		/// new form.
		/// </summary>
		public void OrbSpeedup()
		{
			this.mOrbMoveVelocity += 0.075f;
			this.mOrbMoveVelocity = OeMath.Min(this.mOrbMoveVelocity, 6f);
		}

		public void DestroyTrackers()
		{
			// Removes every tracker summon and shows the smoke effect named here. Each form calls
			// it on arrival, and MoveChoose calls it on picking.
			this.Do_DestroySummonsByName("BOSS_MEMORY_TRACKER", "GENMEDEXPLOSIONSMOKE");
		}

		public void SpawnTracker(int offsetX, int offsetY, bool isSlowEye)
		{
			// The tracker appears at the boss position plus the offset. Pass isSlowEye only for
			// the slow-eye variant; the summon is cast to FdThingBossSkullTracker for that.
			OeThing tracker = this.Do_BuildSummon(base.Get_X() + offsetX, base.Get_Y() + offsetY, true, null, "BOSS_MEMORY_TRACKER");
			if (isSlowEye)
			{
				((FdThingBossSkullTracker)tracker).SetupAsSlowEye();
			}
			this.Do_AddSummon(tracker);
			this.Do_PlaySound("bossSkullEyePopOut");
		}

		public void SuckPlayerIn()
		{
			// Pulls the player toward the horizontal centre at 0.7 a frame: rightward (+1) when on
			// the left half, leftward (-1) when on the right half.
			int direction = (!this.Get_Player().Is_OnRightSideOfScreen()) ? 1 : -1;
			this.Get_Player().Is_OnBottomSideOfScreen();
			float pullSpeed = 0.7f;
			this.Get_Player().Do_Move((float)direction, 0f, pullSpeed);
			// Every second frame, wind particles appear 232 pixels left and right of the camera
			// centre. Only the right-hand ones get an x influence of -1.
			if (base.Is_LevelFrameCountModulo(2, 0))
			{
				this.Do_AddParticles("BOSSSKULLWINDBIG", 2, (float)(this.Get_Camera().GetCenterX() - 232), (float)this.Get_Camera().GetCenterY());
				this.Do_AddParticles("BOSSSKULLWINDSMALL", 2, (float)(this.Get_Camera().GetCenterX() - 232), (float)this.Get_Camera().GetCenterY());
				for (int i = 0; i < 2; i++)
				{
					this.Do_AddParticle("BOSSSKULLWINDBIG", (float)(this.Get_Camera().GetCenterX() + 232), (float)this.Get_Camera().GetCenterY()).mInfluencedDirection.x = -1;
					this.Do_AddParticle("BOSSSKULLWINDSMALL", (float)(this.Get_Camera().GetCenterX() + 232), (float)this.Get_Camera().GetCenterY()).mInfluencedDirection.x = -1;
				}
			}
		}

		/// <summary>
		/// Sets claw offsets from the boss centre. With mMoveCrabSide at ±1, both claws sit at x =
		/// -side × 16, the right claw at y = +34 and the left at y = -34. For example, side 1 gives
		/// right (-16, 34) and left (-16, -34). With side 0 they spread horizontally to (34, 0) and
		/// (-34, 0).
		/// </summary>
		public void UpdateClaws()
		{
			int shortReach = 16;
			int longReach = 34;
			for (int i = 0; i < 2; i++)
			{
				int reachX = shortReach;
				int reachY = longReach;
				int signX = -this.mMoveCrabSide;
				int signY = (i != 1) ? 1 : -1;
				if (this.mMoveCrabSide == 0)
				{
					reachX = longReach;
					reachY = shortReach;
					signX = ((i != 1) ? 1 : -1);
					signY = 0;
				}
				// Index 0 writes the right claw and index 1 the left. The bullet loop in MoveCrab
				// uses the opposite mapping.
				OeVector2 claw = (i != 0) ? this.mMoveCrabLeftClaw : this.mMoveCrabRightClaw;
				claw.x = (float)(reachX * signX);
				claw.y = (float)(reachY * signY);
			}
		}

		public void SpawnBubble(float moveX, float moveY, float speed, float offsetX, float offsetY)
		{
			OeThing summon = this.Do_BuildSummon(base.Get_X() + offsetX, base.Get_Y() + offsetY, true, null, "BOSS_MEMORY_BUBBLE");
			FdThingBossCrabBubble bubble = (FdThingBossCrabBubble)summon;
			bubble.mDirectionX = moveX;
			bubble.mDirectionY = moveY;
			bubble.mSpeed = speed;
			this.Do_AddSummon(summon);
		}

		/// <summary>
		/// Step flow is 0 travel, 1 wait, 2 attack, 3 cooldown. The claws are recomputed every
		/// frame so the bullet origins follow mMoveCrabSide.
		/// </summary>
		public void MoveCrab()
		{
			this.UpdateClaws();
			int step = this.mStep;
			if (step != 0)
			{
				if (step != 1)
				{
					if (step != 2)
					{
						if (step == 3)
						{
							// All three timed forms revert to the orb look 15 frames into cooldown
							// and only then restart sparks.
							if (this.mTimerMoveCrabCooldown.mCurrentFrame == 15)
							{
								this.ResetToOrb();
							}
							if (this.mTimerMoveCrabCooldown.mCurrentFrame > 15)
							{
								this.HandleOrbSparks();
							}
							if (this.mTimerMoveCrabCooldown.Update())
							{
								this.mMove = -1;
							}
						}
					}
					else
					{
						// Frame 0 is a multiple of any frequency, so a sidewinder fires on the
						// first action frame. The frequency must be nonzero, since integer % 0
						// throws.
						if (this.mTimerMoveCrabAction.mCurrentFrame % base.Get_TuningAsInt("MOVE_CRAB_SIDEWINDER_FREQUENCY") == 0)
						{
							OeThing summon = this.Do_BuildSummon(base.Get_X(), base.Get_Y(), true, null, "BOSS_MEMORY_SIDEWINDER");
							FdThingBossChampionSidewinder sidewinder = (FdThingBossChampionSidewinder)summon;
							// Speed is the next table entry plus the tuned minimum. The counter
							// walks the 9 entries and wraps to 0 after index 8, so the pattern
							// repeats every 9 sidewinders.
							int speed = FdThingBossMemory.mMoveCrabSidewinderMoves[this.mMoveCrabSidewinderCounter] + base.Get_TuningAsInt("MOVE_CRAB_SIDEWINDER_MINIMUM_SPEED");
							this.mMoveCrabSidewinderCounter++;
							if (this.mMoveCrabSidewinderCounter > FdThingBossMemory.mMoveCrabSidewinderMoves.Length - 1)
							{
								this.mMoveCrabSidewinderCounter = 0;
							}
							sidewinder.Setup(speed);
							sidewinder.mDirectionY = this.mMoveCrabSidewinderSide;
							// The vertical side starts at -1 in the travel step and flips after
							// each shot, so sidewinders alternate up and down.
							this.mMoveCrabSidewinderSide = -this.mMoveCrabSidewinderSide;
							this.Do_AddSummon(summon);
						}
						float moveSpeed = 1f;
						int directionY = base.Get_DirectionToPlayerY();
						bool canMove = true;
						int margin = 32;
						float currentY = (float)base.Get_Y();
						// The boss follows the player vertically at 1 pixel a frame, but not
						// within 32 pixels of the bounds edge, not in the first 60 action frames,
						// and not once within 6 pixels of the player's y.
						if (directionY == 1 && currentY + moveSpeed > (float)(this.mBounds.GetBottom() - margin))
						{
							canMove = false;
						}
						if (directionY == -1 && currentY - moveSpeed < (float)(this.mBounds.GetTop() + margin))
						{
							canMove = false;
						}
						if (this.mTimerMoveCrabAction.mCurrentFrame < 60)
						{
							canMove = false;
						}
						if (canMove && base.Get_DistanceToPlayerY() > 6f)
						{
							base.Do_Move(0f, (float)directionY, moveSpeed);
						}
						// Frame 0 is skipped for claw bullets, so the first fast volley comes at
						// the first later multiple of the frequency.
						if (this.mTimerMoveCrabAction.mCurrentFrame != 0)
						{
							if (this.mTimerMoveCrabAction.mCurrentFrame % base.Get_TuningAsInt("MOVE_CRAB_FAST_BULLET_FREQUENCY") == 0)
							{
								float bulletSpeed = base.Get_TuningAsFloat("MOVE_CRAB_FAST_BULLET_SPEED");
								for (int i = 0; i < 2; i++)
								{
									OeVector2 claw = (i != 0) ? this.mMoveCrabRightClaw : this.mMoveCrabLeftClaw;
									// The claw columns grow over time: firstRow = 4 - frame/10,
									// clamped at 0. Frames 1–9 fire only row 4, frames 10–19 fire
									// rows 4 and 3, and from frame 40 all five rows fire.
									int firstRow = 5 - this.mTimerMoveCrabAction.mCurrentFrame / 10 - 1;
									firstRow = OeMath.Max(firstRow, 0);
									for (int j = 4; j >= firstRow; j--)
									{
										int rowOffset = 16 * j;
										// Rows are 16 pixels apart. The left claw's rows go toward
										// negative y from its -34 offset and the right claw's
										// toward positive y from +34, so the columns extend away
										// from the boss.
										float offsetY = claw.y + (float)((i == 0) ? -1 * rowOffset : rowOffset);
										float bulletX = (float)base.Get_X() + claw.x;
										float bulletY = (float)base.Get_Y() + offsetY;
										// Bullets more than 8 pixels outside the bounds top or
										// bottom are dropped rather than fired.
										if (bulletY > (float)(this.mBounds.GetTop() - 8) && bulletY < (float)(this.mBounds.GetBottom() + 8))
										{
											// Side -1 aims at 360 degrees and side 1 at 180, so
											// the two parked edges shoot in opposite directions.
											this.Do_ShootBulletAbsolute(bulletX, bulletY, FdThing.STR_DEFAULT_ENEMY_BULLET, false, (double)OeMath.ToRadians((float)(((this.mMoveCrabSide == -1) ? 270 : 90) + 90)), bulletSpeed, 0, 0f, 0f);
										}
									}
								}
							}
							int slowFrequency = base.Get_TuningAsInt("MOVE_CRAB_SLOW_BULLET_FREQUENCY");
							// The zero check comes first so the modulo never divides by zero when
							// slow bullets are tuned off.
							if (slowFrequency != 0 && this.mTimerMoveCrabAction.mCurrentFrame % slowFrequency == 0 && base.Get_TuningAsInt("MOVE_CRAB_SHOOTS_SLOW_BULLET") == 1)
							{
								this.Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0.0, base.Get_TuningAsFloat("MOVE_CRAB_SLOW_BULLET_SPEED"), 0f, 0f);
							}
						}
						if (this.mTimerMoveCrabAction.Update())
						{
							this.mStep = 3;
						}
					}
				}
				else
				{
					// The boss blinks for the first 60 wait frames. At frame 60 collision and
					// drawing come back on, undoing the travel step's mIgnoreAllCollision.
					if (this.mTimerMoveCrabWait.mCurrentFrame < 60)
					{
						this.Do_SetDrawDisabledByModuloOverHalf(4);
					}
					if (this.mTimerMoveCrabWait.mCurrentFrame == 60)
					{
						this.Get_Body().mIgnoreAllCollision = false;
						this.Do_SetDrawDisabled(false);
					}
					if (this.mTimerMoveCrabWait.Update())
					{
						this.mStep = 2;
					}
				}
			}
			else
			{
				this.HandleOrbSparks();
				if (this.mIsFirstFrameOfNewMove)
				{
					this.ResetOrbSpeed();
					this.mMoveCrabSidewinderCounter = 0;
					this.mMoveCrabSidewinderSide = -1;
					// Side 1 means the boss began on the left half or at the centre. It then parks
					// at the right edge, 14 pixels inside mBounds, and side -1 parks at the left
					// edge.
					this.mMoveCrabSide = ((base.Get_X() <= this.Get_RoomRectangle().GetCenterX()) ? 1 : -1);
					this.mIsFirstFrameOfNewMove = false;
				}
				int targetX = (this.mMoveCrabSide == -1) ? (this.mBounds.GetLeft() + 14) : (this.mBounds.GetRight() - 14);
				// Do_MoveSomewhere returning true marks arrival. Until then the orb keeps
				// accelerating through OrbSpeedup.
				if (base.Do_MoveSomewhere((float)targetX, (float)this.mBounds.GetCenterY(), this.mOrbMoveVelocity))
				{
					this.DestroyTrackers();
					this.Get_Body().SetWidth(46);
					this.Get_Body().SetHeight(46);
					this.Get_Body().mIgnoreAllCollision = true;
					base.Do_SetImage(0, 1);
					// The sprite is mirrored when the boss ends on the right side of the screen.
					base.Do_SetFlipX(base.Is_OnRightSideOfScreen());
					this.mStep = 1;
				}
				else
				{
					this.OrbSpeedup();
				}
			}
		}

		/// <summary>
		/// Step flow is 0 travel to a side, 1 wait, 2 horizontal slam until a wall is touched, 3
		/// cooldown.
		/// </summary>
		public void MoveBeetle()
		{
			int step = this.mStep;
			if (step != 0)
			{
				if (step != 1)
				{
					if (step != 2)
					{
						if (step == 3)
						{
							if (this.mTimerMoveBeetleCooldown.mCurrentFrame == 15)
							{
								this.ResetToOrb();
							}
							if (this.mTimerMoveBeetleCooldown.mCurrentFrame > 15)
							{
								this.HandleOrbSparks();
							}
							if (this.mTimerMoveBeetleCooldown.Update())
							{
								this.mMove = -1;
							}
						}
					}
					else if (this.Get_Kit().HasTouchedCollisionX())
					{
						// A wall hit ends the slam in one frame: shake, velocity reset, and a
						// bubble fan before cooldown.
						this.Do_PlaySound("genThudBig");
						this.Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1f);
						this.mMoveBeetleSlamVelocity = 0f;
						this.mStep = 3;
						this.Do_AddCameraShake(30, 0, 3, 0, 3);
						int bubbleAmount = this.Get_TuningAsInt("MOVE_BEETLE_BUBBLE_AMOUNT");
						float minimumSpeed = this.Get_TuningAsFloat("MOVE_BEETLE_BUBBLE_MINIMUM_SPEED");
						float speedMul = this.Get_TuningAsFloat("MOVE_BEETLE_BUBBLE_SPEED_MUL");
						// For n bubbles, entry i gets vertical direction 2i/n - 1 and speed
						// minimum + (i/n) × mul. With n = 4, the directions are -1, -0.5, 0, 0.5.
						// Each entry spawns a second bubble at half speed, so 2n bubbles appear,
						// 22 pixels behind the slam direction. With n of 0 the loop does not run.
						for (int i = 0; i < bubbleAmount; i++)
						{
							float fraction = 1f / (float)bubbleAmount;
							float spread = 2f;
							float moveY = fraction * (float)i * spread - spread / 2f;
							float bubbleSpeed = minimumSpeed + fraction * (float)i * speedMul;
							int offsetX = 22;
							this.SpawnBubble((float)this.mMoveBeetleSide, moveY, bubbleSpeed, (float)(-(float)this.mMoveBeetleSide * offsetX), 0f);
							this.SpawnBubble((float)this.mMoveBeetleSide, moveY, bubbleSpeed / 2f, (float)(-(float)this.mMoveBeetleSide * offsetX), 0f);
						}
					}
					else
					{
						float initialSpeed = this.Get_TuningAsFloat("MOVE_BEETLE_SLAM_INITIAL_SLAM_SPEED");
						// The slam moves in direction -side, away from the edge where the boss
						// parked, gaining the tuned acceleration each frame. It stops only on
						// HasTouchedCollisionX, not at mBounds.
						base.Do_Move(-(float)this.mMoveBeetleSide * (this.mMoveBeetleSlamVelocity + initialSpeed), 0f);
						this.mMoveBeetleSlamVelocity += this.Get_TuningAsFloat("MOVE_BEETLE_SLAM_ACCEL");
					}
				}
				else
				{
					if (this.mTimerMoveBeetleWait.mCurrentFrame < 60)
					{
						this.Do_SetDrawDisabledByModuloOverHalf(4);
					}
					if (this.mTimerMoveBeetleWait.mCurrentFrame == 60)
					{
						this.Get_Body().mIgnoreAllCollision = false;
						this.Do_SetDrawDisabled(false);
					}
					if (this.mTimerMoveBeetleWait.Update())
					{
						this.mStep = 2;
					}
				}
			}
			else
			{
				this.HandleOrbSparks();
				if (this.mIsFirstFrameOfNewMove)
				{
					// Bubbles left from an earlier beetle slam are removed with the BUBBLESIX
					// effect before the new approach.
					this.Do_DestroySummonsByName("BOSS_MEMORY_BUBBLE", "BUBBLESIX");
					this.ResetOrbSpeed();
					this.mMoveBeetleSide = ((base.Get_X() <= this.Get_RoomRectangle().GetCenterX()) ? 1 : -1);
					this.mIsFirstFrameOfNewMove = false;
				}
				int margin = 32;
				int targetX = (this.mMoveBeetleSide == -1) ? (this.mBounds.GetLeft() + margin) : (this.mBounds.GetRight() - margin);
				// The target y follows the player's height, clamped 16 pixels inside mBounds, so
				// it can shift every frame during travel.
				float targetY = base.Get_PlayerY();
				int verticalMargin = 16;
				targetY = OeMath.Max(targetY, (float)(this.mBounds.GetTop() + verticalMargin));
				targetY = OeMath.Min(targetY, (float)(this.mBounds.GetBottom() - verticalMargin));
				if (base.Do_MoveSomewhere((float)targetX, targetY, this.mOrbMoveVelocity))
				{
					this.DestroyTrackers();
					this.Get_Body().mIgnoreAllCollision = true;
					this.Get_Body().SetWidth(46);
					this.Get_Body().SetHeight(46);
					base.Do_SetImage(0, 2);
					base.Do_SetFlipX(-this.mMoveBeetleSide);
					this.mStep = 1;
				}
				else
				{
					this.OrbSpeedup();
				}
			}
		}

		/// <summary>
		/// The skull runs its steps out of numeric order: 0 travel, then 2 wait, then 1 attack,
		/// then 3 cooldown.
		/// </summary>
		public void MoveSkull()
		{
			base.Do_SetFlipX(false);
			// Missiles and bullet rings come from 10 pixels below the boss centre.
			int offsetX = 0;
			int offsetY = 10;
			int step = this.mStep;
			if (step != 0)
			{
				if (step != 1)
				{
					if (step != 2)
					{
						if (step == 3)
						{
							if (this.mTimerMoveSkullCooldown.mCurrentFrame == 15)
							{
								this.ResetToOrb();
							}
							if (this.mTimerMoveSkullCooldown.mCurrentFrame > 15)
							{
								this.HandleOrbSparks();
							}
							if (this.mTimerMoveSkullCooldown.Update())
							{
								this.mMove = -1;
							}
						}
					}
					else
					{
						if (this.mTimerMoveSkullWait.mCurrentFrame < 60)
						{
							this.Do_SetDrawDisabledByModuloOverHalf(4);
						}
						if (this.mTimerMoveSkullWait.mCurrentFrame == 60)
						{
							this.Do_SetDrawDisabled(false);
							this.Get_Body().mIgnoreAllCollision = false;
						}
						if (this.mTimerMoveSkullWait.Update())
						{
							this.mStep = 1;
						}
					}
				}
				else
				{
					// Frame 0 and every 240th frame match both the 60 and 80 checks, so two drips
					// fall on those frames.
					if (this.mTimerMoveSkullAction.mCurrentFrame % 60 == 0)
					{
						this.Do_AddParticle("GENDRIP", (float)base.Get_X() - 8f + (float)base.Get_SeededRandom().NextInt(16), (float)base.Get_Y() + 32f).mInfluencedDepth = 0.5f;
					}
					if (this.mTimerMoveSkullAction.mCurrentFrame % 80 == 0)
					{
						this.Do_AddParticle("GENDRIP", (float)base.Get_X() - 8f + (float)base.Get_SeededRandom().NextInt(16), (float)base.Get_Y() + 32f).mInfluencedDepth = 0.5f;
					}
					// The player is pulled toward the screen centre on every attack frame,
					// including the telegraph frames before the startup frame.
					this.SuckPlayerIn();
					int frame = this.mTimerMoveSkullAction.mCurrentFrame;
					if (frame == 0)
					{
						this.Do_PlaySound("bossSkullWind");
					}
					int startupFrame = this.Get_TuningAsInt("MOVE_SKULL_STARTUP_FRAME");
					if (frame >= startupFrame)
					{
						// elapsed counts from the tuned startup frame, so the missile and bullet
						// cadences start at 0 there. Both frequencies must be nonzero for the
						// modulo.
						int elapsed = frame - startupFrame;
						int missileFrequency = this.Get_TuningAsInt("MOVE_SKULL_MISSILE_FREQUENCY");
						if (elapsed % missileFrequency == 0)
						{
							this.Do_PlaySound("bossBeetleLayEgg");
							OeThing summon = this.Do_BuildSummon(base.Get_X() + offsetX, base.Get_Y() + offsetY, true, null, "BOSS_MEMORY_MISSILE");
							FdThingEnemyMissile missile = (FdThingEnemyMissile)summon;
							// Missile direction rotates every 70 elapsed frames through up (-y),
							// +x, down (+y), -x, a cycle of 280. For example, elapsed 150 gives
							// 150/70 = 2, which is +y.
							int quarter = elapsed / 70 % 4;
							int directionX = 0;
							int directionY = 0;
							switch (quarter)
							{
							case 0:
								directionY = -1;
								break;
							case 1:
								directionX = 1;
								break;
							case 2:
								directionY = 1;
								break;
							case 3:
								directionX = -1;
								break;
							}
							missile.Setup(directionX, directionY);
							missile.mSpeed = this.Get_TuningAsFloat("MOVE_SKULL_MISSILE_SPEED");
							this.Do_AddSummon(summon);
						}
						int bulletFrequency = this.Get_TuningAsInt("MOVE_SKULL_BULLET_FREQUENCY");
						if (elapsed % bulletFrequency == 0)
						{
							// Each volley happens when elapsed = k × frequency, so the third
							// argument is k × frequency / (frequency / 2) = 2k. It grows by 2 per
							// volley.
							this.Do_Shoot360(this.Get_TuningAsInt("MOVE_SKULL_BULLET_AMOUNT"), this.Get_TuningAsFloat("MOVE_SKULL_BULLET_SPEED"), (float)elapsed / ((float)bulletFrequency / 2f), (float)offsetX, (float)offsetY);
						}
					}
					else
					{
						this.Do_AddParticles("BOSSMEMORYSHOTTELEGRAPHVERTICAL", 4, (float)base.Get_X(), (float)base.Get_Y() + 8f);
						this.Do_AddParticles("BOSSMEMORYSHOTTELEGRAPHHORIZONTAL", 4, (float)base.Get_X(), (float)base.Get_Y() + 8f);
					}
					if (this.mTimerMoveSkullAction.Update())
					{
						this.mStep = 3;
					}
				}
			}
			else
			{
				this.HandleOrbSparks();
				if (this.mIsFirstFrameOfNewMove)
				{
					this.ResetOrbSpeed();
					this.mIsFirstFrameOfNewMove = false;
				}
				if (base.Do_MoveSomewhere((float)this.mBounds.GetCenterX(), (float)this.mBounds.GetCenterY(), this.mOrbMoveVelocity))
				{
					// The skull clears spinners, spheroids, missiles and sidewinders before its
					// own attack starts.
					this.Do_DestroySummonsByName("BOSS_MEMORY_SPINNER", "GENMEDEXPLOSIONSMOKE");
					this.Do_DestroyThingsByName("BOSS_MEMORY_SPHEROID", "GENMEDEXPLOSIONSMOKE");
					this.Do_DestroySummonsByName("BOSS_MEMORY_MISSILE", "GENMEDEXPLOSIONSMOKE");
					this.Do_DestroySummonsByName("BOSS_MEMORY_SIDEWINDER", "GENMEDEXPLOSIONSMOKE");
					this.DestroyTrackers();
					this.Get_Body().SetWidth(48);
					this.Get_Body().SetHeight(48);
					this.Get_Body().mIgnoreAllCollision = true;
					base.Do_SetImage(0, 3);
					this.mStep = 2;
				}
				else
				{
					this.OrbSpeedup();
				}
			}
		}

		/// <summary>
		/// Step flow is 0 travel to a random spot, 1 startup blink, 2 bombs then trackers then
		/// walking, 3 cooldown. The boss faces the player through steps 1 to 3.
		/// </summary>
		public void MoveChampion()
		{
			int step = this.mStep;
			if (step != 0)
			{
				if (step != 1)
				{
					if (step != 2)
					{
						if (step == 3)
						{
							base.Do_FacePlayer(false);
							if (this.mTimerMoveChampionCooldown.mCurrentFrame == 15)
							{
								this.ResetToOrb();
							}
							if (this.mTimerMoveChampionCooldown.mCurrentFrame > 15)
							{
								this.HandleOrbSparks();
							}
							if (this.mTimerMoveChampionCooldown.Update())
							{
								this.mMove = -1;
							}
						}
					}
					else
					{
						base.Do_FacePlayer(false);
						int offsetX = 0;
						int offsetY = 0;
						int firstBombFrame = 10;
						int secondBombFrame = 30;
						float angleOffset = -45f;
						float bombSpeed = 1.5f;
						int frame = this.mTimerMoveChampionAction.mCurrentFrame;
						int startMovingFrame = this.Get_TuningAsInt("MOVE_CHAMPION_FRAME_TO_START_MOVING");
						// Bombs launch only at action frames 10 and 30. Frame 10 fires from (-24,
						// -2) at -45 degrees from the stored player angle, and frame 30 fires from
						// (24, -2) at +45.
						if (frame <= secondBombFrame)
						{
							if (frame == firstBombFrame || frame == secondBombFrame)
							{
								if (frame == firstBombFrame)
								{
									offsetX = -24;
									offsetY = -2;
									angleOffset = -45f;
									bombSpeed = this.Get_TuningAsFloat("MOVE_CHAMPION_FIRST_BOMB_SPEED");
								}
								if (frame == secondBombFrame)
								{
									offsetX = 24;
									offsetY = -2;
									angleOffset = -angleOffset;
									bombSpeed = this.Get_TuningAsFloat("MOVE_CHAMPION_SECOND_BOMB_SPEED");
								}
								bool shootBomb = true;
								// When the second bomb is tuned off, frame 30 fires a 16-bullet
								// ring at speed 1 from the same offset instead. The sound and
								// flash still play.
								if (frame == secondBombFrame && this.Get_TuningAsInt("MOVE_CHAMPION_SHOOT_SECOND_BOMB") != 1)
								{
									shootBomb = false;
								}
								if (shootBomb)
								{
									OeThing summon = this.Do_BuildSummon(base.Get_X() + offsetX, base.Get_Y() + offsetY, true, null, "BOSS_MEMORY_LARGE_BOMB");
									FdThingBossChampionLargeBomb bomb = (FdThingBossChampionLargeBomb)summon;
									// The bombs aim from the angle recorded when step 1 ended, not
									// the player's current position, so the two bombs straddle
									// that old line.
									base.Get_VectorFromRadianAngle(this.mMoveChampionLargeBombPlayerAngle + OeMath.ToRadians(angleOffset), bomb.mDirection);
									bomb.mCurrentAccel = bombSpeed;
									this.Do_AddSummon(summon);
								}
								else
								{
									this.Do_Shoot360(FdThing.STR_DEFAULT_ENEMY_BULLET, 16, 1f, 0f, (float)offsetX, (float)offsetY);
								}
								this.Do_PlaySound("bossChampBombLaunch");
								this.Do_AddParticle("GENFIREFLASH16", base.Get_X() + offsetX, base.Get_Y() + offsetY);
								this.Do_AddParticle("GENFIREFLASH16GLOW", base.Get_X() + offsetX, base.Get_Y() + offsetY);
							}
							if (this.mTimerMoveChampionAction.mCurrentFrame % 60 == 0)
							{
								this.Do_AddParticle("GENDRIP", base.Get_X() + base.Get_DirectionToPlayerX() * 2, base.Get_Y() + 12f);
							}
							if (this.mTimerMoveChampionAction.mCurrentFrame % 80 == 0)
							{
								this.Do_AddParticle("GENDRIP", base.Get_X() + base.Get_DirectionToPlayerX() * 2, base.Get_Y() + 12f);
							}
						}
						else if (this.mTimerMoveChampionAction.mCurrentFrame >= startMovingFrame)
						{
							if (this.mTimerMoveChampionAction.mCurrentFrame % 60 == 0)
							{
								this.Do_AddParticle("GENDRIP", base.Get_X() + base.Get_DirectionToPlayerX() * 2, base.Get_Y() + 12f).mConstant.x = base.Get_TuningAsFloat("MOVE_CHAMPION_MOVE_SPEED") * (float)base.Get_DirectionToPlayerX();
							}
							if (this.mTimerMoveChampionAction.mCurrentFrame % 80 == 0)
							{
								this.Do_AddParticle("GENDRIP", base.Get_X() + base.Get_DirectionToPlayerX() * 2, base.Get_Y() + 12f).mConstant.x = base.Get_TuningAsFloat("MOVE_CHAMPION_MOVE_SPEED") * (float)base.Get_DirectionToPlayerX();
							}
							base.Do_FacePlayer(false);
							base.Do_MoveToPlayer(base.Get_TuningAsFloat("MOVE_CHAMPION_MOVE_SPEED"));
							if (base.Get_TuningAsInt("MOVE_CHAMPION_SHOOTS_BULLETS") == 1 && this.mTimerMoveChampionAction.mCurrentFrame % base.Get_TuningAsInt("MOVE_CHAMPION_SHOT_FREQUENCY") == 0)
							{
								this.Do_PlaySound("genEnemyShotWeak");
								if (base.Get_TuningAsInt("MOVE_CHAMPION_IS_SHOTGUN") == 1)
								{
									this.Do_ShotgunShot("OBJECT_BULLET_ORBITER", 5f, base.Get_TuningAsFloat("MOVE_CHAMPION_BULLET_SPEED"), (float)(base.Get_FacingDirection() * 12), -4f);
								}
								else
								{
									this.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0.0, base.Get_TuningAsFloat("MOVE_CHAMPION_BULLET_SPEED"), (float)(base.Get_FacingDirection() * 12), -4f);
								}
							}
						}
						else if (this.mTimerMoveChampionAction.mCurrentFrame == startMovingFrame - 40)
						{
							if (base.Get_TuningAsInt("MOVE_CHAMPION_SPAWN_SECOND_TRACKER") == 1)
							{
								this.SpawnTracker(20, 0, true);
							}
						}
						else if (this.mTimerMoveChampionAction.mCurrentFrame == startMovingFrame - 20)
						{
							this.SpawnTracker(-20, 0, false);
						}
						if (this.mTimerMoveChampionAction.Update())
						{
							this.mStep = 3;
						}
					}
				}
				else
				{
					base.Do_FacePlayer(false);
					if (this.mTimerMoveChampionStartup.mCurrentFrame < 60)
					{
						this.Do_SetDrawDisabledByModuloOverHalf(4);
						float accel = this.Get_TuningAsFloat("MOVE_CHAMPION_ACCEL");
						float maxSpeed = this.Get_TuningAsFloat("MOVE_CHAMPION_MAX_SPEED");
						this.mMoveChampionLargeBombCurrentVel = OeMath.Max(this.mMoveChampionLargeBombCurrentVel, 0f);
						this.mMoveChampionLargeBombCurrentVel = OeMath.Min(this.mMoveChampionLargeBombCurrentVel * accel, maxSpeed);
					}
					if (this.mTimerMoveChampionStartup.mCurrentFrame == 60)
					{
						this.Get_Body().mIgnoreAllCollision = false;
						this.Do_SetDrawDisabled(false);
					}
					// The player angle for both bombs is captured here, once, on the last startup
					// frame.
					if (this.mTimerMoveChampionStartup.Update())
					{
						this.mMoveChampionLargeBombPlayerAngle = base.Get_AngleToPlayer();
						this.mMoveChampionLargeBombCurrentVel = 0f;
						this.mStep = 2;
					}
				}
			}
			else
			{
				this.HandleOrbSparks();
				if (this.mIsFirstFrameOfNewMove)
				{
					this.ResetOrbSpeed();
					// The spot is picked in the middle half of mBounds and retried while within 80
					// pixels of the boss. Attempts stop after 51 tries, and the last spot is then
					// used even if it is close.
					int attempts = 0;
					do
					{
						this.mMoveChampionSpot.x = (float)(this.mBounds.GetLeft() + this.mBounds.width / 4 + base.Get_SeededRandom().NextInt(this.mBounds.width / 2));
						this.mMoveChampionSpot.y = (float)(this.mBounds.GetTop() + this.mBounds.height / 4 + base.Get_SeededRandom().NextInt(this.mBounds.height / 2));
						attempts++;
					}
					while (base.Get_DistanceFromSomewhere(this.mMoveChampionSpot.x, this.mMoveChampionSpot.y) < 80.0 && attempts <= 50);
					this.mIsFirstFrameOfNewMove = false;
				}
				if (base.Do_MoveSomewhere(this.mMoveChampionSpot.x, this.mMoveChampionSpot.y, this.mOrbMoveVelocity))
				{
					this.DestroyTrackers();
					this.Get_Body().mIgnoreAllCollision = true;
					this.Get_Body().SetWidth(20);
					this.Get_Body().SetHeight(28);
					base.Do_SetImage(0, 4);
					base.Do_FacePlayer(false);
					this.mStep = 1;
				}
				else
				{
					this.OrbSpeedup();
				}
			}
		}

		public void MoveOrb()
		{
			// Same sparks as HandleOrbSparks, but applied in every step, since this form never
			// leaves the orb look.
			if (base.Is_LevelFrameCountModulo(1, 0))
			{
				this.Do_AddParticles("BOSSMEMORYORBSPARKA", 8);
			}
			int step = this.mStep;
			if (step != 0)
			{
				if (step != 1)
				{
					if (step != 2)
					{
						if (step == 3)
						{
							// The orb cooldown only waits: there is no ResetToOrb or sparks gate,
							// since the look never changed.
							if (this.mTimerMoveOrbCooldown.Update())
							{
								this.mMove = -1;
							}
						}
					}
					else
					{
						// Spinner checkpoints need mMoveOrbDegree to land exactly on multiples of
						// 90, so the tuned rotation speed must step onto them exactly in float.
						if (this.mMoveOrbDegree % 90f == 0f)
						{
							// The flip flag skips alternate checkpoints, so the counter rises once
							// per 180 degrees. Trace: at 90 the counter becomes 1 and a spinner
							// spawns, at 180 only the flag flips, at 270 the counter becomes 2.
							if (!this.mMoveOrbFlip)
							{
								this.mMoveOrbCounter++;
								// With MOVE_ORB_EVERY_OTHER at 1, the spinner is skipped on every
								// second counted checkpoint. Otherwise each counted checkpoint
								// spawns one.
								if (base.Get_TuningAsInt("MOVE_ORB_EVERY_OTHER") != 1 || !this.mMoveOrbEveryOther)
								{
									this.Do_PlaySound("bossMemorySpheroidShot");
									this.Do_AddSummon(this.Do_BuildSummon(base.Get_X(), base.Get_Y(), true, null, "BOSS_MEMORY_SPINNER"));
								}
								this.mMoveOrbEveryOther = !this.mMoveOrbEveryOther;
							}
							this.mMoveOrbFlip = !this.mMoveOrbFlip;
						}
						// On reaching the limit, the circle state is reset for the next orb move
						// and no circle step is taken this frame.
						if (this.mMoveOrbCounter >= base.Get_TuningAsInt("MOVE_ORB_SPINNER_LIMIT"))
						{
							this.mMoveOrbEveryOther = false;
							this.mMoveOrbCounter = 0;
							this.mMoveOrbFlip = false;
							this.mMoveOrbDegree = 90f;
							this.mStep = 3;
						}
						else
						{
							base.Do_MoveCircle(this, this.mMoveOrbDegree, 0f, base.Get_TuningAsFloat("MOVE_ORB_RADIUS"), false, true);
							this.mMoveOrbDegree += base.Get_TuningAsFloat("MOVE_ORB_ROTATION_SPEED");
						}
					}
				}
				else if (this.mTimerMoveOrbWait.Update())
				{
					this.mStep = 2;
				}
			}
			else
			{
				if (this.mIsFirstFrameOfNewMove)
				{
					this.ResetOrbSpeed();
					// Sidewinders from an earlier crab attack are destroyed before the orb heads
					// to the centre.
					this.Do_DestroySummonsByName("BOSS_MEMORY_SIDEWINDER", "GENMEDEXPLOSIONSMOKE");
					this.mIsFirstFrameOfNewMove = false;
				}
				if (base.Do_MoveSomewhere((float)this.mBounds.GetCenterX(), (float)this.mBounds.GetCenterY(), this.mOrbMoveVelocity))
				{
					this.DestroyTrackers();
					this.mStep = 1;
				}
				else
				{
					this.OrbSpeedup();
				}
			}
		}

		public void MoveChoose()
		{
			base.Do_SetColor(OeColor.WHITE);
			this.HandleOrbSparks();
			// A new form is picked only when the choose timer completes. Until then the boss shows
			// white with sparks.
			if (this.mTimerMoveChoose.Update())
			{
				this.DestroyTrackers();
				this.Do_PlaySound("bossMemoryTransform");
				base.Do_FacePlayer(false);
				// Constraint 4 is added on the getter before the first pick of the fight.
				if (this.mMoveGetter.mTotalMovesCounter == 0)
				{
					this.mMoveGetter.AddConstraint(4);
				}
				this.mMove = this.mMoveGetter.GetMove(base.Get_SeededRandom());
				// The first-frame flag and step 0 make the chosen routine run its one-time setup
				// on the next frame.
				this.mIsFirstFrameOfNewMove = true;
				this.mStep = 0;
			}
		}

		/// <summary>
		/// Restores the orb image and the 20 by 20 body. The timed forms call this at cooldown
		/// frame 15.
		/// </summary>
		public void ResetToOrb()
		{
			this.Do_PlaySound("bossMemoryRevertToOrb");
			base.Do_SetImage(0, 0);
			this.Get_Body().SetWidth(20);
			this.Get_Body().SetHeight(20);
		}

		/// <summary>
		/// These sizes match the literals passed to SetWidth and SetHeight in each form. The forms
		/// use the literals directly, so changing a constant here alone does not resize anything.
		/// </summary>
		public const int CRAB_WIDTH = 46;

		public const int CRAB_HEIGHT = 46;

		public const int BEETLE_WIDTH = 46;

		public const int BEETLE_HEIGHT = 46;

		public const int SKULL_WIDTH = 48;

		public const int SKULL_HEIGHT = 48;

		public const int CHAMPION_WIDTH = 20;

		public const int CHAMPION_HEIGHT = 28;

		public const int ORB_WIDTH = 20;

		public const int ORB_HEIGHT = 20;

		/// <summary>
		/// The Do_Action switch maps these values. -1 means no form is active and MoveChoose runs.
		/// </summary>
		public const int MOVE_CHOOSE = -1;

		public const int MOVE_CRAB = 0;

		public const int MOVE_BEETLE = 1;

		public const int MOVE_CHAMPION = 2;

		public const int MOVE_SKULL = 3;

		public const int MOVE_ORB = 4;

		public const int STEP_CRAB_STARTUP = 0;

		public const int STEP_CRAB_WAIT = 1;

		public const int STEP_CRAB_ACTION = 2;

		public const int STEP_CRAB_COOLDOWN = 3;

		public const int STEP_BEETLE_STARTUP = 0;

		public const int STEP_BEETLE_WAIT = 1;

		public const int STEP_BEETLE_ACTION = 2;

		public const int STEP_BEETLE_COOLDOWN = 3;

		public const int STEP_CHAMPION_STARTUP = 0;

		public const int STEP_CHAMPION_WAIT = 1;

		public const int STEP_CHAMPION_ACTION = 2;

		public const int STEP_CHAMPION_COOLDOWN = 3;

		/// <summary>
		/// The skull numbers its wait as 2 and its attack as 1, and MoveSkull runs 0, 2, 1, 3 in
		/// that order.
		/// </summary>
		public const int STEP_SKULL_STARTUP = 0;

		public const int STEP_SKULL_ACTION = 1;

		public const int STEP_SKULL_WAIT = 2;

		public const int STEP_SKULL_COOLDOWN = 3;

		public const int STEP_ORB_STARTUP = 0;

		public const int STEP_ORB_WAIT = 1;

		public const int STEP_ORB_ACTION = 2;

		public const int STEP_ORB_COOLDOWN = 3;

		/// <summary>
		/// Raised when a form is picked. Each form's travel step clears it after its one-time
		/// setup.
		/// </summary>
		public bool mIsFirstFrameOfNewMove;

		/// <summary>
		/// Active form, -1 while choosing. Cooldown steps set it back to -1.
		/// </summary>
		public int mMove;

		/// <summary>
		/// Step within the active form. It is set to 0 whenever a form is picked.
		/// </summary>
		public int mStep;

		public OeMoveGetter mMoveGetter;

		/// <summary>
		/// Speed additions for crab sidewinders, added to the tuned minimum and read in order with
		/// wraparound.
		/// </summary>
		public static int[] mMoveCrabSidewinderMoves = new int[]
		{
			0,
			2,
			1,
			2,
			1,
			0,
			1,
			0,
			2
		};

		/// <summary>
		/// Shared orb travel speed for all forms. It resets to 0 at each form's start and rises to
		/// at most 6.
		/// </summary>
		public float mOrbMoveVelocity;

		public int mMoveCrabSidewinderCounter;

		/// <summary>
		/// Parked side of the crab, +1 or -1. It sets claw placement, the parked edge and the
		/// bullet angle.
		/// </summary>
		public int mMoveCrabSide;

		/// <summary>
		/// Vertical direction of the next sidewinder. It flips after each one.
		/// </summary>
		public int mMoveCrabSidewinderSide;

		public OeVector2 mMoveCrabLeftClaw;

		public OeVector2 mMoveCrabRightClaw;

		/// <summary>
		/// Parked side of the beetle, +1 or -1. The slam runs in direction -side and bubbles fly
		/// toward +side.
		/// </summary>
		public int mMoveBeetleSide;

		public float mMoveBeetleSlamVelocity;

		public OeVector2 mMoveChampionSpot;

		public float mMoveChampionLargeBombCurrentVel;

		public float mMoveChampionSmallBombCurrentVel;

		/// <summary>
		/// Player angle in radians, recorded at the end of champion startup and used for both bomb
		/// directions.
		/// </summary>
		public double mMoveChampionLargeBombPlayerAngle;

		public bool mMoveOrbEveryOther;

		public float mMoveOrbDegree;

		/// <summary>
		/// Skips every second 90-degree checkpoint in MoveOrb.
		/// </summary>
		public bool mMoveOrbFlip;

		/// <summary>
		/// Counted checkpoints in the current orb attack, compared against MOVE_ORB_SPINNER_LIMIT.
		/// </summary>
		public int mMoveOrbCounter;

		/// <summary>
		/// Allowed area for the boss centre, recomputed in Do_JustStarted from the room and the
		/// boss size.
		/// </summary>
		public OeRectangle mBounds;

		/// <summary>
		/// Each timer's length is loaded from tuning in Do_JustStarted. Its current frame drives
		/// the per-frame checks in its form.
		/// </summary>
		public OeFrameTimer mTimerMoveChoose;

		public OeFrameTimer mTimerMoveCrabWait;

		public OeFrameTimer mTimerMoveCrabAction;

		public OeFrameTimer mTimerMoveCrabCooldown;

		public OeFrameTimer mTimerMoveBeetleWait;

		public OeFrameTimer mTimerMoveBeetleCooldown;

		public OeFrameTimer mTimerMoveChampionStartup;

		public OeFrameTimer mTimerMoveChampionAction;

		public OeFrameTimer mTimerMoveChampionCooldown;

		public OeFrameTimer mTimerMoveSkullStartup;

		public OeFrameTimer mTimerMoveSkullAction;

		public OeFrameTimer mTimerMoveSkullWait;

		public OeFrameTimer mTimerMoveSkullCooldown;

		public OeFrameTimer mTimerMoveOrbWait;

		public OeFrameTimer mTimerMoveOrbCooldown;
	}
}
