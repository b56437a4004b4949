using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Gui
{
    /// <summary>
    /// A see-through box over a widget under the mouse. Windows drop it after one frame.
    /// </summary>
    public class OeConstructHighlight : OeDrawHud
    {
        private static OeColor COLOR = new OeColor(OeColor.WHITE, (byte)76);

        /// <summary>
        /// Above the focused window (depth 1) and its text (depth 1.01).
        /// </summary>
        private const float DEPTH = 1.02f;

        private int _mX;
        private int _mY;
        private int _mWidth;
        private int _mHeight;

        public OeConstructHighlight(int x, int y, int width, int height)
        {
            _mX = x;
            _mY = y;
            _mWidth = width;
            _mHeight = height;
        }

        public void DrawHud(OeSpriteBatch spriteBatch)
        {
            OeDrawTool.DrawRectangle(spriteBatch, COLOR, DEPTH, _mX, _mY, _mWidth, _mHeight, 0f, false);
        }
    }
}
