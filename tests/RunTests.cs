using System.IO;
using System.Linq;
using System.Reflection;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Thing;
using FutureDeathArena;
using FutureDeathArena.Thing;
using FutureDeathArena.Thing.Enemy;
using FutureDeathArena.Thing.Object;
using FutureDeathArena.Thing.Sys;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class RunTests
    {
        private static OeThing FindThing(string name)
        {
            return GameRunner.GetThings(thing => thing.Get_Name() == name).FirstOrDefault();
        }

        /// <summary>
        /// Starts level 0 in single planet mode with LT. STRIKER and steps until the player is
        /// in play.
        /// </summary>
        private static FdThingPlayer StartLevelZero()
        {
            FdGameStatus.CURRENT_GAME_MODE = FdGameStatus.GAME_MODE_SINGLE_PLANET;
            FdGameStatus.CURRENT_PLAYER_TYPE = 0;
            GameRunner.LoadMap("0");
            GameRunner.StepUntil(() => GameRunner.GetState() == 0, 30);
            return GameRunner.GetExtension().GetFdPlayer();
        }

        /// <summary>
        /// Level 0 on the shipped data: the wipe and READY end with the player in play; touching
        /// the core in the second room clears the level into mission grading, which keeps the
        /// run's best in the save.
        /// </summary>
        [Fact]
        public void PlayerSpawnsInLevelZeroAndTheCoreLeadsToGrading()
        {
            GameRunner.Run(() =>
            {
                OeThing player = StartLevelZero();
                Assert.NotNull(player);

                // The core is a permanent thing of the second room, so it exists once the
                // player is there, and it can be taken after its 240 frames of blinking.
                player.Get_Body().ForcePosition(33 * 16, 14 * 16);
                OeThing core = null;
                GameRunner.StepUntil(() => (core = FindThing("OBJECT_CORE")) != null, 30);
                GameRunner.Step(250);
                player.Get_Body().ForcePosition(core.Get_X(), core.Get_Y());
                GameRunner.StepUntil(() => GameRunner.GetState() == 800, 30);
                FdScoreSaveData best = GameRunner.GetExtension().GetFdSaveData().GetScoreData("0", 0, FdGameStatus.GAME_MODE_SINGLE_PLANET, OeTuningManager.DIFFICULTY);
                Assert.True(best.TIME > 0);
            });
        }

        /// <summary>
        /// A walker's touch costs one health; then the ship is safe for its invincibility frames
        /// while the walker stays on it, and the lost HUD cell plays back to its empty frame, a
        /// different image from a full cell.
        /// </summary>
        [Fact]
        public void WalkerTouchCostsOneHealthThenTheShipIsSafe()
        {
            GameRunner.Run(() =>
            {
                FdThingPlayer player = StartLevelZero();
                OeThing walker = FindThing("ENEMY_WALKER");
                player.Get_Body().ForcePosition(walker.Get_X(), walker.Get_Y());
                GameRunner.StepUntil(() => player.mHealth < player.mMaxHealth, 10);
                int health = player.mHealth;
                Assert.Equal(player.mMaxHealth - 1, health);
                int safeFrames = player.Get_GlobalTuningAsInt("FRAMES_INVINCIBLE_LENGTH");
                for (int i = 0; i < safeFrames; i++)
                {
                    player.Get_Body().ForcePosition(walker.Get_X(), walker.Get_Y());
                    GameRunner.Step(1);
                }
                Assert.Equal(health, player.mHealth);

                OeAnimation[] cells = (OeAnimation[])typeof(FdThingPlayer).GetField("_mHealthCells", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.Equal(0, cells[health].GetCurrentFrame());
                Assert.Equal(cells[0].GetFrameLimit(), cells[0].GetCurrentFrame());
                Assert.NotEqual(File.ReadAllBytes("data/gfx/game/hudHealthCell_00.png"), File.ReadAllBytes("data/gfx/game/hudHealthCell_02.png"));
            });
        }

        /// <summary>
        /// Builds a thing above the player as a level places it, with one setting given.
        /// </summary>
        private static OeThing Place(OeThing player, string name, string key, string value)
        {
            OeThingInstance instance = new OeThingInstance();
            instance.mName = name;
            instance.mArraySettingsData.Add(new OeStringPair(key, value));
            instance.SetupSettings();
            return GameRunner.GetMap().BuildThing(player.Get_X(), player.Get_Y() - 64, true, instance, name, null);
        }

        /// <summary>
        /// Placed things start from their level settings: a spinner set to face right aims its
        /// first shot at 0 degrees, and a core set to the skull variant shows the skull.
        /// </summary>
        [Fact]
        public void PlacedThingsStartFromTheirSettings()
        {
            GameRunner.Run(() =>
            {
                FdThingPlayer player = StartLevelZero();
                FdThingEnemyTurretSpinner spinner = (FdThingEnemyTurretSpinner)Place(player, "ENEMY_TURRET_SPINNER", "INT_DIRECTION_X", "1");
                Assert.Equal(0f, spinner.mDegree);
                OeThing core = Place(player, "OBJECT_CORE", "INT_WHICH_CORE", "7");
                Assert.Equal(FdSpriteObjectCore.IMAGE_SKULL, core.Get_CurrentImagePhase(FdSpriteObjectCore.LAYER_BASIC));
            });
        }

        /// <summary>
        /// On Easy the heart boss, once its intro is over, keeps its health until the player
        /// hits it, so the fight is played.
        /// </summary>
        [Fact]
        public void HeartBossOnEasyKeepsItsHealth()
        {
            GameRunner.Run(() =>
            {
                FdThingPlayer player = StartLevelZero();
                OeTuningManager.ChangeDifficulty(0);
                FdThing boss = (FdThing)player.Do_BuildSummon(player.Get_X() + 64, player.Get_Y() - 64, true, null, "BOSS_HEART");
                player.Do_AddSummon(boss);
                GameRunner.Step(300);
                Assert.Equal(1f, boss.Get_Kit().GetHealthPercentage());
            });
        }
    }
}
