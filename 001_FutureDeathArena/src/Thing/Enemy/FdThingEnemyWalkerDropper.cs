/*
 * Drives a gravity-free enemy that sweeps a straight lane and drops a damage orb each time its
 * truncated position lands on a tile centre. mIsVertical picks the lane axis; it is read from the
 * BLN_IS_VERTICAL setting and forced false for summons. FindSpotX or FindSpotY places mSpot at the
 * far end of the lane, and MoveToSpot travels there and then raises mIsFlip. While mIsFlip is set,
 * the enemy sidesteps on the other axis and bounces off walls. After more than four orb drops it
 * reverses its lane direction, recomputes the spot and clears mIsFlip. mDirection holds the sign
 * for each axis and also sets the sprite facing.
 */
using System;

using AlreNo.Utils;
using AlreNo.ThingKit;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemyWalkerDropper: FdThing
	{
		public const int STEP_IDLE 				= 0;
		public const int STEP_WIND_UP			= 1;
		public const int STEP_ATTACK 			= 2;
		public const int STEP_WIND_DOWN			= 3;
		
		protected const String SETTINGS_BLN_IS_VERTICAL = "BLN_IS_VERTICAL";
		
		public int mStep;
		/// <summary>
		/// Counts orb drops; it is reset on arriving at mSpot and again when a sidestep ends, so
		/// during a sidestep it counts only that phase's drops.
		/// </summary>
		public int mMovementCounter;
		public int mIgnoreTimer;
		public double mCurrentAngle;
		
		public bool mIsVertical;
		public bool mIsSame;
		public bool mIsFlip;
		
		public OePoint mOffset;
		public OePoint mDirection;
		public OeVector2 mSpot;
		
		public FdThingEnemyWalkerDropper()
		{
			mOffset = new OePoint();

			Do_InitKit();
		
			Get_Kit().mPermIsIgnoringGravity	= true;
			
			mDirection = new OePoint();
			mSpot = new OeVector2();
			
			Do_InitSetting(SETTINGS_BLN_IS_VERTICAL, "T");
		}
		
		// draw ---------------------------------------------------------------------------
		
		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{			
			base.Do_Draw(spriteBatch, delta);
		
			Do_DrawLineOfSight(spriteBatch, mOffset.x, mOffset.y, false, 0);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			
			mStep 					= STEP_IDLE;
			mMovementCounter		= 0;
			mIgnoreTimer			= 0;
			mCurrentAngle			= 0;
			
			if(Is_Summon() == false) {
				mIsVertical			= Get_SettingToBooleanByChar(SETTINGS_BLN_IS_VERTICAL);
			}
			else {
				mIsVertical = false;
			}
			
			mIsSame					= false;
			mIsFlip					= false;
			
			mOffset.x				= 0;
			mOffset.y				= 0;
			
			mDirection.Reset();
			
			mDirection.y			= 1;
			mDirection.x			= 1;
			
			mSpot.Reset();
			
			if(mIsVertical) {
				FindSpotY();
			}
			else {
				FindSpotX();
			}
			
			Do_SetAsEnemy();
			
			Do_SetImage(0, 0);
		}
		
		public override void Do_Action()
		{
			base.Do_Action();
			
			if(Is_CreditsSequence()) {
				Do_SetFlipX(true);
				Do_SetImage(0, 0);
				return;
			}
			
			int gunOffset;
			
			switch (mStep)
			{
			case STEP_IDLE: // ----------------------------
				// STEP_ATTACK is passed as the target, so leaving idle goes straight into the lane
				// sweep with the firing image set.
				mStep 			= Do_DefaultIdleRoutine(mStep, STEP_ATTACK, Get_Kit());
				
				if(mStep != STEP_IDLE) {
					Do_SetImage(0, 1);
				}
				
				break;
			case STEP_WIND_UP: // ----------------------------
				break;
			case STEP_ATTACK: // ----------------------------
				
				{
					// A speed of 1 keeps each step small, so the exact tile-centre test below can
					// match as the enemy passes through.
					int speed					= 1;
					int gridSize				= OeConfigFile.ENGINE_TILE_SIZE;
					
					int trueX					= (int) Get_X();
					
					int trueY					= (int) Get_Y();
					
					// bomb
					if(trueX % gridSize == (gridSize/2) && trueY % gridSize == (gridSize/2))
					{
						mMovementCounter		+= 1;
						
						Do_SetImage(0, 1);
						
						gunOffset = -6;
						
						Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() * gunOffset), Get_Y());
						
						Do_AddSummon(
						Do_BuildSummon(
							trueX,	trueY, 
							true, 	null,	"OBJECT_DAMAGE_ORB"));
					}
					
					// Returns from the firing image to the resting image once its animation has
					// played out.
					if(Is_AnimationComplete(0, 1) == true) {
						Do_SetImage(0, 0);
					}
					
					int maxPixels				= 4;
					
					if(mIsVertical == true) {					
					
						if(mIsFlip == false) {
							MoveToSpot(speed);
						}
						else
						{						
							// More than four drops ends the sidestep: the lane direction flips and
							// a new far spot is computed from the current position.
							if(mMovementCounter > maxPixels) {
								mMovementCounter 		= 0;
								mIsFlip 				= false;
								
								mDirection.y 			= -mDirection.y;
								
								FindSpotY();
							}
							
							// In vertical mode the sidestep runs along x and bounces by negating
							// mDirection.x on a wall hit.
							if(Get_Kit().HasTouchedCollisionX() == true) {
								mDirection.x 			= -mDirection.x;
							}
						
							Do_Move((float)mDirection.x, 0, speed);
						}
					}
					else
					{
						if(mIsFlip == false) {
							MoveToSpot(speed);
						}
						else
						{						
							if(mMovementCounter > maxPixels) {
								mMovementCounter 		= 0;
								mIsFlip 				= false;
								
								mDirection.x 			= -mDirection.x;
								
								FindSpotX();
							}
							
							if(Get_Kit().HasTouchedCollisionY() == true) {
								mDirection.y 			= -mDirection.y;
							}
						
							Do_Move(0, (float) mDirection.y, speed);
						}
					}
				}
				
				// Facing follows mDirection.x in both modes, so in vertical mode it changes only
				// when a sidestep bounces.
				if(mDirection.x == 1) {
					Do_SetFlipX(false);
				}
				else
				{
					Do_SetFlipX(true);
				}
				
				break;
			case STEP_WIND_DOWN: // ----------------------------
				break;
			}
			
			Do_UpdateKit();
		}
		
		// -----------------------------------------------------
		
		private void FindSpotX()
		{
			// The tile count is reduced by one so the spot stops a tile short: if the query
			// returns 5, the spot lies 4 tiles away on the side given by mDirection.x.
			int amount = Get_AmountOfTilesInDirection(
			Get_X(), Get_Y(),
			(mDirection.x == -1)? OeConfigFile.DIRECTION_LEFT : OeConfigFile.DIRECTION_RIGHT, 
			0, null) - 1;
				
			mSpot.x = Get_X() + (OeConfigFile.ENGINE_TILE_SIZE * mDirection.x * amount);
			mSpot.y = Get_Y();
		}
		
		private void FindSpotY()
		{	
			int amount = Get_AmountOfTilesInDirection(
			Get_X(), Get_Y(),
			(mDirection.y == -1)? OeConfigFile.DIRECTION_UP : OeConfigFile.DIRECTION_DOWN, 
			0, null) - 1;
				
			mSpot.x = Get_X();
			mSpot.y = Get_Y() + (OeConfigFile.ENGINE_TILE_SIZE * mDirection.y * amount);
		}
		
		private void MoveToSpot(int speed)
		{
			// Arrival switches to the sidestep phase with a fresh drop count.
			if(Do_MoveSomewhere(mSpot.x, mSpot.y, speed) == true) {
				mMovementCounter 		= 0;
				mIsFlip 				= true;		
			}
		}
	}
}
