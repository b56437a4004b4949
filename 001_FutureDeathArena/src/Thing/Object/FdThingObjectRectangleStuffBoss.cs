/*
 * Plays a longer boss version of the rectangle effect. It shows a 2000 by 2000 flash on frames 0
 * to 4, then a series of camera shakes. From frame 422 it runs the same expanding rectangle as the
 * plain effect, fades after a delay, and removes itself at frame 1000.
 */
using AlreNo.Collision;
using static FutureDeathArena.Thing.FdThing;
using AlreNo.Thing;
using AlreNo.LevelData;
using AlreNo.Globals;
using AlreNo.Collections;
using FutureDeathArena.Thing.Sys;
using AlreNo.ThingKit;
using System.Linq.Expressions;
using AlreNo.Utils;
using FutureDeathArena.Thing.Enemy;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectRectangleStuffBoss : FdThing
	{
		public int mCounter;
		public int mSizeX;
		public int mSizeY;
		public byte mCurrentAlpha;

		public OeColor mRectangleColor;

		public FdThingObjectRectangleStuffBoss() : base()
		{
			mRectangleColor = new OeColor(255, 255, 255, 255);
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			OeDrawTool.DrawRectangle(spriteBatch, mRectangleColor, 1f, (int)Get_X() , (int)Get_Y(), mSizeX, mSizeY, 0f, true);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			mCounter = 0;
			mSizeX = 0;
			mSizeY = 0;
			mCurrentAlpha = 255;
			mRectangleColor.a = 255;


			Do_SetIgnoringTransitions(true);
			Do_SetDrawForced(true);
			Get_Body().mIgnoreAllCollision = true;
		}

		public void AlphaHandler()
		{
			if (mCurrentAlpha - 1 >= 0)
			{
				mCurrentAlpha--;
			}
			else
			{
				mCurrentAlpha = 0;
			}

			mRectangleColor.a = mCurrentAlpha;
		}

		public override void Do_Action()
		{
			base.Do_Action();

			if (mCounter == 0)
			{
				mSizeY = 2000;
				mSizeX = 2000;
				Do_AddCameraShake(128, 0, 1, 0, 1);
			}

			if(mCounter == 5)
            {
				mSizeX = 0;
				mSizeY = 0;
			}

			// Shakes start at frames 128, 344 and 454, then follow every 44 frames (498, 542, 586)
			// with falling strength values.
			if(mCounter == 128)
            {
				Do_AddCameraShake(216, 1, 1, 1, 1);
			}

			if (mCounter == 344)
			{
				Do_AddCameraShake(200, 2, 2, 2, 2);
			}

			if (mCounter == 454)
			{
				Do_AddCameraShake(44, 3, 3, 3, 3);
			}

			if(mCounter == 498)
            {
				Do_AddCameraShake(44, 2, 2, 2, 2);
			}

			if (mCounter == 542)
			{
				Do_AddCameraShake(44, 1, 1, 1, 1);
			}

			if (mCounter == 586)
			{
				Do_AddCameraShake(44, 0, 1, 0, 1);
			}

			if(mCounter - 422 >= 0)
            {
				if(mCounter - 422 == 0)
                {
					mSizeX = 0;
					mSizeY = 2;
				}


				if (mCounter - 422 >= 0 && mCounter - 422 <= 30)
				{
					mSizeX = (mCounter - 422) * 80;
				}

				if (mCounter - 422 > 20 && mCounter - 422 <= 30)
				{
					mSizeY = (mCounter - 422 - 19) * 60;
				}

				if (mCounter - 422 > 30 && mCounter - 422 <= 30 + 30)
				{
					mSizeY = (mCounter - 422 - 19) * 40;
				}

				// Fading begins at frame 486, and alpha reaches 0 about 255 frames later (around
				// frame 741), before removal at 1000.
				if (mCounter - 422 > 63)
				{
					AlphaHandler();
				}
			}

			if (mCounter == 1000)
			{
				Do_SetComplete();
			}

			mCounter++;
		}


	}
}
