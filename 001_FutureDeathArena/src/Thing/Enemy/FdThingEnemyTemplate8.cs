/*
 * Defines an enemy that sets up its kit with gravity ignored. Otherwise it only forwards reset,
 * start and per-frame action to the base class and adds no behaviour of its own.
 */
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyTemplate8 : FdThing
    {
        public FdThingEnemyTemplate8()
        {
            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
        }

        public override void Do_Action()
        {
            base.Do_Action();
        }
    }
}
