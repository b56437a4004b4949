/*
 * A short-lived damaging body that adds a smoke particle chosen by its name and completes when a
 * tuned despawn timer runs out.
 */
using System;
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectExplosion : FdThing
	{
		public bool mIsAlternatingDamage;

		public OeFrameTimer mTimerDespawn;

		public FdThingObjectExplosion()
			: base()
		{
			mTimerDespawn = new OeFrameTimer();
        }

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			mIsAlternatingDamage = false;
			Do_ResetFrameTimer(mTimerDespawn, Get_TuningAsInt("FRAMES_TIME_DESPAWN"));
			Get_Body().mType = 70;
			Get_Body().mIgnoreBakedCollision = true;
			Get_Body().mCannotBePushed = true;
			Get_Body().mIgnoreBullets = true;
			Get_Body().mIsBullet = true;
			Get_Body().mUsesSmallerHurtbox = true;
			// Names other than these two set no image and add no smoke here.
			if (Get_Name().Equals("OBJECT_EXPLOSION") == true)
			{
				Do_SetImage(0, 0);
				Do_AddParticle("GENMAJOREXPLOSIONSMOKE");
			}
			if (Get_Name().Equals("OBJECT_EXPLOSION_MINOR") == true)
			{
				Do_SetImage(0, 0);
				Do_AddParticle("GENMEDEXPLOSIONSMOKE");
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();

			// When alternating, the body type follows the timer's frame parity: even frames use
			// -125 and odd frames use 70, so the type swaps every frame.
			if (mIsAlternatingDamage == true)
			{
				if (mTimerDespawn.mCurrentFrame % 2 == 0)
				{
					Get_Body().mType = -125;
				}
				else
				{
					Get_Body().mType = 70;
				}
			}

			if (mTimerDespawn.Update() == true)
			{
				Do_SetComplete();
			}
		}
	}
}
