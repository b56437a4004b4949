/*
 * A ground soldier that walks toward the player, hops off ledges while the player is still beyond
 * them, and stops every so often to fire a bullet. A jump is held on mIsJumping. mIsJumpGraced
 * keeps landing checks off for the first 15 frames so the takeoff frame, still on the ground, does
 * not end the jump. Shooting alternates two timers: mTimerShoot counts up while the soldier walks,
 * then mTimerShooting runs 50 frames of standing still with one shot at frame 20. The BLN_IS_STILL
 * setting stops walking and ledge handling but not shooting.
 */
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySimSoldier : FdThing
    {
        /// <summary>
        /// Collision types treated as solid floor when the soldier checks for a ledge ahead of its
        /// feet.
        /// </summary>
        protected static byte[] SOLID_COLLISION_CHECK = new byte[] { 1, 2 };

        private const string SETTINGS_BLN_IS_STILL = "BLN_IS_STILL";
        public int mDirection;
        public bool mIsStill;
        public bool mIsShooting;
        public bool mIsJumpGraced;
        public bool mIsJumping;
        public OeVector2 mMovement;
        public OeFrameTimer mJumpGrace;
        public OeFrameTimer mTimerShoot;
        public OeFrameTimer mTimerShooting;

        private const int BULLET_SPEED = 6;

        public FdThingEnemySimSoldier()
        {
            Do_InitKit();
            // Replaced with 0.1 at the start of every Do_Action, so this value only applies before
            // the first action frame.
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
            mIsJumpGraced = false;
            mIsJumping = false;

            mMovement.Reset();

            Do_ResetFrameTimer(mJumpGrace, 15);
            Do_ResetFrameTimer(mTimerShoot, 60);
            // The counter is set partway through its 60 frames, so the first shooting phase comes
            // sooner than later ones.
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
            base.Do_Action();

            Get_Kit().mGravityKit.mDecelerationY = 0.1f;

            float speed = 1.5f;

            bool g = Get_Kit().mGravityKit.mIsOnGround;
            if (mIsJumping)
            {
                // Once the grace window is over, touching the ground ends the jump and re-aims
                // toward the player.
                if (!mIsJumpGraced)
                {
                    if (g)
                    {
                        UpdateDirection();
                        mIsJumping = false;
                    }
                }
                else
                {
                    // During the grace window the ground flag is ignored. The soldier is still on
                    // the ground when the jump starts, and without this the jump would end at
                    // once.
                    if (mJumpGrace.Update())
                    {
                        mIsJumpGraced = false;
                    }
                }
            }
            else if (g && !mIsStill)
            {
                // True when no floor is found just below the leading side in the walking
                // direction, that is, the soldier stands at a ledge.
                if ((mDirection == -1 && !Is_NearCollisionLowerLeft(0, 1, SOLID_COLLISION_CHECK)) || (mDirection == 1 && !Is_NearCollisionLowerRight(0, 1, SOLID_COLLISION_CHECK)))
                {
                    // It turns back if the player is behind it; it jumps off only when the player
                    // lies past the ledge.
                    if (Get_DirectionToPlayerX() != mDirection)
                    {
                        UpdateDirection();
                    }
                    else
                    {
                        mIsJumping = true;
                        mIsJumpGraced = true;
                    }
                }
            }

            // Movement runs when not shooting, and also in mid-air. A jump that overlaps a
            // shooting phase keeps moving, but the shooting timer does not advance until the jump
            // ends.
            if (!mIsShooting || mIsJumping)
            {
                if (!mIsShooting)
                {
                    if (mTimerShoot.Update())
                    {
                        mIsShooting = true;
                    }
                }

                if (mIsJumping)
                {
                    // Upward push of 3 each jumping frame. Gravity is left to bring the soldier
                    // back down.
                    Do_Move(0, -3);
                }

                if (!mIsStill)
                {
                    // Within 10 units of the player horizontally it stops walking and only
                    // refreshes its direction. A jump always carries it forward.
                    if (Get_DistanceToPlayerX() > 10 || mIsJumping)
                    {
                        Do_Move(mDirection * speed, 0);
                    }
                    else
                    {
                        UpdateDirection();
                    }
                }
            }
            else
            {
                if (mTimerShooting.mCurrentFrame == 20)
                {
                    // Fires in the facing direction from 12 units above its position, 20 frames
                    // into the 50-frame shooting phase.
                    Do_ShootBullet(true, 0, BULLET_SPEED, 0, -12);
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
