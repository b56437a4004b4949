using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    /// <summary>
    /// Prettified rectangle border that has text atop the top-left corner. Can
    /// be used to section off or group a part of the editor window, like visually indicating
    /// that a certain group of components are related or do a similar thing.
    /// </summary>
    public class OeEditorWindowComponentGroupBox : OeEditorWindowComponent
    {
        private string _mString;

        public OeEditorWindowComponentGroupBox(OeEditorWindow parent, string text)
            : base(parent)
        {
            _mString = text;
        }
        public OeEditorWindowComponentGroupBox(OeEditorWindow parent, string text, int x, int y, int width, int height)
            :
            base(parent, x, y, width, height)
        {
            _mString = text;
        }

        public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
        {
            // The outline is gray and the caption sits at the top-left corner of the frame, drawn
            // over the border line.
            OeDrawTool.DrawRectangleHollow(spriteBatch, _mWindow.GetColorGray(), depth,
                this.GetDrawnX(), this.GetDrawnY(), this.GetWidth(), this.GetHeight());
            
            if (_mString != null)
            {
                spriteBatch.DrawString("editor", _mString, _mWindow.GetColorBlack(), depth,
                    this.GetDrawnX(), this.GetDrawnY() );
            }

            base.DrawEditorHUD(depth, spriteBatch);
        }

        public override void Update()
        {
            // Has no input of its own; only the pre-update hook runs.
            _mPreUpdate(this);
        }
    }
}
