/*
 * Drops a boulder summon at the player's current x, 16 units past the camera's top y, each time a
 * single frame timer runs out. While that timer is past 70 percent the giant shakes, and the shake
 * is cleared on the frame the boulder appears.
 */
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyStoneGiant : FdThing
    {
        public OeFrameTimer mTimerBoulder;

        public FdThingEnemyStoneGiant()
        {
            Do_InitKit();
            mTimerBoulder = new OeFrameTimer();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            Do_ResetFrameTimer(this.mTimerBoulder, Get_TuningAsInt("FRAMES_BOULDER_SUMMON"));
            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // The shake covers the last 30 percent of each boulder cycle and stops when the drop
            // fires below.
            if (mTimerBoulder.GetPercentage() > 0.7f)
            {
                Do_RandomShake(0, 2);
            }

            if (mTimerBoulder.Update())
            {
                Do_ClearShake(0);
                OeThing boulder = Do_BuildSummon(Get_PlayerX(), Get_Camera().GetTop() - 16, true, null, "OBJECT_BOULDER");
                Do_AddSummon(boulder);
            }

            Do_UpdateKit();
        }
    }
}
