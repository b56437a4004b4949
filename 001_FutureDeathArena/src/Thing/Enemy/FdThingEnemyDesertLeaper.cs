/*
 * A gravity-free enemy that follows the player, then winds up and dashes in a straight line toward
 * where the player was. The dash slows until it stops or the body hits something. Do_Action turns
 * toward the player every frame and steps through idle, moving, wind up and attack. The attack
 * ends in either wind down or a wall wait, and both return to moving. UpdateSpot captures the dash
 * direction in mMove once, at the end of the wind-up. mAccel holds the dash speed, which falls by
 * DECEL each frame.
 */
using AlreNo.Utils;
using AlreNo;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Input;
using AlreNo.Collections;
using AlreNo.LevelData;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyDesertLeaper : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_WIND_UP = 1;
        public const int STEP_ATTACK = 2;
        public const int STEP_WIND_DOWN = 3;
        public const int STEP_MOVING = 4;
        public const int STEP_HIT_WALL = 5;

        /// <summary>
        /// Frames spent chasing since the last dash. A dash can start only once this reaches
        /// FRAMES_MINIMUM_TIME_MOVING.
        /// </summary>
        public int mMinimumCounter;
        public int mStep;
        public float mAccel;
        /// <summary>
        /// Dash direction toward the player, fixed at the end of the wind-up and scaled by mAccel
        /// on each attack frame.
        /// </summary>
        public OeVector2 mMove;
        public OeFrameTimer mTimerWindUp;
        public OeFrameTimer mTimerWindDown;
        public OeFrameTimer mTimerWallWait;

        public FdThingEnemyDesertLeaper()
            : base()
        {
            mMove = new OeVector2();

            mTimerWindUp = new OeFrameTimer();
            mTimerWindDown = new OeFrameTimer();
            mTimerWallWait = new OeFrameTimer();

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            Get_Kit().mPermEnemyType = 1;

            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
        }

            public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
            {
                base.Do_Draw(spriteBatch, delta);

                if (mStep == STEP_IDLE)
                {
                    // The sight line is drawn only while idle, from the centre.
                    Do_DrawLineOfSight(spriteBatch, 0, 0, false);
                }
            }

            public override void Do_JustStarted()
		    {
			    base.Do_JustStarted();

                mMinimumCounter = 0;
                mStep = STEP_IDLE;
                mAccel = 0;
                mMove.Reset();

                Do_ResetFrameTimer(mTimerWallWait, Get_TuningAsInt("FRAMES_WALL_WAIT"));
                Do_ResetFrameTimer(mTimerWindUp, Get_TuningAsInt("FRAMES_WIND_UP"));
                Do_ResetFrameTimer(mTimerWindDown, Get_TuningAsInt("FRAMES_WIND_DOWN"));
                
                Get_Body().mCannotBePushed = true;
                // The body collides with baked level geometry, and the attack step relies on those
                // touches to end a dash.
                Get_Body().mIgnoreBakedCollision = false;

                Do_SetAsEnemy();
		    }

		    public override void Do_Action()
		    {
			    base.Do_Action();

                if (Get_Kit().DeathLoop() == true)
                {
                    return;
                }

                if (Is_CreditsSequence())
                {
                    Do_SetFlipX(true);
                    Do_SetImage(0, 0);
                    return;
                }

                Do_FacePlayer(false);

                switch (mStep)
                {
                    case STEP_IDLE:
                        {
                            mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVING, Get_Kit());
                            break;
                        }
                    case STEP_MOVING:
                        {
                            // Both conditions must hold, near enough and chased long enough. A
                            // player who starts close therefore still gets the minimum chase
                            // first.
                            if (Get_DistanceToPlayer() < Get_TuningAsFloat("DISTANCE_TO_STOP") && mMinimumCounter >= Get_TuningAsInt("FRAMES_MINIMUM_TIME_MOVING"))
                            {
                                mStep = STEP_WIND_UP;
                                Do_PlaySound("enemyLeaperGrowl");
                                mMinimumCounter = 0;
                            }
                            else
                            {
                                Do_MoveToPlayer(Get_TuningAsFloat("MOVE_SPEED"));
                                mMinimumCounter ++;
                            }
                            break;
                        }
                    case STEP_WIND_UP:
                        {
                            Do_SetAnimationTimeLimit(0, 0, 3);
                            if (mTimerWindUp.Update() == true)
                            {
                                // Dash speed is DASH_SPEED_BASE plus a seeded random float times
                                // DASH_SPEED_BODY. The direction is captured on the same frame.
                                mAccel = Get_TuningAsFloat("DASH_SPEED_BASE") + Get_SeededRandom().NextFloat() * Get_TuningAsFloat("DASH_SPEED_BODY");
                                UpdateSpot();
                                mStep = STEP_ATTACK;
                            }
                            break;
                        }
                    case STEP_ATTACK:
                        {
                            // The move uses this frame's speed before DECEL is applied. Starting
                            // at 7 with DECEL 0.5, the body moves for 15 frames at speeds from 7
                            // down to 0, and then mAccel becomes -0.5, which ends the dash.
                            Do_Move(mMove.x * mAccel, mMove.y * mAccel);
                            mAccel -= Get_TuningAsFloat("DECEL");

                            // Any touch on either axis, or failing the 0.95 on-screen check, ends
                            // the dash with a thud and a camera shake.
                            if (Get_Kit().HasTouchedCollisionX() == true || Get_Kit().HasTouchedCollisionY() == true || Is_OnScreen(0.95f) == false)
                            {
                                Do_PlaySound("genThudBig");
                                Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1);
                                mStep = STEP_HIT_WALL;
                            }
                            // This check runs after the wall check, so if both happen in one frame
                            // the step ends as STEP_WIND_DOWN rather than STEP_HIT_WALL.
                            if (mAccel < 0)
                            {
                                mAccel = 0;
                                mStep = STEP_WIND_DOWN;
                            }
                            break;
                        }
                    case STEP_WIND_DOWN:
                        {
                            Do_SetAnimationTimeLimit(0, 0, 6);
                            if (mTimerWindDown.Update() == true)
                            {
                                mStep = STEP_MOVING;
                            }
                            break;
                        }
                    case STEP_HIT_WALL:
                        {
                            Do_SetAnimationTimeLimit(0, 0, 6);
                            // Speed is held at zero while the body waits at the wall.
                            mAccel = 0;
                            if (mTimerWallWait.Update() == true)
                            {
                                mStep = STEP_MOVING;
                            }                            
                            break;
                        }
                }

                Do_UpdateKit();
		    }

            public void UpdateSpot()
            {
                // Fills mMove in place with the direction from the body to the player's current
                // position.
                Get_VectorAngleToSomewhere(Get_PlayerX(), Get_PlayerY(), mMove);
            }
    }
}
