/*
 * Drives a boss enemy as a per-frame state machine. Do_Action first lets the kit run the intro and
 * death sequences; otherwise it dispatches on mMove to one move method. Each move method walks its
 * own mStep through startup, action, wait and cooldown phases, timed by frame timers whose lengths
 * come from tuning. Every move ends by setting mMove to MOVE_CHOOSE, where MoveChoose waits out a
 * pause and then alternates between the small-bomb move and a move picked by mMoveGetter.
 * Do_JustStarted prepares mBounds, the sidewinder getter and all timers, and most moves steer
 * toward points derived from mBounds. Suckers, bombs and bullets are tracked by name so that
 * cooldowns and the death callback can remove them.
 */
using System;
using FutureDeathArena.Thing.Enemy;
using FutureDeathArena.Thing.Object;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Utils;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Boss
{
    // CHAMPION

    class FdThingBossChampion: FdThing
    {
        // constants
        public const int MOVE_CHOOSE = -1;
        /// <summary>
        /// Move ids 0 to 5 follow the order of the AddMove calls in the constructor, so the index
        /// returned by mMoveGetter.GetMove can be stored straight into mMove and dispatched by
        /// Do_Action.
        /// </summary>
        public const int MOVE_DASH = 0;
        public const int MOVE_DIAMOND = 1;
        public const int MOVE_LARGEBOMB = 2;
        public const int MOVE_SIDEWINDER = 3;
        public const int MOVE_REFLECT = 4;
        public const int MOVE_VORTEX = 5;
        public const int MOVE_SMALLBOMB = 777; // No index in tuning! not to be used by getter!
        /// <summary>
        /// Step ids restart at 0 for every move, so an mStep value only has meaning together with
        /// mMove. MoveChoose sets mStep to 0, which is the first step of each move, and several
        /// moves advance with mStep++, which relies on their steps being numbered consecutively.
        /// </summary>
        public const int STEP_SMALLBOMB_STARTUP = 0;
        public const int STEP_SMALLBOMB_ACTION = 1;
        public const int STEP_SMALLBOMB_COOLDOWN = 2;
        public const int STEP_DASH_STARTUP = 0;
        public const int STEP_DASH_ACTION = 1;
        public const int STEP_DASH_WAIT = 2;
        public const int STEP_DASH_COOLDOWN = 3;
        public const int STEP_DIAMOND_STARTUP = 0;
        public const int STEP_DIAMOND_ACTION = 1;
        public const int STEP_DIAMOND_WAIT = 2;
        public const int STEP_DIAMOND_COOLDOWN = 3;
        public const int STEP_LARGEBOMB_STARTUP = 0;
        public const int STEP_LARGEBOMB_ACTION = 1;
        public const int STEP_LARGEBOMB_COOLDOWN = 2;
        public const int STEP_SIDEWINDER_MOVE_TO_SIDE = 0;
        public const int STEP_SIDEWINDER_STARTUP = 1;
        public const int STEP_SIDEWINDER_ACTION = 2;
        public const int STEP_SIDEWINDER_COOLDOWN = 3;
        public const int STEP_REFLECT_STARTUP = 0;
        public const int STEP_REFLECT_GO_TO_SPOT = 1;
        public const int STEP_REFLECT_WAIT_AT_SPOT = 2;
        public const int STEP_REFLECT_SHOOTING = 3;
        public const int STEP_REFLECT_WAIT = 4;
        public const int STEP_REFLECT_COOLDOWN = 5;
        public const int STEP_VORTEX_STARTUP = 0;
        public const int STEP_VORTEX_ACTION = 1;
        public const int STEP_VORTEX_COOLDOWN = 2;

        /// <summary>
        /// When true, the next MoveChoose picks from mMoveGetter; when false, it forces the
        /// small-bomb move, so small bombs come between every two picked moves.
        /// </summary>
        public bool mMoveSwitch;
        public int mMove;
        /// <summary>
        /// Current phase of the move in mMove, compared against that move's STEP_ constants.
        /// </summary>
        public int mStep;
        /// <summary>
        /// Picks among the six boss moves; Update is called on it every active frame and GetMove on
        /// each non-small-bomb choice.
        /// </summary>
        public OeMoveGetter mMoveGetter;
        /// <summary>
        /// Built in Do_JustStarted with one entry per speed step from tuning; its picks set the
        /// frame count of each sidewinder summon.
        /// </summary>
        public OeMoveGetter mMoveGetterSidewinder;
        /// <summary>
        /// Set once the death debris particles have been added, so the following DeathLoop frames
        /// don't add them again.
        /// </summary>
        public bool mHasSpawnedDeathObjects;

        // move vortex
        public int mMoveVortexMoves;
        public float mMoveVortexCurrentVel;
        /// <summary>
        /// Target point written by FindSpot and shared by the vortex and reflect moves; it is only
        /// replaced by a new FindSpot call.
        /// </summary>
        public OeVector2 mMoveSpot;
        // move reflect
        public int mMoveReflectMoves;
        /// <summary>
        /// Captured once when a reflect volley starts, so every bullet of that volley flies along
        /// the same angle.
        /// </summary>
        public double mMoveReflectionAngle;
        public float mMoveReflectionCurrentVel;
        // move diamond
        public OeRandomSpots mMoveDiamondRandomSpots;
        /// <summary>
        /// Side code 0 to 3 written by UpdateDiamondSpot and read by UpdateDiamondImage to pick the
        /// sprite for the coming run.
        /// </summary>
        public int mMoveDiamondSide;
        public OeVector2 mMoveDiamondSpot;
        /// <summary>
        /// Index into mMoveDiamondRandomSpots.mArray. It starts at -1, so the first increment in
        /// the wait step reads slot 0, and reaching 3 ends the move.
        /// </summary>
        public int mMoveDiamondCounter;
        /// <summary>
        /// Guards the one-time setup at the top of STEP_DIAMOND_STARTUP; cleared on arrival so the
        /// next diamond move regenerates its spots and orientation.
        /// </summary>
        public bool mMoveDiamondGotOrientation;
        /// <summary>
        /// True when the diamond move opens at the top edge of mBounds; spot code 1 then sends the
        /// boss to the opposite edge.
        /// </summary>
        public bool mMoveDiamondIsUp;
        public float mMoveDiamondCurrentVel;
        // move dash
        public int mMoveDashHardLimitCounter;
        public int mMoveDashCounter;
        public float mMoveDashCurrentVel;
        public double mMoveDashAngle;
        /// <summary>
        /// Once locked, the dash stops steering and shooting and only decelerates along its last
        /// angle.
        /// </summary>
        public bool mMoveDashIsLocked;
        /// <summary>
        /// Limits the collision thud and camera shake to once per dash.
        /// </summary>
        public bool mMoveDashHasBumped;
        // move sidewinder
        public bool mMoveSidewinderIsTelegraphing;
        /// <summary>
        /// Counts SidewinderMovement calls across the action and cooldown steps and sets the
        /// big-shot rhythm; reset when the move ends.
        /// </summary>
        public int mMoveSidewinderMovementCounter;
        public bool mMoveSidewinderGotSide;
        /// <summary>
        /// -1 targets the left edge of mBounds and 1 the right edge. In the action step it is
        /// negated after every summon, so consecutive summons get opposite vertical directions.
        /// </summary>
        public int mMoveSidewinderSide;
        /// <summary>
        /// Vertical direction (+1 or -1) for SidewinderMovement, flipped whenever the kit reports a
        /// Y collision.
        /// </summary>
        public int mMoveSidewinderMovingDirection;
        public float mMoveSidewinderCurrentVel;
        // move smallbomb
        public int mSmallBombCounter;
        public double mMoveSmallBombPlayerAngle;
        public float mMoveSmallBombCurrentVel;
        // move largebomb
        public double mMoveLargeBombPlayerAngle;
        public float mMoveLargeBombCurrentVel;
        /// <summary>
        /// Area the boss's target points are kept within; computed in Do_JustStarted from the room
        /// rectangle and the boss's own size.
        /// </summary>
        public OeRectangle mBounds;

        /// <summary>
        /// One timer per timed phase, each loaded from tuning in Do_JustStarted. Most phases
        /// advance when Update returns true, but the vortex startup, diamond action and dash action
        /// timers are also driven by Increment and Reset as plain frame counters.
        /// </summary>
        public OeFrameTimer mTimerMoveChoose;
        public OeFrameTimer mTimerMoveSmallBombStartup;
        public OeFrameTimer mTimerMoveSmallBombAction;
        public OeFrameTimer mTimerMoveSmallBombCooldown;
        public OeFrameTimer mTimerMoveDashStartup;
        public OeFrameTimer mTimerMoveDashAction;
        public OeFrameTimer mTimerMoveDashWait;
        public OeFrameTimer mTimerMoveDashCooldown;
        public OeFrameTimer mTimerMoveDiamondStartup;
        public OeFrameTimer mTimerMoveDiamondAction;
        public OeFrameTimer mTimerMoveDiamondWait;
        public OeFrameTimer mTimerMoveDiamondCooldown;
        public OeFrameTimer mTimerMoveLargeBombStartup;
        public OeFrameTimer mTimerMoveLargeBombAction;
        public OeFrameTimer mTimerMoveLargeBombCooldown;
        public OeFrameTimer mTimerMoveSidewinderStartup;
        public OeFrameTimer mTimerMoveSidewinderAction;
        public OeFrameTimer mTimerMoveSidewinderCooldown;
        public OeFrameTimer mTimerMoveReflectStartup;
        public OeFrameTimer mTimerMoveReflectWaitAtSpot;
        public OeFrameTimer mTimerMoveReflectShooting;
        public OeFrameTimer mTimerMoveReflectWait;
        public OeFrameTimer mTimerMoveReflectCooldown;
        public OeFrameTimer mTimerMoveVortexStartup;
        public OeFrameTimer mTimerMoveVortexAction;
        public OeFrameTimer mTimerMoveVortexCooldown;
        /// <summary>
        /// Loaded with a fixed 540 frames instead of a tuning value; it caps the vortex action step
        /// when the required number of spot moves takes longer.
        /// </summary>
        public OeFrameTimer mTimerMoveVortexEndEarly;

        public FdThingBossChampion()
            : base()
        {
            // The count of 6 matches the six AddMove calls, and their order gives each move the
            // index of its MOVE_ constant.
            mMoveGetter = new OeMoveGetter("Champion", 6);
            mMoveGetter.AddMove("Dash");
            mMoveGetter.AddMove("Diamond");
            mMoveGetter.AddMove("Large Bomb");
            mMoveGetter.AddMove("Sidewinder");
            mMoveGetter.AddMove("Reflect");
            mMoveGetter.AddMove("Vortex");

            // Adds an extra 368 by 24 body of type 70 that skips baked collision and bullets; the
            // vortex reflect bullets are given the same type value.
            OeBody b = Do_ExtraBodyAdd(368, 24);
            b.mType = 70;
            b.mIgnoreBakedCollision = true;
            b.mIgnoreBullets = true;

            // The kit settings below are applied only after Do_InitKit. The death callback they
            // register is Callback below.
            Do_InitKit();

            Get_Kit().mPermEnemyType = 3;
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mCallbackOnDeath = Callback;
            Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.0f;

            // Both vectors are created once here and only reset in Do_JustStarted; the moves write
            // into their fields instead of replacing them.
            mMoveSpot = new OeVector2();
            mMoveDiamondSpot = new OeVector2();

            mTimerMoveChoose = new OeFrameTimer();
            mTimerMoveSmallBombStartup = new OeFrameTimer();
            mTimerMoveSmallBombAction = new OeFrameTimer();
            mTimerMoveSmallBombCooldown = new OeFrameTimer();
            mTimerMoveDashStartup = new OeFrameTimer();
            mTimerMoveDashAction = new OeFrameTimer();
            mTimerMoveDashWait = new OeFrameTimer();
            mTimerMoveDashCooldown = new OeFrameTimer();
            mTimerMoveDiamondStartup = new OeFrameTimer();
            mTimerMoveDiamondAction = new OeFrameTimer();
            mTimerMoveDiamondWait = new OeFrameTimer();
            mTimerMoveDiamondCooldown = new OeFrameTimer();
            mTimerMoveLargeBombStartup = new OeFrameTimer();
            mTimerMoveLargeBombAction = new OeFrameTimer();
            mTimerMoveLargeBombCooldown = new OeFrameTimer();
            mTimerMoveSidewinderStartup = new OeFrameTimer();
            mTimerMoveSidewinderAction = new OeFrameTimer();
            mTimerMoveSidewinderCooldown = new OeFrameTimer();
            mTimerMoveReflectStartup = new OeFrameTimer();
            mTimerMoveReflectWaitAtSpot = new OeFrameTimer();
            mTimerMoveReflectShooting = new OeFrameTimer();
            mTimerMoveReflectWait = new OeFrameTimer();
            mTimerMoveReflectCooldown = new OeFrameTimer();
            mTimerMoveVortexStartup = new OeFrameTimer();
            mTimerMoveVortexAction = new OeFrameTimer();
            mTimerMoveVortexCooldown = new OeFrameTimer();
            mTimerMoveVortexEndEarly = new OeFrameTimer();

            mBounds = new OeRectangle();
            // Three slots, one per diamond run.
            mMoveDiamondRandomSpots = new OeRandomSpots(3);
        }

        /// <summary>
        /// Runs as the kit's death callback. It removes every lingering reflect bullet, default
        /// enemy bullet, sucker, sidewinder and bomb, each selected by name and paired with a
        /// second name for its removal effect. It then plays the break sound and particle and
        /// summons the core.
        /// </summary>
        public void Callback(object o)
        {
            Do_DestroyThingsByName("BOSS_CHAMPION_BULLET_REFLECT", "BULLETBOSSSKULLSTATIONARYDESPAWN");
            Do_DestroySummonsByName(STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK");
            Do_DestroyThingsByName("BOSS_CHAMPION_SUCKER", "GENMEDEXPLOSIONSMOKE");
            Do_DestroyThingsByName("BOSS_CHAMPION_SIDEWINDER", "GENMEDEXPLOSIONSMOKE");
            Do_DestroyThingsByName("BOSS_CHAMPION_LARGE_BOMB", "GENMAJOREXPLOSIONSMOKE");
            Do_DestroyThingsByName("BOSS_CHAMPION_SMALL_BOMB", "GENMEDEXPLOSIONSMOKE");
            Do_PlaySound("genShatter");
            Do_AddParticle("ENEMYWALKERRETALIATORSHIELDBREAK");
            Do_SummonCore();
        }

        /// <summary>
        /// Returns to the base image and restarts the kit's intro, which Do_Action waits on before
        /// running any move logic.
        /// </summary>
        public override void Do_JustReset()
        {
            base.Do_JustReset();
            Do_SetImage(0, int.MinValue);
            Get_Kit().SetupIntro();
        }

        /// <summary>
        /// Restores every move variable so a restarted fight begins again from the opening move. It
        /// also rebuilds the sidewinder getter from tuning, derives mBounds from the room and the
        /// body size, and loads each timer's length from tuning.
        /// </summary>
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            // Seeds the boss random before any choice is made; the move picks, diamond layouts and
            // sidewinder speeds all come from Get_SeededRandom.
            Do_SetBossSeed();

            // init variables
            mMoveSwitch = true;
            // The fight opens with small bombs unless a forced move is set below. mMoveSwitch
            // being true makes the choice after it come from mMoveGetter.
            mMove = MOVE_SMALLBOMB;
            mStep = STEP_SMALLBOMB_STARTUP;
            mMoveGetter.Reset();

            // move sidewinder
            int moveSidewinderTopSpeed = Get_TuningAsInt("MOVE_SIDEWINDER_TOP_SPEED_PICK");
            mMoveGetterSidewinder = new OeMoveGetter("Sidewinder", moveSidewinderTopSpeed);
            mMoveGetterSidewinder.mDoNotUseMoveForcedByTool = true;
            for (int i = 0; i < moveSidewinderTopSpeed; ++i)
            {
                mMoveGetterSidewinder.AddMove(i.ToString());
            }

            mHasSpawnedDeathObjects = false;

            // move vortex
            mMoveVortexMoves = 0;
            mMoveVortexCurrentVel = 0.0f;
            mMoveSpot.Reset();

            // move reflect
            mMoveReflectMoves = 0;
            mMoveReflectionAngle = 0.0d;
            mMoveReflectionCurrentVel = 0;

            // move diamond
            mMoveDiamondRandomSpots.Reset();
            mMoveDiamondSide = 0;
            mMoveDiamondSpot.Reset();
            mMoveDiamondCounter = 0;
            mMoveDiamondGotOrientation = false;
            mMoveDiamondIsUp = false;
            mMoveDiamondCurrentVel = 0.0f;

            // move dash
            mMoveDashHardLimitCounter = 0;
            mMoveDashCounter = 0;
            mMoveDashCurrentVel = 0.0f;
            mMoveDashAngle = 0.0d;
            mMoveDashIsLocked = false;
            mMoveDashHasBumped = false;

            // move sidewinder
            mMoveSidewinderIsTelegraphing = false;
            mMoveSidewinderMovementCounter = 0;
            mMoveSidewinderGotSide = false;
            mMoveSidewinderSide = 0;
            mMoveSidewinderMovingDirection = 0;
            mMoveSidewinderCurrentVel = 0.0f;

            // move smallbomb
            mSmallBombCounter = 0;
            mMoveSmallBombPlayerAngle = 0.0d;
            mMoveSmallBombCurrentVel = 0.0f;

            // move largebomb
            mMoveLargeBombPlayerAngle = 0.0d;
            mMoveLargeBombCurrentVel = 0.0f;

            // bounds
            mBounds.Reset();
            // Example with a 16-pixel tile: the area starts two tiles (32) in from the room's left
            // and top, and is 416 wide and 208 high before shrinking.
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            mBounds.x = Get_RoomRectangle().GetLeft() + tileSize * 2; // tiles
            mBounds.y = Get_RoomRectangle().GetTop() + tileSize * 2;
            mBounds.width = tileSize * 26;
            mBounds.height = tileSize * 13;

            int halfWidth = Get_Width() / 2;
            int halfHeight = Get_Height() / 2;

            // Shrinks the area by half the body width and height on each side. A body of that size
            // centered on any point of mBounds therefore fits inside the 26-by-13-tile area.
            // Example: a 32 by 48 body moves x in by 16 and y by 24, leaving a width of 384 and a
            // height of 160.
            mBounds.x += halfWidth;
            mBounds.width -= halfWidth * 2;
            mBounds.y += halfHeight;
            mBounds.height  -= halfHeight * 2;

            // initialize timers
            Do_ResetFrameTimer(mTimerMoveChoose, Get_TuningAsInt("FRAMES_MOVE_CHOOSE_TIME"));
            Do_ResetFrameTimer(mTimerMoveSmallBombStartup, Get_TuningAsInt("FRAMES_MOVE_SMALLBOMB_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveSmallBombAction, Get_TuningAsInt("FRAMES_MOVE_SMALLBOMB_ACTION"));
            Do_ResetFrameTimer(mTimerMoveSmallBombCooldown, Get_TuningAsInt("FRAMES_MOVE_SMALLBOMB_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveDashStartup, Get_TuningAsInt("FRAMES_MOVE_DASH_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveDashAction, Get_TuningAsInt("FRAMES_MOVE_DASH_ACTION"));
            Do_ResetFrameTimer(mTimerMoveDashWait, Get_TuningAsInt("FRAMES_MOVE_DASH_WAIT"));
            Do_ResetFrameTimer(mTimerMoveDashCooldown, Get_TuningAsInt("FRAMES_MOVE_DASH_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveDiamondStartup, Get_TuningAsInt("FRAMES_MOVE_DIAMOND_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveDiamondAction, Get_TuningAsInt("FRAMES_MOVE_DIAMOND_ACTION"));
            Do_ResetFrameTimer(mTimerMoveDiamondWait, Get_TuningAsInt("FRAMES_MOVE_DIAMOND_WAIT"));
            Do_ResetFrameTimer(mTimerMoveDiamondCooldown, Get_TuningAsInt("FRAMES_MOVE_DIAMOND_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveLargeBombStartup, Get_TuningAsInt("FRAMES_MOVE_LARGEBOMB_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveLargeBombAction, Get_TuningAsInt("FRAMES_MOVE_LARGEBOMB_ACTION"));
            Do_ResetFrameTimer(mTimerMoveLargeBombCooldown, Get_TuningAsInt("FRAMES_MOVE_LARGEBOMB_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveSidewinderStartup, Get_TuningAsInt("FRAMES_MOVE_SIDEWINDER_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveSidewinderAction, Get_TuningAsInt("FRAMES_MOVE_SIDEWINDER_ACTION"));
            Do_ResetFrameTimer(mTimerMoveSidewinderCooldown, Get_TuningAsInt("FRAMES_MOVE_SIDEWINDER_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveReflectStartup, Get_TuningAsInt("FRAMES_MOVE_REFLECT_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveReflectWaitAtSpot, Get_TuningAsInt("FRAMES_MOVE_REFLECT_WAIT_AT_SPOT"));
            Do_ResetFrameTimer(mTimerMoveReflectShooting, Get_TuningAsInt("FRAMES_MOVE_REFLECT_SHOOTING"));
            Do_ResetFrameTimer(mTimerMoveReflectWait, Get_TuningAsInt("FRAMES_MOVE_REFLECT_WAIT"));
            Do_ResetFrameTimer(mTimerMoveReflectCooldown, Get_TuningAsInt("FRAMES_MOVE_REFLECT_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveVortexStartup, Get_TuningAsInt("FRAMES_MOVE_VORTEX_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveVortexAction, Get_TuningAsInt("FRAMES_MOVE_VORTEX_ACTION"));
            Do_ResetFrameTimer(mTimerMoveVortexCooldown, Get_TuningAsInt("FRAMES_MOVE_VORTEX_COOLDOWN"));
            Do_ResetFrameTimer(mTimerMoveVortexEndEarly, 540);

            // init doings
            Do_PlayBossMusic("miscThemeBossDesert");
            Do_SetAsEnemy();
            // A forced move id replaces the opening small-bomb move. mMoveSwitch stays true, so
            // the choice after the forced move still comes from mMoveGetter.
            if (OeMoveGetter.FORCED_MOVE != -1)
                mMove = OeMoveGetter.FORCED_MOVE;
            Do_SetAsUsingBulletCollisionEngine();
        }

        /// <summary>
        /// Per-frame update. The intro, death and credits states each return before any move logic
        /// runs. Otherwise the getter is updated, the current move's method runs one frame, and the
        /// kit is updated last.
        /// </summary>
        public override void Do_Action()
        {
            base.Do_Action();

            // While the intro is still playing, no move logic runs.
            if (Get_Kit().IntroLoop())
                return;

            // During the death sequence only the debris particles are added, once; the move logic
            // is skipped until the end.
            if (Get_Kit().DeathLoop())
            {
                if (!mHasSpawnedDeathObjects)
                {
                    Do_AddParticle("GENMEDEXPLOSIONSMOKE", Get_X() - 10, Get_Y() + 10);
                    Do_AddParticle("GENMEDEXPLOSIONSMOKE", Get_X() + 10, Get_Y() + 10);
                    Do_AddParticle("GENMEDEXPLOSIONSMOKE", Get_X(), Get_Y());
                    Do_AddParticle("BOSSCHAMPLEGA", Get_X(), Get_Y());
                    Do_AddParticle("BOSSCHAMPLEGB", Get_X(), Get_Y());
                    Do_AddParticle("BOSSCHAMPARM", Get_X(), Get_Y());
                    mHasSpawnedDeathObjects = true;
                }

                return;
            }

            // The credits sequence also stops the move logic, and the kit update is skipped with
            // it.
            if (Is_CreditsSequence())
                return;

            // do move logic
            mMoveGetter.Update();
            switch (mMove)
            {
                case MOVE_CHOOSE: MoveChoose(); break;
                case MOVE_DASH: MoveDash(); break;
                case MOVE_SMALLBOMB: MoveSmallBomb(); break;
                case MOVE_DIAMOND: MoveDiamond(); break;
                case MOVE_LARGEBOMB: MoveLargeBomb(); break;
                case MOVE_SIDEWINDER: MoveSidewinder(); break;
                case MOVE_REFLECT: MoveReflect(); break;
                case MOVE_VORTEX: MoveVortex(); break;
                default: break;
            }

            // update movement
            Do_UpdateKit();
        }
        /// <summary>
        /// Draws the kit's boss health bar over the base HUD, with an empty label string.
        /// </summary>
        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);
            Get_Kit().DrawBossBar(spriteBatch, "");
        }

        /// <summary>
        /// Vortex move. The boss first flies to the center of mBounds and spawns four suckers at
        /// the area's corners. It then hops between random spots while shooting stray bullets and
        /// reflect bullets aimed at each sucker. Finally it removes the suckers and returns to
        /// MOVE_CHOOSE.
        /// </summary>
        public void MoveVortex()
        {
            int step_vortex = mStep;
            switch (step_vortex)
            {
                // startup
                case STEP_VORTEX_STARTUP:
                    // move to center
                    Do_SetImage(0, 83);
                    // Velocity grows additively each frame up to the cap. Example: accel 0.5 and
                    // max 3 give 0.5, 1.0, 1.5 and so on, holding at 3 from the sixth frame.
                    float accelVortex = Get_TuningAsFloat("MOVE_VORTEX_ACCEL");
                    float maxSpeedVortex = Get_TuningAsFloat("MOVE_VORTEX_MAX_SPEED");
                    mMoveVortexCurrentVel = OeMath.Min(mMoveVortexCurrentVel + accelVortex, maxSpeedVortex);
                    // Until the boss reaches the center, the step stops here, so the startup timer
                    // does not advance during the approach.
                    if (!Do_MoveSomewhere(mBounds.GetCenterX(), mBounds.GetCenterY(), mMoveVortexCurrentVel))
                        break;
                    Do_AddParticles("BOSSCHAMPVORTEXTELEGRAPH", 8, Get_X(), Get_Y());

                    // next phase, spawn summons
                    const int FRAME_TO_SPAWN_SUCKERS = 2;
                    // Suckers spawn once, on frame 2 of the startup timer. That timer only starts
                    // counting after the boss arrives at the center.
                    if (mTimerMoveVortexStartup.mCurrentFrame == FRAME_TO_SPAWN_SUCKERS)
                    {
                        Do_PlaySound("bossChampVortexTelegraph");
                        // Tags 0 to 3 are read back in the action step through Get_SummonByTag;
                        // the direction pairs place the suckers at the four corners of mBounds.
                        CreateSucker(0, -1, -1);
                        CreateSucker(1, 1, -1);
                        CreateSucker(2, 1, 1);
                        CreateSucker(3, -1, 1);
                    }
                    // next next phase, move!
                    if (!mTimerMoveVortexStartup.Update())
                        break;
                    // A random spot is chosen before the action step starts moving, and the
                    // velocity is cleared for the next approach.
                    FindSpot();
                    mStep = STEP_VORTEX_ACTION;
                    Do_PlaySound("bossChampVortexFire");
                    Do_SetImage(0, 84);
                    mMoveVortexCurrentVel = 0.0f;
                    break;

                case STEP_VORTEX_ACTION:
                    // The cap ends the action step without a break, so this frame still shoots and
                    // moves; the cooldown runs from the next frame.
                    if (mTimerMoveVortexEndEarly.Update())
                    {
                        mStep = STEP_VORTEX_COOLDOWN;
                        mTimerMoveVortexStartup.Reset();
                        mMoveVortexMoves = 0;
                    }
                    // The startup timer has finished by this point and is reused as a running
                    // frame counter for the bullet cadence. It is reset every time the action step
                    // exits.
                    mTimerMoveVortexStartup.Increment();

                    // BULLETS
                    // stray
                    int bulletFrequencyStray = Get_TuningAsInt("MOVE_VORTEX_STRAY_BULLET_FREQUENCY");
                    // Stray bullets fire on every frame that is a multiple of the stray frequency,
                    // and only when the tuning switch equals 1. The shotgun variant takes 3 as its
                    // first argument.
                    if (mTimerMoveVortexStartup.mCurrentFrame % bulletFrequencyStray == 0 && Get_TuningAsInt("MOVE_VORTEX_SHOOTS_STRAY_BULLETS") == 1)
                    {
                        float strayBulletSpeed = Get_TuningAsFloat("MOVE_VORTEX_STRAY_BULLET_SPEED");
                        if (Get_TuningAsInt("MOVE_VORTEX_IS_SHOTGUN") == 1) Do_ShotgunShot(3, strayBulletSpeed);
                        else Do_ShootBullet(STR_DEFAULT_ENEMY_BULLET, true, 0, strayBulletSpeed);
                    }
                    // reflect
                    int bulletFrequencyReflect = Get_TuningAsInt("MOVE_VORTEX_BULLET_FREQUENCY");
                    // A reflect frequency of 0 disables these bullets; the explicit check also
                    // avoids a modulo by zero.
                    if (bulletFrequencyReflect != 0 && mTimerMoveVortexStartup.mCurrentFrame % bulletFrequencyReflect == 0)
                    {
                        float reflectBulletSpeed = Get_TuningAsFloat("MOVE_VORTEX_BULLET_SPEED");
                        for (int i = 0; i < 4; ++i)
                        {
                            // Each of the four sucker tags is looked up separately, so a missing
                            // sucker is skipped and the other suckers still receive bullets.
                            OeThing thingGetted = Get_SummonByTag(i);
                            if (thingGetted == null)
                                continue;
                            FdThingBossChampionSucker sucker = (FdThingBossChampionSucker)thingGetted;

                            // create bullet
                            OeThing summon = Do_BuildSummon(Get_X(), Get_Y(), true, null, "BOSS_CHAMPION_BULLET_REFLECT");
                            FdThingObjectBullet bullet = (FdThingObjectBullet)summon;
                            // add up important vars
                            bullet.mTargetPosition.x = sucker.mSpot.x;
                            bullet.mTargetPosition.y = sucker.mSpot.y;
                            bullet.mSpeed = reflectBulletSpeed;
                            bullet.SetType(70);
                            bullet.Get_Body().mIgnoreBakedCollision = true;
                            bullet.Get_Body().mUsesBulletCollisionEngine = true;
                            Do_AddSummon(summon);
                        }
                    }

                    // MOVEMENTS
                    if (Do_MoveSomewhere(mMoveSpot.x, mMoveSpot.y, Get_TuningAsFloat("MOVE_VORTEX_MOVEMENT_SPEED"))
                        && mTimerMoveVortexAction.Update())
                    {
                        ++mMoveVortexMoves;
                        // Example: with MOVE_VORTEX_AMOUNT_OF_MOVES at 4, the fourth completed
                        // pause resets both counters and enters the cooldown instead of picking a
                        // fifth spot.
                        if (mMoveVortexMoves == Get_TuningAsInt("MOVE_VORTEX_AMOUNT_OF_MOVES"))
                        {
                            mTimerMoveVortexStartup.Reset();
                            mTimerMoveVortexEndEarly.Reset();
                            mStep = STEP_VORTEX_COOLDOWN;
                            mMoveVortexMoves = 0;
                            break;
                        }

                        FindSpot();
                    }

                    break;

                
                // get out
                case STEP_VORTEX_COOLDOWN:
                    // The suckers remain through the cooldown and are only removed once its timer
                    // completes, together with the switch back to MOVE_CHOOSE.
                    if (mTimerMoveVortexCooldown.Update())
                    {
                        Do_DestroySummonsByName("BOSS_CHAMPION_SUCKER", "BOSSSUCKERDESPAWN");
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Spawns a sucker at the boss position and sets its mSpot to the center of mBounds offset
        /// by half the width and height in the given directions. The tag makes the sucker findable
        /// with Get_SummonByTag.
        /// </summary>
        public void CreateSucker(int tag, int directionX, int directionY)
        {
            FdThingBossChampionSucker summon = (FdThingBossChampionSucker)Do_BuildSummon(Get_X(), Get_Y(), true, null, "BOSS_CHAMPION_SUCKER");
            int halfBoundsWidth = mBounds.width / 2;
            int halfBoundsHeight = mBounds.height / 2;
            int boundsCenterX = mBounds.GetCenterX();
            int boundsCenterY = mBounds.GetCenterY();
            // Example: with a center x of 200 and a width of 384, direction -1 gives x 8 and
            // direction 1 gives x 392.
            summon.mSpot.x = boundsCenterX + halfBoundsWidth * directionX;
            summon.mSpot.y = boundsCenterY + halfBoundsHeight * directionY;
            summon.Do_SetTag(tag);
            Do_AddSummon(summon);
        }

        /// <summary>
        /// Reflect move. The boss flies to a random spot, faces the player and fires a volley of
        /// reflecting bullets along one fixed angle, repeating this MOVE_REFLECT_AMOUNT_OF_ATTACK
        /// times. It then clears its reflect bullets and returns to MOVE_CHOOSE.
        /// </summary>
        public void MoveReflect()
        {
            int step_reflect = mStep;
            switch (step_reflect)
            {
                case STEP_REFLECT_STARTUP:
                    // After the startup delay, the move counter is cleared and the first spot is
                    // chosen. mStep++ lands on STEP_REFLECT_GO_TO_SPOT, which is 1.
                    if (mTimerMoveReflectStartup.Update())
                    {
                        // get new spot
                        Do_SetImage(0, 2);
                        mMoveReflectMoves = 0;
                        mStep++;
                        FindSpot();
                        Do_FaceSomewhere(mMoveSpot.x);
                    }
                    break;

                case STEP_REFLECT_GO_TO_SPOT:
                    float accelReflect = Get_TuningAsFloat("MOVE_REFLECT_ACCEL");
                    float maxSpeedReflect = Get_TuningAsFloat("MOVE_REFLECT_MAX_SPEED");
                    // Additive acceleration capped at the tuning maximum; the shooting step sets
                    // the velocity back to 0, so every approach starts from rest.
                    mMoveReflectionCurrentVel = OeMath.Min(mMoveReflectionCurrentVel + accelReflect, maxSpeedReflect);

                    // On arrival the boss turns toward the player and starts the wait timer.
                    if (Do_MoveSomewhere((float)(mMoveSpot.x), (float)(mMoveSpot.y), mMoveReflectionCurrentVel))
                    {
                        Do_SetImage(0, 0);
                        Do_FacePlayer(false);
                        mStep = STEP_REFLECT_WAIT_AT_SPOT;
                    }
                    break;

                case STEP_REFLECT_WAIT_AT_SPOT:
                    if (mTimerMoveReflectWaitAtSpot.Update())
                    {
                        Do_FacePlayer(false);
                        Do_PlaySound("bossSkullBeamFire");
                        // Captured once here, so the whole volley keeps this angle even if the
                        // player moves during it.
                        mMoveReflectionAngle = Get_AngleToPlayer();
                        mStep = STEP_REFLECT_SHOOTING;
                    }
                    break;

                case STEP_REFLECT_SHOOTING:
                    // A bullet fires on every frame of the shooting timer that is a multiple of
                    // MOVE_REFLECT_FRAMES_BULLET, including frame 0.
                    if (mTimerMoveReflectShooting.mCurrentFrame % Get_TuningAsInt("MOVE_REFLECT_FRAMES_BULLET") == 0)
                    {
                        mMoveReflectionCurrentVel = 0;
                        Get_DirectionFromCameraSideX();

                        // create bullet
                        int offsetX = 12;

                        int offsetY = -4;
                        // The muzzle sits 12 pixels forward in the facing direction and 4 up; the
                        // returned bullet is cast so it can be marked as reflecting.
                        FdThingObjectBullet bullet = (FdThingObjectBullet)Do_ShootBullet("BOSS_CHAMPION_BULLET_REFLECT", false, mMoveReflectionAngle, Get_TuningAsFloat("MOVE_REFLECT_BULLET_SPEED"), offsetX * Get_FacingDirection(), offsetY);
                        bullet.mIsReflecting = true;
                    }

                    // mStep++ moves from STEP_REFLECT_SHOOTING (3) to STEP_REFLECT_WAIT (4).
                    if (mTimerMoveReflectShooting.Update())
                        mStep++;
                    break;

                case STEP_REFLECT_WAIT:
                    if (mTimerMoveReflectWait.Update())
                    {
                        // Trace with an attack amount of 3: after the first volley the counter
                        // becomes 1, after the second 2, and after the third it reaches 3 and the
                        // move enters the cooldown. That makes three volleys in total.
                        mMoveReflectMoves++;

                        FindSpot();
                        Do_FaceSomewhere(mMoveSpot.x);

                        if (mMoveReflectMoves < Get_TuningAsInt("MOVE_REFLECT_AMOUNT_OF_ATTACK"))
                        {
                            Do_SetImage(0, 2);
                            mStep = STEP_REFLECT_GO_TO_SPOT;
                        }
                        else
                        {
                            mMoveReflectMoves = 0;
                            mStep = STEP_REFLECT_COOLDOWN;
                        }
                    }
                    break;

                case STEP_REFLECT_COOLDOWN:
                    if (mTimerMoveReflectCooldown.Update())
                    {
                        // All reflect bullets still alive are removed by name when the move ends.
                        Do_DestroySummonsByName("BOSS_CHAMPION_BULLET_REFLECT", "BULLETMGDESPAWNSPARK");

                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Repeatedly asks Get_RandomValidSpot for a spot related to the player's position,
        /// overwriting mMoveSpot on each try. It stops at the first spot whose integer coordinates
        /// fall inside mBounds.
        /// </summary>
        public void FindSpot()
        {
            do
            {
                Get_RandomValidSpot(mMoveSpot, false, false, true, Get_PlayerX(), Get_PlayerY(), 40, 200, 120, -1);
            } while (!OeRectangle.Contains(mBounds.x, mBounds.y, mBounds.width, mBounds.height, (int)(mMoveSpot.x), (int)(mMoveSpot.y)));
        }
        /// <summary>
        /// Sidewinder move. The boss accelerates to the left or right edge of mBounds, whichever is
        /// farther from its side of the center, and waits. It then spawns sidewinder summons with
        /// alternating vertical directions while SidewinderMovement slides it vertically and fires
        /// periodic big shots.
        /// </summary>
        public void MoveSidewinder()
        {
            int step_sidewinder = mStep;
            switch (step_sidewinder)
            {
                // move to side
                case STEP_SIDEWINDER_MOVE_TO_SIDE:
                    float accelSidewinder = Get_TuningAsFloat("MOVE_SIDEWINDER_ACCEL");
                    float maxSpeedSidewinder = Get_TuningAsFloat("MOVE_SIDEWINDER_MAX_SPEED");
                    // Velocity grows multiplicatively: the Max raises it to at least the accel
                    // value, and the Min multiplies by accel and caps it. Example: accel 1.2 and
                    // max 6 give 1.44, 1.728, 2.07 and so on until 6.
                    mMoveSidewinderCurrentVel = OeMath.Max(mMoveSidewinderCurrentVel, accelSidewinder);
                    mMoveSidewinderCurrentVel = OeMath.Min(mMoveSidewinderCurrentVel * accelSidewinder, maxSpeedSidewinder);
                    Do_SetImage(0, 85);

                    // The side is fixed once per approach. A boss at or right of the center heads
                    // for the left edge, and one left of the center heads for the right edge.
                    if (!mMoveSidewinderGotSide)
                    {
                        if (Get_X() >= mBounds.GetCenterX())
                        {
                            mMoveSidewinderMovingDirection = -1;
                            mMoveSidewinderSide = -1;
                        }
                        if (Get_X() < mBounds.GetCenterX())
                        {
                            mMoveSidewinderMovingDirection = 1;
                            mMoveSidewinderSide = 1;
                        }
                        mMoveSidewinderGotSide = true;
                    }

                    int halfWidth = Get_Width() / 2;
                    // The target is the chosen vertical edge of mBounds at its center height.
                    if (Do_MoveSomewhere((mMoveSidewinderSide == -1 ? mBounds.GetLeft() : mBounds.GetRight()),
                        (mBounds.GetCenterY()),
                        mMoveSidewinderCurrentVel))
                    {
                        // On arrival the side flag is cleared for the next use, and telegraphing
                        // is switched on. The first SidewinderMovement call of the action step has
                        // a counter of 0, so it fires a big shot at once.
                        mMoveSidewinderGotSide = false;
                        Do_PlaySound("genThudBig");
                        Do_PlaySound("enemySpheroidKingCharging");
                        Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1.0f);
                        mStep++;
                        Do_SetImage(0, 87);
                        mMoveSidewinderIsTelegraphing = true;
                        mMoveSidewinderCurrentVel = 0.0f;
                    }

                    // flip
                    if (mMoveSidewinderSide == -1) Do_SetFlipX(true);
                    if (mMoveSidewinderSide == 1) Do_SetFlipX(false);
                    break;


                // prepare actions
                case STEP_SIDEWINDER_STARTUP:
                    if (mTimerMoveSidewinderStartup.Update())
                    {
                        mStep++;
                    }
                    break;

                case STEP_SIDEWINDER_ACTION:
                    // A summon spawns on each action-timer frame that is a multiple of
                    // MOVE_SIDEWINDER_FREQUENCY, starting at frame 0.
                    int bulletFrequency = mTimerMoveSidewinderAction.mCurrentFrame;
                    if (bulletFrequency % Get_TuningAsInt("MOVE_SIDEWINDER_FREQUENCY") == 0)
                    {
                        OeThing summon = Do_BuildSummon(Get_X(), Get_Y(), true, null, "BOSS_CHAMPION_SIDEWINDER");
                        FdThingBossChampionSidewinder sidewinderBullet = (FdThingBossChampionSidewinder)(summon);
                        // Example: if the getter returns 2 and the minimum speed is 20, Setup
                        // receives 22.
                        int sidewinderFrames = mMoveGetterSidewinder.GetMove(Get_SeededRandom()) + Get_TuningAsInt("MOVE_SIDEWINDER_MINIMUM_SPEED");
                        sidewinderBullet.Setup(sidewinderFrames);
                        sidewinderBullet.mDirectionY = mMoveSidewinderSide;
                        // Negating after each spawn makes the summons alternate their vertical
                        // direction; the side value no longer affects the flip once the approach
                        // is over.
                        mMoveSidewinderSide = -mMoveSidewinderSide;

                        Do_AddSummon(summon);
                    }

                    SidewinderMovement(false);

                    if (mTimerMoveSidewinderAction.Update())
                        mStep++;
                    break;

                case STEP_SIDEWINDER_COOLDOWN:
                    // The boss keeps moving during the cooldown. In its last 30 frames no new
                    // charge may begin, because a charge needs 30 frames to reach its shot.
                    if (!mTimerMoveSidewinderCooldown.Update())
                    {
                        int bigshotFrames = mTimerMoveSidewinderCooldown.GetRemainingTime();
                        SidewinderMovement(bigshotFrames <= 30);
                    }
                    else
                    {
                        // Clears the sidewinder state and resets its getter so the next sidewinder
                        // move starts clean.
                        mMoveSidewinderIsTelegraphing = false;
                        mMoveSidewinderMovementCounter = 0;
                        mMoveGetterSidewinder.Reset();
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }
        /// <summary>
        /// Moves the boss vertically and runs a repeating big-shot cycle keyed on
        /// mMoveSidewinderMovementCounter, which grows by one per call. In the last 30 counts of
        /// each period the boss charges instead of moving, and it fires at the next multiple of the
        /// period.
        /// </summary>
        void SidewinderMovement(bool doNotStartShot)
        {
            int bigshotFrequency = Get_TuningAsInt("MOVE_SIDEWINDER_BIG_SHOT_FREQUENCY");
            const int BIGSHOT_TELEGRAPH_SFX_FRAMES_BEFORE_SHOOT = 30;
            // Example: with a frequency of 120, the window covers counter values 90 to 119 of each
            // period, and the shot fires at 120, 240 and so on.
            bool isTeleShootingInPhase = (mMoveSidewinderMovementCounter % bigshotFrequency) >= (bigshotFrequency - BIGSHOT_TELEGRAPH_SFX_FRAMES_BEFORE_SHOOT);
            if (mMoveSidewinderIsTelegraphing)
            {
                // While charging, the boss does not move; the shot fires only on the frame the
                // counter hits a period boundary.
                if (mMoveSidewinderMovementCounter % bigshotFrequency == 0)
                {
                    mMoveSidewinderIsTelegraphing = false;
                    // The direction is the negation of Get_DirectionFromCameraSideX, and the
                    // bullet spawns 16 pixels out in that direction.
                    int shotDirection = -Get_DirectionFromCameraSideX();
                    Do_PlaySound("genEnemyShotGreater");
                    Do_ShootBullet("OBJECT_BULLET_BIG", shotDirection, 0, 3, shotDirection * 16, 0).Get_Body().mIgnoreBakedCollision = true;
                }
            }
            else
            {
                // With doNotStartShot set, the window is ignored and the boss keeps moving instead
                // of charging.
                if (isTeleShootingInPhase && !doNotStartShot)
                {
                    // The charging sound plays only on the first frame of the window, while the
                    // telegraph flag is set on that frame.
                    if (mMoveSidewinderMovementCounter % bigshotFrequency == (bigshotFrequency - BIGSHOT_TELEGRAPH_SFX_FRAMES_BEFORE_SHOOT))
                    {
                        Do_PlaySound("enemySpheroidKingCharging");
                    }
                    mMoveSidewinderIsTelegraphing = true;
                    Do_SetImage(0, 87);
                }
                else
                {
                    // A vertical collision reverses the direction before this frame's move, so the
                    // boss bounces between the top and bottom.
                    if (Get_Kit().HasTouchedCollisionY())
                    {
                        mMoveSidewinderMovingDirection *= -1;
                    }
                    Do_Move(0, mMoveSidewinderMovingDirection * Get_TuningAsFloat("MOVE_SIDEWINDER_MOVEMENT_SPEED"));
                    Do_SetImage(0, 86);
                }
            }
            ++mMoveSidewinderMovementCounter;
        }

        /// <summary>
        /// Large-bomb move. The boss drifts toward the center and captures the angle to the player.
        /// It launches bombs at frames 10 and 30, angled ±45 degrees off that angle, then chases
        /// the player while firing paired fans of oval bullets until the action timer ends.
        /// </summary>
        public void MoveLargeBomb()
        {
            int step_largebomb = mStep;
            switch (step_largebomb)
            {
                case STEP_LARGEBOMB_STARTUP:
                    Do_SetImage(0, 3);

                    // Only the first 30 startup frames move the boss toward the center, using the
                    // same multiplicative acceleration as the sidewinder approach.
                    if (mTimerMoveLargeBombStartup.mCurrentFrame < 30)
                    {
                        float accelLargeBomb = Get_TuningAsFloat("MOVE_LARGEBOMB_ACCEL");
                        float maxSpeedLargeBomb = Get_TuningAsFloat("MOVE_LARGEBOMB_MAX_SPEED");
                        mMoveLargeBombCurrentVel = OeMath.Max(mMoveLargeBombCurrentVel, accelLargeBomb);
                        mMoveLargeBombCurrentVel = OeMath.Min(mMoveLargeBombCurrentVel * accelLargeBomb, maxSpeedLargeBomb);
                        Do_MoveSomewhere(mBounds.GetCenterX(), mBounds.GetCenterY(), mMoveLargeBombCurrentVel);
                    }

                    if (mTimerMoveLargeBombStartup.Update())
                    {
                        // All bombs in the action step aim relative to this single captured angle.
                        mMoveLargeBombPlayerAngle = Get_AngleToPlayer();
                        mMoveLargeBombCurrentVel = 0.0f;

                        mStep++;
                    }
                    break;

                case STEP_LARGEBOMB_ACTION:
                    int offsetX = 0;
                    int offsetY = 0;
                    int firstBombFrame = 10;
                    int secondBombFrame = 30;
                    float radianAngle = 0.0f;
                    float bombSpeed = 0.0f;
                    // The frame is read before this step's Update call, so it runs from the
                    // timer's current value at the start of the frame.
                    int timer = mTimerMoveLargeBombAction.mCurrentFrame;
                    int frameToStartMoving = Get_TuningAsInt("MOVE_LARGEBOMB_FRAME_TO_START_MOVING");

                    // Frames up to 30 are reserved for the two launches; the chase and fan phase
                    // can only begin after frame 30, even if the tuning start frame is earlier.
                    if (timer <= secondBombFrame)
                    {
                        if (timer == firstBombFrame || timer == secondBombFrame)
                        {
                            if (timer == firstBombFrame)
                            {
                                Do_SetImageForced(0, 88);
                                offsetX = -24;
                                offsetY = -2;
                                radianAngle = -45.0f;
                                bombSpeed = Get_TuningAsFloat("MOVE_LARGEBOMB_FIRST_BOMB_SPEED");
                            }
                            else if (timer == secondBombFrame)
                            {
                                Do_SetImageForced(0, 88);
                                offsetX = 24;
                                offsetY = -2;
                                radianAngle = 45.0f;
                                bombSpeed = Get_TuningAsFloat("MOVE_LARGEBOMB_SECOND_BOMB_SPEED");
                            }

                            bool shootsBomb = true;
                            // When the tuning switch is not 1, the second launch is replaced by a
                            // 16-bullet ring from the same right-hand offset.
                            if (timer == secondBombFrame && Get_TuningAsInt("MOVE_LARGEBOMB_SHOOT_SECOND_BOMB") != 1)
                                shootsBomb = false;

                            if (shootsBomb)
                            {
                                // create bomb
                                OeThing summon = Do_BuildSummon(Get_X() + offsetX, Get_Y() + offsetY, true, null, "BOSS_CHAMPION_LARGE_BOMB");
                                FdThingBossChampionLargeBomb smallBomb = (FdThingBossChampionLargeBomb)(summon);
                                // The bomb's direction vector is filled from the captured player
                                // angle plus the ±45 degree offset, converted to radians.
                                Get_VectorFromRadianAngle(mMoveLargeBombPlayerAngle + OeMath.ToRadians(radianAngle), smallBomb.mDirection);
                                smallBomb.mCurrentAccel = bombSpeed;
                                Do_AddSummon(summon);
                            }
                            else
                            {
                                Do_Shoot360(STR_DEFAULT_ENEMY_BULLET, 16, 1, 0, offsetX, offsetY);
                            }

                            Do_PlaySound("bossChampBombLaunch");
                            Do_AddParticle("GENFIREFLASH16", Get_X() + offsetX, Get_Y() + offsetY);
                            Do_AddParticle("GENFIREFLASH16GLOW", Get_X() + offsetX, Get_Y() + offsetY);
                        }
                    }
                    else if (mTimerMoveLargeBombAction.mCurrentFrame >= frameToStartMoving)
                    {
                        // From the tuning start frame on, the boss faces and follows the player,
                        // stopping within 3 pixels so it does not jitter on top of them.
                        Do_SetImage(0, 0);
                        Do_FacePlayer(false);
                        if (Get_DistanceToPlayer() > 3)
                            Do_MoveToPlayer(Get_TuningAsFloat("MOVE_LARGEBOMB_MOVE_SPEED"));

                        // Two volleys fire per interval, at the chosen offset and 4 frames later.
                        // Example: interval 60 and offset 10 fire at 10 and 14, then 70 and 74,
                        // counted from the start frame; only the first of each pair plays the
                        // sound.
                        int timerAction = mTimerMoveLargeBombAction.mCurrentFrame - frameToStartMoving;
                        int shootingInterval = Get_TuningAsInt("MOVE_LARBEBOMB_SHOOTING_INTERVAL");
                        int timeToShootInsideInterval = Get_TuningAsInt("MOVE_LARGEBOMB_TIME_TO_SHOOT_IN_INTERVAL");

                        if ((timerAction % shootingInterval == timeToShootInsideInterval)
                            || (timerAction % shootingInterval == timeToShootInsideInterval + 4))
                        {
                            if (timerAction % shootingInterval == timeToShootInsideInterval)
                                Do_PlaySound("bossChampDashFire");

                            int bulletOffsetX = 0;
                            int bulletOffsetY = 0;

                            // Each volley is a fan: one straight bullet plus a pair at ±5 degrees
                            // per step. Example: a spread width of 3 gives angles 0, ±5, ±10 and
                            // ±15, which is 7 bullets.
                            int bulletRadianIncrement = 5;
                            Get_DirectionToPlayerX();
                            float bulletSpeed = Get_TuningAsFloat("MOVE_LARGEBOMB_BULLET_SPEED");
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + Get_FacingDirection() * bulletOffsetX, Get_Y() + bulletOffsetY);
                            int bulletSpreadWidth = Get_TuningAsInt("MOVE_LARGEBOMB_BULLET_SPREAD_WIDTH");
                            for (int a = 0; a < bulletSpreadWidth; ++a)
                            {
                                if (a == 0)
                                {
                                    Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, bulletSpeed,
                                        Get_FacingDirection() * bulletOffsetX, bulletOffsetY);
                                }
                                Do_ShootBullet("OBJECT_BULLET_OVAL", true, OeMath.ToRadians(bulletRadianIncrement * (a + 1)), bulletSpeed,
                                    Get_FacingDirection() * bulletOffsetX, bulletOffsetY);

                                Do_ShootBullet("OBJECT_BULLET_OVAL", true, OeMath.ToRadians(bulletRadianIncrement * -(a + 1)), bulletSpeed,
                                    Get_FacingDirection() * bulletOffsetX, bulletOffsetY);
                            }
                        }
                    }
                    
                    // mStep++ moves from STEP_LARGEBOMB_ACTION (1) to STEP_LARGEBOMB_COOLDOWN (2).
                    if (mTimerMoveLargeBombAction.Update())
                        mStep++;
                    break;

                case STEP_LARGEBOMB_COOLDOWN:
                    if (mTimerMoveLargeBombCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Turns the spot code at mMoveDiamondCounter into a target point on the edge of mBounds
        /// and records the matching side code for the sprite.
        /// </summary>
        public void UpdateDiamondSpot()
        {
            // Out-of-range counters, such as 3 on the final wait, leave the previous spot
            // unchanged.
            if (mMoveDiamondCounter > mMoveDiamondRandomSpots.mArray.Length - 1)
                return;

            float newSpotX = 0.0f;
            float newSpotY = 0.0f;

            // Code 0 is the left edge at center height and code 2 the right edge. Code 1 is the
            // center column, on the edge opposite to where startup placed the boss.
            switch (mMoveDiamondRandomSpots.mArray[mMoveDiamondCounter])
            {
                case 0:
                    mMoveDiamondSide = 3;
                    newSpotX = mBounds.GetLeft();
                    newSpotY = mBounds.GetCenterY();
                    break;

                case 1:
                    newSpotX = mBounds.GetCenterX();
                    if (mMoveDiamondIsUp)
                    {
                        mMoveDiamondSide = 2;
                        newSpotY = mBounds.GetBottom();
                    }
                    else
                    {
                        mMoveDiamondSide = 0;
                        newSpotY = mBounds.GetTop();
                    }
                    break;

                case 2:
                    mMoveDiamondSide = 1;
                    newSpotX = mBounds.GetRight();
                    newSpotY = mBounds.GetCenterY();
                    break;
            }

            mMoveDiamondSpot.x = newSpotX;
            mMoveDiamondSpot.y = newSpotY;
        }
        /// <summary>
        /// Clears the horizontal flip and sets one of four sprites by side code. It shares the same
        /// counter guard, so nothing changes after the last run.
        /// </summary>
        public void UpdateDiamondImage()
        {
            if (mMoveDiamondCounter > mMoveDiamondRandomSpots.mArray.Length - 1)
                return;

            Do_SetFlipX(false);
            switch (mMoveDiamondSide)
            {
                case 0:
                    Do_SetImage(0, 6);
                    break;

                case 1:
                    Do_SetImage(0, 7);
                    break;

                case 2:
                    Do_SetImage(0, 8);
                    break;

                case 3:
                    Do_SetImage(0, 9);
                    break;
            }
        }

        /// <summary>
        /// Diamond move. The boss flies to the top or bottom center of mBounds, then makes three
        /// runs to the edge spots from mMoveDiamondRandomSpots, pausing between runs and firing
        /// shotgun bursts while running.
        /// </summary>
        public void MoveDiamond()
        {
            int step_diamond = mStep;
            switch (step_diamond)
            {
                case STEP_DIAMOND_STARTUP:
                    // One-time setup per diamond move: fresh spots, the counter at -1, and a
                    // random choice of the top or bottom edge.
                    if (!mMoveDiamondGotOrientation)
                    {
                        // reset values
                        mMoveDiamondRandomSpots.GenerateNewSpots(Get_SeededRandom());
                        mMoveDiamondCounter = -1;
                        mMoveDiamondIsUp = Get_SeededRandom().NextBoolean();
                        mMoveDiamondGotOrientation = true;
                    }

                    // move up/bottom
                    Do_SetImage(0, 2);
                    int spotXdiamond = mBounds.GetCenterX();
                    // When mMoveDiamondIsUp is set, the approach goes to the top edge, otherwise
                    // to the bottom edge.
                    int spotYdiamond = mMoveDiamondIsUp ? mBounds.GetTop() : mBounds.GetBottom();
                    Do_FaceSomewhere(spotXdiamond);

                    // The velocity starts at whatever value is left over, 0 after Do_JustStarted
                    // or after a run, and grows by the telegraph acceleration until arrival.
                    if (Do_MoveSomewhere(spotXdiamond, spotYdiamond, mMoveDiamondCurrentVel))
                    {
                        mMoveDiamondCurrentVel = Get_TuningAsFloat("MOVE_DIAMOND_RUN_INITIAL_SPEED");

                        mMoveDiamondGotOrientation = false;
                        // Arrival jumps straight to the wait step, which picks the first spot; the
                        // action step only ever runs after a wait.
                        mStep = STEP_DIAMOND_WAIT;
                    }
                    else
                    {
                        float accelDiamond = Get_TuningAsFloat("MOVE_DIAMOND_TELEGRAPH_ACCEL");
                        float maxSpeedDiamond = Get_TuningAsFloat("MOVE_DIAMOND_TELEGRAPH_MAX_SPEED");
                        mMoveDiamondCurrentVel = OeMath.Min(mMoveDiamondCurrentVel + accelDiamond, maxSpeedDiamond);
                    }
                    break;

                case STEP_DIAMOND_ACTION:
                    // Shotgun bursts fire on each action-counter frame that is a multiple of
                    // MOVE_DIAMOND_SLOW_BULLET_TIME, including the first frame.
                    int bulletFrequency = Get_TuningAsInt("MOVE_DIAMOND_SLOW_BULLET_TIME");
                    if (mTimerMoveDiamondAction.mCurrentFrame % bulletFrequency == 0)
                    {
                        Do_ShotgunShot(Get_TuningAsFloat("MOVE_DIAMOND_BULLET_OFFSET"), Get_TuningAsFloat("MOVE_DIAMOND_BULLET_SPEED"));
                    }
                    // The action timer is used as a plain frame counter here and reset on arrival,
                    // so every run starts its cadence at frame 0.
                    mTimerMoveDiamondAction.Increment();

                    // move to side
                    if (Do_MoveSomewhere((mMoveDiamondSpot.x), (mMoveDiamondSpot.y), mMoveDiamondCurrentVel))
                    {
                        // Arrival at the spot zeroes the velocity. The next run accelerates from
                        // rest with the run acceleration, while the initial run speed is applied
                        // only after the startup approach.
                        mMoveDiamondCurrentVel = 0;
                        Do_PlaySound("genThudBig");
                        Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1.0f);
                        mTimerMoveDiamondAction.Reset();
                        // mStep++ moves from STEP_DIAMOND_ACTION (1) to STEP_DIAMOND_WAIT (2).
                        mStep++;
                    }
                    else
                    {
                        float accelDiamond2 = Get_TuningAsFloat("MOVE_DIAMOND_RUN_ACCEL");
                        float maxSpeedDiamond2 = Get_TuningAsFloat("MOVE_DIAMOND_RUN_MAX_SPEED");
                        mMoveDiamondCurrentVel = OeMath.Min(mMoveDiamondCurrentVel + accelDiamond2, maxSpeedDiamond2);
                    }
                    break;

                case STEP_DIAMOND_WAIT:
                    // On the wait's first frame the counter advances and the next spot is
                    // computed; the sprite changes 20 frames later.
                    if (mTimerMoveDiamondWait.mCurrentFrame == 0)
                    {
                        mMoveDiamondCounter++;
                        UpdateDiamondSpot();
                    }
                    if (mTimerMoveDiamondWait.mCurrentFrame == 20)
                    {
                        UpdateDiamondImage();
                    }

                    if (mTimerMoveDiamondWait.Update())
                    {
                        // go to next phase
                        if (mMoveDiamondCounter >= 3)
                        {
                            // Trace: the waits see counters 0, 1, 2 and 3. The first three each
                            // lead to a run, and the fourth completes with the counter at 3 and
                            // enters the cooldown, so the move makes three runs.
                            mMoveDiamondCounter = 0;
                            mStep++;
                        }
                        else
                        {
                            Do_PlaySound("bossChampDiamondFire");
                            // The run sound plays as the wait ends and the action step begins.
                            mStep = STEP_DIAMOND_ACTION;
                        }
                    }
                    break;

                case STEP_DIAMOND_COOLDOWN:
                    // During the cooldown the boss keeps facing the player every frame.
                    Do_SetImage(0, 2);
                    Do_FacePlayer(false);
                    if (mTimerMoveDiamondCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Dash move. The boss charges the player along a heading that turns by a limited angle per
        /// frame, then locks and decelerates to a stop. It then fires a spread from the wait step
        /// and dashes again, up to MOVE_DASH_DASH_LIMIT dashes.
        /// </summary>
        public void MoveDash()
        {
            // Facing is refreshed every frame of every dash step, independent of the heading.
            Do_FacePlayer(false);

            // The hard limit counts dash-action frames; the minimum distance is the range at which
            // the dash locks.
            const int PLAYER_LOCK_HARD_LIMIT = 150;
            const int PLAYER_LOCK_MIN_DISTANCE = 40;
            switch (mStep)
            {
                case STEP_DASH_STARTUP:
                    Do_SetImage(0, 2);
                    // The lock is cleared here, and the starting heading is captured when the
                    // startup timer completes.
                    mMoveDashIsLocked = false;
                    if (!mTimerMoveDashStartup.Update())
                        break;
                    mStep++;
                    mMoveDashCurrentVel = 0;
                    // Later dashes skip this step and start from the heading captured at frame 30
                    // of the wait step.
                    mMoveDashAngle = Get_AngleToPlayer();
                    Do_PlaySound("enemySpaceShieldRobotCharge");
                    Do_SetImage(0, 89);
                    break;

                case STEP_DASH_ACTION:
                    if (!mMoveDashIsLocked)
                    {
                        // The dash locks when the player is within 40 pixels after the first 25
                        // counted frames, or when more than 150 action frames have passed.
                        if ((Get_DistanceToPlayer() < PLAYER_LOCK_MIN_DISTANCE && mTimerMoveDashAction.mCurrentFrame > 25) || mMoveDashHardLimitCounter >  PLAYER_LOCK_HARD_LIMIT)
                            mMoveDashIsLocked = true;
                        else
                        {
                            // While the dash is unlocked, bullets fire every 15 counted frames if
                            // the tuning switch is 1, with the current dash speed added to the
                            // base bullet speed.
                            if (mTimerMoveDashAction.mCurrentFrame % 15 == 0
                                && Get_TuningAsInt("MOVE_DASH_SHOOTS_WHILE_DASHING") == 1)
                            {
                                if (Get_TuningAsInt("MOVE_DASH_DASHING_BULLET_IS_SHOTGUN") == 1)
                                    Do_ShotgunShot("OBJECT_BULLET_ORBITER", 5, mMoveDashCurrentVel + Get_TuningAsFloat("MOVE_DASH_DASHING_BULLET_BASE_SPEED"), 0, 0);
                                else
                                    Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0, mMoveDashCurrentVel + Get_TuningAsFloat("MOVE_DASH_DASHING_BULLET_BASE_SPEED"));
                            }
                            // The action counter advances only on unlocked frames, so the 25-frame
                            // and 15-frame checks ignore the deceleration phase.
                            mTimerMoveDashAction.Increment();
                        }
                    }

                    // move
                    if (!mMoveDashIsLocked)
                    {
                        float accelDash = Get_TuningAsFloat("MOVE_DASH_ACCEL");
                        float maxSpeedDash = Get_TuningAsFloat("MOVE_DASH_MAX_SPEED");
                        // Additive acceleration up to the tuning maximum.
                        mMoveDashCurrentVel = OeMath.Min(mMoveDashCurrentVel + accelDash, maxSpeedDash);

                        double playerAngle = Get_AngleToPlayer();
                        float dif = Get_TuningAsFloat("MOVE_DASH_TURNING_ANGLE");
                        // Get_LimitedAngle blends the heading toward the player by at most
                        // MOVE_DASH_TURNING_ANGLE, which makes the dash curve instead of snapping
                        // onto the player.
                        mMoveDashAngle = Get_LimitedAngle(playerAngle, mMoveDashAngle, dif);
                        Do_MoveAtRadianAngle(mMoveDashAngle, mMoveDashCurrentVel);
                    }
                    else
                    {
                        // After locking, the speed falls by the deceleration value each frame and
                        // is clamped at 0 along the last heading.
                        float decelDash = Get_TuningAsFloat("MOVE_DASH_DECEL");
                        mMoveDashCurrentVel -= decelDash;
                        mMoveDashCurrentVel = OeMath.Max(mMoveDashCurrentVel, 0);
                        Do_MoveAtRadianAngle(mMoveDashAngle, mMoveDashCurrentVel);

                        // A thud counts only when the kit reports a collision on an axis and the
                        // body's movement difference on that axis exceeds 1, so grazing contact
                        // stays silent.
                        float touchingX = OeMath.Abs(Get_Body().GetMovementDifferenceX());
                        float touchingY = OeMath.Abs(Get_Body().GetMovementDifferenceY());
                        float touchingMinimum = 1.0f;
                        if ((Get_Kit().HasTouchedCollisionX() && touchingX > touchingMinimum)
                            || (Get_Kit().HasTouchedCollisionY() && touchingY > touchingMinimum))
                        {
                            if (!mMoveDashHasBumped)
                            {
                                Do_PlaySound("genThudBig");
                                Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1f);
                                mMoveDashHasBumped = true;
                            }
                        }
                    }

                    // The dash ends when it is locked and fully stopped. The counters, the action
                    // timer and the flags are reset, and mStep++ enters STEP_DASH_WAIT (2).
                    if (mMoveDashIsLocked && mMoveDashCurrentVel <= 0)
                    {
                        mMoveDashHardLimitCounter = 0;
                        mTimerMoveDashAction.Reset();
                        mStep++;
                        Do_SetImage(0, 2);
                        mMoveDashHasBumped = false;
                        mMoveDashIsLocked = false;
                    }
                    else
                        ++mMoveDashHardLimitCounter;
                    break;

                case STEP_DASH_WAIT:
                    // The bullet spread fires once, on frame 30 of the wait, and the heading for
                    // the next dash is captured at the same moment.
                    if (mTimerMoveDashWait.mCurrentFrame == 30)
                    {
                        mMoveDashAngle = Get_AngleToPlayer();
                        int bulletAmount = Get_TuningAsInt("MOVE_DASH_BULLET_AMOUNT");
                        if (bulletAmount > 0)
                        {
                            int bulletOffsetX = 12;
                            int bulletOffsetY = 0;
                            if (Get_TuningAsInt("MOVE_DASH_BULLET_IS_SHOTGUN") == 1)
                            {
                                Do_ShotgunShot(30, 1, bulletOffsetX, bulletOffsetY);
                            }
                            else
                            {
                                float bulletMinimumSpeed = Get_TuningAsFloat("MOVE_DASH_BULLET_MINIMUM_SPEED");
                                float bulletMul = Get_TuningAsFloat("MOVE_DASH_BULLET_SPEED_MUL");
                                for (int i = 0; i < bulletAmount; ++i)
                                {
                                    float amountAdjustment = 0.05f;
                                    float direction = 2.0f;
                                    // Each index gives a mirrored pair, with the second argument
                                    // set to ±(0.1 × i − 2) and the speed halved. Example: a
                                    // minimum of 2 and a multiplier of 10 give pairs at ∓2 with
                                    // speed 1, ∓1.9 with speed 1.25, and ∓1.8 with speed 1.5.
                                    float offsetY = amountAdjustment * i * direction - direction;
                                    float speed = bulletMinimumSpeed + amountAdjustment * i * bulletMul;
                                    Do_ShootBullet(Get_DirectionToPlayerX(), -offsetY, speed / 2, Get_DirectionToPlayerX() * bulletOffsetX, bulletOffsetY);
                                    Do_ShootBullet(Get_DirectionToPlayerX(), offsetY, speed / 2, Get_DirectionToPlayerX() * bulletOffsetX, bulletOffsetY);
                                }
                            }
                            Do_PlaySound("bossChampDashFire");
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + Get_FacingDirection() * bulletOffsetX, Get_Y() + bulletOffsetY);
                        }
                    }

                    if (mTimerMoveDashWait.Update())
                    {
                        mMoveDashCounter++;
                        // Trace with a limit of 3: the completed waits raise the counter to 1 and
                        // 2, each leading to another dash, and to 3, which enters the cooldown.
                        // That makes three dashes per move.
                        if (mMoveDashCounter < Get_TuningAsInt("MOVE_DASH_DASH_LIMIT"))
                        {
                            mStep = STEP_DASH_ACTION;
                            Do_PlaySound("bossChampDashDash");
                            Do_SetImage(0, 89);
                        }
                        else
                        {
                            mMoveDashCounter = 0;
                            mStep++;
                        }
                    }
                    break;

                case STEP_DASH_COOLDOWN:
                    Do_SetImage(0, 0);
                    if (mTimerMoveDashCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Small-bomb move, always used for the opening and between picked moves. The boss drifts
        /// toward the center, then throws up to five rounds of mirrored bomb pairs whose spread and
        /// speed grow with each round.
        /// </summary>
        public void MoveSmallBomb()
        {
            int step_smallbomb = mStep;
            switch (step_smallbomb)
            {
                case STEP_SMALLBOMB_STARTUP:
                    Do_SetImage(0, 1);

                    // The first 30 startup frames use the same multiplicative approach to the
                    // center as the large-bomb move.
                    if (mTimerMoveSmallBombStartup.mCurrentFrame < 30)
                    {
                        float accelSmallBomb = Get_TuningAsFloat("MOVE_SMALLBOMB_ACCEL");
                        float maxSpeedSmallBomb = Get_TuningAsFloat("MOVE_SMALLBOMB_MAX_SPEED");
                        mMoveSmallBombCurrentVel = OeMath.Max(mMoveSmallBombCurrentVel, accelSmallBomb);
                        mMoveSmallBombCurrentVel = OeMath.Min(mMoveSmallBombCurrentVel * accelSmallBomb, maxSpeedSmallBomb);
                        Do_MoveSomewhere(mBounds.GetCenterX(), mBounds.GetCenterY(), mMoveSmallBombCurrentVel);
                    }

                    if (mTimerMoveSmallBombStartup.Update())
                    {
                        mStep++;
                        mMoveSmallBombCurrentVel = 0;

                        Do_SetImage(0, 4);
                    }
                    break;

                case STEP_SMALLBOMB_ACTION:
                    int bombFrequency = 10;
                    // A round fires every 10 action frames, skipping frame 0, with at most five
                    // rounds (counters 0 to 4). A long action timer adds no sixth round.
                    if (mTimerMoveSmallBombAction.mCurrentFrame != 0
                        && mTimerMoveSmallBombAction.mCurrentFrame % bombFrequency == 0
                        && mSmallBombCounter <= 4)
                    {
                        // settings
                        int bombOffset = 44;
                        // The spread grows by 44 degrees per round, added on one side of the pair
                        // and subtracted on the other.
                        int offsetX = 0 + mSmallBombCounter * bombOffset;
                        int reverseSide = 1;

                        // variables
                        float speedMultiplicator = Get_TuningAsFloat("MOVE_SMALL_BOMB_SPEED_MUL");
                        float minimumVelocity = Get_TuningAsFloat("MOVE_SMALL_BOMB_MINIMUM_VELOCITY");

                        // bomb create
                        for (int it = 0; it < 2; ++it)
                        {
                            int newOffsetX = 0;
                            int newOffsetY = 0;
                            // Each round index selects a fixed spawn offset pair; the x offset is
                            // mirrored for the second bomb through reverseSide.
                            if (mSmallBombCounter == 0)
                            {
                                newOffsetX = 18 * reverseSide;
                                newOffsetY = -26;
                            }
                            else if (mSmallBombCounter == 1)
                            {
                                newOffsetX = 28 * reverseSide;
                                newOffsetY = -22;
                            }
                            else if (mSmallBombCounter == 2)
                            {
                                newOffsetX = 32 * reverseSide;
                                newOffsetY = -4;
                            }
                            else if (mSmallBombCounter == 3)
                            {
                                newOffsetX = 28 * reverseSide;
                                newOffsetY = 12;
                            }
                            else if (mSmallBombCounter == 4)
                            {
                                newOffsetX = 12 * reverseSide;
                                newOffsetY = 16;
                            }

                            // create bomb
                            OeThing summon = Do_BuildSummon(Get_X() + newOffsetX, Get_Y() + newOffsetY, true, null, "BOSS_CHAMPION_SMALL_BOMB");
                            FdThingBossChampionSmallBomb smallBomb = (FdThingBossChampionSmallBomb)(summon);
                            // Angles are -90 ± 44 × round degrees: -90 twice for round 0, -46 and
                            // -134 for round 1, and -2 and -178 for round 2.
                            Get_VectorFromRadianAngle(OeMath.ToRadians(-90 + offsetX * reverseSide), smallBomb.mDirection);
                            // Example: a multiplier of 0.5 and a minimum of 1 give 1.5 for round
                            // 0, rising by 0.5 per round to 3.5 for round 4.
                            smallBomb.mCurrentVelocity = (mSmallBombCounter + 1) * speedMultiplicator + minimumVelocity;
                            Do_AddSummon(summon);

                            Do_PlaySound("bossChampBombLaunch");
                            Do_AddParticle("GENFIREFLASH16", Get_X() + newOffsetX, Get_Y() + newOffsetY);
                            Do_AddParticle("GENFIREFLASH16GLOW", Get_X() + newOffsetX, Get_Y() + newOffsetY);
                            // After the first bomb of the pair, the side flips so that the second
                            // bomb mirrors the first.
                            reverseSide = -1;
                        }
                        mSmallBombCounter++;
                    }

                    if (mTimerMoveSmallBombAction.Update())
                    {
                        // The round counter is cleared when the action timer finishes, ready for
                        // the next small-bomb move.
                        mSmallBombCounter = 0;
                        mStep++;
                    }
                    break;

                case STEP_SMALLBOMB_COOLDOWN:
                    if (mTimerMoveSmallBombCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Pause between moves. The boss shows its base sprite facing the player, and when the
        /// choose timer completes, the next move is set and mStep is reset to 0.
        /// </summary>
        public void MoveChoose()
        {
            Do_SetColor(OeColor.WHITE);
            Do_SetImage(0, 0);
            Do_FacePlayer(false);

            if (mTimerMoveChoose.Update())
            {

                // Alternation: after a picked move comes small bombs, and after small bombs comes
                // a pick from mMoveGetter.
                if (!mMoveSwitch)
                {
                    mMove = MOVE_SMALLBOMB;
                    mMoveSwitch = true;
                }
                else
                {
                    // Before the getter's first pick of the fight, a constraint is added for the
                    // large-bomb move.
                    if (mMoveGetter.mTotalMovesCounter == 0)
                        mMoveGetter.AddConstraint(MOVE_LARGEBOMB);
                    mMove = mMoveGetter.GetMove(Get_SeededRandom());
                    mMoveSwitch = false;
                }
                // Step 0 is the first step of every move, so this single reset fits whichever move
                // was chosen.
                mStep = 0;
            }
        }
    }
}
