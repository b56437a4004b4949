/*
 * An enemy that alternates between moving and shooting. While moving it heads toward mNodeMovement
 * at a per-instance speed, and its move timer advances only while it has line of sight to the
 * player. When that timer fires it stops. It then fires one bullet at a fixed frame of the shoot
 * timer and starts moving again when that timer fires.
 */
using AlreNo.Globals;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyShooter : FdThing
    {
        /// <summary>
        /// Move and shoot lengths are frame counts. BULLET_SPEED is passed directly to
        /// Do_ShootBullet.
        /// </summary>
        public const int TIMER_MOVE = 90;
        public const int TIMER_SHOOT = 40;
        public const int BULLET_SPEED = 5;

        public bool mIsMoving;
        public float mSpeed;
        public OeVector2 mMovement;
        public OeVector2 mNodeMovement;
        public OeFrameTimer mMoveTimer;
        public OeFrameTimer mShootTimer;

        public FdThingEnemyShooter()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            mMovement = new OeVector2();
            mMoveTimer = new OeFrameTimer();
            mShootTimer = new OeFrameTimer();
            mIsMoving = false;
            mNodeMovement = new OeVector2();
        }
        #region statemachine
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mIsMoving = true;
            // Per-instance speed of 1 plus a seeded random fraction.
            mSpeed = 1f + Get_SeededRandom().NextFloat();
            mMovement.Reset();
            mNodeMovement.Reset();
            Do_ResetFrameTimer(mMoveTimer, TIMER_MOVE);
            Do_ResetFrameTimer(mShootTimer, TIMER_SHOOT);
            // The move timer starts halfway, so with TIMER_MOVE 90 the first move phase needs 45
            // frames in sight.
            mMoveTimer.mCurrentFrame = mMoveTimer.mFrameLimit / 2;
            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // Here the kit is updated before this frame's movement, so the early return below does
            // not skip it.
            Do_UpdateKit();
            if (mIsMoving)
            {
                Do_MoveSomewhere(mNodeMovement.x, mNodeMovement.y, mSpeed);
                if (Is_InLineOfSightWithPlayer())
                {
                    // Out of sight the move timer pauses, so the enemy keeps moving until it has
                    // seen the player long enough.
                    if (mMoveTimer.Update())
                    {
                        mIsMoving = false;
                        return;
                    }
                }
            }
            else
            {
                // This check runs before Update, so the bullet fires on the frame whose current
                // count is 12, once per shoot phase.
                if (mShootTimer.mCurrentFrame == 12)
                {
                    Do_ShootBullet(true, 0, BULLET_SPEED);
                }
                if (mShootTimer.Update())
                {
                    mIsMoving = true;
                }
            }
        }

        #endregion
    }
}
