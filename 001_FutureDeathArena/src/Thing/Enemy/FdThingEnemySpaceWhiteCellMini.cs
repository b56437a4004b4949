/*
 * Small enemy that first drifts outward from its master and then chases the player while circling.
 * Do_JustStarted rolls a seeded speed and spin rate and stores the unit vector from the master to
 * itself. Do_Action moves along that vector at a speed that drops by DECEL each frame, and
 * switches to STEP_ATTACK once the speed reaches zero. From then on it combines Do_MoveCircle with
 * Do_MoveToPlayer.
 */
using System;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySpaceWhiteCellMini : FdThing
	{
		public const int STEP_IDLE      = 0;
		public const int STEP_ATTACK    = 1;

		public int mStep;
		public float mSpeed;
		public float mCurrentAccel;
		public float mCurrentDegree;
		public float mRotationSpeed;

		public OeVector2 mDiff;

		public FdThingEnemySpaceWhiteCellMini()
		{
			Do_InitKit();

			this.Get_Kit().mPermIsIgnoringGravity       = true;

			this.mDiff = new OeVector2();
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			if (this.mStep == STEP_IDLE)
				this.Do_DrawLineOfSight(spriteBatch);
 		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			this.mStep           = STEP_IDLE;

			//.........//
			this.mSpeed = this.Get_TuningAsFloat("MOVE_SPEED_BASE") + this.Get_SeededRandom().NextFloat() * this.Get_TuningAsFloat("MOVE_SPEED_BODY");

			//.........//
			this.mCurrentAccel   = this.Get_TuningAsFloat("MAX_SPEED");
			
			//.........//
			this.mCurrentDegree  = 0f;

			//.........//
			this.mRotationSpeed  = this.Get_SeededRandom().NextFloat() + 2;

			//.........//
			this.mDiff.Reset();

			//..........//
			OeThing master = this.Get_Master();

			// Without a master, mDiff stays as Reset left it and no launch direction is computed.
			if (master != null)
			{
				this.mDiff.x = this.Get_X() - master.Get_X();
				this.mDiff.y = this.Get_Y() - master.Get_Y();

				this.mDiff.Normalize();
			}

			this.Get_Body().mIgnoreBakedCollision       = false;
			this.Get_Body().mCannotBePushed             = true;

			//.........//

			this.Do_SetAsEnemy();
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();

			this.Get_Body().ForceMoveY(0f);
		}

		public override void Do_Action()
		{
			base.Do_Action();

			if (Is_CreditsSequence())
			{
				Do_SetFlipX(true);
 				this.Do_SetImage(0, 0);
 				return;
			}

			//=========================//
			switch (this.mStep)
			{
 				//======================================================//
				case STEP_IDLE:
					// Launch speed starts at MAX_SPEED and falls by DECEL each frame. MAX_SPEED 4
					// and DECEL 0.5 give moves of 4, 3.5 ... 0.5; after the eighth frame the speed
					// hits 0 and the attack starts.
					this.Do_Move(this.mDiff.x * this.mCurrentAccel, this.mDiff.y * this.mCurrentAccel);

					this.mCurrentAccel -= this.Get_TuningAsFloat("DECEL");

					if (this.mCurrentAccel <= 0f)
						this.mStep = STEP_ATTACK;
					break;

	 			//======================================================//
				case STEP_ATTACK:
					//=======================//

					//.........//
					this.Do_MoveCircle(this, mCurrentDegree, 0f, 1f);
					// mCurrentDegree grows by 2 plus a seeded random float each frame, so each
					// mini circles at its own rate.
					this.mCurrentDegree += this.mRotationSpeed;
					//.........//

					this.Do_MoveToPlayer(this.mSpeed);

					//=======================//
					break;
			}
			//=========================//

			this.Do_UpdateKit();
			// Runs after the kit update, and is skipped during credits, turning the mini toward
			// the player.
			this.UpdateImageState();
		}

		private void UpdateImageState()
		{
			this.Do_FacePlayer();
		}
	}
}
