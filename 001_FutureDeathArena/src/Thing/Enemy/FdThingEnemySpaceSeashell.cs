/*
 * Runs a bouncing enemy that travels diagonally at a constant tuned speed and reverses one axis
 * whenever it touches geometry on that axis. Each reversal goes through Bounce, which may fire a
 * ring of bullets and then plays a thud and shakes the camera. The body is set to type 70 with
 * damage 1, and a rare random roll or god mode picks its alternate image.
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
    class FdThingEnemySpaceSeashell : FdThing
    {
        private const string SETTING_INT_DIRECTION_X = "INT_DIRECTION_X";
        private const string SETTING_INT_DIRECTION_Y = "INT_DIRECTION_Y";

        /// <summary>
        /// Axis directions are stored as floats but loaded from integer settings; default and
        /// summoned values are -1 on both axes, so it starts moving up and to the left.
        /// </summary>
        public float mDirectionX;
        public float mDirectionY;
        public float mSpeed;
        public bool mIsFirstFrame;

        public FdThingEnemySpaceSeashell()
            : base()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            Do_InitSetting(SETTING_INT_DIRECTION_X, "-1");
            Do_InitSetting(SETTING_INT_DIRECTION_Y, "-1");

        }


        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
                       
            if (Is_Summon())
            {
                mDirectionX = -1;
                mDirectionY = -1;

            }
            else
            {
                mDirectionX = Get_SettingToInt(SETTING_INT_DIRECTION_X);
                mDirectionY = Get_SettingToInt(SETTING_INT_DIRECTION_Y);
               
            }

            // Speed is read once at start; bounces change only the signs, never the magnitude.
            mSpeed = Get_TuningAsFloat("SPEED");
            mIsFirstFrame = true;

            Get_Body().mType = 70;
            Get_Body().mDamage = 1;

            //pre kit settings
             Do_SetAsEnemy();

           // The alternate image is chosen only when NextInt(10000) returns one specific value or
           // the debug god mode flag is set; otherwise image 0 is used.
           if (  ( OeGlobals.SHARED_RANDOM.NextInt(10000) == 7777) || OeGlobals.DEBUG_IS_GOD_MODE)
             {
                Do_SetImage(0, 1);


            }
             else
            {
                Do_SetImage(0, 0);
            }
        }

        /// <summary>
        /// Called once per axis reversal, so a corner hit that flips both axes in one frame fires
        /// two rings and plays the thud twice.
        /// </summary>
        public void Bounce()
        {
          

            // The ring fires only when SHOOTS_BULLETS is 1; the sound and shake happen either way.
            if(Get_TuningAsInt("SHOOTS_BULLETS") == 1)
            {
           
                Do_Shoot360(
                    Get_TuningAsInt("NUMBER_OF_BULLETS"), 
                    Get_TuningAsFloat("BULLET_SPEED"));
                    
            }

            Do_PlaySound("genThud");
            Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
        
        }
        public override void Do_Action()
        {
            base.Do_Action();

            Do_SendCreditsBroadcast(8);
            if(Is_CreditsSequence() )
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }


            if (Is_LevelFrameCountModulo(4, 0))
            {
                Do_AddParticle("SPACEJELLYBLOODDRIP");
            }
           

            // Flips happen before the move, so this frame's move already uses the new direction.
            if (Get_Kit().HasTouchedCollisionX() )
            {
                mDirectionX = -mDirectionX;
                Bounce();
              

            }
            if (Get_Kit().HasTouchedCollisionY() )
            {
                mDirectionY = -mDirectionY;
                Bounce();
              
            }

            if (mIsFirstFrame == false)
            {
                Do_Move(mDirectionX * mSpeed, mDirectionY * mSpeed);
            }
            else
            {
                mIsFirstFrame = false; //first frame sometimes glitches out, no idea why
            }
            Do_UpdateKit();



          


        }
    }
}
