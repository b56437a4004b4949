/*
 * Drives a gravity-free enemy that starts shielded and idles until triggered. It then alternates
 * between straight-line attacks and path-finding, as UpdateStep decides. While its health stays at
 * 200 or more, any hurt frame replays a reflect animation and returns it to the shielded attack.
 * The first hurt below 200 while shielded breaks the shield for good and switches to the
 * unshielded attack, which shoots more often. Only instances named ENEMY_WALKER_RETALIATOR get the
 * hit and death callbacks: these return fire on qualifying hits and spray shots eight ways on
 * death.
 */
using System;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.LevelData;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemyWalkerRetaliator: FdThing
	{
		public const int STEP_IDLE 					= 0;
		public const int STEP_DIRECT_ATTACK_SHIELDED= 1;
		public const int STEP_DIRECT_ATTACK			= 2;
		public const int STEP_PATH_FIND 			= 3;
		
		public int mStep;
		public float mWalkerSpeed;
		public double mCurrentAngle;
		public bool mAnimFullSpeed;
		/// <summary>
		/// Cleared once, by the hurt check in Do_Action; UpdateStep reads it to choose between the
		/// two attack steps.
		/// </summary>
		public bool mIsShielded;
		
		public OeVector2 mDestination;
		
		public OeFrameTimer mTimerShoot;
		public OeFrameTimer mTimer;
		public OeFrameTimer mTimerWalkerAnimWindup;
		public OeFrameTimer mTimerSurprised;
		
		public FdThingEnemyWalkerRetaliator()
		{	
			Do_InitKit();
		
			Get_Kit().mPermIsIgnoringGravity	= true;
			
			mDestination = new OeVector2();
			mTimer = new OeFrameTimer();
			mTimerWalkerAnimWindup = new OeFrameTimer();
			mTimerSurprised = new OeFrameTimer();
			mTimerShoot = new OeFrameTimer();
		}
		
		public void CallbackOnHit(object o)
		{
			// The callback argument is cast to the kit type, so it must be an FdThingKitBasicEnemy
			// or the cast throws.
			FdThingKitBasicEnemy kit = (FdThingKitBasicEnemy) o;
		
			Boolean hitByBullet = true;
			OeThing thing = kit.mLastThingTouched;
		
			// A touch by the player whose first extra body carries special tag 1 does not count as
			// a bullet hit, so it draws no return fire.
			if(thing != null && thing is Sys.FdThingPlayer && thing.Get_ExtraBody(0).mSpecialTag == 1)
			{
				hitByBullet = false;
			}
			
			if(hitByBullet == true)
			{
				// Return fire happens only while health is 200 or more, the same threshold the
				// shield check in Do_Action uses.
				if(Get_Kit().mCurrentHealth >= 200)
				{
					float bulletSpeed = Get_TuningAsFloat("BULLET_SPEED");
					
					if(Get_TuningAsInt("BULLET_IS_SPREAD") == 1) {
						Do_ShotgunShot(Get_TuningAsInt("SPREAD_WIDTH"), bulletSpeed, 0, 0);
					}
					else {
						Do_ShootBullet(true, 0, bulletSpeed);
					}
				}
			}
		}
		
		public void CallbackOnDeath(object o)
		{
			Do_EightWayShot(Get_TuningAsFloat("BULLET_SPEED_EXPLODE"));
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
			// Speed is a base plus a random fraction of the body value, rolled once per spawn.
			mWalkerSpeed 				= Get_TuningAsFloat("SPEED_BASE") + (Get_SeededRandom().NextFloat() * Get_TuningAsFloat("SPEED_BODY"));
			mCurrentAngle				= 0;
			mAnimFullSpeed				= false;
			mIsShielded					= true;
			
			Do_ResetFrameTimer(mTimerShoot, 		Get_TuningAsInt("FRAMES_TIMER_SHOOT"));
			
			Do_ResetFrameTimer(mTimer, 0);
			Do_ResetFrameTimer(mTimerWalkerAnimWindup, 80);
			Do_ResetFrameTimer(mTimerSurprised, Get_TuningAsInt("FRAMES_SURPRISED"));
			
			Do_SetAsEnemy();
			
			if(Get_Name().Equals("ENEMY_WALKER_RETALIATOR")) {
				Get_Kit().mCallbackOnDeath	= CallbackOnDeath;
				Get_Kit().mCallbackOnHit	= CallbackOnHit;
			}
		}
		
		public void UpdateStep()
		{
			mCurrentAngle 			= Get_AngleToPlayer();
			
			mTimer.mFrameLimit 		= Get_TuningAsInt("FRAMES_BASE_LENGTH_OF_SEARCH") 
								+ 		Get_SeededRandom().NextInt(Get_TuningAsInt("FRAMES_BODY_LENGTH_OF_SEARCH"));
			
			UpdateNode();

			if(Is_InLineOfSightWithPlayer() == true){
				
				// In sight and shielded selects the shielded attack, and in sight and unshielded
				// selects the plain attack; out of sight falls to path-finding.
				if(mIsShielded == true) {
					mStep = STEP_DIRECT_ATTACK_SHIELDED;
				}
				
				if(mIsShielded == false) {
					mStep = STEP_DIRECT_ATTACK;
					return;
				}
			}
			else {
				mStep = STEP_PATH_FIND;
			}
		}
		
		public void Shoot()
		{
			Do_PlaySound("genEnemyShotWeak");
		
			Do_AddParticle("GENENEMYMGUNFLASH");
			
			// Shots move at a quarter of BULLET_SPEED; for example, 4 becomes 1.
			Do_ShootBullet(true, 0, (Get_TuningAsFloat("BULLET_SPEED") / 4));
		}
		
		public override void Do_Action()
		{
			base.Do_Action();
			
			if(Is_CreditsSequence()) {
				Do_SetFlipX(true);
				Do_SetImage(0, 0);
				return;
			}
		
			if(mStep == STEP_IDLE) {  // -----------------------------------
			
				Do_IdleCircle(0.1f, false, true, 2); 				// some wiggle room
				
				mStep = Do_DefaultIdleRoutine(mStep, STEP_DIRECT_ATTACK_SHIELDED, Get_Kit());
				
				if(mStep != STEP_IDLE)
				{
					UpdateStep();
				}
			}
			
			// ---------------------------------------------------------------
			
			if(mStep == STEP_DIRECT_ATTACK_SHIELDED) {  // -----------------------------------		
				if(Is_AnimationComplete(0, 1) == true) {
					Do_SetImage(0, 0);
				}
				
				if(mTimerShoot.Update() == true) {
					Shoot();
				}
				
				MovementRoutine();
			}
			
			// ---------------------------------------------------------------
			
			if(mStep == STEP_DIRECT_ATTACK) {  // -----------------------------------		
				Do_SetImage(0, 2);
				
				// Besides firing when the timer completes, it also fires at frames 30, 60 and 90
				// of the count; with a 120-frame limit that gives four shots per cycle instead of
				// one.
				if( mTimerShoot.Update() == true 
					|| mTimerShoot.mCurrentFrame == 30 
					|| mTimerShoot.mCurrentFrame == 60 
					|| mTimerShoot.mCurrentFrame == 90)
				{
					Shoot();
				}
				
				MovementRoutine();
			}
			
			// ---------------------------------------------------------------
		
			if(mStep == STEP_PATH_FIND) {
				Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
				
				if(mDestination.IsNegativeOne() == true)
				{
					UpdateNode();
				}
				else if(Do_MoveSomewhere(mDestination.x + 8, mDestination.y + 8, mWalkerSpeed) == true)
				{
					UpdateStep();
				}
			}
			
			// ---------------------------------------------------------------
			
			if(Get_Kit().WasHurt() == true) {		// NEW SHIELD MECHANIC
				if(Get_Kit().mCurrentHealth >= 200) 
				{
					Do_PlaySound("enemyWalkerRetaliatorReflect");
					Do_SetImage(0, 1);
					Get_Animation(0, 1).SetCurrentFrame(0);
					
					mStep = STEP_DIRECT_ATTACK_SHIELDED;
				}
				else if(mIsShielded == true) {
					mIsShielded = false;
					Do_PlaySound("genShatter");
					Do_AddParticle("ENEMYWALKERRETALIATORSHIELDBREAK");
					
					mStep = STEP_DIRECT_ATTACK;
				}
			}
			
			Do_UpdateKit();
		}
		
		public void MovementRoutine()
		{
			Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
				
			Do_MoveAtRadianAngle(mCurrentAngle, mWalkerSpeed);
				
			// The random search length set in UpdateStep bounds each straight run before the next
			// re-aim.
			if(mTimer.Update() == true) {
				UpdateStep();
			}
		}
		
		public void UpdateNode()
		{
			Get_CollisionEngine().GetBestPathNodePosition(
				mDestination,
				true,
				Get_X(),	Get_Y(), 
				Get_PlayerX(), Get_PlayerY(),
				100);
		}
	}
}
