/*
 * Controls a small flying enemy that chases the player, latches on at a fixed offset and switches
 * its body type after a bite delay, and is knocked loose whenever it is hurt. Do_Action runs one
 * step of a four-state machine each frame. It then applies the hurt check, which overrides
 * whatever step was chosen, before Do_UpdateKit. While attached, the body type toggles between 0
 * and 70, and 70 is added to the body's ignore list at start.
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
    class FdThingEnemySpaceLeech : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_MOVE_TO = 1;
        public const int STEP_MOVE_AWAY = 2;
        public const int STEP_ATTACHED = 3;

        public int mStep;
        public int mDirection;
        public float mGrabOffsetX;
        public float mGrabOffsetY;
        /// <summary>
        /// Speed shared by approach and retreat: it grows by mAccelFactor while approaching and
        /// shrinks by it while backing off.
        /// </summary>
        public float mCurrentSpeed;
        public float mAccelFactor;
        public float mMaxSpeed;

        public OeFrameTimer mTimerBite;

        public FdThingEnemySpaceLeech()
            : base()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            mTimerBite = new OeFrameTimer();

        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            
            mStep = STEP_IDLE;
            mDirection = 0;
            mGrabOffsetX = 0;
            mGrabOffsetY = 0;
            mCurrentSpeed = 0;
            mAccelFactor = Get_TuningAsFloat("ACCEL_FACTOR");
            mMaxSpeed = Get_TuningAsFloat("MAX_SPEED");

            Do_ResetFrameTimer(mTimerBite, Get_TuningAsInt("FRAMES_BITE"));


            Do_SetImage(0, 0);
            Do_SetAsEnemy();
            
            Get_Body().mType = 0;
            // The leech's own body ignores type 70, the type it switches to once the bite timer
            // completes and the type the seashell uses with damage 1.
            Get_Body().mIgnore.Add(70);



        }



        public override void Do_Action()
        {
           
            base.Do_Action();

            // Refreshed every frame; the retreat step multiplies its speed by this value.
            mDirection = this.Get_DirectionToPlayerX();


            switch (mStep)
            {
                //idle -- find player
                case STEP_IDLE:
                    
                    Do_IdleCircle(0.1f, false, true, 2);
                    mCurrentSpeed = 0;
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVE_TO, Get_Kit());
                    break;

               

                //approach player
                case STEP_MOVE_TO:
                    Do_SetImage(0, 1);
                    // Within 8 units it records its offset from the player and attaches, but still
                    // finishes this frame's approach move.
                    if (Get_DistanceToPlayer() < 8)
                    {
                        mGrabOffsetX = Get_X() - Get_PlayerX();
                        mGrabOffsetY = Get_Y() - Get_PlayerY();
                        mStep = STEP_ATTACHED;
                    }

                    Do_SetImage(0, 1);
                    Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);

                    // Speed grows while at or below mMaxSpeed, so it can pass the cap by one step
                    // for a frame: max 3 and factor 0.5 give 2.5, 3.0, 3.5, then 3 from the next
                    // frame.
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
                    break;

                // Retreat shrinks the body to 8x8 and keeps resetting the bite timer, so after
                // reattaching the bite wait starts afresh.
                case STEP_MOVE_AWAY:

                    Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
                    Get_Body().Resize(8, 8);
                    mTimerBite.Reset();
                    Do_SetImage(0,1);
                    Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);

                    if (mCurrentSpeed > 0)
                    {
                        mCurrentSpeed -= mAccelFactor;

                        // Both branches pass -speed when the direction is 1 or -1. The leech
                        // therefore moves away from the player at a shrinking speed until it
                        // reaches 0, then resumes approaching.
                        if(Get_DirectionToPlayerX() == 1)
                        {
                            Do_MoveToPlayer(mCurrentSpeed * -mDirection);
                        }
                        else
                        {
                            Do_MoveToPlayer(mCurrentSpeed * (mDirection));
                        }
                        
                    }
                    else
                    {
                        mCurrentSpeed = 0;
                        mStep = STEP_MOVE_TO;
                    }


                    break;


                case STEP_ATTACHED:

                  
                    
                    // Pressing either shoot input restarts the bite wait, so a player who keeps
                    // firing delays the body type change.
                    if (Get_FdPlayer().mInputIsShootingPressed || Get_FdPlayer().mInputIsShootingTwoPressed)
                    {
                        mTimerBite.Reset();
                    }

                    
                   

                    Get_Body().Resize(12, 12);

                    Do_SetImage(0, 2);
                    Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
                   

                    
                    // The huge speed lets the move reach the player position plus the grab offset
                    // in one step, pinning the leech to the player.
                    Do_MoveSomewhere(Get_PlayerX() + mGrabOffsetX, Get_PlayerY() + mGrabOffsetY, 99999f);
                  
                    // The body is type 70 only on frames where the timer reports completion; any
                    // other frame sets it back to 0.
                    if (mTimerBite.Update() )
                    {
                        Get_Body().mType = 70;
                    }
                    else
                    {
                        Get_Body().mType = 0;
         
                    }

                    

                    break;

            }
            
            // Checked after the step runs, so a hit in any step sends it into retreat at top speed
            // on this same frame.
            if (Get_Kit().WasHurt())
            {
                 
                mCurrentSpeed = mMaxSpeed;
                mStep = STEP_MOVE_AWAY;
            }
            

            Do_UpdateKit();


        }
    }
}
