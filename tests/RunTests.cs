using AlreNo.Collections;
using AlreNo.Resources;
using AlreNo.Thing;
using FutureDeathArena;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class RunTests
    {
        private static OeThing FindThing(string name)
        {
            OeList<OeThing> things = GameRunner.GetMap().GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                if (things[i].Get_Name() == name)
                {
                    return things[i];
                }
            }
            return null;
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
                FdGameStatus.CURRENT_GAME_MODE = FdGameStatus.GAME_MODE_SINGLE_PLANET;
                FdGameStatus.CURRENT_PLAYER_TYPE = 0;
                GameRunner.LoadMap("0");
                GameRunner.StepUntil(() => GameRunner.GetState() == 0, 30);
                OeThing player = GameRunner.GetExtension().GetFdPlayer();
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
    }
}
