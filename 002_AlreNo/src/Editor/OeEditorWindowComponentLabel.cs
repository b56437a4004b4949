/*
 * A text label that draws its string from its top-left corner, just above the given depth. In
 * Update it only runs the pre-update hook and does not react to input.
 */
using AlreNo.Globals;
using AlreNo.Utils;


namespace AlreNo.Editor
{
    public class OeEditorWindowComponentLabel : OeEditorWindowComponent
    {
        private string _mString;

        public OeEditorWindowComponentLabel(OeEditorWindow parent, string text)
            : base(parent)
        {
            _mString = text;
        }

        /// <summary>
        /// The base is given a 1x1 size, because the size is not taken from the text.
        /// </summary>
        public OeEditorWindowComponentLabel(OeEditorWindow parent, string text, int x, int y)
            :
            base(parent, x, y, 1, 1)
        {
            _mString = text;
        }

        public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
        {
            if (_mString != null)
            {
               spriteBatch.DrawString("editor", _mString, _mWindow.GetColorBlack(),
                    depth + .01f, this.GetDrawnX(), this.GetDrawnY());
            }

            base.DrawEditorHUD(depth, spriteBatch);
        }

        public override void Update()
        {
            _mPreUpdate(this);
        }
    }
}
