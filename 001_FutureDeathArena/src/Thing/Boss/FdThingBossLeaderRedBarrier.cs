/*
 * Timed barrier that runs three phases, counted in Do_Action calls: 30 frames of warning with
 * collision off, 60 frames solid, then 5 frames with collision off again. After that it waits for
 * the closing animation to finish and completes. A phase's counter is decremented only while the
 * earlier counters are at zero, so the phases always run in order.
 */
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossLeaderRedBarrier : FdThing
    {
        public int mStartup;
        public int mActive;
        public int mFinished;

        public FdThingBossLeaderRedBarrier()
        {
            
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStartup = 30;
            mActive = 60;
            mFinished = 5;
            
            Get_Body().mType = OeSharedBody.TYPE_BARRIER;
            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreBullets = true;
            // Collision starts disabled so the barrier cannot block anything during the startup
            // phase; Do_Action turns it on only in the active phase.
            Get_Body().mIgnoreAllCollision = true;
            Get_Body().mUsesBulletCollisionEngine = true;
        }

        public override void Do_Action()
        {
            base.Do_Action();

            if (mStartup > 0)
            {
                Do_SetImage(IMAGE_NEUTRAL, ANIMATION_STILL);
                mStartup--;
            }
            else if (mActive > 0)
            {
                Get_Body().mIgnoreAllCollision = false;
                Do_SetImage(IMAGE_NEUTRAL, ANIMATION_SUBSTITUTE_ONE);
                mActive--;
            }
            else if (mFinished > 0)
            {
                Get_Body().mIgnoreAllCollision = true;
                Do_SetImage(IMAGE_NEUTRAL, ANIMATION_SUBSTITUTE_TWO);
                mFinished--;
            }
            else
            {
                // Once every counter has reached zero, this branch runs each frame until the
                // closing animation reports complete.
                if (Is_AnimationComplete(IMAGE_NEUTRAL, ANIMATION_SUBSTITUTE_TWO) == true)
                {
                    Do_SetComplete();
                }
            }
        }
    }
}
