/*
 * Runs an orb that moves toward the player at SPEED, then applies Do_MoveCircle with RADIUS and an
 * mDegree that grows by ROTATION_SPEED each frame. It explodes once its TIMER_FRAMES_ALIVE timer
 * finishes. Its body type 70 is the one the Core's shields list in mIgnore.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Mini
{
	internal class FdThingMiniCoreOrb : FdThing
	{
		public float mDegree;

		public OeFrameTimer mTimerAlive;

		public FdThingMiniCoreOrb()
		{
			mTimerAlive = new OeFrameTimer();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			mDegree = 0;

			Do_ResetFrameTimer(mTimerAlive, Get_TuningAsInt("TIMER_FRAMES_ALIVE"));

			Get_Body().mIgnoreBakedCollision = true;
			Get_Body().mType = 70;
			Get_Body().mIgnoreBullets = true;
		}

		public override void Do_Action()
		{
			base.Do_Action();

			Do_MoveToPlayer(Get_TuningAsFloat("SPEED"));
			Do_MoveCircle(this, mDegree, 0, Get_TuningAsFloat("RADIUS"));

			mDegree += Get_TuningAsFloat("ROTATION_SPEED"); // Using tuning because they may want a different turning speed for the hardcore

			if (mTimerAlive.Update())
			{
				Do_Explode();
			}
		}
	}
}
