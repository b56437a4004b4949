/*
 * Runs a spinning claw summoned by the crab boss. For 300 frames it accelerates toward the player
 * under per-axis limits. In its last 90 frames it damps its velocity hard. When its timer expires,
 * it grows its body to 100 by 100, emits a death particle, and marks itself complete on the
 * following frame.
 */
using AlreNo;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using System.Linq;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossOldCrabClaw : FdThing
    {
        /// <summary>
        /// Claw 1 homes four times as hard as claw 0: 0.2 per frame against 0.05.
        /// </summary>
        public int mNumber;
        public float mMoveX;
        public float mMoveY;
        /// <summary>
        /// Set on expiry so the enlarged body exists for one more frame before the claw is removed.
        /// </summary>
        public bool mIsComplete;
        public OeFrameTimer mTimerBegin;

        public FdThingBossOldCrabClaw()
            : base()
        {
            mTimerBegin = new OeFrameTimer();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mNumber = 0;
            mMoveX = 0;
            mMoveY = 0;
            mIsComplete = false;
            Do_ResetFrameTimer(mTimerBegin, 300);
            Get_Body().mType = 70;
        }

        public override void Do_Action()
        {
            base.Do_Action();
            if (mIsComplete)
            {
                Do_SetComplete();
                return;
            }
            if (mTimerBegin.Update())
            {
                Get_Body().SetWidth(100);
                Get_Body().SetHeight(100);
                mIsComplete = true;
                Do_AddParticle("BOSS_CRAB_CLAW_DEATH", Get_X(), Get_Y());
                return;
            }
            Rotation += 10;
            double a = Get_AngleToPlayer();
            float tX = (float)OeThing.Get_VectorFromRadianAngleX(a);
            float tY = (float)OeThing.Get_VectorFromRadianAngleY(a);

            float tOffset = 0.05f;
            if (mNumber == 1)
            {
                tOffset = 0.2f;
            }

            float tFactorX = tOffset;
            float tFactorY = tOffset;

            float tXF = tX * tFactorX;
            float tYF = tY * tFactorY;

            // Each frame's acceleration is capped at 3 per axis and keeps its sign.
            mMoveX += OeMath.Min(OeMath.Abs(tXF), 3.0f) * OeMath.Signum(tXF);
            mMoveY += OeMath.Min(OeMath.Abs(tYF), 3.0f) * OeMath.Signum(tYF);

            // Velocity is clamped to 2 per axis, so a claw never moves faster than 2 on either
            // axis.
            mMoveX = OeMath.Min(OeMath.Abs(mMoveX), 2.0f) * OeMath.Signum(mMoveX);
            mMoveY = OeMath.Min(OeMath.Abs(mMoveY), 2.0f) * OeMath.Signum(mMoveY);

            // From frame 211 of 300, velocity is cut to a tenth each frame, and the claw crawls
            // until expiry.
            if (mTimerBegin.mCurrentFrame > mTimerBegin.mFrameLimit - 90)
            {
                mMoveX *= 0.1f;
                mMoveY *= 0.1f;
            }

            Do_Move(mMoveX, mMoveY);
        }

        public void SetNumber(int number)
        {
            mNumber = number;
        }
    }
}
