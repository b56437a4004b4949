/*
 * Floating enemy that waits until its idle routine triggers, then chases the player with capped
 * acceleration, bouncing off walls and recoiling when hurt. Do_Action reads the player direction
 * each frame, steers mCurrentSpeedX and mCurrentSpeedY toward it in STEP_MOVE_TO, and moves by
 * them. A hurt check after the switch pushes the speed away from the player and forces the chase
 * step. On death Callback scatters nine ENEMY_SPACE_WHITE_CELL_MINI summons around its position.
 */
using System;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySpaceWhiteCell : FdThing
	{
		public const int STEP_IDLE        = 0;
		public const int STEP_MOVE_TO     = 1;
		public const int STEP_KNOCKED_AWAY= 2;

		public int mStep;
		public int mDirectionX;
		public int mDirectionY;

		public float mCurrentSpeedX;
		public float mCurrentSpeedY;
		public float mAccelFactor;
		public float mMaxSpeed;
		/// <summary>
		/// Tuned speed added or subtracted on each hit, on the side away from the player.
		/// </summary>
		public float mKnockedImpulse;

		public FdThingEnemySpaceWhiteCell()
		{
			Do_InitKit();

			this.Get_Kit().mPermIsIgnoringGravity       = true;
			this.Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(Callback);
		}

		public void Callback(object o)
		{
			// Offsets per i: 0 (2,0), 1 (-2,0), 2 (0,2), 3 (0,-2), 4 (2,2), 5 (-2,-2), 6 (2,-2), 7
			// (-2,2). i = 8 matches no test, so it spawns on the cell itself.
			for (int i = 0; i < 9; i ++)
			{
				int xi = 0;
				int yi = 0;
				int mag = 2;

				if (i == 0 || i == 4 || i == 6)
					xi = mag;
				if (i == 1 || i == 5 || i == 7)
					xi = -mag;

				if (i == 2 || i == 4 || i == 7)
					yi = mag;
				if (i == 3 || i == 5 || i == 6)
					yi = -mag;

 				this.Do_AddSummon(this.Do_BuildSummon(this.Get_X() + xi, this.Get_Y() + yi, true, null, "ENEMY_SPACE_WHITE_CELL_MINI"));
			}

		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			// The sight line is drawn only while idle; once the cell starts chasing it is hidden.
			if (this.mStep == STEP_IDLE)
				this.Do_DrawLineOfSight(spriteBatch);
 		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			this.mStep           = STEP_IDLE;

			this.mDirectionX     = 0;
			this.mDirectionY     = 0;

			this.mCurrentSpeedX  = 0f;
			this.mCurrentSpeedY  = 0f;
			this.mAccelFactor    = this.Get_TuningAsFloat("ACCEL_FACTOR");
			this.mMaxSpeed       = this.Get_TuningAsFloat("MAX_SPEED");
			this.mKnockedImpulse = this.Get_TuningAsFloat("KNOCKBACK_IMPULSE");

			//.........//

			this.Do_SetAsEnemy();
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();

			this.Get_Body().ForceMoveY(0f);
 		}

 		public void WallCollideShots()
		{
			//................//
			if (this.Get_TuningAsInt("SHOOTS_WALL_COLLIDE_BULLETS") == 1)
				Do_Shoot360(this.Get_TuningAsInt("NUMBER_WALL_COLLIDE_BULLETS"), this.Get_TuningAsFloat("WALL_BULLET_SPEED"));
 		}

 		public void TimedShots()
		{
			double angle = this.Get_AngleToPlayer();
		}

		public override void Do_Action()
		{
			base.Do_Action();

			Do_SendCreditsBroadcast(9);

			if (Is_CreditsSequence())
			{
				Do_SetFlipX(true);
 				this.Do_SetImage(0, 0);
 				return;
			}

			// Recomputed every frame, so both the chase and the knockback side follow the player's
			// current position.
			this.mDirectionX   = this.Get_DirectionToPlayerX();
			this.mDirectionY   = this.Get_DirectionToPlayerY();

			//======================================================//
			switch (this.mStep)
			{
	 			//======================================================//
				case STEP_IDLE:
					//=======================//
					this.Do_IdleCircle(0.1f, false);

					// Zeroed while idle so a chase starts from rest, unless a hit changes the
					// speed on the same frame the step switches.
					this.mCurrentSpeedX = 0f;
					this.mCurrentSpeedY = 0f;

					this.mStep = this.Do_DefaultIdleRoutine(mStep, STEP_MOVE_TO, this.Get_Kit());
					//=======================//
					break;

	 			//======================================================//
				case STEP_MOVE_TO:
					//=======================//
					if (System.Math.Abs(this.mCurrentSpeedX) <= this.mMaxSpeed ||
						System.Math.Abs(this.mCurrentSpeedX) >  this.mMaxSpeed)
					{
						// Accelerates only while at or below the cap, then clamps any overshoot to
						// mMaxSpeed in the player's direction. Cap 4, accel 0.5, speed 3.8 and
						// direction 1 give 4.3, which is clamped to 4. With direction 0 an
						// overshoot clamps to 0.
						if (System.Math.Abs(this.mCurrentSpeedX) <= this.mMaxSpeed)
							this.mCurrentSpeedX += this.mDirectionX * this.mAccelFactor;

						if (System.Math.Abs(this.mCurrentSpeedX) > this.mMaxSpeed)
							this.mCurrentSpeedX  = this.mMaxSpeed * this.mDirectionX;
 					}

					if (System.Math.Abs(this.mCurrentSpeedY) <= this.mMaxSpeed / 2f ||
						System.Math.Abs(this.mCurrentSpeedY) >  this.mMaxSpeed / 2f)
					{
						// Vertical chase uses half the cap and 1.5 times the acceleration: cap 4
						// and accel 0.5 give a limit of 2 and steps of 0.75.
						if (System.Math.Abs(this.mCurrentSpeedY) <= this.mMaxSpeed / 2f)
							this.mCurrentSpeedY += this.mDirectionY * this.mAccelFactor * 1.5f;

						if (System.Math.Abs(this.mCurrentSpeedY) > this.mMaxSpeed / 2f)
							this.mCurrentSpeedY  = (this.mMaxSpeed / 2f) * this.mDirectionY;
	 				}
 
					// Bounces only above a quarter of the cap, so slow contact just slides. The X
					// speed is reversed after the wall shots and the shake.
					if (this.Get_Kit().HasTouchedCollisionX() && System.Math.Abs(this.mCurrentSpeedX) > this.mMaxSpeed / 4f)
					{
						this.Do_PlaySound("genThud");

						this.WallCollideShots();

						this.Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
						this.mCurrentSpeedX *= -1f;
 					}

					// Unlike the X check, this compares the signed speed, so only a positive
					// vertical speed above a quarter of the cap bounces.
					if (this.Get_Kit().HasTouchedCollisionY() && this.mCurrentSpeedY > this.mMaxSpeed / 4f)
					{
						this.Do_PlaySound("genThud");

						this.WallCollideShots();

						this.Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
						this.mCurrentSpeedY *= -1f;
					}
          
					this.Do_Move(this.mCurrentSpeedX, this.mCurrentSpeedY);
					//=======================//
					break;

	 			//======================================================//
				case STEP_KNOCKED_AWAY:
					break;
			}
			//======================================================//

			if (this.Get_Kit().WasHurt())
			{
				// A player direction below zero pushes the speed positive, capped at mMaxSpeed.
				// With impulse 3, cap 4 and speed 2 the result is 4, since 2 + 3 is not below 4.
				// Any hit also sets STEP_MOVE_TO, so an idle cell starts chasing with the knocked
				// speed. The new speed only takes effect in the next frame's Do_Move.
				if (this.mDirectionX < 0)
				{
					if (this.mCurrentSpeedX + this.mKnockedImpulse < this.mMaxSpeed)
						this.mCurrentSpeedX += this.mKnockedImpulse;
					else
						this.mCurrentSpeedX = this.mMaxSpeed;
				}

				// Zero direction falls here too and pushes the speed negative. Speed 2 and impulse
				// 3 give |2 - 3| = 1, which is under the cap, so the speed becomes -1.
				if (this.mDirectionX >= 0)
				{
					if (System.Math.Abs(this.mCurrentSpeedX - this.mKnockedImpulse) < this.mMaxSpeed)
						this.mCurrentSpeedX -= this.mKnockedImpulse;
					else
						this.mCurrentSpeedX = -this.mMaxSpeed;
				}

				//.......//
				this.mStep = STEP_MOVE_TO;
			}

			this.Do_UpdateKit();
		}

		private void UpdateImageState()
		{
			this.Do_FacePlayer();
		}
	}
}
