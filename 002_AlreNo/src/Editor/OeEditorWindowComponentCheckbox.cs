/*
 * Draws a square toggle box with optional text to its right. When the box has focus and the left
 * mouse button is tapped, it flips its pressed state and then fires the action callback. Code can
 * also read and set the state, and setting it that way does not fire the callback.
 */
using AlreNo.Globals;
using AlreNo.Utils;
using AlreNo.Input;

namespace AlreNo.Editor
{
    public class OeEditorWindowComponentCheckbox : OeEditorWindowComponent
    {
        /// <summary>
        /// Side length of the square in pixels. The text is also placed 5 pixels past this edge.
        /// </summary>
        private const int BOX_SIZE = 25;
        private string _mString;
        private bool _mIsPressed;

        public OeEditorWindowComponentCheckbox(OeEditorWindow parent, string text)
            : base(parent)
        {
            this.SetWidth(BOX_SIZE);
            this.SetHeight(BOX_SIZE);
            _mString = text;
        }

        public OeEditorWindowComponentCheckbox(OeEditorWindow parent, string text, int x, int y)
            : base(parent, x, y, BOX_SIZE, BOX_SIZE)
        {
            _mString = text;
        }

        public bool IsPressed()
        {
            return _mIsPressed;
        }

        /// <summary>
        /// Does not run the action callback, unlike a toggle by click in Update.
        /// </summary>
        public void SetIsPressed(bool val)
        {
            _mIsPressed = val;
        }

        public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch) 
        {
            if (_mString != null)
            {
                // The text is drawn just above the box depth and vertically centred at 12 pixels,
                // about half of the 25-pixel box.
                spriteBatch.DrawString("editor", _mString, _mWindow.GetColorBlack(),
                    depth + .01f, this.GetDrawnX() + BOX_SIZE + 5, this.GetDrawnY() + 12, OeAlign.LEFT, OeAlign.CENTER);
            }
            
            // Draw the Checkbox Itself
            OeDrawTool.DrawRectangle(spriteBatch, _mIsPressed ? _mWindow.GetColorBlack() : _mWindow.GetColorWhite(),
                depth, this.GetDrawnX(), this.GetDrawnY(), this.GetWidth(), this.GetHeight());

            base.DrawEditorHUD(depth, spriteBatch);
        }

        public override void Update()
        {
            _mPreUpdate(this);
            // Currently on focus?
            if (this.HasFocus())
            {
                // Mouse clicked down?
                if (OeInput.MOUSE_LEFT_CLICK.IsTapped())
                {
                    _mIsPressed = !_mIsPressed;
                    _mActionPerformed(this);
                }
            }
        }
    }
}
