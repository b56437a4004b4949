/*
 * A list that collapses to a single row showing the selected object and opens into a 400-pixel
 * tall scrollable, filterable list when clicked. Opening stores the current height and sets hard
 * focus, which makes the base list draw at the top depth over other windows. Releasing the left
 * mouse button anywhere outside the scrollbar closes it again and restores the stored height.
 * While collapsed, the filter and the visible rows are still rebuilt every frame, so they are
 * ready when the list opens.
 */
using System;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;
using AlreNo.Input;

namespace AlreNo.Editor
{
    public class OeEditorWindowComponentComboBox<T> : OeEditorWindowComponentList<T> where T : class
    {
        // Combobox has to constantly shift depth since the 
        // background is blank but the information, when expanded
        // is directly on top of other windows.

        private bool _mIsExpanded;
        /// <summary>
        /// Height to restore when collapsing. It is overwritten with the current height at every
        /// expansion, so it does not depend on which constructor ran.
        /// </summary>
        private int _mOriginalHeight;

        public OeEditorWindowComponentComboBox(OeEditorWindow parent, OeList<T> objects)
            :
            base(parent, objects)
        {
        }

        public OeEditorWindowComponentComboBox(OeEditorWindow parent, OeList<T> objects, int x, int y, int width, int height)
            :
            base(parent, objects, x, y, width, height)
        {
            _mOriginalHeight = height;
        }

        public override void Update()
        {
            _mPreUpdate(this);
            // Expanded Mode
            if (_mIsExpanded)
            {
                this.HandleFilter();
                this.UpdateFilteredObjects();
                this.UpdateActiveObjects();
                this.HandleDragScrollbar();
                // Unlike the base list's Update, the wheel is handled here without checking focus.
                this.HandleScrollwheelScrollbar();
                // A row is picked when the click is tapped here. The later release of that same
                // click, if it is outside the scrollbar, then collapses the list.
                this.HandleSelectedObject();

                if (OeInput.MOUSE_LEFT_CLICK.IsReleased())
                {
                    if (!IsMouseInScrollbar())
                    {
                        // Shrink back to original state
                        _mHasHardFocus = false;
                        _mIsExpanded = false;
                        this.SetHeight(_mOriginalHeight);
                    }
                }
            }
            // Collapsed Mode
            else
            {
                // Polling showing the only collapsed bit
                this.HandleFilter();
                this.UpdateFilteredObjects();
                this.UpdateActiveObjects();

                if (OeRectangle.Contains(_mRectangle, _mWindow.GetRelativeMouseX(), _mWindow.GetRelativeMouseY()))
                {
                    if (OeInput.MOUSE_LEFT_CLICK.IsReleased())
                    {
                        // Expand
                        _mOriginalHeight = this.GetHeight();
                        _mHasHardFocus = true;
                        _mIsExpanded = true;
                        this.SetHeight(400);
                    }
                }
            }
        }

        public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
        {
            if (_mIsExpanded)
            {
                base.DrawEditorHUD(depth, spriteBatch);
            }
            else
            {
                OeDrawTool.DrawRectangle(spriteBatch, _mWindow.GetColorWhite(), depth, this.GetDrawnX(), this.GetDrawnY(), this.GetWidth(), this.GetHeight());
                // The blue strip on the right stands in for the scrollbar column of the expanded
                // list and is SCROLLBAR_SIZE pixels wide.
                OeDrawTool.DrawRectangle(spriteBatch, _mWindow.GetColorBlue(), depth + .01f,
                    this.GetDrawnX() + (this.GetWidth() - SCROLLBAR_SIZE), this.GetDrawnY(),
                    SCROLLBAR_SIZE, this.GetHeight());

                if (_mSelectedObject != null)
                {
                    spriteBatch.DrawString("editor", _mSelectedObject.ToString(), _mWindow.GetColorBlack(),
                        depth + .01f, this.GetDrawnX(), this.GetDrawnY() + this.GetHeight() / 2, OeAlign.LEFT, OeAlign.CENTER);
                }
            }
        }
    }
}
