/*
 * Represents a menu text line that names the first player's active input device and rebuilds its
 * string on every Update for DrawHud to show.
 */
namespace AlreNo.Menu
{
    public class OeMenuObjectTextActiveController : OeMenuObjectText
    {
        public OeMenuObjectTextActiveController(OeMenu menu, int x, int y, string font, Utils.OeColor color,
            bool isCenteredX, bool isCenteredY)
            : base(
                menu, x, y, "", font, color, isCenteredX, isCenteredY)
        {
        }

        public override void Update()
        {
            base.Update();
            string device = null;
            if (Input.OeInput.Instance().GetFirstPlayer().IsControllerSet())
            {
                // The controller number is shown starting from 1: number 0 displays as "Controller
                // #1".
                device = "Controller #" + (Input.OeInput.Instance().GetFirstPlayer().GetControllerNumber() + 1);
            }
            else
            {
                device = Utils.OeStrings.Get("GEN_ACTIVE_CONTROLLER_NONE");
            }
            // The string is rebuilt on every update, so it follows controller changes without any
            // other refresh.
            _mString = Utils.OeStrings.Get("GEN_ACTIVE_CONTROLLER") + ": " + device;
        }
    }
}
