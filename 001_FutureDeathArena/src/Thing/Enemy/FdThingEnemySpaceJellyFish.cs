/*
 * Drives a floating enemy that, once roused from idle, sinks with growing speed and then springs
 * back up, firing a ring of bullets at the moment it turns. Do_Action runs the death and credits
 * checks, drips a particle on a fixed frame cadence and advances the step machine. It then lets
 * Do_UpdateKit and UpdateImageState finish the frame. UpdateLimiter rerolls how quickly each rise
 * slows, so successive hops differ in height.
 */
using AlreNo.Input;
using AlreNo.Thing;
using AlreNo.Utils;
using AlreNo.Collision;
using AlreNo.Globals;
using Microsoft.Xna.Framework.Graphics ;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySpaceJellyFish : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_DOWN = 1;
        public const int STEP_UP = 2;

        public int mDirectionX;
        public int mDownCounter;
        public int mStep;
        public int mDegree;

        /// <summary>
        /// Vertical speed shared by both moving steps: it grows while sinking and shrinks while
        /// rising.
        /// </summary>
        public float mAccel;
        public float mSpeed;
        /// <summary>
        /// Divisor for the rise slowdown; larger values give longer, higher rises.
        /// </summary>
        public float mLimiter;
        public double mPlayerAngle;

        public OeFrameTimer mTimerMoveWait;

        public FdThingEnemySpaceJellyFish()
            : base()
        {
            mTimerMoveWait = new OeFrameTimer();

            Do_InitKit();
            //permament kit settings
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermEnemyType = 1;
            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;




        }
        
         public override void Do_Draw(OeSpriteBatch  spriteBatch , double delta)
         {
             base.Do_Draw(spriteBatch, delta);
             if (mStep == STEP_IDLE)
             {
                 Do_DrawLineOfSight(spriteBatch, 0, 0,false);
             }
         }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mDirectionX = Get_DirectionToPlayerX();
            mDownCounter = 0;
            mStep = STEP_IDLE;
            mDegree = 0;

            // mAccel is copied from mSpeed before mSpeed is set to 2, so on a fresh object it
            // starts at 0 and on a restart at 2.
            mAccel = mSpeed;

            mSpeed = 2;
            mLimiter = 0;
            UpdateLimiter();
            mPlayerAngle = 0;

            

            // The move-wait timer starts with a 20-frame limit; the sinking step then calls Update
            // with FRAMES_GO_DOWN_MAX as its argument.
            Do_ResetFrameTimer(mTimerMoveWait, 20);
            Get_Body().mIgnoreBakedCollision = false;
            //pre kit settings
             Do_SetAsEnemy();


        }

        public override void Do_Action()
        {
            base.Do_Action();

            // Returning here skips Do_UpdateKit and UpdateImageState for the frame.
            if (Get_Kit().DeathLoop())
            {
              return;
            }

            if(Is_CreditsSequence() )
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }


            // The drip particle is added only on level frames where the count modulo 4 is 0, in
            // every step.
            if (Is_LevelFrameCountModulo(4, 0))
            {
                Do_AddParticle("SPACEJELLYBLOODDRIP");
            }
           

            switch (mStep)
            {
                case STEP_IDLE:
                    Do_IdleCircle(0.1f, false, true, 2);
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_DOWN, Get_Kit());
                                       
                    break;

                case STEP_DOWN:
                    Do_SetImage(0, 0);
                    Do_Move(0, mAccel);
                    // Sinking speed grows by DOWN_ACCEL each frame and is clamped to
                    // DOWN_TOP_SPEED. Starting at 2 with accel 0.5 and cap 4, the moves are 2,
                    // 2.5, 3, 3.5, then 4 onward.
                    mAccel += Get_TuningAsFloat("DOWN_ACCEL");
                    float top_speed = Get_TuningAsFloat("DOWN_TOP_SPEED");
                    if (mAccel > top_speed)
                    {
                        mAccel = top_speed;
                    }

                    
                    bool down_shoot = false;
                    // Landing on something turns it at once, whatever its height.
                    if (Get_Kit().mWasTouchedDown)
                    {
                        down_shoot = true;
                    }

                    // Once below the player it counts frames and turns after
                    // FRAMES_DOWN_UNDER_PLAYER_MAX of them; the move-wait timer only ticks while
                    // it is at or above the player's height.
                    if (Get_Y() > Get_PlayerY())
                    {
                        if (mDownCounter >= Get_TuningAsInt("FRAMES_DOWN_UNDER_PLAYER_MAX"))
                        {
                            down_shoot = true;
                        }
                        else
                        {
                            mDownCounter++;
                        }

                    }
                    else if (mTimerMoveWait.Update(Get_TuningAsInt("FRAMES_GO_DOWN_MAX")))
                    {
                        down_shoot = true;
                    }

                    // The turn resets speed, counter and timer, rerolls the limiter and fires
                    // NUMBER_OF_BULLETS in a full circle. The horizontal drift direction is fixed
                    // here for the whole rise.
                    if (down_shoot)
                    {
                        mDirectionX = Get_DirectionToPlayerX();
                        mAccel = mSpeed;
                        Do_PlaySound("enemyJellyfishMove");
                        Do_SetImage(0, 1);
                        mStep = STEP_UP;
                        mDownCounter = 0;
                        mTimerMoveWait.Reset();
                        UpdateLimiter();

                        float bullet_speed = Get_TuningAsFloat("BULLET_SPEED");
                        Do_Shoot360(Get_TuningAsInt("NUMBER_OF_BULLETS"), bullet_speed);
                    }
                   


                    break;

                case STEP_UP:
                    Do_Move(mDirectionX * Get_TuningAsFloat("UP_SPEED_X"), -mAccel);                    
                    // The rise slows by UP_BASE_SPEED_Y / mLimiter per frame. With speed 2, base 1
                    // and limiter 10, it rises for 21 frames before the speed drops below 0. A
                    // limiter of 0 makes the float division infinite and ends the rise after one
                    // frame.
                    mAccel -= Get_TuningAsFloat("UP_BASE_SPEED_Y") / mLimiter; 
                    if (mAccel < 0 || Get_Kit().mWasTouchedUp )
                    {
                        mAccel = 0;
                        mTimerMoveWait.Reset();
                        mStep = STEP_DOWN;

                    }


                    break;
              
                
                    
                 
            }


            
            Do_UpdateKit();
            UpdateImageState();
        }

       
         /// <summary>
         /// The limiter is UP_LIMITER_BASE plus a seeded random integer drawn with UP_LIMITER_BODY
         /// as its bound.
         /// </summary>
         public void UpdateLimiter()
         {
             mLimiter = Get_TuningAsInt("UP_LIMITER_BASE") + 
                 (Get_SeededRandom().NextInt(Get_TuningAsInt("UP_LIMITER_BODY")));


         }

         
        /// <summary>
        /// Turns to face the player in every step except sinking, so the sprite keeps its facing
        /// during the fall.
        /// </summary>
        public void UpdateImageState()
        {
            if (mStep != STEP_DOWN)
            {
               
                Do_FacePlayer(false);

            }
        }


    }
}
