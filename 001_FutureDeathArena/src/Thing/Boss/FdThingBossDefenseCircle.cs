/*
 * A projectile that loops around a drifting centre. Each frame it steps along a circle of RADIUS
 * at a growing angle and drifts sideways at FIXED_SPEED. It leaves a trail particle on every fifth
 * level frame and removes itself once it is off screen.
 */
using AlreNo;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Boss {
    class FdThingBossDefenseCircle : FdThing {
        public int mDirectionX;
        public float mDegree;

        public FdThingBossDefenseCircle() : base() {
        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();
            mDirectionX = 0;
            mDegree = 0;
            Get_Body().mType = 70;
            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreBullets = true;
        }

        public override void Do_Action() {
            base.Do_Action();
            if (Is_LevelFrameCountModulo(5, 0)) {
                Do_AddParticle("BOSSDEFENSECIRCLETRAIL", Get_X(), Get_Y());
            }
            // The off-screen check runs before any move, so an object spawned off screen completes
            // on its first action.
            if (!Is_OnScreen()) {
                Do_SetComplete();
            }
            else {
                Do_MoveCircle(this, mDegree, 0, Get_TuningAsFloat("RADIUS"));
                mDegree += Get_TuningAsFloat("ROTATION_SPEED");
                Do_Move(mDirectionX * Get_TuningAsFloat("FIXED_SPEED"), 0);
            }
        }
    }
}
