/*
 * A bomb that moves around a circle and bursts into a ring of bullets. In STEP_IDLE it waits a
 * random number of frames before moving, then advances mDegree by a tuned step each frame. Either
 * the self-detonate timer finishing or the player coming within the tuned detonation distance
 * switches it to STEP_EXPLODE and image phase 1. In STEP_EXPLODE it keeps circling until the
 * second timer finishes. Detonate then plays a sound, shakes the camera, fires the tuned number of
 * shots and explodes.
 */
using System;
using FutureDeathArena.Thing.Sys;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingObjectBossBeetleBomb : FdThing {

        public const int STEP_IDLE = 0;
        public const int STEP_EXPLODE = 1;

        public int mStep;
        public int mDelay;
        public int mDelayCounter;
        /// <summary>
        /// The angle starts at 180 and grows by mDegreeAdd on each moving frame; for example, a
        /// step of 4 gives 180, 184, 188 and so on.
        /// </summary>
        public float mDegree;
        public float mDegreeAdd;
        public float mRadius;
        public OeFrameTimer mTimeUntilExplode;
        public OeFrameTimer mTimerExplode;

        public FdThingObjectBossBeetleBomb() {

            mTimerExplode = new OeFrameTimer();
            mTimeUntilExplode = new OeFrameTimer();

            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;
        }

        #region OTA Event Methods

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mStep = STEP_IDLE;
            // Each bomb gets its own start delay from the seeded random source.
            mDelay = Get_SeededRandom().NextInt(10);
            mDelayCounter = 0;
            mDegree = 180;
            mDegreeAdd = Get_TuningAsFloat("DEGREE");
            mRadius = Get_TuningAsFloat("RADIUS");

            Do_ResetFrameTimer(mTimeUntilExplode, Get_TuningAsInt("FRAMES_TIME_SELF_DETONATE"));
            Do_ResetFrameTimer(mTimerExplode, Get_TuningAsInt("FRAMES_TIME_TO_EXPLODE"));

            Get_Body().mIgnoreBakedCollision = true;

            Get_Body().mType = 70;
            Get_Body().mCannotBePushed = true;

            Do_SetAsTrackable();
        }

        public override void Do_Action() {
            base.Do_Action();

            switch (mStep) {
                case STEP_IDLE:
                    // Only the movement waits for the delay; both detonation checks below run from
                    // the first frame.
                    if (mDelayCounter >= mDelay) {
                        Do_MoveCircle(this, mDegree, 0, mRadius);
                        mDegree += mDegreeAdd;
                    } else {
                        mDelayCounter++;
                    }

                    if (mTimeUntilExplode.Update()) {
                        Do_SetImage(0, 1);
                        mStep = STEP_EXPLODE;
                    }

                    // The tuned distance is read every frame. If this and the timer check both
                    // trigger on the same frame, the transition is simply set twice.
                    if (Get_DistanceToPlayer() <= Get_TuningAsInt("DETONATION_DISTANCE")) {

                        Do_SetImage(0, 1);
                        mStep = STEP_EXPLODE;
                    }

                    break;

                case STEP_EXPLODE:
                    // During the fuse the bomb keeps circling without any start delay.
                    Do_MoveCircle(this, mDegree, 0, mRadius);
                    mDegree += mDegreeAdd;

                    if(mTimerExplode.Update()) {
                        Detonate();
                    }


                    break;
            }

            // The kit is updated every frame, whatever the step.
            Do_UpdateKit();
        }

        public void Detonate() {
            Do_PlaySound("genExplosionMinor");

            Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
            Do_Shoot360(Get_TuningAsInt("NUMBER_OF_SHOTS"),
                Get_TuningAsFloat("SPEED_BULLET"),
                0);

            Do_Explode();
        }

        #endregion
    }
}
