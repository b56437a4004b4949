/*
 * A gravity-free enemy that closes on the player and fires a three-bullet spread within
 * FIRING_DISTANCE. It then backs away for a while and slows to a halt before closing in again.
 * Do_Action runs idle, move to, after shot and move away, and two of those changes use mStep++,
 * which depends on the constants staying consecutive. mCurrentSpeed carries across steps. It
 * builds up during the approach and is set to MAX_SPEED for the retreat. It runs down during move
 * away, and it drops by a third of MAX_SPEED on any frame the body was hurt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo;
using AlreNo.Collections;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemyDesertScorpion : FdThing
	{

        public const int STEP_IDLE = 0;
        public const int STEP_MOVE_TO = 1;
        public const int STEP_AFTER_SHOT = 2;
        public const int STEP_MOVE_AWAY = 3;

        public int mStep;
        /// <summary>
        /// These three tuning values are cached once per start in Do_JustStarted.
        /// </summary>
        public int mFiringDistance;
        /// <summary>
        /// The player's horizontal direction, refreshed at the top of every Do_Action.
        /// </summary>
        public int mDirection;
        public float mCurrentSpeed;
        public float mAccelFactor;
        public float mMaxSpeed;

        public OeFrameTimer mTimerBetweenShot;

        public FdThingEnemyDesertScorpion()
            : base()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            mTimerBetweenShot = new OeFrameTimer();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);
            if (mStep == STEP_IDLE)
            {
                // The sight line is drawn only while idle.
                Do_DrawLineOfSight(spriteBatch, 0, 0, false);
            }
        }

            public override void Do_JustStarted()
		    {
			    base.Do_JustStarted();

                mStep = STEP_IDLE;
                mFiringDistance = Get_TuningAsInt("FIRING_DISTANCE");
                mDirection = 0;
                mCurrentSpeed = 0;
                mAccelFactor = Get_TuningAsFloat("ACCEL_FACTOR");
                mMaxSpeed = Get_TuningAsFloat("MAX_SPEED");

                Do_ResetFrameTimer(mTimerBetweenShot, Get_TuningAsInt("FRAMES_BETWEEN_SHOT"));

                Do_SetImage(0, 0);

                Do_SetAsEnemy();
		    }

		    public override void Do_Action()
		    {
			    base.Do_Action();

                if (Is_CreditsSequence())
                {
                    Do_SetFlipX(true);
                    Do_SetImage(0, 0);
                    return;
                }

                // Refreshed before the switch so that the retreat steps use this frame's side.
                mDirection = Get_DirectionToPlayerX();
                switch (mStep)
                {
                    case STEP_IDLE:
                        {
                            Do_IdleCircle(0.1f);
                            mCurrentSpeed = 0;
                            mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVE_TO, Get_Kit());
                            break;
                        }
                    case STEP_MOVE_TO:
                        {
                            Do_SetImage(0, 1);
                            int xDist = 12;
                            int yDist = 6;

                            Do_FacePlayer();
                            if (Get_DistanceToPlayer() >= mFiringDistance)
                            {
                                // The check is <=, so speed can pass MAX_SPEED by one step before
                                // it is clamped. With MAX_SPEED 2 and ACCEL_FACTOR 0.5, the speeds
                                // run 0.5, 1, 1.5, 2, 2.5, then 2.
                                if (mCurrentSpeed <= mMaxSpeed)
                                {
                                    mCurrentSpeed += mAccelFactor;
                                    Do_MoveToPlayer(mCurrentSpeed);
                                }
                                else
                                {
                                    mCurrentSpeed = mMaxSpeed;
                                    Do_MoveToPlayer(mCurrentSpeed);
                                }
                            }
                            else
                            {
                                Do_PlaySound("genEnemyShotWeak");
                                float speed = Get_TuningAsFloat("BULLET_SPEED");

                                Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() * xDist), Get_Y() + yDist);

                                // Three bullets at +15, 0 and -15 degrees from a muzzle 12 ahead
                                // in the facing direction and 6 on Y.
                                int ang = 15;

                                Do_ShootBullet(true, OeMath.ToRadians(ang), speed, Get_FacingDirection() * xDist, yDist);
                                Do_ShootBullet(true, OeMath.ToRadians(0), speed, Get_FacingDirection() * xDist, yDist);
                                Do_ShootBullet(true, OeMath.ToRadians(-ang), speed, Get_FacingDirection() * xDist, yDist);

                                // The retreat starts at full speed.
                                mCurrentSpeed = mMaxSpeed;
                                Do_SetImage(0, 2);
                                // Moves on to STEP_AFTER_SHOT, the next constant in order.
                                mStep ++;
                            }
                            break;
                        }
                    case STEP_AFTER_SHOT:
                        {
                            // The sprite faces the player and is unflipped when the player is to
                            // the right.
                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
                            if (mTimerBetweenShot.Update() == true)
                            {
                                // The retreat time is up, so mStep++ moves on to STEP_MOVE_AWAY.
                                mStep ++;
                            }
                            else if (Get_DirectionToPlayerX() == 1)
                            {
                                // With the player to the left or right, both branches pass
                                // -mCurrentSpeed: mDirection is 1 here, and -1 or 0 in the other
                                // branch. The body therefore backs away, and with mDirection 0 it
                                // doesn't move.
                                Do_MoveToPlayer(mCurrentSpeed * -mDirection);
                            }
                            else
                            {
                                Do_MoveToPlayer(mCurrentSpeed * mDirection);
                            }
                            break;
                        }
                    case STEP_MOVE_AWAY:
                        {
                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
                            // Speed falls by ACCEL_FACTOR per frame. Once it is zero or below, it
                            // is set to 0 and the body closes in again.
                            if (mCurrentSpeed > 0)
                            {
                                mCurrentSpeed -= mAccelFactor;
                                if (Get_DirectionToPlayerX() == 1)
                                {
                                    Do_MoveToPlayer(mCurrentSpeed * -mDirection);
                                }
                                else
                                {
                                    Do_MoveToPlayer(mCurrentSpeed * mDirection);
                                }
                            }
                            else
                            {
                                mCurrentSpeed = 0;
                                mStep = STEP_MOVE_TO;
                            }
                            break;
                        }
                }

                if (Get_Kit().WasHurt() == true)
                {
                    // Each hurt frame cuts speed by MAX_SPEED / 3, for example by 1 when MAX_SPEED
                    // is 3. In STEP_MOVE_TO this can push the speed below zero, and in
                    // STEP_MOVE_AWAY it shortens the retreat.
                    mCurrentSpeed -= mMaxSpeed / 3;
                }

                Do_UpdateKit();
		    }
	}
}
