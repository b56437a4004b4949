/*
 * Runs a fixed turret through idle, warmup and attack steps, firing one bullet at the end of each
 * warmup. Each step's length is a tuning value. The fire direction comes from level settings;
 * summoned turrets always fire left. The direction also decides the sprite's flip and rotation.
 * The body is set to overlap and ignores baked collision.
 */
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyTurret : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_WARMUP = 1;
        public const int STEP_ATTACK = 2;

        private const string SETTING_INT_DIRECTION_X = "INT_DIRECTION_X";
        private const string SETTING_INT_DIRECTION_Y = "INT_DIRECTION_Y";

        public int mStep;

        /// <summary>
        /// Fire direction with components -1, 0 or 1. An x of 1 flips the sprite, and a y of -1 or
        /// 1 rotates it.
        /// </summary>
        public OePoint mDirection;

        public OeFrameTimer mIdleTimer;
        public OeFrameTimer mWarmupTimer;
        public OeFrameTimer mShootTimer;

        public FdThingEnemyTurret()
        {
            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;

            mDirection = new OePoint();
            mIdleTimer = new OeFrameTimer();
            mWarmupTimer = new OeFrameTimer();
            mShootTimer = new OeFrameTimer();

            // With defaults of -1 and 0, an unconfigured turret fires left.
            Do_InitSetting(SETTING_INT_DIRECTION_X, "-1");
            Do_InitSetting(SETTING_INT_DIRECTION_Y, "0");
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mStep = STEP_IDLE;

            if (!Is_Summon())
            {
                mDirection.x = Get_SettingToInt(SETTING_INT_DIRECTION_X);
                mDirection.y = Get_SettingToInt(SETTING_INT_DIRECTION_Y);
            }
            else
            {
                mDirection.x = -1;
                mDirection.y = 0;
            }

            // Example: (0,-1) gives no flip and rotation 90, and (1,0) flips the sprite and leaves
            // Rotation untouched.
            Do_SetFlipX(mDirection.x == 1);
            if (mDirection.y == -1)
            {
                Rotation = 90;
            }
            else if (mDirection.y == 1)
            {
                Rotation = 270;
            }

            Do_ResetFrameTimer(mIdleTimer, Get_TuningAsInt("FRAMES_IDLE_LENGTH"));
            Do_ResetFrameTimer(mWarmupTimer, Get_TuningAsInt("FRAMES_WARMUP_LENGTH"));
            Do_ResetFrameTimer(mShootTimer, Get_TuningAsInt("FRAMES_SHOOT_LENGTH"));

            this.Get_Body().mType = FdCollisionKit.TYPE_OVERLAP;
            this.Get_Body().mIgnoreBakedCollision = true;

            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // In the credits the turret only shows its warmup image and runs none of its steps or
            // kit update.
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(false);
                Do_SetImage(0, 1);
                return;
            }

            Do_IdleCircle(0.05f, false);

            switch (mStep)
            {
                case STEP_IDLE:
                    Do_SetImage(0, 0);
                    // The idle image is shown until the idle timer ends, then the warmup image.
                    if (mIdleTimer.Update())
                    {
                        Do_SetImage(0, 1);
                        mStep = STEP_WARMUP;
                    }
                    break;
                case STEP_WARMUP:
                    if (mWarmupTimer.Update())
                    {
                        Do_SetImage(0, 2);

                        // The flash and bullet start 12 units out along the fire direction. With
                        // (-1,0), they appear 12 units left of centre.
                        int offsetAmountForClosestToCenter = 12;
                        Do_PlaySound("genEnemyShotWeak");
                        Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (mDirection.x * offsetAmountForClosestToCenter), Get_Y() + (mDirection.y * offsetAmountForClosestToCenter));

                        float shootSpeed = Get_TuningAsFloat("SHOOT_SPEED");
                        Do_ShootBullet(mDirection.x, mDirection.y, shootSpeed, mDirection.x * offsetAmountForClosestToCenter, mDirection.y * offsetAmountForClosestToCenter);

                        mStep = STEP_ATTACK;
                    }
                    break;
                case STEP_ATTACK:
                    // The attack step only waits out mShootTimer before idling again, so each
                    // cycle fires exactly once.
                    if (mShootTimer.Update())
                    {
                        mStep = STEP_IDLE;
                    }
                    break;
            }

            Do_UpdateKit();
        }
    }
}
