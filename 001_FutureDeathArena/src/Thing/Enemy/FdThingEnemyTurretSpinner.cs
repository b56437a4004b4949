/*
 * Runs a stationary turret that fires along a turning angle. Each time the shot timer completes,
 * it fires along mDegree and then advances the angle by DEGREE_SPEED. RotateMe turns the sprite to
 * match every frame. The start angle is the configured direction's degree minus 90; summons use
 * (-1,-1). In the credits it still turns but does not fire.
 */
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyTurretSpinner : FdThing
    {
        private const string SETTING_INT_DIRECTION_X = "INT_DIRECTION_X";
        private const string SETTING_INT_DIRECTION_Y = "INT_DIRECTION_Y";
        private const string SETTING_BLN_USE_ALT_COLLISION = "BLN_USE_ALT_COLLISION";

        /// <summary>
        /// Current angle in degrees, converted to radians for both shooting and rotation.
        /// </summary>
        public float mDegree;

        public OePoint mDirection;

        public OeFrameTimer mShootTimer;

        public FdThingEnemyTurretSpinner()
        {
            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;

            mDirection = new OePoint();
            mShootTimer = new OeFrameTimer();
            
            Do_InitSetting(SETTING_INT_DIRECTION_X, "-1");
            Do_InitSetting(SETTING_INT_DIRECTION_Y, "0");
            Do_InitSetting(SETTING_BLN_USE_ALT_COLLISION, "T");
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            if (!Is_Summon())
            {
                mDirection.x = Get_SettingToInt(SETTING_INT_DIRECTION_X);
                mDirection.y = Get_SettingToInt(SETTING_INT_DIRECTION_Y);
            }
            else
            {
                mDirection.x = -1;
                mDirection.y = -1;
            }
            // Example: a direction reporting 180 degrees starts mDegree at 90.
            mDegree = mDirection.GetDegree() - 90;
            RotateMe();
            Do_ResetFrameTimer(mShootTimer, Get_TuningAsInt("FRAMES_SHOOT_DELAY_LENGTH"));
            Do_SetAsEnemy();

            if (!Is_CreditsSequence())
            {
                // The 'T' default opts into the bullet collision engine, but never during the
                // credits.
                if (Get_SettingToBooleanByChar(SETTING_BLN_USE_ALT_COLLISION))
                {
                    Do_SetAsUsingBulletCollisionEngine();
                }
            }
        }

        public override void Do_Action()
        {
            if (mShootTimer.Update())
            {
                if (!Is_CreditsSequence())
                {
                    float bulletSpeed = Get_TuningAsFloat("SHOOT_SPEED");
                    Do_ShootBullet(false, OeMath.ToRadians(mDegree), bulletSpeed);
                }
                // The angle still advances when the credits suppress the shot, so the spin
                // continues.
                mDegree += Get_TuningAsFloat("DEGREE_SPEED");
            }
            RotateMe();
            Do_UpdateKit();
        }

        public void RotateMe()
        {
            Do_MissileRotate(OeMath.ToRadians(mDegree), 0, true);
        }
    }
}
