/*
 * A floating soldier that chases the player with a limited turn rate and dodges sideways from
 * nearby bullets. Each frame it first runs the grace timer. If it is neither dodging nor in grace,
 * it scans the map for a nearby bullet body of type -125. A dodge runs 15 frames at a falling
 * speed, then 22 frames of grace in which no scan happens. Otherwise it speeds up by 0.05 per
 * frame to a cap of 2.25. Apart from movement, a 40-frame timer and a 50-frame timer alternate,
 * with one shot at the end of each 50-frame window.
 */
using AlreNo.Utils;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.Collections;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySimSoldierGrav : FdThing
    {
        public const int BULLET_SPEED = 6;

        public float mAccel;
        public double mAngleToMove;
        public double mAngleEmergency;
        /// <summary>
        /// True while a dodge is under way; set by the bullet scan and cleared when
        /// mTimerMoveEmergency expires.
        /// </summary>
        public bool mIsNearBullet;
        public bool mIsShooting;
        /// <summary>
        /// True during the pause after a dodge, in which the bullet scan is skipped so it does not
        /// dodge again at once.
        /// </summary>
        public bool mIsGrace;
        public OeVector2 mMovementLast;
        public OeVector2 mMovement;
        public OeFrameTimer mTimerMoveEmergency;
        public OeFrameTimer mTimerMove;
        public OeFrameTimer mTimerShoot;
        public OeFrameTimer mTimerShooting;
        public OeFrameTimer mTimerGrace;

        public FdThingEnemySimSoldierGrav()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            mMovement = new OeVector2();
            mMovementLast = new OeVector2();

            mTimerMoveEmergency = new OeFrameTimer();
            mTimerMove = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();
            mTimerShooting = new OeFrameTimer();
            mTimerGrace = new OeFrameTimer();
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            Get_Body().ForceMove(0, -9); // so you can see them hopping on the ground
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mAccel = 0;
            mAngleToMove = Get_AngleToPlayer();
            mAngleEmergency = 0;
            mIsNearBullet = false;
            mIsShooting = false;
            mIsGrace = false;

            mMovementLast.Reset();
            mMovement.Reset();

            Do_ResetFrameTimer(mTimerMoveEmergency, 15);
            Do_ResetFrameTimer(mTimerMove, 40);
            Do_ResetFrameTimer(mTimerShoot, 120);
            Do_ResetFrameTimer(mTimerShooting, 50);
            Do_ResetFrameTimer(mTimerGrace, 22);

            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            OeList<OeThing> things = Get_Map().GetThings();

            if (mIsGrace)
            {
                if (mTimerGrace.Update())
                {
                    mIsGrace = false;
                }
            }

            if (!mIsNearBullet && !mIsGrace)
            {
                for (int i = 0; i < things.Count; i++)
                {
                    OeThing thing = things[i];

                    if (thing.Is_BodyPresent())
                    {
                        OeBody body = thing.Get_Body();

                        // Only bullet bodies of type -125 trigger a dodge; all other things on the
                        // map are ignored.
                        if (body.mIsBullet && body.mType == -125)
                        {
                            if (Get_DistanceFromSomewhere(body.GetPositionX(), body.GetPositionY()) < 60)
                            {
                                double angle = Get_AngleToSomewhere(body.GetPositionX(), body.GetPositionY());

                                mIsNearBullet = true;
                                // Turns 90 degrees to a random side of the line toward the bullet,
                                // so the dodge runs across the bullet's approach rather than away
                                // from it.
                                mAngleEmergency = angle + OeMath.ToRadians(Get_RandomBinaryDirection() * 90);
                                // Stops at the first bullet found within 60 units, which need not
                                // be the closest.
                                break;
                            }
                        }
                    }
                }
            }

            if (mIsNearBullet)
            {
                // Speed follows the dodge timer's inverse percentage times 10, floored at 1, so
                // the dodge starts fast and eases off over its 15 frames.
                float speed = mTimerMoveEmergency.GetInversePercentage() * 10;

                speed = OeMath.Max(speed, 1);

                Do_MoveAtRadianAngle(mAngleEmergency, speed);

                if (mTimerMoveEmergency.Update())
                {
                    mIsGrace = true;
                    mIsNearBullet = false;
                    // Halving the chase speed after a dodge means the soldier picks up pace again.
                    // From the 2.25 cap it drops to 1.125 and needs about 23 frames to climb back.
                    mAccel = mAccel * 0.5f;
                }
            }
            else
            {
                // Steers the current heading toward the player by at most the 0.05 limit each
                // frame, so it curves instead of snapping onto the player.
                mAngleToMove = Get_LimitedAngle(Get_AngleToPlayer(), mAngleToMove, 0.05);

                mAccel += 0.05f;
                // From zero the cap is reached after 45 frames of chasing.
                mAccel = OeMath.Min(mAccel, 2.25f);

                Do_MoveAtRadianAngle(mAngleToMove, mAccel);
            }

            // The 40-frame timer has to expire before the 50-frame shooting timer starts, and the
            // bullet is fired when that second timer expires. Both phases run whether or not the
            // soldier is dodging.
            if (!mIsShooting)
            {
                if (mTimerMove.Update())
                {
                    mIsShooting = true;
                }
            }
            else if (mIsShooting)
            {
                if (mTimerShooting.Update())
                {
                    Do_ShootBullet(true, 0, BULLET_SPEED);

                    mIsShooting = false;
                }
            }

            Do_UpdateKit();
        }
    }
}
