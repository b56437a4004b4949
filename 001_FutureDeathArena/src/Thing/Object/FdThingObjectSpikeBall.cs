/*
 * After a short random start delay, the hazard orbits by calling Do_MoveCircle each frame. It
 * passes the RADIUS tuning distance and an angle that grows by the DEGREE tuning value.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectSpikeBall : FdThing
	{
		private const string SETTING_INT_DELAY = "INT_DELAY";
		private const string SETTING_FLT_RADIUS = "FLT_RADIUS";
		private const string SETTING_FLT_DEGREE = "FLT_DEGREE";

		public int mDelay;
		public int mDelayCounter;
		public float mDegree;
		public float mDegreeAdd;
		public float mRadius;

		public FdThingObjectSpikeBall()
		{
			this.Do_InitSetting(SETTING_INT_DELAY, "0");
			this.Do_InitSetting(SETTING_FLT_RADIUS, "1");
			this.Do_InitSetting(SETTING_FLT_DEGREE, "3");
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mDelay = this.Get_SettingToInt(SETTING_INT_DELAY);
			this.mDelay = this.Get_SeededRandom().NextInt(10);
			this.mDelayCounter = 0;
			// The angle starts at 180 and is not wrapped here, so it keeps growing for as long as
			// the ball moves.
			this.mDegree = 180;
			this.mDegreeAdd = this.Get_TuningAsFloat("DEGREE");
			this.mRadius = this.Get_TuningAsFloat("RADIUS");
			this.Get_Body().mIgnoreBakedCollision = true;
			this.Get_Body().mType = 70;
			this.Get_Body().mCannotBePushed = true;
			this.Do_SetIgnoringTransitionsJustDraw(true);
		}

		public override void Do_Action()
		{
			base.Do_Action();
			// Example: with mDelay 3, the first three frames only count up, and orbiting starts on
			// the fourth frame.
			if (this.mDelayCounter >= this.mDelay)
			{
				this.Do_MoveCircle(this, this.mDegree, 0, this.mRadius);
				this.mDegree += this.mDegreeAdd;
			}
			else
			{
				this.mDelayCounter++;
			}
		}
	}
}
