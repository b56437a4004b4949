/*
 * A gravity-free chaser that sits vibrating until the shared idle routine wakes it, then
 * accelerates toward the player on both axes each frame and bounces off walls with a thud and
 * camera shake. All speeds come from tuning values read in Do_JustStarted, and velocity carries
 * over between frames in mCurrentSpeedX/Y. Being hurt, in either step, adds a horizontal impulse
 * away from the player and puts it back into the chasing step. Bullets pass through it, so it can
 * only be hurt some other way.
 */
using System;
using AlreNo;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySpaceBallRobot : FdThing
    {
        public const int STEP_IDLE          = 0;
        public const int STEP_MOVE_TO       = 1;
        public const int STEP_KNOCKED_AWAY  = 2;
        
        /// <summary>
        /// Only STEP_IDLE and STEP_MOVE_TO have a case in Do_Action; the hurt check sets
        /// STEP_MOVE_TO directly.
        /// </summary>
        public int mStep;

        public int mDirectionX;
        public int mDirectionY;

        /// <summary>
        /// Velocity kept across frames, so acceleration, caps, bounces and knockback all build on
        /// last frame's value.
        /// </summary>
        public float mCurrentSpeedX;
        public float mCurrentSpeedY;

        public float mAccelFactor;
        public float mMaxSpeed;
        public float mKnockedImpulse;
        public float mBulletSpeed;

        public FdThingEnemySpaceBallRobot()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = 0;

            mDirectionX = 0;
            mDirectionY = 0;

            mCurrentSpeedX = 0;
            mCurrentSpeedY = 0;

            // Tuning values are read on every start, so a restarted robot picks up the current
            // values.
            mAccelFactor = Get_TuningAsFloat("ACCEL_FACTOR");
            mMaxSpeed = Get_TuningAsFloat("MAX_SPEED");
            mKnockedImpulse = Get_TuningAsFloat("KNOCKBACK_IMPULSE");
            mBulletSpeed = Get_TuningAsFloat("BULLET_SPEED");

            // cannot shoot these
            Get_Body().mIgnoreBullets = true; 
        }

        public override void Do_Action()
        {
            base.Do_Action();
            base.Do_FacePlayer();
            base.Do_SetImage(0, 0);
            
            // even when knocked, always aim for the player after flinch
            mDirectionX = Get_DirectionToPlayerX();
            mDirectionY = Get_DirectionToPlayerY();

            switch (mStep)
            {
                case STEP_IDLE:
                    // vibrate a little, if monster is asleep, wake it up
					Do_IdleCircle(0.1f, false, true, 2);
                    // Zeroing speed while idle means the chase always starts from rest.
                    mCurrentSpeedX = 0;
                    mCurrentSpeedY = 0;
					mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVE_TO, Get_Kit());
                    break;
                case STEP_MOVE_TO:
                    if ((Math.Abs(mCurrentSpeedX) <= mMaxSpeed) || (Math.Abs(mCurrentSpeedX) > mMaxSpeed))
                    {
                        // Example with max 4 and accel 0.5: speed 3.8 gets 0.5 added to reach 4.3,
                        // which the next check clips to 4 times the direction.
                        if (Math.Abs(mCurrentSpeedX) <= mMaxSpeed)
                        {
                            mCurrentSpeedX += mDirectionX * mAccelFactor;
                        }

                        //if over the limit, clean off the excess speed
                        if (Math.Abs(mCurrentSpeedX) > mMaxSpeed)
                        {
                            // The clipped value takes the sign of the current direction, so an
                            // overspeed away from the player becomes full speed toward it, and a
                            // zero direction gives zero.
                            mCurrentSpeedX = mMaxSpeed * mDirectionX;
                        }
                    }

                    //Y is half as important as X here...
                    if ((Math.Abs(mCurrentSpeedY) <= (mMaxSpeed / 2)) || (Math.Abs(mCurrentSpeedY) > (mMaxSpeed / 2)))
                    {
                        if (Math.Abs(mCurrentSpeedY) <= (mMaxSpeed / 2))
                        {
                            // The cap here is half of mMaxSpeed, so with max 4 the vertical speed
                            // stays within 2.
                            mCurrentSpeedY += (mDirectionY * mAccelFactor * 1);
                        }

                        if (Math.Abs(mCurrentSpeedY) > (mMaxSpeed / 2))
                        {
                            mCurrentSpeedY = (mMaxSpeed / 2) * mDirectionY;
                        }
                    }

                    // A wall only bounces the robot when it is moving faster than a quarter of max
                    // speed. The bounce reverses the speed and keeps 75%, so 3 becomes -2.25.
                    if(Get_Kit().HasTouchedCollisionX() && (Math.Abs(mCurrentSpeedX) > mMaxSpeed / 4))
                    {
                        Do_PlaySound("genThud");
                        Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1.0f);

                        mCurrentSpeedX *= -0.75f;
                    }

                    if (Get_Kit().HasTouchedCollisionY() && (Math.Abs(mCurrentSpeedY) > mMaxSpeed / 4))
                    {
                        Do_PlaySound("genThud");
                        Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1.0f);

                        mCurrentSpeedY *= -0.75f;
                    }

                    // Moves only after the accelerate, clip and bounce steps, so the applied speed
                    // never skips the caps.
                    Do_Move(mCurrentSpeedX, mCurrentSpeedY);

                    break;

            }

            // Checked after the step switch, so a hit also wakes an idle robot.
            if(Get_Kit().WasHurt())
            {                
                //when hit, knock it away from the player
                if(mDirectionX < 0)
                {
                    // Player is to the left, so the push is to the right and is capped at
                    // mMaxSpeed. With speed -2, impulse 5 and max 4, the sum 3 is below 4, so
                    // speed becomes 3.
                    if(((mCurrentSpeedX + mKnockedImpulse) < mMaxSpeed))
                    {
                        mCurrentSpeedX += mKnockedImpulse;
                    }
                    else 
                    {
                        mCurrentSpeedX = mMaxSpeed;
                    }
                }

                // Covers a direction of 0 too; the push is to the left. With speed 2, impulse 5
                // and max 4, |-3| < 4 gives -3; with speed -2, |-7| clamps to -4.
                if(mDirectionX >= 0)
                {
                    if(Math.Abs(mCurrentSpeedX - mKnockedImpulse) < mMaxSpeed)
                    {
                        mCurrentSpeedX -= mKnockedImpulse;
                    }
                    else 
                    {
                        mCurrentSpeedX = -mMaxSpeed;
                    }
                }

				//return to normal state
				mStep = STEP_MOVE_TO;
            }

            // Runs last, after every speed and step change for the frame.
            Do_UpdateKit();
        }
    }
}
