/*
 * A falling boulder that ignores baked collision for a tuned number of frames after spawning, then
 * falls until it touches collision on Y and breaks into a particle effect. Movement adds ACCEL to
 * the speed each frame up to MAX_SPEED and runs in both STEP_SPAWNING and STEP_NORMAL. On impact
 * it plays a thud and shakes the camera only when it has a master not named BOSS_BEETLE. On the
 * next frame it picks a break particle by level file name and completes. It stays invincible and
 * ignores bullets throughout.
 */
using System;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingObjectBoulderAlt : FdThing {

        public const int STEP_SPAWNING = 0;
        public const int STEP_NORMAL = 1;
        public const int STEP_HIT_GROUND = 2;

        public int mStep;
        public float mAccel;
        public float mCurrentSpeed;
        public float mMaxSpeed;
        public OeFrameTimer mTimerSolid;

        public FdThingObjectBoulderAlt() {

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            mTimerSolid = new OeFrameTimer();
        }

        #region OTA Event Methods

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mStep = STEP_SPAWNING;
            mAccel = Get_TuningAsFloat("ACCEL");
            mCurrentSpeed = 0;
            mMaxSpeed = Get_TuningAsFloat("MAX_SPEED");
            Do_ResetFrameTimer(mTimerSolid, Get_TuningAsInt("FRAMES_IGNORE_SOLID"));

            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mType = 70;
            Get_Body().mIgnoreBullets = true;
            Get_Kit().mIsInvincible = true;
        }

        public void Movement() {
                mCurrentSpeed += mAccel;

                // For example, ACCEL 0.3 and MAX_SPEED 1 give speeds of 0.3, 0.6 and 0.9, then 1
                // from then on.
                if (mCurrentSpeed > mMaxSpeed) {
                    mCurrentSpeed = mMaxSpeed;
                }

                Do_Move(0, mCurrentSpeed);
        }

        public override void Do_Action() {
            base.Do_Action();

            switch(mStep) {
                case STEP_SPAWNING:
                    // Baked collision turns back on when the timer finishes, and movement still
                    // runs on that same frame.
                    if (mTimerSolid.Update()) {
                        Get_Body().mIgnoreBakedCollision = false;
                        mStep = STEP_NORMAL;
                    }

                    Movement();
                    break;

                case STEP_NORMAL:
                    Movement();

                    // Only checked in STEP_NORMAL, so the fall cannot end during the spawning
                    // frames.
                    if (Get_Kit().HasTouchedCollisionY()) {

                        // With no master, or a master named BOSS_BEETLE, the impact is silent and
                        // causes no shake.
                        if (Get_Master() != null && !Get_Master().Get_Name().Equals("BOSS_BEETLE")) {
                            Do_PlaySound("genThud");
                            Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
                        }                    

                        mCurrentSpeed = 0;
                        mStep = STEP_HIT_GROUND;
                    }

                    break;

                case STEP_HIT_GROUND:

                    // Level file name "1" uses BOULDERALTBREAK; every other level uses
                    // BOULDERALTBOSSRUSHBREAK.
                    if (Get_Map().GetLevelData().GetFileName().Equals("1")) {
                        Do_AddParticle("BOULDERALTBREAK");
                    }
                    else {
                        Do_AddParticle("BOULDERALTBOSSRUSHBREAK");
                    }

                    Do_SetComplete();
                    break;
            }

            Do_UpdateKit();
        }

        #endregion
    }
}
