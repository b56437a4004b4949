/*
 * A bouncing hazard that runs its own gravity and hops a set number of times before arming and
 * exploding. Do_Action first runs a two-step state machine: it counts landings, then runs a
 * flashing, shaking fuse. After that it always applies the shared motion: it reverses on side
 * walls, relaunches on landing and integrates its vertical velocity.
 */
using AlreNo.Thing;
using AlreNo.Utils;
using FutureDeathArena.Thing.Sys;
using AlreNo.Resources;
namespace FutureDeathArena.Thing.Boss {

    class FdThingBossDefenseBouncer : FdThing {

        public const int STEP_BOUNCE_DADDY = 0;
        public const int STEP_GO_AWAY_BRO = 1;

        public OeFrameTimer mExplodeTimer;
        /// <summary>
        /// This field is public, so another object can set it straight to STEP_GO_AWAY_BRO to start
        /// the fuse early.
        /// </summary>
        public int mStep;
        public int mFrameCounter;
        public int mCounter;
        public float mDirectionX;
        public float mVelocityY;
        public bool mIsFirstFrame;
        public bool mIsFirstFrameOfGoAwayBro;

        public FdThingBossDefenseBouncer() : base() {
            Do_InitKit();
            // Gravity is off in the kit; the ACCEL value added to mVelocityY each frame takes its
            // place.
            Get_Kit().mPermIsIgnoringGravity = true;
            mExplodeTimer = new OeFrameTimer();
        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();
            mStep = STEP_BOUNCE_DADDY;
            mFrameCounter = 0;
            mCounter = 0;
            mDirectionX = 0;
            mVelocityY = Get_TuningAsInt("INITIAL_VELOCITY_Y");
            mIsFirstFrame = true;
            mIsFirstFrameOfGoAwayBro = true;
            Do_ResetFrameTimer(mExplodeTimer, Get_TuningAsInt("FRAMES_TIMER_EXPLODE"));
            Get_Body().mType = 70;
            Get_Body().mDamage = 1;
            Get_Kit().mIsInvincible = true;
        }

        public override void Do_Action() {
            base.Do_Action();
            switch (mStep) {
                case STEP_BOUNCE_DADDY:
                    if (Get_Kit().mWasTouchedDown) {
                        Do_PlaySound("bossDefenseBouncerBounce");
                        mCounter++;
                        // Landings are counted only in STEP_BOUNCE_DADDY. With MAX_BOUNCES 3, the
                        // third landing arms the fuse, and the object keeps bouncing while the
                        // fuse ticks.
                        if (mCounter >= Get_TuningAsInt("MAX_BOUNCES")) {
                            mStep = STEP_GO_AWAY_BRO;
                        }
                    }
                    break;
                case STEP_GO_AWAY_BRO:
                    // This flag limits the alarm to one play per object, even though this branch
                    // runs on every frame.
                    if (mIsFirstFrameOfGoAwayBro) {
                        Do_PlaySound("bossChampLargeBombAlarm");
                        mIsFirstFrameOfGoAwayBro = false;
                    }
                    Do_SetHitFlashByModulo(5, 0);
                    Do_RandomShake(0, 1);
                    if (mExplodeTimer.Update()) {
                        Do_ClearShake(0);
                        Do_ExploderExplode();
                        Do_SetComplete();
                    }
                    break;
            }

            if (Get_Kit().HasTouchedCollisionX()) {
                mDirectionX = -mDirectionX;
            }
            if (Get_Kit().mWasTouchedDown) {
                mVelocityY = Get_TuningAsFloat("BOUNCE_VELOCITY");
            }
            var xVelocity = mDirectionX * Get_TuningAsFloat("SPEED_X");
            // The first frame skips the move, so the object holds its spawn point for one frame
            // before velocity and ACCEL take effect.
            if (!mIsFirstFrame) {
                Do_Move(xVelocity, mVelocityY);
                mVelocityY += Get_TuningAsFloat("ACCEL");
            }
            else {
                mIsFirstFrame = false;
            }
            Do_UpdateKit();
            mFrameCounter++;
        }
    }
}
