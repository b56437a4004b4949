/*
 * An enemy that waits until triggered, then shakes until its explode timer fires. At that point it
 * summons eight orbs, one per eight-way direction, and deals itself heavy damage. Its death
 * callback broadcasts message type 1 with its instance id. FdThingEnemyOrbiterOrb listens for that
 * message to switch from orbiting to its attack step.
 */
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyOrbiter : FdThing
    {

        public const int STEP_IDLE = 0;
        public const int STEP_ATTACK = 1;

        public int mStep;

        public float mSpeed;
        public bool mIsFirstFrame;

        public OeFrameTimer mTimerExplode;

        public FdThingEnemyOrbiter()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mCallbackOnDeath = Callback;

            mTimerExplode = new OeFrameTimer();
        }

        public void Callback(object caller)
        {
            // Type 1 with this enemy's instance id is the message
            // FdThingEnemyOrbiterOrb.Do_ReceiveBroadcast compares against its master.
            Do_SendBroadcast(1, Get_InstanceId());
        }

        #region statemachine
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mStep = STEP_IDLE;
            mSpeed = 3f;
            mIsFirstFrame = true;
            Do_ResetFrameTimer(mTimerExplode, Get_TuningAsInt("FRAMES_TIMER_EXPLODE"));
            // Body type 70 with damage 1, the same values the orb and the seashell use.
            Get_Body().mType = 70;
            Get_Body().mDamage = 1;
            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();
            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_ATTACK, Get_Kit());
                    }
                    break;
                case STEP_ATTACK:
                    {
                        // Shakes every attack frame until the explosion. Do_ClearShake stops it
                        // once the orbs are out.
                        Do_RandomShake(0, 2);
                        if (mTimerExplode.Update())
                        {
                            int SPAWN_NUMBER = 8;
                            for (int d = 0; d < SPAWN_NUMBER; d++)
                            {
                                AlreNo.Thing.OeThing thing = Do_BuildSummon(Get_X(), Get_Y(), true, null, "ENEMY_ORBITER_ORB");
                                ((FdThingEnemyOrbiterOrb)thing).mDirection.SetDirectionFromEightWayInt(d);
                                Do_AddSummon(thing);
                            }
                            Do_ClearShake(0);
                            // The orbs are added before the damage, so they already exist as
                            // summons if this damage runs the death callback and its broadcast.
                            Get_Kit().TakeDamage(999, -125, false);
                        }
                    }
                    break;
            }

            Do_UpdateKit();
        }
        #endregion
    }
}
