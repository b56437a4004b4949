/*
 * Single-line text field that edits only while it has hard focus. A click while the box is focused
 * starts editing, and a right click also clears the text. Text is committed by Enter, by clicking
 * while the box is not focused, or by Tab, which also moves editing to the box whose mNumber is
 * one higher, or wraps around to 0. Committing drops hard focus and fires the action callback.
 * While editing, the pre-update hook is suppressed, shown by a red strip left of the box instead
 * of a green one.
 */
using System.Text;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    public class OeEditorWindowComponentTextBox : OeEditorWindowComponent
    {
        /// <summary>
        /// Position in the Tab order among the window's text boxes. It is -1 by default, and Tab
        /// from a box numbered -1 looks for box 0.
        /// </summary>
        public int mNumber;

        private StringBuilder _mString;
        private bool _mIsPreUpdateSuppressed;
        /// <summary>
        /// Set on the box that Tab has just moved to, so that box ignores the same Tab press on its
        /// next Update.
        /// </summary>
        private bool _mIsTabSkipped;

        public OeEditorWindowComponentTextBox(OeEditorWindow parent)
            : base(parent)
        {
            mNumber = -1;
            _mString = new StringBuilder();
        }

        public OeEditorWindowComponentTextBox(OeEditorWindow parent,
            int x, int y, int width, int height)
            :
            base(parent, x, y, width, height)
        {
            mNumber = -1;
            _mString = new StringBuilder();
        }

        public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
        {
            int pad = 4;
            OeDrawTool.DrawRectangle(spriteBatch,
                (_mIsPreUpdateSuppressed) ? OeColor.RED : OeColor.GREEN,
                    depth, this.GetDrawnX() - pad, this.GetDrawnY(), pad, this.GetHeight());

            OeDrawTool.DrawRectangle(spriteBatch,
                (_mHasHardFocus) ? _mWindow.GetColorLightGray() : _mWindow.GetColorWhite(),
                    depth, this.GetDrawnX(), this.GetDrawnY(),
                        this.GetWidth(), this.GetHeight());

            spriteBatch.DrawString("editor", _mString.ToString(), _mWindow.GetColorBlack(),
                depth + .01f, this.GetDrawnX() + 2, this.GetDrawnY() + this.GetHeight() / 2, OeAlign.LEFT, OeAlign.CENTER);

            base.DrawEditorHUD(depth, spriteBatch);
        }

        public string GetString()
        {
            return _mString.ToString();
        }

        public void SetString(string val)
        {
            if (val != null)
            {
                _mString.Clear();
                _mString.Append(val);
                return;
            }
            _mString.Clear();
        }

        public void Commit()
        {
            // Only acts while editing, so repeated calls fire the callback once per edit.
            if (_mHasHardFocus)
            {
                _mHasHardFocus = false;
                _mIsPreUpdateSuppressed = false;
                _mActionPerformed(this);
            }
        }

        public bool FindTextbox(int goal)
        {
            var components = _mWindow.GetComponents();
            // The first text box in the window with the wanted number gets hard focus. A result of
            // false means no box has that number.
            for (int i = 0; i < components.Count; i++)
            {
                var control = components[i];
                if (control is OeEditorWindowComponentTextBox)
                {
                    OeEditorWindowComponentTextBox box = (OeEditorWindowComponentTextBox)control;
                    if (box.mNumber == goal)
                    {
                        box.StartText();
                        box._mIsTabSkipped = true;
                        return true;
                    }
                }
            }
            return false;
        }

        public void StartText()
        {
            _mHasHardFocus = true;
        }

        public override void Update()
        {
            // Switch control to next control?
            bool isTabSkipped = _mIsTabSkipped;
            _mIsTabSkipped = false;
            // The flag is read and cleared first, so it blocks only the one Update right after the
            // jump.
            if (OeInput.KEY_TAB.IsTapped() && !isTabSkipped)
            {
                if (_mHasHardFocus)
                {
                    this.Commit();

                    int goal = mNumber + 1;
                    // If no box has the next number, editing wraps to box 0. If neither exists,
                    // Update carries on with this box no longer editing.
                    if (FindTextbox(goal))
                    {
                        return;
                    }
                    // Jump back to the start?
                    if (FindTextbox(0))
                    {
                        return;
                    }
                }
            }

            if (_mIsPreUpdateSuppressed == false)
            {
                _mPreUpdate(this);
            }

            // Check input
            if (_mHasHardFocus)
            {
                OeInput.Instance().PollText(_mString);
                // Text is polled every frame while editing, and the hook stays off until Commit
                // turns suppression off again.
                _mIsPreUpdateSuppressed = true;
            }
            bool mLClick = OeInput.MOUSE_LEFT_CLICK.IsTapped();
            bool mRClick = OeInput.MOUSE_RIGHT_CLICK.IsTapped();
            if (mLClick || mRClick)
            {
                // A click while the box has focus starts or keeps editing. A click anywhere else
                // commits, which ends editing when the user clicks away.
                if (HasFocus())
                {
                    if (mRClick)
                    {
                        _mString.Clear();
                        this.StartText();
                        _mIsPreUpdateSuppressed = true;
                    }
                    else
                    {
                        this.StartText();
                    }
                }
                else
                {
                    this.Commit();
                }
            }

            // Commit with Enter
            if (OeInput.KEY_ENTER.IsTapped())
            {
                Commit();
            }
        }
    }
}
