/*
 * A flying enemy that chases the player while circling, and backs away from machine-gun bullets
 * coming from the player's side. Each frame it adds a circular motion whose angle starts at 180
 * and grows by DEGREE_TO_ADD. When not avoiding, it moves toward the player and looks for the
 * nearest OBJECT_BULLET_MG bullet that is past its own edge on the player's side and within
 * DISTANCE_TO_AVOID. Once one is found it retreats from that bullet's position at a falling speed.
 * When the speed runs out it fires one bullet and ignores bullets for FRAMES_NO_AVOID frames.
 */
using AlreNo.Utils;
using AlreNo.Collections;
using AlreNo.Collision;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySpaceAvoider : FdThing
    {
        /// <summary>
        /// Frames left before bullets are scanned again; counted down only on frames spent chasing.
        /// </summary>
        public int mNoAvoidCounter;
        public int mDirection;
        public int mStep;
        public const int STEP_GOING = 0;
        public float mDegree;
        /// <summary>
        /// Retreat speed. It is refilled to MAX_AVOID_SPEED after each retreat, so its zero setting
        /// just before ResetAccel in Do_JustStarted never takes effect.
        /// </summary>
        public float mCurrentAccel;
        public bool mIsAvoiding;
        /// <summary>
        /// Position of the bullet being avoided, copied once when it is found and not tracked
        /// afterwards.
        /// </summary>
        public OeVector2 mTarget;
        public OeFrameTimer mTimerShoot;

        public FdThingEnemySpaceAvoider()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            
            mTimerShoot = new OeFrameTimer();
            mTarget = new OeVector2();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mNoAvoidCounter = 0;

            mDirection = Get_DirectionToPlayerX();

            mStep = STEP_GOING;

            mDegree = 180;
            mCurrentAccel = 0;

            ResetAccel();

            mIsAvoiding = false;
            mTarget.Reset();

            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT"));
            mTimerShoot.SetToTwoFourths();

            Get_Body().mIgnoreBakedCollision = false;

            Do_SetAsEnemy();
        }

        public void ResetAccel()
        {
            mCurrentAccel = Get_TuningAsFloat("MAX_AVOID_SPEED");
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // The circle motion is added on every frame on top of the chase or retreat, so the
            // enemy keeps looping while it moves.
            Do_MoveCircle(this, mDegree, 0, Get_TuningAsFloat("RADIUS"));
            mDegree += Get_TuningAsFloat("DEGREE_TO_ADD");

            if (mIsAvoiding)
            {
                // A negative speed moves it away from the stored bullet position. With
                // MAX_AVOID_SPEED 4 and DECEL 0.5, the retreat lasts 8 frames.
                Do_MoveSomewhere(mTarget.x, mTarget.y, -mCurrentAccel);
                mCurrentAccel -= Get_TuningAsFloat("DECEL");

                if (mCurrentAccel <= 0)
                {
                    // The retreat ends with a shot, a refilled speed and a pause in which no
                    // bullets are scanned.
                    mNoAvoidCounter = Get_TuningAsInt("FRAMES_NO_AVOID");

                    Do_ShootBullet(true, 0, Get_TuningAsFloat("BULLET_SPEED"));
                    ResetAccel();

                    mIsAvoiding = false;
                }
            }
            else
            {
                Do_MoveToPlayer(Get_TuningAsFloat("MOVE_SPEED"));

                int d = Get_DirectionToPlayerX();
                // Running minimum, so that out of all qualifying bullets the nearest one becomes
                // the target.
                double closestDistance = double.MaxValue;
                OeList<OeThing> things = Get_Map().GetThings();

                if (mNoAvoidCounter <= 0)
                {
                    for (int i = 0; i < things.Count; i++)
                    {
                        OeThing thing = things[i];

                        if (thing.Is_BodyPresent())
                        {
                            OeBody body = thing.Get_Body();

                            if (body.mIsBullet)
                            {
                                if (thing.Get_Name().Equals("OBJECT_BULLET_MG"))
                                {
                                    float x = thing.Get_X();
                                    float y = thing.Get_Y();

                                    // Only bullets beyond the enemy's own edge on the side facing
                                    // the player count; bullets that have already passed it are
                                    // ignored.
                                    if ((d == 1 && x > Get_Body().GetRect().GetRight()) || (d == -1 && x < Get_Body().GetRect().GetLeft()))
                                    {
                                        double r = Get_DistanceToSomewhere(x, y);
                                        if (r < closestDistance && r < Get_TuningAsInt("DISTANCE_TO_AVOID"))
                                        {
                                            mIsAvoiding = true;
                                            mTarget.x = thing.Get_X();
                                            mTarget.y = thing.Get_Y();
                                            closestDistance = r;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    mNoAvoidCounter--;
                }
            }
            
            Do_UpdateKit();
        }
    }
}
