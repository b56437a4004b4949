using System.Text;
using AlreNo.Input;
using AlreNo.Menu;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class InputTests
    {
        private static MouseState MouseAt(int x, int scroll, ButtonState left)
        {
            return new MouseState(x, 20, scroll, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        [Fact]
        public void TapPressAndReleaseFollowTheTicks()
        {
            OeInput input = OeInput.Instance();
            KeyboardState none = new KeyboardState();
            KeyboardState z = new KeyboardState(Keys.Z);
            MouseState still = MouseAt(10, 0, ButtonState.Released);
            try
            {
                input.Update(none, still);
                OeInput.KEY_Z.Reset();

                // Down: tapped and pressed on the first tick only; held keeps pressed and counts.
                input.Update(z, still);
                Assert.True(OeInput.KEY_Z.IsTapped());
                Assert.True(OeInput.KEY_Z.IsPressed());
                Assert.False(OeInput.KEY_Z.IsReleased());
                input.Update(z, still);
                Assert.False(OeInput.KEY_Z.IsTapped());
                Assert.True(OeInput.KEY_Z.IsPressed());
                Assert.Equal(2, OeInput.KEY_Z.GetTimeHeld());

                // Up: released for one tick, and the hold count is gone.
                input.Update(none, still);
                Assert.False(OeInput.KEY_Z.IsPressed());
                Assert.True(OeInput.KEY_Z.IsReleased());
                Assert.Equal(0, OeInput.KEY_Z.GetTimeHeld());
                input.Update(none, still);
                Assert.False(OeInput.KEY_Z.IsReleased());

                // A second tap inside the window is a double tap.
                input.Update(z, still);
                Assert.True(OeInput.KEY_Z.IsDoubleTapped());

                // Typing follows the same edges: a held key types once, backspace comes first.
                StringBuilder text = new StringBuilder("ab");
                input.Update(new KeyboardState(Keys.Back, Keys.D), still);
                input.PollText(text);
                input.Update(new KeyboardState(Keys.D), still);
                input.PollText(text);
                Assert.Equal("ad", text.ToString());
                Assert.True(input.IsPollingText());

                // On a menu the engine's own click still counts; movement and scrolling are per tick.
                OeInput.HACK_IS_ON_MENU = true;
                input.Update(none, MouseAt(15, 120, ButtonState.Pressed));
                Assert.True(OeInput.MOUSE_LEFT_CLICK.IsTapped());
                Assert.Equal(5, input.GetDifferenceMouseX());
                Assert.True(input.JustScrolledUp());
                input.Update(none, MouseAt(15, 120, ButtonState.Pressed));
                Assert.True(OeInput.MOUSE_LEFT_CLICK.IsPressed());
                Assert.False(input.MouseHasChangedPosition());
                Assert.False(input.JustScrolledUp());
            }
            finally
            {
                OeInput.HACK_IS_ON_MENU = false;
            }
        }

        /// <summary>
        /// The change-controller prompt frees the player's controller when it opens, and closes
        /// once a controller is set again.
        /// </summary>
        [Fact]
        public void ChangeControllerPromptWaitsForTheNextController()
        {
            GameRunner.Run(() =>
            {
                OeInputPlayer player = OeInput.Instance().GetPlayer(0);
                OeMenu parent = new OeMenu(null);
                OeMenu prompt = new OeMenuChangeController(null, 0);
                try
                {
                    player.SetController(0);
                    parent.GoForward(prompt);
                    prompt.Update();
                    Assert.False(parent.IsOnRoot());
                    Assert.False(player.IsControllerSet());

                    player.SetController(1);
                    prompt.Update();
                    Assert.True(parent.IsOnRoot());
                }
                finally
                {
                    player.UnsetController();
                }
            });
        }
    }
}
