/*
 * A diagonal bouncer that moves along fixed axis signs and flips an axis whenever it hits
 * something on that axis. Each flip plays a thud and shakes the camera. Placed instances read
 * their signs and speed from settings and tuning. Summoned ones always start at (-1,-1) with speed
 * 1. The sprite frame follows the current pair of signs.
 */
using AlreNo.LevelData;
using AlreNo.Utils;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySeashell : FdThing
	{
		private const string SETTING_INT_DIRECTION_X = "INT_DIRECTION_X";
		private const string SETTING_INT_DIRECTION_Y = "INT_DIRECTION_Y";
		public float mDirectionX;
		public float mDirectionY;
		public float mSpeed;
		public bool mIsFirstFrame;

        public FdThingEnemySeashell()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
			// Both axes default to -1, so an unedited placement starts the same way as a summon.
			Do_InitSetting(SETTING_INT_DIRECTION_X, "-1");
			Do_InitSetting(SETTING_INT_DIRECTION_Y, "-1");
		}

		#region statemachine
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			if (!Is_Summon())
			{
				mDirectionX = Get_SettingToInt(SETTING_INT_DIRECTION_X);
				mDirectionY = Get_SettingToInt(SETTING_INT_DIRECTION_Y);
				mSpeed = Get_TuningAsFloat("SPEED");
			}
			else
			{
				mDirectionX = -1;
				mDirectionY = -1;
				mSpeed = 1f;
			}
			mIsFirstFrame = true;
			UpdateImage();
			Get_Body().mType = 70;
			Get_Body().mDamage = 1;
			Do_SetAsEnemy();
		}

		public void UpdateImage()
		{
			// Only the four ±1 pairs select a frame. Other setting values, such as 0, leave the
			// previous image.
			if (mDirectionX == -1 && mDirectionY == -1)
			{
				Do_SetImage(0, 0);
			}
			if (mDirectionX == 1 && mDirectionY == -1)
			{
				Do_SetImage(0, 1);
			}
			if (mDirectionX == 1 && mDirectionY == 1)
			{
				Do_SetImage(0, 2);
			}
			if (mDirectionX == -1 && mDirectionY == 1)
			{
				Do_SetImage(0, 3);
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();
            if (Is_CreditsSequence())
            {
                return;
            }
			// A bubble particle every 25 level frames.
			if (Is_LevelFrameCountModulo(25, 0))
			{
				Do_AddParticle("BUBBLESIXENEMY");
			}

			if (Get_Kit().HasTouchedCollisionX())
			{
				mDirectionX = -mDirectionX;
				Do_PlaySound("genThud");
				Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
			}
			if (Get_Kit().HasTouchedCollisionY())
			{
				mDirectionY = -mDirectionY;
				Do_PlaySound("genThud");
				Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
			}

			UpdateImage();

			// The first frame sets up without moving. Movement starts on the second frame.
			if (!mIsFirstFrame)
			{
				Do_Move(mDirectionX * mSpeed, mDirectionY * mSpeed);
			}
			else
			{
				mIsFirstFrame = false;
			}

			Do_UpdateKit();
		}

        #endregion
    }
}
