/*
 * Supplies the game-specific answers an OeGameHelper subclass is asked for: default key,
 * gamepad-button and axis bindings for each named input set, readable labels for action names,
 * titled lists of music and sound effects, default per-thing settings, and factories for the map
 * extension and for level things chosen by a numeric id. The setting-key constants link two
 * methods. AddDefaultThingSettings writes a "T", "F" or "0" value under each key, and
 * BuildThingFromDataHelper later reads those same keys back from a thing's data to set its offset
 * and choose, from the current difficulty, the boolean it returns. No method keeps state between
 * calls; each only fills, reads or creates.
 */
using AlreNo;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;
using FutureDeathArena.Thing;
using FutureDeathArena.Thing.Sys;
using FutureDeathArena.Thing.Object;
using FutureDeathArena.Thing.Enemy;
using FutureDeathArena.Thing.Boss;
using FutureDeathArena.Thing.Mini;
using Microsoft.Xna.Framework.Input;

namespace FutureDeathArena
{
    /// <summary>
    /// Overrides the engine helper's hooks and declares no instance fields, only the string
    /// constants below. Each call depends on its arguments and, for BuildThingFromDataHelper, on
    /// the static OeTuningManager.DIFFICULTY.
    /// </summary>
    class FdGameHelper : OeGameHelper
    {
        /// <summary>
        /// Keys under which settings are stored with a thing's data; each constant's value is its
        /// own name minus the SETTING_FDA_ prefix. AddDefaultThingSettings registers every one of
        /// these keys with default text, so changing a value changes the key that both that method
        /// and BuildThingFromDataHelper use.
        /// </summary>
        public const string SETTING_FDA_BLN_IS_FACING_LEFT = "BLN_IS_FACING_LEFT";

        /// <summary>
        /// Offset keys read by BuildThingFromDataHelper; their text is parsed as a direction and
        /// scaled by half a tile, and both default to "0".
        /// </summary>
        public const string SETTING_FDA_DTN_OFFSET_X = "DTN_OFFSET_X";
        public const string SETTING_FDA_DTN_OFFSET_Y = "DTN_OFFSET_Y";

        /// <summary>
        /// One flag per difficulty, matched in declaration order to OeTuningManager.DIFFICULTY
        /// values 0 to 5 (EASY at 0, MANIAC at 5) by the switch in BuildThingFromDataHelper; all
        /// six default to "T".
        /// </summary>
        public const string SETTING_FDA_BLN_DIFFICULTY_EASY = "BLN_DIFFICULTY_EASY";
        public const string SETTING_FDA_BLN_DIFFICULTY_NORMAL = "BLN_DIFFICULTY_NORMAL";
        public const string SETTING_FDA_BLN_DIFFICULTY_HARD = "BLN_DIFFICULTY_HARD";
        public const string SETTING_FDA_BLN_DIFFICULTY_VERY_HARD = "BLN_DIFFICULTY_VERY_HARD";
        public const string SETTING_FDA_BLN_DIFFICULTY_EXPERT = "BLN_DIFFICULTY_EXPERT";
        public const string SETTING_FDA_BLN_DIFFICULTY_MANIAC = "BLN_DIFFICULTY_MANIAC";

        /// <summary>
        /// Creates one OeInputData per name in strings, appends it to arrayInputData and gives it
        /// the same default bindings, so every input set starts identical. The second argument of
        /// each Setup call is a slot index from 0 to 2. Each action fills its slots with a mix of
        /// keyboard key, gamepad button and axis, in an order that varies per action. An empty
        /// strings list adds nothing, and arrayInputData is only appended to, never cleared.
        /// </summary>
        public override void DefaultBindings(OeList<string> strings, OeList<OeInputData> arrayInputData)
        {
            // Each name becomes both the OeInputData's identity and the name passed as the third
            // argument to every Setup call for that entry.
            for (int i = 0; i < strings.Count; i++)
            {
                string s = strings[i];
                OeInputData id = new OeInputData(s);
                // The new entry goes into the output list before its bindings are set; the Setup
                // calls that follow configure id itself.
                arrayInputData.Add(id);
                // The three attack actions share one layout: key in slot 0, button in slot 1, axis
                // in slot 2. GAME_A uses Z, RightShoulder and axis 5 with sign +1. GAME_X and
                // GAME_B both use axis 2 with opposite signs (-1 and +1), so one axis drives two
                // actions by direction. These lines hold several calls each, so the binding for
                // one action may sit on the line of another.
                OeInputPlayer.SetupKey(id, 0, s, "GAME_A", Keys.Z);				OeInputPlayer.SetupButton(id, 1,   s, "GAME_A", Buttons.RightShoulder);
				// GAME_X is keyed to X and to the gamepad's X button, both in the same slot order
				// as GAME_A.
				OeInputPlayer.SetupAxis(  id, 2,   s, "GAME_A", 5, 1 );				OeInputPlayer.SetupKey(id, 0, s, "GAME_X", Keys.X);				OeInputPlayer.SetupButton(id, 1,   s, "GAME_X", Buttons.X);
				OeInputPlayer.SetupAxis(  id, 2,   s, "GAME_X", 2, -1 );				OeInputPlayer.SetupKey(id, 0, s, "GAME_B", Keys.C);				OeInputPlayer.SetupButton(id, 1,   s, "GAME_B", Buttons.A);
				// GAME_START gets only a key (Back) in slot 0 and a button (Start) in slot 1; slot
				// 2 is not set for it here.
				OeInputPlayer.SetupAxis(  id, 2,   s, "GAME_B", 2, 1 );				OeInputPlayer.SetupKey(id, 0, s, "GAME_START", Keys.Back);				OeInputPlayer.SetupButton(id, 1,   s, "GAME_START", Buttons.Start);
				// The four stick directions swap the order used above: key in slot 0, axis in slot
				// 1, D-pad button in slot 2. Up and down share axis 1 with signs +1 and -1, and
				// right and left share axis 0 with +1 and -1. Reversing a sign therefore swaps the
				// two directions on that axis.
				OeInputPlayer.SetupKey(id, 0, s, "GAME_LS_UP", Keys.Up);
				OeInputPlayer.SetupAxis(  id, 1,   s, "GAME_LS_UP", 1, 1 );
				OeInputPlayer.SetupButton(id, 2,   s, "GAME_LS_UP", Buttons.DPadUp);
				OeInputPlayer.SetupKey(id, 0, s, "GAME_LS_RIGHT", Keys.Right);
				OeInputPlayer.SetupAxis(  id, 1,   s, "GAME_LS_RIGHT", 0, 1 );
				OeInputPlayer.SetupButton(id, 2,   s, "GAME_LS_RIGHT", Buttons.DPadRight);
				OeInputPlayer.SetupKey(id, 0, s, "GAME_LS_DOWN", Keys.Down);
				OeInputPlayer.SetupAxis(  id, 1,   s, "GAME_LS_DOWN", 1, -1 );
				OeInputPlayer.SetupButton(id, 2,   s, "GAME_LS_DOWN", Buttons.DPadDown);
				OeInputPlayer.SetupKey(id, 0, s, "GAME_LS_LEFT", Keys.Left);
				OeInputPlayer.SetupAxis(  id, 1,   s, "GAME_LS_LEFT", 0, -1 );
				OeInputPlayer.SetupButton(id, 2,   s, "GAME_LS_LEFT", Buttons.DPadLeft);
                // Menu actions reuse inputs from the game actions. Z is bound to both GAME_A and
                // GAME_MENU_SELECT, X to both GAME_X and GAME_MENU_BACK, and Buttons.A to both
                // GAME_B and GAME_MENU_SELECT. Changing one of these calls does not move the
                // other. GAME_MENU_SELECT fills slot 2 with a second key, Enter, instead of an
                // axis.
                OeInputPlayer.SetupKey(id, 0, s, "GAME_MENU_SELECT", Keys.Z);
                OeInputPlayer.SetupButton(id, 1, s, "GAME_MENU_SELECT", Buttons.A);
                OeInputPlayer.SetupKey(id, 2, s, "GAME_MENU_SELECT", Keys.Enter);
                // GAME_MENU_BACK, like GAME_START, fills only slots 0 and 1.
                OeInputPlayer.SetupKey(id, 0, s, "GAME_MENU_BACK", Keys.X);
                OeInputPlayer.SetupButton(id, 1, s, "GAME_MENU_BACK", Buttons.B);
            }
        }

        /// <summary>
        /// Appends a pair to the music list or the sound-effect list for each entry. Neither list
        /// is cleared first, so calling this twice repeats every entry, and the order of the Add
        /// calls is the order of each list. The first string of each pair is readable text with
        /// spaces; the second is a camel-case identifier. Many titles use words the identifier does
        /// not contain, so look entries up by identifier, not by title.
        /// </summary>
        public override void SetupMusicAndSfxList(OeList<OeStringPair> music, OeList<OeStringPair> sfx)
        {
            #region Music

            // Twenty-seven music entries: six identifiers carry the mapTheme prefix and the other
            // twenty-one miscTheme; a title alone does not show which prefix its entry uses.
            music.Add(new OeStringPair("Main Menu",                     "miscThemeMainMenu"));
            music.Add(new OeStringPair("Welcome Back",                  "miscThemeIntro"));
            music.Add(new OeStringPair("Mission Briefing",              "miscThemePlanetScreen"));
            music.Add(new OeStringPair("Under Aquario",                 "mapThemeOcean"));
            music.Add(new OeStringPair("Mini Boss",                     "miscThemeMiniBoss"));
            music.Add(new OeStringPair("Guardian of the Sea",           "miscThemeBossOcean"));
            // "Flight though Floreau" pairs with mapThemeFloral, so this title and identifier
            // share no word.
            music.Add(new OeStringPair("Flight though Floreau",         "mapThemeFloral"));
            music.Add(new OeStringPair("Her Royal Majesty",             "miscThemeBossFloral"));
            music.Add(new OeStringPair("Invading Bassor",               "mapThemeBase"));
            music.Add(new OeStringPair("Brain of Bassor",               "miscThemeBossBase"));
            music.Add(new OeStringPair("Scouting Aris",                 "mapThemeDesert"));
            music.Add(new OeStringPair("Junk Commander",                "miscThemeBossDesert"));
            music.Add(new OeStringPair("Biostation",                    "mapThemeSpace"));
            music.Add(new OeStringPair("Final Corridors",               "miscThemeFinalHallway"));
            music.Add(new OeStringPair("Reanimator",                    "miscThemeBossMemory"));
            music.Add(new OeStringPair("Defense System",                "miscThemeBossDefense"));
            music.Add(new OeStringPair("Heart of Biostation",           "miscThemeBossHeart"));
            music.Add(new OeStringPair("Escape",                        "miscThemeEscapeSequence"));
            music.Add(new OeStringPair("Parasite Leader",               "miscThemeBossLeader"));
            music.Add(new OeStringPair("Striker Comes Home",            "miscThemeOutro1cc"));
            music.Add(new OeStringPair("Credits",                       "miscThemeCredits"));
            music.Add(new OeStringPair("Where is Striker",              "miscThemeOutroBad"));
            music.Add(new OeStringPair("Striker Located",               "miscThemeOutro"));
            music.Add(new OeStringPair("Boss Rush Chamber",             "mapThemeBossRush"));
            music.Add(new OeStringPair("Game Over",                     "miscThemeContinueScreen"));
            music.Add(new OeStringPair("Core",                          "miscThemeGetCore"));
            music.Add(new OeStringPair("Mission Results",               "miscThemeResults"));

            #endregion
            #region Sfx

            // Two hundred and five sound-effect entries. Identifiers start with a group prefix
            // such as boss, mini, enemy, object, gen, score, menu, player, misc or movie, and most
            // entries with the same prefix sit together.
            sfx.Add(new OeStringPair("Boss Intro Shing",                "bossIntroShing"));
            sfx.Add(new OeStringPair("Crab Direct",                     "bossCrabDirect"));
            sfx.Add(new OeStringPair("Crab Laser Charge",               "bossCrabLaserCharging"));
            sfx.Add(new OeStringPair("Crab Laser Horizontal",           "bossCrabLaserFireMoveHorizontal"));
            sfx.Add(new OeStringPair("Crab Laser Vertical",             "bossCrabLaserFireMoveVertical"));
            sfx.Add(new OeStringPair("Crab Sparkler",                   "bossCrabSparkler"));
            sfx.Add(new OeStringPair("Crab Targeted",                   "bossCrabTargeted"));
            sfx.Add(new OeStringPair("Beetle Buster",                   "bossBeetleBusterFire"));
            sfx.Add(new OeStringPair("Beetle Lay Egg",                  "bossBeetleLayEgg"));
            sfx.Add(new OeStringPair("Beetle Spin Charge",              "bossBeetleSpinCharging"));
            sfx.Add(new OeStringPair("Beetle Spin Fire",                "bossBeetleSpinFire"));
            sfx.Add(new OeStringPair("Skull Beam Fire",                 "bossSkullBeamFire"));
            sfx.Add(new OeStringPair("Skull Circle Fire",               "bossSkullCircleFire"));
            sfx.Add(new OeStringPair("Skull Eye Pop Out",               "bossSkullEyePopOut"));
            sfx.Add(new OeStringPair("Skull Eye Shut Down",             "bossSkullEyeShutDown"));
            sfx.Add(new OeStringPair("Skull Eye Turn On",               "bossSkullEyeTurnOn"));
            sfx.Add(new OeStringPair("Skull Rope Fire",                 "bossSkullRopeFire"));
            sfx.Add(new OeStringPair("Skull Rope Prompt",               "bossSkullRopeTelegraph"));
            sfx.Add(new OeStringPair("Skull Spit Prompt",               "bossSkullSpitTelegraph"));
            sfx.Add(new OeStringPair("Skull Wall Solidify",             "bossSkullWallSolidify"));
            sfx.Add(new OeStringPair("Skull Wind",                      "bossSkullWind"));
            sfx.Add(new OeStringPair("Skull Tracker Despawn",           "bossTrackerDespawn"));
            sfx.Add(new OeStringPair("Champ Bomb Launch",               "bossChampBombLaunch"));
            sfx.Add(new OeStringPair("Champ Dash",                      "bossChampDashDash"));
            sfx.Add(new OeStringPair("Champ Dash Fire",                 "bossChampDashFire"));
            sfx.Add(new OeStringPair("Champ Diamond Fire",              "bossChampDiamondFire"));
            sfx.Add(new OeStringPair("Champ L Bomb Alarm",              "bossChampLargeBombAlarm"));
            sfx.Add(new OeStringPair("Champ L Bomb Explode",            "bossChampLargeBombExplosion"));
            sfx.Add(new OeStringPair("Champ Sidewinder",                "bossChampSidewinderFire"));
            sfx.Add(new OeStringPair("Champ Vortex",                    "bossChampVortexFire"));
            sfx.Add(new OeStringPair("Champ Vortex Prompt",             "bossChampVortexTelegraph"));
            sfx.Add(new OeStringPair("Champ Vortex Wind Up",            "bossChampVortexWindup"));
            // Titles starting "Reanimator" map to bossMemory identifiers, just as the "Reanimator"
            // music title maps to miscThemeBossMemory.
            sfx.Add(new OeStringPair("Reanimator Revert",               "bossMemoryRevertToOrb"));
            sfx.Add(new OeStringPair("Reanimator Spheroid",             "bossMemorySpheroidShot"));
            sfx.Add(new OeStringPair("Reanimator Transform",            "bossMemoryTransform"));
            sfx.Add(new OeStringPair("Defense Bomb Fire",               "bossDefenseBombFire"));
            sfx.Add(new OeStringPair("Defense Bouncer Bounce",          "bossDefenseBouncerBounce"));
            sfx.Add(new OeStringPair("Defense Bouncer Fire",            "bossDefenseBouncerFire"));
            sfx.Add(new OeStringPair("Defense Circle Fire",             "bossDefenseCircleFire"));
            sfx.Add(new OeStringPair("Defense Get Shield",              "bossDefenseGetShield"));
            sfx.Add(new OeStringPair("Defense Punch Back Up",           "bossDefensePunchLockBackUp"));
            sfx.Add(new OeStringPair("Defense Punch Slam",              "bossDefensePunchSlam"));
            sfx.Add(new OeStringPair("Defense Punch Prompt",            "bossDefensePunchTelegraph"));
            sfx.Add(new OeStringPair("Defense Roller Shoot",            "bossDefenseRollerShoot"));
            sfx.Add(new OeStringPair("Defense Roller Spawn",            "bossDefenseRollerSpawn"));
            // "Heart" entries map to bossHeart identifiers; the switch entries share a
            // bossHeartSwitch prefix and differ only in their suffix.
            sfx.Add(new OeStringPair("Heart Beat",                      "bossHeartBeatNormal"));
            sfx.Add(new OeStringPair("Heart Beat Shielded",             "bossHeartBeatShielded"));
            sfx.Add(new OeStringPair("Heart Ghost Prompt",              "bossHeartGhostTelegraph"));
            sfx.Add(new OeStringPair("Heart Laser Fire",                "bossHeartLaserFire"));
            sfx.Add(new OeStringPair("Heart Shield Open",               "bossHeartShieldOpening"));
            sfx.Add(new OeStringPair("Heart Switch Ending",             "bossHeartSwitchEndingAlarm"));
            sfx.Add(new OeStringPair("Heart Switch Healing",            "bossHeartSwitchHealing"));
            sfx.Add(new OeStringPair("Heat Switch Pushed In",           "bossHeartSwitchPushedIn"));
            sfx.Add(new OeStringPair("Heart Switch Reverting",          "bossHeartSwitchRevertToShielding"));
            // "Omega" titles map to bossLeader identifiers, and "Omega Ring Spawn" uses
            // bossLeaderSwordSpawn, so its last word differs as well.
            sfx.Add(new OeStringPair("Omega Barrage Sweep",             "bossLeaderBarrageSweep"));
            sfx.Add(new OeStringPair("Omega Barrier Spawn",             "bossLeaderBlueBarrierSpawn"));
            sfx.Add(new OeStringPair("Omega Final Explosion",           "bossLeaderFinalExplosion"));
            sfx.Add(new OeStringPair("Omega Final Charge",              "bossLeaderFinalExplosionCharging"));
            sfx.Add(new OeStringPair("Omega Head Launch",               "bossLeaderHeadLaunch"));
            sfx.Add(new OeStringPair("Omega Intro Beam Fire",           "bossLeaderIntroBeamFire"));
            sfx.Add(new OeStringPair("Omega Intro Shot Big",            "bossLeaderIntroShotBig"));
            sfx.Add(new OeStringPair("Omega Ring Spawn",                "bossLeaderSwordSpawn"));
            sfx.Add(new OeStringPair("Omega Teleport",                  "bossLeaderTeleport"));
            sfx.Add(new OeStringPair("Boss Death Explosion",            "bossDeathExplosion"));
            // The mini-boss run begins here, with identifiers prefixed mini followed by the boss's
            // group name (Scuttle, Snake, Core, Ant, Demon).
            sfx.Add(new OeStringPair("Scuttle Wall Hit",                "miniScuttleWallHit"));
            sfx.Add(new OeStringPair("Snake Dropshot Fire",             "miniSnakeDropshotFire"));
            sfx.Add(new OeStringPair("Snake Dropshot Hit",              "miniSnakeDropshotHitWall"));
            sfx.Add(new OeStringPair("Snake Spray Fire",                "miniSnakeSprayFire"));
            sfx.Add(new OeStringPair("Snake Underground",               "miniSnakeUnderground"));
            sfx.Add(new OeStringPair("Core Bombard Fire",               "miniCoreBombardLaserFire"));
            sfx.Add(new OeStringPair("Core Bombard Prompt",             "miniCoreBombardTelegraph"));
            sfx.Add(new OeStringPair("Core Circle Firing",              "miniCoreCircleFiring"));
            sfx.Add(new OeStringPair("Core Crawler Flying",             "miniCoreCrawlerFlying"));
            sfx.Add(new OeStringPair("Core Reflect Normal",             "miniCoreReflectNormalShotsFiring"));
            sfx.Add(new OeStringPair("Core Reflect Slow",               "miniCoreSlowFiring"));
            sfx.Add(new OeStringPair("Ant Bomb Spawned",                "miniAntBombSpawned"));
            sfx.Add(new OeStringPair("Ant Reflect Charge",              "miniAntReflectCharge"));
            sfx.Add(new OeStringPair("Ant Reflect Fire",                "miniAntReflectFire"));
            sfx.Add(new OeStringPair("Ant Reflect Prompt",              "miniAntReflectTelegraph"));
            sfx.Add(new OeStringPair("Ant Rotate Charging",             "miniAntRotateCharging"));
            sfx.Add(new OeStringPair("Ant Rotate Fire",                 "miniAntRotateFire"));
            // "Disaster" titles map to miniDemon identifiers.
            sfx.Add(new OeStringPair("Disaster Big Shot",               "miniDemonBigShotFiring"));
            sfx.Add(new OeStringPair("Disaster Bouncer Spawn",          "miniDemonBouncerSpawn"));
            sfx.Add(new OeStringPair("Disaster Orby",                   "miniDemonOrbySpawn"));
            sfx.Add(new OeStringPair("Disaster Final Prompt",           "miniDemonTelegraphFinalAttack"));
            sfx.Add(new OeStringPair("Disaster Final Return",           "miniDemonTelegraphFinalReturn"));
            sfx.Add(new OeStringPair("Disaster Final Roar",             "miniDemonTelegraphFinalReturnRoar"));
            sfx.Add(new OeStringPair("Escape Ship Break",               "miscEscapeShipBreak"));
            sfx.Add(new OeStringPair("Miniboss Explosion",              "genMiniExplosionDeath"));
            // Enemy titles often name something other than the identifier. "General Enemy Aggro"
            // uses enemyBeetleAggro, "Parasite" titles use enemyWalker identifiers, and "Plant
            // Giant" uses enemyStoneGiantAlt.
            sfx.Add(new OeStringPair("General Enemy Aggro",             "enemyBeetleAggro"));
            sfx.Add(new OeStringPair("Health Buddy Death",              "enemyHealthBuddyDeath"));
            sfx.Add(new OeStringPair("Blowfish Puff",                   "enemyBlowfishPuff"));
            sfx.Add(new OeStringPair("Eel Chomp",                       "enemyEelChomp"));
            sfx.Add(new OeStringPair("Jellyfish Move",                  "enemyJellyfishMove"));
            sfx.Add(new OeStringPair("Parasite Enforcer Aggr",          "enemyWalkerHeavyAggro"));
            sfx.Add(new OeStringPair("Plant Giant Roar",                "enemyStoneGiantAltRoar"));
            sfx.Add(new OeStringPair("Plant Giant Rumble",              "enemyStoneGiantAltRumble"));
            sfx.Add(new OeStringPair("Parasite Soldier Aggro",          "enemyWalkerShooterAggro"));
            sfx.Add(new OeStringPair("Rolling Laser",                   "objectRollingLaserBoth"));
            sfx.Add(new OeStringPair("Spike Exploder Alarm",            "objectSpikeExploderAlarm"));
            sfx.Add(new OeStringPair("Missile Launcher",                "enemyMissileLauncherLaunch"));
            sfx.Add(new OeStringPair("Sphere Charging",                 "enemySpheroidKingCharging"));
            sfx.Add(new OeStringPair("Parasite Bomber Siren",           "enemyWalkerExploderSiren"));
            sfx.Add(new OeStringPair("Leaper Growl",                    "enemyLeaperGrowl"));
            sfx.Add(new OeStringPair("Stalker Shoot",                   "enemyStalkerShoot"));
            // "Sniper Shot" uses a gen identifier, genEnemyShotFast, even though it sits among
            // enemy-specific entries.
            sfx.Add(new OeStringPair("Sniper Shot",                     "genEnemyShotFast"));
            sfx.Add(new OeStringPair("Parasite Elite Reflect",          "enemyWalkerRetaliatorReflect"));
            sfx.Add(new OeStringPair("Bio Shield Charge",               "enemySpaceShieldRobotCharge"));
            sfx.Add(new OeStringPair("Bio Shrimp Shot",                 "enemySpaceShrimpShot"));
            sfx.Add(new OeStringPair("Beamed",                          "genBeamed"));
            sfx.Add(new OeStringPair("Enemy Hurt",                      "genEnemyHurt"));
            sfx.Add(new OeStringPair("Enemy Death",                     "genEnemyDeath"));
            sfx.Add(new OeStringPair("Explosion Minor",                 "genExplosionMinor"));
            sfx.Add(new OeStringPair("Explosion Greater",               "genExplosionGreater"));
            sfx.Add(new OeStringPair("Enemy Explosion Minor",           "genEnemyExplosionMinor"));
            sfx.Add(new OeStringPair("Enemy Explosion Death",           "genEnemyExplosionDeath"));
            sfx.Add(new OeStringPair("Enemy Shot Greater",              "genEnemyShotGreater"));
            sfx.Add(new OeStringPair("Enemy Shot Weak",                 "genEnemyShotWeak"));
            sfx.Add(new OeStringPair("Object Destroyed",                "genObjectDestroyed"));
            sfx.Add(new OeStringPair("Object Invulnerable",             "genObjectInvulnerable"));
            sfx.Add(new OeStringPair("Shatter",                         "genShatter"));
            sfx.Add(new OeStringPair("Shing",                           "genShing"));
            sfx.Add(new OeStringPair("Thud",                            "genThud"));
            sfx.Add(new OeStringPair("Thud Big",                        "genThudBig"));
            sfx.Add(new OeStringPair("Door Close",                      "genDoorClose"));
            sfx.Add(new OeStringPair("Door Open",                       "genDoorOpen"));
            sfx.Add(new OeStringPair("Boss Door Close",                 "genBossDoorClose"));
            sfx.Add(new OeStringPair("Boss Door Open",                  "genBossDoorOpen"));
            // Eight key-pickup sounds A to H, then six score sounds A to F; the letter in each
            // title matches the identifier's last letter.
            sfx.Add(new OeStringPair("Key Get A",                       "genKeyGetA"));
            sfx.Add(new OeStringPair("Key Get B",                       "genKeyGetB"));
            sfx.Add(new OeStringPair("Key Get C",                       "genKeyGetC"));
            sfx.Add(new OeStringPair("Key Get D",                       "genKeyGetD"));
            sfx.Add(new OeStringPair("Key Get E",                       "genKeyGetE"));
            sfx.Add(new OeStringPair("Key Get F",                       "genKeyGetF"));
            sfx.Add(new OeStringPair("Key Get G",                       "genKeyGetG"));
            sfx.Add(new OeStringPair("Key Get H",                       "genKeyGetH"));
            sfx.Add(new OeStringPair("Score Get A",                     "scoreGetA"));
            sfx.Add(new OeStringPair("Score Get B",                     "scoreGetB"));
            sfx.Add(new OeStringPair("Score Get C",                     "scoreGetC"));
            sfx.Add(new OeStringPair("Score Get D",                     "scoreGetD"));
            sfx.Add(new OeStringPair("Score Get E",                     "scoreGetE"));
            sfx.Add(new OeStringPair("Score Get F",                     "scoreGetF"));
            // Grade sounds list a normal one first, then D, C, B, A and S in that order.
            sfx.Add(new OeStringPair("Grade Normal",                    "genGradeNormal"));
            sfx.Add(new OeStringPair("Grade D",                         "genGradeD"));
            sfx.Add(new OeStringPair("Grade C",                         "genGradeC"));
            sfx.Add(new OeStringPair("Grade B",                         "genGradeB"));
            sfx.Add(new OeStringPair("Grade A",                         "genGradeA"));
            sfx.Add(new OeStringPair("Grade S",                         "genGradeS"));
            sfx.Add(new OeStringPair("Menu Press Something",            "menuPressSomething"));
            sfx.Add(new OeStringPair("Menu Begin Game",                 "menuBeginGame"));
            sfx.Add(new OeStringPair("Menu Confirm",                    "menuConfirm"));
            sfx.Add(new OeStringPair("Menu Decline",                    "menuDecline"));
            sfx.Add(new OeStringPair("Menu Up",                         "menuUp"));
            sfx.Add(new OeStringPair("Menu Down",                       "menuDown"));
            sfx.Add(new OeStringPair("Menu Pause",                      "menuPause"));
            sfx.Add(new OeStringPair("Return To Main Menu",             "menuReturnToMainMenu"));
            // "Player Power Down" uses genPowerDown and "Player Power Up" uses playerWeaponGet, so
            // this pair sits under two different prefixes.
            sfx.Add(new OeStringPair("Player Power Down",               "genPowerDown"));
            sfx.Add(new OeStringPair("Player Power Up",                 "playerWeaponGet"));
            sfx.Add(new OeStringPair("Player Max Power",                "playerMaxPower"));
            sfx.Add(new OeStringPair("Player Heal",                     "playerHeal"));
            sfx.Add(new OeStringPair("Player Full Heal",                "playerFullHeal"));
            sfx.Add(new OeStringPair("Life Get",                        "genLifeGet"));
            sfx.Add(new OeStringPair("Multiplier Up",                   "genMultUp"));
            sfx.Add(new OeStringPair("Multiplier Max",                  "genMultMax"));
            sfx.Add(new OeStringPair("Clock Tick",                      "genClockTick"));
            sfx.Add(new OeStringPair("Core Spawn",                      "objectCoreSpawn"));
            sfx.Add(new OeStringPair("Core Open",                       "objectCoreOpen"));
            sfx.Add(new OeStringPair("Core Heart Beat",                 "objectCoreHeartBeat"));
            // Player shot sounds come as Normal and Super title pairs, but the identifiers use
            // either Normal/Super or A/B suffixes. "Striker Shot Normal" pairs with playerShotA
            // while its Super partner is playerShotSuper.
            sfx.Add(new OeStringPair("Striker Shot Normal",             "playerShotA"));
            sfx.Add(new OeStringPair("Striker Shot Super",              "playerShotSuper"));
            sfx.Add(new OeStringPair("Ninja Melee Normal",              "playerNinjaMeleeNormal"));
            sfx.Add(new OeStringPair("Ninja Melee Super",               "playerNinjaMeleeSuper"));
            sfx.Add(new OeStringPair("Mini  Shot Normal",               "playerChampShotA"));
            sfx.Add(new OeStringPair("Mini  Shot Super",                "playerChampShotB"));
            sfx.Add(new OeStringPair("Bone Normal",                     "playerSkeletonBoneNormal"));
            sfx.Add(new OeStringPair("Bone Super",                      "playerSkeletonBoneSuper"));
            sfx.Add(new OeStringPair("Parasite Shot Normal",            "playerParasiteShotA"));
            sfx.Add(new OeStringPair("Parasite Shot Super",             "playerParasiteShotB"));
            sfx.Add(new OeStringPair("No Armor Shot Normal",            "playerShibaShotA"));
            sfx.Add(new OeStringPair("No Armor Shot Super",             "playerShibaShotB"));
            // The boost entries are the one ready sound plus three lettered ones, A to C.
            sfx.Add(new OeStringPair("Player Boost Ready",              "playerBoostReady"));
            sfx.Add(new OeStringPair("Player Boost A",                  "playerBoostA"));
            sfx.Add(new OeStringPair("Player Boost B",                  "playerBoostB"));
            sfx.Add(new OeStringPair("Player Boost C",                  "playerBoostC"));
            sfx.Add(new OeStringPair("Player Hurt",                     "playerHurt"));
            sfx.Add(new OeStringPair("Player Critical",                 "playerHealthCritical"));
            sfx.Add(new OeStringPair("Player Death",                    "playerDeath"));
            sfx.Add(new OeStringPair("Player Victory Pose",             "playerVictoryPose"));
            sfx.Add(new OeStringPair("Station Destruction",             "miscBadEndingSequence"));
            // "True End" titles map to movie1CC identifiers, and "Intro" and "Outro" titles map to
            // movieIntro and movieOutro identifiers.
            sfx.Add(new OeStringPair("True End Core Flight",            "movie1CCCoreFlight"));
            sfx.Add(new OeStringPair("True End Foot Land",              "movie1CCFootLand"));
            sfx.Add(new OeStringPair("True End Foot Steps",             "movie1CCFootSteps"));
            sfx.Add(new OeStringPair("True End Medal Sparkle",          "movie1CCMedalSparkle"));
            sfx.Add(new OeStringPair("True End Wink",                   "movie1CCWink"));
            sfx.Add(new OeStringPair("Intro Close Slides",              "movieIntroCloseSlides"));
            sfx.Add(new OeStringPair("Intro End Call",                  "movieIntroEndCall"));
            sfx.Add(new OeStringPair("Intro Slide Change",              "movieIntroSlideChange"));
            sfx.Add(new OeStringPair("Outro Coffin Close",              "movieOutroCoffinClose"));
            sfx.Add(new OeStringPair("Outro Coffin Open",               "movieOutroCoffinOpen"));
            sfx.Add(new OeStringPair("Outro Coffin Teleport",           "movieOutroCoffinTeleport"));
            sfx.Add(new OeStringPair("Outro Found Striker",             "movieOutroFoundStriker"));
            sfx.Add(new OeStringPair("Outro Grabbed",                   "movieOutroGrabbed"));
            sfx.Add(new OeStringPair("Outro Scanning",                  "movieOutroSearchForStriker"));
            sfx.Add(new OeStringPair("Outro Space",                     "movieOutroSpace"));
            sfx.Add(new OeStringPair("Outro Station Explode",           "movieOutroStationExplode"));

            #endregion
        }

        /// <summary>
        /// Maps an action name to the label shown for it; the ten names handled are exactly the ten
        /// actions bound in DefaultBindings. Any other name returns null. The comparison uses
        /// string.Equals, which is ordinal and case-sensitive, so "game_a" gets null. A null
        /// displayName throws NullReferenceException at the first Equals call, since Equals is
        /// called on it.
        /// </summary>
        public override string ReturnInputDisplayMask(string displayName)
        {
            // The checks run in order and return on the first match. Because the ten names are
            // distinct, the order changes only how many comparisons run: GAME_MENU_BACK needs all
            // ten.
            if (displayName.Equals("GAME_LS_UP"))
            {
                return "UP";
            }
            else if (displayName.Equals("GAME_LS_RIGHT"))
            {
                return "RIGHT";
            }
            else if (displayName.Equals("GAME_LS_DOWN"))
            {
                return "DOWN";
            }
            else if (displayName.Equals("GAME_LS_LEFT"))
            {
                return "LEFT";
            }
            else if (displayName.Equals("GAME_A"))
            {
                // GAME_A, the action bound to Z, RightShoulder and the positive side of axis 5, is
                // shown as the boost attack.
                return "BOOST ATTACK";
            }
            else if (displayName.Equals("GAME_X"))
            {
                // GAME_X and GAME_B, the two actions sharing axis 2 with opposite signs, are shown
                // as the two shooting directions.
                return "SHOOT LEFT";
            }
            else if (displayName.Equals("GAME_B"))
            {
                return "SHOOT RIGHT";
            }
            else if (displayName.Equals("GAME_START"))
            {
                return "PAUSE";
            }
            else if (displayName.Equals("GAME_MENU_SELECT"))
            {
                return "MENU CONFIRM";
            }
            else if (displayName.Equals("GAME_MENU_BACK"))
            {
                return "MENU BACK";
            }

            // Reached for any name outside the ten above.
            return null;
        }

        /// <summary>
        /// Writes the offset settings from one thing's data into offset, then returns a flag taken
        /// from the setting for the current difficulty. The result is true unless the active
        /// difficulty's flag is present and parses otherwise. Things without that flag, and any
        /// DIFFICULTY outside 0 to 5, get true. The offset fields are written only when the X
        /// offset setting exists; otherwise they stay as the caller passed them.
        /// </summary>
        public override bool BuildThingFromDataHelper(OeThingInstance data, OeVector2 offset)
        {
            // Half the engine tile size is the step for one offset unit. tileSize / 2 is integer
            // division, so an odd size drops the remainder: 15 gives a step of 7.
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

            // A null pair is treated as the setting being absent, and then neither offset field is
            // touched.
            OeStringPair stringPair = data.GetSetting(SETTING_FDA_DTN_OFFSET_X);
            if (stringPair != null)
            {
                // The parsed direction is multiplied by half a tile. With a tile size of 16, a
                // parsed direction of -1 gives offset.x = -1 * 8 = -8.
                offset.x = OeUtils.TryParseDirection(stringPair.mValue) * (tileSize / 2);

                // The Y offset is looked up only inside the X branch, so data that holds
                // DTN_OFFSET_Y without DTN_OFFSET_X leaves offset.y unchanged.
                stringPair = data.GetSetting(SETTING_FDA_DTN_OFFSET_Y);
                if (stringPair != null)
                {
                    offset.y = OeUtils.TryParseDirection(stringPair.mValue) * (tileSize / 2);
                }
            }

            // bln stays null when DIFFICULTY matches none of the six cases, which leads to the
            // true default below.
            OeStringPair bln = null;
            // Each difficulty index selects exactly one flag key and the other five are ignored,
            // so each difficulty is controlled on its own. For example, with DIFFICULTY 2 only
            // BLN_DIFFICULTY_HARD is consulted.
            switch (OeTuningManager.DIFFICULTY)
            {
                case 0:
                    bln = data.GetSetting(SETTING_FDA_BLN_DIFFICULTY_EASY);
                    break;

                case 1:
                    bln = data.GetSetting(SETTING_FDA_BLN_DIFFICULTY_NORMAL);
                    break;

                case 2:
                    bln = data.GetSetting(SETTING_FDA_BLN_DIFFICULTY_HARD);
                    break;

                case 3:
                    bln = data.GetSetting(SETTING_FDA_BLN_DIFFICULTY_VERY_HARD);
                    break;

                case 4:
                    bln = data.GetSetting(SETTING_FDA_BLN_DIFFICULTY_EXPERT);
                    break;

                case 5:
                    bln = data.GetSetting(SETTING_FDA_BLN_DIFFICULTY_MANIAC);
                    break;
            }

            // Starting at true means data lacking the active difficulty's flag still yields true.
            bool result = true;
            if (bln != null)
            {
                // The flag's text goes to OeUtils.TryParseBooleanFromChar; the defaults written by
                // AddDefaultThingSettings store "T".
                result = OeUtils.TryParseBooleanFromChar(bln.mValue);
            }
            
            return result;
        }

        /// <summary>
        /// Appends the nine per-thing settings with their default text, in the same key names
        /// BuildThingFromDataHelper reads back. The list is only appended to, so keys already in
        /// pairs are not replaced.
        /// </summary>
        public override void AddDefaultThingSettings(OeList<OeStringPair> pairs)
        {
            // The facing flag starts as "F". Boolean-style settings here store a single character,
            // "T" or "F", matching the character-based parse used for difficulty flags.
            pairs.Add(new OeStringPair(SETTING_FDA_BLN_IS_FACING_LEFT, "F"));
            
            // Both offsets default to "0", the text later parsed by OeUtils.TryParseDirection.
            pairs.Add(new OeStringPair(SETTING_FDA_DTN_OFFSET_X, "0"));
            pairs.Add(new OeStringPair(SETTING_FDA_DTN_OFFSET_Y, "0"));

            // All six difficulty flags default to "T", so the flag read back for any of the six
            // difficulty indices starts as "T".
            pairs.Add(new OeStringPair(SETTING_FDA_BLN_DIFFICULTY_EASY, "T"));
            pairs.Add(new OeStringPair(SETTING_FDA_BLN_DIFFICULTY_NORMAL, "T"));
            pairs.Add(new OeStringPair(SETTING_FDA_BLN_DIFFICULTY_HARD, "T"));
            pairs.Add(new OeStringPair(SETTING_FDA_BLN_DIFFICULTY_VERY_HARD, "T"));
            pairs.Add(new OeStringPair(SETTING_FDA_BLN_DIFFICULTY_EXPERT, "T"));
            pairs.Add(new OeStringPair(SETTING_FDA_BLN_DIFFICULTY_MANIAC, "T"));
        }

        /// <summary>
        /// Builds a new FdMapExtension on each call, passing map and args straight through; nothing
        /// is cached, so every call returns a distinct instance.
        /// </summary>
        public override OeMapExtension CreateCurrentExtension(OeMap map, string[] args)
        {
            return new FdMapExtension(map, args);
        }

        /// <summary>
        /// Returns null for every name and position, so this helper supplies no physics particles;
        /// none of the arguments are used.
        /// </summary>
        public override OePhysicsParticle GetPhysicsParticle(OeMap map, string name, float x, float y)
        {
            return null;
        }

        /// <summary>
        /// Factory from a numeric thing id to a new instance of its class. The thing argument is
        /// not used, and each call allocates a fresh object. Ids are sparse and unordered within
        /// the switch, and any id without a case returns null. Several ids share a class (12 and
        /// 13, 14 and 15, 119 and 171), and 103 returns a plain FdThing. A new id must not repeat
        /// an existing case label, since C# allows no duplicate case labels in one switch.
        /// </summary>
        public override OeThing SelectThing(OeThing thing, int number)
        {
            // The heading comments group cases loosely. Some cases sit under a heading that does
            // not match their class prefix, such as FdThingEnemyWalkerShooter under SYS and boss
            // and mini parts under ENEMY, so find an id by its number rather than by section.
            switch (number)
            {
                // === SYS ================================ //

                case 0:
                    // Id 0 creates FdThingPlayer; 202 and 123 create two other FdThingPlayer
                    // classes.
                    return new FdThingPlayer();

                case 202:
                    return new FdThingPlayerNinjaMelee();

                case 123:
                    return new FdThingPlayerOrbital();

                case 17:
                    return new FdThingSysSpawnEnemy();

                case 18:
                    return new FdThingSysMarker();

                case 22:
                    return new FdThingPlayerSpawn();

                case 37:
                    return new FdThingEnemyWalkerShooter();

                case 59:
                    return new FdThingSysTriggerLoadLevel();

                // Id 103 creates the base FdThing itself rather than a subclass.
                case 103:
                    return new FdThing();

                case 124:
                    return new FdThingSysDebugText();

                case 174:
                    return new FdThingSysTriggerSetScrollingSpeed();

                case 178:
                    return new FdThingSysTriggerMoveFireWall();

                case 179:
                    return new FdThingSysTriggerFinalExplosions();

                case 180:
                    return new FdThingSysTriggerFinalWhiteFade();

                case 181:
                    return new FdThingSysTriggerSetShakeAmount();

                case 183:
                    return new FdThingSysInfoText();

                case 186:
                    return new FdThingSysTriggerLoadThings();

                case 194:
                    return new FdThingSysCreditsController();

                case 195:
                    return new FdThingSysCreditsText();

                case 197:
                    return new FdThingSysCreditsPainting();

                case 201:
                    return new FdThingSysTriggerPlaySfx();

                // Ids 203 and 205 create menu widget classes even though they sit in this section.
                case 203:
                    return new FdThingMenuWidgetAchievement();

                case 204:
                    return new FdThingSysInputText();

                case 205:
                    return new FdThingMenuWidgetLeaderboards();

                // === MENU =============================== //

                case 117:
                    // Menu widgets mix engine classes with the Oe prefix (anchor and binder) and
                    // game classes with the Fd prefix.
                    return new OeThingMenuWidgetAnchor();

                case 118:
                    return new OeThingMenuWidgetBinder();

                case 119:
                    return new FdThingMenuWidgetButton();

                case 120:
                    return new FdThingMenuWidgetDirectionalButton();

                case 121:
                    return new FdThingMenuWidgetText();

                // Id 171 builds the same FdThingMenuWidgetButton class as 119.
                case 171:
                    return new FdThingMenuWidgetButton();

                case 173:
                    return new FdThingMenuWidgetSlider();

                // === OBJECT ============================= //

                case 1:
                    return new FdThingObjectBullet();

                case 4:
                    return new FdThingObjectCrate();

                case 5:
                    return new FdThingObjectCrateBig();

                // Ids 12 and 13 fall through to one case. The id is not passed on, so both produce
                // the same barrel class built the same way.
                case 12:
                case 13:
                    return new FdThingObjectBarrel();

                case 19:
                    return new FdThingObjectTarget();

                case 24:
                    return new FdThingObjectDoor();

                case 25:
                    return new FdThingObjectKey();

                case 26:
                    return new FdThingObjectSpikeBall();

                case 27:
                    return new FdThingObjectLaser();

                case 35:
                    return new FdThingObjectVegetation();

                case 39:
                    return new FdThingObjectBoulder();

                case 41:
                    return new FdThingObjectBoulderAlt();

                case 46:
                    return new FdThingObjectElectricPlate();

                case 48:
                    return new FdThingObjectExplosion();

                case 50:
                    return new FdThingObjectSpikeExploder();

                case 51:
                    return new FdThingObjectLaserDevice();

                case 54:
                    // Ids 54 and 60 use engine classes, OeThingObjectPainting and
                    // OeThingObjectParticleSpawner, rather than game ones.
                    return new OeThingObjectPainting();

                case 57:
                    return new FdThingObjectHealth();

                case 60:
                    return new OeThingObjectParticleSpawner();

                case 68:
                    return new FdThingObjectDesertFlameBlock();

                case 75:
                    return new FdThingObjectDesertLandMine();
                
                case 76:
                    return new FdThingObjectDesertTrapActivator();
                
                case 77:
                    return new FdThingObjectDesertTrapShooter();

                case 85:
                    return new FdThingObjectCore();

                case 95:
                    return new FdThingObjectSpikes();

                case 97:
                    return new FdThingObjectSpaceLandMine();

                case 112:
                    return new FdThingObjectSpaceSpikeExploder();

                case 113:
                    return new FdThingObjectKeyGreen();

                case 114:
                    return new FdThingObjectKeyRed();

                case 115:
                    return new FdThingObjectKeyBlue();

                case 116:
                    return new FdThingObjectDamageOrb();

                case 127:
                    return new FdThingObjectBossBeetleBomb();

                case 131:
                    // Id 131 places FdThingBossSkullWall in the object section rather than with
                    // the other skull parts.
                    return new FdThingBossSkullWall();

                case 167:
                    return new FdThingObjectScore();

                case 168:
                    return new FdThingObjectArrow();

                case 169:
                    return new FdThingObjectRectangleStuff();

                case 170:
                    return new FdThingObjectTriggerBoss();

                case 172:
                    return new FdThingObjectRectangleStuffBoss();

                case 177:
                    return new FdThingObjectFireWall();

                case 182:
                    return new FdThingObjectBossDoor();

                case 184:
                    return new FdThingObjectTeleporter();

                case 185:
                    return new FdThingObjectLevelEnd();

                case 190:
                    return new FdThingObjectTeleporterBuddy();

                case 198:
                    return new FdThingObjectSpecialDoor();

                case 200:
                    return new FdThingObjectBlock();

                // === BOSS =============================== //

                case 7:
                    // Boss ids run from 7 to 10 and from 125 upward. Parts of a boss, such as the
                    // rocket, claw, eye and tracker, get ids of their own.
                    return new FdThingBossSquid();

                case 8:
                    return new FdThingBossOldCrab();

                case 9:
                    return new FdThingBossOldCrabRocket();

                case 10:
                    return new FdThingBossOldCrabClaw();

                case 125:
                    return new FdThingBossBeetle();

                case 126:
                    return new FdThingBossCrab();

                case 128:
                    return new FdThingBossSkull();

                case 129:
                    return new FdThingBossSkullEye();

                case 130:
                    return new FdThingBossSkullTracker();

                case 133:
                    return new FdThingBossChampion();

                case 136:
                    return new FdThingBossChampionFire();

                case 138:
                    return new FdThingBossChampionSucker();

                case 139:
                    return new FdThingBossMemory();

                case 140:
                    return new FdThingBossMemorySpinner();

                case 141:
                    return new FdThingBossDefense();

                case 142:
                    return new FdThingBossDefenseBouncer();

                case 143:
                    return new FdThingBossDefenseShieldOrb();

                case 144:
                    return new FdThingBossDefenseRoller();

                case 145:
                    return new FdThingBossDefenseBomb();

                case 146:
                    return new FdThingBossDefenseCircle();

                case 147:
                    return new FdThingBossHeart();

                case 148:
                    return new FdThingBossHeartLaserDevice();

                case 187:
                    return new FdThingBossLeader();

                case 188:
                    return new FdThingBossLeaderBoulder();

                case 189:
                    return new FdThingBossLeaderSpinner();

                case 191:
                    return new FdThingBossLeaderRedBarrier();

                case 192:
                    return new FdThingBossLeaderRedBarrierAlt();

                case 193:
                    return new FdThingBossLeaderBlueBarrier();

                case 196:
                    return new FdThingBossDefenseFake();

                // === ENEMY ============================== //

                case 2:
                    return new FdThingEnemyWalker();

                case 3:
                    return new FdThingEnemyWalkerHeavy();

                case 6:
                    return new FdThingEnemyShooter();

                case 11:
                    return new FdThingEnemySimSoldier();

                case 14:
                // Ids 14 and 15 share FdThingEnemySeashell the same way 12 and 13 share the
                // barrel.
                case 15:
                    return new FdThingEnemySeashell();

                case 16:
                    return new FdThingEnemySimSoldierGrav();

                case 20:
                    return new FdThingEnemySpawner();

                case 21:
                    return new FdThingEnemySimSoldierSnipe();

                case 23:
                    return new FdThingEnemyTurret();

                case 28:
                    return new FdThingEnemyShrimp();

                case 29:
                    return new FdThingEnemyEel();

                case 30:
                    return new FdThingEnemyJellyFish();

                case 31:
                    return new FdThingEnemySpider();

                case 32:
                    return new FdThingEnemyTurretLaser();

                case 33:
                    return new FdThingEnemyPlantHide();

                case 34:
                    return new FdThingEnemyBeetle();

                case 36:
                    return new FdThingEnemyLongLegs();

                case 38:
                    return new FdThingEnemyStoneGiant();

                case 40:
                    return new FdThingEnemyStoneGiantAlt();

                case 42:
                    return new FdThingEnemyMissileLauncher();

                case 43:
                    return new FdThingEnemyMissile();

                case 44:
                    return new FdThingEnemyOrbiter();

                case 45:
                    return new FdThingEnemyOrbiterOrb();

                case 47:
                    return new FdThingEnemyShieldRobot();

                case 49:
                    return new FdThingEnemyRocketSoldier();

                case 52:
                    return new FdThingEnemySpheroidKing();

                case 53:
                    return new FdThingEnemySpheroid();

                case 55:
                    return new FdThingEnemyTurretSpinner();

                case 56:
                    return new FdThingEnemyHealthBuddy();

                case 58:
                    return new FdThingEnemyBoxRobot();

                case 61:
                    return new FdThingEnemyWalkerExploder();

                case 62:
                    return new FdThingEnemyHoverTank();

                case 63:
                    return new FdThingEnemyTurretTargeter();

                case 64:
                    return new FdThingEnemyJetpackRobot();

                case 65:
                    return new FdThingEnemyDesertStalker();

                case 66:
                    return new FdThingEnemyDesertShroom();

                case 67:
                    return new FdThingEnemyDesertSpore();

                case 69:
                    return new FdThingEnemyDesertArcBat();

                case 70:
                    return new FdThingEnemyDesertLeaper();

                case 71:
                    return new FdThingEnemyDesertSniper();

                case 72:
                    return new FdThingEnemyDesertInsect();

                case 73:
                    return new FdThingEnemyDesertDefenseOrb();

                case 74:
                    return new FdThingEnemyDesertSineWaver();

                case 78:
                    return new FdThingEnemyDesertHoverCaravan();

                case 79:
                    return new FdThingEnemyDesertScorpion();

                case 80:
                    return new FdThingEnemyDesertAmbusher();

                case 81:
                    return new FdThingEnemySpaceLeech();

                case 82:
                    return new FdThingEnemyHunter();

                case 83:
                    return new FdThingEnemySpaceBallRobot();

                case 84:
                    return new FdThingEnemyBlowFish();

                case 86:
                    // Ids 86, 87 and 88 create FdThingEnemyTemplate6, 7 and 8 in that order; the
                    // digit in the class name is not the id.
                    return new FdThingEnemyTemplate6();

                case 87:
                    return new FdThingEnemyTemplate7();

                case 88:
                    return new FdThingEnemyTemplate8();

                case 89:
                    return new FdThingEnemyWalkerBee();

                case 90:
                    return new FdThingEnemyWalkerRetaliator();

                case 91:
                    return new FdThingEnemySpaceTurret();

                case 92:
                    return new FdThingEnemySpaceSeashell();

                case 93:
                    return new FdThingEnemySpaceShrimp();

                case 94:
                    return new FdThingEnemySpaceJellyFish();

                case 96:
                    return new FdThingEnemySpaceSniper();

                case 98:
                    return new FdThingEnemySpaceHybrid();

                case 99:
                    return new FdThingEnemySpaceShieldRobot();

                case 100:
                    return new FdThingEnemySpaceBeetle();

                case 101:
                    return new FdThingEnemySpaceWalkerSpawner();

                case 102:
                    return new FdThingEnemySpaceAttacker();

                case 104:
                    return new FdThingEnemySpaceRedCell();

                case 105:
                    return new FdThingEnemyWalkerDropper();

                case 106:
                    return new FdThingEnemySpaceWhiteCell();

                case 107:
                    return new FdThingEnemySpaceWhiteCellMini();

                case 108:
                    return new FdThingEnemySpaceHoverTank();

                case 109:
                    return new FdThingEnemySpaceAmbusher();

                case 110:
                    return new FdThingEnemySpaceAvoider();

                case 111:
                    return new FdThingEnemySpaceSpheroidKing();

                case 122:
                    return new FdThingEnemyTester();

                case 132:
                    // From here on this section also holds FdThingBoss and FdThingMini classes,
                    // not only FdThingEnemy ones.
                    return new FdThingBossCrabBubble();
                    
                case 134:
                    return new FdThingBossChampionSmallBomb();
                    
                case 135:
                    return new FdThingBossChampionLargeBomb();
                    
                case 137:
                    return new FdThingBossChampionSidewinder();
                    
                case 149:
                    return new FdThingBossHeartSwitch();
                    
                case 150:
                    return new FdThingBossHeartTurret();
                    
                case 151:
                    return new FdThingBossHeartGhost();
                    
                case 152:
                    return new FdThingMiniScuttle();
                    
                case 153:
                    return new FdThingMiniScuttleShell();
                    
                case 154:
                    return new FdThingMiniSnake();
                    
                case 155:
                    return new FdThingMiniSnakeDropshot();
                    
                case 156: 
                    return new FdThingMiniCore();
                    
                case 157:
                    return new FdThingMiniCoreCrawler();
                    
                case 158:
                    return new FdThingMiniCoreOrb();
                    
                case 159:
                    return new FdThingMiniAnt();
                    
                case 160:
                    return new FdThingMiniAntRoller();
                    
                case 161:
                    return new FdThingMiniAntBeam();
                    
                case 162:
                    return new FdThingMiniAntBomb();
                    
                case 163:
                    return new FdThingMiniDemon();
                    
                case 164:
                    return new FdThingMiniDemonWall();
                    
                case 165:
                    return new FdThingMiniDemonOrby();
                    
                case 166:
                    return new FdThingMiniDemonBouncer();
                    
                case 175:
                    return new FdThingEnemyWalkerSin();
                    
                case 176:
                    return new FdThingMiniCoreBlank();
                    
                case 199:
                    return new FdThingEnemySpaceFinalShip();
                    
                // Any unlisted id, such as -1 or 206, returns null instead of throwing.
                default:
                    return null;
            }
        }
    }
}
