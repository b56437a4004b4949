/*
 * A floating enemy that waits idle until its idle routine fires, then loops between a dash toward
 * the player and a pause in which it fires one shot. Do_Action drives a three-step machine over
 * mStep. The dash keeps the angle it had at its start and loses GetSpeed()/mLimiter of speed each
 * frame, so mLimiter sets roughly how many frames a dash lasts. The pause runs on mTimerMoveWait:
 * it shoots at the halfway frame, restores the sprite 12 frames later, and on expiry picks a new
 * limiter and a new angle for the next dash.
 */
using AlreNo.Collision;
using AlreNo.Collections;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyShrimp : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_WAIT = 1;
        public const int STEP_MOVING = 2;

        /// <summary>
        /// Holds one of the STEP_ constants and selects the branch of Do_Action that runs each
        /// frame.
        /// </summary>
        public int mStep;
        public int mDegree;
        /// <summary>
        /// Current dash speed, reset to the tuned SPEED whenever a dash starts and decayed toward
        /// zero during STEP_MOVING.
        /// </summary>
        public float mAccel;
        /// <summary>
        /// Number of frames the dash speed is spread over. With SPEED 3 and a limiter of 20, each
        /// frame removes 0.15, so the dash ends after about 20 frames.
        /// </summary>
        public float mLimiter;
        /// <summary>
        /// Captured once when a dash starts and not updated during it, so the shrimp does not home
        /// in on the player mid-dash.
        /// </summary>
        public double mPlayerAngle;
        public OeFrameTimer mTimerMoveWait;
        public OeFrameTimer mTimerPostAttack;

        public FdThingEnemyShrimp()
        {
            mTimerMoveWait = new OeFrameTimer();
            mTimerPostAttack = new OeFrameTimer();

            Do_InitKit();
            // Flagged to ignore gravity, so all motion comes from Do_MoveAtRadianAngle.
            Get_Kit().mPermIsIgnoringGravity = true;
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

            mStep = STEP_IDLE;

            mDegree = 0;
            mAccel = GetSpeed();
            mLimiter = 0;
            // Overwrites the zero set just above with a fresh random value, so the first dash
            // already has a usable divisor.
            UpdateLimiter();

            mPlayerAngle = 0;

            Do_ResetFrameTimer(mTimerMoveWait, Get_TuningAsInt("FRAMES_WAITING"));
            Do_ResetFrameTimer(mTimerPostAttack, 12);

            Get_Body().mIgnoreBakedCollision = false;
            Do_SetAsEnemy();
        }

        public void UpdateLimiter()
        {
            // Tuned base plus a seeded random amount bounded by LIMITER_BODY. A new value is drawn
            // before each dash, so dash lengths vary.
            mLimiter = Get_TuningAsInt("LIMITER_BASE") + Get_SeededRandom().NextInt(Get_TuningAsInt("LIMITER_BODY"));
        }

        public float GetSpeed()
        {
            return Get_TuningAsFloat("SPEED");
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // During the credits it holds a fixed pose and returns before the state machine and
            // before Do_UpdateKit.
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 1);
                return;
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        Do_IdleCircle(0.1f, false, true);
                        // Returns either the current step or STEP_MOVING, so the shrimp goes
                        // straight from idle into a dash.
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVING, Get_Kit());

                        // Remember these just in case
                        if (mStep != STEP_IDLE)
                        {
                            // The dash frames use the opposite flip value from the shooting frames
                            // in the wait step.
                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? true : false);

                            mPlayerAngle = Get_AngleToPlayer();
                        }

                        break;
                    }

                case STEP_WAIT:
                    {
                        // Integer division sets the shot frame. With FRAMES_WAITING 60 it fires at
                        // frame 30 and returns to image 0 at frame 42; with 61 it still fires at
                        // 30.
                        if (mTimerMoveWait.mCurrentFrame == mTimerMoveWait.mFrameLimit / 2)
                        {
                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);

                            Do_SetImage(0, 3);

                            
                            Do_PlaySound("genEnemyShotWeak");
                            Do_AddParticle("GENENEMYMGUNFLASH");
                            Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, Get_TuningAsFloat("SHOT_SPEED"));
                        }

                        if (mTimerMoveWait.mCurrentFrame == mTimerMoveWait.mFrameLimit / 2 + 12)
                        {
                            Do_SetImage(0, 0);
                        }

                        // Only when the wait timer expires does it draw a new limiter, re-aim at
                        // the player and refill the speed for the next dash.
                        if (mTimerMoveWait.Update())
                        {
                            UpdateLimiter();
                            mPlayerAngle = Get_AngleToPlayer();

                            mAccel = GetSpeed();

                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? true : false);

                            mStep = STEP_MOVING;
                        }

                        break;
                    }

                case STEP_MOVING:
                    {
                        
                        Do_SetImage(0, 1);

                        if (Is_LevelFrameCountModulo(15, 0))
                        {
                            Do_AddParticle("BUBBLESIXENEMY");
                        }

                        Do_MoveAtRadianAngle(mPlayerAngle, mAccel);
                        // Decays relative to the tuned speed rather than the current speed, so the
                        // slowdown is linear.
                        mAccel -= GetSpeed() / mLimiter;

                        // Clamped to zero and switched to the wait step on the first frame the
                        // speed goes negative.
                        if (mAccel < 0)
                        {
                            mAccel = 0;

                            
                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);

                            Do_SetImage(0, 2);

                            mStep = STEP_WAIT;
                        }

                        break;
                    }
            }

            Do_UpdateKit();
        }
    } // End of class
}
