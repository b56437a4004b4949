/*
 * Generic spawner that keeps up to LIMIT summons of the STR_THING type alive, building a new one
 * each time its wait timer fires. Limit and timer come from tuning on reset. A thing named
 * ENEMY_BEE_HIVE spawns offset in front of itself and switches its image around each spawn. Any
 * other spawner builds its summons on its own position.
 */
using System;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySpawner : FdThing
	{
		private const string SETTING_STR_THING = "STR_THING";

		public int mLimit;

		public string mThingToSpawn;

		public OeFrameTimer mTimerWait;

		public FdThingEnemySpawner()
		{
			this.mTimerWait = new OeFrameTimer();

			Do_InitKit();

			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.Get_Kit().mPermIsPushingDisabled = true;

			this.Do_InitSetting(SETTING_STR_THING, "ENEMY_WALKER");

			this.Get_Kit().mPermEnemyType = 1;
			this.Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
			this.Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();

			this.mLimit       = this.Get_TuningAsInt("LIMIT");
			this.mThingToSpawn = this.Get_Setting(SETTING_STR_THING);

			Do_ResetFrameTimer(this.mTimerWait, this.Get_TuningAsInt("TIMER"));
			this.mTimerWait.SetToTwoFourths();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			this.Get_Body().mIgnoreBakedCollision = true;

			this.Do_SetAsEnemy();
		}

		public override void Do_Action()
		{
			base.Do_Action();

			if (Get_Kit().DeathLoop())
				return;

			if (Is_CreditsSequence())
			{
				Do_SetFlipX(true);
 				this.Do_SetImage(0, 1);
 				return;
			}

			//=========================//
			if (this.Get_Name().Equals("ENEMY_BEE_HIVE"))
			{
				// While at the limit the wait timer is not updated, so it resumes where it stopped
				// once a summon is gone.
				if (this.Get_AmountOfSummons() < this.mLimit)
				{
					this.Do_SetImage(0, 1);

					if (this.mTimerWait.Update())
					{
						// The spawn point is 16 units along the facing direction with 6 added to
						// Y; facing -1 puts it at X - 16, Y + 6.
						int xi = 16;
						int yi = 6;

						// Image 0 remains only if the limit is reached; below it, the next frame
						// sets image 1 again.
						this.Do_SetImage(0, 0);

						//: Build Summon :....//
						if (!Is_CreditsSequence())
						{
							OeThing summon = this.Do_BuildSummon(this.Get_X() + (this.Get_FacingDirection() * xi), this.Get_Y() + yi, true, null, this.mThingToSpawn);
							this.Do_AddSummon(summon);
						}
						//: Build Summon :....//
					}
				}
			}
			else
			{
				if (this.Get_AmountOfSummons() < this.mLimit)
				{
					if (this.mTimerWait.Update())
					{
						//: Build Summon :....//
						if (!Is_CreditsSequence())
						{
							OeThing summon = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, this.mThingToSpawn);
							this.Do_AddSummon(summon);
						}
						//: Build Summon :....//
					}
				}
			}
			//=========================//

			this.Do_UpdateKit();
		}
	}
}
