/*
 * Runs a flying enemy that alternates between two modes driven by one step number. In stalker mode
 * it winds up, fires fans of oval bullets and winds down. In leaper mode it walks toward the
 * player while optionally shooting, then dashes at them. Do_Action is the per-frame entry: it
 * handles death and credits, lets the default idle routine pick the first active step, dispatches
 * to Leaper or Stalker according to mIsLeaper, and finishes with Do_UpdateKit. Stalker hands over
 * through SwitchToLeaper after its wind-down, and Leaper returns through SwitchToStalker after a
 * dash ends, so the two routines form one loop. Durations and speeds come from tuning values read
 * by key.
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
    class FdThingEnemySpaceHybrid : FdThing
    {
        /// <summary>
        /// Step numbers share one range across both modes: 1 to 5 belong to the stalker and 6 to 10
        /// to the leaper. mIsLeaper must agree with the range mStep is in, because Do_Action
        /// dispatches on the flag, not on the step.
        /// </summary>
        public const int STEP_IDLE = 0;

        public const int STEP_STALKER_WIND_UP = 1;
        public const int STEP_STALKER_SHOOT = 2;
        public const int STEP_STALKER_WIND_DOWN = 3;
        public const int STEP_STALKER_MOVING = 4;
        public const int STEP_STALKER_HIT_WALL = 5;

        public const int STEP_LEAPER_WIND_UP = 6;
        public const int STEP_LEAPER_ATTACK = 7;
        public const int STEP_LEAPER_WIND_DOWN = 8;
        public const int STEP_LEAPER_MOVING = 9;
        public const int STEP_LEAPER_HIT_WALL = 10;

        public int mStep;
        public int mDirection;
        public int mStalkerWaveDelay;
        /// <summary>
        /// Counts volley beats within the current shoot phase; it is reset to 0 when the phase
        /// timer finishes.
        /// </summary>
        public int mStalkerBulletCount; 
        /// <summary>
        /// Frames between stalker volleys. It is read once from tuning at start and also sizes the
        /// shoot phase.
        /// </summary>
        public int mStalkerFramesShoot;
        /// <summary>
        /// Frames spent in the leaper moving step. It gates when a dash may start and paces the
        /// moving shots, and it is reset to 0 when the wind-up begins.
        /// </summary>
        public int mLeaperMinimumCounter;
        /// <summary>
        /// Current dash speed. It is set at the end of the leaper wind-up and lowered every attack
        /// frame.
        /// </summary>
        public float mLeaperAccel;
        public bool mIsLeaper;
        /// <summary>
        /// Direction toward the player, captured once when the dash starts, so the dash keeps its
        /// line even if the player moves.
        /// </summary>
        public OeVector2 mLeaperMove;
        public OeFrameTimer mTimerStalkerWindUp;
        public OeFrameTimer mTimerStalkerWindDown;
        public OeFrameTimer mTimerStalkerShootPhase;
        public OeFrameTimer mTimerLeaperWindUp;
        public OeFrameTimer mTimerLeaperWindDown;
        public OeFrameTimer mTimerLeaperWallWait;        

 
        public FdThingEnemySpaceHybrid()
            : base()
        {
            mLeaperMove = new OeVector2();
            mTimerStalkerWindUp = new OeFrameTimer();
            mTimerStalkerWindDown = new OeFrameTimer();
            mTimerStalkerShootPhase = new OeFrameTimer();
            mTimerLeaperWindUp = new OeFrameTimer();
            mTimerLeaperWindDown = new OeFrameTimer();
            mTimerLeaperWallWait = new OeFrameTimer();

            // The kit must exist before the permanent kit settings below are written through
            // Get_Kit.
            Do_InitKit();
            //permament kit settings
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermEnemyType = 1;
            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
        }

         /// <summary>
         /// Draws the sprite, plus a line-of-sight indicator only while the enemy is still in the
         /// idle step.
         /// </summary>
         public override void Do_Draw(OeSpriteBatch  spriteBatch , double delta)
         {
             base.Do_Draw(spriteBatch, delta);
             if (mStep == STEP_IDLE)
             {
                 Do_DrawLineOfSight(spriteBatch, 0, 0,false);
             }
         }

        /// <summary>
        /// Resets every mode field and timer, so a restarted enemy begins idle in stalker mode with
        /// mIsLeaper false.
        /// </summary>
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = STEP_IDLE;
            mDirection = Get_DirectionToPlayerX();
            mStalkerWaveDelay = 0;
            mStalkerBulletCount = 0;
            mStalkerFramesShoot = Get_TuningAsInt("STALKER_FRAMES_SHOOT");
            mLeaperMinimumCounter = 0;
            mLeaperAccel = 0;
            mIsLeaper = false;
            mLeaperMove.Reset();
            Do_ResetFrameTimer(mTimerStalkerWindUp, Get_TuningAsInt("STALKER_FRAMES_WIND_UP"));
            Do_ResetFrameTimer(mTimerStalkerWindDown,Get_TuningAsInt("STALKER_FRAMES_WIND_DOWN"));
            // The multiplier is the value 5 of STEP_LEAPER_HIT_WALL, so the phase spans five
            // volley intervals, e.g. 50 frames when STALKER_FRAMES_SHOOT is 10.
            Do_ResetFrameTimer(mTimerStalkerShootPhase, STEP_LEAPER_HIT_WALL * mStalkerFramesShoot);
            Do_ResetFrameTimer(mTimerLeaperWallWait, Get_TuningAsInt("LEAPER_FRAMES_WALL_WAIT"));
            Do_ResetFrameTimer(mTimerLeaperWindUp, Get_TuningAsInt("LEAPER_FRAMES_WIND_UP"));
            Do_ResetFrameTimer(mTimerLeaperWindDown, Get_TuningAsInt("LEAPER_FRAMES_WIND_DOWN"));

            // The body keeps colliding with baked level geometry and cannot be shoved; the dash
            // ends on touched collision, so it depends on these settings.
            Get_Body().mIgnoreBakedCollision = false;
            Get_Body().mCannotBePushed = true;

            //pre kit settings
             Do_SetAsEnemy();
             Do_SetAsUsingBulletCollisionEngine();

        }

        /// <summary>
        /// Fires one symmetrical fan: a muzzle flash, one straight bullet on the first pass, then
        /// on each pass i a pair at plus and minus 5*(i+1) degrees. Nine passes give 19 bullets
        /// spread from -45 to +45 degrees in 5-degree steps. Every bullet leaves from the same gun
        /// offset, mirrored by facing.
        /// </summary>
        public void Spread_Shot()
        {

            // The forward offset reuses the value 5 of STEP_LEAPER_HIT_WALL; multiplying it by the
            // facing direction mirrors it to the side the enemy faces.
            int addx = STEP_LEAPER_HIT_WALL; //shoot forward
            int addy = -11; //through the gun



            int GAP = 5;
           

            float speed = Get_TuningAsFloat("STALKER_SHOT_SPEED");

       
            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() * addx),Get_Y() + addy);

            for (int i = 0; i < 9; i++)
            {

                if (i == 0)

                {
                    Do_ShootBullet("OBJECT_BULLET_OVAL", true ,  0 , speed ,
                   (Get_FacingDirection() * addx),addy  );

                }

                Do_ShootBullet("OBJECT_BULLET_OVAL", true,  (OeMath.ToRadians(GAP * (i + 1))) , speed , 
                    (Get_FacingDirection() * addx), addy);

                Do_ShootBullet("OBJECT_BULLET_OVAL", true,  (
                    OeMath.ToRadians(GAP * -(i + 1))) , speed , (Get_FacingDirection() * addx),
                    addy);
            }
        }

        ////////////////
        ///STALKER
        ///
        public void Stalker()
        {
             // Facing is refreshed every frame before the step runs, so Spread_Shot's mirrored
             // offsets follow the player.
             Do_FacePlayer(false);

            //MAIN_STEP
            switch (mStep)
            {
                //wind up
                case STEP_STALKER_WIND_UP:
                                       
                    Do_SetImage(0, 1);
                    //wind up complete
                    if (mTimerStalkerWindUp.Update())
                    {
                        Do_PlaySound("enemyStalkerShoot");
                        mStep = STEP_STALKER_SHOOT;
                    }
                    break;


                //shoot until finished
                case STEP_STALKER_SHOOT:

                    // While a wave delay counts down, the step breaks out before the phase timer
                    // updates. The delay therefore pauses the shoot phase instead of using up its
                    // frames.
                    if(mStalkerWaveDelay > 0)
                    {
                        mStalkerWaveDelay--;
                        break;
                    }
                    else
                    {
                        // A volley beat falls on frames where the phase timer's current frame is a
                        // nonzero multiple of mStalkerFramesShoot; the nonzero test stops a shot
                        // on the very first frame. With a value of 10, beats fall on frames 10,
                        // 20, 30 and so on.
                        if (mTimerStalkerShootPhase.mCurrentFrame != 0 && (mTimerStalkerShootPhase.mCurrentFrame %  mStalkerFramesShoot) == 0)
                        {
                            // The first 16 beats each fire a fan. The beat where the count equals
                            // 16 fires nothing and starts a wave delay instead, and any later beat
                            // only increments the count.
                            if (mStalkerBulletCount < 16)
                            {
                                Spread_Shot();
                            }
                            else if (mStalkerBulletCount == 16) //big delay between waves
                            {
                                mStalkerWaveDelay = Get_TuningAsInt("STALKER_WAVE_DELAY");
                            }
                            mStalkerBulletCount++;
                        }
                    }
                   

                    
                    // When the phase completes, the beat count resets and the sprite returns to
                    // image 0 before winding down.
                    if (mTimerStalkerShootPhase.Update())
                    {
                        mStalkerBulletCount = 0;
                        Do_SetImage(0, 0);
                        Do_SetAnimationTimeLimit(0, 0, 6);
                        mStep = STEP_STALKER_WIND_DOWN;
                    }
                    break;

                //wind down
                case STEP_STALKER_WIND_DOWN:

                   

                    // After the wind-down, SwitchToLeaper overwrites the step just assigned with
                    // STEP_LEAPER_MOVING, so the enemy goes straight to walking toward the player.
                    if (mTimerStalkerWindDown.Update())
                    {
                        mStep = STEP_STALKER_MOVING;
                        SwitchToLeaper();
                    }
                     break;
              
                
                    
                 
            }

        }

        /// <summary>
        /// Both switch methods set the flag and the step together, keeping mIsLeaper consistent
        /// with the step range that Do_Action dispatches on.
        /// </summary>
        public void SwitchToLeaper()
        {
           
            mIsLeaper = true;
            mStep = STEP_LEAPER_MOVING;
        }
        public void  SwitchToStalker()
        {
           
            mIsLeaper = false;
            mStep = STEP_STALKER_WIND_UP;
        }


        ////////////////
        ///LEAPER
        
        public void Leaper()
        {
             Do_FacePlayer(false);
            switch (mStep)
            {

                //move to player for a bit, while shooting
                case STEP_LEAPER_MOVING:

                    int addx = STEP_LEAPER_HIT_WALL; //shoot forward
                    int addy = -11; //through the gun

                  
                    // A dash starts only when the player is closer than LEAPER_DISTANCE_TO_STOP
                    // and at least LEAPER_FRAMES_MINIMUM_TIME_MOVING frames have been spent
                    // moving. The break skips the counter increment, so the next moving phase
                    // counts from 0.
                    if (Get_DistanceToPlayer() < Get_TuningAsFloat("LEAPER_DISTANCE_TO_STOP") 
                        && mLeaperMinimumCounter >=   Get_TuningAsInt("LEAPER_FRAMES_MINIMUM_TIME_MOVING"))
                    {
                        mStep = STEP_LEAPER_WIND_UP;
                        Do_PlaySound("enemyLeaperGrowl");
                        mLeaperMinimumCounter = 0;
                        break;
                    }
                    else
                    {
                        Do_MoveToPlayer(Get_TuningAsFloat("LEAPER_MOVE_SPEED"));
                        if (Get_TuningAsInt("LEAPER_SHOOTS_WHILE_MOVING") == 1)
                        {

                            // Shots fire when the moving counter is a multiple of
                            // LEAPER_FRAMES_SHOOT_FREQUENCY, counter 0 included, so the first
                            // moving frame shoots; with a frequency of 20, shots fall on frames 0,
                            // 20, 40. The frequency must not be 0, since integer modulo by zero
                            // throws.
                            if (mLeaperMinimumCounter % Get_TuningAsInt("LEAPER_FRAMES_SHOOT_FREQUENCY") == 0)
                            {
                                // Both branches play the same sound and flash; only the bullet
                                // call differs.
                                if (Get_TuningAsInt("LEAPER_SHOT_IS_SHOTGUN") == 1)
                                {

                                    Do_PlaySound("genEnemyShotWeak");
                                    Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + 
                                        (Get_FacingDirection() * addx), Get_Y() + addy);
                                    Do_ShotgunShot(5, Get_TuningAsInt("LEAPER_SHOT_SPEED"), 
                                        (Get_FacingDirection() * addx), addy);
                                }
                                else
                                {
                                    Do_PlaySound("genEnemyShotWeak");
                                    Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() *
                                        addx), Get_Y() + addy);
                                    Do_ShootBullet(true, 0, Get_TuningAsInt("LEAPER_SHOT_SPEED"), 
                                        (Get_FacingDirection() * addx), addy);
                                }
                            }
                                
                        }
                        
                    }
                    mLeaperMinimumCounter++;
                    break;

                //wind up
                case STEP_LEAPER_WIND_UP:

                    Do_SetAnimationTimeLimit(0, 0, 3);

                    //wind up complete
                    if (mTimerLeaperWindUp.Update())
                    {
                        // Dash speed is LEAPER_DASH_SPEED_BASE plus a seeded random fraction of
                        // LEAPER_DASH_SPEED_BODY; base 6, body 4 and a draw of 0.5 give 8. The
                        // direction to the player is stored in mLeaperMove here, once, for the
                        // whole attack.
                        mLeaperAccel = Get_TuningAsFloat("LEAPER_DASH_SPEED_BASE") + Get_SeededRandom().NextFloat() 
                            * Get_TuningAsFloat("LEAPER_DASH_SPEED_BODY");
                        Get_VectorAngleToSomewhere(Get_PlayerX(), Get_PlayerY(), mLeaperMove);

                        mStep = STEP_LEAPER_ATTACK;
                    }
                    break;

                //attack
                case STEP_LEAPER_ATTACK:
                    // Each attack frame moves along the stored direction scaled by the current
                    // speed, then subtracts LEAPER_DECEL. With speed 8 and decel 1 the moves are
                    // 8, 7 down to 1, then 0, and the speed turns negative on the ninth frame.
                    Do_Move(mLeaperMove.x * mLeaperAccel, mLeaperMove.y * mLeaperAccel);
                    mLeaperAccel -= Get_TuningAsFloat("LEAPER_DECEL");
                    // Touching geometry on either axis, or failing the 0.95 on-screen check, ends
                    // the dash with a thud and camera shake.
                    if (Get_Kit().HasTouchedCollisionX() ||  Get_Kit().HasTouchedCollisionY() || !Is_OnScreen(0.95f))
                    {

                        Do_PlaySound("genThudBig");
                        Do_AddCameraShakeWhileOnScreen(10, 1 , 1 , 1 , 1 , 1f);
                        mStep = STEP_LEAPER_HIT_WALL;
                    }

             

                    // This test runs after the wall test, so when both trigger in the same frame
                    // the step ends as wind down rather than hit wall.
                    if (mLeaperAccel < 0)
                    {
                        mLeaperAccel = 0;
                        mStep = STEP_LEAPER_WIND_DOWN;
                    }
                    break;

                    //wind down
                case STEP_LEAPER_WIND_DOWN:
                    Do_SetAnimationTimeLimit(0, 0, 6);
                    if (mTimerLeaperWindDown.Update())
                    {
                        SwitchToStalker();
                    }
                    break;

                    //hit wall
                case STEP_LEAPER_HIT_WALL:
                    Do_SetAnimationTimeLimit(0, 0, 6);
                    // Speed is held at 0 for the whole wall wait; the next dash sets its own speed
                    // at wind-up.
                    mLeaperAccel = 0;
                    if (mTimerLeaperWallWait.Update())
                    {
                        SwitchToStalker();
                    }
                    break;
            }



        }
        



        /// <summary>
        /// Per-frame update. The early returns for the death loop and the credits sequence skip
        /// Do_UpdateKit, and the credits branch only poses the sprite. While idle,
        /// Do_DefaultIdleRoutine returns the next step, with STEP_STALKER_WIND_UP passed as the
        /// step to leave idle for, and mIsLeaper is still false at that point.
        /// </summary>
        public override void Do_Action()
        {
            base.Do_Action();
            Do_SendCreditsBroadcast(11);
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

           
            if (mStep == STEP_IDLE)
            {
                mStep = Do_DefaultIdleRoutine(mStep , STEP_STALKER_WIND_UP, Get_Kit());
            }
            else if(mIsLeaper)
            {
                Leaper();
            }
            else
            {
                Stalker();
            }


            
            Do_UpdateKit();
        }
    }
}
