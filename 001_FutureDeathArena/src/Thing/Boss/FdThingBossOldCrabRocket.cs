/*
 * Runs a rocket that flies straight for 30 frames along a launch vector and then homes on the
 * player. It fires along a vector that depends on how many rockets were launched before it. Every
 * 8 frames it turns toward the player by a limited step and moves at speed 3.
 */
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossOldCrabRocket : FdThing
    {
        private OeVector2 mStartingVec;

        private double mCurrentAngle;

        private bool mHasStarted;

        private OeFrameTimer mTimerBegin;
        private OeFrameTimer mTimerChange;

        /// <summary>
        /// Counter shared by all rockets. It cycles 0 to 6 so successive rockets fan out with X
        /// components from -3 to 3.
        /// </summary>
        private static int _mFlip;
        
        public FdThingBossOldCrabRocket()
            : base()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            mTimerBegin = new OeFrameTimer();
            mTimerChange = new OeFrameTimer();
            mStartingVec = new OeVector2();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mCurrentAngle = 0;
            mHasStarted = false;
            mStartingVec.x = _mFlip - 3;
            // The launch heads toward the vertical centre. With _mFlip 0 in the lower half, (-3,
            // -4) normalizes to (-0.6, -0.8).
            mStartingVec.y = IsUnderMiddle() ? -4 : 4;
            mStartingVec.Normalize();
            _mFlip++;
            if (_mFlip > 6)
            {
                _mFlip = 0;
            }
            Do_ResetFrameTimer(mTimerBegin, 30);
            Do_ResetFrameTimer(mTimerChange, 8);
            Get_Body().mIgnoreBakedCollision = true;
            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();
            // During launch the rocket moves at speed 4, and Do_UpdateKit is not called. The
            // homing heading starts from the launch vector's angle.
            if (!mHasStarted)
            {
                float speed = 4;
                Do_Move(mStartingVec.x * speed, mStartingVec.y * speed);
                if (mTimerBegin.Update())
                {
                    mCurrentAngle = mStartingVec.GetAngle();
                    mHasStarted = true;
                }
                return;
            }

            if (mTimerChange.Update())
            {
                double a = Get_AngleToPlayer();
                // Every 8 frames the heading is turned toward the player, limited by 0.25 radians
                // per change.
                mCurrentAngle = Get_LimitedAngle(a, mCurrentAngle, 0.25);
            }

            Do_MoveAtRadianAngle(mCurrentAngle, 3);
            Do_UpdateKit();
        }

        private bool IsUnderMiddle()
        {
            return Get_Y() > Get_Camera().GetCenterY();
        }
    }
}
