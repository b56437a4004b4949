/*
 * Represents a menu element that draws a fixed string at its position with a given font and
 * colour. The centring flags are turned into horizontal and vertical alignment values at draw
 * time. _mString is protected so that subclasses can rebuild the text before drawing.
 */
namespace AlreNo.Menu
{
    public class OeMenuObjectText : OeMenuObject
    {
        protected string _mString;
        private string _mFont;
        private bool _mIsCenteredX;
        private bool _mIsCenteredY;
        private Utils.OeColor _mColor;
        private int _mAlignment;

        public OeMenuObjectText(OeMenu menu, int x, int y, string str, string font, Utils.OeColor color, bool isCenteredX,
            bool isCenteredY)
            : base(menu, x, y)
        {
            Constructor(str, font, color, isCenteredX, isCenteredY, Globals.OeAlign.LEFT);
        }

        private void Constructor(string str, string font, Utils.OeColor color, bool isCenteredX, bool isCenteredY,
            int alignment)
        {
            _mString = str;
            _mFont = font;
            _mColor = color;
            _mIsCenteredX = isCenteredX;
            _mIsCenteredY = isCenteredY;
            _mAlignment = alignment;
        }

        public override void DrawHud(Utils.OeSpriteBatch spriteBatch)
        {
            // Horizontal alignment comes from the centring flag here, not from _mAlignment.
            spriteBatch.DrawString(_mFont, _mString, _mColor, 1.0f, GetX(), GetY(),
                Globals.OeAlign.ToAlign(_mIsCenteredX), Globals.OeAlign.ToAlign(_mIsCenteredY));
        }
    }
}
