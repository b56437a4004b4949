/*
 * Runs a mine that player contact trips. FRAMES_WAIT frames after tripping, Do_Action summons the
 * thing named by STR_THING at the mine's position, with explosion sound, particles and camera
 * shake. mIsDone limits this to one summon per start.
 */
using AlreNo.Collision;
using static FutureDeathArena.Thing.FdThing;
using AlreNo.Thing;
using AlreNo.Collections;
using FutureDeathArena.Thing.Sys;
using AlreNo.LevelData;
using AlreNo.Utils;
using FutureDeathArena.Thing.Enemy;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectSpaceLandMine : FdThing
	{
		// TUNING

		public const string SETTING_STR_THING = "STR_THING";

		// END OF TUNING

		public bool mIsTripped;
		public bool mIsDone;
		public string mThing;
		public OeFrameTimer mTimerWait;

		public FdThingObjectSpaceLandMine() : base()
		{
			mTimerWait = new OeFrameTimer();

			Do_InitSetting(SETTING_STR_THING, STR_ENEMY_WALKER_EXPLODER);
		}

		public void CollidedWithBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			// Only the first player contact counts; later ones are ignored until Do_JustStarted
			// clears the flag.
			if (!mIsTripped)
			{
				if (otherBody == Get_Player().Get_Body())
				{
					mIsTripped = true;
				}
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			mIsTripped = false;
			mIsDone = false;

			mThing = Get_Setting(SETTING_STR_THING);
			Do_ResetFrameTimer(mTimerWait, Get_TuningAsInt("FRAMES_WAIT"));

			Get_Body().mType = COLLISION_BIT_EMPTY;
			Get_Body().mCollideWithBody = CollidedWithBody;
			Get_Body().mIsStatic = true;
			Get_Body().mIsBullet = true;
			Get_Body().mUsesSmallerHurtbox = true;

			Do_SetImage(0, 0);
			Do_SetIgnoringTransitionsJustDraw(true);
		}

		public override void Do_Action()
		{
			base.Do_Action();

			if (!mIsDone)
			{
				if (mIsTripped)
				{
					// Image 1 marks the tripped state and image 2 the spent one.
					Do_SetImage(0, 1);

					if (mTimerWait.Update())
					{
						OeThing thing = Do_BuildSummon(Get_X(), Get_Y(), true, null, mThing);

						// The cast relies on this name check; any other summon is added unchanged.
						if(thing.Get_Name().Equals(STR_ENEMY_WALKER_EXPLODER))
                        {
							FdThingEnemyWalkerExploder enemy = (FdThingEnemyWalkerExploder)thing;
							enemy.FastAggro();
							enemy.Do_SetAsNotEnemy();
						}

						Do_AddSummon(thing);
						Do_PlaySound(STR_GEN_EXPLOSION_MINOR);
						Do_AddParticles(STR_PARTICLE_SPACE_LANDMINE_FLUID, 20);
						Do_AddParticle("GENMEDEXPLOSIONSMOKE");
						Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
						Do_SetImage(0, 2);
						mIsDone = true;
					}
				}
			}
		}
	}
}
