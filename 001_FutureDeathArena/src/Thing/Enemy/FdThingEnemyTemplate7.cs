using AlreNo.LevelData;
using AlreNo.System;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Kit;
using FutureDeathArena.Badge;
using FutureDeathArena.System;
using FutureDeathArena.Thing.MobileEffect;
using FutureDeathArena.Thing.MobileInteractable;
using FutureDeathArena.Kit._6.ThingKit;
using FutureDeathArena.Kit._6.UtilKit.AssetKit;
using FutureDeathArena.Kit._6.UtilKit.CreatorKit;
using FutureDeathArena.Kit._6.UtilKit.GeneralKit;
using FutureDeathArena.Kit._6.UtilKit.SettingsKit;
using FutureDeathArena.Kit._6.OrangeKit.MobileKit;
using FutureDeathArena.Kit._6.OrangeKit.PhysicsKit;
using FutureDeathArena.Kit._6.OrangeKit.GeneralKit;
using FutureDeathArena.Kit._6.MonogameKit;
using FutureDeathArena.Kit._6.CollisionKit;
using FutureDeathArena.Core;
using FutureDeathArena.Logic;

namespace FutureDeathArena.Thing.Enemy
{
    /// <summary>
    /// Empty enemy template that ignores gravity. It adds no behaviour beyond FdThing and needs to
    /// be filled in before it is used.
    /// </summary>
    class FdThingEnemyTemplate7 : FdThing
    {
        public FdThingEnemyTemplate7()
        {
            Do_InitKit();

            // Gravity is turned off in the constructor, so every instance floats unless a subclass
            // turns it back on.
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
