using FutureDeathArena;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class AdventureTests
    {
        /// <summary>
        /// INTRO on the shipped data: its movie plays to its end and the level loads its next
        /// map, the first mission info screen.
        /// </summary>
        [Fact]
        public void IntroMoviePlaysToTheFirstInfoScreen()
        {
            GameRunner.Run(() =>
            {
                FdGameStatus.CURRENT_GAME_MODE = FdGameStatus.GAME_MODE_ARCADE;
                FdGameStatus.CURRENT_PLAYER_TYPE = 0;
                FdGameStatus.IS_MOD_SKIP_INTRO = false;
                FdGameStatus.IS_MOD_SKIP_INFO_SCREENS = false;
                GameRunner.LoadMap("INTRO");
                Assert.Equal(400, GameRunner.GetState());
                GameRunner.StepUntil(() => GameRunner.GetMapName() == "INFO0", 60);
                GameRunner.Step(1);
                Assert.Equal(500, GameRunner.GetState());
            });
        }
    }
}
