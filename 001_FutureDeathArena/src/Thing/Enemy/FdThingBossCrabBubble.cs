/*
 * Bubble that moves diagonally at a fixed speed, reversing an axis whenever the kit reports a
 * collision on it and counting each reversal as a bounce. Placed bubbles take direction from
 * settings (both default -1) and speed from tuning, while summoned ones start with zero direction
 * and speed 1.
 */
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Enemy
{
	/*
	 * shoots across the screen, bouncing off walls
	 * 
	 * pops after more than ten bounces
	 * */
	class FdThingBossCrabBubble : FdThing
	{
		const string SETTING_INT_DIRECTION_X = "INT_DIRECTION_X";
		const string SETTING_INT_DIRECTION_Y = "INT_DIRECTION_Y";
		
		public float mDirectionX;
		public float mDirectionY;
		public float mSpeed;
		public bool mIsFirstFrame;
		public int mBounceCount;
		
		public FdThingBossCrabBubble() : base()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
			
			Do_InitSetting(SETTING_INT_DIRECTION_X, "-1");
			Do_InitSetting(SETTING_INT_DIRECTION_Y, "-1");
		}
		
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			
			mDirectionX = 0;
			mDirectionY = 0;
			mSpeed = 1;
			
			if (!Is_Summon()) {
				mDirectionX = Get_SettingToInt(SETTING_INT_DIRECTION_X);
				mDirectionY = Get_SettingToInt(SETTING_INT_DIRECTION_Y);
				mSpeed = Get_TuningAsFloat("SPEED");
			}
			
			mIsFirstFrame = true;
			Get_Body().mType = 70;
			Get_Body().mDamage = 1;
			mBounceCount = 0;
			
			Do_SetAsEnemy();
		}
		
		public override void Do_Action()
		{
			base.Do_Action();
			
			// This runs before the current frame's bounces are counted, so the bubble pops on the
			// frame after its eleventh bounce, and the rest of the method still runs that frame.
			if (mBounceCount > 10) {
				Do_AddParticles("BUBBLESIX", 6, Get_X(), Get_Y());
				Do_SetComplete();
			}
			
			if (Get_Kit().HasTouchedCollisionX()) {
				mBounceCount++;
				mDirectionX = -mDirectionX;
			}
			
			if (Get_Kit().HasTouchedCollisionY()) {
				mBounceCount++;
				mDirectionY = -mDirectionY;
			}
			
			// The first call only clears the flag, so movement begins on the second frame.
			if (!mIsFirstFrame) {
				Do_Move(mDirectionX * mSpeed, mDirectionY * mSpeed);
			} else {
				mIsFirstFrame = false;
			}
					
			Do_UpdateKit();
		}
	}
}
