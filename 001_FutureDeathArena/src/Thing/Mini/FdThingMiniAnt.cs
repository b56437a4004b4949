/*
 * Runs a mini-boss as a per-frame state machine. Do_Action sends each live frame to the routine
 * named by mMove, and each attack goes through mStep from startup to action to cooldown, paced by
 * frame timers loaded from tuning values. MoveChoose flips mGravityY and broadcasts 16 or 18,
 * which the roller things answer by entering their delay step. MoveWaitForRollers then waits and
 * asks mMoveGetter for the next attack using the seeded random. Bombs placed by SpawnBombs clear
 * their own cell in mBombs when they explode, so that grid is shared with them, and Callback
 * clears every summon kind when the boss dies.
 */
using AlreNo.ThingKit;
using AlreNo.Thing;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo;
namespace FutureDeathArena.Thing.Mini
{
    class FdThingMiniAnt : FdThing
    {
        /// <summary>
        /// GetMove's result is stored directly in mMove and dispatched by the switch in Do_Action.
        /// These move values and the order of the AddMove calls in the constructor must therefore
        /// stay in step.
        /// </summary>
        public const int MOVE_CHOOSE = -1;
        public const int MOVE_ROTATE = 0;
        public const int MOVE_BEAM = 1;
        public const int MOVE_BOMB = 2;
        public const int MOVE_WAIT_FOR_ROLLERS = 999;
        /// <summary>
        /// Every attack routine advances mStep from STEP_STARTUP to STEP_ACTION to STEP_COOLDOWN
        /// and then returns to MOVE_CHOOSE. MoveWaitForRollers and MoveChoose set mStep back to
        /// STEP_STARTUP before an attack starts.
        /// </summary>
        public const int STEP_STARTUP = 0;
        public const int STEP_ACTION = 1;
        public const int STEP_COOLDOWN = 2;

        // Update.

        public int mMove; // CURRENTLY RUNNING MOVE.
        public int mStep; // CURRENT STEP WHILE RUNNING THE MOVE.
        /// <summary>
        /// Switches between 1 and -1 each time the choose timer completes. It starts at 1, so the
        /// first flip gives -1 and broadcast 16, the next gives 1 and broadcast 18.
        /// </summary>
        public int mGravityY;

        /// <summary>
        /// Its Update runs on every live frame before the move switch, and GetMove is read only
        /// when the wait timer completes.
        /// </summary>
        public OeMoveGetter mMoveGetter;
        /// <summary>
        /// Angle offsets in degrees added to the rotate attack's base bullet angles. They grow
        /// during the action step and are set back to 0 when it ends.
        /// </summary>
        public float mMoveRotateFirstDegree;
        public float mMoveRotateSecondDegree;
        /// <summary>
        /// Bullet speeds for the rotate attack. They are loaded at the first startup frame and
        /// raised by 0.075 per action frame up to the tuned maximums.
        /// </summary>
        public float mMoveRotateFirstCurrentSpeed;
        public float mMoveRotateSecondCurrentSpeed;
        /// <summary>
        /// 13 by 13 occupancy grid for bombs. SpawnBombs sets a cell when it places a bomb there,
        /// and that bomb clears the cell when it explodes, so a later spawn only refills empty
        /// cells.
        /// </summary>
        public bool[,] mBombs;
        public OeRectangle mBounds;

        public OeFrameTimer mTimerMoveWaitForRollers;
        public OeFrameTimer mTimerMoveChoose;
        /// <summary>
        /// These three timers are shared by the rotate, beam and bomb attacks. The bomb attack uses
        /// only the action and cooldown timers from this set.
        /// </summary>
        public OeFrameTimer mTimerMoveAllStartup;
        public OeFrameTimer mTimerMoveAllAction;
        public OeFrameTimer mTimerMoveAllCooldown;
        /// <summary>
        /// Startup timer used only by the bomb attack, loaded with twice FRAMES_MOVE_ALL_STARTUP.
        /// </summary>
        public OeFrameTimer mTimerMoveBombStartup;

        public FdThingMiniAnt()
            : base()
        {
            // Its size matches the 13 by 13 loops in SpawnBombs.
            mBombs = new bool[13,13];

            // Moves are added as Rotate, Beam, Bomb, matching MOVE_ROTATE 0, MOVE_BEAM 1 and
            // MOVE_BOMB 2.
            mMoveGetter = new OeMoveGetter("Ant", 3);
            mMoveGetter.AddMove("Rotate");
            mMoveGetter.AddMove("Beam");
            mMoveGetter.AddMove("Bomb");

            // KIT.
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(Callback);
            Get_Kit().mPermEnemyType = 2;

            // Scales the kit's death box to 1.25 times the base size on both axes.
            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;

            Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(Callback);

            mTimerMoveWaitForRollers = new OeFrameTimer();
            mTimerMoveChoose = new OeFrameTimer();
            mTimerMoveAllStartup = new OeFrameTimer();
            mTimerMoveAllAction = new OeFrameTimer();
            mTimerMoveAllCooldown = new OeFrameTimer();
            mTimerMoveBombStartup = new OeFrameTimer();
            mBounds = new OeRectangle();
        }

        /// <summary>
        /// Death callback set on the kit. It removes the default enemy bullets, bombs, rollers and
        /// beams this boss summoned, each with its own despawn effect, and only then summons the
        /// core.
        /// </summary>
        public void Callback(object o)
        {
            // Destroy all missiles.
            this.Do_DestroySummonsByName(STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK"); // Destroyed bullets.
            this.Do_DestroySummonsByName("MINI_ANT_BOMB", "GENMEDEXPLOSIONSMOKE");
            this.Do_DestroySummonsByName("MINI_ANT_ROLLER", "GENMEDEXPLOSIONSMOKE");
            this.Do_DestroySummonsByName("MINI_ANT_BEAM", "GENMEDEXPLOSIONSMOKE");
            Do_SummonCore();
        }

        // OeThing: Overrides.

        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);
            // The boss bar is drawn after the base HUD so that it sits on top.
            Get_Kit().DrawBossBar(spriteBatch, "");
        }

        /// <summary>
        /// Resets all fight state so that each start begins in MOVE_CHOOSE with gravity 1, an empty
        /// bomb grid, zeroed rotate values and freshly loaded timers.
        /// </summary>
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            // The seed is set here, before the move getter is reset and before any seeded random
            // is drawn by MoveWaitForRollers.
            Do_SetBossSeed();

            mMove = MOVE_CHOOSE;
            mStep = STEP_STARTUP;
            mGravityY = 1;
            mMoveGetter.Reset();

            mMoveRotateFirstDegree = 0;
            mMoveRotateSecondDegree = 0;
            mMoveRotateFirstCurrentSpeed = 0;
            mMoveRotateSecondCurrentSpeed = 0;

            OeUtils.ResetBoolArray(mBombs);

            // Bounds start two tiles in from the room's top-left corner and span 26 by 13 tiles.
            // With a tile size of 16 that is 416 by 208 pixels.
            mBounds.Reset();
            OeRectangle r = this.Get_RoomRectangle();
            int s = OeConfigFile.ENGINE_TILE_SIZE;
            this.mBounds.x = r.GetLeft() + s * 2;
            this.mBounds.y = r.GetTop() + s * 2;
            this.mBounds.width = s * 26;
            this.mBounds.height = s * 13;

            this.Do_ResetFrameTimer(mTimerMoveWaitForRollers, this.Get_TuningAsInt("FRAMES_MOVE_WAIT_FOR_ROLLERS"));
            this.Do_ResetFrameTimer(mTimerMoveChoose, this.Get_TuningAsInt("FRAMES_MOVE_CHOOSE_TIME"));
            this.Do_ResetFrameTimer(mTimerMoveAllStartup, this.Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            this.Do_ResetFrameTimer(mTimerMoveAllAction, this.Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            this.Do_ResetFrameTimer(mTimerMoveAllCooldown, this.Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));
            // The bomb startup gets double the common startup length, and its longer rumble and
            // shake sequence in MoveBomb is timed against this timer.
            this.Do_ResetFrameTimer(mTimerMoveBombStartup, this.Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP")*2);
            this.Do_SetAsEnemy();

            this.Do_SetDrawForced(true);
            this.Do_PlayMiniBossMusic();
            // Ignores baked level collision and cannot be pushed, so the boss stays where it is
            // placed.
            this.Get_Body().mIgnoreBakedCollision = true;

            this.Get_Body().mCannotBePushed = true;

            this.Do_SetAsUsingBulletCollisionEngine();
        }

        /// <summary>
        /// Order per frame: the credits broadcast always goes out. A running death loop or credits
        /// sequence returns early, which also skips the move switch and Do_UpdateKit. Otherwise the
        /// move getter updates, the current move runs, and the kit updates last.
        /// </summary>
        public override void Do_Action()
        {
            base.Do_Action();

            Do_SendCreditsBroadcast(7);

            if (this.Get_Kit().DeathLoop()) return;

            if (Is_CreditsSequence()) return;

            this.mMoveGetter.Update();

            switch (mMove)
            {
                case MOVE_CHOOSE: this.MoveChoose(); break;
                case MOVE_ROTATE: this.MoveRotate(); break;
                case MOVE_BEAM: this.MoveBeam(); break;
                case MOVE_BOMB: this.MoveBomb(); break;
                case MOVE_WAIT_FOR_ROLLERS: this.MoveWaitForRollers(); break;
            }

            this.Do_UpdateKit();
        }

        // MOVES:

        public void MoveWaitForRollers()
        {
            if (this.mTimerMoveWaitForRollers.Update())
            {
                this.mMove = this.mMoveGetter.GetMove(this.Get_SeededRandom());
                this.mStep = STEP_STARTUP;
            }
        }

        /// <summary>
        /// Lays bombs on a 13 by 13 grid spaced 16 pixels apart and centred on the boss. Cell 6 on
        /// each axis is the boss position, so cell (0,0) lands at X-96, Y-96 and cell (12,12) at
        /// X+96, Y+96. Cells already holding a bomb are skipped.
        /// </summary>
        public void SpawnBombs()
        {
            int xSpawnCenter = 13;
            int ySpawnCenter = 13;

            for (int x = 0; x < xSpawnCenter; x++)
            {
                for (int y = 0; y < ySpawnCenter; y++)
                {
                    // Leaves out the 3 by 3 block of cells 5 to 7, the offsets -16 to +16 around
                    // the boss, so a full grid holds 169 - 9 = 160 bombs.
                    if (x < 5 || x > 7 || y < 5 || y > 7)
                    {
                        if (!mBombs[x,y])
                        {
                            float rx = (this.Get_X() - (6 * 16)) + x * 16;
                            float ry = (this.Get_Y() - (6 * 16)) + y * 16;

                            FdThingMiniAntBomb p = (FdThingMiniAntBomb)this.Do_BuildSummon(rx, ry, true, null, "MINI_ANT_BOMB");
                            // The bomb keeps its cell so that it can clear the matching mBombs
                            // entry on the master when it explodes.
                            p.mLocX = x;
                            p.mLocY = y;
                            mBombs[x,y] = true;
                            this.Do_AddSummon(p);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bomb attack. Startup shakes the camera at frames 10 and 60, rumbles every 9 level frames
        /// from frame 10 to 60, then every 6 level frames from 60 on, and switches image when its
        /// own timer completes. The action step spawns bombs once, then fires shotgun volleys on
        /// later frames.
        /// </summary>
        public void MoveBomb()
        {
            switch (this.mStep)
            {
                // Any step value outside the three handled ones does nothing for this frame.
                default: return;
                case STEP_STARTUP:
                    if (this.mTimerMoveBombStartup.mCurrentFrame == 0)
                    {
                        Do_SetImage(0,5);
                    }

                    if (this.mTimerMoveBombStartup.mCurrentFrame == 10)
                    {
                        Do_AddCameraShake(50, 1, 1, 1, 1);
                    }

                    if (this.mTimerMoveBombStartup.mCurrentFrame >= 10 && this.mTimerMoveBombStartup.mCurrentFrame <= 60 && this.Is_LevelFrameCountModulo(9, 0))
                    {
                        this.Do_PlaySound("miniSnakeUnderground");
                    }

                    if (this.mTimerMoveBombStartup.mCurrentFrame == 60)
                    {
                        Do_AddCameraShake(60, 2, 2, 2, 2);
                    }

                    if (this.mTimerMoveBombStartup.mCurrentFrame >= 60 && this.Is_LevelFrameCountModulo(6, 0))
                    {
                        this.Do_PlaySound("miniSnakeUnderground");
                    }

                    if (this.mTimerMoveBombStartup.Update())
                    {
                        Do_SetImage(0,6);
                        this.mStep = STEP_ACTION;
                    }
                    break;
                case STEP_ACTION:
                    int depth = 18;

                    // Sweat particle every 15 action frames, starting at frame 0.
                    if (this.mTimerMoveAllAction.mCurrentFrame % 15 == 0)
                    {
                        Do_AddParticle("MINIANTSWEAT", Get_X(), Get_Y() + 8);
                    }

                    int detonationTarget = Get_TuningAsInt("MOVE_BOMB_DETONATION_TARGET");

                    // Equality means SpawnBombs runs on one frame only. If the target is beyond
                    // the action length, no bombs spawn and no volleys follow.
                    if (this.mTimerMoveAllAction.mCurrentFrame == detonationTarget)
                    {
                        SpawnBombs();
                    }

                    // Volleys fire only after the spawn frame, on frames divisible by
                    // MOVE_BOMB_BULLET_FREQUENCY. A frequency of 0 would throw a divide-by-zero
                    // exception once the target frame has passed.
                    if (mTimerMoveAllAction.mCurrentFrame > detonationTarget && this.mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_BOMB_BULLET_FREQUENCY") == 0)
                    {
                        Do_ShotgunShot(Get_TuningAsFloat("MOVE_BOMB_BULLET_ANGLE_OFFSET"), Get_TuningAsFloat("MOVE_BOMB_BULLET_SPEED"), 0, depth);
                    }

                    // Chains the animations 6, then 7, then 8, each starting when the previous one
                    // completes.
                    if (this.Is_AnimationComplete(0,6))
                    {
                        Do_SetImage(0,7);
                    }

                    if (this.Is_AnimationComplete(0,7))
                    {
                        Do_SetImage(0,8);
                    }

                    if (this.mTimerMoveAllAction.Update())
                    {
                        this.mStep = STEP_COOLDOWN;
                    }
                    break;
                case STEP_COOLDOWN:
                    if (this.mTimerMoveAllCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Beam attack. Startup narrows the body to 16 wide and plays the telegraph. The action
        /// step spawns a pair of beams every MOVE_BEAM_FREQUENCY frames and bullets in between, and
        /// the end of the action restores the width to 30.
        /// </summary>
        public void MoveBeam()
        {
            switch (this.mStep)
            {
                default: return;
                case STEP_STARTUP:
                    if (this.mTimerMoveAllStartup.mCurrentFrame == 0)
                    {
                        this.Get_Body().SetWidth(16);
                        this.Do_PlaySound("miniAntReflectTelegraph");
                        this.Do_PlaySound("miniAntReflectCharge");
                        Do_SetImage(0,3);
                    }

                    if (this.mTimerMoveAllStartup.Update())
                    {
                        this.mStep = STEP_ACTION;
                    }
                    break;
                case STEP_ACTION:
                    int depth = 18;

                    int currentFrameCount = this.mTimerMoveAllAction.mCurrentFrame;

                    // Frame 0 also passes the beam check below, so the first pair of beams spawns
                    // on the first action frame.
                    if (currentFrameCount == 0)
                    {
                         this.Do_PlaySound("miniAntReflectFire");
                         Do_SetImage(0,4);
                    }

                    int freq = Get_TuningAsInt("MOVE_BEAM_FREQUENCY");
                    int minimumTime = Get_TuningAsInt("MOVE_BEAM_MINIMUM_TIME_TO_SHOOT");

                    // Bullets start at minimumTime, repeat every shoot frequency, and skip beam
                    // frames. With freq 60, minimum 30 and shoot frequency 15, they fire at frames
                    // 30, 45, 75, 90 and 105; 60 and 120 are skipped.
                    if (currentFrameCount >= minimumTime && (currentFrameCount - minimumTime) % Get_TuningAsInt("MOVE_BEAM_BULLET_SHOOT_FREQUENCY") == 0 && currentFrameCount % freq != 0)
                    {
                        float offset = Get_TuningAsFloat("MOVE_BEAM_BULLET_ANGLE_OFFSET");
                        float speed = Get_TuningAsFloat("MOVE_BEAM_BULLET_SPEED");

                        if (Get_TuningAsInt("MOVE_BEAM_SHOOTS_BULLETS") == OeConstants.YES)
                        {
                            int bulletCount = Get_TuningAsInt("MOVE_BEAM_BULLET_COUNT");
                            // A count of 1 fires one bullet, 3 fires a shotgun spread, and more
                            // than 3 fires a 360 ring. A count of 2, or 0 and below, fires
                            // nothing.
                            if (bulletCount == 1)
                            {
                                this.Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, speed, 0, 0);
                            }
                            else if (bulletCount == 3)
                            {
                                Do_ShotgunShot("OBJECT_BULLET_OVAL", offset, speed, 0, depth);
                            }
                            else if (bulletCount > 3)
                            {
                                Do_Shoot360(bulletCount, speed, depth);
                            }
                        }
                    }

                    // MOVE_BEAM_FREQUENCY must be nonzero, because it is used as a divisor here
                    // and in the bullet check.
                    if (currentFrameCount % freq == 0)
                    {
                        Do_SetImage(0,4);
                        Do_PlaySound("miniAntReflectFire");
                        int offsetX = 6;
                        // The two beams spawn 6 pixels to each side of centre and travel outward,
                        // left and right.
                        FdThingMiniAntBeam pp = (FdThingMiniAntBeam)this.Do_BuildSummon(this.Get_X() - offsetX, this.Get_Y(), true, null, "MINI_ANT_BEAM");
                        pp.mDirection.x = -1;
                        this.Do_AddSummon(pp);

                        FdThingMiniAntBeam p = (FdThingMiniAntBeam)this.Do_BuildSummon(this.Get_X() + offsetX, this.Get_Y(), true, null, "MINI_ANT_BEAM");
                        p.mDirection.x = 1;
                        this.Do_AddSummon(p);
                    }

                    // Charge sound plays at odd multiples of 60 below 500: frames 60, 180, 300 and
                    // 420.
                    if (currentFrameCount % 60 == 0 && currentFrameCount % 120 != 0 && currentFrameCount < 500)
                    {
                         this.Do_PlaySound("miniAntReflectCharge");
                    }

                    if (this.Is_AnimationComplete(0,4))
                    {
                        Do_SetImage(0,9);
                    }

                    if (this.mTimerMoveAllAction.Update())
                    {
                        this.Get_Body().SetWidth(30);
                        Do_SetImage(0,0);
                        this.mStep = STEP_COOLDOWN;
                    }
                    break;
                case STEP_COOLDOWN:
                    if (this.mTimerMoveAllCooldown.Update())
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Rotate attack. Startup has no fixed length: it steps the startup timer by hand for
        /// particle timing until animation (0,1) completes. The action step then ramps bullet
        /// speeds and fires two rotating three-way volleys on each MOVE_ROTATE_BULLET_FREQUENCY
        /// frame.
        /// </summary>
        public void MoveRotate()
        {
            switch (this.mStep)
            {
                default: return;
                case STEP_STARTUP:
                    if (this.mTimerMoveAllStartup.mCurrentFrame % 2 == 0)
                    {
                        Do_AddParticles("MINIANTSHOTTELEGRAPHVERTICAL", 2, Get_X(), Get_Y() + 18);
                        Do_AddParticles("MINIANTSHOTTELEGRAPHDIAGONAL", 4, Get_X(), Get_Y() + 18);
    
                    }

                    if (this.mTimerMoveAllStartup.mCurrentFrame == 0)
                    {
                        Do_SetImage(0,1);
                        Do_PlaySound("miniAntRotateCharging");
                        // Speeds are loaded only on frame 0, which depends on the startup timer
                        // being reset when the previous rotate startup ended.
                        this.mMoveRotateFirstCurrentSpeed = Get_TuningAsFloat("MOVE_ROTATE_FIRST_BULLET_SPEED");
                        this.mMoveRotateSecondCurrentSpeed = Get_TuningAsFloat("MOVE_ROTATE_SECOND_BULLET_SPEED");
                    }

                    if (this.Is_AnimationComplete(0,1))
                    {
                        Do_SetImage(0,2);
                        this.mStep = STEP_ACTION;
                        Do_PlaySound("miniAntRotateFire");
                        // Returns the shared startup timer to its start for the next attack that
                        // reads it.
                        this.mTimerMoveAllStartup.Reset();
                    }
                    else
                    {
                        this.mTimerMoveAllStartup.Increment();
                    }
                    break;
                case STEP_ACTION:

                    int depth = 18;

                    float firstMax = Get_TuningAsFloat("MOVE_ROTATE_FIRST_BULLET_MAX_SPEED");
                    float secondMax = Get_TuningAsFloat("MOVE_ROTATE_SECOND_BULLET_MAX_SPEED");

                    // Speeds rise by 0.075 each action frame up to their caps. For example,
                    // starting at 2.0 with a max of 3.0, the speed is 2.975 after 13 frames and
                    // capped at 3.0 from frame 14.
                    mMoveRotateFirstCurrentSpeed = OeMath.Min(mMoveRotateFirstCurrentSpeed + 0.075f, firstMax);
                    mMoveRotateSecondCurrentSpeed = OeMath.Min(mMoveRotateSecondCurrentSpeed + 0.075f, secondMax);

                    if (this.mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_ROTATE_BULLET_FREQUENCY") == 0)
                    {
                        int startup = Get_TuningAsInt("MOVE_ROTATE_ROTATION_STARTUP");

                        float firstSpeed = this.mMoveRotateFirstCurrentSpeed;

                        // Three bullets 120 degrees apart, at -30, 90 and 210, all turned by the
                        // first offset.
                        Do_ShootBullet(false, OeMath.ToRadians(-30 + mMoveRotateFirstDegree), firstSpeed, 0, depth);
                        Do_ShootBullet(false, OeMath.ToRadians(90 + mMoveRotateFirstDegree), firstSpeed, 0, depth);
                        Do_ShootBullet(false, OeMath.ToRadians(210 + mMoveRotateFirstDegree), firstSpeed, 0, depth);

                        float firstLowLimit = Get_TuningAsFloat("MOVE_ROTATE_LOWER_SPEED_LIMIT");
                        float firstSpeedRotate = Get_TuningAsFloat("MOVE_ROTATE_FIRST_ROTATION_SPEED");

                        // After the startup frames, the first volley turns by a quarter of its
                        // rotation speed while the ramped speed is at or below the lower limit,
                        // and by half above it. A rotation speed of 8 gives 2 or 4 degrees per
                        // volley.
                        if (this.mTimerMoveAllAction.mCurrentFrame > startup)
                        {
                            if (this.mMoveRotateFirstCurrentSpeed <= firstLowLimit)
                            {
                                mMoveRotateFirstDegree += firstSpeedRotate / 4.0f;
                            }
                            else
                            {
                                mMoveRotateFirstDegree += firstSpeedRotate / 2.0f;
                            }
                        }

                        float secondSpeed = this.mMoveRotateSecondCurrentSpeed;

                        int initialOffset = 10;
                        // The second volley sits 10 degrees past the first one's base angles, at
                        // -20, 100 and 220 plus its own offset.
                        Do_ShootBullet(false, OeMath.ToRadians(initialOffset + -30 + mMoveRotateSecondDegree), secondSpeed, 0, depth);
                        Do_ShootBullet(false, OeMath.ToRadians(initialOffset + 90 + mMoveRotateSecondDegree), secondSpeed, 0, depth);
                        Do_ShootBullet(false, OeMath.ToRadians(initialOffset + 90 + 90 + 30 + mMoveRotateSecondDegree), secondSpeed, 0, depth);

                        float secondSpeedRotate = Get_TuningAsFloat("MOVE_ROTATE_SECOND_ROTATION_SPEED");

                        if (this.mTimerMoveAllAction.mCurrentFrame > startup)
                        {
                            // Before MOVE_ROTATE_SECOND_RAMP_UP, the second volley turns by the
                            // first volley's rule, using its own speed. From then until
                            // RAMP_UP_FINAL it turns by half of its own rotation speed, and after
                            // that by the full speed.
                            if (this.mTimerMoveAllAction.mCurrentFrame >= Get_TuningAsInt("MOVE_ROTATE_SECOND_RAMP_UP"))
                            {
                                if (this.mTimerMoveAllAction.mCurrentFrame < Get_TuningAsInt("MOVE_ROTATE_SECOND_RAMP_UP_FINAL"))
                                {
                                    mMoveRotateSecondDegree += secondSpeedRotate / 2.0f;
                                }
                                else
                                {
                                    mMoveRotateSecondDegree += secondSpeedRotate;
                                }
                            }
                            else
                            {

                                if (this.mMoveRotateSecondCurrentSpeed <= firstLowLimit)
                                {
                                    mMoveRotateSecondDegree += firstSpeedRotate / 4.0f;
                                }
                                else
                                {
                                    mMoveRotateSecondDegree += firstSpeedRotate / 2.0f;
                                }
                            }
                        }
                    }

                    if (this.mTimerMoveAllAction.Update())
                    {
                        // Offsets return to 0 so that the next rotate attack starts from the base
                        // angles.
                        this.mMoveRotateFirstDegree = 0;
                        this.mMoveRotateSecondDegree = 0;
                        this.mStep = STEP_COOLDOWN;
                    }
                    break;
                case STEP_COOLDOWN:
                    if (this.mTimerMoveAllCooldown.Update())
                    {
                        Do_SetImage(0,0);
                        // These speeds are loaded again from tuning on the next rotate attack's
                        // first startup frame.
                        this.mMoveRotateFirstCurrentSpeed = Get_TuningAsFloat("MOVE_ROTATE_FIRST_BULLET_MAX_SPEED");
                        this.mMoveRotateSecondCurrentSpeed = Get_TuningAsFloat("MOVE_ROTATE_SECOND_BULLET_SPEED");
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Idle state. Each frame it restores white colour and the idle image. When the choose
        /// timer completes it flips mGravityY, sends 16 for -1 or 18 for 1, turns toward the
        /// player, and waits for the rollers.
        /// </summary>
        public void MoveChoose()
        {
            this.Do_SetColor(OeColor.WHITE);
            Do_SetImage(0,0);
            if (this.mTimerMoveChoose.Update())
            {
                this.mGravityY = -this.mGravityY;
                if (this.mGravityY == -1)
                {
                    this.Do_SendBroadcast(16, 0);
                }
                else
                {
                    this.Do_SendBroadcast(18, 0);
                }
                this.Do_FacePlayer(false);
                mMove = MOVE_WAIT_FOR_ROLLERS;
                this.mStep = STEP_STARTUP;
            }
        }


    }
}
