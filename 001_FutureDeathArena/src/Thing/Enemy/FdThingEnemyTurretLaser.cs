/*
 * Runs an invincible emitter that summons a laser object along its configured direction each time
 * its shot timer completes. Each laser gets its direction, zero starting speed, tuned acceleration
 * and maximum speed, orientation, and a wave graphic taken from the INT_GRAPHIC setting. Reset
 * imprints tile value 1, and the death callback imprints 0. A sound plays on the first action
 * after each start and again at a fixed timer frame.
 */
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Object;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyTurretLaser : FdThing
    {
        private const string SETTING_INT_DIRECTION_X = "INT_DIRECTION_X";
        private const string SETTING_INT_DIRECTION_Y = "INT_DIRECTION_Y";
        private const string SETTING_INT_GRAPHIC = "INT_GRAPHIC";

        /// <summary>
        /// Graphic index from the INT_GRAPHIC setting, passed to each laser's SetupWave.
        /// </summary>
        public int mGraphic;
        public bool mPlayFirstSound;

        public OePoint mDirection;

        public OeFrameTimer mShootTimer;

        public FdThingEnemyTurretLaser()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;
            // Pairs with Do_JustReset: reset imprints tile value 1 and death imprints 0.
            Get_Kit().mCallbackOnDeath = Callback;
            mDirection = new OePoint();
            
            mShootTimer = new OeFrameTimer();
            
            Do_InitSetting(SETTING_INT_DIRECTION_X, "-1");
            Do_InitSetting(SETTING_INT_DIRECTION_Y, "0");
            Do_InitSetting(SETTING_INT_GRAPHIC, "0");
        }

        public void Callback(object caller)
        {
            Do_ImprintTile(0);
        }

        public override void Do_JustReset()
        {
            Do_ImprintTile(1);
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mGraphic = Get_SettingToInt(SETTING_INT_GRAPHIC);
            mPlayFirstSound = true;
            mDirection.x = Get_SettingToInt(SETTING_INT_DIRECTION_X);
            mDirection.y = Get_SettingToInt(SETTING_INT_DIRECTION_Y);
            Do_ResetFrameTimer(mShootTimer, Get_TuningAsInt("FRAMES_SHOOT_DELAY_LENGTH"));
            mShootTimer.SetToFourFourths();
            // Invincible, with a pushing body that starts disabled.
            this.Get_Kit().mIsInvincible = true;
            this.Get_Body().mType = 1;
            this.Get_Body().mPushes = true;
            this.Get_Body().mIsDisabled = true;
        }

        public override void Do_Action()
        {
            base.Do_Action();
            // mPlayFirstSound limits this cue to the first action after each start.
            if (mPlayFirstSound)
            {
                Do_PlaySound("objectRollingLaserBoth");
                mPlayFirstSound = false;
            }

            if (mShootTimer.mCurrentFrame == 130)
            {
                Do_PlaySound("objectRollingLaserBoth");
            }

            if (mShootTimer.Update())
            {
                
                // An offset of 0 spawns the laser at the emitter's centre. Raising it moves the
                // spawn point along mDirection.
                int initialOffset = 0;
                OeThing tbullet = Do_BuildSummon(Get_X() + initialOffset * mDirection.x, Get_Y() + initialOffset * mDirection.y, true, null, "OBJECT_LASER");
                // The cast requires the OBJECT_LASER summon to be an FdThingObjectLaser; any other
                // type throws InvalidCastException.
                FdThingObjectLaser fbullet = (FdThingObjectLaser)tbullet;
                fbullet.mDirectionX = mDirection.x;
                fbullet.mDirectionY = mDirection.y;
                
                // Speed starts at zero. MAX_SPEED and ACCEL come from this emitter's tuning, not
                // the laser's own.
                fbullet.mSpeed = 0;
                fbullet.mMaxSpeed = Get_TuningAsFloat("MAX_SPEED");
                fbullet.mAccel = Get_TuningAsFloat("ACCEL");
                fbullet.mIsMoving = true;
                fbullet.SetupOrientation(true);
                fbullet.SetupWave(mGraphic);
                Do_AddSummon(tbullet);
            }

            Do_UpdateKit();
        }
    }
}
