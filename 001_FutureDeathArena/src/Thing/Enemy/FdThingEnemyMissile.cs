/*
 * A homing missile. It first flies straight along a start direction for FRAMES_BEGIN_MOVING frames
 * while invincible. After that it steers toward the player, turning only a limited amount each
 * time the change timer fires, at a speed rolled once per start. Setup supplies the start
 * direction, and it is (0,-1) if Setup is never called. mCurrentAngle is the single heading used
 * both for movement and for the sprite's rotation.
 */
using System;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyMissile : FdThing
    {
        /// <summary>
        /// Cruise speed after launch, rolled once in Do_JustStarted.
        /// </summary>
        public float mSpeed;
        public double mCurrentAngle;
        /// <summary>
        /// False during the straight launch phase and true once homing begins.
        /// </summary>
        public bool mHasStarted;
        public OeFrameTimer mTimerBegin;
        public OeFrameTimer mTimerChange;
        public OeFrameTimer mTimerPuff;
        public OeVector2 mStartingVec;

        public FdThingEnemyMissile()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            mTimerBegin = new OeFrameTimer();
            mTimerChange = new OeFrameTimer();
            mTimerPuff = new OeFrameTimer();
            mStartingVec = new OeVector2();
        }

        #region statemachine
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mSpeed = GetSpeed(); 
            mCurrentAngle = 0;
            mHasStarted = false;
            Do_ResetFrameTimer(mTimerBegin, Get_TuningAsInt("FRAMES_BEGIN_MOVING"));
            Do_ResetFrameTimer(mTimerChange, Get_TuningAsInt("FRAMES_CHANGE_TARGET"));
            // The puff timer starts at 0 frames. Do_Action drives it with Update(5) and adds a
            // thruster puff whenever that reports true.
            Do_ResetFrameTimer(mTimerPuff, 0);
            mStartingVec.x = 0;
            mStartingVec.y = -1;
            // Normalizes the default (0,-1), which already has length 1.
            mStartingVec.Normalize();
            // The missile cannot be damaged during launch. The begin timer clears this flag when
            // homing starts.
            Get_Kit().mIsInvincible = true;
            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Do_SetAsTrackable();
        }

        /// <summary>
        /// Stores the raw direction without normalizing it. A diagonal such as (1,1) therefore
        /// moves BEGIN_SPEED on each axis during launch.
        /// </summary>
        public void Setup(int directionX, int directionY)
        {
            mStartingVec.x = directionX;
            mStartingVec.y = directionY;
        }

        public float GetSpeed()
        {
            // The speed is SPEED_BASE plus a seeded random fraction of SPEED_BODY, so missiles
            // from the same seed get repeatable speeds.
            return Get_TuningAsFloat("SPEED_BASE") + Get_SeededRandom().NextFloat() * Get_TuningAsFloat("SPEED_BODY");
        }

        public override void Do_Action()
        {
            base.Do_Action();
            if (Is_CreditsSequence())
            {
                // In the credits the missile can be damaged, and it does not move.
                Get_Kit().mIsInvincible = false;
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            if (mTimerPuff.Update(5))
            {
                Do_AddParticle("MISSILETHRUSTERPUFF");
            }

            if (!mHasStarted)
            {
                float speed = Get_TuningAsFloat("BEGIN_SPEED");
                Do_Move(mStartingVec.x * speed, mStartingVec.y * speed);
                if (mTimerBegin.Update())
                {
                    Get_Kit().mIsInvincible = false;
                    // Homing starts from the launch direction's angle, so the first turn is
                    // measured from the way the missile was already flying.
                    mCurrentAngle= mStartingVec.GetAngle();
                    mHasStarted = true;
                }
            }
            else
            {
                if (mTimerChange.Update())
                {
                    double angleToPlayer = Get_AngleToPlayer();
                    // Get_LimitedAngle turns the heading toward the player's angle, bounded by
                    // 0.25 per change. This happens only on frames when the change timer fires.
                    mCurrentAngle = Get_LimitedAngle(angleToPlayer, mCurrentAngle, 0.25f);
                }

                Do_MoveAtRadianAngle(mCurrentAngle, mSpeed);
            }
            // The sprite is rotated every frame, including during launch. In that phase
            // mCurrentAngle is still 0 until homing begins.
            Do_MissileRotate(mCurrentAngle, 0, false);
            Do_UpdateKit();
        }

        #endregion
    }
}
