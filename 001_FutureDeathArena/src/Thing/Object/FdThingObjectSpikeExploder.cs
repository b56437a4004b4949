/*
 * A circling mine works in two steps. In STEP_IDLE it orbits after a random start delay and draws
 * its line of sight. It arms when the player is within DETONATION_DISTANCE and in line of sight,
 * or when the kit's hit callback fires. In STEP_EXPLODE it keeps orbiting while mTimerExplode
 * runs, then shoots NUMBER_OF_BULLETS bullets in a full circle and explodes. During the credits
 * sequence it holds a fixed flipped pose and skips all of this.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;
using AlreNo.Resources;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectSpikeExploder : FdThing
	{
		public const int STEP_IDLE = 0;
		public const int STEP_EXPLODE = 1;

		public int mStep;
		public int mDelay;
		public int mDelayCounter;
		public float mDegree;
		public float mDegreeAdd;
		public float mRadius;
		public OeFrameTimer mTimerExplode;

		public FdThingObjectSpikeExploder()
		{
			this.mTimerExplode = new OeFrameTimer();
			this.Do_InitKit();
			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.Get_Kit().mPermIsPushingDisabled = true;
			this.Get_Kit().mCallbackOnHit = this.CallbackOnHit;
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);
			if (this.mStep == STEP_IDLE)
			{
				this.Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
			}
		}

		public void CallbackOnHit(object o)
		{
			// The guard stops the alarm from replaying when an already armed mine is hit again.
			if (this.mStep != STEP_EXPLODE)
			{
				this.Do_SetImage(0, 1);
				this.Do_PlaySound("objectSpikeExploderAlarm");
			}
			this.mStep = STEP_EXPLODE;
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mStep = STEP_IDLE;
			this.mDelay = this.Get_SeededRandom().NextInt(10);
			this.mDelayCounter = 0;
			this.mDegree = 180;
			this.mDegreeAdd = this.Get_TuningAsFloat("DEGREE");
			this.mRadius = this.Get_TuningAsFloat("RADIUS");
			this.Do_ResetFrameTimer(this.mTimerExplode, this.Get_TuningAsInt("FRAMES_TIME_TO_EXPLODE"));
			this.Get_Body().mIgnoreBakedCollision = true;
			this.Get_Body().mType = 70;
			this.Get_Body().mCannotBePushed = true;
			this.Do_SetIgnoringTransitionsJustDraw(true);
		}

		public override void Do_Action()
		{
			base.Do_Action();
			this.Do_SendCreditsBroadcast(4);
			if (this.Is_CreditsSequence())
			{
				this.Do_SetFlipX(true);
				this.Do_SetImage(0, 1);
				// The early return also skips Do_UpdateKit during the credits.
				return;
			}

			switch (this.mStep)
			{
				case STEP_IDLE:
					if (this.mDelayCounter >= this.mDelay)
					{
						this.Do_MoveCircle(this, this.mDegree, 0, this.mRadius);
						this.mDegree += this.mDegreeAdd;
					}
					else
					{
						this.mDelayCounter++;
					}
					if (this.Get_DistanceToPlayer() < this.Get_TuningAsInt("DETONATION_DISTANCE") && this.Is_InLineOfSightWithPlayer())
					{
						this.Do_SetImage(0, 1);
						this.Do_PlaySound("objectSpikeExploderAlarm");
						this.mStep = STEP_EXPLODE;
					}
					break;
				case STEP_EXPLODE:
					// Orbiting here ignores the start delay, so a mine armed during its delay
					// starts moving at once.
					this.Do_MoveCircle(this, this.mDegree, 0, this.mRadius);
					this.mDegree += this.mDegreeAdd;
					// The timer only ticks in this step, so FRAMES_TIME_TO_EXPLODE counts from the
					// moment the mine arms.
					if (this.mTimerExplode.Update())
					{
						this.Do_PlaySound("genExplosionMinor");
						this.Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1.0f);
						this.Do_Shoot360(this.Get_TuningAsInt("NUMBER_OF_BULLETS"), this.Get_TuningAsFloat("SPEED_BULLET"), 0);
						this.Do_Explode();
					}
					break;
			}
			this.Do_UpdateKit();
		}
	}
}
