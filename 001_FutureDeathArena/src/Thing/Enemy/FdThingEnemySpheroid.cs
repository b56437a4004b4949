/*
 * Spheroid body used as a summon, set up as a damaging enemy with a smaller hurtbox. Only a thing
 * named BOSS_LEADER_SPHEROID leaves a particle trail, switching from trail A to trail B after its
 * first 60 frames.
 */
using System;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
	/// <summary>
	/// Description of FdThingEnemySpheroid.
	/// </summary>
	class FdThingEnemySpheroid : FdThing
	{
		/// <summary>
		/// Frames since start, reset in Do_JustStarted and counted only for the trail.
		/// </summary>
		public int mCounter;

		public FdThingEnemySpheroid()
		{
			Do_InitKit();

			this.Get_Kit().mPermIsIgnoringGravity = true;
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			//.........//
			this.mCounter = 0;

			//.........//
			this.Get_Body().mType                       = 70;
			this.Get_Body().mDamage                     = 1;
			this.Get_Body().mUsesSmallerHurtbox         = true;

			//.........//
			this.Do_SetAsEnemy();
			this.Do_SetAsNotTrackable();							//.. to prevent track loops
		}

		public override void Do_Action()
		{
			base.Do_Action();

			//===========================================//
			if (this.Get_Name().Equals("BOSS_LEADER_SPHEROID"))
			{
				this.mCounter ++;

				// Emits on even counts: 2, 4 ... 60 give thirty A particles, and 62 onward give B.
				if (this.mCounter % 2 == 0)
				{
					if (this.mCounter <= 60)
						this.Do_AddParticle("BOSSLEADERSPHEROIDTRAILA", this.Get_X(), this.Get_Y());
					else
						this.Do_AddParticle("BOSSLEADERSPHEROIDTRAILB", this.Get_X(), this.Get_Y());
				}
			}
			//===========================================//

			this.Do_UpdateKit();
		}
	}
}
