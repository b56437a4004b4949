/*
 * A hazard that ignores gravity waits a tuned number of frames, then moves each frame along
 * mDirection at the SPEED tuning. Whenever the kit reports it touched collision on an axis, it
 * flips that direction component, plays a thud and shakes the camera. Do_JustStarted must run
 * before Do_Action, since it resets the step, counters, direction and delay timer and sets up the
 * body.
 */
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Mini {
    class FdThingMiniDemonBouncer : FdThing {
        public const int STEP_WAITING = 0;
        public const int STEP_ROLLING = 1;

        public int mStep;
        public int mHackCounter;
        public float mSpeed;

        /// <summary>
        /// Set in Do_JustStarted and cleared on the first rolling frame, so Do_Move is skipped once
        /// when rolling begins.
        /// </summary>
        public bool mIsFirstFrame;

        public OeVector2 mDirection;

        public OeFrameTimer mTimerDelay;

        public FdThingMiniDemonBouncer() {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            mTimerDelay = new OeFrameTimer();
            mDirection = new OeVector2();
        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mStep = STEP_WAITING;
            mHackCounter = 0;
            mSpeed = Get_TuningAsFloat("SPEED");
            mIsFirstFrame = true;

            mDirection.Reset();

            Do_ResetFrameTimer(mTimerDelay, Get_TuningAsInt("FRAMES_DELAY"));

            Get_Body().mType = 70;
            Get_Body().mDamage = 1;
            Get_Body().mIgnoreBullets = true;
            Get_Body().mCannotBePushed = true;
            Do_SetAsEnemy();
            Do_SetAsNotTrackable();
        }

        public override void Do_Action() {
            base.Do_Action();

            switch (mStep) {
                case STEP_WAITING: {
                        if (mTimerDelay.Update()) {
                            mStep = STEP_ROLLING;
                        }
                        break;
                    }

                case STEP_ROLLING: {
                        // Bouncing waits until mHackCounter passes 60. It counts up from 0 once
                        // per rolling frame, so bouncing and pushability start on the 62nd rolling
                        // frame.
                        if (mHackCounter > 60) {
                            Get_Body().mCannotBePushed = false;

                            if (Get_Kit().HasTouchedCollisionX()) {
                                mDirection.x = -mDirection.x;
                                Do_PlaySound("genThud");
                                Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
                            }

                            if (Get_Kit().HasTouchedCollisionY()) {
                                mDirection.y = -mDirection.y;
                                Do_PlaySound("genThud");
                                Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
                            }
                        } else {
                            mHackCounter++;
                        }

                        if (!mIsFirstFrame) {
                            Do_Move(mDirection.x, mDirection.y, mSpeed);
                        } else {
                            mIsFirstFrame = false;
                        }

                        break;
                    }
            }

            // Runs every frame, while waiting as well as while rolling, and after Do_Move.
            Do_UpdateKit();
        }
    }
}
