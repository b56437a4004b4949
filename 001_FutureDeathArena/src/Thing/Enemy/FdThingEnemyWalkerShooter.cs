/*
 * Drives a gravity-free enemy that walks path nodes toward the player and counts the nodes it
 * reaches. When the count runs out, it fires one oval bullet if it can see the player. The firing
 * cycle goes warm-up, attack, warm-down and back to path-finding, with each step gated by its own
 * frame timer. UpdateSteps sets the node count: a random count normally, or 1 after a missed
 * attack so the enemy retries at the very next node. mIsAggro makes the aggro sound play only on
 * the first path-finding frame.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.LevelData;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemyWalkerShooter: FdThing
	{
		public const int STEP_IDLE 					= 0;
		public const int STEP_PATH_FIND 			= 1;
		public const int STEP_WARM_UP 				= 2;
		public const int STEP_ATTACK 				= 3;
		public const int STEP_WARM_DOWN				= 4;
		
		public int mStep;
		/// <summary>
		/// Nodes still to reach before the next attack attempt; decremented each time a node is
		/// reached.
		/// </summary>
		public int mStepsTillAttack;
		
		public bool mIsAttackMissed;
		public bool mIsAggro;
		
		public OeVector2 mDestination;
		
		public OeFrameTimer mTimerShoot;
		public OeFrameTimer mTimerWarmUp;
		public OeFrameTimer mTimerWarmDown;
		
		public FdThingEnemyWalkerShooter()
		{	
			Do_InitKit();
		
			Get_Kit().mPermIsIgnoringGravity	= true;
			
			mDestination = new OeVector2();
			mTimerShoot = new OeFrameTimer();
			mTimerWarmUp = new OeFrameTimer();
			mTimerWarmDown = new OeFrameTimer();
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
			
			mStep 						= STEP_IDLE;
			mStepsTillAttack				= 0;
			
			mIsAttackMissed				= false;
			mIsAggro					= false;
	
			mDestination.Reset();
			
			Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_TIMER_SHOOT"));
			Do_ResetFrameTimer(mTimerWarmUp, Get_TuningAsInt("FRAMES_TIMER_WARM_UP"));
			Do_ResetFrameTimer(mTimerWarmDown, Get_TuningAsInt("FRAMES_TIMER_WARM_DOWN"));
			
			Do_SetAsEnemy();
		}
		
		public void UpdateSteps()
		{
			// After a missed attack, the next check comes at the very next node.
			if(mIsAttackMissed == true) {
				mStepsTillAttack = 1;
				return;
			}
		
			// With base 2 and body 3, the count is 2 plus a random offset bounded by 3.
			mStepsTillAttack = Get_TuningAsInt("BASE_STEPS_TILL_ATTACK") 
								+ Get_SeededRandom().NextInt(Get_TuningAsInt("BODY_STEPS_TILL_ATTACK"));
		}
		
		public override void Do_Action()
		{
			base.Do_Action();
			
			if(Is_CreditsSequence()) {
				Do_SetFlipX(true);
				Do_SetImage(0, 0);
				return;
			}
		
			int IMAGE_WARM_UP	= 1;
			int IMAGE_WARM_DOWN = 2;
			
			switch(mStep)
			{
			case STEP_IDLE: // -----------------------------------
				Do_IdleCircle(0.1f, false, true, 3); 				// some wiggle room
				
				mStep = Do_DefaultIdleRoutine(mStep, STEP_PATH_FIND, Get_Kit());
			
				// Leaving idle fetches a first node and rolls a count before the path-finding step
				// first runs.
				if(mStep != STEP_IDLE)
				{
					UpdateNode();
					UpdateSteps();
				}
			
				break;
			
			case STEP_PATH_FIND: // -----------------------------------			
				if(mIsAggro == false) {
					Do_PlaySound("enemyWalkerShooterAggro");
					
					mIsAggro = true;
				}
			
				Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
			
				if(mDestination.IsNegativeOne() == true)
				{
					UpdateNode();
				}
				else if(Do_MoveSomewhere(mDestination.x + 8, mDestination.y + 8, 
					(float) Get_TuningAsFloat("SPEED")) == true)
				{
					UpdateNode();
					
					mStepsTillAttack--;
					
					// When the count runs out, line of sight decides between starting the warm-up
					// and marking a miss. UpdateSteps then reads that flag, so a hit rolls a fresh
					// random count and a miss sets the count to 1.
					if(mStepsTillAttack <= 0) {
						if(Is_InLineOfSightWithPlayer() == true) {
							mIsAttackMissed = false;
							mStep = STEP_WARM_UP;
						}
						else {
							mIsAttackMissed = true;
						}
						
						UpdateSteps();
					}
				}
				
				break;
			
			case STEP_WARM_UP: // -----------------------------------			
				Do_SetImage(0, IMAGE_WARM_UP);
				
				Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
				
				if(mTimerWarmUp.Update() == true) {
					mStep = STEP_ATTACK;
				}
			
				break;
			
			case STEP_ATTACK: // -----------------------------------
				int offsetX = 4;
				int offsetY = -6;
				
				// The bullet waits for the shoot timer; then the step moves to warm-down, giving
				// one shot per cycle.
				if(mTimerShoot.Update() == true) {
					
					Do_PlaySound("genEnemyShotWeak");
					
					Do_AddParticle(
						"GENENEMYMGUNFLASH",
						Get_X() + (Get_FacingDirection() * offsetX),	Get_Y() + offsetY);
			
					// The x offset follows the facing, so the bullet and the flash leave from the
					// same mirrored muzzle.
					Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, 
					Get_TuningAsFloat("BULLET_SPEED"),
					Get_FacingDirection() * offsetX, offsetY);
					
					mStep = STEP_WARM_DOWN;
				}
				
				break;
			
			case STEP_WARM_DOWN: // -----------------------------------	
			
				Do_SetImage(0, IMAGE_WARM_DOWN);
						
				if(mTimerWarmDown.Update() == true) {
					// Warm-down returns to path-finding, where the count set after the last attack
					// continues.
					mStep = STEP_PATH_FIND;
				}
				
				break;
			}
			
			Do_UpdateKit();
		}
		
		public void UpdateNode()
		{
			Get_CollisionEngine().GetBestPathNodePosition(
				mDestination,
				false,
				Get_X(),	Get_Y(), 
				Get_PlayerX(), Get_PlayerY(),
				100);
		}
	}
}
