/*
 * A wall slides horizontally from its reset position to an offset sent by broadcast 20. It
 * accelerates by ACCEL each frame and shakes the camera until it arrives, then sends broadcast 21
 * once. mInitialX, set in Do_JustReset, is the origin for both the target and the arrival check.
 */
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Mini {
    class FdThingMiniDemonWall : FdThing {
        private const string SETTING_BLN_IS_VERTICAL = "BLN_IS_VERTICAL";

        public int mTarget;
        public float mInitialX;
        public float mVelocity;

        public bool mIsSent;
        public bool mIsBlocking;

        public FdThingMiniDemonWall() {
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3) {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
            if (type == 20) {
                mIsBlocking = true;
                mTarget = packet1;
            }

            if (type == 25) {
                mIsSent = false;
            }
        }

        public override void Do_JustReset() {
            base.Do_JustReset();

            float movement = -152f;

            Get_Body().ForceMove(movement, 88);

            // Shifted by the same -152 applied to the body, so offsets are measured from the moved
            // position.
            mInitialX = Get_InitialX() + movement;

        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mTarget = 0;
            mVelocity = 0;
            mIsSent = false;
            mIsBlocking = false;

            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mType = 71;
            Get_Body().mPushes = true;
        }

        public bool IsAtMovementTarget() {
            // The distance is truncated to int and compared exactly with mTarget. With mInitialX
            // 100 and mTarget 40, an X of 140.7 gives 40 and counts as arrived.
            int distanceX = (int)OeMath.Abs(Get_X() - mInitialX);
            if (mTarget != distanceX) {
                Do_ShakeCamera(0, 1, 0, 1);
                return false;
            }

            return true;
        }

        public override void Do_Action() {
            base.Do_Action();

            // A broadcast 20 makes the wall skip one frame of movement before it heads for the new
            // target.
            if (mIsBlocking) {
                mIsBlocking = false;
                return;
            }

            if (!IsAtMovementTarget()) {
                mIsSent = false;

                Do_MoveSomewhere(mInitialX + mTarget, Get_Y(), mVelocity);
                float accel = Get_TuningAsFloat("ACCEL");
                mVelocity += accel;
                return;
            }

            // mIsSent limits broadcast 21 to one send per arrival. It is cleared by broadcast 25
            // or by leaving the target.
            if (!mIsSent) {
                Do_SendBroadcast(21, 0);
            }

            mIsSent = true;

            mVelocity = 0;
        }
    }
}
