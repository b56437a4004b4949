/*
 * Drives a gravity-free enemy that idles until its default idle routine triggers. After that it
 * alternates between flying in a straight line at the player and walking path nodes toward them.
 * UpdateStep is the shared decision point: it freezes the angle to the player, rolls a random
 * duration into mTimer, refreshes mDestination through UpdateNode, and picks direct attack when
 * the player is in line of sight, otherwise path-finding. Do_Action tests the steps with separate
 * ifs rather than else, so a step entered earlier in a frame also runs in that same frame, and
 * Do_UpdateKit closes each frame outside the credits.
 */
using System;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.LevelData;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemyWalkerBee: FdThing
	{
		public const int STEP_IDLE 				= 0;
		public const int STEP_DIRECT_ATTACK		= 1;
		public const int STEP_PATH_FIND 		= 2;
		
		public int mStep;
		public float mWalkerSpeed;
		/// <summary>
		/// Set only in UpdateStep, so a direct attack keeps the heading it had when chosen instead
		/// of tracking the player each frame.
		/// </summary>
		public double mCurrentAngle;
		public bool mAnimFullSpeed;
		
		/// <summary>
		/// Path target written by UpdateNode; when it reads as negative one, the path-find step
		/// retries UpdateNode instead of moving.
		/// </summary>
		public OeVector2 mDestination;
		
		public OeFrameTimer mTimer;
		public OeFrameTimer mTimerWalkerAnimWindup;
		public OeFrameTimer mTimerSurprised;
		
		public FdThingEnemyWalkerBee()
		{	
			Do_InitKit();
		
			Get_Kit().mPermIsIgnoringGravity	= true;
			
			mDestination = new OeVector2();
			mTimer = new OeFrameTimer();
			mTimerWalkerAnimWindup = new OeFrameTimer();
			mTimerSurprised = new OeFrameTimer();
		}
		
		public void CallbackHit(object o)
		{
			Do_ShootBullet(true, 0, Get_TuningAsFloat("BULLET_SPEED"));
		}
		
		public void CallbackDeath(object o)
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
			
			mStep 					= STEP_IDLE;
			mWalkerSpeed 			= Get_TuningAsFloat("SPEED");
			mCurrentAngle			= 0;
			mAnimFullSpeed			= false;
			
			mDestination.Reset();
			
			// A zero limit is only a starting value: UpdateStep writes mFrameLimit before the
			// direct attack step first ticks this timer.
			Do_ResetFrameTimer(mTimer, 0);
			Do_ResetFrameTimer(mTimerWalkerAnimWindup, 80);
			Do_ResetFrameTimer(mTimerSurprised, Get_TuningAsInt("FRAMES_SURPRISED"));
			
			Do_SetAsEnemy();
		}
		
		public void UpdateStep()
		{
			mCurrentAngle = Get_AngleToPlayer();
			
			// Search length is a base plus a random offset bounded by the body value; with base 60
			// and body 30, a roll of 17 gives a 77-frame straight run before the next re-aim.
			mTimer.mFrameLimit = Get_TuningAsInt("FRAMES_BASE_LENGTH_OF_SEARCH") 
								+ Get_SeededRandom().NextInt(Get_TuningAsInt("FRAMES_BODY_LENGTH_OF_SEARCH"));
			
			UpdateNode();
			
			// Line of sight takes priority over path-finding, so the destination refreshed above
			// is only followed when the player cannot be seen.
			if(Is_InLineOfSightWithPlayer() == true){
				mStep = STEP_DIRECT_ATTACK;
				return;
			}
			
			mStep = STEP_PATH_FIND;
		}
		
		public void Wiggle()
		{
			float wiggleSpeed = Get_TuningAsFloat("WIGGLE_SPEED");
			Do_Move(Get_RandomBinaryDirection() * wiggleSpeed, Get_RandomBinaryDirection() * wiggleSpeed);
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
				
				Wiggle();
				
				// Any result other than STEP_IDLE hands control to UpdateStep, which may turn the
				// proposed direct attack into path-finding.
				mStep = Do_DefaultIdleRoutine(mStep, STEP_DIRECT_ATTACK, Get_Kit());
				
				if(mStep != STEP_IDLE)
				{
					UpdateStep();
				}
			}
			
			// ---------------------------------------------------------------
			
			if(mStep == STEP_DIRECT_ATTACK)   {
				Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
			
				Do_MoveAtRadianAngle(mCurrentAngle, mWalkerSpeed);
				
				Wiggle();
				
				if(mTimer.Update() == true) {
					UpdateStep();
				}
			}
			
			// ---------------------------------------------------------------
		
			if(mStep == STEP_PATH_FIND) {
				Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
				
				Wiggle();
				
				if(mDestination.IsNegativeOne() == true)
				{
					UpdateNode();
				}
				else if(Do_MoveSomewhere(mDestination.x + 8, mDestination.y + 8, mWalkerSpeed) == true)
				{
					UpdateStep();
				}
			}
			
			Do_UpdateKit();
		}
		
		// ----------------------------------------------------------------------------------------
		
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
