/*
 * Represents a menu element that draws the on-screen glyph for an input action at its menu
 * position, using a given font and colour. Both constructors pass their values to Constructor; the
 * shorter one uses left horizontal alignment. When drawing, the explicit alignment sets the
 * horizontal placement, while the vertical-centre flag is converted to a vertical alignment value.
 */
namespace AlreNo.Menu
{
    internal class OeMenuObjectGlyph : OeMenuObject
    {
        private Input.OeInputAction _mAction;
        private string _mFont;
        private bool _mIsCenteredX;
        private bool _mIsCenteredY;
        private Utils.OeColor _mColor;
        private int _mAlignmentX;

        public OeMenuObjectGlyph(OeMenu menu, int x, int y, Input.OeInputAction action, string font,
            Utils.OeColor color, bool isCenteredX, bool isCenteredY)
            : base(menu, x, y)
        {
            Constructor(action, font, color, isCenteredX, isCenteredY, Globals.OeAlign.LEFT);
        }

        public OeMenuObjectGlyph(OeMenu menu, int x, int y, Input.OeInputAction action, string font,
            Utils.OeColor color, bool isCenteredX, bool isCenteredY, int alignment)
            : base(menu, x, y)
        {
            Constructor(action, font, color, isCenteredX, isCenteredY, alignment);
        }

        private void Constructor(Input.OeInputAction action, string font, Utils.OeColor color, bool isCenteredX, bool isCenteredY, int alignment)
        {
            _mAction = action;
            _mFont = font;
            _mColor = color;
            _mIsCenteredX = isCenteredX;
            _mIsCenteredY = isCenteredY;
            _mAlignmentX = alignment;
        }

        public override void DrawHud(Utils.OeSpriteBatch spriteBatch)
        {
            // Passes both centring flags, the stored horizontal alignment and a vertical alignment
            // derived from _mIsCenteredY, at the current menu coordinates.
            _mAction.DrawCurrentGlyph(spriteBatch, 1.0f, _mFont, _mColor, _mIsCenteredX, _mIsCenteredY, _mAlignmentX,
                Globals.OeAlign.ToAlign(_mIsCenteredY), GetX(), GetY());
        }
    }
}
