/*
 * Runs a flying enemy that alternates between dashing and shooting. When the idle routine
 * triggers, it dashes along the angle to the player captured at that moment, at a speed that falls
 * off linearly. It then hovers facing the player and fires a spread once, at the midpoint of the
 * wait timer. When the wait timer ends, it dashes again. Dash length is re-randomised each cycle
 * through mLimiter, and the bullet pattern comes from the NUMBER_OF_BULLETS tuning.
 */
namespace FutureDeathArena.Thing.Enemy
{
    using AlreNo.Thing;
    using AlreNo.Utils;

    internal class FdThingEnemySpaceShrimp : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_WAIT = 1;
        public const int STEP_MOVING = 2;

        public int mStep;
        public int mDegree;
        /// <summary>
        /// Current dash speed. It restarts at SPEED for each dash and falls toward zero.
        /// </summary>
        public float mAccel;
        /// <summary>
        /// Roughly the number of frames a dash lasts, because each frame removes SPEED divided by
        /// this value from mAccel.
        /// </summary>
        public float mLimiter;
        /// <summary>
        /// Dash heading in radians, fixed at the start of each dash so the shrimp does not steer
        /// during it.
        /// </summary>
        public double mPlayerAngle;
        public OeFrameTimer mTimerMoveWait;
        public OeFrameTimer mTimerPostAttack;

        public FdThingEnemySpaceShrimp()
        {
            mTimerMoveWait = new OeFrameTimer();
            mTimerPostAttack = new OeFrameTimer();
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == 0)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = STEP_IDLE;
            mDegree= 0;
            mAccel = GetSpeed();
            mLimiter = 0;
            UpdateLimiter();
            mPlayerAngle = 0;
            Do_ResetFrameTimer(mTimerMoveWait, Get_TuningAsInt("FRAMES_WAITING"));
            Do_ResetFrameTimer(mTimerPostAttack, 12);
            Get_Body().mIgnoreBakedCollision = false;
            Do_SetAsEnemy();
        }

        public void UpdateLimiter()
        {
            // Base plus a seeded random part bounded by LIMITER_BODY. It is redrawn at the end of
            // every wait before the next dash.
            mLimiter = Get_TuningAsInt("LIMITER_BASE") + Get_SeededRandom().NextInt(Get_TuningAsInt("LIMITER_BODY"));
        }

        public float GetSpeed()
        {
            return Get_TuningAsFloat("SPEED");
        }

        public override void Do_Action()
        {
            base.Do_Action();

            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    Do_IdleCircle(0.1f, false, true, STEP_MOVING);
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVING, Get_Kit());
                    // Leaving idle goes straight to STEP_MOVING, so the shrimp's first action is a
                    // dash, not a shot.
                    if( mStep != STEP_IDLE )
                    {
                        Do_FacePlayer();
                        mPlayerAngle = Get_AngleToPlayer();
                    }

                    break;
                case STEP_WAIT:
                {
                    Do_FacePlayer();

                    // The volley fires once, on the frame the wait timer equals half its limit.
                    // Integer division means a 45-frame limit fires at frame 22.
                    if( mTimerMoveWait.mCurrentFrame == mTimerMoveWait.mFrameLimit / 2 )
                    {
                        Do_SetImage(0, 3);
                        Do_PlaySound("enemySpaceShrimpShot");
                        Do_AddParticle("GENENEMYMGUNFLASH");
                        double rad = Get_AngleToPlayer();

                        // One bullet goes straight at the player, two go at plus and minus 15
                        // degrees, and three or more fan out using SHOT_SPREAD. At zero or below,
                        // only the flash and sound play.
                        if (Get_TuningAsInt("NUMBER_OF_BULLETS") == 1)
                        {
                            double radf = rad;
                            float helpX = (float)Get_VectorFromRadianAngleX(radf);
                            float helpY = (float)Get_VectorFromRadianAngleY(radf);
                            Do_ShootAccel("OBJECT_BULLET_ACCEL", helpX, helpY, true);
                        }
                        else if (Get_TuningAsInt("NUMBER_OF_BULLETS") == 2)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                double radf = rad;
                                double spreadAdd = OeMath.ToRadians(15);

                                if (i == 0)
                                {
                                    radf = rad + spreadAdd;
                                }

                                if (i == 1)
                                {
                                    radf = rad - spreadAdd;
                                }

                                float helpX = (float)Get_VectorFromRadianAngleX(radf);
                                float helpY = (float)Get_VectorFromRadianAngleY(radf);
                                Do_ShootAccel("OBJECT_BULLET_ACCEL", helpX, helpY, true);
                            }
                        }
                        else if (Get_TuningAsInt("NUMBER_OF_BULLETS") >= 3)
                        {
                            for (int i = 0; i < Get_TuningAsInt("NUMBER_OF_BULLETS"); i++)
                            {
                                double radf = rad;
                                double spreadAdd = OeMath.ToRadians(Get_TuningAsInt("SHOT_SPREAD"));

                                // Bullet 0 keeps the straight angle, 1 and 2 take plus and minus
                                // one spread, and 3 and 4 take minus and plus two spreads. With
                                // SHOT_SPREAD 10 and five bullets, the fan spans -20 to +20
                                // degrees.
                                if (i == 1)
                                {
                                    radf = rad + spreadAdd;
                                }

                                if (i == 2)
                                {
                                    radf = rad - spreadAdd;
                                }

                                if (i == 3)
                                {
                                    radf = rad - (spreadAdd * 2);
                                }

                                if (i == 4)
                                {
                                    radf = rad + (spreadAdd * 2);
                                }

                                float helpX = (float)Get_VectorFromRadianAngleX(radf);
                                float helpY = (float)Get_VectorFromRadianAngleY(radf);
                                Do_ShootAccel("OBJECT_BULLET_ACCEL", helpX, helpY, true);
                            }
                        }
                    }

                    // Twelve frames after the shot, the firing image goes back to the resting one.
                    if (mTimerMoveWait.mCurrentFrame == mTimerMoveWait.mFrameLimit / 2 + 12)
                    {
                        Do_SetImage(0, 0);
                    }

                    // At the end of the wait, the next dash is set up with a fresh length, heading
                    // and full speed.
                    if (mTimerMoveWait.Update())
                    {
                        UpdateLimiter();
                        mPlayerAngle = Get_AngleToPlayer();
                        mAccel = GetSpeed();
                        Do_FacePlayer();
                        mStep = STEP_MOVING;
                    }

                    break;
                }
                case STEP_MOVING:
                    Do_SetImage(0, 1);
                    Do_MoveAtRadianAngle(mPlayerAngle, mAccel);
                    // With SPEED 3 and mLimiter 20, speed drops by 0.15 per frame, so the dash
                    // lasts about 20 frames and covers roughly 30 units.
                    mAccel -= GetSpeed() / mLimiter;

                    // Once speed turns negative, the shrimp stops, faces the player and goes back
                    // to waiting, which leads to the next shot.
                    if( mAccel < 0 )
                    {
                        mAccel = 0;
                        Do_FacePlayer();
                        Do_SetImage(0, 2);
                        mStep = STEP_WAIT;
                    }

                    break;
            }

            Do_UpdateKit();
        }
    }
}
