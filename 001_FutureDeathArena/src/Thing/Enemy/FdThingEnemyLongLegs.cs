/*
 * An enemy that waits until triggered, winds up, and fires a fan of three bullets. Then it winds
 * down and dashes sideways toward the player. The dash starts with an impulse that shrinks every
 * frame, and when that impulse drops below zero the enemy goes back to idle. Do_JustStarted sets
 * the starting state: the step, the facing and the three frame timers. Do_Action then runs one
 * step per frame. mSpeedCounter is shared across cycles, so each new dash picks the next strength
 * in a repeating four-value cycle.
 */
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyLongLegs : FdThing
    {
        /// <summary>
        /// Step values for the Do_Action switch, which moves through them in the order idle, warm
        /// up, shoot, warm down, dash, and back to idle.
        /// </summary>
        public const int STEP_IDLE = 0;
        public const int STEP_WARM_UP = 1;
        public const int STEP_SHOOT = 2;
        public const int STEP_WARM_DOWN = 3;
        public const int STEP_DASH = 4;

        /// <summary>
        /// Setting key read in Do_JustStarted to choose where the dash-strength cycle begins.
        /// </summary>
        protected const string SETTINGS_INT_SPEED_COUNTER = "INT_SPEED_COUNTER";

        /// <summary>
        /// Index into the dash-strength cycle. Values 0, 1, 2 and 3 pick multipliers 0.1, 0.5, 0.2
        /// and 1, and the index wraps from 3 back to 0 after every dash.
        /// </summary>
        public int mSpeedCounter;

        public int mStep;
        /// <summary>
        /// -1 when the enemy starts below the room's centre Y and 1 otherwise. It is only used,
        /// negated, for the sprite's vertical flip.
        /// </summary>
        private int mDirectionFlipY;
        /// <summary>
        /// Horizontal sign for the dash. It is taken from the player's side when the dash begins
        /// and negated on every wall contact.
        /// </summary>
        private int mDirection;
        /// <summary>
        /// Current dash speed. It is used as-is for the move and then reduced by DASH_DECEL every
        /// frame, and the dash ends once it is negative.
        /// </summary>
        public float mAccel;
        private OeVector2 mMovement;
        private OeFrameTimer mTimerShoot;
        private OeFrameTimer mTimerWarmUp;
        private OeFrameTimer mTimerWarmDown;

        public FdThingEnemyLongLegs()
        {
            Do_InitKit();
            Get_Kit().mGravityKit.mDecelerationY = 0.01f;
            Get_Kit().mPermIsIgnoringGravity = true;

            mMovement = new OeVector2();
            mTimerShoot = new OeFrameTimer();
            mTimerWarmUp = new OeFrameTimer();
            mTimerWarmDown = new OeFrameTimer();

            // With the default of "1", the first dash uses multiplier 0.5.
            Do_InitSetting(SETTINGS_INT_SPEED_COUNTER, "1");
        }

        #region generalmethods
        /// <summary>
        /// The line of sight is drawn only in STEP_IDLE, which is the step where the trigger check
        /// runs.
        /// </summary>
        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
			base.Do_Draw(spriteBatch, delta);
            if (mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch);
            }            
        }
        #endregion
        #region statemachine
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            // In the credits sequence the counter stays at 1 whatever the placed setting says.
            mSpeedCounter = 1;
            if (!Is_CreditsSequence())
            {
                mSpeedCounter = Get_SettingToInt(SETTINGS_INT_SPEED_COUNTER);
            }
            mStep = STEP_IDLE;
            // For example, a Y greater than the room's centre Y gives -1, and the sprite is then
            // flipped with +1.
            mDirectionFlipY = Get_Y() > Get_RoomRectangle().GetCenterY() ? -1 : 1;
            Do_SetFlipY(-mDirectionFlipY);
            mDirection = -1;
            mAccel = 0;
            mMovement.Reset();
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_TIMER_SHOOT"));
            // This must come after Do_ResetFrameTimer; otherwise the reset would undo the adjusted
            // start of the shot timer.
            mTimerShoot.SetToTwoFourths();
            Do_ResetFrameTimer(mTimerWarmUp, Get_TuningAsInt("FRAMES_WARM_UP"));
            Do_ResetFrameTimer(mTimerWarmDown, Get_TuningAsInt("FRAMES_WARM_DOWN"));
            // Replaces the -1 assigned above with the player's horizontal side.
            UpdateDirection();
            Do_SetAsEnemy();
        }

        private void UpdateDirection()
        {
            mDirection = Get_DirectionToPlayerX();
        }

        protected static byte[] SOLID_COLLISION_CHECK = new byte[] { 1, 2 };
        public override void Do_Action()
        {
            base.Do_Action();
            // In the credits the enemy holds a fixed pose and returns early, skipping both the
            // state machine and Do_UpdateKit.
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }
            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        // The sprite is flipped unless the player is to the right (direction 1).
                        Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
                        Do_SetImage(0, 0);
                        // Do_DefaultIdleRoutine is given the current step and STEP_WARM_UP, and
                        // its return value becomes the new step.
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_WARM_UP, Get_Kit());
                    }
                    break;

                case STEP_WARM_UP:
                    {
                        Do_SetImage(0, 3);
                        if (mTimerWarmUp.Update())
                        {
                            mStep = STEP_SHOOT;
                        }
                    }
                    break;

                case STEP_SHOOT:
                    {
                        if (mTimerShoot.Update())
                        {
                            // ySign points the bullets toward the camera's vertical centre. A Y
                            // above the camera centre value gives -1, so the bullets head toward
                            // smaller Y.
                            int ySign = Get_Y() > Get_Camera().GetCenterY() ? -1 : 1;
                            int xOffset = FdThingOtto.SHOOT_FORWARD_X;
                            int yOffset = FdGlobals.GUN_STRONG_Y * ySign;

                            Do_PlaySound("genEnemyShotWeak");
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + Get_FacingDirection() * xOffset, Get_Y() + yOffset);

                            float speed = Get_TuningAsFloat("BULLET_SPEED");

                            // 0.70710 is about 1/√2, so each diagonal direction below has length
                            // 1, like the straight one.
                            float diagonalMagnitude = 0.70710f;
                            // The three bullets go diagonally one way, straight, and diagonally
                            // the other way. All share the muzzle offset, mirrored by the facing
                            // direction.
                            Do_ShootBullet(-diagonalMagnitude, diagonalMagnitude * ySign, speed, Get_FacingDirection() * xOffset, yOffset);
                            Do_ShootBullet(0, ySign, speed, Get_FacingDirection() * xOffset, yOffset);
                            Do_ShootBullet(diagonalMagnitude, diagonalMagnitude * ySign, speed, Get_FacingDirection() * xOffset, yOffset);
                            mStep = STEP_WARM_DOWN;
                        }
                    }
                    break;

                case STEP_WARM_DOWN:
                    {
                        Do_SetImage(0, 0);
                        if (mTimerWarmDown.Update())
                        {
                            Do_SetImage(0, 0);
                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
                            mStep = STEP_DASH;

                            float speed = 0;
                            // For example, a counter of 1 gives speed 0.5, so mAccel =
                            // DASH_IMPULSE_BASE + 0.5 × DASH_IMPULSE_BODY.
                            switch (mSpeedCounter)
                            {
                                case 0:
                                    {
                                        speed = 0.1f;
                                    }
                                    break;
                                case 1:
                                    {
                                        speed = 0.5f;
                                    }
                                    break;
                                case 2:
                                    {
                                        speed = 0.2f;
                                    }
                                    break;
                                default:
                                    {
                                        speed = 1f;
                                    }
                                    break;
                            }
                            
                            mAccel = Get_TuningAsFloat("DASH_IMPULSE_BASE") + speed * Get_TuningAsFloat("DASH_IMPULSE_BODY");
                            mDirection = Get_DirectionToPlayerX();
                            // The counter advances after use, so the next dash uses the next
                            // multiplier. After 3 it goes back to 0.
                            mSpeedCounter++;
                            if (mSpeedCounter > 3)
                            {
                                mSpeedCounter = 0;
                            }
                        }
                    }
                    break;
                case STEP_DASH:
                    {
                        Do_SetImage(0, 1);
                        if (Get_Kit().HasTouchedCollisionX())
                        {
                            // Bouncing off a wall reverses the dash. The sprite still faces the
                            // player rather than the new dash direction.
                            mDirection = -mDirection;
                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
                        }
                        Do_Move(mDirection * mAccel, 0);
                        // The move uses mAccel before it is reduced. For example, a start of 3
                        // with DASH_DECEL 0.5 moves 3, 2.5, 2, 1.5, 1, 0.5 and then 0. The value
                        // then reaches -0.5, which ends the dash after seven frames.
                        mAccel -= Get_TuningAsFloat("DASH_DECEL");
                        if (mAccel < 0)
                        {
                            mStep = STEP_IDLE;
                        }
                    }
                    break;
            }

            // Runs every frame outside the credits, after the step logic has queued its movement.
            Do_UpdateKit();
        }

        #endregion
    }
}
