using System.Linq;
using AlreNo.Thing;
using FutureDeathArena;
using FutureDeathArena.Thing.Sys;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class CharacterPreviewTests
    {
        /// <summary>
        /// Hovering a character on the character page spawns its ship and rows of walkers; the
        /// ship's demo attack clears every row before it reaches the ship (a touch on the menu
        /// would fail the test with the game's fault). THE NINJA's slash loops while the demo
        /// attacks and is put away once it stops; LIL CHAMP's shots burst over all three rows.
        /// </summary>
        [Theory]
        [InlineData("2")]
        [InlineData("3")]
        public void PreviewClearsEveryRowOfWalkers(string character)
        {
            GameRunner.Run(() =>
            {
                GameRunner.LoadMap("MAINMENU");
                GameRunner.StepUntil(() => GameRunner.GetState() == 200, 30);
                FdGameSaveData save = GameRunner.GetExtension().GetFdSaveData();
                bool wasUnlocked = save.mIsStuffUnlockedEarly;
                save.mIsStuffUnlockedEarly = true;
                try
                {
                    FdThingMenuWidgetButton page = (FdThingMenuWidgetButton)GameRunner.GetThings(thing => thing is FdThingMenuWidgetButton).First();
                    page.ActionGoToAnchor("CHARACTER");
                    GameRunner.Step(5);
                    foreach (OeThing thing in GameRunner.GetThings(candidate => candidate is FdThingMenuWidgetButton button && button.mButtonAction == FdThingMenuWidget.FDA_SELECT_CHARACTER && button.mDataOne == character))
                    {
                        ((FdThingMenuWidgetButton)thing).Select();
                    }
                    string shipName = FdGameStatus.GetPlayerThingName(int.Parse(character));
                    GameRunner.StepUntil(() => Count(shipName) == 1, 30);
                    Assert.Equal(12, Count("ENEMY_WALKER"));

                    GameRunner.Step(400);
                    Assert.Equal(0, Count("ENEMY_WALKER"));
                    foreach (OeThing thing in GameRunner.GetThings(candidate => true))
                    {
                        if (thing is FdThingPlayer ship)
                        {
                            Assert.Equal(ship.mMaxHealth, ship.mHealth);
                        }
                        if (thing is FdThingPlayerNinjaMelee melee)
                        {
                            Assert.False(melee.mIsActive);
                        }
                    }
                }
                finally
                {
                    save.mIsStuffUnlockedEarly = wasUnlocked;
                }
            });
        }

        private static int Count(string name)
        {
            return GameRunner.GetThings(thing => thing.Get_Name() == name).Count;
        }
    }
}
