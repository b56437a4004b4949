/*
 * An enemy that spends its cycle hidden with its body disabled. When its pop-up timer fires it
 * appears, waits a startup delay, and shoots until its shot count exceeds HIDE_BULLET_LIMIT. It
 * then cools down and hides again. On reset it shifts by half a tile and imprints tile value 50,
 * and on death it imprints 0. Hide and Show are the only places that toggle the body and the image
 * between the hidden and shown poses.
 */
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyPlantHide : FdThing
    {
        public const int STEP_HIDING = 0;
        public const int STEP_STARTUP = 1;
        public const int STEP_ATTACKING = 2;
        public const int STEP_COOLDOWN = 3;
        public int mStep;
        /// <summary>
        /// Counts shots in the current attack. It is cleared when the attack ends.
        /// </summary>
        public int mShotCounter;
        public OeFrameTimer mTimerPopUp;
        public OeFrameTimer mTimerShoot;
        public OeFrameTimer mTimerStartup;
        public OeFrameTimer mTimerCooldown;

        public FdThingEnemyPlantHide()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;
            Get_Kit().mCallbackOnDeath = Callback;

            mTimerPopUp = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();
            mTimerStartup = new OeFrameTimer();
            mTimerCooldown = new OeFrameTimer();
        }

        public void Callback(object caller)
        {
            // Replaces the tile value 50 that Do_JustReset imprinted.
            Do_ImprintTile(0);
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            int offset = AlreNo.Utils.OeConfigFile.ENGINE_TILE_SIZE;
            // For example, a tile size of 16 moves the body by (8, 8). Integer division drops the
            // half for odd sizes.
            Get_Body().ForceMove(offset / 2, offset / 2);
            Do_ImprintTile(50);
        }

        #region statemachine
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mStep = STEP_HIDING;
            mShotCounter = 0;
            Do_ResetFrameTimer(mTimerPopUp, Get_TuningAsInt("FRAMES_HIDE_LENGTH"));
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT_LENGTH"));
            Do_ResetFrameTimer(mTimerStartup, Get_TuningAsInt("FRAMES_STARTUP"));
            Do_ResetFrameTimer(mTimerCooldown, Get_TuningAsInt("FRAMES_COOLDOWN"));
            Get_Body().mType = 1;
            Get_Body().mPushes = true;
            Do_SetAsEnemy();
            // The enemy starts hidden, with its body disabled.
            Hide();
        }

        public void Hide()
        {
            Do_SetImageForced(0, 1);
            mStep = STEP_HIDING;
            // Its body is disabled until Show enables it again.
            Get_Body().mIsDisabled = true;
        }

        public void Show()
        {
            Do_SetImageForced(0, 0);
            mStep = STEP_STARTUP;
            Get_Body().mIsDisabled = false;
        }


        public override void Do_Action()
        {
            base.Do_Action();
            switch (mStep)
            {
                case STEP_HIDING:
                    {
                        if (mTimerPopUp.Update())
                        {
                            Show();
                        }                    
                    }
                    break;
                case STEP_STARTUP:
                    {
                        if (mTimerStartup.Update())
                        {
                            mStep = STEP_ATTACKING;
                        }
                    }
                    break;
                case STEP_ATTACKING:
                    {
                        if (mTimerShoot.Update())
                        {
                            float speed = Get_TuningAsFloat("HIDE_SHOOT_SPEED");
                            Do_ShootBullet(true, 0, speed);
						    mShotCounter++;
                        }
                        // The check is strict, so LIMIT + 1 shots are fired. For example, a limit
                        // of 3 ends the attack after the fourth shot.
                        if (mShotCounter > Get_TuningAsInt("HIDE_BULLET_LIMIT"))
                        {
                            mShotCounter = 0;
                            mStep = STEP_COOLDOWN;
                        }
                    }
                    break;
                case STEP_COOLDOWN:
                    {
                        if (mTimerCooldown.Update())
                        {
                            Hide();
                        }
                    }
                    break;
            }
            

            Do_UpdateKit();
        }       

        #endregion
    }
}
