/*
 * Enemy surrounded by a rotating ring of ENEMY_SPHEROID summons, one per slot from 0 to
 * SPHEROIDS_AMOUNT - 1, matched by tag. In the attack step it moves toward the player, advances
 * mDegree, and places each living summon on its ring slot. It rebuilds missing summons once their
 * restore timers fire, and shoots a big bullet with a recoil push at fixed points of mTimerShoot's
 * cycle. mRestoreTimers must already exist from Do_JustReset when Do_JustStarted forces the first
 * ring. On death every ring summon is marked complete.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Enemy
{
	/// <summary>
	/// Description of FdThingEnemySpheroidKing.
	/// </summary>
	class FdThingEnemySpheroidKing : FdThing
	{
		public const int STEP_IDLE      = 0;
		public const int STEP_ATTACK    = 1;

		public int mStep;
		public int mReboundDirection;
		public int mDegree;
		public float mReboundAccel;

		public double mAngleToPlayer;
		public bool mRebound;
		public bool mAngleIsLocked;

		public OeFrameTimer[] mRestoreTimers;
		public OeFrameTimer mTimerShoot;

		/// <summary>
		/// Angle between neighbouring slots, using integer division: 4 spheroids give 90 and 7 give
		/// 51.
		/// </summary>
		public int GetDiff()
		{
			return 360 / this.GetMagicAmount();
		}
		public int GetRadiusAmount()
		{
			return this.Get_TuningAsInt("SPHEROIDS_RADIUS");
		}
		public int GetMagicAmount()
		{
			return this.Get_TuningAsInt("SPHEROIDS_AMOUNT");
		}
		public FdThingEnemySpheroidKing()
		{
			this.mTimerShoot = new OeFrameTimer();

			Do_InitKit();

			this.Get_Kit().mPermIsIgnoringGravity       = true;
			this.Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(Callback);

			this.Get_Kit().mPermEnemyType = 1;
			this.Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
			this.Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			if (this.mStep == STEP_IDLE)
				this.Do_DrawLineOfSight(spriteBatch);
		}

		/// <summary>
		/// Death callback; Do_Action's death loop repeats the same sweep on its first death frame.
		/// </summary>
		public void Callback(object caller)
		{
			for (int i = 0; i < this.GetMagicAmount(); i ++)
				this.Destroy(i);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			this.mStep           = STEP_IDLE;

			this.mReboundDirection = 0;
			this.mDegree = 0;
			this.mReboundAccel = 0f;
			this.mAngleToPlayer = 0.0;
			this.mRebound = false;
			this.mAngleIsLocked = false;

			Do_ResetFrameTimer(this.mTimerShoot, this.Get_TuningAsInt("FRAMES_TIMER_SHOOT"));
			this.mTimerShoot.SetToTwoFourths();

			this.Get_Body().mIgnoreBakedCollision       = false;
			this.Get_Body().mCannotBePushed             = true;

			// Forced build at start: every marked empty slot gets a summon at once, without
			// waiting on its restore timer.
			this.RestoreMagics(true);

			this.Do_SetAsEnemy();
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();

			// Allocated once, sized from SPHEROIDS_AMOUNT at that moment; later resets keep the
			// same timers.
			if (this.mRestoreTimers == null)
			{
				this.mRestoreTimers = new OeFrameTimer[this.GetMagicAmount()];

				for (int i = 0; i < this.mRestoreTimers.Length; i ++)
					this.mRestoreTimers[i] = new OeFrameTimer(this.Get_TuningAsInt("FRAMES_RESTORE_TIMER_TIME"));
			}


			//.......//
			this.Get_Body().ForceMoveY(0f);
		}

		public override void Do_Action()
		{
			base.Do_Action();

			//=============//
			if (Get_Kit().DeathLoop())
			{
				// Destroys the ring once, on the first death frame, rather than on every frame of
				// the death loop.
				if (Get_Kit().mDeathCounter == 1)
				{
					for (int i = 0; i < this.GetMagicAmount(); i ++)
						this.Destroy(i);
				}

				return;
			}
			//=============//

			if (Is_CreditsSequence())
			{
				Do_SetFlipX(true);
 				this.Do_SetImage(0, 0);
 				return;
			}

			//======================================================//
			switch (this.mStep)
			{
				//======================================================//
				case STEP_IDLE:
					//=======================//
					this.Do_IdleCircle(0.1f, false);

					this.mStep = this.Do_DefaultIdleRoutine(mStep, STEP_ATTACK, this.Get_Kit());
					//=======================//
					break;

 				//======================================================//
 				//....... as it rotates it moves forward...
				case STEP_ATTACK:
					//=================//
					this.Do_MoveToPlayer(this.Get_TuningAsFloat("MOVE_SPEED"));
					this.mDegree += this.Get_TuningAsInt("ROTATION_SPEED");

					//........//
					if (this.mRebound == true)
					{
						// Recoil pushes opposite the player in X, starting at 2 and dropping 0.1
						// per frame, so it lasts about twenty frames.
						this.Do_Move(this.mReboundDirection * this.mReboundAccel, 0);
						this.mReboundAccel -= 0.1f;

						if (this.mReboundAccel < 0f)
						{
							this.mRebound = false;
						}
					}

					//........//
					if (this.mTimerShoot.mCurrentFrame == this.mTimerShoot.mFrameLimit - 60)
					{
						this.Do_PlaySound("enemySpheroidKingCharging");
						this.Do_SetImage(0, 1);
					}

					// From here both aim and facing are frozen, so the shot uses this captured
					// angle, not the player's angle when it fires.
					if (this.mTimerShoot.mCurrentFrame == this.mTimerShoot.mFrameLimit - 40)
					{
						this.mAngleIsLocked = true;
						this.mAngleToPlayer = this.Get_AngleToPlayer();
						this.mReboundDirection = -this.Get_DirectionToPlayerX();
					}

					if (this.mTimerShoot.mCurrentFrame == this.mTimerShoot.mFrameLimit - 30)
					{
						this.Do_SetImage(0, 2);
						this.Do_PlaySound("genEnemyShotGreater");

						this.mReboundDirection = -this.Get_DirectionToPlayerX();
						this.mReboundAccel = 2f;
						this.mRebound = true;

						int xi = 12;
						int yi = -2;
						this.Do_AddParticle("GENENEMYMGUNFLASH", this.Get_X() + (this.Get_FacingDirection() * xi), this.Get_Y() + yi);

						OeThing bullet = this.Do_ShootBullet("OBJECT_BULLET_BIG", false, this.mAngleToPlayer, this.Get_TuningAsFloat("SPEED_BULLET"), this.Get_FacingDirection() * xi, yi);
						bullet.Get_Body().mIgnoreBakedCollision = true;
					}

					//........//
					if (this.mTimerShoot.Update())
					{
						this.Do_SetImage(0, 0);
						// Unlocking when the cycle ends lets UpdateImageState turn the king toward
						// the player again.
						this.mAngleIsLocked = false;
					}

					//........//
					this.RestoreMagics(false);

					//.........//
					for (int i = 0; i < this.GetMagicAmount(); i ++)
					{
						//.. find magic based on tag
						OeThing summonToCompute = this.Get_SummonByTag(i);

						// Moves each living summon by the difference between its slot and its
						// current position, so the ring follows the king and its rotation.
						if (summonToCompute != null)
							summonToCompute.Get_Body().Move
							(
								this.GetTargetX(i) - summonToCompute.Get_X(),
								this.GetTargetY(i) - summonToCompute.Get_Y()
							);
 					}
					//=================//
					break;
			}
					//======================================================//

			if (this.Get_Kit().WasHurt())
			{
				// A hit gives the same recoil as firing a shot.
				this.mReboundDirection = -this.Get_DirectionToPlayerX();
				this.mReboundAccel = 2f;
				this.mRebound = true;
			}

			this.Do_UpdateKit();
			this.UpdateImageState();
		}

		public int GetLocation(int i)
		{
			// Callers pass i below the amount, so this returns i unchanged.
			return i % (this.GetMagicAmount());
 		}
 		public float GetTargetX(int i)
		{
			// Slot angle is mDegree plus i times GetDiff. With 4 spheroids, mDegree 30, i = 1 and
			// radius 32 the angle is 120 degrees and the X offset is -16.
			float xi = (float)OeMath.Cos(OeMath.ToRadians(mDegree + (GetLocation(i) * this.GetDiff()))) * GetRadiusAmount();
			return this.Get_X() + xi;
 		}
 		public float GetTargetY(int i)
		{
			// Same angle as GetTargetX; that example gives a Y offset of about 27.7.
			float yi = (float)OeMath.Sin(OeMath.ToRadians(mDegree + (GetLocation(i) * this.GetDiff()))) * GetRadiusAmount();
			return this.Get_Y() + yi;
 		}

		private void RestoreMagics(bool force)
		{
			//....//
			int magicAmount = this.GetMagicAmount();

			//.. find magic based on tag
			for (int i = 0; i < magicAmount; i ++)
			{
				// Marks each empty slot; the mark stays set until that slot is rebuilt, so its
				// timer keeps running across frames.
				if (this.Get_SummonByTag(i) == null)
				{
					//.. bool sets to true.
					this.mRestoreTimers[i].mBool = true;
				}
			}

			//.. if a magic needs to be restored, restore it.
			for (int i = 0; i < magicAmount; i ++)
			{
				//.......//
				if ((this.mRestoreTimers[i].mBool && this.mRestoreTimers[i].Update() | force))
				{
					OeThing summon = this.Do_BuildSummon(this.GetTargetX(i), this.GetTargetY(i), true, null, "ENEMY_SPHEROID");
					// The tag is the slot index that Get_SummonByTag, Destroy and the placement
					// loop look up.
					summon.Do_SetTag(i);
					summon.Get_Body().mIgnoreBakedCollision = true;

					this.Do_AddSummon(summon);

					//.. set bool to false because it has been restored.
					this.mRestoreTimers[i].mBool = false;
				}				
			}
 		}

 		private void Destroy(int i)
		{
			OeThing thing = this.Get_SummonByTag(i);

			if (thing != null)
				thing.Do_SetComplete();
 		}

		private void UpdateImageState()
		{
			//.. same key to lock image
			if (!mAngleIsLocked)
				this.Do_FacePlayer();
		}
	}
}
