/*
 * Boss projectile that runs a three-step machine each frame: it moves vertically until the kit
 * reports a vertical collision, waits out a tuned frame timer, then travels horizontally firing
 * bullets on a second timer until a horizontal collision makes it explode. Do_JustStarted resets
 * the step, directions, speed and both timers, and Setup can replace the randomized speed.
 * Do_UpdateKit is called last, after every move for the frame.
 */
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
	/*
	 * STARTs moving vertically until it hits a wall
	 * waits around -  the flip depends on direction
	 * moves horizontally, shooting bullets now and then
	 * 
	 * when it hits an obstacle, it EXPLODES
	 * */
	 
	class FdThingBossChampionSidewinder : FdThing
	{
		public const int STEP_GO = 0;
		public const int STEP_WAIT = 1;
		public const int STEP_ATTACK = 2;
		public int mStep;
		public int mDirectionY;
		public int mDirectionX;
		public float mSpeed;
		public OeFrameTimer mTimerWait;
        public OeFrameTimer mTimerBullet;
		
		public FdThingBossChampionSidewinder() : base()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
			
			mTimerWait = new OeFrameTimer();
            mTimerBullet = new OeFrameTimer();
		}
		
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			
			mStep = 0;
			// Horizontal travel heads toward the other side: starting on the right half gives -1
			// (leftward), otherwise +1.
			mDirectionX = Is_OnRightSideOfScreen() ? -1 : 1;
			mDirectionY = 0;
			// Default speed is 1 plus the seeded NextInt(4) result; a Setup call made after this
			// replaces it.
			mSpeed = 1 + Get_SeededRandom().NextInt(4);

			Do_ResetFrameTimer(mTimerWait, Get_TuningAsInt("FRAMES_WAIT") );
            Do_ResetFrameTimer(mTimerBullet, Get_TuningAsInt("FRAMES_BULLET"));

			// Type 70 is the body type FdThingBossHeartSwitch adds to its ignore list.
			Get_Body().mType = 70;
			Get_Body().mDamage = 1;
			Get_Body().mIgnoreBullets = true;

            Do_SetAsUsingBulletCollisionEngine();
		}
		/// <summary>
		/// Do_JustStarted overwrites mSpeed, so this only takes effect when called after it.
		/// </summary>
		public void Setup(int speed)
		{
			mSpeed = speed;
		}
		
		public override void Do_Action()
		{
			base.Do_Action();

			switch (mStep) {
				case STEP_GO:
					
					// Reaching a vertical obstacle ends the GO step with a thud and a camera shake
					// that applies only while on screen.
					if (Get_Kit().HasTouchedCollisionY()) {
						mStep = STEP_WAIT;
						Do_PlaySound("genThud");
                        Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
						
					} else {
                        Do_Move(0, mDirectionY * Get_TuningAsFloat("MOVE_SPEED_Y"));
					}
					break;
				
				case STEP_WAIT:
					
					if (mTimerWait.Update()) {
						Do_PlaySound("bossChampSidewinderFire");
						mStep = STEP_ATTACK;
					}
					break;
				
				case STEP_ATTACK:
													
					HandleFlip();
					
					if (Get_Kit().HasTouchedCollisionX()) {
						Do_Explode();
					
					} else {
                        if (mTimerBullet.Update())
                        {
                            // Bullets fly straight vertically toward the middle: upward (-1) from
                            // the bottom half, downward (+1) otherwise.
                            int shootDirectionY = Is_OnBottomSideOfScreen() ? -1 : 1;
                            Do_ShootBullet(0, shootDirectionY, Get_TuningAsInt("BULLET_SPEED"));
                        }
                        Do_Move(mDirectionX, 0, mSpeed);
					}
					break;
					
			}
			
			Do_UpdateKit();
		}
		
		/// <summary>
		/// Flip depends on both directions: leftward flips only when mDirectionY is +1, and
		/// rightward flips only when it is not. An X direction other than -1 or 1 leaves the flip
		/// unchanged.
		/// </summary>
		public void HandleFlip()
		{
			if (mDirectionX == -1)
			{
				if (mDirectionY == 1)
				{
					Do_SetFlipX(true);
					
				} else {
					Do_SetFlipX(false);
				}
			}
			
			if (mDirectionX == 1)
			{
				if (mDirectionY == 1)
				{
					Do_SetFlipX(false);
					
				} else {
					Do_SetFlipX(true);
				}
			}
		}
	}
}
