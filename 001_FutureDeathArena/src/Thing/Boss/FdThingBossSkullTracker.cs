/*
 * Runs a boss eye that alternates between waiting and charging. It fires a ring of bullets halfway
 * through each wait, then locks onto the player's position and accelerates there until it arrives.
 * A type-8 broadcast despawns it. SetupAsSlowEye must run after Do_JustStarted, because
 * Do_JustStarted resets the speed multiplier to 1 and the first-wait counter to 0.
 */
using AlreNo;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
	internal class FdThingBossSkullTracker : FdThing
	{
		public FdThingBossSkullTracker()
		{
			this.mPosition = new OeVector2();
			this.mTimerWait = new OeFrameTimer();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mSlowEyeFirstWaitCounter = 0;
			this.mVelocity = 0f;
			this.ResetVelocity();
			this.mInfluencedSpeedMul = 1f;
			this.mIsWaiting = true;
			this.mPosition.Reset();
			this.UpdatePosition();
			base.Do_ResetFrameTimer(this.mTimerWait, base.Get_TuningAsInt("FRAMES_TIMER_WAIT"));
			this.mTimerWait.SetToOneFourths();
			base.Get_Body().mIgnoreBakedCollision = true;
			base.Get_Body().mType = 70;
			base.Get_Body().mCannotBePushed = true;
			base.Get_Body().mIgnoreBullets = true;
			base.Do_SetAsUsingBulletCollisionEngine();
		}

		/// <summary>
		/// Gives a slower variant: all charge movement is scaled by SLOW_EYE_SPEED, and
		/// SLOW_EYE_WAIT frames pass before any behaviour starts.
		/// </summary>
		public void SetupAsSlowEye()
		{
			this.mInfluencedSpeedMul = base.Get_TuningAsFloat("SLOW_EYE_SPEED");
			this.mSlowEyeFirstWaitCounter = base.Get_TuningAsInt("SLOW_EYE_WAIT");
		}

		private void ResetVelocity()
		{
			this.mVelocity = base.Get_TuningAsFloat("INITIAL_VELOCITY");
		}

		private void UpdatePosition()
		{
			this.mPosition.x = (float)base.Get_PlayerX();
			this.mPosition.y = (float)base.Get_PlayerY();
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			if(type == 8)
			{
				base.Do_AddParticle("BOSSSKULLTRACKERDESPAWN");
				base.Do_PlaySound("bossTrackerDespawn");
				base.Do_SetComplete();
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();
			// The slow-eye delay freezes everything, including the wait timer, until it reaches
			// zero.
			if(this.mSlowEyeFirstWaitCounter > 0)
			{
				this.mSlowEyeFirstWaitCounter--;
				return;
			}
			if(this.mIsWaiting)
			{
				// Integer halving, for example a 45-frame limit gives 22. The check comes before
				// Update, so the ring fires on the frame the counter shows that value.
				int halfFrame = this.mTimerWait.mFrameLimit / 2;
				if(this.mTimerWait.mCurrentFrame == halfFrame)
				{
					base.Do_Shoot360(base.Get_TuningAsInt("NUMBER_OF_BULLETS"), 1f, 0f);
					base.Do_PlaySound("genEnemyShotWeak");
					base.Do_AddParticle("GENENEMYMGUNFLASH", base.Get_X(), base.Get_Y());
				}
				if(this.mTimerWait.Update())
				{
					// The target is the player's position at the moment the wait ends; it stays
					// fixed for the whole charge.
					this.UpdatePosition();
					this.mIsWaiting = false;
					return;
				}
			}
			else
			{
				// Do_MoveSomewhere returning true means the target was reached, so velocity drops
				// back to INITIAL_VELOCITY for the next charge.
				if(base.Do_MoveSomewhere(this.mPosition.x, this.mPosition.y, this.mVelocity * this.mInfluencedSpeedMul))
				{
					this.ResetVelocity();
					this.mIsWaiting = true;
					return;
				}
				// Acceleration is added after moving, so it takes effect next frame. Example: with
				// initial 2, ACCEL 0.5 and limit 3, the steps are 2, 2.5, 3, 3.
				this.mVelocity += base.Get_TuningAsFloat("ACCEL");
				float velocityLimit = base.Get_TuningAsFloat("VELOCITY_LIMIT");
				// The cap applies before the multiplier, so a slow eye tops out at VELOCITY_LIMIT
				// times SLOW_EYE_SPEED.
				if(this.mVelocity > velocityLimit)
				{
					this.mVelocity = velocityLimit;
				}
			}
		}

		public int mSlowEyeFirstWaitCounter;

		public float mVelocity;

		private float mInfluencedSpeedMul;

		public bool mIsWaiting;

		public OeVector2 mPosition;

		public OeFrameTimer mTimerWait;
	}
}
