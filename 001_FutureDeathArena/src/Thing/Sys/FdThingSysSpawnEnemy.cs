using System;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Sys
{
	/// <summary>
	/// Spawns the target enemy and promptly vanishes
	/// </summary>
	class FdThingSysSpawnEnemy : FdThing
	{
		public String mEnemy;
		public OeFrameTimer mTimer;

		public FdThingSysSpawnEnemy()
			: base()
		{
			this.mTimer = new OeFrameTimer();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mEnemy = "";
			// The enemy appears 60 frames after start.
			this.Do_ResetFrameTimer(this.mTimer, 60);

			//set as enemy
			this.Do_SetAsEnemy();
		}

		public override void Do_Action()
		{
			base.Do_Action();

			//throw some explosions around to build up
			for (int i = 0; i < 1; i++)
			{
				this.Do_AddParticle("BULLETDEFLECTIONLARGE", this.Get_InitialX(), this.Get_InitialY());
			}

			if (this.mTimer.Update())
			{
				// The summon is built from mEnemy, which starts empty and is not set anywhere in
				// this class.
				this.Do_AddSummon(this.Do_BuildSummon(this.Get_InitialX(), this.Get_InitialY(), true, null, this.mEnemy));
				this.Do_SetComplete();
			}
		}
	}
}
