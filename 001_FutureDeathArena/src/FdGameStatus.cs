/*
 * Holds a run's score, lives, credits, multiplier, power-ups, timer and ranks, plus static
 * game-mode, player-type and modifier flags that every instance shares. Two lazily created
 * instances exist through Current and Backup. CopyToBackup serializes Current with Write and feeds
 * the text to Backup's Read, so both methods must keep the same field order. Each frame, Update
 * eases the displayed score toward SCORE, awards extra lives at score thresholds and ages the
 * on-screen score log, whose entries are recycled through a pool. Static helpers map the player
 * type to thing and sheet names and format mission scores and times through shared buffers.
 */
using System;
using System.Text;
using AlreNo.Collections;
using AlreNo.Utils;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Thing;

namespace FutureDeathArena
{
    class FdGameStatus
    {
        /// <summary>
        /// Shared nine-digit buffer reused by GetMissionScoreString; every call overwrites it, and
        /// the returned string is taken from it at call time.
        /// </summary>
        static StringBuilder _mTempMissionScore = new StringBuilder("000000000");
        /// <summary>
        /// Shared buffer for GetMissionTimeString, overwritten by OeUtils.UpdateFramesToTimeDisplay
        /// on each call.
        /// </summary>
        static StringBuilder _mTempMissionTime = new StringBuilder("00:00:00:00");

        /// <summary>
        /// Static, so one mode and one player type apply to every instance; Write and Read also
        /// save and restore these two values.
        /// </summary>
        public static int CURRENT_GAME_MODE = 0;
        public static int CURRENT_PLAYER_TYPE = 0;

        public const int GAME_MODE_ARCADE = 0;
        public const int GAME_MODE_SINGLE_PLANET = 1;
        public const int GAME_MODE_MINIBOSS_RUSH = 2;
        public const int GAME_MODE_BOSS_RUSH = 3;
        public const int GAME_MODE_BOSS_RUSH_PLUS = 4;
        public const int PLAYER_TYPE_NORMAL = 0;
        public const int PLAYER_TYPE_NO_ARMOR = 1;
        public const int PLAYER_TYPE_THE_NINJA = 2;
        public const int PLAYER_TYPE_MINI_CHAMP = 3;
        public const int PLAYER_TYPE_CPT_BONE = 4;
        public const int PLAYER_TYPE_PARASITE = 5;
        /// <summary>
        /// Used as the base-point factor in AddScore and as the hundreds place in
        /// UpdateScoreString, so changing it changes both.
        /// </summary>
        public const int CONST_SCORE_MUL = 100;

        public static string GetPlayerThingName()
        {
            return GetPlayerThingName(FdGameStatus.CURRENT_PLAYER_TYPE);
        }

        /// <summary>
        /// PLAYER_TYPE_NORMAL and any unrecognized value both fall through to the default "PLAYER".
        /// </summary>
        public static string GetPlayerThingName(int value)
        {
            switch (value)
            {
                case PLAYER_TYPE_THE_NINJA:
                    return "PLAYER_NINJA";
                case PLAYER_TYPE_NO_ARMOR:
                    return "PLAYER_SHIBA";
                case PLAYER_TYPE_MINI_CHAMP:
                    return "PLAYER_CHAMP";
                case PLAYER_TYPE_CPT_BONE:
                    return "PLAYER_SKELETON";
                case PLAYER_TYPE_PARASITE:
                    return "PLAYER_PARASITE";
                default:
                    return "PLAYER";
            }
        }

        public static string GetMissionTimeString(int value)
        {
            OeUtils.UpdateFramesToTimeDisplay(_mTempMissionTime, value);
            return _mTempMissionTime.ToString();
        }

        /// <summary>
        /// Formats through the Current instance's digit routine into the shared buffer, so it
        /// touches the Current singleton even when the caller works with Backup.
        /// </summary>
        public static string GetMissionScoreString(int score)
        {
            FdGameStatus.Current().UpdateScoreString(score, _mTempMissionScore);
            return _mTempMissionScore.ToString();
        }

        public static bool IsSinglePlanetMode()
        {
            return FdGameStatus.CURRENT_GAME_MODE == GAME_MODE_SINGLE_PLANET;
        }

        public static bool IsAnyBossRushMode()
        {
            if (FdGameStatus.CURRENT_GAME_MODE == GAME_MODE_MINIBOSS_RUSH ||
                 FdGameStatus.CURRENT_GAME_MODE == GAME_MODE_BOSS_RUSH ||
                 FdGameStatus.CURRENT_GAME_MODE == GAME_MODE_BOSS_RUSH_PLUS)
            { 
                return true; 
            }
            return false;
        }

        public static bool IsMinibossRushMode()
        {
            return FdGameStatus.CURRENT_GAME_MODE == GAME_MODE_MINIBOSS_RUSH;
        }

        public static bool IsBossRushMode()
        {
            return FdGameStatus.CURRENT_GAME_MODE == GAME_MODE_BOSS_RUSH;
        }

        public static bool IsBossRushPlusMode()
        {
            return FdGameStatus.CURRENT_GAME_MODE == GAME_MODE_BOSS_RUSH_PLUS;
        }

        public static OeSheet GetPlayerContinueSheet()
        {
            return GetPlayerContinueSheet(FdGameStatus.CURRENT_PLAYER_TYPE);
        }

        /// <summary>
        /// Resolves the continue sheet by name through OeSheetManager; normal and unrecognized
        /// types use "continueNormal".
        /// </summary>
        public static OeSheet GetPlayerContinueSheet(int player)
        {
            string name = null;
            switch (player)
            {
                case PLAYER_TYPE_THE_NINJA:
                    name = "continueNinja";
                    break;
                case PLAYER_TYPE_CPT_BONE:
                    name = "continueBone";
                    break;
                case PLAYER_TYPE_MINI_CHAMP:
                    name = "continueChamp";
                    break;
                case PLAYER_TYPE_PARASITE:
                    name = "continueParasite";
                    break;
                case PLAYER_TYPE_NO_ARMOR:
                    name = "continueShiba";
                    break;
                default:
                    name = "continueNormal";
                    break;
            }
            return OeSheetManager.Instance().GetSheet(name);
        }

        public static OeSheet GetPlayerPanelSheet()
        {
            return GetPlayerPanelSheet(FdGameStatus.CURRENT_PLAYER_TYPE);
        }

        /// <summary>
        /// Same mapping pattern as the continue sheet, for the HUD lives slot; normal and
        /// unrecognized types use "hudCategorySlotLives".
        /// </summary>
        public static OeSheet GetPlayerPanelSheet(int player)
        {
            string name = null;
            switch (player)
            {
                case PLAYER_TYPE_THE_NINJA:
                    name = "hudCategorySlotLivesNinja";
                    break;
                case PLAYER_TYPE_CPT_BONE:
                    name = "hudCategorySlotLivesBone";
                    break;
                case PLAYER_TYPE_MINI_CHAMP:
                    name = "hudCategorySlotLivesChamp";
                    break;
                case PLAYER_TYPE_PARASITE:
                    name = "hudCategorySlotLivesParasite";
                    break;
                case PLAYER_TYPE_NO_ARMOR:
                    name = "hudCategorySlotLivesShiba";
                    break;
                default:
                    name = "hudCategorySlotLives";
                    break;
            }
            return OeSheetManager.Instance().GetSheet(name);
        }

        /// <summary>
        /// Static modifier flags shared by both instances and included in Write and Read, so a
        /// change made through Current is also seen through Backup.
        /// </summary>
        public static bool IS_MOD_NO_HEALING_ON = false;
        public static bool IS_MOD_NO_POWER_UP_ON = false;
        public static bool IS_MOD_DOOM_TIMER_ON = false;
        public static bool IS_MOD_SKIP_INTRO = false;
        public static bool IS_MOD_SKIP_INFO_SCREENS = false;
        public static bool IS_MOD_RESTART_ON_DAMAGE = false;
        public static bool IS_MOD_RESTART_ON_DEATH = false;
        public static bool IS_MOD_RESTART_ON_CONTINUE = false;
        public static bool IS_MOD_ONE_HIT_DEATH = false;
        
        /// <summary>
        /// Entry types for AddScoreLogEntry; they choose the colors and whether the text flashes.
        /// </summary>
        public const int TYPE_NO_DMG = 0;
        public const int TYPE_TIME_BONUS = 1;
        public const int TYPE_CHECKPOINT = 2;

        /// <summary>
        /// One line of the on-screen score log: a timed text with optional blinking and a fade-out,
        /// drawn through its own color-replace shader.
        /// </summary>
        private class ScoreLogEntry
        {
            public int mCurrentTime;
            public int mMaxTime;
            public int mBlinkSpeed;
            public int mHowManyTimesToBlink;
            public bool mIsDone;
            public bool mIsFlashing;
            public OeColor mColorBlack;
            public OeColor mColor;
            public OeColor mColorAlt;
            public string mText;
            public OeShaderProgram mShaderMulti;

            /// <summary>
            /// The shader is created once per entry and kept across Reset, so a pooled entry reuses
            /// it.
            /// </summary>
            public ScoreLogEntry()
            {
                mShaderMulti = OeShaderManager.Instance().CreateShader("MULTI_COLOR_REPLACE");
                Reset();
            }

            /// <summary>
            /// Advances the timer until mMaxTime, then sets mIsDone, which makes Draw skip the
            /// entry.
            /// </summary>
            public void Update()
            {
                if (mCurrentTime >= mMaxTime)
                {
                    mIsDone = true;
                    return;
                }
                mCurrentTime++;
            }

            /// <summary>
            /// place is the entry's index in the log, so rows stack 10 pixels apart from y = 16 at
            /// a fixed x 128 pixels left of the internal width.
            /// </summary>
            public void Draw(OeSpriteBatch spriteBatch, int place)
            {
                if (mIsDone)
                {
                    return;
                }

                int xOffset = 128;
                int x = OeConfigFile.ENGINE_INTERNAL_WIDTH - xOffset;
                int y = 16 + place * 10;
                string font = "6x6Outline";
                OeColor activeColor = mColor;
                if (mIsFlashing)
                {
                    // Blinks only during the first mHowManyTimesToBlink periods of mBlinkSpeed
                    // frames and shows mColorAlt in the second half of each period. With 16 and 4,
                    // frames 8–15, 24–31, 40–47 and 56–63 use the alternate color. mBlinkSpeed
                    // must be nonzero here.
                    if ((mCurrentTime / mBlinkSpeed) <= mHowManyTimesToBlink-1)
                    {
                        if (mCurrentTime % mBlinkSpeed >= mBlinkSpeed / 2)
                        {
                            activeColor = mColorAlt;
                        }
                    }
                }

                float percentAlpha = 1f;
                int timeLeft = mMaxTime - mCurrentTime;
                int timeMax = 30;
                // Fades over the last 30 frames: with mMaxTime 180, alpha stays 1 until frame 150
                // and then equals timeLeft/30, for example 0.5 at frame 165.
                if (timeLeft <= timeMax)
                {
                    percentAlpha = (float)timeLeft / (float)timeMax;
                }

                float blackColor = 0.25f;
                // The shader replaces two source colors: white becomes the active color and black
                // becomes that color at 25% brightness, both at the fade alpha.
                OeThing.Do_SetupShaderMultiColorLength(mShaderMulti, 2);
                OeThing.Do_SetupShaderMultiColor(mShaderMulti, 0, 1f, 1f, 1f, activeColor.RedF(), activeColor.GreenF(), activeColor.BlueF(), percentAlpha);
                OeThing.Do_SetupShaderMultiColor(mShaderMulti, 1, 0f, 0f, 0f, activeColor.RedF() * blackColor, activeColor.GreenF() * blackColor, activeColor.BlueF() * blackColor, percentAlpha);
                mColorBlack.a = (byte)(percentAlpha * 255);

                // Drawn 2 pixels right and down, with the shader attached to the draw item that
                // DrawString returns.
                spriteBatch.DrawString(font, mText, activeColor, 1f, x + 2, y + 2).mShaderProgram = mShaderMulti;
            }

            /// <summary>
            /// Clears timing, flags, colors and text for pool reuse; the blink settings and the
            /// shader keep their values.
            /// </summary>
            public void Reset()
            {
                mCurrentTime = 0;
                mMaxTime = 0;
                mIsDone = false;
                mIsFlashing = false;
                mColor = OeColor.WHITE;
                mColorAlt = OeColor.WHITE;
                mColorBlack = OeColor.BLACK;
                mText = null;
            }
        }

        /// <summary>
        /// Per-run state. Write and Read carry every field here except DEFAULT_CREDITS, in this
        /// order, so a reader keeps its own DEFAULT_CREDITS.
        /// </summary>
        public int DAMAGE_TAKEN = 0;
        public int PAR_TIMES_MISSED = 0;
        public int LAST_SCORE = 0;
        public int LAST_TIME = 0;
        public bool HAS_POWER_UP_GUN = false;
        public bool HAS_POWER_UP_BOOST = false;
        public bool HAS_POWER_UP_SHIELD = false;
        public int SCORE = 0;
        public int EXTEND = 0;
        public int DEFAULT_LIVES = 0;
        public int CURRENT_LIVES = 0;
        public int DEFAULT_CREDITS = 0;
        public int CURRENT_CREDITS = 0;
        public int CREDITS_USED = 0;
        public int MULTIPLIER = 0;
        public int TIME = 0;
        public int DEATHS = 0;

        /// <summary>
        /// Display-only state that is not serialized: the pending extra-life notice, the frames
        /// left for the multiplier change color and its direction, and the eased score shown on
        /// screen.
        /// </summary>
        bool _mTempShowExtend = false;
        int _mTempMultiplierShowChangeCounter = 0;
        int _mTempMultiplierDirection = 0;
        float _mTempScoreBeingDisplayed = 0f;

        StringBuilder _mTempDisplayScore;
        StringBuilder _mTempDisplayTimer;
        OeList<ScoreLogEntry> _mTempScoreLog;
        /// <summary>
        /// Recycled entries. The pool starts with 10 and grows when entries allocated beyond it
        /// expire and are returned.
        /// </summary>
        OeList<ScoreLogEntry> _mTempScorePool;
        /// <summary>
        /// Per-level ranks; their truncated average is the current rank.
        /// </summary>
        OeListInt _mRanks;

        static FdGameStatus _mBackup;
        static FdGameStatus _mCurrent;
        /// <summary>
        /// Created on first use; later calls return the same instance.
        /// </summary>
        public static FdGameStatus Backup()
        {
            if (_mBackup == null)
            {
                _mBackup = new FdGameStatus();
            }
            return _mBackup;
        }
        public static FdGameStatus Current()
        {
            if (_mCurrent == null)
            {
                _mCurrent = new FdGameStatus();
            }
            return _mCurrent;
        }
        /// <summary>
        /// Round-trips Current through text, so Backup gets copies of the values instead of a
        /// shared reference, and Backup's rank list is cleared and refilled. Read also assigns the
        /// static mode, player and modifier fields, so this writes them back with their own values.
        /// </summary>
        public static void CopyToBackup()
        {
            OeTextWriter temp = new OeTextWriter();
            FdGameStatus.Current().Write(temp);
            OeTextReader reader = new OeTextReader(temp.GetWriterString());
            FdGameStatus.Backup().Read(reader);
        }
        /// <summary>
        /// The lists and buffers are created before Reset because Reset clears the ranks, empties
        /// the score log and rewrites the display strings. The defaults are set first so that Reset
        /// copies 3 lives and 3 credits into the current counts.
        /// </summary>
        public FdGameStatus()
        {
            _mRanks = new OeListInt();
            _mTempScoreLog = new OeList<ScoreLogEntry>();
            _mTempScorePool = new OeList<ScoreLogEntry>();
            for (int i = 0; i < 10; i++)
            {
                _mTempScorePool.Add(new ScoreLogEntry());
            }

            _mTempDisplayScore = new StringBuilder("000000000");
            _mTempDisplayTimer = new StringBuilder("00:00:00:00");

            DEFAULT_CREDITS = 3;
            DEFAULT_LIVES = 3;
            Reset();
        }

        public static bool IsArcadeMode()
        {
            if (FdGameStatus.CURRENT_GAME_MODE == GAME_MODE_ARCADE)
            {
                return true;
            }
            return false;
        }

        #region Ranks
        public OeListInt GetRanks()
        {
            return _mRanks;
        }

        /// <summary>
        /// Integer average, truncated: ranks 3, 4 and 4 give 11 / 3 = 3. An empty list returns 0
        /// instead of dividing by zero.
        /// </summary>
        public int GetCurrentRank()
        {
            if (_mRanks.Count == 0)
            {
                return 0;
            }

            int sum = 0;
            for (int i = 0; i < _mRanks.Count; i++)
            {
                sum += _mRanks[i];
            }
            return sum / _mRanks.Count;
        }

        public int AmountOfRanks()
        {
            return _mRanks.Count;
        }

        public void AddRank(int rank)
        {
            _mRanks.Add(rank);
        }
        #endregion

        // Log the current status
        public void LogStatus(string fileName)
        {
            // Logs only when the beta flag is set; TIME is logged divided by 60 and truncated.
            if (FdGlobals.DEBUG_IS_BETA)
            {
                OeConsole.LogMessage("Level Cleared: " + fileName);
                OeConsole.LogMessage("Game Type: " + FdGameStatus.CURRENT_GAME_MODE + ", Has Power Up Gun: " + HAS_POWER_UP_GUN + ", Has Power Up Boost: " + HAS_POWER_UP_BOOST + ", Has Power Up Shield: " + HAS_POWER_UP_SHIELD + ", Score: " + SCORE + ", Extend: " + EXTEND);
                OeConsole.LogMessage("Current Lives: " + CURRENT_LIVES + ", Current Credits: " + CURRENT_CREDITS + ", Credits Used: " + CREDITS_USED + ", Multiplier: " + MULTIPLIER + ", Timer: " + (int)(this.TIME / 60f) + ", Deaths: " + DEATHS);
            }
        }

        /// <summary>
        /// The loop index gives each entry its row, so index 0 is the top line.
        /// </summary>
        public void DrawScoreLog(OeSpriteBatch spriteBatch)
        {
            for (int i = 0; i < _mTempScoreLog.Count; i++)
            {
                _mTempScoreLog[i].Draw(spriteBatch, i);
            }
        }

        public void IncrementDeaths()
        {
            DEATHS++;
        }

        /// <summary>
        /// After a change, the color is green for up or red for down for the 75 frames set in
        /// MultiplierHelper. Otherwise the maximum of 9 shows yellow and any other value shows
        /// white.
        /// </summary>
        public OeColor GetMultiplierColor()
        {
            OeColor color = OeColor.WHITE;
            if (_mTempMultiplierShowChangeCounter > 0)
            {
                if (_mTempMultiplierDirection > 0)
                {
                    color = OeColor.GREEN;
                }
                else
                {
                    color = OeColor.RED;
                }
            }
            else if (this.MULTIPLIER == 9)
            {
                color = OeColor.YELLOW;
            }
            return color;
        }

        /// <summary>
        /// Returns the run to its starting state: lives and credits go back to the defaults, not to
        /// zero, and MULTIPLIER goes to 1. The static mode and modifier fields are left unchanged.
        /// </summary>
        public void Reset()
        {
            _mRanks.Clear();
            DAMAGE_TAKEN = 0;
            PAR_TIMES_MISSED = 0;
            LAST_SCORE = 0;
            LAST_TIME = 0;
            HAS_POWER_UP_GUN = false;
            HAS_POWER_UP_BOOST = false;
            HAS_POWER_UP_SHIELD = false;
            SCORE = 0;
            EXTEND = 0;
            this.ResetLivesToDefault();
            this.ResetCreditsToDefault();
            CREDITS_USED = 0;
            MULTIPLIER = 1;
            TIME = 0;
            DEATHS = 0;

            // Reset temp vars
            _mTempShowExtend = false;
            _mTempMultiplierShowChangeCounter = 0;
            _mTempMultiplierDirection = 0;
            _mTempScoreBeingDisplayed = 0;

            // Clearing the log returns every shown entry to the pool, and the display strings are
            // rebuilt from the zeroed score and timer.
            UpdateScoreLog(true);
            UpdateScoreString();
            UpdateTimerString();
        }

        /// <summary>
        /// Changing a default also refills the current count; SetDefaultLives(5) mid-run, for
        /// example, sets CURRENT_LIVES to 5.
        /// </summary>
        public void SetDefaultCredits(int value)
        {
            DEFAULT_CREDITS = value;
            this.ResetCreditsToDefault();
        }

        public void SetDefaultLives(int value)
        {
            DEFAULT_LIVES = value;
            this.ResetLivesToDefault();
        }

        public void Update()
        {
            // Eases the displayed score toward SCORE by lerping with factor 0.5 each frame and
            // snaps to it once within 1. Going from 0 to 1000, the shown values are about 500,
            // 750, 875 and so on.
            if (_mTempScoreBeingDisplayed != SCORE)
            {
                if (OeMath.Abs(_mTempScoreBeingDisplayed - SCORE) < 1f)
                {
                    _mTempScoreBeingDisplayed = SCORE;
                }
                else
                {
                    _mTempScoreBeingDisplayed = OeUtils.Lerp(SCORE, _mTempScoreBeingDisplayed, 0.5f);
                }
                UpdateScoreString();
            }

            // EXTEND counts the extra lives already earned and selects the next threshold. At most
            // one is awarded per frame, and from EXTEND 7 on no threshold applies.
            bool showExtend = false;
            switch (EXTEND)
            {
                case 0:
                    if (SCORE >= 50000)
                    {
                        showExtend = true;
                    }
                    break;
                case 1:
                    if (SCORE >= 850000)
                    {
                        showExtend = true;
                    }
                    break;
                case 2:
                    if (SCORE >= 2750000)
                    {
                        showExtend = true;
                    }
                    break;
                case 3:
                    if (SCORE >= 5000000)
                    {
                        showExtend = true;
                    }
                    break;
                case 4:
                    if (SCORE >= 8000000)
                    {
                        showExtend = true;
                    }
                    break;
                case 5:
                    if (SCORE >= 10000000)
                    {
                        showExtend = true;
                    }
                    break;
                case 6:
                    if (SCORE >= 20000000)
                    {
                        showExtend = true;
                    }
                    break;
            }

            // Extra lives are granted only in arcade and single-planet modes; in other modes
            // EXTEND does not change. ShowExtend reports each award once.
            if (FdGameStatus.IsArcadeMode() || FdGameStatus.IsSinglePlanetMode())
            {
                if (showExtend)
                {
                    EXTEND++;
                    _mTempShowExtend = true;
                    CURRENT_LIVES++;
                }
            }

            if (_mTempMultiplierShowChangeCounter > 0)
            {
                _mTempMultiplierShowChangeCounter--;
            }
            UpdateScoreLog(false);
        }

        /// <summary>
        /// Advances each live entry by one frame. It removes entries that reached mMaxTime, or all
        /// entries when clearLog is true, resets them and returns them to the pool. i-- keeps the
        /// index on the element that shifted into the removed slot. An entry is removed on the
        /// update after it reaches mMaxTime.
        /// </summary>
        void UpdateScoreLog(bool clearLog)
        {
            if (_mTempScoreLog.Count > 0)
            {
                for (int i = 0; i < _mTempScoreLog.Count; i++)
                {
                    ScoreLogEntry entry = _mTempScoreLog[i];
                    if (entry.mCurrentTime >= entry.mMaxTime || clearLog)
                    {
                        ScoreLogEntry remove = _mTempScoreLog.RemoveAt(i);
                        remove.Reset();
                        _mTempScorePool.Add(remove);
                        i--;
                    }
                    else
                    {
                        entry.mCurrentTime++;
                    }
                }
            }
        }

        public void ClearScoreLog()
        {
            UpdateScoreLog(true);
        }

        /// <summary>
        /// The field order is the format: Read must consume exactly the same sequence, ending with
        /// the rank count followed by each rank.
        /// </summary>
        public void Write(OeTextWriter writer)
        {
            writer.WriteInt(FdGameStatus.CURRENT_GAME_MODE);
            writer.WriteInt(FdGameStatus.CURRENT_PLAYER_TYPE);
            writer.WriteBoolean(FdGameStatus.IS_MOD_NO_HEALING_ON);
            writer.WriteBoolean(FdGameStatus.IS_MOD_NO_POWER_UP_ON);
            writer.WriteBoolean(FdGameStatus.IS_MOD_DOOM_TIMER_ON);
            writer.WriteBoolean(FdGameStatus.IS_MOD_SKIP_INTRO);
            writer.WriteBoolean(FdGameStatus.IS_MOD_SKIP_INFO_SCREENS);
            writer.WriteBoolean(FdGameStatus.IS_MOD_RESTART_ON_DAMAGE);
            writer.WriteBoolean(FdGameStatus.IS_MOD_RESTART_ON_DEATH);
            writer.WriteBoolean(FdGameStatus.IS_MOD_RESTART_ON_CONTINUE);
            writer.WriteBoolean(FdGameStatus.IS_MOD_ONE_HIT_DEATH);
            writer.WriteInt(DAMAGE_TAKEN);
            writer.WriteInt(PAR_TIMES_MISSED);
            writer.WriteInt(LAST_SCORE);
            writer.WriteInt(LAST_TIME);
            writer.WriteBoolean(HAS_POWER_UP_GUN);
            writer.WriteBoolean(HAS_POWER_UP_BOOST);
            writer.WriteBoolean(HAS_POWER_UP_SHIELD);
            writer.WriteInt(SCORE);
            writer.WriteInt(EXTEND);
            writer.WriteInt(DEFAULT_LIVES);
            writer.WriteInt(CURRENT_LIVES);
            writer.WriteInt(CURRENT_CREDITS);
            writer.WriteInt(CREDITS_USED);
            writer.WriteInt(MULTIPLIER);
            writer.WriteInt(TIME);
            writer.WriteInt(DEATHS);
            writer.WriteInt(_mRanks.Count);
            for (int i = 0; i < _mRanks.Count; i++)
            {
                writer.WriteInt(_mRanks[i]);
            }
        }

        /// <summary>
        /// Overwrites the static mode, player and modifier fields as well as this instance's
        /// values. The rank list is replaced, not appended to. The display buffers are not
        /// refreshed here.
        /// </summary>
        public void Read(OeTextReader reader)
        {
            FdGameStatus.CURRENT_GAME_MODE = reader.ReadInt();
            FdGameStatus.CURRENT_PLAYER_TYPE = reader.ReadInt();
            FdGameStatus.IS_MOD_NO_HEALING_ON = reader.ReadBoolean();
            FdGameStatus.IS_MOD_NO_POWER_UP_ON = reader.ReadBoolean();
            FdGameStatus.IS_MOD_DOOM_TIMER_ON = reader.ReadBoolean();
            FdGameStatus.IS_MOD_SKIP_INTRO = reader.ReadBoolean();
            FdGameStatus.IS_MOD_SKIP_INFO_SCREENS = reader.ReadBoolean();
            FdGameStatus.IS_MOD_RESTART_ON_DAMAGE = reader.ReadBoolean();
            FdGameStatus.IS_MOD_RESTART_ON_DEATH = reader.ReadBoolean();
            FdGameStatus.IS_MOD_RESTART_ON_CONTINUE = reader.ReadBoolean();
            FdGameStatus.IS_MOD_ONE_HIT_DEATH = reader.ReadBoolean();
            DAMAGE_TAKEN = reader.ReadInt();
            PAR_TIMES_MISSED = reader.ReadInt();
            LAST_SCORE = reader.ReadInt();
            LAST_TIME = reader.ReadInt();
            HAS_POWER_UP_GUN = reader.ReadBoolean();
            HAS_POWER_UP_BOOST = reader.ReadBoolean();
            HAS_POWER_UP_SHIELD = reader.ReadBoolean();
            SCORE = reader.ReadInt();
            EXTEND = reader.ReadInt();
            DEFAULT_LIVES = reader.ReadInt();
            CURRENT_LIVES = reader.ReadInt();
            CURRENT_CREDITS = reader.ReadInt();
            CREDITS_USED = reader.ReadInt();
            MULTIPLIER = reader.ReadInt();
            TIME = reader.ReadInt();
            DEATHS = reader.ReadInt();
            _mRanks.Clear();
            int amount = reader.ReadInt();
            for (int i = 0; i < amount; i++)
            {
                _mRanks.Add(reader.ReadInt());
            }
        }

        public string GetMultiplierString()
        {
            return OeUtils.GetStringFromNumber(MULTIPLIER);
        }

        public string GetTimerString()
        {
            return _mTempDisplayTimer.ToString();
        }

        /// <summary>
        /// Sets the score at once but refreshes the digits from the eased display value, so the
        /// shown score still catches up through Update.
        /// </summary>
        public void SetScore(int value)
        {
            SCORE = value;
            UpdateScoreString();
        }

        /// <summary>
        /// Passing true snaps the display to SCORE and skips the easing.
        /// </summary>
        public string GetScoreString(bool forceToCurrentScore)
        {
            if (forceToCurrentScore)
            {
                _mTempScoreBeingDisplayed = SCORE;
                UpdateScoreString();
            }

            return _mTempDisplayScore.ToString();
        }

        public string GetLifeString()
        {
            return OeUtils.GetStringFromNumberWithZerosTens(CURRENT_LIVES);
        }

        public string GetCreditString()
        {
            return OeUtils.GetStringFromNumberWithZerosTens(CURRENT_CREDITS);
        }

        /// <summary>
        /// Writes one digit at builderPlace and returns the remainder: score 12345 with place 10000
        /// writes '1' and returns 2345.
        /// </summary>
        public int ScoreSetter(StringBuilder sb, int builderPlace, int score, int place)
        {
            int numberForScore = score / place;
            sb[builderPlace] = OeUtils.GetCharFromNumber(numberForScore);
            return score - (numberForScore * place);
        }

        /// <summary>
        /// One-shot: the first call after an extra life returns true and clears the flag.
        /// </summary>
        public bool ShowExtend()
        {
            if (_mTempShowExtend)
            {
                _mTempShowExtend = false;
                return true;
            }
            return false;
        }

        public void UpdateScoreString()
        {
            UpdateScoreString((int)_mTempScoreBeingDisplayed, _mTempDisplayScore);
        }

        /// <summary>
        /// True while the eased display is above SCORE, for example after SetScore lowered the
        /// score.
        /// </summary>
        public bool IsScoreGoingDown()
        {
            if (_mTempScoreBeingDisplayed > SCORE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills nine digits from hundred-millions down, so value 12345 becomes "000012345"; the
        /// builder needs at least nine characters.
        /// </summary>
        public void UpdateScoreString(int value, StringBuilder str)
        {
            int score = value;
            score = this.ScoreSetter(str, 0, score, 100000000);
            score = this.ScoreSetter(str, 1, score, 10000000);
            score = this.ScoreSetter(str, 2, score, 1000000);
            score = this.ScoreSetter(str, 3, score, 100000);
            score = this.ScoreSetter(str, 4, score, 10000);
            score = this.ScoreSetter(str, 5, score, 1000);
            score = this.ScoreSetter(str, 6, score, CONST_SCORE_MUL);
            score = this.ScoreSetter(str, 7, score, 10);
            score = this.ScoreSetter(str, 8, score, 1);
        }

        public int GetCredits()
        {
            return CURRENT_CREDITS;
        }

        /// <summary>
        /// Increments the frame count and rebuilds the timer string at once, so GetTimerString
        /// always matches TIME.
        /// </summary>
        public void IncrementRunTime()
        {
            this.TIME++;
            UpdateTimerString();
        }

        void UpdateTimerString()
        {
            OeUtils.UpdateFramesToTimeDisplay(_mTempDisplayTimer, this.TIME);
        }

        /// <summary>
        /// No lower bound is applied here.
        /// </summary>
        public void DecrementLives()
        {
            CURRENT_LIVES--;
        }

        /// <summary>
        /// Each credit spent also adds to CREDITS_USED, which Reset clears.
        /// </summary>
        public void DecrementCredits()
        {
            CURRENT_CREDITS--;
            this.CREDITS_USED++;
        }

        public void IncrementLives()
        {
            CURRENT_LIVES++;
        }

        public void ResetLivesToDefault()
        {
            CURRENT_LIVES = DEFAULT_LIVES;
        }

        public void ResetCreditsToDefault()
        {
            CURRENT_CREDITS = DEFAULT_CREDITS;
        }

        public int GetCurrentLives()
        {
            return CURRENT_LIVES;
        }

        public int NumberOfPowers()
        {
            int powerCount = 0;
            if (this.HAS_POWER_UP_BOOST)
            {
                powerCount++;
            }
            if (this.HAS_POWER_UP_GUN)
            {
                powerCount++;
            }
            if (this.HAS_POWER_UP_SHIELD)
            {
                powerCount++;
            }
            return powerCount;
        }

        public void MultiplierUp(int amount)
        {
            this.MultiplierHelper(amount, 1);
        }

        public void MultiplierDown(int amount)
        {
            this.MultiplierHelper(amount, -1);
        }

        /// <summary>
        /// At a limit (9 going up, 1 going down) it returns without sound, color flash or log
        /// entry. Otherwise the multiplier moves by amount and is clamped to 1–9; for example, 8
        /// plus 3 gives 9 and plays genMultMax. Going down plays no sound and adds no log entry.
        /// </summary>
        void MultiplierHelper(int amount, int direction)
        {
            const int MIN_MULTIPLIER = 1;
            const int MAX_MULTIPLIER = 9;
            if ((direction == 1 && this.MULTIPLIER == MAX_MULTIPLIER) ||
                 (direction == -1 && this.MULTIPLIER == MIN_MULTIPLIER))
            {
                return;
            }

            this.MULTIPLIER += amount * direction;
            if (this.MULTIPLIER < MIN_MULTIPLIER) { this.MULTIPLIER = MIN_MULTIPLIER; }
            if (this.MULTIPLIER > MAX_MULTIPLIER) { this.MULTIPLIER = MAX_MULTIPLIER; }

            if (direction == 1)
            {
                if (this.MULTIPLIER < 9) { OeAudioManager.Instance().PlaySound("genMultUp"); }
                if (this.MULTIPLIER == 9) { OeAudioManager.Instance().PlaySound("genMultMax"); }
            }
            _mTempMultiplierDirection = direction;
            _mTempMultiplierShowChangeCounter = 75;

            if (_mTempMultiplierDirection > 0)
            {
                AddScoreLogEntry("NO DMG! MULTIPLIER UP!", TYPE_NO_DMG);
            }
        }

        /// <summary>
        /// Takes the last pooled entry, or allocates one when the pool is empty. Every entry lasts
        /// 180 frames and blinks 4 times at 16 frames, except time bonuses, which stay green
        /// without flashing. Unknown types keep the white colors set by Reset.
        /// </summary>
        public void AddScoreLogEntry(string text, int type)
        {
            ScoreLogEntry entry = null;
            if (_mTempScorePool.Count > 0)
            {
                entry = _mTempScorePool.RemoveLast();
            }
            else
            {
                entry = new ScoreLogEntry();
            }
            entry.mText = text;
            entry.mMaxTime = 180;
            entry.mBlinkSpeed = 16;
            entry.mHowManyTimesToBlink = 4;
            entry.mIsFlashing = true;
            switch (type)
            {
                case TYPE_NO_DMG:
                    entry.mColor = OeColor.YELLOW;
                    entry.mColorAlt = OeColor.WHITE;
                    break;
                case TYPE_TIME_BONUS:
                    entry.mColor = OeColor.GREEN;
                    entry.mColorAlt = OeColor.WHITE;
                    entry.mIsFlashing = false;
                    break;
                case TYPE_CHECKPOINT:
                    entry.mColor = OeColor.MAGENTA;
                    entry.mColorAlt = OeColor.WHITE;
                    break;
            }
            _mTempScoreLog.Add(entry);
        }

        /// <summary>
        /// With the multiplier, base points are scaled by 100 and by the multiplier, so add 5 at
        /// multiplier 3 gives 1500. The log entry shows that final amount with the time-bonus text.
        /// </summary>
        public void AddScore(int add, bool useMultiplier, bool showScoreLogEntry)
        {
            int temp = add;
            if(useMultiplier)
            {
                temp = add * CONST_SCORE_MUL * this.MULTIPLIER;
            }
            this.SCORE += temp;
            UpdateScoreString();
            if (showScoreLogEntry)
            {
                AddScoreLogEntry("TIME BONUS! +" + temp, TYPE_TIME_BONUS);
            }
        }
    }
}
