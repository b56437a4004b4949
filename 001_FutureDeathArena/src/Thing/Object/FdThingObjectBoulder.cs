/*
 * A boulder that moves along Y, speeding up every frame, and completes once under the camera. Each
 * frame it moves by the tuned BASE_SPEED plus the accumulated acceleration, then adds ACCEL to
 * that total. For example, BASE_SPEED 2 and ACCEL 0.5 give moves of 2, 2.5 and 3.
 */
using System;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingObjectBoulder : FdThing {

        public float mDirectionY;
        public float mAccel;

        public FdThingObjectBoulder() {

        }

        #region OTA Event Methods

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mDirectionY = 1.0f;
            mAccel = 0.0f;

            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mType = 70;
        }

        public override void Do_Action() {
            base.Do_Action();

            // Checked before moving, so a boulder under the camera does not move on its last
            // frame.
            if (Is_UnderCamera()) {
                Do_SetComplete();
                return;
            }

            Do_Move(0, mAccel + (mDirectionY * Get_TuningAsFloat("BASE_SPEED")));

            mAccel += Get_TuningAsFloat("ACCEL");
        }

        #endregion
    }
}
