using AlreNo.Collections;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.LevelData;
using AlreNo.Resources;
using Microsoft.Xna.Framework;

namespace FutureDeathArena.Thing.Boss
{
    /// <summary>
    /// Controls one half of a two-part boss. The half that is not a summon is the master and stands
    /// on the left. In Do_JustStarted it builds the right half as a summon of the same class. Both
    /// halves share one move ID. For that ID the master runs Spread, Sparkler, Five or Bomb, and
    /// the summon runs Punch, Bounce, Roller or Circle.
    /// </summary>
    class FdThingBossDefense : FdThing
    {
        /** The default move ID to signify the boss is at their base spot with no move. */
        public const int MOVE_RECENTER = -1;

        /** The move ID for the Spread & Punch movepool */
        public const int MOVE_SPREAD_OR_PUNCH = 0;

        /** The move ID for the Sparkler & Bounce movepool */
        public const int MOVE_SPARKLER_OR_BOUNCE = 1;

        /** The move ID for the Five & Roller movepool */
        public const int MOVE_FIVE_OR_ROLLER = 2;

        /** The move ID for the Bomb & Circle movepool */
        public const int MOVE_BOMB_OR_CIRCLE = 3;

        // STEP_PUNCH

        /** Signifies the boss is in the startup phase and plans out the hand's movement. */
        public const int STEP_PUNCH_STARTUP = 0;

        /** Signifies the hand is in the action phase. */
        public const int STEP_PUNCH_ACTION = 1;

        /** Signifies the hand is punching into the wall. */
        public const int STEP_PUNCH_PUNCHING = 2;

        /** Signifies the hand is waiting before retracting. */
        public const int STEP_PUNCH_WAIT = 3;

        /** Signifies the hand is retracting into the boss' body. */
        public const int STEP_PUNCH_RETRACT = 4;

        /** Signifies the hand is going into cooldown before choosing a new move. */
        public const int STEP_PUNCH_COOLDOWN = 5;

        // STEP_BOUNCE

        /** Signifies the boss is in the startup phase. */
        public const int STEP_BOUNCE_STARTUP = 0;

        /** Signifies the boss is in the action phase and releases bouncing balls. */
        public const int STEP_BOUNCE_ACTION = 1;

        /** Signifies the boss is in the cooldown phase and resumes their base spot. */
        public const int STEP_BOUNCE_COOLDOWN = 2;

        // STEP_SPREAD

        /** Signifies the boss is in the startup phase. */
        public const int STEP_SPREAD_STARTUP = 0;

        /** Signifies the boss is in the action phase and moves up and down the level. */
        public const int STEP_SPREAD_ACTION = 2;

        /** Signifies the boss is in the cooldown phase and resumes their base spot. */
        public const int STEP_SPREAD_COOLDOWN = 3;

        // STEP_SPARKLER

        /** Signifies the boss is in the startup phase. */
        public const int STEP_SPARKLER_STARTUP = 0;

        /** Signifies the boss is in the action phase and fires bullets while moving around closely. */
        public const int STEP_SPARKLER_ACTION = 1;

        /** Signifies the boss is in the cooldown phase and resumes their base spot. */
        public const int STEP_SPARKLER_COOLDOWN = 2;

        // STEP_FIVE

        /** Signifies the boss is in the startup phase. */
        public const int STEP_FIVE_STARTUP = 0;

        /** Signifies the boss is in the action phase and moves up and down while firing. */
        public const int STEP_FIVE_ACTION = 1;

        /** Signifies the boss is in the cooldown phase and resumes their base spot. */
        public const int STEP_FIVE_COOLDOWN = 2;

        // STEP_ROLLER

        /** Signifies the boss is in the startup phase. */
        public const int STEP_ROLLER_STARTUP = 0;

        /** Signifies the boss is in the action phase. */
        public const int STEP_ROLLER_ACTION = 1;

        /** Signifies the boss is in the cooldown phase and resumes their base spot. */
        public const int STEP_ROLLER_COOLDOWN = 2;

        // STEP_BOMB

        /** Signifies the boss is in the startup phase. */
        public const int STEP_BOMB_STARTUP = 0;

        /** Signifies the boss is in the action phase. */
        public const int STEP_BOMB_ACTION = 1;

        /** Signifies the boss is in the cooldown phase and resumes their base spot. */
        public const int STEP_BOMB_COOLDOWN = 2;

        // STEP_CIRCLE

        /** Signifies the boss is in the startup phase. */
        public const int STEP_CIRCLE_STARTUP = 0;

        /** Signifies the boss is in the action phase. */
        public const int STEP_CIRCLE_ACTION = 1;

        /** Signifies the boss is in the cooldown phase and resumes their base spot. */
        public const int STEP_CIRCLE_COOLDOWN = 2;

        /** The boss' current move. */
        public int mMove;

        /** The boss' current step for the current move. */
        public int mStep;

        /** Does the boss have a shield? */
        public bool mHasShield;

        /** Can we play the sound of getting a shield? */
        public bool mCanPlayShieldSound;

        /** Has the boss fully returned to the middle? */
        public bool mIsCentered;

        /** The move getter that picks the boss' moves. */
        public OeMoveGetter mMoveGetter;

        /** The base location the boss returns to. */
        public OeVector2 mInitial;

        // MOVE_PUNCH

        /** Has the boss' hand finished its punch attack? */
        public bool mMovePunchIsPunchDone;

        /** The movement velocity for punches and retractions. */
        public float mMovePunchVelocity;

        // MOVE_BOUNCE

        /** A counter of when the boss should release balls and reposition. */
        public int mMoveBounceWaiter;

        /** The position of the boss. */
        public int mMoveBouncePosition;

        // MOVE SPREAD

        /** The Y direction the boss is traveling. */
        public int mMoveSpreadDirectionY;

        /** A counter that raises the speed of the spray of bullets. */
        public int mMoveSpreadBulletCounter;

        // MOVE FIVE

        /** A counter for the five move. */
        public int mMoveFiveCounter;

        /** The Y direction the boss is traveling. */
        public int mMoveFiveDirection;

        /** The angle in degrees of the circular movement. */
        public float mMoveFiveDegree;

        // MOVE_ROLLER

        /** The Y direction the boss is moving. Pick a random direction at the start. */
        public int mMoveRollerDirection;

        /** The velocity of the movement. */
        public float mMoveRollerVelocity;

        /** A wait timer before giving the velocity above. */
        public int mMoveRollerWaiter;

        // MOVE_BOMB

        /** The velocity of the bomb movement throughout the level. */
        public float mMoveBombVelocity;

        /** Is the bomb mode armed? */
        public bool mMoveBombIsArmed;

        /** How long before changing the movement for the bomb. */
        public int mMoveBombWaiter;

        // MOVE_CIRCLE

        /** The angle in degrees of our current movements. */
        public float mMoveCircleDegree;

        /** The velocity of the circle movement. */
        public float mMoveCircleVelocity;

        /** The bounds of the boss. */
        public OeRectangle mBounds;

        /** How long does the shield stay for? (Before a move, not when damaged) */
        public OeFrameTimer mTimerShield;

        // MOVE_PUNCH

        /** The timer for when the startup phase ends. */
        public OeFrameTimer mTimerMovePunchStartup;

        /** The timer for the prep phase before the attack. */
        public OeFrameTimer mTimerMovePunchPrep;

        /** The timer for the punch attack in the action phase. */
        public OeFrameTimer mTimerMovePunchAction;

        /** The wait timer before retracting. */
        public OeFrameTimer mTimerMovePunchWait;

        /** The cooldown timer after the move is fully done. */
        public OeFrameTimer mTimerMovePunchCooldown;

        // MOVE_BOUNCE

        /** The timer for when the startup phase ends. */
        public OeFrameTimer mTimerMoveBounceStartup;

        /** The timer for when the action phase ends. */
        public OeFrameTimer mTimerMoveBounceAction;

        /** The timer for when the cooldown phase ends. */
        public OeFrameTimer mTimerMoveBounceCooldown;

        // MOVE_SPREAD

        /** The timer for when the startup phase ends. */
        public OeFrameTimer mTimerMoveSpreadStartup;

        /** The timer for when the action phase ends. */
        public OeFrameTimer mTimerMoveSpreadAction;

        /** The timer for when the cooldown phase ends. */
        public OeFrameTimer mTimerMoveSpreadCooldown;

        // MOVE_SPARKLER

        /** The timer for when the startup phase ends. */
        public OeFrameTimer mTimerMoveSparklerStartup;

        /** The timer for when the action phase ends. */
        public OeFrameTimer mTimerMoveSparklerAction;

        /** The timer for when the cooldown phase ends. */
        public OeFrameTimer mTimerMoveSparklerCooldown;

        // MOVE_FIVE

        /** The timer for when the startup phase ends. */
        public OeFrameTimer mTimerMoveFiveStartup;

        /** The timer for when the action phase ends. */
        public OeFrameTimer mTimerMoveFiveAction;

        /** The timer for when the cooldown phase ends. */
        public OeFrameTimer mTimerMoveFiveCooldown;

        // MOVE_ROLLER

        /** The timer for when the startup phase ends. */
        public OeFrameTimer mTimerMoveRollerStartup;

        /** The timer for when the action phase ends. */
        public OeFrameTimer mTimerMoveRollerAction;

        /** The timer for when the cooldown phase ends. */
        public OeFrameTimer mTimerMoveRollerCooldown;

        // MOVE_BOMB

        /** The timer for when the startup phase ends. */
        public OeFrameTimer mTimerMoveBombStartup;

        /** The timer for when the action phase ends. */
        public OeFrameTimer mTimerMoveBombAction;

        /** The timer for when the cooldown phase ends. */
        public OeFrameTimer mTimerMoveBombCooldown;

        // MOVE_CIRCLE

        /** The timer for when the startup phase ends. */
        public OeFrameTimer mTimerMoveCircleStartup;

        /** The timer for when the action phase ends. */
        public OeFrameTimer mTimerMoveCircleAction;

        /** The timer for when the cooldown phase ends. */
        public OeFrameTimer mTimerMoveCircleCooldown;

        /** The boss' slave. */
        public FdThingBossDefense mSlave;

        /** Sets up the body and kit and allocates classes. */
        public FdThingBossDefense()
        {
            OeBody body;
            body = Do_ExtraBodyAdd(368, 24);
            body.mType = 70;
            body.mIgnoreBakedCollision = true;
            body.mIgnoreBullets = true;
            Do_InitKit();
            Get_Kit().mPermEnemyType = 3;
            Get_Kit().mPermIsIgnoringGravity = true;
            // On death, Callback clears every summon left in the arena and summons the core.
            Get_Kit().mCallbackOnDeath = Callback;
            Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.0f;
            // The moves are added in the same order as the MOVE_ constants, so the index GetMove
            // returns (0 to 3) maps straight onto MOVE_SPREAD_OR_PUNCH through
            // MOVE_BOMB_OR_CIRCLE. Reordering these lines changes which attacks play.
            mMoveGetter = new OeMoveGetter("Defense", 2);
            mMoveGetter.AddMove("Spread/Punch");
            mMoveGetter.AddMove("Sparkler/Bounce");
            mMoveGetter.AddMove("Five/Roller");
            mMoveGetter.AddMove("Bomb/Circle");
            mTimerShield = new OeFrameTimer();
            mTimerMovePunchStartup = new OeFrameTimer();
            mTimerMovePunchPrep = new OeFrameTimer();
            mTimerMovePunchAction = new OeFrameTimer();
            mTimerMovePunchWait = new OeFrameTimer();
            mTimerMovePunchCooldown = new OeFrameTimer();
            mTimerMoveBounceStartup = new OeFrameTimer();
            mTimerMoveBounceAction = new OeFrameTimer();
            mTimerMoveBounceCooldown = new OeFrameTimer();
            mTimerMoveSpreadStartup = new OeFrameTimer();
            mTimerMoveSpreadAction = new OeFrameTimer();
            mTimerMoveSpreadCooldown = new OeFrameTimer();
            mTimerMoveSparklerStartup = new OeFrameTimer();
            mTimerMoveSparklerAction = new OeFrameTimer();
            mTimerMoveSparklerCooldown = new OeFrameTimer();
            mTimerMoveFiveStartup = new OeFrameTimer();
            mTimerMoveFiveAction = new OeFrameTimer();
            mTimerMoveFiveCooldown = new OeFrameTimer();
            mTimerMoveRollerStartup = new OeFrameTimer();
            mTimerMoveRollerAction = new OeFrameTimer();
            mTimerMoveRollerCooldown = new OeFrameTimer();
            mTimerMoveBombStartup = new OeFrameTimer();
            mTimerMoveBombAction = new OeFrameTimer();
            mTimerMoveBombCooldown = new OeFrameTimer();
            mTimerMoveCircleStartup = new OeFrameTimer();
            mTimerMoveCircleAction = new OeFrameTimer();
            mTimerMoveCircleCooldown = new OeFrameTimer();
            mBounds = new OeRectangle();
            mInitial = new OeVector2();
        }

        /** Delicate callback for the boss' death. */
        public void Callback(object o)
        {
            // Each summon type the fight can leave behind is removed by name, including plain
            // enemy bullets, before the core is summoned. That way nothing from the fight outlives
            // the boss.
            Do_DestroySummonsByName("BOSS_MEMORY_BUBBLE");
            Do_DestroySummonsByName("BOSS_MEMORY_LARGE_BOMB");
            Do_DestroySummonsByName("BOSS_MEMORY_MISSILE");
            Do_DestroySummonsByName("BOSS_MEMORY_SIDEWINDER");
            Do_DestroySummonsByName("BOSS_MEMORY_SPHEROID");
            Do_DestroySummonsByName("BOSS_CHAMPION_FIRE");
            Do_DestroySummonsByName("BOSS_DEFENSE_BOUNCER");
            Do_DestroySummonsByName("BOSS_DEFENSE_ROLLER");
            Do_DestroySummonsByName("BOSS_DEFENSE_BOMB");
            Do_DestroySummonsByName("BOSS_DEFENSE_CIRCLE");
            Do_DestroySummonsByName(STR_DEFAULT_ENEMY_BULLET);
            Do_SummonCore();
        }

        /**
         * Called once per level and built. Now, we can seed our bodies, assign our
         * body and sprite to any sensors or collision detectors and set default variables.
         */
        public override void Do_JustReset()
        {
            base.Do_JustReset();
            Do_SetImage(0, 0);
            Get_Kit().SetupIntro();
            Do_SetImage(8, 0);
            Do_SetImage(9, 0);
            mBounds.Reset();
            OeRectangle room = Get_RoomRectangle();
            if (room != null)
            {
                // The arena is 26 by 13 tiles, starting two tiles in from the room's top-left
                // corner.
                int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
                mBounds.x = room.GetLeft() + tileSize * 2;
                mBounds.y = room.GetTop() + tileSize * 2;
                mBounds.width = tileSize * 26;
                mBounds.height = tileSize * 13;
                // The rectangle is shrunk by half the body size on each side, so it holds valid
                // centre positions rather than edges. For example, with a 16 px tile the width is
                // 416. With a 32 px wide body, cx is 16, x moves right by 16 and the width drops
                // to 384.
                int cx = Get_Width() / 2;
                int cy = Get_Height() / 2;
                mBounds.x += cx;
                mBounds.width -= cx * 2;
                mBounds.y += cy;
                mBounds.height -= cy * 2;
            }
            mInitial.Reset();
            // The master starts at the left-centre of the bounds and the summon at the
            // right-centre. MoveRecenter always brings each half back to this spot.
            if (!Is_Summon())
            {
                mMoveGetter.mName = "DefenseL";
                mInitial.x = mBounds.GetLeft();
                mInitial.y = mBounds.GetCenterY();
            }
            else
            {
                mMoveGetter.mName = "DefenseR";
                mMoveGetter.mFirstWindowPosition.x = 600;
                mInitial.x = mBounds.GetRight() - 1;
                mInitial.y = mBounds.GetCenterY();
                // The summon keeps its own move getter name and window position and ignores
                // tool-forced moves. Presumably a forced move then applies only through the
                // master's getter.
                mMoveGetter.mDoNotUseMoveForcedByTool = true;
            }
            // During the credits sequence the body is not snapped to its start spot.
            if (!Is_CreditsSequence())
            {
                Get_Body().ForcePosition(mInitial.x, mInitial.y);
            }
        }

        /**
         * Called once per level when loaded for the first time. This sets default 
         * variables and sprite indexes. Timers are reset. Tuning variables are assigned.
         */
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            Do_SetBossSeed();
            mMove = MOVE_RECENTER;
            mStep = 0;
            mHasShield = false;
            mCanPlayShieldSound = true;
            mIsCentered = false;
            mMoveGetter.Reset();
            mMovePunchIsPunchDone = false;
            mMovePunchVelocity = 0.0f;
            mMoveBounceWaiter = 0;
            mMoveBouncePosition = 0;
            mMoveSpreadDirectionY = 0;
            mMoveSpreadBulletCounter = 0;
            mMoveFiveCounter = 0;
            mMoveFiveDirection = 0;
            mMoveFiveDegree = 0.0f;
            mMoveRollerDirection = 0;
            mMoveRollerVelocity = 0.0f;
            mMoveRollerWaiter = 0;
            mMoveBombVelocity = 0.0f;
            mMoveBombIsArmed = false;
            mMoveBombWaiter = 0;
            mMoveCircleDegree = 0.0f;
            mMoveCircleVelocity = 0.0f;
            mSlave = null;
            if (!Is_Summon())
            {
                // Only the master builds the slave. Each kit is then given the other's kit as its
                // clone, and the slave is registered as the master's summon.
                mSlave = (FdThingBossDefense)Do_BuildSummon(Get_X(), Get_Y(), true, null, "BOSS_DEFENSE"); 
                mSlave.Get_Kit().SetCloneKit(Get_Kit());
                Get_Kit().SetCloneKit(mSlave.Get_Kit());
                Do_AddSummon(mSlave);
                // The master starts the fight shielded. The first PickMove hands that shield to
                // the slave as an orb.
                mHasShield = true;
            }
            // Every move uses the shared FRAMES_MOVE_ALL_* values for startup, action and
            // cooldown. Punch has extra prep and wait timers. Punch's action timer uses the
            // ALL_ACTION length but spans several steps.
            Do_ResetFrameTimer(mTimerShield, Get_TuningAsInt("FRAMES_SHIELD_TIME"));
            Do_ResetFrameTimer(mTimerMovePunchStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMovePunchPrep, Get_TuningAsInt("FRAMES_MOVE_PUNCH_PREP"));
            Do_ResetFrameTimer(mTimerMovePunchAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMovePunchWait, Get_TuningAsInt("FRAMES_MOVE_PUNCH_WAIT"));
            Do_ResetFrameTimer(mTimerMovePunchCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveBounceStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveBounceAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveBounceCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveSpreadStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveSpreadAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveSpreadCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveSparklerStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveSparklerAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveSparklerCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveFiveStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveFiveAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveFiveCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveRollerStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveRollerAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveRollerCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveBombStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveBombAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveBombCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveCircleStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveCircleAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveCircleCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            Do_PlayBossMusic("miscThemeBossDefense");
            Do_SetAsEnemy();
            if (Is_Summon())
            {
                Do_SetFlipX(true);
            }
            else
            {
                Do_SetFlipX(false);
            }
            Do_SetAsUsingBulletCollisionEngine();
        }

        /** Draws the boss' HUD bar since this is a boss. */
        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);
            if (Is_Summon())
            {
                return;
            }
            Get_Kit().DrawBossBar(spriteBatch, "");
        }

        /**
         * Called once per frame when the boss' looping animation for the active is handled.
         */
        public override void Do_Action()
        {
            base.Do_Action();
            // Intro, death and credits each take over the frame and return early. While any of
            // them runs, no move logic, damage zone or kit update happens.
            if (Get_Kit().IntroLoop())
            {
                return;
            }
            if (Get_Kit().DeathLoop())
            {
                return;
            }
            if (Is_CreditsSequence())
            {
                return;
            }
            // Below difficulty 1 the boss takes lethal damage on its first active frame, so the
            // fight is skipped.
            if (OeTuningManager.DIFFICULTY < 1)
            {
                Get_Kit().TakeDamage(999999, -125, false);
                return;
            }
            mMoveGetter.Update();
            // Invincibility is re-applied every frame while shielded. Only PickMove clears the
            // shield and invincibility.
            if (mHasShield)
            {
                Get_Kit().mIsInvincible = true;
                // The shield sound plays once per shield gained. PickMove re-arms it when the
                // shield leaves.
                if (mCanPlayShieldSound)
                {
                    Do_PlaySound("bossDefenseGetShield");
                    mCanPlayShieldSound = false;
                }
                // Being hit while shielded forces the hit phase (3) on image layer 8. Otherwise
                // the layer cycles from phase 2 or 3 back to the idle phase 0.
                if (Get_Kit().mWasHit)
                {
                    Do_SetImageForced(8, 3);
                }
                else
                {
                    int index = Get_CurrentImagePhase(8);
                    // int.MinValue means layer 8 has no current phase, so the shield-appear phase
                    // 2 is started.
                    if (index == int.MinValue)
                    {
                        Do_SetImage(8, 2);
                    }
                    else if (index == 3)
                    {
                        if (Is_AnimationComplete(8, 3))
                        {
                            Do_SetImage(8, 0);
                        }
                    }
                    else if (index == 2)
                    {
                        if (Is_AnimationComplete(8, 2))
                        {
                            Do_SetImage(8, 0);
                        }
                    }
                }
            }
            // The player is damaged whenever their X is within 28 px of the boss's centre, at any
            // height. This acts as a vertical kill column through each half.
            int damageX = 28;
            if (Get_PlayerX() > Get_X() - damageX && Get_PlayerX() < Get_X() + damageX)
            {
                Get_FdPlayer().TakeDamage("boss defense damage zone", 70);
            }
            // Recentering is shared. Outside it, the same move ID dispatches to the master's or
            // the summon's attack set.
            if (mMove == MOVE_RECENTER)
            {
                MoveRecenter();
            }
            else 
            {
                if (!Is_Summon())
                {
                    switch (mMove)
                    {
                        case MOVE_SPREAD_OR_PUNCH:
                            MoveSpread();
                            break;
                        case MOVE_SPARKLER_OR_BOUNCE:
                            MoveSparkler();
                            break;
                        case MOVE_FIVE_OR_ROLLER:
                            MoveFive();
                            break;
                        case MOVE_BOMB_OR_CIRCLE:
                            MoveBomb();
                            break;
                    }
                }
                else
                {
                    switch (mMove)
                    {
                        case MOVE_SPREAD_OR_PUNCH:
                            MovePunch();
                            break;
                        case MOVE_SPARKLER_OR_BOUNCE:
                            MoveBounce();
                            break;
                        case MOVE_FIVE_OR_ROLLER:
                            MoveRoller();
                            break;
                        case MOVE_BOMB_OR_CIRCLE:
                            MoveCircle();
                            break;
                    }
                }
            }
            // The kit is updated last, after movement, so collision flags like
            // HasTouchedCollisionY reflect this frame's move on the next frame.
            Do_UpdateKit();
        }

        /** 
         * Gets who is facing depending if they are the main boss or the slave.
         * Master is always the right direction.
         */
        public int GetHandDirection()
        {
            // Returns 1 for the master and -1 for the summon. This is the X direction each half
            // attacks toward, aimed at the other side of the arena.
            if (Is_Summon())
            {
                return -1;
            }
            return 1;
        }

        /** Activates the boss' shield. */
        public void ActivateShield()
        {
            mHasShield = true;
        }

        /**
         * Goes through all master boss bouncers to jump-start their attacks.
         */
        private void DealWithBouncers()
        {
            // Sets every live bouncer to step 1. This runs just before new moves are picked, so
            // bouncers left from an earlier Bounce move start acting at the same moment.
            OeList<OeThing> things = Get_Map().GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                OeThing thing = things[i];
                if (!thing.Is_Complete() && thing.Get_Name().Equals("BOSS_DEFENSE_BOUNCER"))
                {
                    ((FdThingBossDefenseBouncer)thing).mStep = 1;
                }
            }
        }
        
        /** 
         * This recenters the boss. Relocates exact Y and X positions using the 
         * originally seeded position. No move is active.
         */
        public void MoveRecenter()
        {
            Do_SetImage(0, 0);
            Do_SetImage(9, 0);
            Do_SetColor(OeColor.WHITE);
            // Each half walks back at speed 2 and then marks itself centred. Only the master has
            // mSlave, so only the master can start the next round. It waits until both halves are
            // home and then picks for both.
            if (Do_MoveSomewhere(mInitial.x, mInitial.y, 2.0f))
            {
                mIsCentered = true;
                if (mSlave != null && mSlave.mIsCentered)
                {
                    // The master picks before the slave. The slave's constraints in PickMove read
                    // the master's freshly chosen mMove, so swapping these two calls would
                    // constrain against the previous move.
                    DealWithBouncers();
                    PickMove();
                    mSlave.PickMove();
                }
            }
        }

        /** 
         * Picks a random move. If the boss has a shield, this will be gone at this
         * point. 
         */
        public void PickMove()
        {
            // The shield leaves as an orb aimed at the other half: the master aims at mSlave and
            // the summon at its master. This is how the shield alternates between the halves each
            // round.
            if (mHasShield)
            {
                FdThingBossDefenseShieldOrb summon = (FdThingBossDefenseShieldOrb)Do_BuildSummon(Get_X(), Get_Y(), true, null, "BOSS_DEFENSE_SHIELD_ORB"); 
                if (Is_Summon())
                {
                    OeThing master = Get_Master();
                    if (master != null)
                    {
                        summon.mTarget = (FdThingBossDefense)master;
                    }
                }
                else
                {
                    summon.mTarget = mSlave;
                }
                Do_AddSummon(summon);
                Do_SetImage(8, 0);
                // Invincibility and shield state are cleared here, and the shield sound is
                // re-armed, so the receiving half can play it again.
                Get_Kit().mIsInvincible = false;
                mHasShield = false;
                mCanPlayShieldSound = true;
            }
            Do_SetImage(0, 0);
            if (Is_Summon())
            {
                OeThing master = Get_Master();
                if (master != null)
                {
                    FdThingBossDefense defenseMaster = ((FdThingBossDefense)master);
                    // When a combination's tuning flag is 0, the slave is barred from the matching
                    // move. The bans apply only when the master has just picked Bomb/Circle or
                    // Five/Roller.
                    if (defenseMaster.mMove == MOVE_BOMB_OR_CIRCLE)
                    {
                        if (Get_TuningAsInt("ALLOW_BOMB_AND_ROLLER") == 0)
                        {
                            mMoveGetter.AddConstraint(MOVE_FIVE_OR_ROLLER);
                        }
                        if (Get_TuningAsInt("ALLOW_BOMB_AND_PUNCH") == 0)
                        {
                            mMoveGetter.AddConstraint(MOVE_SPREAD_OR_PUNCH);
                        }
                        if (Get_TuningAsInt("ALLOW_BOMB_AND_BOUNCE") == 0)
                        {
                            mMoveGetter.AddConstraint(MOVE_SPARKLER_OR_BOUNCE);
                        }
                    }
                    if (defenseMaster.mMove == MOVE_FIVE_OR_ROLLER)
                    {
                        if (Get_TuningAsInt("ALLOW_FIVE_AND_PUNCH") == 0)
                        {
                            mMoveGetter.AddConstraint(MOVE_SPREAD_OR_PUNCH);
                        }
                        if (Get_TuningAsInt("ALLOW_FIVE_AND_BOUNCE") == 0)
                        {
                            mMoveGetter.AddConstraint(MOVE_SPARKLER_OR_BOUNCE);
                        }
                    }
                }
            }
            // The step resets to startup and the centred flag clears, so the next recenter waits
            // for a fresh arrival.
            mMove = mMoveGetter.GetMove(Get_SeededRandom());
            mStep = 0;
            mIsCentered = false;
        }

        /** 
         * Move 1--the boss' right hand slave moves in front of the player
         * and then does a heavy punch on the boss' left tunnel wall.
         */
        public void MovePunch()
        {
            // The punch action timer runs through every step between startup and cooldown, not
            // only ACTION. When it expires, the done flag is set. That flag is read only in
            // STEP_PUNCH_ACTION, so a punch, wait or retract already under way always finishes
            // first.
            if (!mMovePunchIsPunchDone && mStep > STEP_PUNCH_STARTUP && mStep < STEP_PUNCH_COOLDOWN)
            {
                if (mTimerMovePunchAction.Update())
                {
                    mMovePunchIsPunchDone = true;
                }
            }
            switch (mStep)
            {
                case STEP_PUNCH_STARTUP:
                    if (mTimerMovePunchStartup.mCurrentFrame == 0)
                    {
                        Do_PlaySound("bossDefensePunchTelegraph");
                    }
                    // Smoke puffs at two fixed offsets from the bounds' left edge, only for the
                    // first 59 startup frames.
                    if (mTimerMovePunchStartup.mCurrentFrame < 59)
                    {
                        int leftX = mBounds.GetLeft() + 396;
                        int leftY = mBounds.GetTop() - 18;
                        int rightX = mBounds.GetLeft() + 396;
                        int rightY = mBounds.GetTop() + 180;
                        Do_AddParticles("BOSSHEARTPUNCHSMOKE", 2, leftX, leftY);
                        Do_AddParticles("BOSSHEARTPUNCHSMOKE", 2, rightX, rightY);
                    }
                    if (mTimerMovePunchStartup.Update())
                    {
                        mStep = STEP_PUNCH_ACTION;
                    }
                    break;
                case STEP_PUNCH_ACTION:
                    // While in ACTION the hand follows the player until the prep timer ends. It
                    // shakes in the last 30% of prep as a warning.
                    Do_MoveSomewhere(this, Get_PlayerX(), Get_PlayerY(), Get_TuningAsFloat("MOVE_PUNCH_RELOCATE_SPEED"), false, 0, true, false);
                    if (mTimerMovePunchPrep.GetPercentage() > 0.7f)
                    {
                        Do_RandomShake(1);
                    }
                    if (mTimerMovePunchPrep.Update())
                    {
                        Do_ClearShake();
                        mStep = STEP_PUNCH_PUNCHING;
                    }
                    // This check comes after the prep check, so if both end on the same frame the
                    // move goes to cooldown instead of punching. Both timers are reset so the next
                    // Punch move starts fresh.
                    if (mMovePunchIsPunchDone)
                    {
                        mTimerMovePunchAction.Reset();
                        mTimerMovePunchPrep.Reset();
                        Do_ClearShake(0);
                        mStep = STEP_PUNCH_COOLDOWN;
                    }
                    break;
                case STEP_PUNCH_PUNCHING:
                    // The punch accelerates toward the other half until it is within 60 px of the
                    // bounds' left edge. The velocity starts from 0 on each punch.
                    if (Get_X() <= mBounds.GetLeft() + 60)
                    {
                        Do_AddCameraShake(30, 2, 8, 2, 8);
                        Do_PlaySound("bossDefensePunchSlam");
                        mMovePunchVelocity = 0;
                        mStep = STEP_PUNCH_WAIT;
                    }
                    else
                    {
                        Do_Move(GetHandDirection(), 0.0f, mMovePunchVelocity);
                        mMovePunchVelocity += Get_TuningAsFloat("MOVE_PUNCH_PUNCHING_ACCEL");
                    }
                    break;
                case STEP_PUNCH_WAIT:
                    if (mTimerMovePunchWait.Update())
                    {
                        mMovePunchVelocity = 0;
                        mStep = STEP_PUNCH_RETRACT;
                    }
                    break;
                case STEP_PUNCH_RETRACT:
                    // Retracting accelerates back until the body touches a horizontal collision.
                    // It then returns to ACTION, so punches repeat until the action timer runs
                    // out.
                    if (Get_Kit().HasTouchedCollisionX())
                    {
                        Do_PlaySound("genThudBig");
                        Do_AddCameraShake(10, 2, 2, 2, 2);
                        mStep = STEP_PUNCH_ACTION;
                        mMovePunchVelocity = 0;
                    }
                    else
                    {
                        Do_Move(-GetHandDirection(), 0.0f, mMovePunchVelocity);
                        mMovePunchVelocity += Get_TuningAsFloat("MOVE_PUNCH_RETRACTING_ACCEL");
                    }
                    break;
                case STEP_PUNCH_COOLDOWN:
                    // The lock-back shake runs from cooldown frame 30 to frame 59.
                    if (mTimerMovePunchCooldown.mCurrentFrame == 30)
                    {
                        Do_RandomShake(1);
                        Do_PlaySound("bossDefensePunchLockBackUp");
                    }
                    if (mTimerMovePunchCooldown.mCurrentFrame == 59) 
                    {
                        Do_ClearShake();
                    }
                    if (mTimerMovePunchCooldown.Update())
                    {
                        mMovePunchIsPunchDone = false;
                        mMove = MOVE_RECENTER;
                    }
                    break;
            }
        }

        /** 
         * Move 2--the boss' right hand slave releases bouncing balls while moving
         * between random heights after the boss has been recentered.
         */
        public void MoveBounce()
        {
            switch (mStep)
            {
                case STEP_BOUNCE_STARTUP:
                    Do_SetImage(0, 1);
                    if (mTimerMoveBounceStartup.Update())
                    {
                        mStep = STEP_BOUNCE_ACTION;
                        // Positions 0, 1 and 2 are the top, centre and bottom of the bounds.
                        mMoveBouncePosition = Get_SeededRandom().NextInt(3);
                        mMoveBounceWaiter = 0;
                    }
                    break;
                case STEP_BOUNCE_ACTION:
                    float speedY = -1.0f;
                    switch (mMoveBouncePosition)
                    {
                        case 0:
                            speedY = mBounds.GetTop();
                            break;
                        case 1:
                            speedY = mBounds.GetCenterY();
                            break;
                        case 2:
                            speedY = mBounds.GetBottom();
                            break;
                    }
                    // The release waiter counts only while the hand sits at its target height.
                    // Travel time therefore does not use up the ball schedule.
                    if (Do_MoveSomewhere(this.Get_X(), speedY, Get_TuningAsFloat("MOVE_BOUNCE_MOVE_SPEED")))
                    {
                        int initialTime = Get_TuningAsInt("MOVE_BOUNCE_INITIAL_RELEASE_TIME");
                        int diffTime = Get_TuningAsInt("MOVE_BOUNCE_RELEASE_TIME_DIFF");
                        int amount = Get_TuningAsInt("MOVE_BOUNCE_AMOUNT_OF_BALLS");
                        // Ball i fires when the waiter equals initial + diff × i. For example,
                        // with initial 10, diff 20 and three balls, balls fire at waiter 10, 30
                        // and 50. Any release time past MOVE_BOUNCE_TIME_BEFORE_MOVING is never
                        // reached, because the waiter resets there.
                        for (int i = 0; i < amount; i++)
                        {
                            if (mMoveBounceWaiter == initialTime + (diffTime * i))
                            {
                                Do_PlaySound("bossDefenseBouncerFire");
                                OeThing thing = Do_BuildSummon(Get_X(), Get_Y(), true, null, "BOSS_DEFENSE_BOUNCER"); 
                                thing.Get_Body().mIgnoreBullets = true;
                                FdThingBossDefenseBouncer summon = (FdThingBossDefenseBouncer)thing;
                                summon.mDirectionX = GetHandDirection();
                                Do_AddSummon(summon);
                            }
                        }
                        
                        if (mMoveBounceWaiter == Get_TuningAsInt("MOVE_BOUNCE_TIME_BEFORE_MOVING"))
                        {
                            int previous = mMoveBouncePosition;
                            // Rerolls until the height differs from the current one, so every
                            // reposition really moves.
                            do
                            {
                                mMoveBouncePosition = Get_SeededRandom().NextInt(3);
                            }
                            while (mMoveBouncePosition == previous);
                            mMoveBounceWaiter = 0;
                        }
                        else
                        {
                            mMoveBounceWaiter++;
                        }
                    }
                    if (mTimerMoveBounceAction.Update())
                    {
                        mStep = STEP_BOUNCE_COOLDOWN;
                    }
                    break;
                case STEP_BOUNCE_COOLDOWN:
                    if (mTimerMoveBounceCooldown.Update())
                    {
                        mMove = MOVE_RECENTER;
                    }
                    break;
            }
        }

        /** 
         * Move 3--the boss' left hand slave shoots a wide spray of bullets
         * while bouncing vertically off the wall after the boss has been recentered.
         */
        public void MoveSpread()
        {
            switch (mStep)
            {
                case STEP_SPREAD_STARTUP:
                    if (mTimerMoveSpreadStartup.Update())
                    {
                        mMoveSpreadDirectionY = Get_RandomBinaryDirection();
                        mStep = STEP_SPREAD_ACTION;
                    }
                    break;
                case STEP_SPREAD_ACTION:
                    // On hitting a floor or ceiling the direction reverses and the speed ramp
                    // restarts, so bullets slow right after each bounce.
                    if (Get_Kit().HasTouchedCollisionY())
                    {
                        mMoveSpreadBulletCounter = 0;
                        mMoveSpreadDirectionY = mMoveSpreadDirectionY * -1;
                    }
                    Do_Move(0, mMoveSpreadDirectionY, Get_TuningAsFloat("MOVE_SPREAD_MOVEMENT_SPEED"));
                    // Fires on every frame that is a multiple of the frequency, including frame 0.
                    // The frequency must be non-zero.
                    if (mTimerMoveSpreadAction.mCurrentFrame % Get_TuningAsInt("MOVE_SPREAD_BULLET_FREQUENCY") == 0)
                    {
                        int dir = GetHandDirection();
                        float sangle = Get_Width() / 2;
                        float sangle2 = 0.7071f;
                        // Bullet speed is min + counter / div, capped at the max. For example,
                        // with min 2, div 60 and a counter of 120, the speed is 4. The counter
                        // grows every frame, not every shot.
                        float cWaveForSpeed = Get_TuningAsFloat("MOVE_SPREAD_MIN_BULLET_SPEED") + (mMoveSpreadBulletCounter / Get_TuningAsFloat("MOVE_SPREAD_BULLET_SPEED_DIV"));
                        int maxWaveSpeed = Get_TuningAsInt("MOVE_SPREAD_BULLET_MAX_SPEED"); 
                        if (cWaveForSpeed > maxWaveSpeed)
                        {
                            cWaveForSpeed = maxWaveSpeed;
                        }
                        // Three bullets are fired: one straight, and two angled up and down with a
                        // vertical speed of half the horizontal one.
                        Do_ShootBullet(GetHandDirection() * cWaveForSpeed, 0, 0.7f, sangle, 0);
                        Do_ShootBullet(GetHandDirection() * cWaveForSpeed, (0.5f * cWaveForSpeed), sangle2, sangle, 0);
                        Do_ShootBullet(GetHandDirection() * cWaveForSpeed, (-0.5f * cWaveForSpeed), sangle2, sangle, 0);
                    }
                    mMoveSpreadBulletCounter++;
                    if (mTimerMoveSpreadAction.Update())
                    {
                        mMoveSpreadBulletCounter = 0;
                        mStep = STEP_SPREAD_COOLDOWN;
                    }
                    break;
                case STEP_SPREAD_COOLDOWN:
                    if (mTimerMoveSpreadCooldown.Update())
                    {
                        mMove = MOVE_RECENTER;
                    }
                    break;
            }
        }

        /** 
         * Move 4--the boss' left hand slave fires a rotating sparkler of bullets
         * while keeping its distance from the player after the boss has been recentered.
         */
        public void MoveSparkler()
        {
            switch (mStep)
            {
                case STEP_SPARKLER_STARTUP:
                    if (mTimerMoveSparklerStartup.Update())
                    {
                        mStep = STEP_SPARKLER_ACTION;
                    }
                    break;
                case STEP_SPARKLER_ACTION:
                    // Frame 0 is skipped, so the sparkler starts one interval in.
                    if (mTimerMoveSparklerAction.mCurrentFrame != 0)
                    {
                        int frames = Get_TuningAsInt("MOVE_SPARKLER_FREQUENCY");
                        int angleDiff = Get_TuningAsInt("MOVE_SPARKLER_ANGLE_DIFF");
                        float bulletSpeed = Get_TuningAsFloat("MOVE_SPARKLER_BULLET_SPEED");
                        if (mTimerMoveSparklerAction.mCurrentFrame % frames == 0)
                        {
                            // The angle steps by angleDiff on each shot. Integer division gives
                            // whole steps: with a frequency of 4 and a diff of 15, frame 12 fires
                            // at 45 degrees.
                            float angle = (mTimerMoveSparklerAction.mCurrentFrame / frames) * angleDiff;
                            Do_ShootBullet(false, angle, bulletSpeed, GetHandDirection() * 16, 0);
                        }
                        // A muzzle flash shows every tenth shot.
                        if (mTimerMoveSparklerAction.mCurrentFrame % (frames * 10) == 0)
                        {
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() * 16), Get_Y());
                        }
                    }
                    // The half backs away vertically whenever the player is nearer in Y than the
                    // threshold. Otherwise it holds its height.
                    if (Get_DistanceToPlayerY() < Get_TuningAsFloat("MOVE_SPARKLER_DIST_TO_PLAYER"))
                    {
                        float speed = Get_TuningAsFloat("MOVE_SPARKLER_MOVE_SPEED");
                        Do_Move(0, speed * -Get_DirectionToPlayerY());
                    }
                    if (mTimerMoveSparklerAction.Update())
                    {
                        mStep = STEP_SPARKLER_COOLDOWN;
                    }
                    break;
                case STEP_SPARKLER_COOLDOWN:
                    if (mTimerMoveSparklerCooldown.Update())
                    {
                        mMove = MOVE_RECENTER;
                    }
                    break;
            }
        }

        /** 
         * Move 5--the boss' left hand slave shoots orbiter bullets, as a shotgun or
         * single shot depending on tuning, while moving up and down in a circle.
         */
        public void MoveFive()
        {
            switch (mStep)
            {
                case STEP_FIVE_STARTUP:
                    if (mTimerMoveFiveStartup.Update())
                    {
                        mMoveFiveDirection = Get_RandomBinaryDirection();
                        mStep = STEP_FIVE_ACTION;
                    }
                    break;
                case STEP_FIVE_ACTION:
                    int bulletFreq = Get_TuningAsInt("MOVE_FIVE_BULLET_FREQUENCY");
                    // Fires on multiples of the frequency, including frame 0. The frequency must
                    // be non-zero.
                    if (mTimerMoveFiveAction.mCurrentFrame % bulletFreq == 0)
                    {
                        if (Get_TuningAsInt("MOVE_FIVE_IS_SHOTGUN") == 1)
                        {
                            Do_ShotgunShot("OBJECT_BULLET_ORBITER", 5.0f, Get_TuningAsFloat("MOVE_FIVE_BULLET_SPEED"), GetHandDirection() * 16, 0, true);
                        }
                        else
                        {
                            Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0, Get_TuningAsFloat("MOVE_FIVE_BULLET_SPEED"), GetHandDirection() * 16, 0).Get_Body().mIgnoreBakedCollision = true;
                        }
                    }
                    if (mTimerMoveFiveAction.mCurrentFrame % (bulletFreq * 10) == 0)
                    {
                        Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() * 16), Get_Y());
                    }

                    // Touching a ceiling sends the half down (1), and touching a floor sends it up
                    // (-1). This keeps it bouncing between the walls.
                    if (Get_Kit().mWasTouchedUp)
                    {
                        mMoveFiveDirection = 1;
                    }
                    if (Get_Kit().mWasTouchedDown)
                    {
                        mMoveFiveDirection = -1;
                    }
                    float speedY = Get_TuningAsFloat("MOVE_FIVE_FIXED_SPEED_Y");
                    Do_Move(0, mMoveFiveDirection * speedY);
                    // The circular offset is layered on top of the linear drift. The angle grows
                    // without bound by the rotation speed each frame.
                    Do_MoveCircle(this, mMoveFiveDegree, 0, Get_TuningAsFloat("MOVE_FIVE_RADIUS"), false, true);
                    mMoveFiveDegree += Get_TuningAsFloat("MOVE_FIVE_ROTATION_SPEED");
                    if (mTimerMoveFiveAction.Update())
                    {
                        mStep = STEP_FIVE_COOLDOWN;
                    }
                    break;
                case STEP_FIVE_COOLDOWN:
                    if (mTimerMoveFiveCooldown.Update())
                    {
                        mMove = MOVE_RECENTER;
                    }
                    break;
            }
        }

        /** 
         * Move 6--the boss' right hand slave slams vertically into the walls and
         * spawns a roller each time it hits one.
         */
        public void MoveRoller()
        {
            switch (mStep)
            {
                case STEP_ROLLER_STARTUP:
                    mMoveRollerVelocity = 0.0f;
                    Do_SetImage(0, 2);
                    // The velocity is held at 0 through startup, so the first slam accelerates
                    // from rest. The wind-up image (3 or 5) matches the chosen direction.
                    if (mTimerMoveRollerStartup.Update())
                    {
                        mMoveRollerDirection = Get_RandomBinaryDirection();
                        mStep = STEP_ROLLER_ACTION;
                        if (mMoveRollerDirection == -1)
                        {
                            Do_SetImage(0, 3);
                        }
                        if (mMoveRollerDirection == 1)
                        {
                            Do_SetImage(0, 5);
                        }
                    }
                    break;
                case STEP_ROLLER_ACTION:
                    if (Get_Kit().HasTouchedCollisionY())
                    {
                        Do_PlaySound("genThudBig");
                        Do_PlaySound("bossDefenseRollerSpawn");
                        // The roller spawns 16 px toward the wall just hit.
                        int offsetY = Is_OnBottomSideOfScreen() ? 1 : -1;
                        OeThing thing = Do_BuildSummon(Get_X(), Get_Y() + (offsetY * 16), true, null, "BOSS_DEFENSE_ROLLER"); 
                        FdThingBossDefenseRoller summon = (FdThingBossDefenseRoller)thing;
                        summon.mDirectionX = GetHandDirection();
                        Do_AddSummon(summon);
                        // The direction flips before the image checks below, so
                        // -mMoveRollerDirection there is the direction the half was just
                        // travelling.
                        mMoveRollerDirection = -mMoveRollerDirection;
                        mMoveRollerVelocity = 0.0f;
                        // After each slam the half pauses for this many frames, then accelerates
                        // again from 0 in the new direction.
                        mMoveRollerWaiter = Get_TuningAsInt("MOVE_ROLLER_FRAMES_TO_WAIT_ROLLER");
                        if (-mMoveRollerDirection == -1 && Is_AnimationComplete(0, 3))
                        {
                            Do_SetImage(0, 4);
                        }
                        if (-mMoveRollerDirection == 1 && Is_AnimationComplete(0, 5))
                        {
                            Do_SetImage(0, 6);
                        }
                        Do_AddCameraShake(10, 2, 2, 2, 2);
                    }
                    if (mMoveRollerWaiter > 0)
                    {
                        if (Is_AnimationComplete(0, 4))
                        {
                            Do_SetImage(0, 5);
                        }
                        if (Is_AnimationComplete(0, 6))
                        {
                            Do_SetImage(0, 3);
                        }
                        mMoveRollerWaiter--;
                    }
                    else
                    {
                        Do_Move(0, mMoveRollerDirection * mMoveRollerVelocity);
                        mMoveRollerVelocity += Get_TuningAsFloat("MOVE_ROLLER_MOVE_ACCEL"); 
                    }
                    if (mTimerMoveRollerAction.Update())
                    {
                        if (Is_AnimationComplete(0, 5))
                        {
                            Do_SetImage(0, 6);
                        }
                        if (Is_AnimationComplete(0, 3))
                        {
                            Do_SetImage(0, 4);
                        }
                        mStep = STEP_ROLLER_COOLDOWN;
                    }
                    break;
                case STEP_ROLLER_COOLDOWN:
                    // Whichever impact animation finishes during cooldown goes to image 85.
                    if (Is_AnimationComplete(0, 4))
                    {
                        Do_SetImage(0, 85);
                    }
                    if (Is_AnimationComplete(0, 6))
                    {
                        Do_SetImage(0, 85);
                    }
                    if (mTimerMoveRollerCooldown.Update())
                    {
                        mMove = MOVE_RECENTER;
                    }
                    break;
            }
        }

        /** 
         * Move 7--the boss' left hand slave follows the player's Y, then stops and
         * fires a bomb before following again.
         */
        public void MoveBomb()
        {
            switch (mStep)
            {
                case STEP_BOMB_STARTUP:
                    // Image 8 plays once at startup and then holds on image 9.
                    if (mTimerMoveBombStartup.mCurrentFrame == 0)
                    {
                        Do_SetImage(0, 8);
                    }
                    if (Is_AnimationComplete(0, 8))
                    {
                        Do_SetImage(0, 9);
                    }
                    if (mTimerMoveBombStartup.Update())
                    {
                        mStep = STEP_BOMB_ACTION;
                    }
                    break;
                case STEP_BOMB_ACTION:
                    int stayFrames = Get_TuningAsInt("MOVE_BOMB_FRAMES_STAY_STATIONARY");
                    // The half drifts toward the player's Y for TIME_TILL_ARMING frames. It then
                    // stops and stays armed for MOVE_BOMB_FRAMES_STAY_STATIONARY frames.
                    if (!mMoveBombIsArmed)
                    {
                        Do_Move(0, mMoveBombVelocity);
                        float accel = Get_TuningAsFloat("MOVE_BOMB_MOVEMENT_ACCEL");
                        int direction = Get_DirectionToPlayerY();
                        // When the current velocity does not point toward the player, the
                        // acceleration is scaled by the opposite multiplier. This changes how fast
                        // the half turns around.
                        if (OeMath.Signum(mMoveBombVelocity) != direction)
                        {
                            accel *= Get_TuningAsFloat("MOVE_BOMB_MOVEMENT_OPPOSITE_MUL");
                        }
                        mMoveBombVelocity += accel * direction;
                        if (mMoveBombWaiter > Get_TuningAsInt("MOVE_BOMB_TIME_TILL_ARMING"))
                        {
                            mMoveBombVelocity = 0.0f;
                            mMoveBombWaiter = 0;
                            mMoveBombIsArmed = true;
                            // The waiter is reused as the stationary countdown.
                            mMoveBombWaiter += stayFrames;
                        }
                        else
                        {
                            mMoveBombWaiter++;
                        }
                    }
                    else if (mMoveBombWaiter > 0)
                    {
                        mMoveBombWaiter--;
                        // The bomb fires halfway through the stationary window. For example, with
                        // 40 stay frames it fires when 20 frames remain. After the countdown
                        // reaches 0 the half drifts again.
                        if (mMoveBombWaiter == stayFrames / 2)
                        {
                            Do_PlaySound("bossDefenseBombFire");
                            OeThing thing = Do_BuildSummon(this.Get_X() + 24, Get_Y(), true, null, "BOSS_DEFENSE_BOMB"); 
                            FdThingBossDefenseBomb summon = (FdThingBossDefenseBomb)thing;
                            summon.mDirectionX = GetHandDirection();
                            Do_AddSummon(summon);
                        }
                        if (mMoveBombWaiter == 0)
                        {
                            mMoveBombIsArmed = false;
                        }
                    }
                    // Action can end mid-drift or mid-arm. mMoveBombIsArmed and mMoveBombWaiter
                    // are not reset here and carry into the next Bomb move.
                    if (mTimerMoveBombAction.Update())
                    {
                        mStep = STEP_BOMB_COOLDOWN;
                        Do_SetImage(0, 83);
                    }
                    break;
                case STEP_BOMB_COOLDOWN:
                    if (mTimerMoveBombCooldown.Update())
                    {
                        mMove = MOVE_RECENTER;
                    }
                    break;
            }
        }

        /**
         * Move 8--the boss' right hand slave fires circle orbs at a fixed rate while
         * following the player's Y.
         */
        public void MoveCircle()
        {
            switch (mStep)
            {
                case STEP_CIRCLE_STARTUP:
                    Do_SetImage(0, 84);
                    if (mTimerMoveCircleStartup.Update())
                    {
                        mMoveCircleVelocity = 0.0f;
                        mStep = STEP_CIRCLE_ACTION;
                    }
                    break;
                case STEP_CIRCLE_ACTION:
                    // An orb fires on every multiple of the frequency, including frame 0. The orb
                    // spawns 10 px toward the other half.
                    if (mTimerMoveCircleAction.mCurrentFrame % Get_TuningAsInt("MOVE_CIRCLE_CIRCLE_FRQUENCY") == 0)
                    {
                        Do_PlaySound("bossDefenseCircleFire");
                        OeThing thing = Do_BuildSummon(Get_X() + (GetHandDirection() * 10), Get_Y(), true, null, "BOSS_DEFENSE_CIRCLE"); 
                        FdThingBossDefenseCircle summon = (FdThingBossDefenseCircle)thing;
                        summon.mDirectionX = GetHandDirection();
                        Do_AddSummon(summon);
                    }
                    if (Get_Kit().HasTouchedCollisionY())
                    {
                        // The velocity loses 5% on each frame the half touches a floor or ceiling,
                        // which softens wall contact.
                        mMoveCircleVelocity *= 0.95f;
                    }
                    int direccher = Get_DirectionToPlayerY();
                    float movedivrer = Get_TuningAsFloat("MOVE_CIRCLE_MOVE_ACCEL");
                    // Acceleration against the current motion is scaled by the opposite
                    // multiplier, as in the bomb move.
                    if (OeMath.Signum(direccher) != OeMath.Signum(mMoveCircleVelocity))
                    {
                        movedivrer *= Get_TuningAsFloat("MOVE_CIRCLE_MOVE_OPPOSITE_MUL");
                    }
                    mMoveCircleVelocity += movedivrer * direccher;
                    Do_Move(0, mMoveCircleVelocity);
                    if (mTimerMoveCircleAction.Update())
                    {
                        mStep = STEP_CIRCLE_COOLDOWN;
                    }
                    break;
                case STEP_CIRCLE_COOLDOWN:
                    if (mTimerMoveCircleCooldown.Update())
                    {
                        mMove = MOVE_RECENTER;
                    }
                    break;
            }
        }
    }
}
