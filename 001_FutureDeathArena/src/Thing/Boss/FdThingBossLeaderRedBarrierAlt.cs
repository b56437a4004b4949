/*
 * Barrier that sweeps across the arena. It waits for its still animation to finish, then moves
 * each frame along mDirection at mSpeed with collision on. Once it has travelled 26 tiles
 * horizontally or 12 tiles vertically from its starting point, it turns collision off, plays its
 * closing animation and completes when that animation ends.
 */
using AlreNo.Thing;
using AlreNo.Utils;


namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossLeaderRedBarrierAlt : FdThing
    {
        public int mCounter;
        public float mSpeed;
        public bool mIsStarted;
        public OePoint mDirection;

        public FdThingBossLeaderRedBarrierAlt()
        {
            mDirection = new OePoint();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mCounter = 0;
            mSpeed = 0;
            mIsStarted = false;
            mDirection.Reset();

            Get_Body().mType = OeSharedBody.TYPE_BARRIER;
            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreBullets = true;
            Get_Body().mIgnoreAllCollision = true;
            Get_Body().mIgnoreEverythingExceptPlayer = true;
            Get_Body().mUsesBulletCollisionEngine = true;
        }

        public override void Do_Action()
        {
            base.Do_Action();

            if (mIsStarted == false)
            {
                if (Is_AnimationComplete(IMAGE_NEUTRAL, ANIMATION_STILL) == true) mIsStarted = true;
            }
            else
            {
                // Both distances are truncated to whole units before they are compared against the
                // tile limits.
                int distance = (int)OeMath.Abs(Get_InitialX() - Get_X());
                int distance2 = (int)OeMath.Abs(Get_InitialY() - Get_Y());

                // Each axis limit applies only when that axis of mDirection is non-zero, so a
                // diagonal direction stops at whichever limit it reaches first. A zero direction
                // never meets either limit, so the barrier stays in its moving state.
                if ((mDirection.x != 0 && distance >= TILE_WIDTH * 26) || (mDirection.y != 0 && distance2 >= TILE_HEIGHT * 12))
                {
                    Get_Body().mIgnoreAllCollision = true;
                    Do_SetImage(IMAGE_NEUTRAL, ANIMATION_SUBSTITUTE_TWO);

                    if (Is_AnimationComplete(IMAGE_NEUTRAL, ANIMATION_SUBSTITUTE_TWO) == true)
                    {
                        Do_SetComplete();
                    }
                }
                else
                {
                    Get_Body().mIgnoreAllCollision = false;
                    Do_SetImage(IMAGE_NEUTRAL, ANIMATION_SUBSTITUTE_ONE);
                    Do_Move(mDirection.x, mDirection.y, mSpeed);
                }
            }

            mCounter++;
        }
    }
}
