/*
 * A floating robot with a second body attached as a shield. The shield sits 8 units horizontally
 * to the side the robot faces. While idle it circles in place until its idle routine triggers. In
 * the attack step it speeds up toward the player on both axes with clamped velocity and a circular
 * wobble. It only turns around after the player has stayed on the other side for
 * FRAMES_TIME_TO_FLIP frames. ExtraBodyStuff runs at the end of every frame, including in the
 * credits, so the shield stays attached.
 */
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyShieldRobot : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_ATTACK = 1;

        public int mStep;
        /// <summary>
        /// Facing sign. In STEP_ATTACK it changes only when the flip timer fires.
        /// </summary>
        public int mDirection;
        /// <summary>
        /// Phase for Do_MoveCircle, advanced by DEGREE every attack frame.
        /// </summary>
        public float mDegree;
        public double mAngle;
        /// <summary>
        /// Accumulated velocity, kept within ACCEL_LIMIT on each axis.
        /// </summary>
        public OeVector2 mMovement;
        public OeFrameTimer mTimerFlip;
        public FdThingEnemyShieldRobot()
        {
            // The extra body uses type 70, cannot be pushed, and ignores baked collision.
            AlreNo.Collision.OeBody extraBody = Do_ExtraBodyAdd(4, 18);
            extraBody.mType = 70;
            extraBody.mCannotBePushed = true;
            extraBody.mIgnoreBakedCollision = true;

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;
            
            mMovement = new OeVector2();
            mTimerFlip = new OeFrameTimer();
        }

        #region generalmethods
        public override void Do_Draw(AlreNo.Utils.OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch);
            }
        }
        #endregion
        #region statemachine
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mStep = STEP_IDLE;
            mDirection = Get_DirectionToPlayerX();
            mDegree = 0;
            mAngle = Get_AngleToPlayer();
            mMovement.Reset();
            Do_ResetFrameTimer(mTimerFlip, Get_TuningAsInt("FRAMES_TIME_TO_FLIP"));
            Get_Body().mType = 70;
            Do_SetAsEnemy();           
        }

        public void ExtraBodyStuff()
        {
            // For example, a direction of 1 places the shield 8 units to the right and -1 places
            // it 8 units to the left.
            Do_ExtraBodiesForceToMyPosition(mDirection * 8, 0, true);
            Do_ExtraBodiesUpdate();
        }

        public override void Do_Action()
        {
            base.Do_Action();
            if (Is_CreditsSequence())
            {
                ExtraBodyStuff();
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }
            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        Do_IdleCircle(0.1f, false, true, 2);
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_ATTACK, Get_Kit());
                    }
                    break;

                case STEP_ATTACK:
                    {                        
                        int directionNow = Get_DirectionToPlayerX();
                        if (directionNow != mDirection)
                        {
                            // The flip timer only advances while the player is on the other side.
                            if (mTimerFlip.Update())
                            {
                                mDirection = directionNow;
                            }
                        }
                        else
                        {
                            // Returning to the same side restarts the flip timer.
                            mTimerFlip.Reset();
                        }
                        if (mDirection == -1)
                        {
                            Do_SetFlipX(true);
                        }
                        else
                        {
                            Do_SetFlipX(false);
                        }

                        float accel = Get_TuningAsFloat("ACCEL");
                        // Acceleration builds each frame, so the robot drifts past the player
                        // before the opposite acceleration turns it back.
                        mMovement.x += mDirection * accel;
                        mMovement.y += Get_DirectionToPlayerY() * accel;
                        float accelLimit = Get_TuningAsFloat("ACCEL_LIMIT");
                        // OeMath.MinMax caps each axis by ACCEL_LIMIT.
                        mMovement.x = OeMath.MinMax(mMovement.x, accelLimit);
                        mMovement.y = OeMath.MinMax(mMovement.y, accelLimit);
                        // The circular wobble uses mDegree, while the clamped velocity below adds
                        // the chase.
                        Do_MoveCircle(this, mDegree, 0, Get_TuningAsFloat("RADIUS"), false, true);
                        mDegree += Get_TuningAsFloat("DEGREE");
                        Do_Move(mMovement.x, mMovement.y);
                    }
                    break;
            }
            ExtraBodyStuff();
            Do_UpdateKit();
        }

        #endregion
    }
}
