/*
 * A ground soldier that walks toward the player but stops at ledges instead of jumping, and fires
 * bursts of slow bullets aimed at the player. Each frame it works out its walking speed, which is
 * zero when BLN_IS_STILL is set or when there is no floor ahead. It then re-reads the direction to
 * the player. A 90-frame timer leads into a 50-frame shooting phase, and in that phase it stands
 * still and fires at counter values 0, 15 and 30.
 */
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySimSoldierSnipe : FdThing
    {
        /// <summary>
        /// Collision types counted as floor when checking for a ledge in front of the soldier.
        /// </summary>
        protected static byte[] SOLID_COLLISION_CHECK = new byte[] { 1, 2 };

        private const string SETTINGS_BLN_IS_STILL = "BLN_IS_STILL";
        public int mDirection;
        public bool mIsStill;
        public bool mIsShooting;
        public OeVector2 mMovement;
        public OeFrameTimer mJumpGrace;
        public OeFrameTimer mTimerShoot;
        public OeFrameTimer mTimerShooting;

        private const int BULLET_SPEED = 3;

        public FdThingEnemySimSoldierSnipe()
        {
            Do_InitKit();
            Get_Kit().mGravityKit.mDecelerationY = 0.01f;

            mMovement = new OeVector2();

            mJumpGrace = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();
            mTimerShooting = new OeFrameTimer();

            Do_InitSetting(SETTINGS_BLN_IS_STILL, "F");
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            Get_Body().ForceMove(0, -9); // so you can see them hopping on the ground
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mDirection = 0;
            UpdateDirection();

            mIsStill = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_STILL);
            mIsShooting = false;

            mMovement.Reset();

            Do_ResetFrameTimer(mJumpGrace, 15);
            Do_ResetFrameTimer(mTimerShoot, 90);
            // The counter is set partway through its 90 frames, so the first burst comes sooner
            // than later ones.
            mTimerShoot.mCurrentFrame = 30;
            Do_ResetFrameTimer(mTimerShooting, 50);

            Do_SetAsEnemy();
        }

        private void UpdateDirection()
        {
            mDirection = Get_DirectionToPlayerX();
        }

        public override void Do_Action()
        {
            Get_Kit().mGravityKit.mDecelerationY = 0.1f;

            float speed = 1.5f;

            if (mIsStill)
            {
                speed = 0;
            }
            else
            {
                if (Get_Kit().mGravityKit.mIsOnGround)
                {
                    if ((mDirection == -1 && !Is_NearCollisionLowerLeft(0, 1, SOLID_COLLISION_CHECK)) || (mDirection == 1 && !Is_NearCollisionLowerRight(0, 1, SOLID_COLLISION_CHECK)))
                    {
                        // At a ledge it only sets speed to zero, so it waits at the edge facing
                        // the player instead of jumping.
                        speed = 0;
                    }
                }
            }

            // The direction is refreshed every frame, unlike the walking soldier that turns only
            // in certain cases, so this soldier always faces the player.
            UpdateDirection();

            if (!mIsShooting)
            {
                if (!mIsShooting)
                {
                    if (mTimerShoot.Update())
                    {
                        mIsShooting = true;
                    }
                }

                // Within 10 units of the player horizontally it stops walking.
                if (Get_DistanceToPlayerX() > 10)
                {
                    Do_Move(mDirection * speed, 0);
                }
            }
            else
            {
                if (mTimerShooting.mCurrentFrame <= 30)
                {
                    // Fires while the shooting counter is at 30 or below and a multiple of 15,
                    // giving up to three aimed shots. Each starts 12 units above the soldier at
                    // speed 3.
                    if (mTimerShooting.mCurrentFrame % 15 == 0)
                    {
                        Do_ShootBullet(true, Get_AngleToPlayer(), BULLET_SPEED, 0, -12);
                    }
                }

                if (mTimerShooting.Update())
                {
                    mIsShooting = false;
                }
            }

            Do_UpdateKit();
        }
    }
}
