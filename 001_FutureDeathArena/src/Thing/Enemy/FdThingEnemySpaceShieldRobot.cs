/*
 * Runs a shielded space enemy as a per-frame state machine. After the idle routine hands over, it
 * drifts toward the player with stored velocity while also bobbing on a circle. It charges
 * horizontally when the player is on its facing side and close enough. A charge winds up, slides
 * at a decaying speed until it hits a wall or stops, then winds down and returns to drifting. A
 * cooldown counter spaces charges apart, and a flip timer delays turning around. On every
 * non-credits frame the extra shield body is moved back in front of the robot.
 */
namespace FutureDeathArena.Thing.Enemy
{
    using AlreNo.Collision;
    using AlreNo.Thing;
    using AlreNo.Utils;

    internal class FdThingEnemySpaceShieldRobot : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_ATTACK = 1;
        public const int STEP_CHARGE_WIND_UP = 2;
        public const int STEP_CHARGE = 3;
        public const int STEP_CHARGE_WIND_DOWN = 4;

        /// <summary>
        /// Frames left before another charge is allowed. It counts down only while drifting in
        /// STEP_ATTACK, and a charge may start only when it is zero or below.
        /// </summary>
        public int mMinimumCounter;
        public int mStep;
        /// <summary>
        /// Horizontal facing as returned by Get_DirectionToPlayerX. It steers the drift, the charge
        /// and the shield offset.
        /// </summary>
        public int mDirection;
        /// <summary>
        /// Phase on the bob circle, advanced by the DEGREE tuning on each drifting frame.
        /// </summary>
        public float mDegree;
        public float mChargeAccel;
        public double mAngle;
        /// <summary>
        /// Drift velocity, kept between frames so acceleration builds up over time.
        /// </summary>
        public OeVector2 mMovement;
        public OeFrameTimer mTimerFlip;
        public OeFrameTimer mTimerChargeWindUp;
        public OeFrameTimer mTimerChargeWindDown;

        public FdThingEnemySpaceShieldRobot()
        {
            // This extra body is the shield. It cannot be pushed and ignores baked collision, and
            // Do_Action moves it to the robot's facing side every frame.
            OeBody body = Do_ExtraBodyAdd(4, 18);
            body.mType = 70;
            body.mCannotBePushed = true;
            body.mIgnoreBakedCollision = true;

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;

            mMovement = new OeVector2();
            mTimerFlip = new OeFrameTimer();
            mTimerChargeWindUp = new OeFrameTimer();
            mTimerChargeWindDown = new OeFrameTimer();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == 0)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
            }
        }

        public void ResetMinimumCounter()
        {
            mMinimumCounter = Get_TuningAsInt("MINIMUM_COUNTER");
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            // Zero lets the first charge start as soon as the facing and distance checks pass.
            mMinimumCounter = 0;
            mStep = STEP_IDLE;
            mDirection = Get_DirectionToPlayerX();
            mDegree = 0;
            mChargeAccel = 0;
            mAngle = Get_AngleToPlayer();
            mMovement.Reset();
            Do_ResetFrameTimer(mTimerFlip, Get_TuningAsInt("FRAMES_TIME_TO_FLIP"));
            Do_ResetFrameTimer(mTimerChargeWindUp, Get_TuningAsInt("FRAMES_CHARGE_WIND_UP"));
            // The wind-down length is drawn once here: FRAMES_CHARGE_WIND_DOWN_BASE plus a seeded
            // random part bounded by FRAMES_CHARGE_WIND_DOWN_BODY. Nothing in this class redraws
            // it per charge.
            Do_ResetFrameTimer(mTimerChargeWindDown, Get_TuningAsInt("FRAMES_CHARGE_WIND_DOWN_BASE") + Get_SeededRandom().NextInt(Get_TuningAsInt("FRAMES_CHARGE_WIND_DOWN_BODY")));
            Get_Body().mType = 70;
            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // In the credits the robot only shows a fixed flipped pose. Returning here also skips
            // the shield update and the kit update.
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    Do_SetImage(0, 0);
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_ATTACK, Get_Kit());
                    break;
                case STEP_ATTACK:
                    {
                        int directionToPlayer = Get_DirectionToPlayerX();

                        // A charge needs the cooldown spent, the player on the side the robot
                        // faces, and the player inside the CHARGE_MAX_DIST_X by CHARGE_MAX_DIST_Y
                        // box.
                        if (mMinimumCounter <= 0 && directionToPlayer == mDirection && Get_DistanceToPlayerX() < Get_TuningAsInt("CHARGE_MAX_DIST_X") && Get_DistanceToPlayerY() < Get_TuningAsInt("CHARGE_MAX_DIST_Y"))
                        {
                            ResetMinimumCounter();
                            mStep = STEP_CHARGE_WIND_UP;
                            Do_SetImage(0, 1);
                            Do_PlaySound("genShing");
                        }
                        else
                        {
                            // Turning is delayed. The flip timer runs only while the player stays
                            // on the other side and resets once the player is in front again, so
                            // brief crossings do not turn the robot.
                            if (directionToPlayer != mDirection)
                            {
                                if (mTimerFlip.Update())
                                {
                                    mDirection = directionToPlayer;
                                }
                            }
                            else
                            {
                                mTimerFlip.Reset();
                            }

                            if (mDirection == -1)
                            {
                                Do_SetFlipX(true);
                            }
                            else
                            {
                                Do_SetFlipX(false);
                            }

                            float accel = Get_TuningAsFloat("ACCEL");

                            // Acceleration adds to the stored velocity, so a reversal slows down
                            // first. With ACCEL 0.2 and x at 0.5, one frame toward direction -1
                            // leaves x at 0.3.
                            mMovement.x += (mDirection * accel);
                            mMovement.y += Get_DirectionToPlayerY() * accel;

                            float accelLimit = Get_TuningAsFloat("ACCEL_LIMIT");

                            mMovement.x = OeMath.MinMax(mMovement.x, accelLimit);
                            mMovement.y = OeMath.MinMax(mMovement.y, accelLimit);

                            // The circular bob is applied on top of the drift move below, not
                            // instead of it.
                            Do_MoveCircle(this, mDegree, 0, Get_TuningAsFloat("RADIUS"), false, true);
                            mDegree += Get_TuningAsFloat("DEGREE");

                            Do_Move(mMovement.x, mMovement.y);

                            if (mMinimumCounter > 0)
                            {
                                mMinimumCounter--;
                            }
                        }
                    }

                    break;
                case STEP_CHARGE_WIND_UP:
                    if (mTimerChargeWindUp.Update())
                    {
                        Do_PlaySound("enemySpaceShieldRobotCharge");
                        mStep = STEP_CHARGE;
                        mChargeAccel = Get_TuningAsFloat("CHARGE_SPEED");
                    }

                    break;
                case STEP_CHARGE:
                    if (Get_Kit().HasTouchedCollisionX())
                    {
                        mChargeAccel = 0;
                        Do_PlaySound("genThudBig");
                        Do_AddCameraShakeWhileOnScreen(6, 1, 1, 1, 1, 1);
                        mStep = STEP_CHARGE_WIND_DOWN;
                    }
                    else
                    {
                        // Speed drops by CHARGE_DECEL after each move. With CHARGE_SPEED 6 and
                        // CHARGE_DECEL 0.5 the robot moves 6, 5.5, … 0.5, then 0, and only then
                        // does the value turn negative and end the step.
                        Do_Move(mDirection * mChargeAccel, 0);
                        mChargeAccel -= Get_TuningAsFloat("CHARGE_DECEL");

                        if (mChargeAccel < 0)
                        {
                            mChargeAccel = 0;
                            mStep = STEP_CHARGE_WIND_DOWN;
                        }
                    }

                    break;
                case STEP_CHARGE_WIND_DOWN:
                    Do_SetImage(0, 0);

                    if (mTimerChargeWindDown.Update())
                    {
                        // Direction is taken straight from the player here, bypassing the flip
                        // delay.
                        mStep = STEP_ATTACK;
                        mDirection = Get_DirectionToPlayerX();
                    }

                    break;
            }

            // Places the shield body 8 units along mDirection from the robot, so it stays on the
            // facing side, then updates it before the kit.
            Do_ExtraBodiesForceToMyPosition(mDirection * 8, 0, true);
            Do_ExtraBodiesUpdate();
            Do_UpdateKit();
        }
    }
}
