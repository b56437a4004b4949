/*
 * An orb that homes in on a boss and restores its shield on contact. It blinks each frame and
 * accelerates toward mTarget, then on touching the target's body calls ActivateShield and removes
 * itself.
 */
using AlreNo;
using AlreNo.Thing;
using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena.Thing.Boss {
    class FdThingBossDefenseShieldOrb : FdThing {
        public float mVelocity;
        public FdThingBossDefense mTarget;

        public FdThingBossDefenseShieldOrb() : base() {
        }
        public override void Do_JustStarted() {
            base.Do_JustStarted();
            mVelocity = 1.0f;
            // The spawner must set this before the first Do_Action, which reads it without a null
            // check.
            mTarget = null;
            Get_Body().mIgnoreAllCollision = true;
        }

        public override void Do_Action() {
            base.Do_Action();
            Do_SetDrawDisabledByModuloOverHalf(2);
            if (Get_Body().GetRect().Intersects(mTarget.Get_Body().GetRect())) {
                mTarget.ActivateShield();
                Do_SetComplete();
            }
            else {
                Do_MoveSomewhere(mTarget.Get_X(), mTarget.Get_Y(), mVelocity);
                // The speed starts at 1 and grows by 0.05 each frame, so it reaches 2.0 after 20
                // frames.
                mVelocity += 0.05f;
            }
        }
    }
}
