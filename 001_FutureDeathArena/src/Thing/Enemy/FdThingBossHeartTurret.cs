/*
 * A boss turret that stays idle until it receives a broadcast of type 14 whose first packet is its
 * own number or STEP_OFF. It then spends WARNING_TIME frames emitting telegraph sparks, after
 * which it runs the pattern named by the broadcast's second packet. Do_Action dispatches on mStep:
 * the sweep pattern fires along an angle that advances with each shot and wraps, and the targeted
 * pattern fires aimed bursts at the player on a reload cycle. Each accepted broadcast calls
 * ResetHelper, so a new pattern never inherits the previous pattern's counters. Which way the
 * turret fires depends on the half of the room it sits in.
 */
using AlreNo;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;
using FutureDeathArena.Thing.Object;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingBossHeartTurret : FdThing
    {
        /* Constants */
        public const int WARNING_TIME = 30;
        /// <summary>
        /// STEP_OFF (-1) also acts as the wildcard in a broadcast's first packet, addressing every
        /// turret at once.
        /// </summary>
        public const int STEP_OFF = -1;
        public const int STEP_SWEEP = 0;
        public const int STEP_TARGETED = 1;

        /* Non-JSON Settings */
        protected const string SETTINGS_INT_NUMBER = "INT_NUMBER";

        /* My Members */
        public int mWarningDelay;
        public int mStep;

        /// <summary>
        /// Read from the INT_NUMBER setting, which defaults to "-1"; broadcasts are matched against
        /// it.
        /// </summary>
        public int mNumber;
        /// <summary>
        /// -1 when the turret sits below the room's centre, otherwise 1; used as the vertical
        /// muzzle offset and to rotate sweep angles by 180 degrees.
        /// </summary>
        public int mDirectionY;
        public int mFrameCounter;
        /// <summary>
        /// Current sweep angle in degrees; starts at 5, grows by SWEEP_BULLET_ROTATION_SPEED per
        /// shot and wraps back to 5 once it passes 180.
        /// </summary>
        public int mBulletCounter;
        /// <summary>
        /// Counts completed reload cycles in the targeted pattern; pre-reload warning sparks are
        /// shown only while it is below 4.
        /// </summary>
        public int mTargetCounter;
        public double mAngle;

        public FdThingBossHeartTurret()
        {
            Do_InitSetting(FdThingBossHeartTurret.SETTINGS_INT_NUMBER, "-1");
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            Get_Body().ForceMove(8, 0);
        }

        /// <summary>
        /// Called on start and on every accepted broadcast, so each pattern begins at frame 0 with
        /// the sweep angle back at 5.
        /// </summary>
        public void ResetHelper()
        {
            mFrameCounter = 0;
            mBulletCounter = 5;
            mTargetCounter = 0;
            mAngle = 0;
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mWarningDelay = 0;
            mStep = FdThingBossHeartTurret.STEP_OFF;

            mNumber = Get_SettingToInt(FdThingBossHeartTurret.SETTINGS_INT_NUMBER);
            mDirectionY = Get_Y() > Get_RoomRectangle().GetCenterY() ? -1 : 1;

            ResetHelper();

            Get_Body().mType = 0;

            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;

            Get_Body().mIgnoreBullets = true;

            Do_SetAsUsingBulletCollisionEngine();
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);

            if (type == 14)
            {
                // Broadcasts for other turrets are ignored. packet2 becomes the step directly, so
                // a value other than -1, 0 or 1 matches no case in Do_Action.
                if (packet1 == FdThingBossHeartTurret.STEP_OFF || packet1 == mNumber)
                {
                    mWarningDelay = FdThingBossHeartTurret.WARNING_TIME;
                    ResetHelper();

                    mStep = packet2;
                }
            }
        }

        public void ShootingSparks()
        {
            Do_AddParticle("BOSSHEARTTURRETTELEGRAPHSPARK", Get_X(), Get_Y());
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // During the warning, HandleDelay makes Do_Action return before mFrameCounter++, so
            // the pattern's frame count starts at 0 once the warning ends.
            switch (mStep)
            {
                case STEP_SWEEP:
                    {
                        if (HandleDelay()) return;
                        MoveSweep();
                    }
                    break;

                case STEP_TARGETED:
                    {
                        if (HandleDelay()) return;
                        MoveTargeted();
                    }
                    break;

                case STEP_OFF:
                    {
                    }
                    break;
            }

            mFrameCounter++;
        }

        public void HandleWarningSparks(int counter)
        {
            // With WARNING_TIME 30, HandleDelay passes 30, 29 … 1, so sparks appear at 30, 20 and
            // 10.
            if (counter % 10 == 0) ShootingSparks();
        }

        public bool HandleDelay()
        {
            if (mWarningDelay > 0)
            {
                HandleWarningSparks(mWarningDelay);
                mWarningDelay--;
                return true;
            }

            return false;
        }

        public int GetOffsetY()
        {
            return mDirectionY;
        }

        public double GetAngle(int angle)
        {
            // Example: angle 90 on a turret below centre becomes 270 degrees before conversion to
            // radians, mirroring the sweep downward.
            if (mDirectionY == -1) angle += 180;
            return OeMath.ToRadians(angle);
        }

        public void MoveTargeted()
        {
            int mod = Get_TuningAsInt("TARGETED_RELOAD_SPEED");

            // Sparks in the last WARNING_TIME frames before each reload. Example: reload speed 120
            // gives sparks at frames 100, 110 and 120.
            if (mTargetCounter < 4 && mFrameCounter > mod - WARNING_TIME) HandleWarningSparks(mFrameCounter);

            // The counter is zeroed before the loop below runs, so the burst's first shot fires in
            // the same call as the reload.
            if (mFrameCounter == mod)
            {
                mTargetCounter++;
                mFrameCounter = 0;
            }

            int limit = Get_TuningAsInt("TARGETED_BULLET_AMOUNT");

            for (int i = 0; i < limit; i++)
            {
                int freq = Get_TuningAsInt("TARGETED_BULLET_FREQUENCY");

                // Shot i fires at frame freq * i. Example: amount 3, frequency 5 fires at frames
                // 0, 5 and 10. A shot scheduled at or past the reload frame never fires, because
                // the counter resets there.
                if (mFrameCounter == freq * i)
                {
                    // Only the first shot of a burst re-aims, from the muzzle point shifted by
                    // mDirectionY; later shots reuse that angle.
                    if (i == 0) mAngle = Get_Angle(Get_X(), Get_Y() + GetOffsetY(), Get_PlayerX(), Get_PlayerY());
                    float speed = Get_TuningAsFloat("TARGETED_BULLET_SPEED");
                    FdThingObjectBullet bullet = (FdThingObjectBullet) Do_ShootBullet("BOSS_HEART_TURRET_BULLET", false, mAngle, speed, 0, GetOffsetY());
                    FixBullet(bullet);
                    ShootingSparks();
                }
            }
        }

        /// <summary>
        /// Applied to every bullet from both patterns; it sets a 180-frame restore counter and
        /// makes the bullet ignore baked collision.
        /// </summary>
        public void FixBullet(FdThingObjectBullet bullet)
        {
            bullet.mCounterRestoreBakedCollision = 180;
            bullet.Get_Body().mIgnoreBakedCollision = true;
        }

        public void MoveSweep()
        {
            // Fires whenever the frame count is a multiple of the frequency, including frame 0,
            // the first frame after the warning.
            if (mFrameCounter % Get_TuningAsInt("SWEEP_BULLET_FREQUENCY") == 0)
            {
                FdThingObjectBullet bullet = (FdThingObjectBullet) Do_ShootBullet("BOSS_HEART_TURRET_BULLET", false, GetAngle(mBulletCounter), Get_TuningAsFloat("SWEEP_BULLET_SPEED"), 0, GetOffsetY());
                FixBullet(bullet);
                mBulletCounter += Get_TuningAsInt("SWEEP_BULLET_ROTATION_SPEED");

                // Example: rotation speed 40 fires at 5, 45, 85, 125 and 165. The counter then
                // reaches 205, which is reset to 5 before the next shot.
                if (mBulletCounter > 180) mBulletCounter = 5;
                ShootingSparks();
            }
        }
    }
}
