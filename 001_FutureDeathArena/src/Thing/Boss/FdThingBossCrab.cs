/*
 * Runs a crab boss as a per-frame state machine. Do_Action skips the move logic during the intro,
 * death and credits phases, refreshes the claw offsets and sprite rotation from mDirection, then
 * hands control to one move method chosen by mMove. Each move walks through its own phases via
 * mStep, advancing on frame timers whose lengths Do_JustStarted reads from tuning, and sets
 * MOVE_CHOOSE again when it ends. MoveChoose draws the next attack from a seeded OeMoveGetter
 * under constraints, or forces a relocate once the current side's attack budget is spent. A
 * relocate walks mDirection around the inset arena rectangle mBounds and then sets mIsVertical,
 * which in turn decides the laser orientation, the cannon spread and which attacks are allowed.
 */
using FutureDeathArena.Thing.Enemy;
using AlreNo.Utils;
using AlreNo.Thing;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossCrab : FdThing
    {

        //move consts
        public const int MOVE_CHOOSE = -1;
        /// <summary>
        /// Values 0 to 5 go to the getter's AddConstraint and are compared with GetMove's result,
        /// so they must stay in the same order as the AddMove calls in the constructor, Laser first
        /// and Star last.
        /// </summary>
        public const int MOVE_LASER = 0;
        public const int MOVE_SPARKLER = 1;
        public const int MOVE_TARGETED = 2;
        public const int MOVE_ROCKET = 3;
        public const int MOVE_CANNON = 4;
        public const int MOVE_STAR = 5;
        /// <summary>
        /// Never registered with the move getter; MoveChoose assigns it directly when the side's
        /// attack budget is used up.
        /// </summary>
        public const int MOVE_RELOCATE = 999;


        //const for relocate[steps in parallel]
        public const int RELOCATE_STEP_STARTUP = 0;
        /// <summary>
        /// Every move's steps start at 0, and MoveChoose sets mStep to 0 when it hands over, so
        /// each move begins in its STARTUP step; the same numbers are reused by every move, so
        /// mStep only has meaning together with mMove.
        /// </summary>
        public const int RELOCATE_STEP_MOVE = 1;
        public const int RELOCATE_STEP_COOLDOWN = 2;

        //const for laser[steps in parallel]
        public const int LASER_STEP_STARTUP = 0;
        public const int LASER_STEP_LASERING = 1;
        public const int LASER_STEP_COOLDOWN = 2;
        public const int LASER_STEP_RETURN = 3;

        //const for sparkler[steps in parallel]
        public const int SPARKLER_STEP_STARTUP = 0;
        public const int SPARKLER_STEP_SPARKLERING = 1;
        public const int SPARKLER_STEP_COOLDOWN = 2;

        //const for targeted[steps in parallel]
        public const int TARGETED_STEP_STARTUP = 0;
        public const int TARGETED_STEP_ATTACKING = 1;
        public const int TARGETED_STEP_COOLDOWN = 2;

        //const for rocket
        public const int ROCKET_STEP_STARTUP = 0;
        public const int ROCKET_STEP_ATTACKING = 1;
        public const int ROCKET_STEP_COOLDOWN = 2;

        //const for cannon
        public const int CANNON_STEP_STARTUP = 0;
        public const int CANNON_STEP_ATTACKING = 1;
        public const int CANNON_STEP_COOLDOWN = 2;

        //const for star
        public const int STAR_STEP_STARTUP = 0;
        public const int STAR_STEP_ATTACKING = 1;
        public const int STAR_STEP_COOLDOWN = 2;
        public const int STAR_STEP_RETURN = 3;

        //The variables
        //the move selector(int)
        public int mMove;

        //check how many moves
        public int mMoveCounter;

        //the current step inside the move
        public int mStep;

        //to check if on the vertical side of the screen(for checking source rect)
        public bool mIsVertical;

        //the getter
        public OeMoveGetter mMoveGetter;


        //variable used for movement[steps left before having to reset]
        public int mMoveRelocateSteps;

        //the direction that the crab will rotate
        public int mMoveRelocateDirection;


        //variable used for laser attacks in the correct direction(based on what "side" is closer)
        public int mMoveLaserAttackDirection;

        //the direction that the crab will move(left or right or up or down)
        public int mMoveLaserMovementDirection;

        //speed increment after every frame(like a pseudo acceleration)
        public float mMoveLaserAccel;

        //the ANGLE values per claw so you can target them separately
        public double mMoveTargetedAngleLeft;
        /// <summary>
        /// Stored aim per claw for the targeted attack, kept across shots so each new aim is
        /// limited relative to the previous one instead of jumping straight to the player.
        /// </summary>
        public double mMoveTargetedAngleRight;

        //counter for bubbles spawned
        public int mMoveCannonCounter;

        //the direction the crab is facing
        public OePoint mDirection;

        //the actual offsets to use for the claws
        public OeVector2 mLeftClaw;
        /// <summary>
        /// These are offsets from the crab's position, not absolute points; UpdateClaws rewrites
        /// both every frame from mMove and mDirection before any move reads them.
        /// </summary>
        public OeVector2 mRightClaw;

        //used for calculating relocating positions
        public OeVector2 mSpot;
        /// <summary>
        /// Do_JustStarted sets mBounds to the room rectangle shrunk by 56 on every side; mSpot is
        /// scratch that SetSpotFromRectangleBoundsBasedOnDirection fills with the point on mBounds
        /// belonging to mDirection.
        /// </summary>
        public OeRectangle mBounds;

        //timers for moves(like cooldowns and startups)
        public OeFrameTimer mTimerMoveChoose;

        /// <summary>
        /// The constructor only allocates these timers, and their durations come from tuning in
        /// Do_JustStarted. Each move advances only the timer for its current step, and Update
        /// returning true ends that step.
        /// </summary>
        public OeFrameTimer mTimerMoveRelocateStartup;
        public OeFrameTimer mTimerMoveRelocateCooldown;

        public OeFrameTimer mTimerMoveLaserStartup;
        public OeFrameTimer mTimerMoveLaserLasering;
        public OeFrameTimer mTimerMoveLaserCooldown;

        public OeFrameTimer mTimerMoveSparklerStartup;
        public OeFrameTimer mTimerMoveSparklerAttack;
        public OeFrameTimer mTimerMoveSparklerCooldown;

        public OeFrameTimer mTimerMoveTargetedStartup;
        public OeFrameTimer mTimerMoveTargetedAttack;
        public OeFrameTimer mTimerMoveTargetedCooldown;

        public OeFrameTimer mTimerMoveRocketStartup;
        public OeFrameTimer mTimerMoveRocketAttack;
        public OeFrameTimer mTimerMoveRocketCooldown;

        public OeFrameTimer mTimerMoveCannonStartup;
        public OeFrameTimer mTimerMoveCannonAttack;
        public OeFrameTimer mTimerMoveCannonCooldown;

        public OeFrameTimer mTimerMoveStarStartup;
        public OeFrameTimer mTimerMoveStarAttack;
        public OeFrameTimer mTimerMoveStarCooldown;


        //animation for the crab's laser attack
        public OeAnimation mAnimationLaserHorizontal;
        /// <summary>
        /// Created on the first start only and rewound on every start; Do_Draw shows the horizontal
        /// sheet when mDirection.x is nonzero and the vertical one when it is zero.
        /// </summary>
        public OeAnimation mAnimationLaserVertical;

        /// <summary>
        /// Registers the six attacks with the move getter, adds the laser's extra body and
        /// configures the boss kit; timer lengths and arena bounds are filled in later by
        /// Do_JustStarted, where tuning and the room are read.
        /// </summary>
        public FdThingBossCrab()
        {
            //initialize the getter
            mMoveGetter = new OeMoveGetter("Crab", 2);
            mMoveGetter.AddMove("Laser");
            mMoveGetter.AddMove("Sparkler");
            mMoveGetter.AddMove("Targeted");
            mMoveGetter.AddMove("Rocket");
            mMoveGetter.AddMove("Cannon");
            mMoveGetter.AddMove("Star");

            //create a "barrier" body used by the laser attack
            OeBody theBarrierBody = Do_ExtraBodyAdd(368, 24);
            theBarrierBody.mType = 70;
            theBarrierBody.mIgnoreBakedCollision = true;
            theBarrierBody.mIgnoreBullets = true;

            //initialize the boss kit
            Do_InitKit();
            Get_Kit().mPermEnemyType = 3;
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mCallbackOnDeath = Callback;

            Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.0f;

            //initialize the timers
            mTimerMoveChoose = new OeFrameTimer();

            mTimerMoveRelocateStartup = new OeFrameTimer();
            mTimerMoveRelocateCooldown = new OeFrameTimer();

            mTimerMoveLaserStartup = new OeFrameTimer();
            mTimerMoveLaserLasering = new OeFrameTimer();
            mTimerMoveLaserCooldown = new OeFrameTimer();

            mTimerMoveSparklerStartup = new OeFrameTimer();
            mTimerMoveSparklerAttack = new OeFrameTimer();
            mTimerMoveSparklerCooldown = new OeFrameTimer();

            mTimerMoveTargetedStartup = new OeFrameTimer();
            mTimerMoveTargetedAttack = new OeFrameTimer();
            mTimerMoveTargetedCooldown = new OeFrameTimer();

            mTimerMoveRocketStartup = new OeFrameTimer();
            mTimerMoveRocketAttack = new OeFrameTimer();
            mTimerMoveRocketCooldown = new OeFrameTimer();

            mTimerMoveCannonStartup = new OeFrameTimer();
            mTimerMoveCannonAttack = new OeFrameTimer();
            mTimerMoveCannonCooldown = new OeFrameTimer();

            mTimerMoveStarStartup = new OeFrameTimer();
            mTimerMoveStarAttack = new OeFrameTimer();
            mTimerMoveStarCooldown = new OeFrameTimer();

            //initialize the values
            mBounds = new OeRectangle();
            mDirection = new OePoint();
            mSpot = new OeVector2();
            mLeftClaw = new OeVector2();
            mRightClaw = new OeVector2();
        }

        /// <summary>
        /// Assigned to the kit's mCallbackOnDeath in the constructor, so the kit decides when it
        /// runs, not Do_Action.
        /// </summary>
        public void Callback(object o)
        {
            Do_PlaySound("genShatter");
            Do_AddParticle("ENEMYWALKERRETALIATORSHIELDBREAK");

            Do_SummonCore();
        }

        //this is called despite the boss being dead(since it takes time for animation)
        public override void Do_JustReset()
        {
            base.Do_JustReset();
            Do_SetImage(0, int.MinValue);
            Do_SetImage(8, int.MinValue);
            Do_SetImage(9, int.MinValue);

            Get_Kit().SetupIntro();

            //make default as right side of screen.
            mDirection.SetRight();
            // In HandleRotation a right facing gives Rotation 270, so the sprite matches the
            // starting side before the first frame; Do_JustStarted's mIsVertical of true agrees
            // with this right facing.
            HandleRotation();
        }

        //initialization code here; or in the Do_Action if the boss is on its intro loop
        public override void Do_JustStarted()
        {
            // Prepares a fresh fight: it seeds randomness, resets every move variable and timer,
            // computes mBounds from the room and starts the boss music, while the starting facing
            // is the one Do_JustReset set.
            base.Do_JustStarted();

            // The seed is set before MoveChoose ever calls Get_SeededRandom, so every pick in this
            // fight draws from the boss seed.
            Do_SetBossSeed();

            // The animations are built on the first start and reused afterwards; ResetAnimation
            // rewinds them on each start.
            if (mAnimationLaserHorizontal == null)
            {
                mAnimationLaserHorizontal = new OeAnimation("bossCrabLaserFiringHorizontal_0", 3);
                mAnimationLaserVertical = new OeAnimation("bossCrabLaserFiringVertical_00", 3);
            }
            mAnimationLaserHorizontal.ResetAnimation();
            mAnimationLaserVertical.ResetAnimation();

            mMove = MOVE_CHOOSE;
            // The counter starts at 1, not 0. With mIsVertical true the limit is 2, so the first
            // pick raises it to 2 and the next MoveChoose forces a relocate, giving one opening
            // attack. After each relocate the counter is 0, which allows two attacks on a left or
            // right side and one on a top or bottom side.
            mMoveCounter = 1;
            mStep = 0;
            mIsVertical = true;
            mMoveGetter.Reset();

            mMoveRelocateSteps = 0;
            // Zeroed and then immediately restored to 2 by RestoreSteps, which is the number of
            // legs each relocate walks.
            RestoreSteps();
            mMoveRelocateDirection = 1;

            mMoveLaserAttackDirection = 0;
            mMoveLaserMovementDirection = 0;
            mMoveLaserAccel = 0;

            mMoveTargetedAngleLeft = 0;
            mMoveTargetedAngleRight = 0;

            mMoveCannonCounter = 0;

            mLeftClaw.Reset();
            mRightClaw.Reset();

            mSpot.Reset();
            mBounds.Reset();
            OeRectangle theOrigBounds = Get_RoomRectangle();
            // Each edge is inset by 32 plus 24. For a room spanning 0 to 640 across, mBounds.x is
            // 56 and the width is 640 - 56 - 56 = 528, so the right edge sits at 584.
            mBounds.x = theOrigBounds.GetLeft() + 32 + 24;
            mBounds.y = theOrigBounds.GetTop() + 32 + 24;
            mBounds.width = theOrigBounds.GetRight() - 32 - 24 - mBounds.x;
            mBounds.height = theOrigBounds.GetBottom() - 32 - 24 - mBounds.y;

            // Every timer is reloaded from tuning on each start; the choose timer sets the pause
            // before each pick.
            Do_ResetFrameTimer(mTimerMoveChoose, Get_TuningAsInt("MOVE_CHOOSE_FRAMES_MOVE"));

            Do_ResetFrameTimer(mTimerMoveRelocateStartup, Get_TuningAsInt("MOVE_RELOCATE_FRAMES_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveRelocateCooldown, Get_TuningAsInt("MOVE_RELOCATE_FRAMES_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveLaserStartup, Get_TuningAsInt("MOVE_LASER_FRAMES_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveLaserLasering, Get_TuningAsInt("MOVE_LASER_FRAMES_LASERING"));
            Do_ResetFrameTimer(mTimerMoveLaserCooldown, Get_TuningAsInt("MOVE_LASER_FRAMES_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveSparklerStartup, Get_TuningAsInt("MOVE_SPARKLER_FRAMES_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveSparklerAttack, Get_TuningAsInt("MOVE_SPARKLER_FRAMES_ATTACK"));
            Do_ResetFrameTimer(mTimerMoveSparklerCooldown, Get_TuningAsInt("MOVE_SPARKLER_FRAMES_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveTargetedStartup, Get_TuningAsInt("MOVE_TARGETED_FRAMES_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveTargetedAttack, Get_TuningAsInt("MOVE_TARGETED_FRAMES_ATTACK"));
            Do_ResetFrameTimer(mTimerMoveTargetedCooldown, Get_TuningAsInt("MOVE_TARGETED_FRAMES_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveRocketStartup, Get_TuningAsInt("MOVE_ROCKET_FRAMES_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveRocketAttack, Get_TuningAsInt("MOVE_ROCKET_FRAMES_ATTACK"));
            Do_ResetFrameTimer(mTimerMoveRocketCooldown, Get_TuningAsInt("MOVE_ROCKET_FRAMES_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveCannonStartup, Get_TuningAsInt("MOVE_CANNON_FRAMES_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveCannonAttack, Get_TuningAsInt("MOVE_CANNON_FRAMES_ATTACK"));
            Do_ResetFrameTimer(mTimerMoveCannonCooldown, Get_TuningAsInt("MOVE_CANNON_FRAMES_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveStarStartup, Get_TuningAsInt("MOVE_STAR_FRAMES_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveStarAttack, Get_TuningAsInt("MOVE_STAR_FRAMES_ATTACK"));
            Do_ResetFrameTimer(mTimerMoveStarCooldown, Get_TuningAsInt("MOVE_STAR_FRAMES_COOLDOWN"));

            Do_PlayBossMusic("miscThemeBossOcean");

            // The crab is marked as an enemy and put on the bullet collision engine only after all
            // of its state is set.
            Do_SetAsEnemy();
            Do_SetAsUsingBulletCollisionEngine();
        }

        /// <summary>
        /// Beyond the base drawing, this draws only the beam sprite, while the crab is alive and
        /// the laser move is in LASERING or COOLDOWN, the same steps in which UpdateLaser keeps the
        /// barrier body following the crab.
        /// </summary>
        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            //draw the actual laser sprite
            if (Get_Kit().mIsDead == false && mMove == MOVE_LASER)
            {
                if (mStep == LASER_STEP_LASERING || mStep == LASER_STEP_COOLDOWN)
                {
                    // The sprite follows the barrier body, interpolated by delta between its
                    // current and last render position, and each facing subtracts its own fixed
                    // offsets to line the sheet up with the body.
                    OeBody theBarrierBody = Get_ExtraBody(0);
                    float theX = (float)OeGlobals.GetInterpolated(delta, theBarrierBody.GetPositionX(), theBarrierBody.GetLastRenderPositionX());
                    float theY = (float)OeGlobals.GetInterpolated(delta, theBarrierBody.GetPositionY(), theBarrierBody.GetLastRenderPositionY());
                    // mDirection.x is tested first, so a corner facing with a nonzero x uses the
                    // horizontal sheet. The x == 1 and y == -1 cases use the longer Draw overload
                    // with one trailing flag set, and the other two cases draw the sheet as
                    // loaded.
                    if (mDirection.x == -1)
                    {
                        mAnimationLaserHorizontal.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 0.5f, false, false, null, theX - 193, theY - 15);
                    }
                    else if (mDirection.x == 1)
                    {
                        mAnimationLaserHorizontal.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 0.5f, false, false, null, theX - 183, theY - 15, 1, 1, 0, true, false);
                    }
                    else if (mDirection.y == -1)
                    {
                        mAnimationLaserVertical.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 0.5f, false, false, null, theX - 15, theY - 89, 1, 1, 0, false, true);
                    }
                    else if (mDirection.y == 1)
                    {
                        mAnimationLaserVertical.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 0.5f, false, false, null, theX - 15, theY - 79);
                    }
                }
            }
        }

        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            // After the base HUD, the kit's boss bar is drawn with an empty caption.
            base.Do_DrawHud(spriteBatch);
            Get_Kit().DrawBossBar(spriteBatch, "");
        }


        /// <summary>
        /// Both sheets advance together even though only one is drawn, so they stay in step
        /// whichever orientation the next laser uses.
        /// </summary>
        public void UpdateLaserAnimation()
        {
            mAnimationLaserHorizontal.Update();
            mAnimationLaserVertical.Update();
        }

        //normal boss action code here; make sure you update the kit at the end if you don't immediately return
        public override void Do_Action()
        {
            // Order matters here. The intro and death loops return before the move logic and
            // before Do_UpdateKit, and so does the credits sequence. Claw offsets and rotation are
            // refreshed before the switch, so each move reads offsets that match its mMove and the
            // current mDirection.
            base.Do_Action();

            if (Get_Kit().IntroLoop())
            {
                return;
            }

            if (Get_Kit().DeathLoop())
            {
                // During death the tint is forced back to white, replacing any yellow flash left
                // from the sparkler, and claw layers 8 and 9 are blanked.
                Do_SetColor(OeColor.WHITE);
                Do_SetImage(8, int.MinValue);
                Do_SetImage(9, int.MinValue);
                return;
            }

            if (Is_CreditsSequence()) return;

            mMoveGetter.Update();
            UpdateClaws();

            HandleRotation();

            // mMove holds -1, 0 to 5 or 999; any other value runs no move, but the kit still
            // updates below.
            switch (mMove)
            {
                case MOVE_CHOOSE: MoveChoose(); break;
                case MOVE_RELOCATE: MoveRelocate(); break;

                case MOVE_LASER: MoveLaser(); break;
                case MOVE_SPARKLER: MoveSparkler(); break;
                
                case MOVE_TARGETED: MoveTargeted(); break;
                case MOVE_ROCKET: MoveRocket(); break;
                case MOVE_CANNON: MoveCannon(); break;
                case MOVE_STAR: MoveStar(); break;
            }

            Do_UpdateKit();
        }

        /// <summary>
        /// Maps the eight facings onto four sprite angles. Each diagonal takes the angle of the
        /// side before it going clockwise: (-1,-1) gets left's 90, (1,-1) up's 180, (1,1) right's
        /// 270 and (-1,1) down's 0. A (0,0) facing matches no line and keeps the previous Rotation.
        /// </summary>
        public void HandleRotation()
        {
            if ((mDirection.x == -1 && mDirection.y == 0) || (mDirection.x == -1 && mDirection.y == -1)) Rotation = 90;
            if ((mDirection.x == 0 && mDirection.y == -1) || (mDirection.x == 1 && mDirection.y == -1)) Rotation = 180;
            if ((mDirection.x == 1 && mDirection.y == 0) || (mDirection.x == 1 && mDirection.y == 1)) Rotation = 270;
            if ((mDirection.x == 0 && mDirection.y == 1) || (mDirection.x == -1 && mDirection.y == 1)) Rotation = 0;
        }

        /// <summary>
        /// Writes into spot the point of rect on the side or corner named by point: a side gives
        /// the centre of that edge and a corner gives the corner itself. For bounds spanning 56 to
        /// 584 across and 56 to 424 down, a right facing gives (584, 240). If point matches none of
        /// the eight checks, spot keeps its old value.
        /// </summary>
        public void SetSpotFromRectangleBoundsBasedOnDirection(OeVector2 spot, OePoint point, OeRectangle rect)
        {
            if (point.IsUp())
            {
                spot.x = rect.GetCenterX();
                spot.y = rect.GetTop();
            }

            if (point.IsUpRight())
            {
                spot.x = rect.GetRight();
                spot.y = rect.GetTop();
            }

            if (point.IsRight())
            {
                spot.x = rect.GetRight();
                spot.y = rect.GetCenterY();
            }

            if (point.IsDownRight())
            {
                spot.x = rect.GetRight();
                spot.y = rect.GetBottom();
            }

            if (point.IsDown())
            {
                spot.x = rect.GetCenterX();
                spot.y = rect.GetBottom();
            }

            if (point.IsDownLeft())
            {
                spot.x = rect.GetLeft();
                spot.y = rect.GetBottom();
            }

            if (point.IsLeft())
            {
                spot.x = rect.GetLeft();
                spot.y = rect.GetCenterY();
            }

            if (point.IsUpLeft())
            {
                spot.x = rect.GetLeft();
                spot.y = rect.GetTop();
            }
        }

        /// <summary>
        /// Two legs per relocate. The count is restored at the end of each relocate so the next one
        /// starts full.
        /// </summary>
        public void RestoreSteps()
        {
            mMoveRelocateSteps = 2;
        }

        /// <summary>
        /// Runs while mMove is MOVE_CHOOSE. It shows the idle images every frame and acts only when
        /// the choose timer fires, then either starts a relocate or draws an attack; in both cases
        /// it sets mStep to 0 so the new move begins at its startup.
        /// </summary>
        public void MoveChoose()
        {

            Do_SetImage(0, 0);
            Do_SetImage(8, 0);
            Do_SetImage(9, 0);

            if (mTimerMoveChoose.Update())
            {
                // The attack budget per side: 2 on a left or right side, 1 on a top or bottom
                // side.
                int theLimit = 2;
                if (!mIsVertical) theLimit = 1;

                //if this move has moved too frequently, then make it relocate
                if (mMoveCounter >= theLimit)
                {
                    // The counter is zeroed here so that, after the relocate returns to
                    // MOVE_CHOOSE, attacks are counted afresh for the new side.
                    mMove = MOVE_RELOCATE;
                    mMoveCounter = 0;
                }

                //otherwise, do random checks by constraining certain moves so they don't happen
                else
                {

                    // On the very first pick, five of the six registered moves are constrained,
                    // which leaves Sparkler as the only option.
                    if (mMoveGetter.mTotalMovesCounter == 0)
                    {
                        mMoveGetter.AddConstraint(MOVE_LASER); //first move cannot be a laser attack
                        mMoveGetter.AddConstraint(MOVE_TARGETED);
                        mMoveGetter.AddConstraint(MOVE_ROCKET);
                        mMoveGetter.AddConstraint(MOVE_CANNON);
                        mMoveGetter.AddConstraint(MOVE_STAR);
                    }

                    else
                    {

                        // While the getter's move total is 1 or 2, Star stays constrained. On a
                        // top or bottom side Targeted and Star are also excluded; MoveStar itself
                        // gives up on such a side.
                        if (mMoveGetter.mTotalMovesCounter < 3)
                        {
                            mMoveGetter.AddConstraint(MOVE_STAR);
                        }

                        if (!mIsVertical)
                        {
                            mMoveGetter.AddConstraint(MOVE_TARGETED);
                            mMoveGetter.AddConstraint(MOVE_STAR);
                        }

                        if (mMove == MOVE_CANNON || mMove == MOVE_ROCKET)
                        {
                            //no cannon or rocket right after another one
                            mMoveGetter.AddConstraint(MOVE_CANNON);
                            mMoveGetter.AddConstraint(MOVE_ROCKET);
                        }


                    }

                    // The drawn move replaces mMove, so the switch in Do_Action runs it from the
                    // next frame.
                    mMove = mMoveGetter.GetMove(Get_SeededRandom());

                    mMoveCounter++;

                }

                mStep = 0;

            }

        }


        //sets the claw offsets based on the current move and the direction the crab is facing
        public void UpdateClaws()
        {
            // 16 and 34 are the default base offsets, used by choose, laser, star and relocate.
            // Before orientation, theX is the distance out from the crab's side and theY the
            // sideways spread between the claws.
            int theX = 16;
            int theY = 34;

            if (mMove == MOVE_CHOOSE)
            {
                theX = 16;
                theY = 34;
            }
            else if (mMove == MOVE_LASER)
            {
                theX = 16;
                theY = 34;
            }
            else if (mMove == MOVE_SPARKLER)
            {
                theX = 24;
                theY = 30;
            }
            else if (mMove == MOVE_TARGETED)
            {
                theX = 34;
                theY = 28;
            }
            else if (mMove == MOVE_ROCKET)
            {
                theX = 20;
                theY = 20;
            }
            else if (mMove == MOVE_CANNON)
            {
                theX = 0;
                theY = 8;
            }
            else if (mMove == MOVE_STAR)
            {
                theX = 16;
                theY = 34;
            }
            else if (mMove == MOVE_RELOCATE)
            {
                theX = 16;
                theY = 34;
            }

            // Pass 0 writes the right claw and pass 1 the left. When mDirection.x is nonzero, theX
            // is signed by -mDirection.x and theY spreads the claws along y; on a top or bottom
            // side the two values swap roles. Example during a laser: facing right gives right
            // (-16, 34) and left (-16, -34), and facing up gives right (34, 16) and left (-34,
            // 16).
            for (int i = 0; i < 2; i++)
            {
                int xPoint = theX;
                int yPoint = theY;

                int directionHorizontal = -mDirection.x;
                int directionVertical = (i == 1) ? -1 : 1;

                //depending on if it's sides or the rest
                if (mDirection.x == 0)
                {
                    xPoint = theY;
                    yPoint = theX;
                    directionHorizontal = (i == 1) ? -1 : 1;
                    directionVertical = -mDirection.y;
                }

                OeVector2 theChosenClaw = (i == 0) ? mRightClaw : mLeftClaw;
                theChosenClaw.x = xPoint * directionHorizontal;
                theChosenClaw.y = yPoint * directionVertical;
            }
        }

        //star attacks follow the player vertically while shooting walls of bullets from the claws and slower bullets at the player
        public void MoveStar()
        {
            // The star attack runs in four phases: a wait, an attack that tracks the player along
            // the side, a cooldown, then a walk back to the side's spot, needed because the
            // tracking moved the crab.
            switch (mStep)
            {

                case STAR_STEP_STARTUP:

                    Do_SetImage(8, 5);
                    Do_SetImage(9, 5);
                    if (mTimerMoveStarStartup.Update())
                    {
                        Do_PlaySound("bossCrabDirect");
                        mStep = STAR_STEP_ATTACKING;
                    }

                    //if not on a vertical side, go back to choosing
                    if (!mIsVertical)
                    {
                        // This check runs on every startup frame after the timer update, so on a
                        // top or bottom side the move ends before any bullet; MoveChoose sets
                        // mStep to 0 when it next picks.
                        mMove = MOVE_CHOOSE;
                        return;
                    }

                    break;

                case STAR_STEP_ATTACKING:

                    //movement speed
                    float movementSpeed = Get_TuningAsFloat("MOVE_STAR_MOVEMENT_SPEED");

                    //directions
                    //first for the option to move; this prevents the boss going off screen
                    int playerDirection = Get_DirectionToPlayerY();

                    bool canMove = true;

                    // canMove is cleared when the next step toward the player would pass within 18
                    // of the top or bottom of mBounds. It is also cleared for the first 60 frames
                    // of the attack, so the crab holds still before it starts following.
                    int buffer = 18;

                    float realY = Get_Y();
                    if (playerDirection == 1 && realY + movementSpeed > mBounds.GetBottom() - buffer) canMove = false;
                    if (playerDirection == -1 && realY - movementSpeed < mBounds.GetTop() + buffer) canMove = false;

                    //tolerance time before the crab starts following
                    if (mTimerMoveStarAttack.mCurrentFrame < 60) canMove = false;

                    //deal with player movement ticking
                    if (canMove && Get_DistanceToPlayerY() > 6f)
                    {
                        // Tracking needs the player more than 6 away vertically, so small
                        // differences leave the idle image 0. The moving image depends on both
                        // axes: player left-and-below or right-and-above picks image 1, the other
                        // two cases image 2, and a player level horizontally sets no moving image.
                        if (Get_DirectionToPlayerX() < 0)
                        {
                            if (playerDirection == 1)
                            {
                                Do_SetImage(0, 1);
                                Do_SetAnimationTimeLimit(0, 1, 9);
                            }
                            else
                            {
                                Do_SetImage(0, 2);
                                Do_SetAnimationTimeLimit(0, 2, 9);
                            }
                        }

                        if (Get_DirectionToPlayerX() > 0)
                        {
                            if (playerDirection == 1)
                            {
                                Do_SetImage(0, 2);
                                Do_SetAnimationTimeLimit(0, 2, 9);
                            }
                            else
                            {
                                Do_SetImage(0, 1);
                                Do_SetAnimationTimeLimit(0, 1, 9);
                            }
                        }

                        Do_Move(0, playerDirection, movementSpeed);
                    }
                    else
                    {
                        Do_SetImage(0, 0);
                    }

                    //secondary for the attacks
                    if (mTimerMoveStarAttack.mCurrentFrame != 0)
                    {
                        // Frame 0 is skipped because 0 is a multiple of every frequency. Both star
                        // frequencies must be nonzero, since a modulo by zero throws
                        // DivideByZeroException.
                        if (mTimerMoveStarAttack.mCurrentFrame % Get_TuningAsInt("MOVE_STAR_FAST_BULLET_FREQUENCY") == 0)
                        {
                            float tempSpeedFast = Get_TuningAsFloat("MOVE_STAR_FAST_BULLET_SPEED");

                            for (int i = 0; i < 2; i++)
                            {

                                OeVector2 theClaw = ((i == 0) ? (mLeftClaw) : (mRightClaw));

                                //the wall grows over time
                                int maxYFast = 5 - (mTimerMoveStarAttack.mCurrentFrame / 10) - 1;
                                // maxYFast is 4 - frame / 10 with integer division, clamped at 0,
                                // and indices 4 down to maxYFast each fire one bullet. So frames 1
                                // to 9 give each claw 1 bullet, frames 10 to 19 give 2, and from
                                // frame 40 on each claw fires 5.
                                maxYFast = OeMath.Max(maxYFast, 0);

                                for (int theFirstIterator = 4; theFirstIterator >= maxYFast; theFirstIterator--)
                                {

                                    //bullets are spaced in increments of 16
                                    int formulaFast = 16 * theFirstIterator;

                                    // The left claw (pass 0) stacks its bullets in the negative y
                                    // direction and the right claw in the positive. Index 4 fires
                                    // first at 64 from the claw, and later frames add 48, 32, 16
                                    // and 0, so the wall fills in back toward the claw.
                                    float theOffsetYFast = theClaw.y + ((i == 0) ? -1 * formulaFast : formulaFast);
                                    float theOffsetXFast = Get_X() + theClaw.x;
                                    float theRealYFast = Get_Y() + theOffsetYFast;


                                    // Only y is checked: bullets more than 24 above or 23 below
                                    // mBounds are dropped, which clips the wall near the arena
                                    // edges.
                                    if (theRealYFast > mBounds.GetTop() - 24 && theRealYFast < mBounds.GetBottom() + 23)
                                    {
                                        // Every bullet in the wall shares one heading,
                                        // mDirection's degree plus 90 converted to radians, at the
                                        // fast tuning speed.
                                        Do_ShootBulletAbsolute(theOffsetXFast, theRealYFast, STR_DEFAULT_ENEMY_BULLET, false, OeMath.ToRadians(mDirection.GetDegree() + 90),
                                            tempSpeedFast, 0, 0, 0);
                                    }

                                }

                            }
                        }

                        // The slow shot has its own frequency, so on frames that are multiples of
                        // both frequencies, both volleys fire.
                        if (mTimerMoveStarAttack.mCurrentFrame % Get_TuningAsInt("MOVE_STAR_SLOW_BULLET_FREQUENCY") == 0)
                        {
                            float tempSpeedSlow = Get_TuningAsFloat("MOVE_STAR_SLOW_BULLET_SPEED");
                            Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, tempSpeedSlow, 0, 0);
                        }
                    }



                    //typical means of ending the step/move
                    if (mTimerMoveStarAttack.Update())
                    {
                        // When the attack timer ends, the body image returns to idle; the claw
                        // layers keep the star image until the cooldown ends.
                        Do_SetImage(0, 0);
                        mStep = STAR_STEP_COOLDOWN;
                    }

                    break;

                case STAR_STEP_COOLDOWN:

                    if (mTimerMoveStarCooldown.Update())
                    {
                        Do_SetImage(8, 0);
                        Do_SetImage(9, 0);
                        mStep = STAR_STEP_RETURN;
                    }

                    break;

                case STAR_STEP_RETURN:

                    // The star attack does not change mDirection, so this targets the same side
                    // spot and walks back at the shared movement speed before the next pick.
                    SetSpotFromRectangleBoundsBasedOnDirection(mSpot, mDirection, mBounds);
                    if (Do_MoveSomewhere(mSpot.x, mSpot.y, GetMovementSpeed()))
                    {
                        mMove = MOVE_CHOOSE;
                    }

                    break;
            }
        }


        //cannon attacks shoot bubbles one after the other, fanning out alternately to each side
        public void MoveCannon()
        {
            // The cannon runs in three phases: startup clears old bubbles, the attack phase fires
            // one bubble per attack-timer expiry until the limit, and cooldown returns to
            // choosing.
            switch (mStep)
            {

                case CANNON_STEP_STARTUP:

                    Do_SetImage(8, 3);
                    Do_SetImage(9, 3);
                    // This runs on every startup frame, so bubbles left from an earlier cannon
                    // move are removed with the named smoke effect before new ones appear.
                    Do_DestroySummonsByName("ENEMY_BOSS_CRAB_BUBBLE", "GENMEDEXPLOSIONSMOKE");
                    if (mTimerMoveCannonStartup.Update())
                    {
                        mStep = CANNON_STEP_ATTACKING;
                    }

                    break;

                case CANNON_STEP_ATTACKING:

                    if (Is_LevelFrameCountModulo(2, 0)) //every frame causes too many particles
                    {
                        Do_AddParticles("BUBBLESIX", 4, Get_X(), Get_Y());
                    }

                    //cooldown between each projectile
                    if (mTimerMoveCannonAttack.Update())
                    {

                        //if the cannon attacked enough, then cooldown
                        if (mMoveCannonCounter >= Get_TuningAsInt("MOVE_CANNON_BUBBLE_LIMIT"))
                        {
                            // The limit is checked before spawning, so with a limit of 5 bubbles
                            // fire at counts 0 to 4 and the sixth expiry switches to cooldown
                            // without firing. This break leaves the switch, not only the if, and
                            // the zeroed counter is ready for the next cannon move.
                            mMoveCannonCounter = 0;
                            mStep = CANNON_STEP_COOLDOWN;
                            break;
                        }

                        // Base angles are up 180, right 270, down 0 and left 90 degrees, then 90
                        // is subtracted, so a crab facing right fires along 180 degrees before any
                        // spread.
                        float theTempDegree = 0;

                        if (mDirection.IsUp()) theTempDegree = 180;
                        else if (mDirection.IsRight()) theTempDegree = 270;
                        else if (mDirection.IsDown()) theTempDegree = 0;
                        else if (mDirection.IsLeft()) theTempDegree = 90;

                        //-90 for the radian angle conversion
                        theTempDegree -= 90;

                        double theTempRadians = OeMath.ToRadians(theTempDegree);

                        int theOffset = 0;

                        // The spread step is read from a different tuning key depending on
                        // mIsVertical, so left/right sides and top/bottom sides can be tuned
                        // apart.
                        if (mIsVertical) theOffset = Get_TuningAsInt("MOVE_CANNON_BUBBLE_OFFSET_HORIZONTAL");
                        else theOffset = Get_TuningAsInt("MOVE_CANNON_BUBBLE_OFFSET_VERTICAL");

                        //alternate the spread to each side, growing every other bubble
                        if (mMoveCannonCounter > 0)
                        {
                            // Bubble n gets an offset of theOffset times floor((n + 1) / 2), added
                            // when n is even and subtracted when n is odd. With an offset of 10,
                            // bubble 0 goes straight, then -10, +10, -20 and +20 degrees, fanning
                            // out to alternate sides.
                            int theFactor = (int)OeMath.Floor((mMoveCannonCounter + 1) / 2f);
                            double theResult = OeMath.ToRadians(theOffset * theFactor);
                            if (mMoveCannonCounter % 2 == 0)
                            {
                                theTempRadians += theResult;
                            }
                            else
                            {
                                theTempRadians -= theResult;
                            }
                        }

                        // The bubble starts at the crab's centre, not a claw. The cast requires
                        // ENEMY_BOSS_CRAB_BUBBLE to build an FdThingBossCrabBubble, or it throws
                        // InvalidCastException. Direction and speed are set before Do_AddSummon.
                        OeThing theMissile = Do_BuildSummon(Get_X(), Get_Y(), true, null, "ENEMY_BOSS_CRAB_BUBBLE");
                        FdThingBossCrabBubble theThingBubble = (FdThingBossCrabBubble)theMissile;
                        theThingBubble.mDirectionX = (float)OeThing.Get_VectorFromRadianAngleX(theTempRadians);
                        theThingBubble.mDirectionY = (float)OeThing.Get_VectorFromRadianAngleY(theTempRadians);
                        theThingBubble.mSpeed = Get_TuningAsFloat("MOVE_CANNON_BUBBLE_SPEED");
                        Do_AddSummon(theMissile);

                        mMoveCannonCounter++;

                    }

                    break;

                case CANNON_STEP_COOLDOWN:
                    if (mTimerMoveCannonCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;

            }
        }


        //rocket attacks cause a succession of missiles heading towards their respective side;
        public void MoveRocket()
        {
            // The rocket runs in three phases: startup clears old missiles, the attack phase
            // launches a pair on every multiple of the rocket frequency while the attack timer
            // runs, and cooldown returns to choosing.
            switch (mStep)
            {

                case ROCKET_STEP_STARTUP:

                    Do_SetImage(8, 4);
                    Do_SetImage(9, 4);
                    Do_DestroySummonsByName("ENEMY_BOSS_CRAB_MISSILE", "GENMEDEXPLOSIONSMOKE");
                    if (mTimerMoveRocketStartup.Update())
                    {
                        mStep = ROCKET_STEP_ATTACKING;
                    }

                    break;

                case ROCKET_STEP_ATTACKING:

                    // Frame 0 is skipped because it is a multiple of any frequency, and the
                    // frequency must be nonzero for the modulo.
                    if (mTimerMoveRocketAttack.mCurrentFrame != 0)
                    {
                        int theModulo = Get_TuningAsInt("MOVE_ROCKET_ROCKET_FREQUENCY");
                        if (mTimerMoveRocketAttack.mCurrentFrame % theModulo == 0)
                        {

                            Do_SetImageForced(9, 4);

                            Do_PlaySound("enemyMissileLauncherLaunch");

                            // Pass 0 is the left claw and pass 1 the right. Each missile starts at
                            // its claw's world position and is cast to FdThingEnemyMissile, which
                            // the named summon must build.
                            for (int i = 0; i < 2; i++)
                            {
                                OeVector2 theChosenClaw = (i == 0) ? mLeftClaw : mRightClaw;

                                OeThing theMissile = Do_BuildSummon(Get_X() + theChosenClaw.x, Get_Y() + theChosenClaw.y, true, null, "ENEMY_BOSS_CRAB_MISSILE");
                                FdThingEnemyMissile theThingMissile = (FdThingEnemyMissile)theMissile;

                                // Setup gets unit components, and the real speed comes from mSpeed
                                // below. When mDirection.x is nonzero, x is -mDirection.x and y is
                                // -1 or +1; on a top or bottom side the roles swap. The sideways
                                // sign matches the sign of the claw's own offset from UpdateClaws,
                                // so the pair spread apart: facing right gives left (-1, -1) and
                                // right (-1, 1).
                                int theSpeed = 1;

                                if (mDirection.x != 0)
                                {
                                    int yDir = ((i == 0) ? -1 : 1);
                                    theThingMissile.Setup(-mDirection.x * theSpeed, yDir * theSpeed);
                                }
                                else
                                {
                                    int yDir = ((i == 0) ? -1 : 1);
                                    theThingMissile.Setup(yDir * theSpeed, -mDirection.y * theSpeed);
                                }

                                theThingMissile.mSpeed = Get_TuningAsFloat("MOVE_ROCKET_ROCKET_SPEED");
                                Do_AddSummon(theMissile);


                            }

                        }
                    }

                    if (mTimerMoveRocketAttack.Update())
                    {
                        mStep = ROCKET_STEP_COOLDOWN;
                    }

                    break;

                case ROCKET_STEP_COOLDOWN:

                    if (mTimerMoveRocketCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }

                    break;

            }

        }

        /// <summary>
        /// The angle is measured from the claw's world position, the crab position plus the offset,
        /// to the player. It feeds both the startup aim and each shot's limited update.
        /// </summary>
        public double GetLeftClawAngle()
        {
            return OeThing.Get_Angle(Get_X() + mLeftClaw.x, Get_Y() + mLeftClaw.y, Get_PlayerX(), Get_PlayerY());
        }

        public double GetRightClawAngle()
        {
            return OeThing.Get_Angle(Get_X() + mRightClaw.x, Get_Y() + mRightClaw.y, Get_PlayerX(), Get_PlayerY());
        }

        //claw-specific aimed attacks.  It aims at the player;
        public void MoveTargeted()
        {
            // The targeted attack runs in three phases: startup captures each claw's aim at the
            // player, the attack phase fires limited-turn shots at the tuned frequency, and
            // cooldown returns to choosing.
            switch (mStep)
            {
                case TARGETED_STEP_STARTUP:

                    Do_SetImage(8, 7);
                    Do_SetImage(9, 7);
                    if (mTimerMoveTargetedStartup.Update())
                    {
                        Do_PlaySound("bossCrabTargeted");
                        mStep = TARGETED_STEP_ATTACKING;
                        // The aims are captured as the attack begins, so the first shot's turn
                        // limit is measured from where the player was at that moment.
                        mMoveTargetedAngleLeft = GetLeftClawAngle();
                        mMoveTargetedAngleRight = GetRightClawAngle();
                    }

                    break;

                case TARGETED_STEP_ATTACKING:

                    if (mTimerMoveTargetedAttack.mCurrentFrame != 0)
                    {
                        int theModulo = Get_TuningAsInt("MOVE_TARGETED_BULLET_FREQUENCY");
                        if (mTimerMoveTargetedAttack.mCurrentFrame % theModulo == 0)
                        {
                            float theBulletSpeed = Get_TuningAsFloat("MOVE_TARGETED_BULLET_SPEED");

                            //limit on how far the aim can rotate per shot
                            float theLimit = Get_TuningAsFloat("MOVE_TARGETED_ROTATION_LIMIT");

                            double theLeftAngle = GetLeftClawAngle();
                            double theRightAngle = GetRightClawAngle();

                            // Each stored aim is replaced by Get_LimitedAngle of the fresh angle
                            // against the stored one with the tuning limit. The bullet uses that
                            // result, and it is kept for the next shot.
                            mMoveTargetedAngleLeft = Get_LimitedAngle(theLeftAngle, mMoveTargetedAngleLeft, theLimit);
                            mMoveTargetedAngleRight = Get_LimitedAngle(theRightAngle, mMoveTargetedAngleRight, theLimit);


                            //when one handed, the claws take turns
                            bool isOneHand = Get_TuningAsInt("MOVE_TARGETED_IS_ONE_HAND") == 1;

                            // With one-hand mode on, the claws alternate in a 180-frame cycle:
                            // remainders 0 to 89 fire the right claw and 90 to 179 the left. So
                            // frame 45 fires right, frame 120 left, and frame 200 (remainder 20)
                            // right again. With it off, both claws fire every shot.
                            int theConstant = 180;
                            bool isOtherSide = (mTimerMoveTargetedAttack.mCurrentFrame % theConstant >= theConstant / 2);

                            if (!isOneHand || isOtherSide)
                            {
                                Do_ShootBullet(false, mMoveTargetedAngleLeft, theBulletSpeed, mLeftClaw.x, mLeftClaw.y);
                            }
                            if (!isOneHand || !isOtherSide)
                            {
                                Do_ShootBullet(false, mMoveTargetedAngleRight, theBulletSpeed, mRightClaw.x, mRightClaw.y);
                            }
                        }

                    }

                    if (mTimerMoveTargetedAttack.Update())
                    {
                        mStep = TARGETED_STEP_COOLDOWN;
                    }

                    break;

                case TARGETED_STEP_COOLDOWN:

                    if (mTimerMoveTargetedCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }

                    break;
            }
        }

        //bullets from both claws with an angle that turns each shot
        public void MoveSparkler()
        {
            // The sparkler runs in three phases: a flashing startup, a rotating twin stream, and a
            // cooldown that resets the tint.
            switch (mStep)
            {
                case SPARKLER_STEP_STARTUP:

                    Do_SetImage(8, 2);
                    Do_SetImage(9, 2);

                    // The yellow flash is reapplied every frame during startup and firing, and the
                    // cooldown sets white so the crab does not keep the flash colour.
                    Do_SetColorByModuloOverHalf(OeColor.YELLOW, 5);

                    if (mTimerMoveSparklerStartup.Update())
                    {
                        Do_PlaySound("bossCrabSparkler");
                        mStep = SPARKLER_STEP_SPARKLERING;
                    }
                    break;

                case SPARKLER_STEP_SPARKLERING:

                    Do_SetColorByModuloOverHalf(OeColor.YELLOW, 5);

                    // As in the other attacks, frame 0 is skipped; MOVE_SPARKLER_FREQUENCY must be
                    // nonzero for the modulo.
                    if (mTimerMoveSparklerAttack.mCurrentFrame != 0)
                    {
                        int theModulo = Get_TuningAsInt("MOVE_SPARKLER_FREQUENCY");
                        float divideConstant = Get_TuningAsFloat("MOVE_SPARKLER_ANGLE_DIFF");

                        float theBulletSpeed = Get_TuningAsFloat("MOVE_SPARKLER_BULLET_SPEED");

                        if (mTimerMoveSparklerAttack.mCurrentFrame % theModulo == 0)
                        {
                            // The angle grows by ANGLE_DIFF per shot, and frame / modulo is exact
                            // because the frame is a multiple of modulo. With modulo 4 and a diff
                            // of 10, frames 4, 8 and 12 fire at 10, 20 and 30. Both claws use the
                            // same angle, so the two streams run parallel.
                            float theAngle = (mTimerMoveSparklerAttack.mCurrentFrame / theModulo) * divideConstant;

                            Do_ShootBullet(false, theAngle, theBulletSpeed, mLeftClaw.x, mLeftClaw.y);
                            Do_ShootBullet(false, theAngle, theBulletSpeed, mRightClaw.x, mRightClaw.y);


                        }
                    }

                    if (mTimerMoveSparklerAttack.Update())
                    {
                        mStep = SPARKLER_STEP_COOLDOWN;
                    }

                    break;

                case SPARKLER_STEP_COOLDOWN:

                    Do_SetColor(OeColor.WHITE);

                    if (mTimerMoveSparklerCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;


            }
        }

        //move to a corner and then to the other corner; multiple times depending on the remaining amount
        public void MoveRelocate()
        {
            // The relocate runs in three phases: startup turns mDirection once, the move step
            // walks to the spot for each facing in turn, and cooldown records which kind of side
            // the crab ended on.
            switch (mStep)
            {

                case RELOCATE_STEP_STARTUP:

                    Do_SetImage(8, 1);
                    Do_SetImage(9, 1);

                    if (mTimerMoveRelocateStartup.Update())
                    {
                        // The turn happens as startup ends, so the first leg already heads for the
                        // next spot. mMoveRelocateDirection, set to 1 in Do_JustStarted, is passed
                        // to every turn.
                        mDirection.RotateClockwise(mMoveRelocateDirection);
                        Do_SetImage(0, 1);
                        mStep = RELOCATE_STEP_MOVE;
                    }

                    break;

                case RELOCATE_STEP_MOVE:

                    // The target is recomputed each frame from mDirection, and a leg counts as
                    // done when Do_MoveSomewhere reports true.
                    SetSpotFromRectangleBoundsBasedOnDirection(mSpot, mDirection, mBounds);
                    if (Do_MoveSomewhere(mSpot.x, mSpot.y, GetMovementSpeed()))
                    {
                        mMoveRelocateSteps--;

                        // With 2 steps, the first arrival turns again and continues, and the
                        // second restores the count and goes to cooldown, so a relocate ends two
                        // turns from where it began. The <= test also ends the move if the count
                        // was already zero.
                        if (mMoveRelocateSteps <= 0)
                        {
                            RestoreSteps();
                            Do_SetImage(0, 0);
                            mStep = RELOCATE_STEP_COOLDOWN;
                        }
                        else
                        {
                            mDirection.RotateClockwise(mMoveRelocateDirection);
                        }
                    }

                    break;

                case RELOCATE_STEP_COOLDOWN:

                    Do_SetImage(8, 0);
                    Do_SetImage(9, 0);

                    if (mTimerMoveRelocateCooldown.Update())
                    {
                        // mIsVertical becomes true when the final facing has a nonzero x (left,
                        // right or a corner) and false for straight up or down. This sets the
                        // attack budget and constraints used in MoveChoose.
                        if (mDirection.x != 0)
                        {
                            mIsVertical = true;
                        }
                        else
                        {
                            mIsVertical = false;
                        }
                        mMove = MOVE_CHOOSE;
                    }

                    break;


            }
        }

        /// <summary>
        /// One tuning value is shared by relocate legs and by the star and laser returns.
        /// </summary>
        public float GetMovementSpeed()
        {
            return Get_TuningAsFloat("MOVEMENT_SPEED");
        }

        /// <summary>
        /// Sizes and places extra body 0 relative to the crab on each laser frame. When
        /// mIsVertical, it is a 368 by 24 bar offset 208 across toward mMoveLaserAttackDirection;
        /// otherwise it is 24 by 160, offset 104 (160 / 2 + 24) vertically. On the sweep axis, the
        /// crab's current velocity is added to its position.
        /// </summary>
        public void UpdateLaser(bool isFirstFrame)
        {
            float theX = 0;
            float theY = 0;

            int theBarrierWidth = 0;
            int theBarrierHeight = 0;

            if (mIsVertical)
            {
                theBarrierWidth = 368;
                theBarrierHeight = 24;

                theX = Get_X() + 208 * mMoveLaserAttackDirection;
                theY = Get_Y() + Get_Body().GetVelocityY();
            }
            else
            {
                theBarrierWidth = 24;
                theBarrierHeight = 160;


                theX = Get_X() + Get_Body().GetVelocityX();
                theY = Get_Y() + (theBarrierHeight / 2 + 24) * mMoveLaserAttackDirection;
            }


            OeBody theBarrierBody = Get_ExtraBody(0);
            theBarrierBody.SetWidth(theBarrierWidth);
            theBarrierBody.SetHeight(theBarrierHeight);

            // The step change into lasering uses ForcePosition, and the later sweep and cooldown
            // frames use SetPosition.
            if (isFirstFrame)
            {
                theBarrierBody.ForcePosition(theX, theY);
            }
            else
            {
                theBarrierBody.SetPosition(theX, theY);
            }

            Do_ExtraBodiesUpdate();

        }

        /// <summary>
        /// The laser runs in four phases: a telegraph and charge, a sweep in which the crab
        /// accelerates along its side dragging the barrier, a cooldown in which the barrier keeps
        /// following, and a return to the side spot.
        /// </summary>
        public void MoveLaser()
        {
            switch (mStep)
            {

                case LASER_STEP_STARTUP:

                    //this tells where they will lazer
                    if (mTimerMoveLaserStartup.mCurrentFrame == 0)
                    {
                        // Only on frame 0 of startup, a telegraph particle is placed at the centre
                        // of mBounds, shifted 20 along -mDirection, and flipped when the crab
                        // faces right or up.
                        if (mIsVertical)
                        {
                            OeParticleInstance newParticle = Do_AddParticle("BOSSCRABLASERTELEGRAPHHORIZONTAL", mBounds.GetCenterX() + -mDirection.x * 20, mBounds.GetCenterY());
                            if (mDirection.IsRight()) newParticle.mFlipX = true;
                        }
                        else
                        {
                            OeParticleInstance newParticle = Do_AddParticle("BOSSCRABLASERTELEGRAPHVERTICAL", mBounds.GetCenterX(), mBounds.GetCenterY() + -mDirection.y * 20);
                            if (mDirection.IsUp()) newParticle.mFlipY = true;
                        }

                        Do_PlaySound("bossCrabLaserCharging");
                    }
                    Do_SetImage(8, 6);
                    Do_SetImage(9, 6);

                    if (mTimerMoveLaserStartup.Update())
                    {
                        if (mIsVertical)
                        {
                            Do_PlaySound("bossCrabLaserFireMoveVertical");

                            //direction of the barrier and the movement based on player position
                            mMoveLaserAttackDirection = Is_OnRightSideOfScreen() ? -1 : 1;
                            // The barrier goes on the side of the crab away from the screen half
                            // it is on; a crab on the right gets -1. The sweep runs along the side
                            // toward the player.
                            mMoveLaserMovementDirection = Get_DirectionToPlayerY();

                        }
                        else
                        {
                            Do_PlaySound("bossCrabLaserFireMoveHorizontal");
                            mMoveLaserAttackDirection = Is_OnBottomSideOfScreen() ? -1 : 1;
                            mMoveLaserMovementDirection = Get_DirectionToPlayerX();
                        }
                        mStep = LASER_STEP_LASERING;
                        // The step changes first, and UpdateLaser(true) then force-places the
                        // barrier before the first sweep frame.
                        UpdateLaser(true);
                    }

                    break;

                case LASER_STEP_LASERING:

                    UpdateLaserAnimation(); //do it for both, as both are animated asynchronously.
                    // The sweep ends on fixed frame counts, not on the timer's Update: 70 frames
                    // on a left or right side and 112 on a top or bottom side, counted by
                    // Increment at the end of this case. mMoveLaserAccel grows by 0.025 per frame,
                    // reaching 1.75 on the 70th frame or 2.8 on the 112th.
                    if (mIsVertical)
                    {
                        //movement
                        if (mTimerMoveLaserLasering.mCurrentFrame < 70)
                        {
                            Do_SetImage(0, 1); //mouth is open when shooting
                            mMoveLaserAccel += 0.025f;
                            Do_Move(0, mMoveLaserMovementDirection * mMoveLaserAccel);
                            UpdateLaser(false);
                        }

                        // Frames 0 to 69 move the crab. At a count of exactly 70 the images and
                        // acceleration reset and the step becomes cooldown; the vertical-side path
                        // uses 112 the same way.
                        if (mTimerMoveLaserLasering.mCurrentFrame == 70)
                        {
                            Do_SetImage(0, 0);
                            Do_SetImage(8, 0);
                            mMoveLaserAccel = 0;

                            mStep = LASER_STEP_COOLDOWN;
                        }
                    }

                    if (!mIsVertical)
                    {
                        //movement
                        if (mTimerMoveLaserLasering.mCurrentFrame < 112)
                        {
                            Do_SetImage(0, 1); //mouth is open when shooting
                            mMoveLaserAccel += 0.025f;
                            Do_Move(mMoveLaserMovementDirection * mMoveLaserAccel, 0);
                            UpdateLaser(false);
                        }

                        if (mTimerMoveLaserLasering.mCurrentFrame == 112)
                        {
                            Do_SetImage(0, 0);
                            Do_SetImage(8, 0);
                            mMoveLaserAccel = 0;

                            mStep = LASER_STEP_COOLDOWN;
                        }
                    }

                    //extra bullets
                    if (Get_TuningAsInt("MOVE_LASER_SHOOTS_BULLETS") == 1)
                    {
                        // When enabled, volleys fire on every multiple of the frequency including
                        // frame 0, so one fires on the first sweep frame; the frequency must be
                        // nonzero.
                        int theBulletFrequency = Get_TuningAsInt("MOVE_LASER_BULLETS_FREQUENCY");
                        if (mTimerMoveLaserLasering.mCurrentFrame % theBulletFrequency == 0)
                        {
                            Do_ShotgunShot("OBJECT_BULLET_OVAL", 15, Get_TuningAsFloat("MOVE_LASER_BULLETS_SPEED"), 0, 0);
                        }
                    }

                    mTimerMoveLaserLasering.Increment();

                    break;
                
                case LASER_STEP_COOLDOWN:

                    UpdateLaserAnimation(); //do it for both, as both are animated asynchronously.

                    // Reset runs on every cooldown frame so the next laser's sweep counts from the
                    // start again; the equality checks at 70 and 112 depend on that.
                    mTimerMoveLaserLasering.Reset();
                    if (mTimerMoveLaserCooldown.Update())
                    {
                        mStep = LASER_STEP_RETURN;
                    }
                    else
                    {
                        // Until the cooldown ends, the barrier keeps following the crab, matching
                        // Do_Draw, which still shows the beam during this step.
                        UpdateLaser(false);
                    }

                    break;

                case LASER_STEP_RETURN:

                    // The sweep moved the crab along its side, so it walks back to the spot for
                    // its unchanged mDirection, showing image 1 until it arrives.
                    SetSpotFromRectangleBoundsBasedOnDirection(mSpot, mDirection, mBounds);

                    Do_SetImage(0, 1);

                    if (Do_MoveSomewhere(mSpot.x, mSpot.y, GetMovementSpeed())) 
                    {
                        Do_SetImage(0, 0);

                        mMove = MOVE_CHOOSE;
                    }

                    break;

            }

        }
    }
}
