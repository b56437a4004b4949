using System.Linq;
using FutureDeathArena;
using FutureDeathArena.Thing.Sys;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class CreditsTests
    {
        /// <summary>
        /// CREDITS on the shipped data: the controller builds every line, the painting and the
        /// cast of the roll, and once the last line has left the screen it loads its next map,
        /// the final grading, which with no ranks goes on to the main menu. The roll is sped up
        /// to take a couple of hundred frames.
        /// </summary>
        [Fact]
        public void CreditsRollToTheMainMenu()
        {
            GameRunner.Run(() =>
            {
                FdGameStatus.Current().Reset();
                GameRunner.LoadMap("CREDITS");
                FdThingSysCreditsController controller = null;
                GameRunner.StepUntil(() =>
                {
                    controller = (FdThingSysCreditsController)GameRunner.GetThings(thing => thing is FdThingSysCreditsController).FirstOrDefault();
                    return controller != null && controller.mHasRunFirstFrame;
                }, 30);
                controller.mScrollSpeed = 40f;
                GameRunner.StepUntil(() => GameRunner.GetMapName() == "MAINMENU", 120);
            });
        }
    }
}
