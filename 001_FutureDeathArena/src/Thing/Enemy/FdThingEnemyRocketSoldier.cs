/*
 * A soldier that fires homing-free rockets at the player in bursts driven by a 50-frame timer. A
 * rocket is launched on every timer frame that is at most 30 and divisible by 15. Each rocket is a
 * summoned FdThingObjectBullet aimed at the player's current angle. Its death callback summons an
 * explosion where it was.
 */
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.Utils;
using FutureDeathArena.Thing.Object;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyRocketSoldier : FdThing
    {
        public OeFrameTimer mTimerShooting;

        public FdThingEnemyRocketSoldier()
        {
            Do_InitKit();
            Get_Kit().mGravityKit.mDecelerationY = 0.01f;
            mTimerShooting = new OeFrameTimer();
        }

        #region statemachine
        public override void Do_JustReset()
        {
            // Moves the body up 9 on every reset.
            Get_Body().ForceMove(0, -9);
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            // Fixed 50-frame cycle, not read from tuning.
            Do_ResetFrameTimer(mTimerShooting, 50);
            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();
            // This check runs before Update, so frame 0 counts. Frames 0, 15 and 30 each launch a
            // rocket, while 45 does not.
            if (mTimerShooting.mCurrentFrame <= 30 && mTimerShooting.mCurrentFrame % 15 == 0)
            {
                AlreNo.Thing.OeThing thing = Do_BuildSummon(Get_X(), Get_Y(), true, null, "OBJECT_ROCKET");
                FdThingObjectBullet item = (FdThingObjectBullet)thing;
                double radianAngle = Get_AngleToPlayer();
                // The aim is fixed at launch from the player's angle at that moment.
                item.mDirectionX = (float)AlreNo.Thing.OeThing.Get_VectorFromRadianAngleX(radianAngle);
                item.mDirectionY = (float)AlreNo.Thing.OeThing.Get_VectorFromRadianAngleY(radianAngle);
                item.mSpeed = Get_TuningAsFloat("SPEED_BULLET");
                item.SetType(70);
                // When the rocket dies, the explosion is summoned by this soldier.
                item.mCallbackOnDeath = RocketCallback;
                Do_AddSummon(thing);
            }
            mTimerShooting.Update();
            Do_UpdateKit();
        }

        public void RocketCallback(object caller)
        {
            // The caller is the rocket whose death callback was assigned above.
            FdThingObjectBullet rocket = (FdThingObjectBullet)caller;
            AlreNo.Thing.OeThing thing = Do_BuildSummon(rocket.Get_X(), rocket.Get_Y(), true, null, "OBJECT_EXPLOSION");
            Do_AddSummon(thing);
        }
        #endregion
    }
}
