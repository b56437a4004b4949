/*
 * A rolling bomb that speeds up sideways, quickens its own animation as it rolls, and on hitting a
 * wall fires up to three 360-degree bursts of oval bullets before exploding. Do_JustStarted zeroes
 * its motion and makes it invincible and bullet-proof. Do_Action then raises the speed each frame
 * and drives a hand-counted frame timer for the depth and animation changes. It ends the object on
 * the first horizontal collision.
 */
using AlreNo;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss {

    class FdThingBossDefenseBomb : FdThing {
        public int mDirectionX;
        public float mBombCurrentVel;
        /// <summary>
        /// Only its frame counter is used: Do_Action increments it by hand and compares it with 30,
        /// 45, 60 and 75.
        /// </summary>
        public OeFrameTimer mTimerDepthFlip;

        public FdThingBossDefenseBomb() : base() {
            Do_InitKit();
            mTimerDepthFlip = new OeFrameTimer();
        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();
            mDirectionX = 0;
            mBombCurrentVel = 0;
            Do_ResetFrameTimer(mTimerDepthFlip, 300);
            Get_Body().mType = 70;
            Get_Body().mIgnoreBullets = true;
            Get_Kit().mIsInvincible = true;
            Do_SetImage(0, 0);
            Do_SetImage(8, 0);
        }

        public override void Do_Action() {
            base.Do_Action();
            var ROLLING_ACCEL = Get_TuningAsFloat("ROLLING_ACCEL");
            var ROLLING_MAX_SPEED = Get_TuningAsFloat("ROLLING_MAX_SPEED");
            // The speed is floored at ROLLING_ACCEL and then multiplied by it, so it grows
            // geometrically up to the cap. With ROLLING_ACCEL 1.2 and ROLLING_MAX_SPEED 3, the
            // speed starts at 0 and then runs 1.44, 1.73, 2.07, 2.49 and 2.99, then stays at 3.
            mBombCurrentVel = OeMath.Max(mBombCurrentVel, ROLLING_ACCEL);
            mBombCurrentVel = OeMath.Min((mBombCurrentVel * ROLLING_ACCEL), ROLLING_MAX_SPEED);

            mTimerDepthFlip.mCurrentFrame++;
            // flipping depth so top half of graphics appear behind opponent spikebumpers (which are at .82depth)
            if (mTimerDepthFlip.mCurrentFrame == 30) {
                // Each later step lowers the layer-0 animation time limit (8, 6, 4, then 2), so
                // the animation runs faster the longer the bomb rolls.
                Do_SetAnimationTimeLimit(0, 0, 8);
                Do_SetDepthOverride(0, 0.82f);
                Do_SetDepthOverride(8, 0.81f);
            }
            if (mTimerDepthFlip.mCurrentFrame == 45) {
                Do_SetAnimationTimeLimit(0, 0, 6);
            }
            if (mTimerDepthFlip.mCurrentFrame == 60) {
                Do_SetAnimationTimeLimit(0, 0, 4);
            }
            if (mTimerDepthFlip.mCurrentFrame == 75) {
                Do_SetAnimationTimeLimit(0, 0, 2);
            }

            if (Get_Kit().HasTouchedCollisionX()) {
                // A NUMBER_OF_WAVES other than 1, 2 or 3 fires no bullets, but the bomb still
                // explodes and completes.
                if (Get_TuningAsInt("NUMBER_OF_WAVES") == 1) {
                    Do_Shoot360("OBJECT_BULLET_OVAL", Get_TuningAsInt("FIRST_WAVE_BULLET_AMOUNT"), Get_TuningAsFloat("FIRST_WAVE_BULLET_SPEED"), 0);
                }
                else if (Get_TuningAsInt("NUMBER_OF_WAVES") == 2) {
                    Do_Shoot360("OBJECT_BULLET_OVAL", Get_TuningAsInt("FIRST_WAVE_BULLET_AMOUNT"), Get_TuningAsFloat("FIRST_WAVE_BULLET_SPEED"), 0);
                    Do_Shoot360("OBJECT_BULLET_OVAL", Get_TuningAsInt("SECOND_WAVE_BULLET_AMOUNT"), Get_TuningAsFloat("SECOND_WAVE_BULLET_SPEED"), 0);
                }
                else if (Get_TuningAsInt("NUMBER_OF_WAVES") == 3) {
                    Do_Shoot360("OBJECT_BULLET_OVAL", Get_TuningAsInt("FIRST_WAVE_BULLET_AMOUNT"), Get_TuningAsFloat("FIRST_WAVE_BULLET_SPEED"), 0);
                    Do_Shoot360("OBJECT_BULLET_OVAL", Get_TuningAsInt("SECOND_WAVE_BULLET_AMOUNT"), Get_TuningAsFloat("SECOND_WAVE_BULLET_SPEED"), 0);
                    Do_Shoot360("OBJECT_BULLET_OVAL", Get_TuningAsInt("THIRD_WAVE_BULLET_AMOUNT"), Get_TuningAsFloat("THIRD_WAVE_BULLET_SPEED"), 0);
                }
                Do_ExploderExplode();
                Do_SetComplete();
            }
            else {
                // mDirectionX starts at 0 in Do_JustStarted, so the bomb does not move until
                // something sets it to a direction.
                Do_Move(mDirectionX * mBombCurrentVel, 0);
            }
        }
    }
}
