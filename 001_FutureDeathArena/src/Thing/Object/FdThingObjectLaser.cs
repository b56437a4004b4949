/*
 * A damaging beam body configured from level settings for direction and speed, or by SetupWave for
 * its graphic. It completes on touching any body that pushes, or on touching baked collision. For
 * its first 30 frames baked collision is ignored, so touching tiles in that window does not remove
 * it.
 */
using System;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectLaser : FdThing
	{
		private const string SETTINGS_INT_DIRECTION_X = "INT_DIRECTION_X";
		private const string SETTINGS_INT_DIRECTION_Y = "INT_DIRECTION_Y";
		private const string SETTINGS_FLT_SPEED = "FLT_SPEED";

		public float mDirectionX;
		public float mDirectionY;
		public float mSpeed;
		public float mAccel;
		public float mMaxSpeed;

		public bool mIsFirstFrame;
		public bool mIsMoving;

		private OeFrameTimer mTimerWaveTurnOnCollide;

		public FdThingObjectLaser()
			: base()
		{
			mTimerWaveTurnOnCollide = new OeFrameTimer();
			Do_InitSetting(SETTINGS_INT_DIRECTION_X, "0");
			Do_InitSetting(SETTINGS_INT_DIRECTION_Y, "0");
			Do_InitSetting(SETTINGS_FLT_SPEED, "0");
		}

		public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			if (body2.mPushes == true)
			{
				Do_SetComplete();
			}
		}

		public bool CollidedWithCollision(int x, int y, int width, int height, int directionX, int directionY, int collisionBit, bool isVertical)
		{
			Do_SetComplete();
			return true;
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			mDirectionX = 0;
			mDirectionY = 0;
			mSpeed = 0;
			mAccel = 0;
			mMaxSpeed = 0;
			mIsFirstFrame = true;
			mIsMoving = false;
			Do_ResetFrameTimer(mTimerWaveTurnOnCollide, 30);
			if (Is_SettingsPresent() == true)
			{
				mDirectionX = Get_SettingToInt(SETTINGS_INT_DIRECTION_X);
				mDirectionY = Get_SettingToInt(SETTINGS_INT_DIRECTION_Y);
				SetupOrientation(false);
				mSpeed = Get_SettingToFloat(SETTINGS_FLT_SPEED);
			}
			Get_Body().mIgnoreBullets = true;
			Get_Body().mIgnoreBakedCollision = true;
			Get_Body().mIgnore.Add(70);
			Get_Body().mType = 70;
			Get_Body().mDamage = 1;
			Get_Body().mCollideWithBody = CollidedWithBody;
			Get_Body().mCollideWithCollision = CollidedWithCollision;
			Do_SetIgnoringTransitionsJustDraw(true);
		}

		/// <summary>
		/// Graphic 3 picks image 4, 0 picks image 2, and every other value picks image 3, mirrored
		/// when the value is 1. A horizontal direction also rotates the image by 90.
		/// </summary>
		public void SetupWave(int graphic)
		{
			Get_Body().mIgnoreBakedCollision = true;
			if (mDirectionX != 0)
			{
				Rotation = 90f;
			}
			switch (graphic)
			{
				case 3:
					Do_SetImageForced(0, 4);
					break;
				default:
					if (graphic == 0)
					{
						Do_SetImageForced(0, 2);
					}
					else
					{
						Do_SetImageForced(0, 3);
						if (graphic == 1)
						{
							Do_FlipX();
						}
					}
					break;
			}
		}

		/// <summary>
		/// A horizontal direction uses image 0, and a vertical one uses image 1 with the body
		/// flipped. Passing flip true swaps the choice, so direction (0, 1) with flip true gives
		/// image 0.
		/// </summary>
		public void SetupOrientation(bool flip)
		{
			if ((mDirectionX != 0 && flip == false) || (mDirectionX == 0 && flip == true))
			{
				Do_SetImageForced(0, 0);
			}
			else
			{
				Do_SetImageForced(0, 1);
				Get_Body().FlipBody();
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();
			if (mTimerWaveTurnOnCollide.Update() == true)
			{
				Get_Body().mIgnoreBakedCollision = false;
			}
			if (mIsMoving == true)
			{
				Do_Move(mDirectionX * mSpeed, mDirectionY * mSpeed);
				// After each move, speed steps up by mAccel and is capped at mMaxSpeed. For
				// example, speed 2 with accel 0.5 and max 3 moves by 2, then 2.5, then 3 from then
				// on. The laser completes once Is_OnScreen(1.1f) is false.
				mSpeed = OeMath.Min(mSpeed + mAccel, mMaxSpeed);
				if (Is_OnScreen(1.1f) == false)
				{
					Do_SetComplete();
				}
			}
		}
	}
}
