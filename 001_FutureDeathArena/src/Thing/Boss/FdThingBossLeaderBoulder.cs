/*
 * Boulder obstacle that moves left one unit per frame as an unpushable barrier that ignores
 * bullets and baked collision. It removes itself once it is more than 48 units left of the
 * camera's left edge.
 */
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossLeaderBoulder : FdThing
    {
        public int mSpeed;

        public FdThingBossLeaderBoulder()
        {

        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mSpeed = 1;

            Get_Body().mType = OeSharedBody.TYPE_BARRIER;
            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreBullets = true;
        }

        public override void Do_Action()
        {
            base.Do_Action();

            if (Get_X() < Get_Camera().GetLeft() - 48)
            {
                Do_SetComplete();
            }
            else
            {
                Do_Move(-mSpeed, 0);
            }
        }
    }
}
