/*
 * Bomb that glides along mDirection at a speed that drops by a tuned amount each frame, bouncing
 * off walls, and once the speed goes negative runs a fuse timer that ends in an explosion. Hits
 * add a separate horizontal push that decays by a factor each frame and keeps applying during the
 * fuse. Do_JustStarted zeroes speed and direction, so without a later write to mDirection and
 * mCurrentVelocity the bomb does not travel and its fuse starts almost at once.
 */
using AlreNo.Thing;
using AlreNo.Utils;
using Microsoft.Xna.Framework.Graphics;

namespace FutureDeathArena.Thing.Enemy
{
	/*
	 * Thing moves at a 45 degree angle
	 * decreasing speed over time
	 * 
	 * when velocity gets down to zero, it soft EXPLODES
	 * */
	class FdThingBossChampionSmallBomb : FdThing
	{		
		public float mPushVelocityX;
		public float mCurrentVelocity;
		public bool mIsFirstFrame;
		public bool mIsExploding;
		public OeVector2 mDirection;
		public OeFrameTimer mTimerExplode;
		
		public FdThingBossChampionSmallBomb() : base()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
							
			mDirection = new OeVector2();
			mTimerExplode = new OeFrameTimer();
		}
		
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			
			mPushVelocityX = 0;
			mCurrentVelocity = 0;
			mIsFirstFrame = true;
			mIsExploding = false;
			mDirection.Reset();
			
			Do_ResetFrameTimer(mTimerExplode, Get_TuningAsInt("FRAMES_TIME_EXPLODE"));
			
			Get_Body().mType = 70;
			Get_Body().mDamage = 1;
			Get_Kit().mIsInvincible = true;
		}
		
		public override void Do_Action()
		{
			base.Do_Action();
			
			if (Get_Kit().mWasHit) {
				// Each hit adds PUSH_SPEED in the hit's direction, so repeated hits stack.
				mPushVelocityX += Get_Kit().mDirectionHit * Get_TuningAsFloat("PUSH_SPEED");
			}
			
			if (Get_Kit().HasTouchedCollisionX()) {
				// A side wall reverses both the push and the glide direction.
				mPushVelocityX = -mPushVelocityX;
				mDirection.x = -mDirection.x;
				Do_PlaySound("genThud");
			}
			
			Do_Move(mPushVelocityX, 0);
			// Push decays geometrically: with PUSH_DECEL 0.9, a push of 10 becomes 9, then 8.1.
			mPushVelocityX *= Get_TuningAsFloat("PUSH_DECEL");
			
			if (Get_Kit().HasTouchedCollisionY()) {
				mDirection.y = -mDirection.y;
				Do_PlaySound("genThud");
			}
			
			if (!mIsExploding) {

				// Example with speed 3 and DECEL 1: the bomb moves 3, 2, 1 and 0, and the speed
				// turns negative (-1) only after the fourth move, which starts the fuse.
				if (!mIsFirstFrame) {
					Do_Move(mDirection.x * mCurrentVelocity, mDirection.y * mCurrentVelocity);
					mCurrentVelocity -= Get_TuningAsFloat("DECEL");
					
					if (mCurrentVelocity < 0) {
						mIsExploding = true;
					}
					
				} else {
					mIsFirstFrame = false;
				}
				
			} else {
				// From fuse frame 30 onward the bomb shakes and shows its second image as a
				// warning before it bursts.
				if (mTimerExplode.mCurrentFrame >= 30)
				{
					Do_RandomShake(0, 1);
					Do_SetImage(0, 1);
				}
				if (mTimerExplode.Update()) {
					if (Get_TuningAsInt("SHOOTS_BULLETS_ON_EXPLODE") == 1) {
						Do_Shoot360(Get_TuningAsInt("NUMBER_OF_BULLETS"), Get_TuningAsFloat("BULLET_SPEED"), 0);
					}
					Do_ClearShake(0);
					Do_ExploderExplode();
					Do_SetComplete();
				}
			}
			
			Do_UpdateKit();
		}
	}
}
