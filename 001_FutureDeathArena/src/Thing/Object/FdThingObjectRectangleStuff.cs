/*
 * Plays a timed effect of an expanding, fading rectangle with camera shakes, driven by a counter
 * that advances once per frame. It ignores transitions and collision, is always drawn, and removes
 * itself when the counter reaches 300.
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
	class FdThingObjectRectangleStuff : FdThing
	{
		public int mCounter;
		public int mSizeX;
		public int mSizeY;
		public byte mCurrentAlpha;

		public OeColor mRectangleColor;

		public FdThingObjectRectangleStuff() : base()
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
			// mCurrentAlpha is promoted to int here, so at 0 the test fails and alpha stays at 0
			// instead of wrapping; starting from 255 it reaches 0 after 255 frames.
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
				mSizeY = 2;
				Do_AddCameraShake(60, 2, 2, 2, 2);
			}


			if (mCounter >= 0 && mCounter <= 30)
			{
				// Width grows by 80 per frame, reaching 2400 at frame 30.
				mSizeX = mCounter * 80;
			}

			if (mCounter > 20 && mCounter <= 30)
			{
				// Height grows from frame 21 (120) to frame 30 (660). From frame 31 the slower
				// formula gives 480, rising to 1640 at frame 60.
				mSizeY = (mCounter - 19) * 60;
			}

			if (mCounter > 30 && mCounter <= 30 + 30)
			{
				mSizeY = (mCounter - 19) * 40;
			}

			if (mCounter == 60)
			{
				Do_AddCameraShake(60, 1, 1, 1, 1);
			}

			AlphaHandler();

			if (mCounter == 120)
			{
				Do_AddCameraShake(60, 0, 1, 0, 1);
			}

			if (mCounter == 300)
			{
				Do_SetComplete();
			}


			mCounter++;
		}


	}
}
