/*
 * An enemy orb waits out a tuned delay, then drifts left at MOVE_SPEED while steering vertically
 * toward the player with an accumulated velocity. It explodes on touching any body whose mPushes
 * flag is set, such as the wall body. ColliderBody is hooked onto the body in Do_JustStarted, and
 * type 70 is both its own body type and on its ignore list.
 */
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Mini {
    class FdThingMiniDemonOrby : FdThing {
        public const int STEP_WAITING = 0;
        public const int STEP_ROLLING = 1;

        public int mStep;
        public float mVelocity;

        public OeFrameTimer mTimerDelay;

        public FdThingMiniDemonOrby() {
            mTimerDelay = new OeFrameTimer();
        }

        public void ColliderBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX,
                int otherDirectionY, bool isVertical) {
            if (otherBody.mPushes) {
                Do_Explode();
            }
        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mStep = STEP_WAITING;
            mVelocity = 0;

            Do_ResetFrameTimer(mTimerDelay, Get_TuningAsInt("FRAMES_DELAY"));
            Do_SetImage(0, 0);

            Get_Body().mCollideWithBody = ColliderBody;
            Get_Body().mType = 70;
            Get_Body().mIgnore.Add(70);
            Get_Body().mIgnoreBullets = true;
        }

        public override void Do_Action() {
            base.Do_Action();
            int i = mStep;
            switch (i) {
                case STEP_WAITING: {
                    if (!mTimerDelay.Update()) {
                        return;
                    }

                    mStep = STEP_ROLLING;
                    return;
                }

                case STEP_ROLLING: {
                        Do_Move(-Get_TuningAsFloat("MOVE_SPEED"), 0);

                        // The vertical move uses last frame's velocity, so the acceleration below
                        // only takes effect next frame.
                        Do_Move(0, mVelocity);

                        int signum = Get_DirectionToPlayerY();

                        float accel = Get_TuningAsFloat("ACCEL");
                        // When the player lies opposite the current velocity sign, the
                        // acceleration is scaled by OPPOSITE_DIRECTION_MUL, which sets how quickly
                        // the orb turns around. A signum of 0 leaves the velocity unchanged.
                        if (signum != OeMath.Signum(mVelocity)) {
                            accel *= Get_TuningAsFloat("OPPOSITE_DIRECTION_MUL");
                        }

                        mVelocity += accel * signum;
                        break;
                    }
            }
        }
    }
}
