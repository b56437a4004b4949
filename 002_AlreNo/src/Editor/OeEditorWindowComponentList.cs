/*
 * Shows a vertical window of rows taken from a list of objects. It offers a case-insensitive
 * substring filter typed while focused, a draggable thumb on a right-hand scrollbar, mouse-wheel
 * scrolling and click selection. Each Update first filters the full list, then copies the visible
 * slice starting at _mBegin, and only then runs scrolling and selection against that slice.
 * _mBegin and _mScrollbarY hold the same scroll state in rows and in pixels: dragging derives
 * _mBegin from the thumb, while the wheel derives the thumb from _mBegin.
 */
using System;
using System.Text;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    /// <summary>
    /// This component draws rows of objects and has proper functionality
    /// to allow you to select different objects and even do searches through them. Also, it comes
    /// with a scrollbar. Objects must be passed into the constructor as an OeList, and are best accompanied
    /// by encapsulating this component in an 'OeEditorWindowComponentComboBox'.
    /// </summary>
    public class OeEditorWindowComponentList<T> : OeEditorWindowComponent where T : class
    {
        /// <summary>
        /// Pixel height of each row. The number of visible rows is the component height divided by
        /// this.
        /// </summary>
        protected static int SECTION_HEIGHT = 20;
        /// <summary>
        /// Width of the right-hand scrollbar column and side of the square thumb. Rows leave this
        /// column out of hover and click tests.
        /// </summary>
        protected static int SCROLLBAR_SIZE = 25;

        private OeList<T> _mObjects;

        private OeList<T> _mFilteredList;
        private OeList<T> _mActiveObjects;

        /// <summary>
        /// May hold an object that is no longer among the filtered or visible rows. It stays
        /// selected until another row is clicked or it is set from code.
        /// </summary>
        protected T _mSelectedObject;

        private StringBuilder _mFilter;

        /// <summary>
        /// Index into the filtered list of the first visible row, kept between 0 and End().
        /// </summary>
        private int _mBegin;

        protected bool _mIsDragging;

        /// <summary>
        /// Thumb offset in pixels from the top of the component, between 0 and the height minus
        /// SCROLLBAR_SIZE.
        /// </summary>
        private float _mScrollbarY;

        public OeEditorWindowComponentList(OeEditorWindow parent, OeList<T> objects)
            :
            base(parent)
        {
            ConstructorHelper(objects);
        }

        public OeEditorWindowComponentList(OeEditorWindow parent,
            OeList<T> objects, int x, int y, int width, int height)
            :
            base(parent, x, y, width, height)
        {
            ConstructorHelper(objects);
        }

        private void ConstructorHelper(OeList<T> objects)
        {
            _mObjects = objects;
            _mFilteredList = new OeList<T>();
            _mActiveObjects = new OeList<T>();
            _mFilter = new StringBuilder();
        }

        public override void Update()
        {
            _mPreUpdate(this);
            this.HandleFilter();
            // Filtering must come before the slice is rebuilt, because the slice clamps _mBegin
            // against End(), which uses the filtered count.
            this.UpdateFilteredObjects();
            this.UpdateActiveObjects();
            this.HandleDragScrollbar();
            if (this.HasFocus())
            {
                HandleScrollwheelScrollbar();
            }
            this.HandleSelectedObject();
        }

        public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
        {
            base.DrawEditorHUD(depth, spriteBatch);

            // With hard focus, as when a combo box is expanded, everything is drawn at depth 1 so
            // the list covers other windows.
            float topDepth = (_mHasHardFocus) ? 1f : depth;

            OeDrawTool.DrawRectangle(spriteBatch, _mWindow.GetColorWhite(), topDepth,
                this.GetDrawnX(), this.GetDrawnY(), this.GetWidth(), this.GetHeight());


            for (int i = 0; i < _mActiveObjects.Count; i++)
            {
                OeDrawTool.DrawRectangleHollow(spriteBatch, _mWindow.GetColorBlack(), topDepth,
                    this.GetDrawnX(), this.GetDrawnY() + SECTION_HEIGHT * i, this.GetWidth(), SECTION_HEIGHT);

                // Hover compares the window-relative GetX and GetY with the window-relative mouse
                // and leaves out the scrollbar column. The selected row gets the darker gray even
                // when it is hovered.
                if (OeRectangle.Contains(this.GetX(), this.GetY() + SECTION_HEIGHT * i,
                        this.GetWidth() - SCROLLBAR_SIZE, SECTION_HEIGHT,
                    _mWindow.GetRelativeMouseX(), _mWindow.GetRelativeMouseY())
                || _mActiveObjects[i].Equals(_mSelectedObject))
                {
                    OeColor gray = _mWindow.GetColorLightGray();
                    if (_mActiveObjects[i].Equals(_mSelectedObject))
                    {
                        gray = _mWindow.GetColorGray();
                    }
                    OeDrawTool.DrawRectangle(spriteBatch, gray,
                        topDepth, this.GetDrawnX(), this.GetDrawnY() + SECTION_HEIGHT * i,
                        this.GetWidth(), SECTION_HEIGHT);
                }

                spriteBatch.DrawString("editor", _mActiveObjects[i].ToString(), _mWindow.GetColorBlack(),
                    topDepth, this.GetDrawnX() + 5, this.GetDrawnY() + i * SECTION_HEIGHT + SECTION_HEIGHT / 2,
                    OeAlign.LEFT, OeAlign.CENTER);
            }
            OeDrawTool.DrawRectangle(spriteBatch, _mWindow.GetColorGray(), topDepth,
                this.GetDrawnX() + this.GetWidth() - SCROLLBAR_SIZE, this.GetDrawnY(), SCROLLBAR_SIZE, this.GetHeight());

            OeColor c = _mWindow.GetColorBlue();
            if (_mIsDragging)
            {
                c = _mWindow.GetColorBlack();
            }

            float scrollX = this.GetDrawnX() + this.GetWidth() - SCROLLBAR_SIZE;
            float scrollY = this.GetDrawnY() + _mScrollbarY;

            OeDrawTool.DrawRectangle(spriteBatch, c
                , topDepth,
                (int)scrollX,
                (int)scrollY,
                SCROLLBAR_SIZE,
                SCROLLBAR_SIZE);

            if (this.HasFocus())
            {
                // The filter text follows the screen mouse position rather than staying on the
                // component.
                spriteBatch.DrawString("editor", _mFilter.ToString(), _mWindow.GetColorBlack(), topDepth,
                    OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY(), OeAlign.LEFT, OeAlign.CENTER);
            }
        }

        protected void FixScrollbar()
        {
            // Example: with height 100, End() 7 and _mBegin 3, the thumb is at 75 * 3/7, about 32
            // pixels.
            _mScrollbarY = (this.GetHeight() - SCROLLBAR_SIZE) * this.GetPercent();
        }

        protected void HandleFilter()
        {
            if (this.HasFocus())
            {
                // Typed characters are added to the filter, which takes effect at the next
                // UpdateFilteredObjects.
                OeInput.Instance().PollText(_mFilter);
            }
        }

        public bool IsMouseInScrollbar()
        {
            // Tests the whole right-hand column, not just the thumb, so pressing anywhere in it
            // starts a drag.
            if (OeRectangle.Contains(this.GetX() + this.GetWidth() - SCROLLBAR_SIZE, this.GetY(),
                SCROLLBAR_SIZE, this.GetHeight(), _mWindow.GetRelativeMouseX(), _mWindow.GetRelativeMouseY()))
            {
                return true;
            }
            return false;
        }

        protected void HandleDragScrollbar()
        {
            // Release scrollbar
            if (_mIsDragging)
            {
                // Dragging ends as soon as the left button is no longer held, even if the mouse
                // has already left the scrollbar.
                if (!OeInput.MOUSE_LEFT_CLICK.IsPressed())
                {
                    _mIsDragging = false;
                }
            }

            if (IsMouseInScrollbar())
            {
                if (OeInput.MOUSE_LEFT_CLICK.IsPressed())
                {
                    _mIsDragging = true;
                }
            }

            if (_mIsDragging)
            {
                _mScrollbarY = this.GetRelativeMouseY();
                _mScrollbarY = OeMath.Max(_mScrollbarY, 0);
                _mScrollbarY = OeMath.Min(_mScrollbarY, this.GetHeight() - SCROLLBAR_SIZE);

                // Example: with height 100, End() 7 and the thumb at 40, this gives 7 * 40/75 =
                // 3.73, so the first visible row is filtered index 3.
                float fb = this.End() * ((_mScrollbarY) / (this.GetHeight() - SCROLLBAR_SIZE));

                _mBegin = (int)fb;
            }
        }

        protected void HandleScrollwheelScrollbar()
        {
            if (OeInput.Instance().JustScrolledDown())
            {
                // Each wheel notch moves one row, clamped to the range 0 to End(). The thumb is
                // then recomputed from the new index.
                _mBegin++;
                _mBegin = OeMath.Min(_mBegin, this.End());
                FixScrollbar();
            }

            if (OeInput.Instance().JustScrolledUp())
            {
                _mBegin--;
                _mBegin = OeMath.Max(_mBegin, 0);
                FixScrollbar();
            }
        }

        protected void HandleSelectedObject()
        {
            // Selection is ignored while the thumb is dragged, so moving over rows during a drag
            // does not pick them.
            if (_mIsDragging)
            {
                return;
            }
            T old = _mSelectedObject;
            for (int i = 0; i < _mActiveObjects.Count; i++)
            {
                if (OeRectangle.Contains(this.GetX(), this.GetY() + SECTION_HEIGHT * i,
                        this.GetWidth() - SCROLLBAR_SIZE, SECTION_HEIGHT,
                    _mWindow.GetRelativeMouseX(), _mWindow.GetRelativeMouseY()))
                {
                    if (OeInput.MOUSE_LEFT_CLICK.IsTapped())
                    {
                        _mSelectedObject = _mActiveObjects[i];
                        // The callback fires only when the clicked object differs from the
                        // previous selection, which includes the case where nothing was selected
                        // before.
                        if (_mSelectedObject.Equals(old) == false)
                        {
                            _mActionPerformed(this);
                        }
                    }
                }
            }
        }

        public T GetSelectedObject()
        {
            return _mSelectedObject;
        }

        public int GetSelectedIndex()
        {
            // Searches the full unfiltered list, so the index refers to the list given to the
            // constructor or to SetArray. A result of -1 means there was no match.
            for (int i = 0; i < _mObjects.Count; i++)
            {
                if (_mObjects[i].Equals(_mSelectedObject))
                {
                    return i;
                }
            }
            // Nothing was selected.
            return -1;
        }

        public void SetSelectedObject(T o)
        {
            // Does not fire the action callback and does not scroll to the object.
            _mSelectedObject = o;
        }

        private float GetPercent()
        {
            // Returns 0 when every filtered row fits on screen, which keeps the thumb at the top.
            if (End() <= 0)
            {
                return 0f;
            }
            return (float)_mBegin / (float)End();
        }

        private int End() // The end of _mBegin scrollability.
        {
            // Never negative, because GetObjectLimit is at most the filtered count. For example,
            // 12 matches with 5 visible rows gives 7.
            return _mFilteredList.Count - GetObjectLimit();
        }

        public void UpdateFilteredObjects()
        {
            _mFilteredList.Clear();
            // Obtain a list of all objects that match the filter.
            for (int i = 0; i < _mObjects.Count; i++)
            {
                bool add = true;
                // An empty filter keeps every object. Otherwise both strings are upper-cased with
                // the invariant culture and tested for containment.
                if (_mFilter.Equals(""))
                {
                    add = true;
                }
                else
                {
                    // Ignore case
                    string match =  _mObjects[i].ToString().ToUpperInvariant();
                    string search = _mFilter.ToString().ToUpperInvariant();
                    if (match.Contains(search) == false)
                    {
                        add = false;
                    }
                }
                if (add)
                {
                    _mFilteredList.Add(_mObjects[i]);
                }
            }
        }

        public void UpdateActiveObjects()
        {
            _mActiveObjects.Clear();
            // Clamping first keeps the loop inside the filtered list when the filter has narrowed
            // or the height has changed since the last frame.
            this.LimitSelectedIndex();
            for (int i = _mBegin; i < _mBegin + this.GetObjectLimit(); i++)
            {
                _mActiveObjects.Add(_mFilteredList[i]);
            }
        }

        public void LimitSelectedIndex()
        {
            _mBegin = OeMath.Min(_mBegin, this.End());
            _mBegin = OeMath.Max(_mBegin, 0);
        }

        public int GetObjectLimit()
        {
            // Example: a height of 100 gives 5 rows, but only 3 if just 3 objects match the
            // filter.
            return OeMath.Min(this.GetHeight() / SECTION_HEIGHT, _mFilteredList.Count);
        }

        public OeList<T> GetArray()
        {
            // Returns the held list itself, so changes made to it appear at the next Update.
            return _mObjects;
        }

        public void SetArray(OeList<T> value)
        {
            // Resets the filter, scroll position, drag and selection. The filtered and visible
            // rows are rebuilt at the next Update.
            _mObjects = value;
            _mFilteredList.Clear();
            _mActiveObjects.Clear();
            _mSelectedObject = null;
            _mFilter.Clear();
            _mBegin = 0;
            _mIsDragging = false;
        }
    }
}
