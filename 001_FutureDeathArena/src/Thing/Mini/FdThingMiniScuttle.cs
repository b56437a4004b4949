/*
 * Runs a mini-boss as a per-frame state machine. Do_JustStarted resets every field, fits mBounds
 * inside the room, seeds the palette colors and loads each frame timer's length from tuning.
 * Do_Action then dispatches on mMove to one move method, which walks mStep from startup through
 * action to cooldown and hands control back to MoveChoose. MoveChoose alternates a disappear move
 * with a seeded pick of tackle, shell or explode. Each attack starts by teleporting to a spot
 * clamped into mBounds and fading back in through AppearHelper, while four colors ease toward the
 * move's target color and feed a multi-color replace shader.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.Utils;
using static AlreNo.ThingKit.OeThingKitBase;
namespace FutureDeathArena.Thing.Mini
{
    class FdThingMiniScuttle : FdThing
    {
        /// <summary>
        /// MOVE_CHOOSE is the idle state between moves. The values 0 to 2 follow the order Tackle,
        /// Shell, Explode are added to mMoveGetter, because MoveChoose stores GetMove's result
        /// straight into mMove.
        /// </summary>
        public const int MOVE_CHOOSE = -1;
        public const int MOVE_TACKLE = 0;
        public const int MOVE_SHELL = 1;
        public const int MOVE_EXPLODE = 2;
        public int mMove;

        /// <summary>
        /// MOVE_DISAPPEAR is set only by MoveChoose, on every other choice, so its value is kept
        /// apart from the move getter's 0 to 2.
        /// </summary>
        public const int MOVE_DISAPPEAR = 999;
        /// <summary>
        /// Index into the current move's STEP_* constants, so its meaning depends on mMove;
        /// MoveChoose sets it to 0, which is every move's startup step.
        /// </summary>
        public int mStep;

        /// <summary>
        /// Grows by 2 per aimed tackle shot and is reset only in Do_JustStarted, so the fan of
        /// shots keeps sweeping across separate tackles.
        /// </summary>
        public int mMoveTackleCounter;
        public float mMoveTackleCurrentVel;

        public float mMoveShellCurrentVel;

        /// <summary>
        /// Explode glide speed, reloaded in STEP_EXPLODE_SETUP and reduced by MOVE_EXPLODE_DECEL
        /// each frame; mMoveExplodeCounter counts the glides already finished in the current
        /// explode move.
        /// </summary>
        public float mMoveExplodeVelocity;
        public int mMoveExplodeCounter;

        public float mOrbMoveVelocity;

        /// <summary>
        /// Toggled on every choice: false picks MOVE_DISAPPEAR and true picks an attack, so a fresh
        /// start always begins with a disappear.
        /// </summary>
        public bool mIsFlip;

        /// <summary>
        /// Scratch position filled by Get_RandomValidSpot in the explode move; FixTeleportY also
        /// writes its clamped y here.
        /// </summary>
        public OeVector2 mSpot;

        public OeMoveGetter mMoveGetter;
        /// <summary>
        /// Becomes true once the wall-landing animation ends, which lets the tackle cooldown start
        /// reducing the recoil speed.
        /// </summary>
        public bool mMoveTackleCanDrift;

        /// <summary>
        /// RGB target that each move sets; the four current colors ease toward it with fixed
        /// offsets in Do_Action.
        /// </summary>
        private float[] mTargetColor;
        /// <summary>
        /// Replacement colors for the four source palette colors passed to the shader, one array
        /// per palette slot.
        /// </summary>
        private float[] mCurrentColor1;
        private float[] mCurrentColor2;
        private float[] mCurrentColor3;
        private float[] mCurrentColor4;

        public OeShaderProgram mShaderMultiColor;
        /// <summary>
        /// Fraction of the remaining gap to the target that each color closes per frame.
        /// </summary>
        public float mColorChangeSpeed;

        /// <summary>
        /// x is the side or travel direction (-1 or 1) used by tackle and shell; y picks the top or
        /// bottom edge in the shell move.
        /// </summary>
        public OePoint mDirection;

        public OeFrameTimer mTimerMoveChoose;

        /// <summary>
        /// Area the boss teleports into, computed in Do_JustStarted so that a sprite centered
        /// anywhere inside it stays within the arena.
        /// </summary>
        public OeRectangle mBounds;

        // disappear
        public OeFrameTimer mTimerMoveDisappearStartup;
        /// <summary>
        /// Each move's step constants count up in the order that move runs them.
        /// </summary>
        public const int STEP_DISAPPEAR_STARTUP = 0;
        public OeFrameTimer mTimerMoveDisappearAction;
        public const int STEP_DISAPPEAR_ACTION = 1;
        public OeFrameTimer mTimerMoveDisappearCooldown;
        public const int STEP_DISAPPEAR_COOLDOWN = 2;

        // tackle
        public OeFrameTimer mTimerMoveTackleStartup;
        public const int STEP_TACKLE_STARTUP = 0;
        public OeFrameTimer mTimerMoveTackleAction;
        public const int STEP_TACKLE_ACTION = 1;
        public OeFrameTimer mTimerMoveTackleTackle;
        public const int STEP_TACKLE_TACKLE = 2;
        public OeFrameTimer mTimerMoveTackleCooldown;
        public const int STEP_TACKLE_COOLDOWN = 3;

        // shell
        public OeFrameTimer mTimerMoveShellStartup;
        public const int STEP_SHELL_STARTUP = 0;
        public OeFrameTimer mTimerMoveShellAction;
        public const int STEP_SHELL_ACTION = 1;
        public OeFrameTimer mTimerMoveShellCooldown;
        public const int STEP_SHELL_COOLDOWN = 2;

        // explode
        public OeFrameTimer mTimerMoveExplodeStartup;
        public const int STEP_EXPLODE_STARTUP = 0;
        public OeFrameTimer mTimerMoveExplodeAction;
        /// <summary>
        /// STEP_EXPLODE_SETUP has no timer of its own; it lasts a single frame and is re-entered
        /// before each new glide.
        /// </summary>
        public const int STEP_EXPLODE_SETUP = 1;
        public const int STEP_EXPLODE_ACTION = 2;
        public OeFrameTimer mTimerMoveExplodeCooldown;
        public const int STEP_EXPLODE_COOLDOWN = 3;

        /// <summary>
        /// Allocates the objects that live for the whole life of the boss; the timers get their
        /// lengths only later, in Do_JustStarted.
        /// </summary>
        public FdThingMiniScuttle()
        {
            mTargetColor = new float[OeConfigFile.ENGINE_NUM3];
            mCurrentColor1 = new float[OeConfigFile.ENGINE_NUM3];
            mCurrentColor2 = new float[OeConfigFile.ENGINE_NUM3];
            mCurrentColor3 = new float[OeConfigFile.ENGINE_NUM3];
            mCurrentColor4 = new float[OeConfigFile.ENGINE_NUM3];

            mShaderMultiColor = Do_CreateShader("MULTI_COLOR_REPLACE");

            // The order of AddMove calls fixes the numbers GetMove returns, which must stay
            // matched to MOVE_TACKLE, MOVE_SHELL and MOVE_EXPLODE.
            mMoveGetter = new OeMoveGetter("Scuttle", 3);
            mMoveGetter.AddMove("Tackle");
            mMoveGetter.AddMove("Shell");
            mMoveGetter.AddMove("Explode");

            mDirection = new OePoint();

            // Adds a 368 by 24 extra body of the invincible-shield damage type that passes through
            // baked collision and bullets.
            OeBody body = Do_ExtraBodyAdd(368, 24);
            body.mType = FdBodyTypes.DAMAGE_INVINCIBLE_SHEILD;
            body.mIgnoreBakedCollision = true;
            body.mIgnoreBullets = true;

            mSpot = new OeVector2();

            Do_InitKit();
            // Gravity is off because every move places or moves the boss directly, including
            // teleports to points off the floor.
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermEnemyType = FdThingEnemyTypes.TYPE_GROUND;
            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;

            // On death the kit calls Callback, which summons the core.
            Get_Kit().mCallbackOnDeath = new Callback(Callback);

            mTimerMoveChoose = new OeFrameTimer();

            mTimerMoveDisappearStartup = new OeFrameTimer();
            mTimerMoveDisappearAction = new OeFrameTimer();
            mTimerMoveDisappearCooldown = new OeFrameTimer();

            mTimerMoveTackleStartup = new OeFrameTimer();
            mTimerMoveTackleAction = new OeFrameTimer();
            mTimerMoveTackleTackle = new OeFrameTimer();
            mTimerMoveTackleCooldown = new OeFrameTimer();

            mTimerMoveShellStartup = new OeFrameTimer();
            mTimerMoveShellAction = new OeFrameTimer();
            mTimerMoveShellCooldown = new OeFrameTimer();

            mTimerMoveExplodeStartup = new OeFrameTimer();
            mTimerMoveExplodeAction = new OeFrameTimer();
            mTimerMoveExplodeCooldown = new OeFrameTimer();

            mBounds = new OeRectangle();
        }

        /// <summary>
        /// Death callback registered with the kit in the constructor.
        /// </summary>
        public void Callback(object o)
        {
            Do_SummonCore();
        }

        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);

            // Draws the boss health bar with an empty label on top of the base HUD.
            Get_Kit().DrawBossBar(spriteBatch, "");
        }

        /// <summary>
        /// Resets all state so the fight can restart cleanly, and reloads timer lengths from tuning
        /// on each start, so tuning changes take effect here.
        /// </summary>
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            Do_SetBossSeed();

            mMove = MOVE_CHOOSE;
            mStep = 0;

            mOrbMoveVelocity = 0;

            mIsFlip = false;

            mSpot.Reset();

            mMoveGetter.Reset();

            mMoveTackleCounter = 0;
            mMoveTackleCurrentVel = 0;
            mMoveTackleCanDrift = false;

            mMoveShellCurrentVel = 0;

            mMoveExplodeVelocity = 0;
            mMoveExplodeCounter = 0;

            mDirection.Reset();

            mBounds.Reset();
            // Example with tile size t and a sprite 32 wide: x = room left + 2t + 17 and width =
            // 26t - 34, because xoffer is 32 / 2 + 1; the same is done vertically with 13 tiles.
            OeRectangle room = Get_RoomRectangle();
            int tilesize = OeConfigFile.ENGINE_TILE_SIZE;
            mBounds.x = room.GetLeft() + tilesize * 2;
            mBounds.y = room.GetTop() + tilesize * 2;
            mBounds.width = tilesize * 26;
            mBounds.height = tilesize * 13;
            // Shrinking by half the sprite size plus one on each side keeps a sprite centered in
            // mBounds inside the 26 by 13 tile area.
            int xoffer = Get_Width() / 2 + 1;
            int yoffer = Get_Height() / 2 + 1;
            mBounds.x += xoffer;
            mBounds.width -= xoffer * 2;
            mBounds.y += yoffer;
            mBounds.height -= yoffer * 2;

            // Each current color starts equal to its source palette color, so the shader first
            // draws the sprite unchanged and then fades toward the dark grey target.
            SetDefaultColorChangeSpeed();
            mTargetColor[0] = .1f; mTargetColor[1] = .1f; mTargetColor[2] = .1f;
            OeUtils.ResetFloatArray(mCurrentColor1, 0);
            mCurrentColor1[0] = .75f; mCurrentColor1[1] = .54f; mCurrentColor1[2] = .75f;
            OeUtils.ResetFloatArray(mCurrentColor2, 0);
            mCurrentColor2[0] = .588f; mCurrentColor2[1] = .435f; mCurrentColor2[2] = .588f;
            OeUtils.ResetFloatArray(mCurrentColor3, 0);
            mCurrentColor3[0] = .81f; mCurrentColor3[1] = .63f; mCurrentColor3[2] = .81f;
            OeUtils.ResetFloatArray(mCurrentColor4, 0);
            mCurrentColor4[0] = 1; mCurrentColor4[1] = .82f; mCurrentColor4[2] = 1;

            Do_ResetFrameTimer(mTimerMoveChoose, Get_TuningAsInt("FRAMES_MOVE_CHOOSE_TIME"));

            Do_ResetFrameTimer(mTimerMoveDisappearStartup, Get_TuningAsInt("FRAMES_MOVE_DISAPPEAR_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveDisappearAction, Get_TuningAsInt("FRAMES_MOVE_DISAPPEAR_ACTION"));
            Do_ResetFrameTimer(mTimerMoveDisappearCooldown, Get_TuningAsInt("FRAMES_MOVE_DISAPPEAR_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveTackleStartup, Get_TuningAsInt("FRAMES_MOVE_TACKLE_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveTackleAction, Get_TuningAsInt("FRAMES_MOVE_TACKLE_ACTION"));
            Do_ResetFrameTimer(mTimerMoveTackleTackle, Get_TuningAsInt("FRAMES_MOVE_TACKLE_TACKLE"));
            Do_ResetFrameTimer(mTimerMoveTackleCooldown, Get_TuningAsInt("FRAMES_MOVE_TACKLE_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveShellStartup, Get_TuningAsInt("FRAMES_MOVE_SHELL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveShellAction, Get_TuningAsInt("FRAMES_MOVE_SHELL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveShellCooldown, Get_TuningAsInt("FRAMES_MOVE_SHELL_COOLDOWN"));

            Do_ResetFrameTimer(mTimerMoveExplodeStartup, Get_TuningAsInt("FRAMES_MOVE_EXPLODE_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveExplodeAction, Get_TuningAsInt("FRAMES_MOVE_EXPLODE_ACTION"));
            Do_ResetFrameTimer(mTimerMoveExplodeCooldown, Get_TuningAsInt("FRAMES_MOVE_EXPODE_COOLDOWN"));

            Do_SetAsEnemy();
            Do_PlayMiniBossMusic();

            Do_SetFlipX(true);

            Do_SetAsUsingBulletCollisionEngine();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // Sent every frame before the death check, so it is sent during the death loop as
            // well.
            Do_SendCreditsBroadcast(1);

            // While the kit's death loop runs, the moves, kit update and color work are all
            // skipped.
            if (Get_Kit().DeathLoop()) return;

            // During the credits the boss only holds a fixed facing and frame 0 of its image.
            if (Is_CreditsSequence()) { Do_SetFlipX(true); Do_SetImage(FdDataImages.MINISCUTTLE, 0); return; }

            // Updated once per frame before the dispatch, so MoveChoose sees the current state
            // when it asks for a move.
            mMoveGetter.Update();

            switch (mMove)
            {
                case MOVE_CHOOSE: MoveChoose(); break;
                case MOVE_DISAPPEAR: MoveDisappear(); break;
                case MOVE_TACKLE: MoveTackle(); break;
                case MOVE_SHELL: MoveShell(); break;
                case MOVE_EXPLODE: MoveExplode(); break;
            }

            // Kit update runs after the move so movement and collision flags set this frame are
            // processed.
            Do_UpdateKit();


            // Example for slot 1 red at .75 easing toward .1 at speed .02: .75 + (.1 - .75) * .02
            // = .737. Slots 2 to 4 aim at target -.15, +.25 and +.6, so slot 4 heads for .7.
            float changespeed = mColorChangeSpeed;
            for (int i = 0; i < OeConfigFile.ENGINE_NUM3; i++)
            {
                mCurrentColor1[i] += (mTargetColor[i] - mCurrentColor1[i]) * changespeed;
                mCurrentColor2[i] += (mTargetColor[i] - .15f - mCurrentColor2[i]) * changespeed;
                mCurrentColor3[i] += (mTargetColor[i] + .25f - mCurrentColor3[i]) * changespeed;
                mCurrentColor4[i] += (mTargetColor[i] + .6f - mCurrentColor4[i]) * changespeed;
            }

            // The shader is re-applied only while no hit flash is showing; the source colors here
            // match the starting values set in Do_JustStarted.
            if (!Get_Kit().mHitFlashKit.mShowHitFlash)
            {
                Do_SetupShaderMultiColorLength(mShaderMultiColor, 4);
                Do_SetupShaderMultiColor(mShaderMultiColor, 0, .75f, .54f, .75f, mCurrentColor1[0], mCurrentColor1[1], mCurrentColor1[2]);
                Do_SetupShaderMultiColor(mShaderMultiColor, 1, .588f, .435f, .588f, mCurrentColor2[0], mCurrentColor2[1], mCurrentColor2[2]);
                Do_SetupShaderMultiColor(mShaderMultiColor, 2, .81f, .63f, .81f, mCurrentColor3[0], mCurrentColor3[1], mCurrentColor3[2]);
                Do_SetupShaderMultiColor(mShaderMultiColor, 3, 1, .82f, 1, mCurrentColor4[0], mCurrentColor4[1], mCurrentColor4[2]);
                Do_SetShader(mShaderMultiColor);
            }
        }

        /// <summary>
        /// Hides the boss: in the second half of the action it flickers and ignores the player,
        /// then it goes invisible with all collision off. The next attack's AppearHelper turns
        /// collision and drawing back on.
        /// </summary>
        public void MoveDisappear()
        {
            switch (mStep)
            {
                case STEP_DISAPPEAR_STARTUP:
                    if ((mTimerMoveDisappearStartup.Update())) { mStep = STEP_DISAPPEAR_ACTION; }
                    break;
                case STEP_DISAPPEAR_ACTION:
                    // Read before Update, so the check uses the progress reached by the previous
                    // frame.
                    if (mTimerMoveDisappearAction.GetPercentage() > .5f)
                    {
                        Get_Body().mIgnorePlayer = true;
                        Do_SetDrawDisabledByModuloOverHalf(3);
                    }

                    if ((mTimerMoveDisappearAction.Update()))
                    {
                        Do_SetDrawDisabled(true);
                        Get_Body().mIgnorePlayer = false;
                        // Collision stays off through the cooldown and until two thirds of the
                        // next attack's startup timer.
                        Get_Body().mIgnoreAllCollision = true;
                        mStep = STEP_DISAPPEAR_COOLDOWN;
                    }
                    break;
                case STEP_DISAPPEAR_COOLDOWN:
                    if ((mTimerMoveDisappearCooldown.Update())) { mMove = MOVE_CHOOSE; }
                    break;
            }
        }

        private void SetDefaultColorChangeSpeed()
        {
            mColorChangeSpeed = .02f;
        }

        /// <summary>
        /// Teleports next to the player, fires a sweeping fan of aimed shots, dashes horizontally
        /// until a wall is hit, then recoils back. Purple is the target through the dash and yellow
        /// during cooldown.
        /// </summary>
        public void MoveTackle()
        {
            SetDefaultColorChangeSpeed();

            if (mStep == STEP_TACKLE_STARTUP || mStep == STEP_TACKLE_ACTION || mStep == STEP_TACKLE_TACKLE)
            {
                mTargetColor[0] = .8f; mTargetColor[1] = 0; mTargetColor[2] = .8f;
            }
            else if (mStep == STEP_TACKLE_COOLDOWN)
            {
                mTargetColor[0] = .8f; mTargetColor[1] = .8f; mTargetColor[2] = 0;
            }


            switch (mStep)
            {
                case STEP_TACKLE_STARTUP:
                    Do_FacePlayer();
                    Do_SetImage(FdDataImages.MINISCUTTLE, 3);

                    //teleport first frame
                    if (mTimerMoveTackleStartup.mCurrentFrame == 0)
                    {
                        int bufferx = 128;
                        float playerx = Get_PlayerX();
                        int centerx = mBounds.GetCenterX();
                        // Example with bufferx 128: a player within 128 of either bound gets the
                        // boss on the side toward the room center, else the side is random; the
                        // boss lands 128 from the player, clamped by FixTeleportX.
                        if (playerx >= mBounds.GetLeft() + bufferx && playerx <= mBounds.GetRight() - bufferx)
                        {
                            //player is in the middle, so we teleport randomly
                            mDirection.x = Get_RandomBinaryDirection();
                        }
                        else if (playerx > centerx)
                        {
                            //player is on the right, so we teleport on the left
                            mDirection.x = -1;
                        }
                        else
                        {
                            //player is on the left, we teleport on the right
                            mDirection.x = 1;
                        }
                        float teleportx = Get_PlayerX() + (mDirection.x * bufferx);
                        float teleporty = Get_PlayerY();
                        teleporty = OeMath.Max(teleporty, mBounds.GetTop() + 8);
                        teleporty = OeMath.Min(teleporty, mBounds.GetBottom());
                        TeleportTo(teleportx, teleporty, true);
                    }
                    // Fades the boss in over the startup and restores collision after two thirds
                    // of it.
                    AppearHelper(mTimerMoveTackleStartup);

                    if ((mTimerMoveTackleStartup.Update()))
                    {
                        mStep = STEP_TACKLE_ACTION;
                    }
                    break;
                case STEP_TACKLE_ACTION:
                    Do_FacePlayer();

                    int shootBulletFrequency = Get_TuningAsInt("MOVE_TACKLE_BULLET_FREQUENCY");
                    // A frequency of 0 turns aimed shots off and also avoids taking the remainder
                    // by zero.
                    if (shootBulletFrequency != 0)
                    {
                        if ((mTimerMoveTackleAction.mCurrentFrame % shootBulletFrequency == 0))
                        {
                            int shootingRange = Get_TuningAsInt("MOVE_TACKLE_SHOOT_RANGE");
                            // Example with range 60 and increase 5: a counter of 4 gives
                            // angleIncrease 20 and an angle of -30 + 20 = -10 degrees; the next
                            // shots give 0, 10, 20, then 60 % 60 = 0 wraps back to -30.
                            int angleIncrease = mMoveTackleCounter * Get_TuningAsInt("MOVE_TACKLE_SHOT_ANGLE_INCREASE");
                            Do_ShootBullet(
                                FdDataObjects.BULLET_OVAL,
                                true,
                                OeMath.ToRadians(-(shootingRange / 2) + (angleIncrease % shootingRange)),
                                Get_TuningAsFloat("MOVE_TACKLE_BULLET_SPEED"),
                                Get_DirectionToPlayerX() * -10,
                                -14
                            );
                            Do_PlaySound(FdDataSounds.GENENEMYSHOTWEAK);
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() * -10), Get_Y() - 14);

                            mMoveTackleCounter += 2;
                        }
                    }

                    // The last fifth of the action shows the anticipation pose before the dash.
                    if (mTimerMoveTackleAction.GetPercentage() >= .8f)
                    {
                        Do_SetImage(FdDataImages.MINISCUTTLE, FdDataAnimations.MINISCUTTLESTANDANTICIPATE);
                    }

                    if ((mTimerMoveTackleAction.Update()))
                    {
                        // The dash direction is locked here to the player's side at this moment
                        // and does not retarget during the dash.
                        mDirection.x = Get_DirectionToPlayerX();
                        mStep = STEP_TACKLE_TACKLE;
                        Do_SetAnimationTimeLimit(0, FdDataAnimations.MINISCUTTLESTANDANTICIPATE, 3);
                    }
                    break;
                // This timer is advanced by hand with Increment rather than Update, so the dash
                // ends only when a wall is hit; before the start frame the boss holds still.
                case STEP_TACKLE_TACKLE:
                    bool endTackle = false;

                    int tackleStartFrame = Get_TuningAsInt("MOVE_TACKLE_TACKLE_START_FRAME");
                    if (mTimerMoveTackleTackle.mCurrentFrame >= tackleStartFrame)
                    {
                        if (mTimerMoveTackleTackle.mCurrentFrame == tackleStartFrame)
                        {
                            Do_SetImage(FdDataImages.MINISCUTTLE, FdDataAnimations.MINISCUTTLETACKLE);
                        }

                        if (Get_Kit().HasTouchedCollisionX())
                        {
                            Do_PlaySound(FdDataSounds.MINISCUTTLEWALLHIT);
                            Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1);

                            Do_SetImage(FdDataImages.MINISCUTTLE, FdDataAnimations.MINISCUTTLESTANLAND);

                            mMoveTackleCurrentVel = 0;

                            // Resetting here makes the next tackle's dash count frames from 0
                            // again.
                            mTimerMoveTackleTackle.Reset();


                            endTackle = true;
                        }
                        else
                        {
                            //shots
                            int opposinBulletsInterval = Get_TuningAsInt("MOVE_TACKLE_DURING_BULLET_INTERVAL");
                            int opposingBulletFrequency = Get_TuningAsInt("MOVE_TACKLE_DURING_BULLET_FREQUENCY");
                            if (opposingBulletFrequency != 0)
                            {
                                // Pairs fire only in the second half of each interval. Example
                                // with interval 40 and frequency 5: frames 20, 25, 30 and 35 of
                                // every 40 fire, and frames 0 to 19 stay quiet.
                                if (mTimerMoveTackleTackle.mCurrentFrame % opposinBulletsInterval >= opposinBulletsInterval / 2)
                                {
                                    if (mTimerMoveTackleTackle.mCurrentFrame % opposingBulletFrequency == 0)
                                    {
                                        float speed = Get_TuningAsFloat("MOVE_TACKLE_DURING_BULLET_SPEED");
                                        Do_ShootBullet(0, 1, speed);
                                        Do_ShootBullet(0, -1, speed);
                                    }
                                }
                            }

                            float accel = Get_TuningAsFloat("MOVE_TACKLE_ACCEL");
                            float maxspeed = Get_TuningAsFloat("MOVE_TACKLE_MAX_SPEED");

                            // Linear ramp capped at the max. Example with accel .5 and max 6: the
                            // speed reaches 6 after 12 frames.
                            mMoveTackleCurrentVel = OeMath.Min(mMoveTackleCurrentVel + accel, maxspeed);

                            Do_Move(mDirection.x, 0, mMoveTackleCurrentVel);
                        }

                    }



                    if (endTackle)
                    {
                        mStep = STEP_TACKLE_COOLDOWN;
                    }
                    else
                    {
                        mTimerMoveTackleTackle.Increment();
                    }
                    break;

                case STEP_TACKLE_COOLDOWN:
                    // Faster easing so the cooldown color shows quickly.
                    mColorChangeSpeed = .1f;

                    // Until the landing animation ends, the recoil speed is still the 0 set on
                    // wall impact, so the boss stays put.
                    if (Is_AnimationComplete(0, FdDataAnimations.MINISCUTTLESTANLAND))
                    {
                        mMoveTackleCanDrift = true;
                        mMoveTackleCurrentVel = 2;
                        Do_SetImage(FdDataImages.MINISCUTTLE, FdDataAnimations.MINISCUTTLERECOIL);
                    }

                    if (mMoveTackleCanDrift)
                    {
                        // Recoil slows at a quarter of the dash acceleration. Example with accel
                        // .5: decel .125, so a speed of 2 reaches 0 in 16 frames.
                        float decel = .25f * Get_TuningAsFloat("MOVE_TACKLE_ACCEL");
                        mMoveTackleCurrentVel = OeMath.Max(mMoveTackleCurrentVel - decel, 0);
                    }

                    // Negative speed moves against mDirection.x, pushing the boss back from the
                    // wall it hit.
                    Do_Move(mDirection.x, 0, -mMoveTackleCurrentVel);

                    if ((mTimerMoveTackleCooldown.Update()))
                    {
                        mMoveTackleCurrentVel = 0;
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clamps x into mBounds so a teleport never puts the sprite outside the arena area.
        /// </summary>
        public float FixTeleportX(float x)
        {
            x = OeMath.Max(x, mBounds.GetLeft());
            x = OeMath.Min(x, mBounds.GetRight());
            return x;
        }

        /// <summary>
        /// Clamps y into mBounds, moving the top limit down 8 when useTopOffset is set, and stores
        /// the result in mSpot.y as a side effect.
        /// </summary>
        public float FixTeleportY(float y, bool useTopOffset)
        {
            int offsetTop = 0;
            if (useTopOffset) offsetTop = 8;
            y = OeMath.Max(y, mBounds.GetTop() + offsetTop);
            y = OeMath.Min(y, mBounds.GetBottom());
            mSpot.y = y;
            return y;
        }

        /// <summary>
        /// Teleports to a corner on the side away from the player, runs to the opposite wall
        /// dropping shell summons, then pauses. Green is the target color for the whole move.
        /// </summary>
        public void MoveShell()
        {
            SetDefaultColorChangeSpeed();
            mTargetColor[0] = 0; mTargetColor[1] = .8f; mTargetColor[2] = .1f;

            // Flip follows the run direction each frame; a new direction picked at frame 0 shows
            // from the next frame.
            Do_SetFlipX(-mDirection.x);
            switch (mStep)
            {
                case STEP_SHELL_STARTUP:
                    Do_SetImage(FdDataImages.MINISCUTTLE, 8);

                    if (mTimerMoveShellStartup.mCurrentFrame == 0)
                    {
                        if (Get_PlayerX() > mBounds.GetCenterX())
                        {
                            mDirection.x = -1;
                        }
                        else
                        {
                            mDirection.x = 1;
                        }
                        mDirection.y = Get_RandomBinaryDirection();

                        // Example: player right of center gives x = -1, so the boss starts at the
                        // left bound and, moving by -x, runs right.
                        float teleportx = mDirection.x == -1 ? mBounds.GetLeft() : mBounds.GetRight();
                        float teleporty = mDirection.y == -1 ? mBounds.GetTop() : mBounds.GetBottom();
                        TeleportTo(teleportx, teleporty, false);
                    }
                    AppearHelper(mTimerMoveShellStartup);

                    if ((mTimerMoveShellStartup.Update()))
                    {
                        Do_SetImage(FdDataImages.MINISCUTTLE, 9);
                        mStep = STEP_SHELL_ACTION;
                    }
                    break;
                case STEP_SHELL_ACTION:
                    // Frame 0 also matches, so a shell spawns on the first frame of the run.
                    if (mTimerMoveShellAction.mCurrentFrame % Get_TuningAsInt("MOVE_SHELL_FREQUENCY_OF_SHELLS") == 0)
                    {
                        // Each shell reads this boss as its master to pick its vertical direction
                        // from the boss's y.
                        OeThing shell = Do_BuildSummon(Get_X(), Get_Y(), true, null, FdDataMasterThings.MINISCUTTLESHELL);
                        Do_AddSummon(shell);
                    }
                    // Advanced by hand, so the run lasts as long as crossing takes and the timer's
                    // length is not used.
                    mTimerMoveShellAction.Increment();

                    Do_Move(-mDirection.x * Get_TuningAsFloat("MOVE_SHELL_MOVE_SPEED"), 0);
                    if (Get_Kit().HasTouchedCollisionX())
                    {
                        // Reset so the next shell move counts spawns from frame 0 again.
                        mTimerMoveShellAction.Reset();
                        mStep = STEP_SHELL_COOLDOWN;
                    }
                    break;
                case STEP_SHELL_COOLDOWN:
                    Do_SetImage(FdDataImages.MINISCUTTLE, 0);

                    if ((mTimerMoveShellCooldown.Update()))
                    {
                        mMove = MOVE_CHOOSE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves the body straight to the point after clamping both coordinates into mBounds.
        /// </summary>
        private void TeleportTo(float x, float y, bool useTopOffset)
        {
            Get_Body().ForcePosition(FixTeleportX(x), FixTeleportY(y, useTopOffset));
        }

        /// <summary>
        /// Teleports near the player, then repeats a glide toward the player with decaying speed,
        /// firing a ring of bullets at the start of each glide. Blue is the target color for the
        /// whole move.
        /// </summary>
        public void MoveExplode()
        {
            SetDefaultColorChangeSpeed();
            mTargetColor[0] = 0; mTargetColor[1] = .57f; mTargetColor[2] = .91f;

            // Inside 10 pixels horizontally the facing is left alone.
            if (Get_DistanceToPlayerX() >= 10)
            {
                Do_FacePlayer();
            }

            switch (mStep)
            {
                case STEP_EXPLODE_STARTUP:
                    Do_SetImage(FdDataImages.MINISCUTTLE, 7);
                    if (mTimerMoveExplodeStartup.mCurrentFrame == 0)
                    {
                        // Fills mSpot with a spot chosen relative to the player's position, then
                        // clamps it into mBounds by the teleport.
                        Get_RandomValidSpot(mSpot, false, false, false, Get_PlayerX(), Get_PlayerY(), 64, 128, 48, -1);
                        TeleportTo(mSpot.x, mSpot.y, false);
                    }
                    AppearHelper(mTimerMoveExplodeStartup);

                    if ((mTimerMoveExplodeStartup.Update()))
                    {
                        mStep = STEP_EXPLODE_SETUP;
                    }
                    break;
                // One-frame step that restarts the glide speed and fires the ring; a bullet amount
                // of 0 or less skips the ring.
                case STEP_EXPLODE_SETUP:
                    mMoveExplodeVelocity = Get_TuningAsFloat("MOVE_EXPLODE_INITIAL_VELOCITY");
                    mStep = STEP_EXPLODE_ACTION;

                    int bulletAmount = Get_TuningAsInt("MOVE_EXPLODE_BULLET_AMOUNT");
                    if (bulletAmount > 0)
                    {
                        Do_Shoot360(FdDataObjects.BULLET_OVAL, bulletAmount, Get_TuningAsFloat("MOVE_EXPLODE_BULLET_SPEED"), 0);
                        Do_PlaySound(FdDataSounds.GENENEMYSHOTWEAK);
                        Do_AddParticle("GENENEMYMGUNFLASH", Get_X()+Get_FacingDirection(), Get_Y());
                        
                    }
                    break;
                case STEP_EXPLODE_ACTION:
                    // The angle is recomputed every frame, so the glide homes on the player.
                    // Example with initial velocity 4 and decel .25: it stops after 16 frames.
                    Do_MoveAtRadianAngle(Get_AngleToPlayer(), mMoveExplodeVelocity);

                    mMoveExplodeVelocity -= Get_TuningAsFloat("MOVE_EXPLODE_DECEL");

                    // Animation slows in bands as the glide slows: above 1.5, between .5 and 1.5,
                    // and between 0 and .5.
                    if (mMoveExplodeVelocity > 1.5f)
                    {
                        Do_SetAnimationTimeLimit(0, FdDataAnimations.MINISCUTTLESTANLEAP, 2);
                    }

                    if (mMoveExplodeVelocity > .5f && mMoveExplodeVelocity < 1.5f)
                    {
                        Do_SetAnimationTimeLimit(0, FdDataAnimations.MINISCUTTLESTANLEAP, 6);
                    }

                    if (mMoveExplodeVelocity > 0 && mMoveExplodeVelocity < .5f)
                    {
                        Do_SetAnimationTimeLimit(0, FdDataAnimations.MINISCUTTLESTANLEAP, 10);
                    }

                    if (mMoveExplodeVelocity <= 0)
                    {
                        // Example with MOVE_EXPLODE_LIMIT 2: the counter goes 0 to 1 to 2 across
                        // glide ends, and the third glide end moves to cooldown, so there are
                        // limit + 1 glides and rings.
                        if (mMoveExplodeCounter >= Get_TuningAsInt("MOVE_EXPLODE_LIMIT"))
                        {
                            Do_SetAnimationTimeLimit(0, FdDataAnimations.MINISCUTTLESTANLEAP, 10);
                            mMoveExplodeCounter = 0;
                            mStep = STEP_EXPLODE_COOLDOWN;
                        }
                        else
                        {
                            mMoveExplodeCounter++;
                            mStep = STEP_EXPLODE_SETUP;
                        }
                    }

                    break;
                case STEP_EXPLODE_COOLDOWN:
                    if ((mTimerMoveExplodeCooldown.Update())) { mMove = MOVE_CHOOSE; }
                    break;
            }
        }

        /// <summary>
        /// Idle step between moves: eases to dark grey at a medium rate until mTimerMoveChoose
        /// reports done, then faces the player and picks the next move.
        /// </summary>
        public void MoveChoose()
        {
            mColorChangeSpeed = .06f;
            mTargetColor[0] = .1f; mTargetColor[1] = .1f; mTargetColor[2] = .1f;

            if ((mTimerMoveChoose.Update()))
            {
                Do_FacePlayer(false);

                if (mIsFlip)
                {
                    // Uses the seeded random set up by Do_SetBossSeed, so the attack order is
                    // reproducible for a given seed.
                    mMove = mMoveGetter.GetMove(Get_SeededRandom());
                }
                else
                {
                    mMove = MOVE_DISAPPEAR;
                }
                mIsFlip = !mIsFlip;
                mStep = 0;
            }
        }

        /// <summary>
        /// Fade-in shared by the attack startups: flicker after a third of the timer, then solid
        /// with collision on after two thirds.
        /// </summary>
        public void AppearHelper(OeFrameTimer timer)
        {
            if (timer.GetPercentage() > .333f)
            {
                Do_SetDrawDisabledByModuloOverHalf(3);
            }

            // Runs after the flicker call, so past two thirds the last drawing call of the frame
            // turns drawing back on.
            if (timer.GetPercentage() > .666f)
            {
                Get_Body().mIgnoreAllCollision = false;
                Do_SetDrawDisabled(false);
            }
        }
    }
}
