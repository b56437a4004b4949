/*
 * A gravity-free enemy that homes in on the player, turning less sharply the faster it goes, then
 * commits to a straight lunge once close. STEP_MOVE_TO turns mAngle toward the player at a limited
 * rate and accelerates. Within mLockDistance it switches to STEP_MOVE_LOCKED, which coasts along
 * the fixed angle while slowing, and either crashes into STEP_HIT_WALL or stops and re-aims.
 * mIsLockImmune, set during the lunge, blocks a new lock until mTimerLockImmune reports done.
 * Speeds and timer lengths come from tuning in Do_JustStarted.
 */
using Microsoft.Xna.Framework;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Sys;
using System;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyHunter : FdThing
    {

        public const int STEP_IDLE = 0;
        public const int STEP_MOVE_TO = 1;
        public const int STEP_MOVE_LOCKED = 2;
        public const int STEP_HIT_WALL = 3;

        public int mStep;
        public int mLockDistance;
        public float mCurrentSpeed;
        public float mAccelFactor;
        public float mTurningFactor;
        public float mMaxSpeed;
        public float mSteering;
        public double mAngle;

        public bool mIsLockImmune;
        public OeFrameTimer mTimerAngleUpdate;
        public OeFrameTimer mTimerAngleLock;
        public OeFrameTimer mTimerLockImmune;

        public OeFrameTimer mTimerWallWait;

        public FdThingEnemyHunter()
        {
            mTimerAngleUpdate = new OeFrameTimer();
            mTimerAngleLock = new OeFrameTimer();
            mTimerLockImmune = new OeFrameTimer();

            mTimerWallWait = new OeFrameTimer();

            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = STEP_IDLE;
            // Lock range to the player, fixed at 32 rather than tuned.
            mLockDistance = 32;
            mCurrentSpeed = 0;
            mAccelFactor = Get_TuningAsFloat("ACCEL_FACTOR");
            mTurningFactor = Get_TuningAsFloat("TURNING_FACTOR");
            mMaxSpeed = Get_TuningAsFloat("MAX_SPEED");
            mSteering = 0;
            mAngle = 0;

            mIsLockImmune = false;
            Do_ResetFrameTimer(mTimerLockImmune, Get_TuningAsInt("FRAMES_LOCK_IMMUNE"));
            Do_ResetFrameTimer(mTimerAngleUpdate, Get_TuningAsInt("FRAMES_UPDATE_ANGLE"));
            Do_ResetFrameTimer(mTimerAngleLock, Get_TuningAsInt("FRAMES_LOCK_ANGLE"));
            Do_ResetFrameTimer(mTimerWallWait, Get_TuningAsInt("FRAMES_WALL_WAIT"));

            Do_SetImage(0, 0);
            Do_SetAsEnemy();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch);
            }
        }

        /// <summary>
        /// Folds mAngle by its remainder: 370 becomes 10, and a negative value takes the absolute
        /// value of its remainder, so -30 becomes 30.
        /// </summary>
        public void AngleFix()
        {
            if (mAngle >= 360)
            {
                mAngle = mAngle % 360;
            }

            if (mAngle < 0)
            {
                mAngle = Math.Abs(mAngle % 360);
            }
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

            // The turn allowance shrinks as speed grows: TURNING_FACTOR 30 gives 10 at speed 3 and
            // 5 at speed 6. It is converted to radians and passed as the limit to
            // Get_LimitedAngle.
            mSteering = mTurningFactor / mCurrentSpeed;
            switch (mStep)
            {
                case STEP_IDLE:
                    Do_IdleCircle(.1f, false, true, 2);
                    mCurrentSpeed = 0;
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVE_TO, Get_Kit());
                    break;
                case STEP_MOVE_TO:
                    Do_FacePlayer();

                    //limited turn rate
                    if (mTimerAngleUpdate.Update())
                    {
                        // The heading changes only on frames where mTimerAngleUpdate.Update()
                        // returns true; between those frames the hunter keeps its old angle.
                        mAngle = Get_LimitedAngle(Get_AngleToPlayer(), mAngle, OeMath.ToRadians(mSteering));
                    }

                    if (mTimerLockImmune.Update())
                    {
                        mIsLockImmune = false;
                    }

                    //lock onto player when close enough, but only if not immune
                    if (mIsLockImmune)
                    {
                        // While immune the lock check is skipped and the hunter only accelerates.
                        // Speed grows by mAccelFactor while at or below mMaxSpeed, so it can pass
                        // the cap by up to one step before being clamped the next frame (max 5,
                        // factor 2 gives 2, 4, 6, 5).
                        if (mCurrentSpeed <= mMaxSpeed)
                        {
                            mCurrentSpeed = mCurrentSpeed + mAccelFactor;
                            Do_MoveAtRadianAngle(mAngle, mCurrentSpeed);
                        }
                        else
                        {
                            mCurrentSpeed = mMaxSpeed;
                            Do_MoveAtRadianAngle(mAngle, mCurrentSpeed);
                        }
                    }
                    else
                    {
                        // Without immunity, coming within mLockDistance starts the lunge on this
                        // frame, without moving.
                        if (Get_DistanceToPlayer() >= mLockDistance)
                        {
                            if (mCurrentSpeed <= mMaxSpeed)
                            {
                                mCurrentSpeed = mCurrentSpeed + mAccelFactor;
                                Do_MoveAtRadianAngle(mAngle, mCurrentSpeed);
                            }
                            else
                            {
                                mCurrentSpeed = mMaxSpeed;
                                Do_MoveAtRadianAngle(mAngle, mCurrentSpeed);
                            }
                        }
                        else
                        {
                            mStep = STEP_MOVE_LOCKED;
                        }
                    }
                    break;
                case STEP_MOVE_LOCKED:
                    // Immunity is set on every lunge frame, so the hunter cannot lock again right
                    // after returning to STEP_MOVE_TO.
                    mIsLockImmune = true;

                    // A crash needs a hit on either axis, or failing the 0.95 on-screen check,
                    // while still faster than half of mMaxSpeed; slower contacts just keep
                    // coasting.
                    if (Get_Kit().HasTouchedCollisionX() || Get_Kit().HasTouchedCollisionY() || !Is_OnScreen(.95f))
                    {
                        if (mCurrentSpeed > mMaxSpeed / 2)
                        {
                            Do_PlaySound("genThudBig");
                            Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1f);
                            mStep = STEP_HIT_WALL;
                            Do_SetImage(0, 1);
                        }
                    }

                    // The slowing step still runs on the crash frame. Once speed is no longer
                    // positive, the hunter aims straight at the player and resumes chasing from
                    // rest.
                    if (mCurrentSpeed > 0)
                    {
                        mCurrentSpeed = mCurrentSpeed - mAccelFactor;
                        Do_MoveAtRadianAngle(mAngle, mCurrentSpeed);
                    }
                    else
                    {
                        mCurrentSpeed = 0;
                        mAngle = Get_AngleToPlayer();
                        mStep = STEP_MOVE_TO;
                    }
                    break;
                case STEP_HIT_WALL:
                    // After the wall pause it returns to chasing with speed 0 and its old angle,
                    // which the next angle update turns toward the player.
                    mCurrentSpeed = 0;
                    if (mTimerWallWait.Update())
                    {
                        Do_SetImage(0, 0);
                        mStep = STEP_MOVE_TO;
                    }
                    break;
            }

            Do_UpdateKit();
        }
    }
}
