/*
 * Drives a gravity-free enemy that idles until triggered, then walks straight at the player at a
 * speed rolled once per spawn. It fires a four-bullet volley each time its shot timer completes.
 * On the first attack frame it plays the aggro sound and animation, guarded by mIsAggro, and on
 * later frames it swaps to the ready image once that animation has finished. Each volley fires one
 * bullet in each vertical direction and two forward, each from its own muzzle offset with a
 * matching flash.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemyWalkerHeavy: FdThing
	{
		public const int STEP_IDLE 				= 0;
		public const int STEP_DIRECT_ATTACK		= 1;
		
		public int mStep;
		
		public float mSpeed;
		public float mBulletSpeed;
		
		public bool mIsAggro;
		
		public OeFrameTimer mTimer;
	
		public FdThingEnemyWalkerHeavy()
		{	
			Do_InitKit();
				
			Get_Kit().mPermIsIgnoringGravity	= true;
			
			mTimer = new OeFrameTimer();
		}
		
		// draw ---------------------------------------------------------------------------
		
		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{			
			base.Do_Draw(spriteBatch, delta);
		
			if(mStep == STEP_IDLE)	{				
				Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			
			mStep = STEP_IDLE;
			
			// Rolled once in Do_JustStarted, so each instance keeps its own speed for its whole
			// life.
			mSpeed			= GetSpeed();
			mBulletSpeed	= Get_TuningAsFloat("BULLET_SPEED");
			
			mIsAggro		= false;
			
			Do_ResetFrameTimer(mTimer, Get_TuningAsInt("FRAMES_BETWEEN_SHOTS"));
			
			Do_SetAsEnemy();
		}
		
		public float GetSpeed()
		{
			// Base plus a random fraction of the body value: with base 1, body 0.5 and a roll of
			// 0.4, the speed is 1.2.
			return Get_TuningAsFloat("SPEED_BASE") + (Get_SeededRandom().NextFloat() * Get_TuningAsFloat("SPEED_BODY"));
		}
		
		public override void Do_Action()
		{
			base.Do_Action();
			
			if(Is_CreditsSequence()) {
				Do_SetFlipX(true);
				Do_SetImage(0, 2);
				return;
			}
		
			int IMAGE_IDLE	= 0;
			int IMAGE_AGGRO	= 1;
			int IMAGE_READY	= 2;
			
			if(mStep == STEP_IDLE) {  // -----------------------------------
			
				Do_SetImage(0, IMAGE_IDLE);
				
				float IDLE_WIGGLE_VALUE = 0.1f;
				
				Do_IdleCircle(IDLE_WIGGLE_VALUE, false, true, 2); 				// some wiggle room
				
				mStep = Do_DefaultIdleRoutine(mStep, STEP_DIRECT_ATTACK, Get_Kit());
			}
			
			// ---------------------------------------------------------------
			
			if(mStep == STEP_DIRECT_ATTACK)   { // -----------------------------------			
				// Runs once per life, because mIsAggro is reset only in Do_JustStarted.
				if(mIsAggro == false) {
					Do_PlaySound("enemyWalkerHeavyAggro");
					
					Do_SetImage(0, IMAGE_AGGRO);
				
					mIsAggro = true;
				}
				else {
					if(Is_AnimationComplete(0, IMAGE_AGGRO) == true) {
						Do_SetImage(0, IMAGE_READY);
					}
				}
				
				Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
				
				Do_MoveToPlayer(mSpeed);
				
				if(mTimer.Update() == true) {
				
					// A and B sit 12 pixels below and above the centre for the vertical shots,
					// while C and D are forward muzzles. Every x offset is multiplied by the
					// facing so the muzzles mirror when the sprite flips.
					int offsetXA			= 0;
					int offsetYA 			= 12;
					
					int offsetXB			= 0;
					int offsetYB 			= -12;
					
					int offsetXC			= 2;
					int offsetYC 			= 2;
					
					int offsetXD			= 14;
					int offsetYD 			= 2;
				
					Do_PlaySound("genEnemyShotWeak");
					Do_AddParticle(
						"GENENEMYMGUNFLASH",
						Get_X() + (Get_FacingDirection() * offsetXA),	Get_Y() + offsetYA);
						
					Do_AddParticle(
						"GENENEMYMGUNFLASH",
						Get_X() + (Get_FacingDirection() * offsetXB),	Get_Y() + offsetYB);
						
					Do_AddParticle(
						"GENENEMYMGUNFLASH",
						Get_X() + (Get_FacingDirection() * offsetXC),	Get_Y() + offsetYC);
						
					Do_AddParticle(
						"GENENEMYMGUNFLASH",
						Get_X() + (Get_FacingDirection() * offsetXD),	Get_Y() + offsetYD);

					Do_PlaySound("genEnemyShotWeak");
					Do_ShootBullet(0, 1, mBulletSpeed, Get_FacingDirection() * offsetXA, offsetYA);
					Do_ShootBullet(0, -1, mBulletSpeed, Get_FacingDirection() * offsetXB, offsetYB);
					// Both forward bullets use the facing as their x direction, so they travel the
					// way the sprite was turned earlier this frame.
					Do_ShootBullet(Get_FacingDirection(), 0, mBulletSpeed, Get_FacingDirection() * offsetXC, offsetYC);
					Do_ShootBullet(Get_FacingDirection(), 0, mBulletSpeed, Get_FacingDirection() * offsetXD, offsetYD);
				}
			}
			
			Do_UpdateKit();
		}
	}
}
