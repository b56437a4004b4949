/*
 * Setup picks a random speed, heading and sprite by value. While inactive, the gem drifts and
 * slows toward a floor of 0.1. It bounces off solid and conveyor tiles through CollisionHelper,
 * and it blinks and vanishes when its disappear timer runs out. Once the player comes within
 * MINIMUM_GRAB_LENGTH it is grabbed, and from counter 20 onward it activates. It then homes on the
 * player until contact adds its score, plays a sound matching its value and removes it. If the
 * player is dead or dying, the gem poofs.
 */
using AlreNo.Collision;
using static FutureDeathArena.Thing.FdThing;
using AlreNo.Thing;
using AlreNo.LevelData;
using AlreNo.Globals;
using AlreNo.Utils;
using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena.Thing.Object
{
	/// <summary>
	/// Points you get after killing an enemy. They fly around, then home in on the player
	/// and count once the player touches them.
	/// </summary>
	class FdThingObjectScore : FdThing
	{
		/// <summary>
		/// Frames to wait before the grab check; it counts down only while the gem is not grabbed.
		/// </summary>
		public int mDoNotMagnetizeDelay;
		public int mScore;
		public int mCounter;
		public float mVelocity;
		/// <summary>
		/// Extra turn rate added to the homing cap, growing by 0.005 each active frame while speed
		/// is below 5.
		/// </summary>
		public float mTargetIncrease;
		public double mCurrentAngle;
		public bool mIsGrabbed;
		public bool mIsActive;
		public OeVector2 mMovement;
		public OeVector2 mLastMovement;
		public OeVector2 mInitialMovement;
		public OeVector2 mRandomMovement;
		public OeFrameTimer mTimerChange;
		public OeFrameTimer mTimerDisappear;

		public FdThingObjectScore() : base()
		{
			mMovement = new OeVector2();
			mLastMovement = new OeVector2();
			mInitialMovement = new OeVector2();
			mRandomMovement = new OeVector2();
			mTimerChange = new OeFrameTimer();
			mTimerDisappear = new OeFrameTimer();
		}

		public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			// Only an active gem pays out; an inactive one treats any contact as a possible
			// bounce.
			if (mIsActive)
			{
				if (body2 == Get_Player().Get_Body())
				{
					Get_FdPlayer().mHasTouchedGem = true;
					FdGameStatus.Current().AddScore(mScore, true, false);

					if (mScore == STR_VALUE_SCORE_1)
						Do_PlaySound("scoreGetA");
					if (mScore == STR_VALUE_SCORE_5)
						Do_PlaySound("scoreGetB");
					if (mScore == STR_VALUE_SCORE_10)
						Do_PlaySound("scoreGetC");
					if (mScore == STR_VALUE_SCORE_20)
						Do_PlaySound("scoreGetD");
					if (mScore == STR_VALUE_SCORE_50)
						Do_PlaySound("scoreGetE");
					if (mScore == STR_VALUE_SCORE_100)
						Do_PlaySound("scoreGetF");

					Do_SetComplete();
				}
			}
			else
			{
				CollisionHelper(directionX, directionY, body2.mType, isVertical);
			}
		}

		public bool ColliderCollision(int x, int y, int width, int height, int myDirectionX, int myDirectionY, int collisionBit, bool isVertical)
		{
			CollisionHelper(myDirectionX, myDirectionY, collisionBit, isVertical);
			return true;
		}

		/// <summary>
		/// Reverses the velocity component on each axis the contact came from; any other collision
		/// bit leaves the motion unchanged.
		/// </summary>
		public void CollisionHelper(int myDirectionX, int myDirectionY, int collisionBit, bool isVertical)
		{
			// Check for when all that's left is the silly issue of bouncing
			if (collisionBit == COLLISION_BIT_SOLID || collisionBit == COLLISION_BIT_CONVEYOR)
			{
				if (myDirectionX != 0)
				{
					mMovement.x = -mMovement.x;
				}

				if (myDirectionY != 0)
				{
					mMovement.y = -mMovement.y;
				}
			}
		}

		/// <summary>
		/// Zeroes mScore, mVelocity and mMovement, so values from Setup survive only if Setup runs
		/// after this hook.
		/// </summary>
		public override void Do_JustStarted()
		{
			mDoNotMagnetizeDelay = 0;
			mScore = 0;
			mCounter = 0;
			mVelocity = 0f;
			mTargetIncrease = 0f;
			mCurrentAngle = Get_AngleToPlayer();
			mIsGrabbed = false;
			mIsActive = false;
			mMovement.Reset();
			mLastMovement.Reset();
			mInitialMovement.x = 0.1f + Get_SeededRandom().NextFloat() * 1;
			mInitialMovement.y = -3f + -(Get_SeededRandom().NextFloat() * 3);
			mRandomMovement.x = Get_SeededRandom().NextFloat();
			mRandomMovement.y = -(Get_SeededRandom().NextFloat() * 2);
			Do_ResetFrameTimer(mTimerChange, 8);
			Do_ResetFrameTimer(mTimerDisappear, 420);

			Get_Body().mIgnoreBullets = true;
			Get_Body().mCollideWithCollision = ColliderCollision;
			Get_Body().mCollideWithBody = CollidedWithBody;

			// Activate right away if we're on the ground
			int collisionBit = Get_CollisionBit(Get_X(), Get_Y(), OeConfigFile.ENGINE_TILE_SIZE, 0, 0);
			if (collisionBit == COLLISION_BIT_SOLID || collisionBit == COLLISION_BIT_CONVEYOR)
			{
				// Calling Grab and Activate together skips the 20-frame wait, and the homing
				// heading is taken from a still-zero mLastMovement.
				Grab();
				Activate();
			}
		}

		public void Setup(OeRandom seededRandom, int score)
		{
			// Speed is STARTING_VELOCITY scaled by a random factor plus 1; the heading is a random
			// whole-circle angle written into mMovement.
			mVelocity = Get_TuningAsFloat("STARTING_VELOCITY") * seededRandom.NextFloat() + 1f;
			float r = seededRandom.NextFloat() * 360f;
			Get_VectorFromDegreeAngle(r, mMovement);

			mScore = score;
			// A score outside the six known values keeps the current image.
			switch (score)
			{
				case STR_VALUE_SCORE_1:
					Do_SetImage(0, 0);
					break;
				case STR_VALUE_SCORE_5:
					Do_SetImage(0, 1);
					break;
				case STR_VALUE_SCORE_10:
					Do_SetImage(0, 2);
					break;
				case STR_VALUE_SCORE_20:
					Do_SetImage(0, 3);
					break;
				case STR_VALUE_SCORE_50:
					Do_SetImage(0, 4);
					break;
				case STR_VALUE_SCORE_100:
					Do_SetImage(0, 5);
					break;
			}
		}

		public override void Do_JustReset()
		{
			Get_Body().ForceMoveY(-1f);
		}

		public void Grab()
		{
			Do_SetIgnoringTransitions(true);
			mIsGrabbed = true;
		}

		public void Activate()
		{
			Get_Body().mIgnoreEverythingExceptPlayer = true;
			Do_SetDrawDisabled(false);
			mIsActive = true;
			mCurrentAngle = Get_VectorToAngle(mLastMovement.x, mLastMovement.y);
			// Starting from the last drift heading at half speed means homing begins as a slow
			// turn.
			mVelocity /= 2f;
		}

		public override void Do_Action()
		{
			FdThingPlayer player = Get_FdPlayer();
			if (player.mIsDead || player.mIsDying)
			{
				Do_AddParticle("GENMEDEXPLOSIONSMOKE");
				Do_SetComplete();
				return;
			}

			if (!mIsActive)
			{
				if (!mIsGrabbed)
				{
					if (mDoNotMagnetizeDelay <= 0)
					{
						if (Get_DistanceToPlayer() <= Get_TuningAsFloat("MINIMUM_GRAB_LENGTH"))
						{
							Grab();
						}
					}
					else
					{
						mDoNotMagnetizeDelay--;
					}
				}

				// mCounter counts from start, so a gem grabbed after frame 20 activates on the
				// same frame.
				if (mCounter >= 20 && mIsGrabbed)
				{
					Activate();
				}

				mCounter++;
			}

			if (mIsActive)
			{
				double otherAngle = Get_AngleToPlayer();

				// Below speed 5, the turn toward the player is capped, and both the cap and the
				// speed grow each frame; from speed 1.5 it takes 35 frames to reach 5, when the
				// cap is 0.275. After that the gem locks onto the player and speeds up by 0.2 per
				// frame.
				if (mVelocity < 5)
				{
					mCurrentAngle = Get_LimitedAngle(otherAngle, mCurrentAngle, 0.1f + mTargetIncrease);
					mTargetIncrease += 0.005f;
					mVelocity += 0.1f;
				}
				else
				{
					mCurrentAngle = otherAngle;
					mVelocity += 0.2f;
				}

				Do_MoveAtRadianAngle(mCurrentAngle, mVelocity);


				// Returning here means an active gem never reaches the disappear timer.
				return;
			}

			if (mVelocity > 0)
			{
				Do_Move(mMovement.x, mMovement.y, mVelocity);

				// Speed falls by DECEL but never below 0.1, so the gem keeps creeping.
				if (mVelocity - Get_TuningAsFloat("DECEL") > 0.1f)
				{
					mVelocity -= Get_TuningAsFloat("DECEL");
				}
				else
				{
					mVelocity = 0.1f;
				}

				// Keeps the last drift heading for Activate.
				mLastMovement.CopyFrom(mMovement);
			}

			// Near the end of its 420-frame life, the gem is hidden on 5 of every 10 level frames.
			if (mTimerDisappear.GetPercentage() > 0.8f)
			{
				Do_SetDrawDisabled(Get_LevelFrameCount() % 10 >= 5);
			}

			if (mTimerDisappear.Update())
			{
				Do_SetComplete();
			}
		}
	}
}
