/*
 * A gravity-free enemy that alternates between sinking and bursting upward. STEP_DOWN sinks with
 * capped acceleration until one of three conditions triggers a rise. The rise aims a sideways
 * drift at the player, fires a ring of bullets and rolls a new mLimiter. STEP_UP then climbs at a
 * speed that decays at a rate set by mLimiter, and hands back to STEP_DOWN when it runs out.
 * mAccel is the current vertical speed in both phases, and mTimerMoveWait and mDownCounter are
 * reset at each switch.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Sys;
using FutureDeathArena.Thing;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyJellyFish : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_DOWN = 1;
        public const int STEP_UP = 2;

        public int mDirectionX;
        public int mDownCounter;
        public int mStep;
        public int mDegree;

        public float mAccel;
        public float mSpeed;
        public float mLimiter;

        public double mPlayerAngle;

        public OeFrameTimer mTimerMoveWait;

        public FdThingEnemyJellyFish()
        {
            mTimerMoveWait = new OeFrameTimer();

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermEnemyType = 1;

            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mDirectionX = Get_DirectionToPlayerX();

            mDownCounter = 0;
            mStep = STEP_IDLE;
            mDegree = 0;

            mAccel = mSpeed;
            // mSpeed is the upward speed each rise starts with.
            mSpeed = 2;
            mLimiter = 0;
            UpdateLimiter();
            mPlayerAngle = 0;

            Do_ResetFrameTimer(mTimerMoveWait, 20);

            Get_Body().mIgnoreBakedCollision = false;

            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // While the kit's death loop runs it replaces all behaviour, including the kit and
            // image updates.
            if (Get_Kit().DeathLoop())
            {
                return;
            }

            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    Do_IdleCircle(.1f, false, true, 2);
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_DOWN, Get_Kit());
                    break;
                case STEP_DOWN:
                    {
                        Do_SetImage(0, 0);
                        Do_Move(0, mAccel);
                        // Sinking speed grows by DOWN_ACCEL and is capped at DOWN_TOP_SPEED.
                        mAccel += Get_TuningAsFloat("DOWN_ACCEL");
                        float vectorYMax = Get_TuningAsFloat("DOWN_TOP_SPEED");
                        if (mAccel > vectorYMax)
                        {
                            mAccel = vectorYMax;
                        }

                        bool isGoingUp = false;
                        // Touching the ground always forces a rise.
                        if (Get_Kit().mWasTouchedDown)
                        {
                            isGoingUp = true;
                        }

                        // Below the player, mDownCounter counts sinking frames and forces a rise
                        // once it reaches FRAMES_DOWN_UNDER_PLAYER_MAX. Above the player,
                        // mTimerMoveWait advances instead, with FRAMES_GO_DOWN_MAX as its length,
                        // so each clock runs only on its own side.
                        if (Get_Y() > Get_PlayerY())
                        {
                            if (mDownCounter >= Get_TuningAsInt("FRAMES_DOWN_UNDER_PLAYER_MAX"))
                            {
                                isGoingUp = true;
                            }
                            else
                            {
                                mDownCounter = mDownCounter + 1;
                            }
                        }
                        else if (mTimerMoveWait.Update(Get_TuningAsInt("FRAMES_GO_DOWN_MAX")))
                        {
                            isGoingUp = true;
                        }

                        if (isGoingUp)
                        {
                            // The sideways direction chosen here holds for the whole rise.
                            mDirectionX = Get_DirectionToPlayerX();
                            mAccel = mSpeed;
                            Do_PlaySound("enemyJellyfishMove");
                            Do_SetImage(0, 1);
                            mStep = STEP_UP;
                            mDownCounter = 0;
                            mTimerMoveWait.Reset();
                            UpdateLimiter();
                            float bulletSpeed = Get_TuningAsFloat("BULLET_SPEED");
                            Do_Shoot360(Get_TuningAsInt("NUMBER_OF_BULLETS"), bulletSpeed);
                        }
                    }
                    break;
                case STEP_UP:
                    if (Is_LevelFrameCountModulo(25, 0))
                    {
                        Do_AddParticle("BUBBLESIXENEMY");
                    }
                    Do_Move(mDirectionX * Get_TuningAsFloat("UP_SPEED_X"), -mAccel);

                    // The rise slows by UP_BASE_SPEED_Y / mLimiter per frame. Starting at 2 with
                    // base 1 and limiter 20, it loses 0.05 a frame and lasts about 40 frames;
                    // touching a ceiling ends it early.
                    mAccel -= Get_TuningAsFloat("UP_BASE_SPEED_Y") / mLimiter;

                    if (mAccel < 0 || Get_Kit().mWasTouchedUp)
                    {
                        mAccel = 0;
                        mTimerMoveWait.Reset();
                        mStep = STEP_DOWN;
                    }
                    break;
            }

            Do_UpdateKit();
            UpdateImageState();
        }

        public void UpdateLimiter()
        {
            // Base plus a seeded random integer bounded by UP_LIMITER_BODY; a larger limiter means
            // slower decay and a longer rise.
            mLimiter = Get_TuningAsInt("UP_LIMITER_BASE") +
            Get_SeededRandom().NextInt(Get_TuningAsInt("UP_LIMITER_BODY"));
        }

        public void UpdateImageState()
        {
            // Runs after Do_UpdateKit and turns toward the player in every step but sinking.
            if (mStep != STEP_DOWN)
            {
                Do_FacePlayer(false);
            }
        }
    }
}
