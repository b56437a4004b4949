/*
 * Moves an enemy along a straight horizontal or vertical line while weaving around it in a circle,
 * reversing on walls and firing two bullets across its path on a timer. Level settings choose the
 * axis and starting direction, while summoned instances go vertical with direction 0. Do_Action
 * handles the credits pose, checks for a bounce, moves and shoots in its single step, then calls
 * Do_UpdateKit.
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
    class FdThingEnemySpaceRedCell : FdThing
    {
        private const string SETTING_BLN_IS_VERTICAL = "BLN_IS_VERTICAL";
        private const string SETTING_INT_DIRECTION = "INT_DIRECTION";

        public const int STEP_GOING = 0;


        public int mDirection;
        public int mStep;
        public float mDegree;
        public bool mIsVertical;

        public OeFrameTimer mTimerShoot;
   
        public FdThingEnemySpaceRedCell()
            : base()
        {
            mTimerShoot = new OeFrameTimer();

            Do_InitKit();
            //permament kit settings
            Get_Kit().mPermIsIgnoringGravity = true;
            // Defaults used when a level gives no value: horizontal, moving in the positive
            // direction.
            Do_InitSetting(SETTING_BLN_IS_VERTICAL, "F");
            Do_InitSetting(SETTING_INT_DIRECTION, "1");

        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);
            if (mStep == STEP_GOING)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false);
            }
        }
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = STEP_GOING;
            mDegree = 180;

            if (Is_Summon())
            {
                // With a direction of 0, a summoned cell makes no straight-line progress and stays
                // at 0 through bounces, so it only weaves on the circle. Its bullets then fly
                // purely left and right.
                mDirection = 0;
                mIsVertical = true;
            }
            else
            {
                mDirection = Get_SettingToInt(SETTING_INT_DIRECTION);
                mIsVertical = Get_SettingToBoolean(SETTING_BLN_IS_VERTICAL);
               
            }



            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT"));


            // The shoot timer is preset through SetToTwoFourths after being sized to FRAMES_SHOOT.
            mTimerShoot.SetToTwoFourths();
            Get_Body().mIgnoreBakedCollision = false;

            //pre kit settings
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

            //check for bounce direction
            if (mIsVertical)
            {
               if (Get_Kit().HasTouchedCollisionY())
                {
                    mDirection = -mDirection;
                }
            }
            else //horizontal
            {
                if (Get_Kit().HasTouchedCollisionX())
                {
                    mDirection = -mDirection;
                }
            }


            switch (mStep)
            {
                case STEP_GOING:

                    float speed = Get_TuningAsFloat("SPEED");
                    
                    

                      if (mIsVertical == false)
                    {
                        Do_Move(mDirection * speed, 0);
                        // Do_MoveCircle adds the weave on top of the straight move, with its two
                        // axis flags swapped between the horizontal and vertical cases. mDegree
                        // starts at 180 and grows by DEGREE_ADD each frame.
                        Do_MoveCircle(this, mDegree,  0, Get_TuningAsFloat("RADIUS"), false, true);
                    }
                    else
                     {
                         Do_Move(0, mDirection * speed);
                         Do_MoveCircle(this, mDegree,  0, Get_TuningAsFloat("RADIUS"), true, false);
                     }
                    
                  

                    mDegree  += Get_TuningAsFloat("DEGREE_ADD");

                    
                    if (mTimerShoot.Update())
                    {
                        
                        float s = Get_TuningAsFloat("BULLET_SPEED");

                        //bullets top/bottom
                        if (mIsVertical == false)
                        {

                            
                            Do_ShootBullet(mDirection * speed ,
                                 -1 * s,1);


                            Do_ShootBullet(mDirection * speed ,
                                 1 * s, 1);

                        }
                        //bullets left/right
                        else
                        {
                            Do_ShootBullet( -1 * s, 
                                mDirection * speed, 1);


                            Do_ShootBullet(1 * s, 
                                mDirection * speed, 1);

                        }


                    }
                    break;

           
            }
            Do_UpdateKit();
        }

       
    }
}
