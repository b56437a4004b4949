/*
 * Spawner that emits summons of the thing named by STR_THING, holding them to one at a time until
 * the player is in sight on screen. Do_JustReset clears aggro and picks limit, thing and wait
 * time, from settings or, when this spawner is itself a summon, from fixed values. Each frame
 * Do_Action recomputes mLimit from the aggro state. Below the limit a spawn timer builds one
 * summon and clears mCanSpawn, and the wait timer sets it again. Reaching the limit resets both
 * timers.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySpaceWalkerSpawner : FdThing
	{
		private const string SETTING_STR_THING = "STR_THING";

		private const string SETTINGS_INT_LIMIT = "INT_LIMIT";
		private const string SETTINGS_INT_TIMER = "INT_TIMER";

		public int mLimit;
		public int mPreAggroLimit;
		/// <summary>
		/// Set once the player is in line of sight while this is on screen, and cleared only by the
		/// next reset.
		/// </summary>
		public bool mIsAggro;
		public bool mCanSpawn;

		public string mThingToSpawn;

		public OeFrameTimer mTimerWait;
		public OeFrameTimer mTimerSpawn;

		public FdThingEnemySpaceWalkerSpawner()
		{
			this.mTimerWait = new OeFrameTimer();

			Do_InitKit();

			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.Get_Kit().mPermIsPushingDisabled = true;

			this.Do_InitSetting(SETTING_STR_THING, "ENEMY_WALKER");
			this.Do_InitSetting(SETTINGS_INT_LIMIT, "3");
			this.Do_InitSetting(SETTINGS_INT_TIMER, "60");

			this.mTimerSpawn       = new OeFrameTimer();

			this.Get_Kit().mPermEnemyType = 1;
			this.Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
			this.Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();

			this.mPreAggroLimit = 1;
			this.mIsAggro   = false;
			this.mCanSpawn = true;

			// Summoned spawners ignore their settings and use limit 3, ENEMY_WALKER and a 60-frame
			// wait; Do_Action still overrides mLimit every frame.
			if (!Is_Summon())
			{
				this.mLimit       = this.Get_SettingToInt(SETTINGS_INT_LIMIT);
				this.mThingToSpawn = this.Get_Setting(SETTING_STR_THING);

				Do_ResetFrameTimer(this.mTimerWait, this.Get_SettingToInt(SETTINGS_INT_TIMER));
				this.mTimerWait.SetToTwoFourths();
			}
			else
			{
				this.mLimit = 3;
				this.mThingToSpawn = "ENEMY_WALKER";

				Do_ResetFrameTimer(this.mTimerWait, 60);
			}

			Do_ResetFrameTimer(this.mTimerSpawn, 36);

			Do_SetIgnoringTransitionsJustDraw(true);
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
 				this.Do_SetImage(0, 0);
 				return;
			}

			//=============//
			if (Is_InLineOfSightWithPlayer() && this.Is_OnScreen())
				this.mIsAggro = true;

 			if (!this.mIsAggro)
			{
				// Before aggro, spawning stops while one summon is alive.
				mLimit = 1;
 			}
			//..........//
			else
			{
				// Aggro raises the cap to INT_LIMIT for placed spawners only; a summoned spawner
				// stays at one.
				if (!this.Is_Summon())
					mLimit = this.Get_SettingToInt(SETTINGS_INT_LIMIT);
				else
					mLimit = 1;
 			}

			//======================================================//
			if (this.Get_AmountOfSummons() < mLimit)
			{
				//==============//
				this.Do_SetImage(0, 1);

				if (this.mCanSpawn)
				{
					// The spawn timer ticks only while mCanSpawn is set, so after a summon is
					// built the next one has to wait for the wait timer to fire first.
					if (this.mTimerSpawn.Update())
					{
						//: Build Summon :....//

						OeThing summon = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, this.mThingToSpawn);
						this.Do_AddSummon(summon);

						this.mCanSpawn = false;

						//: Build Summon :....//
					}
				}
 
				if (this.mTimerWait.Update())
				{
					this.mCanSpawn = true;
				}
				//==============//
			}
			else
			{
				//....//
				Do_ResetFrameTimer(this.mTimerWait, 60);
				// At the cap both timers restart, so after a summon is gone the next spawn waits
				// the full 36 frames again.
				Do_ResetFrameTimer(this.mTimerSpawn, 36);

				this.Do_SetImage(0, 0);
				this.mCanSpawn = true;
			}
			//======================================================//

			this.Do_UpdateKit();
		}
	}
}
