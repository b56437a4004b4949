/*
 * The heart boss is a shielded core that two switches must open. Once open, it runs a cycle of
 * laser patterns over ten columns and summons ghost helpers at health breakpoints. Incoming
 * broadcasts track which switches are on and which lasers are off again. Outgoing broadcasts turn
 * lasers on and off, announce shield changes and start each turret move. Do_Action handles the
 * intro, death and credits first, then the heartbeat, ghost summons, HandleShield and the laser
 * state machine. The laser cycle starts when the shield first opens and then keeps running whether
 * or not the shield is up.
 */
using System;
using FutureDeathArena.Thing.Enemy;
using FutureDeathArena.Thing.Sys;
using AlreNo;
using AlreNo.Collections;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss {
    class FdThingBossHeart : FdThing {

        public const int SWITCH_AMOUNT = 2;
        public const int LASER_AMOUNT = 10;

        /// <summary>
        /// An entry turns true when broadcast 9 arrives with its index and false when broadcast 10
        /// does.
        /// </summary>
        public bool[] mSwitches;
        /// <summary>
        /// These are the laser columns this boss has turned on. TurnOnLaser skips any entry that is
        /// already true, so an entry must be cleared by broadcast 15 or TurnOffLasers before that
        /// laser can fire again.
        /// </summary>
        public bool[] mLasers;
        public OeMoveGetter mMoveGetterLaser;
        public OeMoveGetter mMoveGetterTurret;
        /// <summary>
        /// The arena rectangle used for the laser columns and ghost placement, rebuilt in
        /// Do_JustStarted from the room rectangle.
        /// </summary>
        public OeRectangle mBounds;

        /// <summary>
        /// The current laser pattern, one of the MOVE_ constants. It stays MOVE_NOTHING until the
        /// shield first opens.
        /// </summary>
        public int mMove;
        public int mStep;
        /// <summary>
        /// Counts consecutive frames in which every switch is on while the shield is up.
        /// </summary>
        public int mShieldDestroyCounter;
        public int mSummonCounter;
        /// <summary>
        /// Frames spent telegraphing the pending ghost, while mSummonCounter holds how many ghosts
        /// have appeared so far.
        /// </summary>
        public int mSummonCounterTemp;
        public int mCounterAll;
        /// <summary>
        /// The step, +1 or -1, that MOVE_SEQUENCE uses; it is chosen at startup.
        /// </summary>
        public int mSequenceDirection;
        public OeFrameTimer mTimerMoveChoose;
        public OeFrameTimer mTimerShield;
        public OeFrameTimer mTimerMoveAllStartup;
        public OeFrameTimer mTimerMoveAllAction;
        public OeFrameTimer mTimerHeartBeat;
        public bool mHasShield;
        public bool mIsFirstActivation;
        public bool mSpawnGhostAtTopOfScreen;

        public const int MOVE_NOTHING = -2;
        public const int MOVE_CHOOSE = -1;
        public const int MOVE_RANDOM = 0;
        public const int MOVE_SEQUENCE = 1;
        public const int MOVE_TARGETED = 2;
        public const int MOVE_CROSS = 3;
        public const int MOVE_SIDE = 4;

        public const int STEP_STARTUP = 0;
        public const int STEP_ACTION = 2;

        public FdThingBossHeart() : base() {
            mSwitches = new bool[SWITCH_AMOUNT];
            mLasers = new bool[LASER_AMOUNT];

            OeBody heartBody = Do_ExtraBodyAdd(368, 24);
            heartBody.mType = 70;
            heartBody.mIgnoreBakedCollision = true;
            heartBody.mIgnoreBullets = true;

            Do_InitKit();
            Get_Kit().mPermEnemyType = 3;
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mCallbackOnDeath = Callback;
            Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.0f;
            // GetMove's result goes straight into mMove and is matched against MOVE_RANDOM through
            // MOVE_SIDE, so this add order lines up with those constants, 0 to 4.
            mMoveGetterLaser = new OeMoveGetter("HeartLaser", 5);
            mMoveGetterLaser.AddMove("Random");
            mMoveGetterLaser.AddMove("Sequence");
            mMoveGetterLaser.AddMove("Targeted");
            mMoveGetterLaser.AddMove("Cross");
            mMoveGetterLaser.AddMove("Side");
            // The turret move is not stored here; PickMove sends it out in broadcast 14.
            mMoveGetterTurret = new OeMoveGetter("HeartTurret", 2);
            mMoveGetterTurret.mFirstWindowPosition.x = 500;
            mMoveGetterTurret.AddMove("Sweep");
            mMoveGetterTurret.AddMove("Targeted");
            mTimerMoveChoose = new OeFrameTimer();
            mTimerShield = new OeFrameTimer();
            mTimerMoveAllStartup = new OeFrameTimer();
            mTimerMoveAllAction = new OeFrameTimer();
            mTimerHeartBeat = new OeFrameTimer();
            mBounds = new OeRectangle();
        }

        /// <summary>
        /// The death callback set in the constructor; it plays the shatter effects and summons the
        /// core.
        /// </summary>
        public void Callback(object o) {
            Do_PlaySound("genShatter");
            Do_AddParticle("ENEMYWALKERRETALIATORSHIELDBREAK");
            Do_SummonCore();
        }

        public override void Do_JustReset() {
            base.Do_JustReset();
            Do_SetImage(0, int.MinValue);
            Get_Kit().SetupIntro();
            if (!Is_CreditsSequence()) {
                // Outside the credits, the boss is shifted half a tile right after the intro
                // setup.
                Get_Body().ForceMove((OeConfigFile.ENGINE_TILE_SIZE / 2), 0);
            }
        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();
            Do_SetBossSeed();
            mMove = MOVE_NOTHING;
            mStep = STEP_STARTUP;
            mShieldDestroyCounter = 0;
            mSummonCounter = 0;
            mSummonCounterTemp = 0;
            mCounterAll = 0;
            mSequenceDirection = 0;
            mHasShield = true;
            mIsFirstActivation = true;
            mSpawnGhostAtTopOfScreen = false;
            for (int i = 0; i < mSwitches.Length; i++) {
                mSwitches[i] = false;
            }
            for (int i = 0; i < mLasers.Length; i++) {
                mLasers[i] = false;
            }
            mBounds.Reset();
            OeRectangle roomRect = Get_RoomRectangle();
            var TSIZE = OeConfigFile.ENGINE_TILE_SIZE;
            // The bounds start two tiles in from the room's left and top edges and span 26 by 13
            // tiles.
            mBounds.x = roomRect.GetLeft() + (1 * 2 * TSIZE);
            mBounds.y = roomRect.GetTop() + (2 * TSIZE);
            mBounds.width = (1 * 26 * TSIZE);
            mBounds.height = (1 * 13 * TSIZE);
            if (!Is_CreditsSequence()) {
                Do_FadeOutMusic(45);
            }
            mMoveGetterLaser.Reset();
            mMoveGetterTurret.Reset();
            Do_ResetFrameTimer(mTimerMoveChoose, Get_TuningAsInt("FRAMES_TIME_CHOOSE"));
            Do_ResetFrameTimer(mTimerShield, Get_TuningAsInt("FRAMES_SHIELD_TIME"));
            Do_ResetFrameTimer(mTimerMoveAllStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveAllAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerHeartBeat, 60);
            Do_SetAsEnemy();
            Do_SetAsNotTrackable();
            Get_Kit().mIsBossBarBlue = true;
        }

        /// <summary>
        /// packet1 is used directly as the array index, so it must be 0 to 9 for type 15 and 0 to 1
        /// for types 9 and 10.
        /// </summary>
        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3) {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
            if (type == 15) {
                mLasers[packet1] = false;
            }
            if (type == 9) {
                mSwitches[packet1] = true;
            }
            if (type == 10) {
                mSwitches[packet1] = false;
            }
        }

        public override void Do_DrawHud(OeSpriteBatch spriteBatch) {
            base.Do_DrawHud(spriteBatch);
            Get_Kit().DrawBossBar(spriteBatch, "");
        }

        /// <summary>
        /// Called on each frame while a ghost breakpoint is pending. The spawn side is read from
        /// the player on every frame until the first ghost appears, then kept for the later ghosts.
        /// A player on the bottom side puts ghosts 32 units below the top of mBounds, otherwise 32
        /// units above its bottom, at the heart's X. The temp counter runs from 0 to 61 over 62
        /// calls, with a death particle on each multiple of 5 (13 in all), and the 62nd call
        /// summons the ghost and resets the counter.
        /// </summary>
        public void SummonHelper(int type) {
            if (mSummonCounter == 0) {
                mSpawnGhostAtTopOfScreen = Get_Player().Is_OnBottomSideOfScreen();
            }
            float ghostX = Get_X();
            float ghostY = -1;
            if (mSpawnGhostAtTopOfScreen) {
                ghostY = mBounds.GetTop() + 32;
            }
            else {
                ghostY = mBounds.GetBottom() - 32;
            }
            if (mSummonCounterTemp % 5 == 0) {
                Do_AddParticle("ENEMY_DEATH", ghostX, ghostY);
            }
            if (mSummonCounterTemp > 60) {
                mSummonCounterTemp = 0;
                mSummonCounter++;
                SummonGhost(ghostX, ghostY, type);
            }
            else {
                mSummonCounterTemp++;
            }
        }

        public void SummonGhost(float x, float y, int type) {
            OeThing ghost = Do_BuildSummon(x, y, true, null, "BOSS_HEART_GHOST");
            ((FdThingBossHeartGhost)ghost).Setup(type, mBounds, mSpawnGhostAtTopOfScreen);
            Do_AddSummon(ghost);
        }

        public void HeartBeater() {
            // The timer is updated on every frame, but this beat plays only when it fires while
            // the shield is up; the beat for the open shield comes from HandleShield.
            if (mTimerHeartBeat.Update()) {
                if (mHasShield) {
                    Do_PlaySound("bossHeartBeatShielded");
                }
            }
        }

        public override void Do_Action() {
            base.Do_Action();
            if (Get_Kit().IntroLoop()) { return; }
            if (Get_Kit().DeathLoop()) {
                // On every frame of the death sequence, ghosts, lasers, turret bullets, enemy
                // bullets and turrets are cleared.
                Do_DestroySummonsByName("BOSS_HEART_GHOST");
                Do_DestroySummonsByName("BOSS_HEART_LASER");
                Do_DestroySummonsByName("BOSS_HEART_TURRET_BULLET");
                Do_DestroySummonsByName(STR_DEFAULT_ENEMY_BULLET);
                Do_DestroyThingsByName("BOSS_HEART_TURRET");
                return;
            }
            if (Is_CreditsSequence()) {
                // During the credits the boss is left vulnerable and skips all other behaviour.
                Get_Kit().mIsInvincible = false;
                return;
            }

            // hack to insta kill boss, for debug runs only
            if (OeGlobals.IS_DEBUG && OeTuningManager.DIFFICULTY < 2) {
                Get_Kit().mIsInvincible = false;
                Get_Kit().TakeDamage(999999, -125, false);
                return;
            }

            // General stuff.
            HeartBeater();

            // Summon things.
            if (mSummonCounter == 0 && Get_Kit().GetHealthPercentage() <= Get_TuningAsFloat("FIRST_GHOST_BREAKPOINT")) {
                SummonHelper(Get_TuningAsInt("FIRST_GHOST"));
            }
            if (mSummonCounter == 1 && Get_Kit().GetHealthPercentage() <= Get_TuningAsFloat("SECOND_GHOST_BREAKPOINT")) {
                SummonHelper(Get_TuningAsInt("SECOND_GHOST"));
            }
            if (mSummonCounter == 2 && Get_Kit().GetHealthPercentage() <= Get_TuningAsFloat("THIRD_GHOST_BREAKPOINT")) {
                SummonHelper(Get_TuningAsInt("THIRD_GHOST"));
            }

            HandleShield();

            mMoveGetterLaser.Update();
            mMoveGetterTurret.Update();

            // Laser switching logic.
            if (mMove == MOVE_CHOOSE) {
                MoveChoose();
            }
            else if (mMove != MOVE_NOTHING) {
                switch (mStep) {
                    case STEP_STARTUP:
                        if (mTimerMoveAllStartup.Update()) {
                            if (mMove == MOVE_SEQUENCE) {
                                mSequenceDirection = Get_RandomBinaryDirection();
                                // A backward sequence starts at the last laser, index 9, and walks
                                // down from there.
                                if (mSequenceDirection == -1) {
                                    mCounterAll = LASER_AMOUNT - 1;
                                }
                            }
                            if (mMove == MOVE_SIDE) {
                                mCounterAll = Get_SeededRandom().NextInt(2);
                            }
                            mStep = STEP_ACTION;
                        }
                        break;
                    case STEP_ACTION:
                        switch (mMove) {
                            case MOVE_RANDOM:
                                MoveRandom();
                                break;
                            case MOVE_SEQUENCE:
                                MoveSequence();
                                break;
                            case MOVE_TARGETED:
                                MoveTargeted();
                                break;
                            case MOVE_CROSS:
                                MoveCross();
                                break;
                            case MOVE_SIDE:
                                MoveSide();
                                break;
                        }
                        // When the action time ends, broadcast 14 goes out with -1 and -1 and the
                        // boss goes back to choosing. Lasers already on stay flagged until
                        // broadcast 15 clears them.
                        if (mTimerMoveAllAction.Update()) {
                            Do_SendBroadcast(14, -1, -1);
                            mMove = MOVE_CHOOSE;
                        }
                        break;
                }
            }
            Do_UpdateKit();
        }

        /// <summary>
        /// Afterwards, invincibility and the blue boss bar always match mHasShield. The opening (1)
        /// and closing (3) animations give way to the opened (2) and idle (0) images once they
        /// finish.
        /// </summary>
        public void HandleShield() {
            if (mHasShield) {
                Do_SetAsNotTrackable();
                bool all = true;
                for (int i = 0; i < mSwitches.Length; i++) {
                    if (!mSwitches[i]) {
                        all = false;
                    }
                }
                // Two consecutive frames with every switch on open the shield, and one frame with
                // any switch off resets the count. The count is left at 2 after opening, so once
                // the shield closes, a switch must report off before the shield can open again.
                // Robot debug mode skips the switches.
                if (all || FdThingPlayer.DEBUG_IS_ROBOT) {
                    mShieldDestroyCounter++;
                    if (mShieldDestroyCounter == 2) {
                        Do_SendBroadcast(11, 0);
                        mHasShield = false;
                        Do_SetImage(0, 1);
                        // Only the first opening starts the laser cycle and the boss music and
                        // uses the larger camera shake.
                        if (mIsFirstActivation) {
                            mMove = MOVE_CHOOSE;
                            Do_AddCameraShake(20, 2, 2, 2, 2);
                            Do_PlayMusic("miscThemeBossHeart", true, false, false, 0, true, 5);
                            Do_PlaySound("bossDefensePunchTelegraph");
                            Do_PlaySound("bossHeartShieldOpening");
                            mIsFirstActivation = false;
                        }
                        else {
                            Do_PlaySound("bossDefensePunchTelegraph");
                            Do_PlaySound("bossHeartShieldOpening");
                            Do_AddCameraShake(10, 1, 1, 1, 1);
                        }
                    }
                }
                else {
                    mShieldDestroyCounter = 0;
                }
            }
            else {
                Do_SetAsTrackable();
                // mTimerShield advances only while the shield is open, so its frame count measures
                // open time. It gives a shake and heartbeat every 45 frames, and broadcast 12 on
                // each frame past 85% of FRAMES_SHIELD_TIME.
                if (mTimerShield.mCurrentFrame % 45 == 0) {
                    Do_AddCameraShake(8, 1, 1, 1, 1);
                    Do_PlaySound("bossHeartBeatNormal");
                }
                if (mTimerShield.GetPercentage() > 0.85f) {
                    Do_SendBroadcast(12, 0);
                }
                // In robot debug mode the timer is never updated, so the shield stays open.
                if ((!FdThingPlayer.DEBUG_IS_ROBOT) && mTimerShield.Update()) {
                    Do_SendBroadcast(13, 0);
                    Do_PlaySound("bossHeartSwitchRevertToShielding");
                    Do_SetImage(0, 3);
                    mHasShield = true;
                }
            }
            if (mHasShield) {
                Get_Kit().mIsBossBarBlue = true;
                Get_Kit().mIsInvincible = true;
                if (Is_AnimationComplete(0, 3)) {
                    Do_SetImage(0, 0); // idle
                }
            }
            else {
                if (Is_AnimationComplete(0, 1)) {
                    Do_SetImage(0, 2); // opened
                }
                Get_Kit().mIsBossBarBlue = false;
                Get_Kit().mIsInvincible = false;
            }
        }

        /// <summary>
        /// Sends broadcast 6 for each of the ten lasers and clears every flag.
        /// </summary>
        public void TurnOffLasers() {
            for (int i = 0; i < LASER_AMOUNT; i++) {
                Do_SendBroadcast(6, i);
                mLasers[i] = false;
            }
        }

        /// <summary>
        /// A laser that is already on is ignored, so patterns can request the same index again
        /// without resending broadcast 7.
        /// </summary>
        public void TurnOnLaser(int i) {
            if (!mLasers[i]) {
                Do_SendBroadcast(7, i);
                mLasers[i] = true;
            }
        }

        /// <summary>
        /// Returns true when at least one laser is off; MoveRandom depends on this to keep its
        /// retry loop finite.
        /// </summary>
        public bool IsLaserAvailable() {
            bool returner = false;
            for (int i = 0; i < mLasers.Length; i++) {
                if (!mLasers[i]) {
                    returner = true;
                }
            }
            return returner;
        }

        /// <summary>
        /// Maps the player's X to a laser column, measured from mBounds' left edge. Columns 0 to 3
        /// and 6 to 9 are 32 units wide, and columns 4 and 5 are 80 wide, covering 416 units in
        /// all. A player at left+150 passes 128 but falls before 208, which gives 4, and one at
        /// left+300 gives 6. Anything left of mBounds maps to 0, and anything at or past left+416
        /// returns -1.
        /// </summary>
        public int GetPlayerLaserLocation() {
            int tempx = mBounds.GetLeft();
            float playerX = Get_PlayerX();
            for (int i = 0; i < 4; i++) {
                tempx += 32;
                if (playerX < tempx) {
                    return i;
                }
            }
            tempx += 32;
            tempx += 32;
            tempx += 16;
            if (playerX < tempx) {
                return 4;
            }
            tempx += 16;
            tempx += 32;
            tempx += 32;
            if (playerX < tempx) {
                return 5;
            }
            for (int i = 0; i < 4; i++) {
                tempx += 32;
                if (playerX < tempx) {
                    return 6 + i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns true only when it turns a laser on. It returns false when the player is outside
        /// the columns or that laser is already on.
        /// </summary>
        public bool ShootLaserAbovePlayer() {
            bool returner = false;
            int id = GetPlayerLaserLocation();
            if (id != -1) {
                if (!mLasers[id]) {
                    TurnOnLaser(id);
                    returner = true;
                }
            }
            return returner;
        }

        /// <summary>
        /// Forces every bouncer on the map that is not yet complete into its fuse step. The cast
        /// relies on the name BOSS_DEFENSE_BOUNCER building an FdThingBossDefenseBouncer.
        /// </summary>
        private void DealWithBouncers() {
            OeList<OeThing> things = Get_Map().GetThings();
            for (int i = 0; i < things.Count; i++) {
                OeThing t = things[i];
                if (!t.Is_Complete()) {
                    if (t.Get_Name().Equals("BOSS_DEFENSE_BOUNCER")) {
                        ((FdThingBossDefenseBouncer)t).mStep = FdThingBossDefenseBouncer.STEP_GO_AWAY_BRO;
                    }
                }
            }
        }
        
        public void MoveChoose() {
            // Waits FRAMES_TIME_CHOOSE frames between patterns before picking the next one.
            if (mTimerMoveChoose.Update()) {
                PickMove();
                mStep = STEP_STARTUP;
            }
        }

        public void PickMove() {
            // The first pick, made when the laser getter has no moves counted yet, adds a
            // constraint on MOVE_SIDE first. The turret move is passed on only as the third
            // broadcast argument. The counter and step are reset so every pattern begins in
            // startup with mCounterAll at 0.
            if (mMoveGetterLaser.mTotalMovesCounter == 0) {
                mMoveGetterLaser.AddConstraint(MOVE_SIDE);
            }
            mMove = mMoveGetterLaser.GetMove(Get_SeededRandom());
            int move = mMoveGetterTurret.GetMove(Get_SeededRandom());
            Do_SendBroadcast(14, -1, move);
            mCounterAll = 0;
            mStep = STEP_STARTUP;
        }

        /// <summary>
        /// Every MOVE_SIDE_SPEED frames, this lights both halves except one random gap in each:
        /// pass 0 covers lasers 5 to 9 and pass 1 covers lasers 0 to 4. With gap 2 on pass 0,
        /// lasers 5, 6, 8 and 9 are requested. A laser still flagged on from before stays on, so a
        /// gap can already be filled.
        /// </summary>
        public void MoveSide() {
            if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_SIDE_SPEED") == 0) {
                for (int i = 0, t = 2; i < t; i++) {
                    int gap = Get_SeededRandom().NextInt(5);
                    int startingLaser = 0;
                    if (i % 2 == 0) {
                        startingLaser = 5;
                    }
                    for (int j = 0; j < 5; j++) {
                        if (j != gap) {
                            TurnOnLaser(j + startingLaser);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Alternates the even columns (0, 2, 4, 6, 8) and the odd columns on each tick. It starts
        /// with the even set because PickMove resets the counter to 0.
        /// </summary>
        public void MoveCross() {
            if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_CROSS_SPEED") == 0) {
                if (mCounterAll % 2 == 0) {
                    TurnOnLaser(0);
                    TurnOnLaser(2);
                    TurnOnLaser(4);
                    TurnOnLaser(6);
                    TurnOnLaser(8);
                }
                else {
                    TurnOnLaser(1);
                    TurnOnLaser(3);
                    TurnOnLaser(5);
                    TurnOnLaser(7);
                    TurnOnLaser(9);
                }
                mCounterAll++;
            }
        }

        /// <summary>
        /// Every MOVE_TARGETED_SPEED frames, lights the column under the player. Nothing fires
        /// while the player is past the last column.
        /// </summary>
        public void MoveTargeted() {
            if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_TARGETED_SPEED") == 0) {
                int id = GetPlayerLaserLocation();
                if (id != -1) {
                    TurnOnLaser(id);
                }
            }
        }

        /// <summary>
        /// Lights one laser per tick and steps by mSequenceDirection, wrapping at both ends. A
        /// forward run goes 0 to 9 and then 0 again, and a backward run goes 9 to 0 and then 9.
        /// </summary>
        public void MoveSequence() {
            if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_TARGETED_SEQUENCE") == 0) {
                TurnOnLaser(mCounterAll);
                mCounterAll += mSequenceDirection;
                if (mCounterAll < 0) {
                    mCounterAll = mLasers.Length - 1;
                }
                if (mCounterAll >= mLasers.Length) {
                    mCounterAll = 0;
                }
            }
        }

        /// <summary>
        /// Lights one laser per tick, drawing random indexes until it finds one that is off. The
        /// IsLaserAvailable check stops the do-while from looping forever when all ten are on.
        /// </summary>
        public void MoveRandom() {
            if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_TARGETED_RANDOM") == 0) {
                for (int i = 0, t = 1; i < t; i++) {
                    if (IsLaserAvailable()) {
                        int id = -1;
                        do {
                            id = Get_SeededRandom().NextInt(LASER_AMOUNT);
                        } while (mLasers[id]);
                        TurnOnLaser(id);
                    }
                }
            }
        }
    }
}
