/*
 * Moving beam summoned in pairs by the ant. It blinks for DELAY_TIME frames with no collider type,
 * then becomes visible, takes collider type 70 and moves along x in mDirection.x. Its speed is
 * multiplied by ACCEL each frame, and it completes once it leaves the screen.
 */
using AlreNo.Utils;
namespace FutureDeathArena.Thing.Mini
{
    class FdThingMiniAntBeam : FdThing
    {
        // Update.
        public int mDelay;
        public float mVelocity;
        public OePoint mDirection;

        public FdThingMiniAntBeam() : base()
        {
            this.mDirection = new OePoint();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mDelay = 0;
            this.ResetVelocity();
            this.mDirection.Reset();
            this.Get_Body().mIgnoreBakedCollision = true;
            this.Get_Body().mType = OeConstants.COLLIDER_TYPE_NONE;
            this.Get_Body().mIgnoreBullets = true;

            this.Get_Body().mCannotBePushed = true;
        }

        public void ResetVelocity()
        {
            this.mVelocity = Get_TuningAsFloat("INITIAL_SPEED");
        }

        public override void Do_Action()
        {
            base.Do_Action();
            // The 1.1 margin lets the beam pass slightly past the screen edge before it completes.
            if (!Is_OnScreen(1.1f))
            {
                Do_SetComplete();
                return;
            }

            if (mDelay >= Get_TuningAsInt("DELAY_TIME"))
            {
                Do_SetDrawDisabled(false);
                this.Get_Body().mType = 70;
                Do_Move(this.mDirection.x, 0, mVelocity);
                // Speed grows geometrically. With ACCEL 1.1 and an initial speed of 2, it moves 2,
                // then 2.2, then 2.42.
                mVelocity *= Get_TuningAsFloat("ACCEL");
            }
            else
            {
                this.Do_SetDrawDisabledByModulo(2, 0);
                mDelay++;
            }
        }
    }
}
