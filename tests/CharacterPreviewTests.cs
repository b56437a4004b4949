using AlreNo.Collections;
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
                    OeList<OeThing> things = GameRunner.GetMap().GetThings();
                    FdThingMenuWidgetButton page = null;
                    for (int i = 0; i < things.Count && page == null; i++)
                    {
                        page = things[i] as FdThingMenuWidgetButton;
                    }
                    page.ActionGoToAnchor("CHARACTER");
                    GameRunner.Step(5);
                    things = GameRunner.GetMap().GetThings();
                    for (int i = 0; i < things.Count; i++)
                    {
                        if (things[i] is FdThingMenuWidgetButton button && button.mButtonAction == FdThingMenuWidget.FDA_SELECT_CHARACTER && button.mDataOne == character)
                        {
                            button.Select();
                        }
                    }
                    string shipName = FdGameStatus.GetPlayerThingName(int.Parse(character));
                    GameRunner.StepUntil(() => Count(shipName) == 1, 30);
                    Assert.Equal(12, Count("ENEMY_WALKER"));

                    GameRunner.Step(400);
                    Assert.Equal(0, Count("ENEMY_WALKER"));
                    things = GameRunner.GetMap().GetThings();
                    for (int i = 0; i < things.Count; i++)
                    {
                        if (things[i] is FdThingPlayer ship)
                        {
                            Assert.Equal(ship.mMaxHealth, ship.mHealth);
                        }
                        if (things[i] is FdThingPlayerNinjaMelee melee)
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
            int count = 0;
            OeList<OeThing> things = GameRunner.GetMap().GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                if (things[i].Get_Name() == name)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
