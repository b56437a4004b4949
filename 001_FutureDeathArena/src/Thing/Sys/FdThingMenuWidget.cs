/*
 * Runs the game's menu actions: each menu entry carries one of the FDA_ action codes,
 * DoActionHelper sends that code to a handler, and GetTextHelper builds the label suffix shown for
 * the same code. A start handler records the first map and the game mode in FdGlobals and
 * FdGameStatus. HandleGoToSwitcher then copies the saved modifier toggles into FdGameStatus and
 * moves the menu to the character or difficulty anchor. A later FDA_START_GAME with a difficulty
 * index sets difficulty, lives and credits and loads the recorded map. Modifier toggles flip a
 * flag in the extension's save data and save it at once. Leaderboard filters are static fields
 * shared by every instance; they cycle through fixed ranges and raise a search flag after each
 * change.
 */
using System;
using AlreNo.Thing;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Collections;
using AlreNo.Core;
namespace FutureDeathArena.Thing.Sys
{
    class FdThingMenuWidget : OeThingMenuWidget
    {
        /// <summary>
        /// Leaderboard filter state is static, so every menu widget reads and writes the same
        /// values. GetTextHelper labels mode 0–8, character 0–5, difficulty 0–3, score type 0–1 and
        /// scope 0–2.
        /// </summary>
        public static int LEADERBOARD_MODE = 0;
        public static int LEADERBOARD_CHARACTER = 0;
        /// <summary>
        /// Starts at 2, so the difficulty filter first shows "&lt;HARD&gt;".
        /// </summary>
        public static int LEADERBOARD_DIFFICULTY = 2;
        public static int LEADERBOARD_SCORE_TYPE = 0;
        public static int LEADERBOARD_SCOPE = 0;
        /// <summary>
        /// Set to true by SetupLeaderboard after any filter change; nothing in this class sets it
        /// back to false.
        /// </summary>
        public static bool LEADERBOARD_QUEUE_SEARCH = false;
        /// <summary>
        /// SetupLeaderboard sets this to 1 for scope 0 and to -4 for any other scope.
        /// </summary>
        public static int LEADERBOARD_POSITION = 1;

        /// <summary>
        /// Action codes handed to DoActionHelper and GetTextHelper; each handler is chosen by an
        /// exact match on one of these values.
        /// </summary>
        public const int FDA_START_GAME = 800;
        public const int FDA_START_LOAD_LEVEL = 802;
        public const int FDA_START_ADVENTURE = 803;
        public const int FDA_START_SINGLE_PLANET = 804;
        public const int FDA_START_BOSS_RUSH = 806;
        public const int FDA_SWITCH_CHARACTER = 807;
        public const int FDA_SELECT_CHARACTER = 808;
        public const int FDA_RESET_SAVE_DATA = 809;
        public const int FDA_TOGGLE_MOD_SKIP_INTRO = 810;
        public const int FDA_TOGGLE_MOD_SKIP_INFO = 811;
        public const int FDA_TOGGLE_MOD_NO_HEALING = 812;
        public const int FDA_TOGGLE_MOD_NO_POWERUP = 813;
        public const int FDA_TOGGLE_MOD_DOOM_TIMER = 814;
        public const int FDA_TOGGLE_MOD_RESTART_ON_DAMAGE = 815;
        public const int FDA_TOGGLE_MOD_RESTART_ON_DEATH = 816;
        public const int FDA_TOGGLE_MOD_RESTART_ON_CONTINUE = 817;
        public const int FDA_TOGGLE_MOD_ONE_HIT_DEATH = 818;
        public const int FDA_WATCH_CREDITS = 819;
        public const int FDA_ACTIVATE_SECRET_CODE = 820;
        public const int FDA_CHANGE_LEADERBOARD_MODE = 821;
        public const int FDA_CHANGE_LEADERBOARD_CHARACTER = 822;
        public const int FDA_CHANGE_LEADERBOARD_DIFFICULTY = 823;
        public const int FDA_CHANGE_LEADERBOARD_TYPE = 824;
        public const int FDA_CHANGE_LEADERBOARD_SCOPE = 825;
        public const int FDA_RESTART_RUN = 826;

        /// <summary>
        /// Each MISC_RULE property reads its tuning value by key on every access, so nothing is
        /// cached and a changed tuning value is picked up on the next read.
        /// </summary>
        public int MISC_RULE_LIVES_EASY
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_LIVES_EASY]"); }
        }

        public int MISC_RULE_LIVES_NORMAL
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_LIVES_NORMAL]"); }
        }

        public int MISC_RULE_LIVES_HARD
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_LIVES_HARD]"); }
        }

        public int MISC_RULE_LIVES_VERY_HARD
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_LIVES_VERY_HARD]"); }
        }

        public int MISC_RULE_LIVES_EXPERT
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_LIVES_EXPERT]"); }
        }

        /// <summary>
        /// Credit counts follow the same pattern as the lives properties; GetCredits maps
        /// difficulty strings "0" to "4" onto these five.
        /// </summary>
        public int MISC_RULE_CREDITS_EASY
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_CREDITS_EASY]"); }
        }

        public int MISC_RULE_CREDITS_NORMAL
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_CREDITS_NORMAL]"); }
        }

        public int MISC_RULE_CREDITS_HARD
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_CREDITS_HARD]"); }
        }

        public int MISC_RULE_CREDITS_VERY_HARD
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_CREDITS_VERY_HARD]"); }
        }

        public int MISC_RULE_CREDITS_EXPERT
        {
            get { return OeTuningManager.GetGlobal777TuningAsInt("[INT][MISC_RULE_CREDITS_EXPERT]"); }
        }

        /// <summary>
        /// Casts the map extension; the extension must be an FdMapExtension, or the cast throws
        /// InvalidCastException. Every save-data read and toggle in this class goes through it.
        /// </summary>
        public FdMapExtension GetFdExtension()
        {
            return (FdMapExtension)Get_Extension();
        }

        /// <summary>
        /// Only calls the base reset; this override clears no widget state of its own.
        /// </summary>
        public override void Do_JustReset()
        {
            base.Do_JustReset();
        }

        /// <summary>
        /// Returns the text suffix for an entry's label. The ifs are independent, but the action
        /// constants are distinct, so at most one branch assigns. An unknown action, or a filter
        /// value outside the labelled range, returns the empty string.
        /// </summary>
        public override string GetTextHelper(int action, string data1, string data2)
        {
            string theText = "";
            // Char Select doesn't need any data :)
            if (action == FDA_SWITCH_CHARACTER)
            {
                // LT. STRIKER is the fallback for player type 0 and for any value outside 1–5.
                string playerName = "LT. STRIKER";
                if (FdGameStatus.CURRENT_PLAYER_TYPE == 1)
                {
                    playerName = "LT. STRIKER (NO ARMOR)";
                }
                if (FdGameStatus.CURRENT_PLAYER_TYPE == 2)
                {
                    playerName = "THE NINJA";
                }
                if (FdGameStatus.CURRENT_PLAYER_TYPE == 3)
                {
                    playerName = "LIL CHAMP";
                }
                if (FdGameStatus.CURRENT_PLAYER_TYPE == 4)
                {
                    playerName = "CPT. BONE";
                }
                if (FdGameStatus.CURRENT_PLAYER_TYPE == 5)
                {
                    playerName = "PARASITE";
                }
                // For example, CURRENT_PLAYER_TYPE 2 produces ": THE NINJA".
                theText = ": " + playerName;
            }
            if (action == FDA_TOGGLE_MOD_SKIP_INTRO)
            {
                // Each modifier label is built from the flag in the persisted save data, not from
                // the FdGameStatus copy. Right after a toggle, it shows the new value.
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModSkipIntro);
            }
            if (action == FDA_TOGGLE_MOD_SKIP_INFO)
            {
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModSkipInfoScreens);
            }
            if (action == FDA_TOGGLE_MOD_NO_HEALING)
            {
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModNoHealingOn);
            }
            if (action == FDA_TOGGLE_MOD_NO_POWERUP)
            {
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModNoPowerUpOn);
            }
            if (action == FDA_TOGGLE_MOD_DOOM_TIMER)
            {
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModDoomTimerOn);
            }
            if (action == FDA_TOGGLE_MOD_RESTART_ON_DAMAGE)
            {
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModRestartOnDamage);
            }
            if (action == FDA_TOGGLE_MOD_RESTART_ON_DEATH)
            {
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModRestartOnDeath);
            }
            if (action == FDA_TOGGLE_MOD_RESTART_ON_CONTINUE)
            {
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModRestartOnContinue);
            }
            if (action == FDA_TOGGLE_MOD_ONE_HIT_DEATH)
            {
                theText = StringHelperBool(GetFdExtension().GetFdSaveData().mIsModOneHitDeath);
            }
            if (action == FDA_CHANGE_LEADERBOARD_MODE)
            {
                // Labels follow the order FdaChangeLeaderboardMode steps through, 0 to 8, before
                // it wraps back to 0.
                switch (LEADERBOARD_MODE)
                {
                    case 0:
                        {
                            theText = "<ARCADE>";
                            break;
                        }
                    case 1:
                        {
                            theText = "<MINIBOSS RUSH>";
                            break;
                        }
                    case 2:
                        {
                            theText = "<BOSS RUSH>";
                            break;
                        }
                    case 3:
                        {
                            theText = "<BOSS RUSH+>";
                            break;
                        }
                    case 4:
                        {
                            theText = "<AQUARIO>";
                            break;
                        }
                    case 5:
                        {
                            theText = "<FLOREAU>";
                            break;
                        }
                    case 6:
                        {
                            theText = "<BASSOR>";
                            break;
                        }
                    case 7:
                        {
                            theText = "<ARIS>";
                            break;
                        }
                    case 8:
                        {
                            theText = "<BIOSTATION>";
                            break;
                        }
                }
            }
            if (action == FDA_CHANGE_LEADERBOARD_CHARACTER)
            {
                // The label switch is keyed by index, but FdaChangeLeaderboardCharacter steps
                // through these indices in the order 0, 2, 4, 3, 5, 1.
                switch (LEADERBOARD_CHARACTER)
                {
                    case 0:
                        {
                            theText = "<LT. STRIKER>";
                            break;
                        }
                    case 1:
                        {
                            theText = "<NO ARMOR>";
                            break;
                        }
                    case 2:
                        {
                            theText = "<THE NINJA>";
                            break;
                        }
                    case 3:
                        {
                            theText = "<MINI CHAMP>";
                            break;
                        }
                    case 4:
                        {
                            theText = "<CPT. BONE>";
                            break;
                        }
                    case 5:
                        {
                            theText = "<PARASITE>";
                            break;
                        }
                }
            }
            if (action == FDA_CHANGE_LEADERBOARD_DIFFICULTY)
            {
                switch (LEADERBOARD_DIFFICULTY)
                {
                    case 0:
                        {
                            theText = "<EASY>";
                            break;
                        }
                    case 1:
                        {
                            theText = "<NORMAL>";
                            break;
                        }
                    case 2:
                        {
                            theText = "<HARD>";
                            break;
                        }
                    case 3:
                        {
                            theText = "<VERY HARD>";
                            break;
                        }
                }
            }
            if (action == FDA_CHANGE_LEADERBOARD_TYPE)
            {
                switch (LEADERBOARD_SCORE_TYPE)
                {
                    case 0:
                        {
                            theText = "<SCORE>";
                            break;
                        }
                    case 1:
                        {
                            theText = "<TIME>";
                            break;
                        }
                }
            }
            if (action == FDA_CHANGE_LEADERBOARD_SCOPE)
            {
                switch (LEADERBOARD_SCOPE)
                {
                    case 0:
                        {
                            theText = "<GLOBAL>";
                            break;
                        }
                    case 1:
                        {
                            theText = "<ME>";
                            break;
                        }
                    case 2:
                        {
                            theText = "<FRIENDS>";
                            break;
                        }
                }
            }
            return theText;

        }

        /// <summary>
        /// Dispatches on action alone; direction, data2 and sliderData are ignored. The result is
        /// always 0, and an unmatched action does nothing. data1 carries the map name, difficulty
        /// index or character index, depending on the handler.
        /// </summary>
        public override int DoActionHelper(int direction, int action, string data1, string data2, float sliderData)
        {
            switch (action)
            {
                case FDA_START_GAME: // Begin game
                    {
                        FdaStartGame(data1);
                        break;
                    }
                case FDA_START_LOAD_LEVEL:
                    {
                        FdaLoadLevel(data1);
                        break;
                    }
                case FDA_START_ADVENTURE:
                    {
                        FdaStartAdventure();
                        break;
                    }
                case FDA_START_SINGLE_PLANET:
                    {
                        FdaStartSinglePlanet(data1);
                        break;
                    }
                case FDA_START_BOSS_RUSH:
                    {
                        FdaStartBossRush(data1);
                        break;
                    }
                case FDA_SWITCH_CHARACTER:
                    {
                        FdaSwitchCharacter();
                        break;
                    }
                case FDA_SELECT_CHARACTER:
                    {
                        FdaSelectCharacter(data1);
                        break;
                    }
                case FDA_RESET_SAVE_DATA:
                    {
                        FdaResetSaveData();
                        break;
                    }
                case FDA_TOGGLE_MOD_SKIP_INTRO:
                    {
                        FdaToggleModSkipIntro();
                        break;
                    }
                case FDA_TOGGLE_MOD_SKIP_INFO:
                    {
                        FdaToggleModSkipInfo();
                        break;
                    }
                case FDA_TOGGLE_MOD_NO_HEALING:
                    {
                        FdaToggleModNoHealing();
                        break;
                    }
                case FDA_TOGGLE_MOD_NO_POWERUP:
                    {
                        FdaToggleModNoPowerup();
                        break;
                    }
                case FDA_TOGGLE_MOD_DOOM_TIMER:
                    {
                        FdaToggleModDoomTimer();
                        break;
                    }
                case FDA_TOGGLE_MOD_RESTART_ON_DAMAGE:
                    {
                        FdaToggleModRestartOnDamage();
                        break;
                    }
                case FDA_TOGGLE_MOD_RESTART_ON_DEATH:
                    {
                        FdaToggleModRestartOnDeath();
                        break;
                    }
                case FDA_TOGGLE_MOD_RESTART_ON_CONTINUE:
                    {
                        FdaToggleModRestartOnContinue();
                        break;
                    }
                case FDA_WATCH_CREDITS:
                    {
                        FdaWatchCredits();
                        break;
                    }
                case FDA_ACTIVATE_SECRET_CODE:
                    {
                        FdaActiveSecretCode();
                        break;
                    }
                case FDA_TOGGLE_MOD_ONE_HIT_DEATH:
                    {
                        FdaToggleModOneHitDeath();
                        break;
                    }
                case FDA_CHANGE_LEADERBOARD_MODE:
                    {
                        FdaChangeLeaderboardMode();
                        break;
                    }
                case FDA_CHANGE_LEADERBOARD_CHARACTER:
                    {
                        FdaChangeLeaderboardCharacter();
                        break;
                    }
                case FDA_CHANGE_LEADERBOARD_DIFFICULTY:
                    {
                        FdaChangeLeaderboardDifficulty();
                        break;
                    }
                case FDA_CHANGE_LEADERBOARD_TYPE:
                    {
                        FdaChangeLeaderboardType();
                        break;
                    }
                case FDA_CHANGE_LEADERBOARD_SCOPE:
                    {
                        FdaChangeLeaderboardScope();
                        break;
                    }
                case FDA_RESTART_RUN:
                    {
                        FdaRestartRun();
                        break;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Reloads the session's first map and then sets the music-restart flag. The flag is set
        /// after the load request returns.
        /// </summary>
        private void FdaRestartRun()
        {
            LoadLevelWithFade(FdGlobals.FIRST_MAP_IN_SESSION);
            FdGlobals.HACK_TO_FORCE_MUSIC_RESTART = true;

        }

        /// <summary>
        /// Shared tail of every leaderboard filter change. The global scope (0) starts at position
        /// 1, and the other scopes start at -4. The queued search flag is then raised.
        /// </summary>
        private void SetupLeaderboard()
        {
            if (LEADERBOARD_SCOPE == 0)
            {
                LEADERBOARD_POSITION = 1;
            }
            else
            {
                LEADERBOARD_POSITION = -4;
            }
            LEADERBOARD_QUEUE_SEARCH = true;
        }

        /// <summary>
        /// Toggles between score (0) and time (1): 0→1, 1→2 which wraps to 0.
        /// </summary>
        public void FdaChangeLeaderboardType()
        {
            LEADERBOARD_SCORE_TYPE = LEADERBOARD_SCORE_TYPE + 1;
            if (LEADERBOARD_SCORE_TYPE > 1)
            {
                LEADERBOARD_SCORE_TYPE = 0;
            }
            SetupLeaderboard();
        }

        /// <summary>
        /// Cycles global→me→friends→global. From 2, the value becomes 3, which is above 2 and wraps
        /// to 0.
        /// </summary>
        public void FdaChangeLeaderboardScope()
        {
            LEADERBOARD_SCOPE = LEADERBOARD_SCOPE + 1;
            if (LEADERBOARD_SCOPE > 2)
            {
                LEADERBOARD_SCOPE = 0;
            }
            SetupLeaderboard();
        }

        /// <summary>
        /// Steps through the nine mode labels 0–8. From 8, the value becomes 9, which wraps to 0.
        /// </summary>
        public void FdaChangeLeaderboardMode()
        {
            LEADERBOARD_MODE = LEADERBOARD_MODE + 1;
            if (LEADERBOARD_MODE > 8)
            {
                LEADERBOARD_MODE = 0;
            }
            SetupLeaderboard();
        }

        /// <summary>
        /// Cycles in the order 0→2→4→3→5→1→0, not by index. A value outside 0–5 matches no branch
        /// and stays unchanged, but SetupLeaderboard still runs.
        /// </summary>
        public void FdaChangeLeaderboardCharacter()
        {
            if (LEADERBOARD_CHARACTER == 0)
            {
                LEADERBOARD_CHARACTER = 2;
            }
            else if (LEADERBOARD_CHARACTER == 2)
            {
                LEADERBOARD_CHARACTER = 4;
            }
            else if (LEADERBOARD_CHARACTER == 4)
            {
                LEADERBOARD_CHARACTER = 3;
            }
            else if (LEADERBOARD_CHARACTER == 3)
            {
                LEADERBOARD_CHARACTER = 5;
            }
            else if (LEADERBOARD_CHARACTER == 5)
            {
                LEADERBOARD_CHARACTER = 1;
            }
            else if (LEADERBOARD_CHARACTER == 1)
            {
                LEADERBOARD_CHARACTER = 0;
            }
            SetupLeaderboard();
        }

        /// <summary>
        /// Steps through 0–3. From 3, the value becomes 4, which wraps to 0. The start value 2
        /// means the first press shows "&lt;VERY HARD&gt;".
        /// </summary>
        public void FdaChangeLeaderboardDifficulty()
        {
            LEADERBOARD_DIFFICULTY = LEADERBOARD_DIFFICULTY + 1;
            if (LEADERBOARD_DIFFICULTY > 3)
            {
                LEADERBOARD_DIFFICULTY = 0;
            }
            SetupLeaderboard();
        }

        /// <summary>
        /// Hands the secret-code action straight to the map extension.
        /// </summary>
        public void FdaActiveSecretCode()
        {
            GetFdExtension().ActivateSecretCode();
        }

        /// <summary>
        /// Each toggle method flips one save-data flag and saves right away, so the new value
        /// persists even if the menu is left at once. The in-run copy in FdGameStatus is only
        /// refreshed by HandleGoToSwitcher.
        /// </summary>
        public void FdaToggleModOneHitDeath()
        {
            GetFdExtension().GetFdSaveData().mIsModOneHitDeath = !GetFdExtension().GetFdSaveData().mIsModOneHitDeath;
            GetFdExtension().GetFdSaveData().Save();
        }

        public void FdaToggleModRestartOnDamage()
        {
            GetFdExtension().GetFdSaveData().mIsModRestartOnDamage = !GetFdExtension().GetFdSaveData().mIsModRestartOnDamage;
            GetFdExtension().GetFdSaveData().Save();
        }

        public void FdaToggleModRestartOnDeath()
        {
            GetFdExtension().GetFdSaveData().mIsModRestartOnDeath = !GetFdExtension().GetFdSaveData().mIsModRestartOnDeath;
            GetFdExtension().GetFdSaveData().Save();
        }

        public void FdaToggleModRestartOnContinue()
        {
            GetFdExtension().GetFdSaveData().mIsModRestartOnContinue = !GetFdExtension().GetFdSaveData().mIsModRestartOnContinue;
            GetFdExtension().GetFdSaveData().Save();
        }

        public void FdaToggleModSkipIntro()
        {
            GetFdExtension().GetFdSaveData().mIsModSkipIntro = !GetFdExtension().GetFdSaveData().mIsModSkipIntro;
            GetFdExtension().GetFdSaveData().Save();
        }

        public void FdaToggleModSkipInfo()
        {
            GetFdExtension().GetFdSaveData().mIsModSkipInfoScreens = !GetFdExtension().GetFdSaveData().mIsModSkipInfoScreens;
            GetFdExtension().GetFdSaveData().Save();
        }

        public void FdaToggleModNoHealing()
        {
            GetFdExtension().GetFdSaveData().mIsModNoHealingOn = !GetFdExtension().GetFdSaveData().mIsModNoHealingOn;
            GetFdExtension().GetFdSaveData().Save();
        }

        public void FdaToggleModNoPowerup()
        {
            GetFdExtension().GetFdSaveData().mIsModNoPowerUpOn = !GetFdExtension().GetFdSaveData().mIsModNoPowerUpOn;
            GetFdExtension().GetFdSaveData().Save();
        }

        public void FdaToggleModDoomTimer()
        {
            GetFdExtension().GetFdSaveData().mIsModDoomTimerOn = !GetFdExtension().GetFdSaveData().mIsModDoomTimerOn;
            GetFdExtension().GetFdSaveData().Save();
        }

        /// <summary>
        /// Clears the current save data, then saves, so the stored copy is the cleared one. It then
        /// resets the extension's achievement handler and reloads through the faded level load.
        /// </summary>
        public void FdaResetSaveData()
        {
            OeGameSaveManager.ResetCurrentData();
            OeGameSaveManager.Save();
            GetFdExtension().ResetAchievementHandler();
            LoadLevelWithFade("777");
        }

        /// <summary>
        /// Sets the player type from data1, moves the menu to the difficulty anchor, and then
        /// removes the character-select scene's spawned things. The value is parsed by
        /// OeUtils.TryParseInt, so its fallback decides the result for text that is not a number.
        /// </summary>
        public void FdaSelectCharacter(string data1)
        {
            FdGameStatus.CURRENT_PLAYER_TYPE = OeUtils.TryParseInt(data1);

            GoToDifficulty();

            WipeCharacterSelectStuff();
        }

        /// <summary>
        /// Destroys things by name: explosions, walkers, each character's projectile type and the
        /// machine-gun bullet.
        /// </summary>
        public void WipeCharacterSelectStuff()
        {
            Do_DestroyThingsByName("OBJECT_EXPLOSION");
            Do_DestroyThingsByName("ENEMY_WALKER");
            Do_DestroyThingsByName("PLAYER_NINJA_MELEE");
            Do_DestroyThingsByName("PLAYER_SHIBA_BULLET");
            Do_DestroyThingsByName("PLAYER_SKELETON_BULLET");
            Do_DestroyThingsByName("PLAYER_CHAMP_BULLET");
            Do_DestroyThingsByName("PLAYER_PARASITE_BULLET");
            Do_DestroyThingsByName("OBJECT_BULLET_MG");
            // Runs i from 0 to 5, matching the six player types that GetTextHelper names, so each
            // character's player thing is removed.
            for (int i = 0; i < 6; i++)
            {
                Do_DestroyThingsByName(FdGameStatus.GetPlayerThingName(i));
            }
        }

        /// <summary>
        /// Snapshots every saved modifier flag into the FdGameStatus statics used during play, and
        /// resets the player to type 0. It then branches on arcade progress: with easy arcade
        /// beaten, the character menu comes next; otherwise the menu goes straight to difficulty
        /// and the run uses player type 0.
        /// </summary>
        public void HandleGoToSwitcher()
        {
            FdGameSaveData data = GetFdExtension().GetFdSaveData();
            FdGameStatus.IS_MOD_NO_HEALING_ON = data.mIsModNoHealingOn;
            FdGameStatus.IS_MOD_NO_POWER_UP_ON = data.mIsModNoPowerUpOn;
            FdGameStatus.IS_MOD_DOOM_TIMER_ON = data.mIsModDoomTimerOn;
            FdGameStatus.IS_MOD_SKIP_INTRO = data.mIsModSkipIntro;
            FdGameStatus.IS_MOD_SKIP_INFO_SCREENS = data.mIsModSkipInfoScreens;
            FdGameStatus.IS_MOD_RESTART_ON_DAMAGE = data.mIsModRestartOnDamage;
            FdGameStatus.IS_MOD_RESTART_ON_DEATH = data.mIsModRestartOnDeath;
            FdGameStatus.IS_MOD_RESTART_ON_CONTINUE = data.mIsModRestartOnContinue;
            FdGameStatus.IS_MOD_ONE_HIT_DEATH = data.mIsModOneHitDeath;
            FdGameStatus.CURRENT_PLAYER_TYPE = 0;

            if (GetFdExtension().HasBeatenArcadeModeEasy())
            {
                GoToCharacter();
            }
            else
            {
                GoToDifficulty();
            }
        }

        /// <summary>
        /// Reads FIRST_MAP_IN_SESSION, so a start handler must set it before this runs. For
        /// "BOSSRUSHPLUS", the menu jumps to the very-hard-only anchor. Every other map gets the
        /// full difficulty anchor, with the widget of instance id 169 preselected.
        /// </summary>
        private void GoToDifficulty()
        {
            if (FdGlobals.FIRST_MAP_IN_SESSION.Equals("BOSSRUSHPLUS"))
            {
                ActionGoToAnchor("DIFFICULTY_VH_ONLY");
            }
            else
            {
                ActionGoToAnchor("DIFFICULTY");
                SelectHardDifficultyWidget();
            }
        }

        private void GoToCharacter()
        {
            ActionGoToAnchor("CHARACTER");
        }

        /// <summary>
        /// Steps the player type forward, skipping 1 and wrapping past 5. Traced: 0→1→2, 4→5,
        /// 5→6→0. Starting from 0, the cycle is 0, 2, 3, 4, 5.
        /// </summary>
        public void FdaSwitchCharacter()
        {
            FdGameStatus.CURRENT_PLAYER_TYPE = FdGameStatus.CURRENT_PLAYER_TYPE + 1;
            if (FdGameStatus.CURRENT_PLAYER_TYPE == 1) // SKIP THIS FOR NOW
            {
                FdGameStatus.CURRENT_PLAYER_TYPE = FdGameStatus.CURRENT_PLAYER_TYPE + 1;
            }
            if (FdGameStatus.CURRENT_PLAYER_TYPE > 5)
            {
                FdGameStatus.CURRENT_PLAYER_TYPE = 0;
            }
        }

        /// <summary>
        /// Adventure uses mode 0 and always begins at the "INTRO" map.
        /// </summary>
        public void FdaStartAdventure()
        {
            FdGlobals.FIRST_MAP_IN_SESSION = "INTRO";
            FdGameStatus.CURRENT_GAME_MODE = 0;
            HandleGoToSwitcher();
        }

        /// <summary>
        /// Scans every thing on the map and calls Select on each one whose instance id is 169,
        /// treating it as a menu widget. If no thing has that id, nothing is selected.
        /// </summary>
        public void SelectHardDifficultyWidget()
        {
            OeList<OeThing> things = Get_Map().GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                OeThing t = things[i];
                if (t.Get_InstanceId() == 169)
                {
                    ((FdThingMenuWidget)t).Select();
                }
            }
        }

        /// <summary>
        /// Single planet uses mode 1; data1 is the planet's map name, which also becomes the
        /// session's first map.
        /// </summary>
        public void FdaStartSinglePlanet(string data1)
        {
            FdGlobals.FIRST_MAP_IN_SESSION = data1;
            FdGameStatus.CURRENT_GAME_MODE = 1;
            HandleGoToSwitcher();
        }

        /// <summary>
        /// data1 must be non-null, since Equals is called on it. "BOSSRUSHMINI", "BOSSRUSH" and
        /// "BOSSRUSHPLUS" select modes 2, 3 and 4. Any other name is still stored as the first map,
        /// but CURRENT_GAME_MODE keeps its previous value.
        /// </summary>
        public void FdaStartBossRush(string data1)
        {
            FdGlobals.FIRST_MAP_IN_SESSION = data1;
            if (data1.Equals("BOSSRUSHMINI"))
            {
                FdGameStatus.CURRENT_GAME_MODE = 2;
            }
            else if (data1.Equals("BOSSRUSH"))
            {
                FdGameStatus.CURRENT_GAME_MODE = 3;
            }
            else if (data1.Equals("BOSSRUSHPLUS"))
            {
                FdGameStatus.CURRENT_GAME_MODE = 4;
            }
            HandleGoToSwitcher();
        }

        /// <summary>
        /// data1 is the difficulty index as text and feeds both ChangeDifficulty and the lives and
        /// credits lookups. For example, "1" sets difficulty 1 and, in arcade or single-planet
        /// mode, the NORMAL lives and credits. Boss rush modes get 0 for both.
        /// </summary>
        public void FdaStartGame(string data1)
        {
            OeTuningManager.ChangeDifficulty(OeUtils.TryParseInt(data1));
            // Lives and credits are written to the status object returned here, before
            // LoadLevelWithFade calls Reset on FdGameStatus.Current().
            FdGameStatus game = FdGameStatus.Current();
            
            // Arcade mode: allow default values for lives/credits
            // Single Planet Mode: allow default values for lives/credits
            // All Other modes: disallow default values for lives/credits
            if (FdGameStatus.IsArcadeMode() || FdGameStatus.IsSinglePlanetMode())
            {
                game.SetDefaultLives(GetLives(data1));
                game.SetDefaultCredits(GetCredits(data1));
            }
            else
            {
                game.SetDefaultLives(0);
                game.SetDefaultCredits(0);
            }

            LoadLevelWithFade(FdGlobals.FIRST_MAP_IN_SESSION);
        }

        /// <summary>
        /// Pins player type, game mode and difficulty to 0 and zeroes lives and credits before
        /// loading the credits map, so earlier menu choices do not carry into it.
        /// </summary>
        public void FdaWatchCredits()
        {
            FdGameStatus.CURRENT_PLAYER_TYPE = 0;
            FdGameStatus.CURRENT_GAME_MODE = 0;
            OeTuningManager.ChangeDifficulty(0); // always watch credits on easy mode

            FdGameStatus game = FdGameStatus.Current();
            game.SetDefaultLives(0);
            game.SetDefaultCredits(0);
            LoadLevelWithFade("CREDITS");
        }

        /// <summary>
        /// Matches exact strings "0" to "4", so " 1" or "01" fall through. Any unmatched value,
        /// including a difficulty above 4, gives 0 lives.
        /// </summary>
        public int GetLives(string data1)
        {
            if (data1.Equals("0"))
            {
                return MISC_RULE_LIVES_EASY;
            }
            else if (data1.Equals("1"))
            {
                return MISC_RULE_LIVES_NORMAL;
            }
            else if (data1.Equals("2"))
            {
                return MISC_RULE_LIVES_HARD;
            }
            else if (data1.Equals("3"))
            {
                return MISC_RULE_LIVES_VERY_HARD;
            }
            else if (data1.Equals("4"))
            {
                return MISC_RULE_LIVES_EXPERT;
            }
            return 0;
        }

        /// <summary>
        /// Uses the same string matching as GetLives; anything other than "0" to "4" gives 0
        /// credits.
        /// </summary>
        public int GetCredits(string data1)
        {
            if (data1.Equals("0"))
            {
                return MISC_RULE_CREDITS_EASY;
            }
            else if (data1.Equals("1"))
            {
                return MISC_RULE_CREDITS_NORMAL;
            }
            else if (data1.Equals("2"))
            {
                return MISC_RULE_CREDITS_HARD;
            }
            else if (data1.Equals("3"))
            {
                return MISC_RULE_CREDITS_VERY_HARD;
            }
            else if (data1.Equals("4"))
            {
                return MISC_RULE_CREDITS_EXPERT;
            }
            return 0;
        }

        public void FdaLoadLevel(string data1)
        {
            LoadLevelWithFade(data1);
        }

        /// <summary>
        /// Shared path for every level change in this class. It clears the new-best-time and
        /// new-high-score flags and resets the current game status, then asks the extension to set
        /// up the faded load. "MAINMENU" plays the return sound; every other name plays the
        /// begin-game sound.
        /// </summary>
        public void LoadLevelWithFade(string name)
        {
            FdGlobals.NEW_BEST_TIME = false;
            FdGlobals.NEW_HIGH_SCORE = false;
            FdGameStatus.Current().Reset();
            ((FdMapExtension)Get_Extension()).SetupLoadLevelWithFade(name);
            if (name.Equals("MAINMENU"))
            {
                OeAudioManager.Instance().PlaySound("menuReturnToMainMenu");
            }
            else
            {
                OeAudioManager.Instance().PlaySound("menuBeginGame");
            }
        }




    }
}
