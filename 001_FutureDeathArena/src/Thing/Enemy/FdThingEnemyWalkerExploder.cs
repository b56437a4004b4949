/*
 * Drives a gravity-free enemy that, once triggered, shows an alert and waits through surprise and
 * wind-up timers. It then chases the player along path nodes with a siren and rising speed until
 * its fuse timer runs out and it explodes. The constructor also routes the kit's death callback to
 * Explode. UpdateNode fills mDestination, and Move follows that destination and fetches the next
 * node on arrival. FastAggro is a public shortcut that fetches a node and jumps straight to the
 * running step, skipping surprise and wind-up.
 */
using AlreNo.LevelData;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemyWalkerExploder: FdThing
	{
		public const int STEP_IDLE 				= 0;
		public const int STEP_PATH_FIND 		= 1;
		public const int STEP_WIND_UP 			= 2;
		public const int STEP_RUN_AND_EXPLODE	= 3;
		
		public const int STEP_SURPRISED			= 4;
		
		public int mStep;
		
		public int mAlarmSoundInterval;
		
		public float mBaseSpeed;
		public float mCurrentSpeed;
		
		public bool mIsFullSpeed;
		public bool mPrimedToExplode;
		
		public OeVector2 mDestination;
		
		public OeFrameTimer mTimerExplode = new OeFrameTimer();
		public OeFrameTimer mTimerWindUp = new OeFrameTimer();
		public OeFrameTimer mTimerAnimWindup = new OeFrameTimer();
		
		public OeFrameTimer mTimerSurprised = new OeFrameTimer();
		
		public FdThingEnemyWalkerExploder()
		{
			mDestination = new OeVector2();
		
			Do_InitKit();
		
			Get_Kit().mPermIsIgnoringGravity	= true;
			
			Get_Kit().mCallbackOnDeath = Callback;
		}
		
		public void Callback(object o)
		{			
			Explode();
		}
		
		public void Explode()
		{
			Do_ExploderExplode();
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
			
			// The siren plays on level frames divisible by this value, so once every 20 frames
			// while running.
			mAlarmSoundInterval = 20;
			
			mBaseSpeed = Get_TuningAsFloat("SPEED");
			mCurrentSpeed = mBaseSpeed;
			
			mIsFullSpeed		= false;
			mPrimedToExplode	= false;
			
			mDestination.Reset();
			
			// TIMER
			Do_ResetFrameTimer(mTimerExplode, 	Get_TuningAsInt("FRAMES_TIMER_EXPLODE"));
			Do_ResetFrameTimer(mTimerWindUp, 	Get_TuningAsInt("FRAMES_TIME_WIND_UP"));
			// Fixed 60-frame ramp that drives the staged speed increase in the run step.
			Do_ResetFrameTimer(mTimerAnimWindup, 60);
				
			Do_ResetFrameTimer(mTimerSurprised, Get_TuningAsInt("FRAMES_SURPRISED"));
				
			Do_SetAsEnemy();
			
			Do_SetAsTrackable();
		}
		
		public void FastAggro()
		{
			UpdateNode();
			mStep = STEP_RUN_AND_EXPLODE;
		}
		
		public override void Do_Action()
		{
			base.Do_Action();
			
			if(Is_CreditsSequence()) {
				Do_SetFlipX(true);
				Do_SetImage(0, 2);
				return;
			}
		
			int IMAGE_AGGRO	= 2;
			
			switch(mStep)
			{
			case STEP_IDLE: // -----------------------------------	
				{
					float IDLE_WIGGLE_VALUE = 0.05f;
				
					Do_IdleCircle(IDLE_WIGGLE_VALUE, false, true, 2); 				// some wiggle room
				
					Do_SetImage(0, 0);
					
					// STEP_SURPRISED is the target, so a trigger leads through surprise and
					// wind-up before the run; the node fetched below is ready for the first Move.
					mStep = Do_DefaultIdleRoutine(
						mStep, 
						STEP_SURPRISED,
						Get_Kit());
				
					if(mStep != STEP_IDLE) {
						int alertOffsetX		= 0;
						int alertOffsetY		= -12;

						Do_AddParticle("ALERTBANG8", 
							Get_X() + (Get_FacingDirection() * alertOffsetX), 
							Get_Y() + alertOffsetY).mFlipX = Is_FlipX();
						
						Do_PlaySound("enemyBeetleAggro");
						
						UpdateNode();
					}
				}
				break;
			
			case STEP_WIND_UP: // ----------------------------
				Do_SetImage(0, IMAGE_AGGRO);
				
				if(mTimerWindUp.Update() == true) {
					mStep = STEP_RUN_AND_EXPLODE;
				}
				
				break;
			
			case STEP_RUN_AND_EXPLODE: // ----------------------------
				
				Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
				
				Do_SetImage(0, IMAGE_AGGRO);
				
				// siren
				if(Is_LevelFrameCountModulo(mAlarmSoundInterval, 0) == true)
				{
					Do_PlaySound("enemyWalkerExploderSiren");
				}
				
				if(mIsFullSpeed == false)
				{
					// speed ------
					if(mTimerAnimWindup.GetPercentage() < 0.2f) {
						mCurrentSpeed = (float) 1.2 * mBaseSpeed;
					}
					
					if(0.2f <= mTimerAnimWindup.GetPercentage() && mTimerAnimWindup.GetPercentage() < 0.5f) {
						mCurrentSpeed = (float) 1.4 * mBaseSpeed;
					}
					
					if(0.5f <= mTimerAnimWindup.GetPercentage()) {
						mCurrentSpeed = (float) 1.5 * mBaseSpeed;
					}
				
					if(mTimerAnimWindup.Update() == true) {
						mIsFullSpeed = true;
						mCurrentSpeed = (float) 1.6 * mBaseSpeed;
					}
				}
				
				Move();
				
				// The fuse only advances here, so time spent idle, surprised or winding up does
				// not count against it.
				if(mTimerExplode.Update() == true) {
					Explode();
					
					Do_Explode();
				}
				
				break;
				
			case STEP_SURPRISED: // -----------------------------------	
				Do_SetImage(0, 1);
				
				Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
				
				if(mTimerSurprised.Update() == true) {
					
					Do_PlaySound("enemyWalkerExploderSiren");
					
					mStep = STEP_WIND_UP;
				}
				
				break;
			}
			
			Do_UpdateKit();
		}
		
		public bool Move()
		{
			if(mDestination.IsNegativeOne() == true)
			{
				UpdateNode();
			}
			else if(Do_MoveSomewhere(mDestination.x + 8, mDestination.y + 8, mCurrentSpeed) == true)
			{
				UpdateNode(); return true;	
			}
			
			return false;
		}
		
		public void UpdateNode()
		{
			Get_CollisionEngine().GetBestPathNodePosition(
				mDestination,
				(mStep == STEP_RUN_AND_EXPLODE)? false : true,
				Get_X(),	Get_Y(), 
				Get_PlayerX(), Get_PlayerY(),
				100);
		}
	}
}
