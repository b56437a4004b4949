/*
 * Ghost that switches each frame, by mIsLunging, between a color-specific normal behavior and a
 * shared lunge attack. Setup supplies the color step and the bounding rectangle that both the
 * green track and the blue teleport measure from. Red chases the player, green walks an
 * eight-point loop inset from the bounds, and blue cycles through reappearing, circling and
 * vanishing. After a lunge, the cooldown resets all timers, sends blue back to its vanish phase
 * and points the track index at the nearest loop point.
 */
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
	/*
	 * 
	 * green: travels around the bounds in a clockwise track
	 * 
	 * red: homes in on the player
	 * 
	 * blue: circles for a while, then teleports to a random spot
	 * away from the player and its last spot
	 * 
	 * after a while, when close to the player, turns into a lunger,
	 * lunges at the player and then returns to the nearest track spot
	 * 
	 * */
	class FdThingBossHeartGhost : FdThing
	{		
		// normal step constants
		public const int STEP_NORMAL_RED = 0;
		public const int STEP_NORMAL_GREEN = 1;
		public const int STEP_NORMAL_BLUE = 2;
		
		// lunge step constants
		public const int STEP_LUNGE_STARTUP = 0;
		public const int STEP_LUNGE_ACTION = 1;
		public const int STEP_LUNGE_COOLDOWN = 2;
		
		// blue step constants
		public const int STEP_BLUE_STARTUP = 0;
		public const int STEP_BLUE_ACTION = 1;
		public const int STEP_BLUE_COOLDOWN = 2;
		
		// blink color while lunging
		static OeColor _mColorGhostlyBlink = new OeColor(255, 255, 255, 100);

		/// <summary>
		/// Counts normal-mode frames until it passes FRAMES_NO_LUNGE_TIME; reset to 0 when a lunge
		/// starts, so lunges are spaced by at least that many frames.
		/// </summary>
		public int mNoLungeCounter;
		/// <summary>
		/// Color mode, one of the STEP_NORMAL_* values; it is -1 from Do_JustStarted until Setup
		/// assigns it, and while -1 no normal movement case matches.
		/// </summary>
		public int mStepNormal;
		public int mStepLunge;
		public int mStepBlue;
		/// <summary>
		/// Index 0 to 7 of the next green track point, going clockwise from top centre.
		/// </summary>
		public int mGreenTrackPosition;
		public float mLungeVelocity;
		
		public float mDegree; // used for blue version
		public double mAngle; // used for lunge
		public bool mIsLunging; // only when this is true is when the ghost can hurt you
		public OeVector2 mBlueLastSpot;

		public OeRectangle mBounds; // parent thing sets this in Setup

		public OeFrameTimer mTimerBlueStartup;
		public OeFrameTimer mTimerBlueAction;
		public OeFrameTimer mTimerBlueCooldown;
		public OeFrameTimer mTimerLungeStartup;
		public OeFrameTimer mTimerLungeCooldown;
		
		public FdThingBossHeartGhost() : base()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
			
			mBlueLastSpot = new OeVector2();
			
			mTimerBlueStartup = new OeFrameTimer();
			mTimerBlueAction = new OeFrameTimer();
			mTimerBlueCooldown = new OeFrameTimer();
			mTimerLungeStartup = new OeFrameTimer();
			mTimerLungeCooldown = new OeFrameTimer();
		}
		
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			
			mNoLungeCounter = 0;
			mStepNormal = -1;
			mStepLunge = STEP_LUNGE_STARTUP;
			// Blue starts in its circling phase, so a new blue ghost is visible and can be
			// triggered into a lunge right away.
			mStepBlue = STEP_BLUE_ACTION;
			mGreenTrackPosition = 0;
			mLungeVelocity = 0;
			
			mDegree = 180;
			mAngle = 0;
			mIsLunging = false;
			mBlueLastSpot.Reset();
			// A far-off last spot means the first teleport is in practice constrained only by the
			// player distance.
			mBlueLastSpot.x = -999;
			mBlueLastSpot.y = -999;
			
			Do_ResetFrameTimer(mTimerBlueStartup, Get_TuningAsInt("BLUE_FRAMES_STARTUP") );
			Do_ResetFrameTimer(mTimerBlueAction, Get_TuningAsInt("BLUE_FRAMES_ACTION") );
			Do_ResetFrameTimer(mTimerBlueCooldown, Get_TuningAsInt("BLUE_FRAMES_COOLDOWN") );
			Do_ResetFrameTimer(mTimerLungeStartup, Get_TuningAsInt("FRAMES_LUNGE_STARTUP") );
			Do_ResetFrameTimer(mTimerLungeCooldown, Get_TuningAsInt("FRAMES_LUNGE_COOLDOWN") );
			
			Get_Kit().mIsInvincible = true;
			Get_Body().mCannotBePushed = true;
			Get_Body().mIgnoreBullets = true;
		}
		
		public void Setup(int step, OeRectangle bounds, bool isAtTopOfScreen)
		{
			mStepNormal = step;
			SetGhostGraphic();
			
			mBounds = bounds;
			
			if (!isAtTopOfScreen) {
				// Index 4 is the bottom-centre point, so a ghost placed low starts its loop there
				// instead of at top centre.
				mGreenTrackPosition = 4; // start at the bottom of the track
			}
		}
		
		public void SetMonsterGraphic()
		{			
			switch (mStepNormal) {
				case FdThingBossHeartGhost.STEP_NORMAL_RED:
					Do_SetImage(0,3);
					break;
					
				case FdThingBossHeartGhost.STEP_NORMAL_GREEN:
					Do_SetImage(0,4);
					break;
				
				case FdThingBossHeartGhost.STEP_NORMAL_BLUE:
					Do_SetImage(0,5);
					break;
			}
		}
		
		public void SetGhostGraphic()
		{			
			switch (mStepNormal) {
				case FdThingBossHeartGhost.STEP_NORMAL_RED:
					Do_SetImage(0,0);
					break;
					
				case FdThingBossHeartGhost.STEP_NORMAL_GREEN:
					Do_SetImage(0,1);
					break;
				
				case FdThingBossHeartGhost.STEP_NORMAL_BLUE:
					Do_SetImage(0,2);
					break;
			}
		}
		
		/// <summary>
		/// Heads for one track point at GREEN_SPEED and advances the index when Do_MoveSomewhere
		/// returns true, wrapping 7 back to 0, so the eight cases in NormalCode are visited in
		/// order.
		/// </summary>
		public void GreenTrackMove(float x, float y)
		{		
			float mSpeed = Get_TuningAsFloat("GREEN_SPEED");
			
			if (Do_MoveSomewhere(x,y, mSpeed)) {
				mGreenTrackPosition++;
				
				if (mGreenTrackPosition >= 8) {
					mGreenTrackPosition = 0;
				}
			}
		}
		
		public void NormalCode()
		{			
			SetGhostGraphic();
			Get_Body().mIgnoreAllCollision = true;
			
			// Example with FRAMES_NO_LUNGE_TIME 120: the counter climbs while it is at most 120,
			// and from the frame it reads 121 the distance test runs every frame while the counter
			// stays put.
			if (mNoLungeCounter > Get_TuningAsInt("FRAMES_NO_LUNGE_TIME")) {
				// A blue ghost may only switch to lunging while circling, not during its startup
				// or cooldown phases.
				if ( (mStepNormal != STEP_NORMAL_BLUE || mStepBlue == STEP_BLUE_ACTION)
					&& Get_DistanceToPlayer() < Get_TuningAsInt("CHANGE_TO_LUNGE_DISTANCE")) {
					mNoLungeCounter = 0;
					mStepLunge = FdThingBossHeartGhost.STEP_LUNGE_STARTUP;
					mIsLunging = true;
					// Returning skips this frame's normal movement; LungeCode takes over from the
					// next frame.
					return;
				}
				
			} else {
				mNoLungeCounter++;
			}
			
			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
			
			switch (mStepNormal) {
				case FdThingBossHeartGhost.STEP_NORMAL_RED:
					if	(Is_LevelFrameCountModulo(5, 0)) {
						Do_AddParticle("BOSSHEARTGHOSTREDTRAIL", Get_X(), Get_Y() );
					}
					Do_MoveToPlayer(Get_TuningAsFloat("RED_SPEED"));
					break;
				
				case FdThingBossHeartGhost.STEP_NORMAL_GREEN:
				
					if	(Is_LevelFrameCountModulo(5, 0)) {
						Do_AddParticle("BOSSHEARTGHOSTGREENTRAIL", Get_X(), Get_Y() );
					}
					
					// Track points sit two tiles in from the top and bottom and three tiles in
					// from the sides.
					int offsetV = tileSize * 2;
					int offsetH = tileSize * 3;
					
					// Points run clockwise: 0 top centre, 1 top right, 2 right middle, 3 bottom
					// right, 4 bottom centre, 5 bottom left, 6 left middle, 7 top left.
					switch (mGreenTrackPosition) {							
						case 0:
							GreenTrackMove(mBounds.GetCenterX(), mBounds.GetTop() + offsetV);
							break;
							
						case 1:
							GreenTrackMove(mBounds.GetRight() - offsetH, mBounds.GetTop() + offsetV);
							break;
							
						case 2:
							GreenTrackMove(mBounds.GetRight() - offsetH, mBounds.GetCenterY());
							break;
							
						case 3:
							GreenTrackMove(mBounds.GetRight() - offsetH, mBounds.GetBottom() - offsetV);
							break;
							
						case 4:
							GreenTrackMove(mBounds.GetCenterX(), mBounds.GetBottom() - offsetV);
							break;
							
						case 5:
							GreenTrackMove(mBounds.GetLeft() + offsetH, mBounds.GetBottom() - offsetV);
							break;
							
						case 6:
							GreenTrackMove(mBounds.GetLeft() + offsetH, mBounds.GetCenterY());
							break;
							
						case 7:
							GreenTrackMove(mBounds.GetLeft() + offsetH, mBounds.GetTop() + offsetV);
							break;
					}
					break;
				
				case FdThingBossHeartGhost.STEP_NORMAL_BLUE:
					switch (mStepBlue) {
						case FdThingBossHeartGhost.STEP_BLUE_STARTUP:
							// Particles spawn on every fifth timer frame while the ghost is still
							// hidden at its new spot.
							if (mTimerBlueStartup.mCurrentFrame % 5 == 0) {
								Do_AddParticle("ENEMY_DEATH", Get_X(), Get_Y() );
							}
							if (mTimerBlueStartup.Update())
							{
								Do_SetDrawDisabled(false);
								Get_Body().mIgnoreAllCollision = false;
								mStepBlue = FdThingBossHeartGhost.STEP_BLUE_ACTION;
							}
							break;
						
						case FdThingBossHeartGhost.STEP_BLUE_ACTION:
							
							if (Is_LevelFrameCountModulo(5, 0)) {
								Do_AddParticle("BOSSHEARTGHOSTBLUETRAIL", Get_X(), Get_Y() );
							}
							
							// mDegree advances by BLUE_ROTATION_SPEED each frame and goes with
							// BLUE_RADIUS to Do_MoveCircle, so the ghost traces a circle while the
							// action timer runs.
							Do_MoveCircle(this, mDegree, 0,
							              Get_TuningAsFloat("BLUE_RADIUS"));
										
							mDegree += Get_TuningAsFloat("BLUE_ROTATION_SPEED");
							
							if (mTimerBlueAction.Update()) {
								// reset so the next circle starts from the same point
								mDegree = 180;
								mStepBlue = FdThingBossHeartGhost.STEP_BLUE_COOLDOWN;
							}
							break;
						
						case FdThingBossHeartGhost.STEP_BLUE_COOLDOWN:
							if (mTimerBlueCooldown.mCurrentFrame % 5 == 0) {
								Do_AddParticle("ENEMY_DEATH", Get_X(), Get_Y() );
							}
							if (mTimerBlueCooldown.Update())
							{
								var offsetX = tileSize * 3;
								var offsetY = tileSize * 3;
								int x = 0;
								int y = 0;
								
								// Candidates are redrawn until one is farther than both minimums,
								// from the player and from the previous spot, so the loop ends
								// only when such a point is drawn. Example with 16-pixel tiles and
								// bounds 320 wide: x = left + 48 + NextInt(224).
								do {
									
									// pick a spot inside the margins, away from the player and the last spot
									x = mBounds.GetLeft() + offsetX
										+ Get_SeededRandom().NextInt(mBounds.width - offsetX * 2);
									y = mBounds.GetTop() + offsetY
										+ Get_SeededRandom().NextInt(mBounds.height - offsetY * 2);
										
								} while (OeThing.Get_Distance(Get_PlayerX(), Get_PlayerY(), x, y)
								    <= Get_TuningAsFloat("BLUE_DISTANCE_FROM_PLAYER_MINIMUM")
								    || OeThing.Get_Distance(mBlueLastSpot.x, mBlueLastSpot.y, x, y)
								    <= Get_TuningAsFloat("BLUE_DISTANCE_FROM_LAST_SPOT_MINIMUM")
								    );
								
								// The ghost stays hidden and non-colliding at the new spot until
								// the startup timer runs out.
								Do_SetDrawDisabled(true);
								Get_Body().mIgnoreAllCollision = true;
								Get_Body().ForcePosition(x, y);
								
								mStepBlue = FdThingBossHeartGhost.STEP_BLUE_STARTUP;
								mBlueLastSpot.x = x;
								mBlueLastSpot.y = y;
							}
							break;
					}
					break;
			}
		}
		
		/// <summary>
		/// Runs one frame of the three-phase lunge; collision is enabled so the dash can stop on
		/// obstacles, and the monster graphic with a blinking color marks the attack.
		/// </summary>
		public void LungeCode()
		{	
			// We may want to hit people by accident this time
			Get_Body().mIgnoreAllCollision = false;
			
			SetMonsterGraphic();
			Do_SetColorByModulo(_mColorGhostlyBlink, 3, 0);
			
			switch (mStepLunge) {
				case FdThingBossHeartGhost.STEP_LUNGE_STARTUP:
					
					if (mTimerLungeStartup.mCurrentFrame == 0) {
						Do_PlaySound("bossHeartGhostTelegraph");
					}
					
					// The ghost tracks the player until ten frames before startup ends; on exactly
					// that frame it locks angle and starting speed, so the last ten frames
					// telegraph a fixed direction. With a 40-frame limit it faces the player
					// through frame 30 and aims at frame 30.
					if (mTimerLungeStartup.mCurrentFrame <= mTimerLungeStartup.mFrameLimit - 10) {
						Do_FacePlayer();
					}
					
					if (mTimerLungeStartup.mCurrentFrame == mTimerLungeStartup.mFrameLimit - 10) {
						mLungeVelocity = Get_TuningAsFloat("LUNGE_STARTING_SPEED");
						mAngle = Get_AngleToPlayer();
					}
					
					if (mTimerLungeStartup.Update())
					{
						mStepLunge = STEP_LUNGE_ACTION;
					}
					break;
				
				case FdThingBossHeartGhost.STEP_LUNGE_ACTION:
					
					// Animation time limit is 2 while dashing and set back to 6 in cooldown.
					Get_CurrentAnimation(0).SetTimeLimit(2);
					
					bool hitCollision = Get_Kit().HasTouchedCollision();
					
					// The dash stops on any collision or once deceleration brings speed to zero or
					// below; only a collision shakes the camera.
					if (hitCollision || mLungeVelocity <= 0) {
						
						if (hitCollision) {
							Do_AddCameraShake(6, 1, 1, 1, 1);
						}
						
						mLungeVelocity = 0;
						mStepLunge = FdThingBossHeartGhost.STEP_LUNGE_COOLDOWN;
						
					} else {
						Do_MoveAtRadianAngle(mAngle, mLungeVelocity);
						mLungeVelocity -= Get_TuningAsFloat("LUNGE_DECEL");
					}
					break;
				
				case FdThingBossHeartGhost.STEP_LUNGE_COOLDOWN:
					
					Get_CurrentAnimation(0).SetTimeLimit(6);
					Do_FacePlayer();
					
					if (mTimerLungeCooldown.Update())
					{
						mStepLunge = STEP_LUNGE_STARTUP;
						// After any lunge a blue ghost resumes in its cooldown, so it teleports
						// when that timer ends instead of circling on from where the lunge
						// stopped.
						mStepBlue = STEP_BLUE_COOLDOWN;
						
						mDegree = 180;
						mAngle = 0;

						mIsLunging = false;
						
						// All five timers restart so each phase gets its full duration next time.
						mTimerBlueStartup.Reset();
						mTimerBlueAction.Reset();
						mTimerBlueCooldown.Reset();
						mTimerLungeStartup.Reset();
						mTimerLungeCooldown.Reset();
						
						// figure out where to jump back to
						
						int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
						
						// Picks the track point nearest the ghost's current position, keeping the
						// lower index on ties because the comparison is strict; the green loop
						// resumes from it.
						int indexWithMinimum = -1;
						double minimumDistance = double.MaxValue;
						
						// Get the best spot to go
						for (int i = 0; i < 8; i++) {
							
							int offsetV = tileSize * 2;
							int offsetH = tileSize * 3;
							
							double distance = 0;
							
							switch (i) {							
								case 0:
									distance = Get_DistanceToSomewhere(mBounds.GetCenterX(), mBounds.GetTop() + offsetV);
									break;
									
								case 1:
									distance = Get_DistanceToSomewhere(mBounds.GetRight() - offsetH, mBounds.GetTop() + offsetV);
									break;
									
								case 2:
									distance = Get_DistanceToSomewhere(mBounds.GetRight() - offsetH, mBounds.GetCenterY());
									break;
									
								case 3:
									distance = Get_DistanceToSomewhere(mBounds.GetRight() - offsetH, mBounds.GetBottom() - offsetV);
									break;
									
								case 4:
									distance = Get_DistanceToSomewhere(mBounds.GetCenterX(), mBounds.GetBottom() - offsetV);
									break;
									
								case 5:
									distance = Get_DistanceToSomewhere(mBounds.GetLeft() + offsetH, mBounds.GetBottom() - offsetV);
									break;
									
								case 6:
									distance = Get_DistanceToSomewhere(mBounds.GetLeft() + offsetH, mBounds.GetCenterY());
									break;
									
								case 7:
									distance = Get_DistanceToSomewhere(mBounds.GetLeft() + offsetH, mBounds.GetTop() + offsetV);
									break;
							}
							
							if (distance < minimumDistance) {
								minimumDistance = distance;
								indexWithMinimum = i;
							}
						}
						
						// resume the track from the nearest spot
						mGreenTrackPosition = indexWithMinimum;
					}
					break;
			}
		}
		
		/// <summary>
		/// Lunging ghosts handle facing inside LungeCode; normal ghosts face the player every frame
		/// before moving.
		/// </summary>
		public override void Do_Action()
		{
			base.Do_Action();
			
			if (mIsLunging) {
				LungeCode();
				
			} else {
				Do_FacePlayer();
				NormalCode();
			}
			
			Do_UpdateKit();
		}
	}
}
