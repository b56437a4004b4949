/*
 * A scrollable, text-filtered selection list that can also act as a combo box, which stays
 * collapsed until clicked and then grows to 400 pixels tall. Each update reads typed filter text
 * while the mouse is over the list. It then rebuilds the filtered list and the visible slice of
 * rows, moves the first visible row from a scrollbar drag or the mouse wheel, and handles row
 * clicks. The action runs only when the selection changes. Drawing shows the visible slice built
 * by the most recent update.
 */
using System.Text;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;
namespace AlreNo.Gui {

	public class OeWidgetList : OeWidget {

		/// <summary>
		/// Pixel height of one row; row i is drawn and hit-tested at GetY() + SECTION_HEIGHT * i.
		/// </summary>
		public const int SECTION_HEIGHT = 20;
		/// <summary>
		/// Width of the scrollbar column on the right edge, and also the side length of its square
		/// thumb.
		/// </summary>
		public const int SCROLLBAR_SIZE = 25;

		/// <summary>
		/// Whether a combo box is currently open; only read when mIsComboBox is set.
		/// </summary>
		public bool mIsExpanded;
		/// <summary>
		/// Collapsed height restored when a combo box closes, since opening it replaces mHeight
		/// with 400.
		/// </summary>
		public int mOriginalHeight;
		public bool mIsComboBox;

		/// <summary>
		/// All items given through SetList, in order; _mFilteredObjects holds those matching the
		/// filter and _mActiveObjects the visible slice of those.
		/// </summary>
		private OeList<object> _mObjects;
		private OeList<object> _mFilteredObjects;
		private OeList<object> _mActiveObjects;
		private object _mSelectedObject;
		/// <summary>
		/// Text typed while hovering over the list; items match when their ToString contains it,
		/// ignoring case.
		/// </summary>
		private StringBuilder _mFilter;
		/// <summary>
		/// Index into the filtered list of the first visible row, clamped to 0..End() each time the
		/// slices are rebuilt.
		/// </summary>
		private int _mBegin;
		private bool _mIsDragging;
		/// <summary>
		/// Thumb offset in pixels from the widget top, kept within 0..mHeight - SCROLLBAR_SIZE.
		/// </summary>
		private float _mScrollBarY;

		public OeWidgetList(OeWindow window, string key) : base(window, key) {
			_mObjects = new OeList<object>();
			_mFilteredObjects = new OeList<object>();
			_mActiveObjects = new OeList<object>();
			_mFilter = new StringBuilder();
		}

		/// <summary>
		/// The filter and slices are rebuilt before scrolling, so the scroll bounds use the current
		/// filtered count. A plain list scrolls by wheel only while the mouse is over it.
		/// </summary>
		public virtual void Update(OeGui.ListAction action) {
			if (IsEligible() == false) {
				return;
			} else if (mIsComboBox) {
				UpdateAsComboBox(action);
				return;
			}

			HandleFilter();
			SetupObjects();
			HandleDragScrollbar();
			if (IsMouseInWidget()) {
				HandleScrollWheelScrollbar();
			}
			HandleSelectedObject(action);
		}

		private void UpdateAsComboBox(OeGui.ListAction action) {

			// A closed combo box gives up focus, so it holds focus only while open.
			if (mIsExpanded == false) {
				if (IsFocused()) {
					OeWidget.Unfocus();
				}
			}

			if (mIsExpanded) {

				// While open, wheel scrolling runs without the mouse-over test that the plain list
				// uses.
				OeGui.Block();
				mHeight = 400;
				HandleFilter();
				SetupObjects();
				HandleDragScrollbar();
				HandleScrollWheelScrollbar();
				HandleSelectedObject(action);

				// A left release anywhere outside the scrollbar column closes the list again and
				// restores the collapsed height.
				if (IsLeftClickReleased() && IsMouseInScrollbar() == false) {
					mHeight = mOriginalHeight;
					mIsExpanded = false;
					return;
				}
			} else {
				// While closed, the slices are still rebuilt. A left release inside the box opens
				// it, sets the 400-pixel height and takes focus.
				mHeight = mOriginalHeight;
				HandleFilter();
				SetupObjects();
				if (OeRectangle.Contains(GetX(), GetY(), mWidth, mHeight, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY()) && IsLeftClickReleased()) {
					mHeight = 400;
					mIsExpanded = true;
					Focus();
				}
			}
		}

		public override void DrawHud(OeSpriteBatch spriteBatch) {
			if (mIsComboBox) {
				DrawHudAsComboBox(spriteBatch);
				return;
			}
			DrawHelper(GetDepth(), spriteBatch);
		}

		/// <summary>
		/// An open combo box draws its list with float.MaxValue as the depth instead of the
		/// widget's own. A closed one shows a white box, a blue strip at the right, and the
		/// selected item's text centered vertically.
		/// </summary>
		private void DrawHudAsComboBox(OeSpriteBatch spriteBatch) {
			if (mIsExpanded) {
				DrawHelper(float.MaxValue, spriteBatch);
			} else {
				OeDrawTool.DrawRectangle(spriteBatch, FixColor(OeColor.WHITE), GetDepth(), GetX(), GetY(), mWidth, mHeight, 0, false);
				OeDrawTool.DrawRectangle(spriteBatch, FixColor(OeColor.BLUE), GetDepth() + .01f, GetX() + (mWidth - SCROLLBAR_SIZE), GetY(), SCROLLBAR_SIZE, mHeight, 0, false);
				if (_mSelectedObject != null) {
					spriteBatch.DrawString("editor", _mSelectedObject.ToString(), FixColor(OeColor.BLACK), GetDepth() + .01f, GetX(), GetY() + mHeight / 2, OeAlign.LEFT, OeAlign.CENTER);
				}
			}

		}

		/// <summary>
		/// Draws the background and then each visible row with a black outline. A row is filled
		/// gray when it equals the selection, or light gray while hovered; the hover test leaves
		/// out the scrollbar column. The track and thumb come next, with the thumb black while
		/// dragging, and finally the filter text at the mouse.
		/// </summary>
		private void DrawHelper(float depth, OeSpriteBatch spriteBatch) {
			OeDrawTool.DrawRectangle(spriteBatch, FixColor(OeColor.WHITE), depth, GetX(), GetY(), mWidth, mHeight, 0, false);

			float x, y;

			for (int i = 0; i < _mActiveObjects.Count; i++) {

				OeDrawTool.DrawRectangleHollow(spriteBatch, FixColor(OeColor.BLACK), depth, GetX(), GetY() + SECTION_HEIGHT * i, mWidth, SECTION_HEIGHT, 0, false, 1);

				bool isSelected = false;
				OeColor selectedColor = OeColor.LIGHT_GRAY;

				if (_mSelectedObject != null) {

					if (_mActiveObjects[i].Equals(_mSelectedObject)) {
						selectedColor = OeColor.GRAY;
						isSelected = true;
					}
				}

				if (isSelected || OeRectangle.Contains(GetX(), GetY() + SECTION_HEIGHT * i, mWidth - SCROLLBAR_SIZE, SECTION_HEIGHT, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY())) {

					OeDrawTool.DrawRectangle(spriteBatch, FixColor(selectedColor), depth, GetX(), GetY() + SECTION_HEIGHT * i, mWidth, SECTION_HEIGHT, 0, false);
				}

				// Text is centered at half a row down; for example, row 2 is drawn at GetY() + 50.
				spriteBatch.DrawString("editor", _mActiveObjects[i].ToString(), FixColor(OeColor.BLACK), depth, GetX() + 5, GetY() + i * SECTION_HEIGHT + 10, OeAlign.LEFT, OeAlign.CENTER);
			}

			OeDrawTool.DrawRectangle(spriteBatch, FixColor(OeColor.GRAY), depth, GetX() + mWidth - SCROLLBAR_SIZE, GetY(), SCROLLBAR_SIZE, mHeight, 0, false);

			OeColor color = OeColor.BLUE;
			if (_mIsDragging) {
				color = OeColor.BLACK;
			}

			x = GetX() + mWidth - SCROLLBAR_SIZE;
			y = GetY() + _mScrollBarY;
			OeDrawTool.DrawRectangle(spriteBatch, FixColor(color), depth, (int)x, (int)y, SCROLLBAR_SIZE, SCROLLBAR_SIZE, 0, false);

			if (IsMouseInWidget()) {
				spriteBatch.DrawString("editor", _mFilter.ToString(), FixColor(OeColor.BLACK), depth, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY(), OeAlign.LEFT, OeAlign.CENTER);
			}
		}

		/// <summary>
		/// Sets the selection and runs the action only while nothing is selected, so repeated calls
		/// never overwrite a user's pick or repeat the action.
		/// </summary>
		public void SetDefaultObject(object o, OeGui.ListAction action) {
			if (_mSelectedObject == null) {
				_mSelectedObject = o;
				if (action != null) {
					action(this);
				}
			}
		}

		public object GetSelectedObject() {
			return _mSelectedObject;
		}

		public void SetSelectedObject(object o) {
			_mSelectedObject = o;
		}

		/// <summary>
		/// Searches the full unfiltered list with Equals and returns -1 when no item equals the
		/// selection.
		/// </summary>
		public int GetSelectedIndex() {
			for(int i = 0; i < _mObjects.Count; i++) {

				if(_mObjects[i].Equals(_mSelectedObject)) {

					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Keeps each item whose upper-cased ToString contains the upper-cased filter, clamps
		/// _mBegin, then copies GetObjectLimit() items starting at _mBegin. For example, with
		/// height 100 and 12 matches, the limit is 5 and End is 7, so rows _mBegin.._mBegin+4 are
		/// shown with _mBegin in 0..7.
		/// </summary>
		public void SetupObjects() {
			_mFilteredObjects.Clear();
			for (int i = 0; i < _mObjects.Count; i++) {
				bool accepted = true;
				if (_mFilter.Equals("")) {
					accepted = true;
				} else {
					string fullString = _mObjects[i].ToString().ToUpperInvariant();
					string subString = _mFilter.ToString().ToUpperInvariant();
					if (fullString.Contains(subString) == false) {
						accepted = false;
					}
				}
				if (accepted) {
					_mFilteredObjects.Add(_mObjects[i]);
				}
			}

			_mActiveObjects.Clear();
			// Clamping comes before the copy so _mBegin + limit stays inside the filtered list
			// after the filter shrinks it.
			LimitSelectedIndex();
			for (int i = _mBegin; i < _mBegin + GetObjectLimit(); i++) {
				_mActiveObjects.Add(_mFilteredObjects[i]);
			}
		}

		/// <summary>
		/// Replaces the contents of the full list and drops the selection if no new item equals it.
		/// </summary>
		public void SetList<T>(OeList<T> list) where T : class {
			_mObjects.Clear();
			for (int i = 0; i < list.Count; i++) {
				_mObjects.Add(list[i]);
			}

			if (_mSelectedObject != null) {
				bool hasBeenFound = false;
				for (int i = 0; i < _mObjects.Count; i++) {
					if (_mObjects[i].Equals(_mSelectedObject)) {
						hasBeenFound = true;
					}
				}
				if (hasBeenFound == false) {
					_mSelectedObject = null;
				}
			}
		}

		/// <summary>
		/// Maps the scroll start to a thumb position; for example, height 200, _mBegin 3 and End 6
		/// give (200 - 25) * 0.5 = 87.5.
		/// </summary>
		private void FixScrollbar() {
			_mScrollBarY = (mHeight - SCROLLBAR_SIZE) * GetPercent();
		}

		private void HandleFilter() {
			if (IsMouseInWidget()) {
				// Text is passed to PollText only while the mouse is over the widget.
				OeInput.Instance().PollText(_mFilter);
			}
		}

		private bool IsMouseInScrollbar() {
			if (OeRectangle.Contains(GetX() + mWidth - SCROLLBAR_SIZE, GetY(), SCROLLBAR_SIZE, mHeight, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY())) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// A drag starts on a left press inside the scrollbar column and lasts until the button is
		/// up, even if the mouse leaves the column. The thumb centers on the mouse, is clamped to
		/// the track, and its fraction of the track picks _mBegin. For example, height 200, End 10
		/// and the mouse 100 pixels below the top give 100 - 12 = 88, and 10 * 88 / 175 = 5.03, so
		/// _mBegin becomes 5.
		/// </summary>
		private void HandleDragScrollbar() {
			if (_mIsDragging && OeInput.MOUSE_LEFT_CLICK.IsPressed() == false) {
				_mIsDragging = false;
			}

			if (IsMouseInScrollbar() && OeInput.MOUSE_LEFT_CLICK.IsPressed()) {
				_mIsDragging = true;
			}

			if (_mIsDragging) {
				_mScrollBarY = OeInput.Instance().GetMouseY() - GetY() - SCROLLBAR_SIZE / 2;

				_mScrollBarY = OeMath.Max(_mScrollBarY, 0);
				_mScrollBarY = OeMath.Min(_mScrollBarY, mHeight - SCROLLBAR_SIZE);

				float value = End() * (_mScrollBarY / (mHeight - SCROLLBAR_SIZE));

				_mBegin = (int)value;
			}

		}

		/// <summary>
		/// Each wheel step moves the start by one row within 0..End(), then recomputes the thumb
		/// from the new start.
		/// </summary>
		private void HandleScrollWheelScrollbar() {
			if (OeInput.Instance().JustScrolledDown()) {
				_mBegin++;
				_mBegin = OeMath.Min(_mBegin, End());
				FixScrollbar();
			}
			if (OeInput.Instance().JustScrolledUp()) {
				_mBegin--;
				_mBegin = OeMath.Max(_mBegin, 0);
				FixScrollbar();
			}
		}

		/// <summary>
		/// Skipped while dragging, so a drag that passes over rows selects nothing. Otherwise a
		/// left tap inside a row, outside the scrollbar column, selects that row. The action runs
		/// only when the new item does not equal the previous selection.
		/// </summary>
		private void HandleSelectedObject(OeGui.ListAction action) {
			if (_mIsDragging) {
				return;
			}

			object oldObject = _mSelectedObject;

			for (int i = 0; i < _mActiveObjects.Count; i++) {
				if (OeRectangle.Contains(GetX(), GetY() + SECTION_HEIGHT * i, mWidth - SCROLLBAR_SIZE, SECTION_HEIGHT, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY()) && OeInput.MOUSE_LEFT_CLICK.IsTapped()) {
					_mSelectedObject = _mActiveObjects[i];

					if (_mSelectedObject.Equals(oldObject) == false) {
						if (action != null) {
							action(this);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the scroll fraction from 0 to 1, or 0 when every item fits (End() &lt;= 0),
		/// which avoids dividing by zero.
		/// </summary>
		private float GetPercent() {
			int end = End();
			if (end <= 0) {
				return 0;
			}
			return (float)_mBegin / (float)end;
		}

		/// <summary>
		/// Largest valid first row: the filtered count minus the visible rows, which is 0 when
		/// everything fits.
		/// </summary>
		private int End() {
			return _mFilteredObjects.Count - GetObjectLimit();
		}

		private void LimitSelectedIndex() {
			_mBegin = OeMath.Min(_mBegin, End());
			_mBegin = OeMath.Max(_mBegin, 0);
		}

		/// <summary>
		/// Number of whole rows that fit in the height, capped by the filtered count; for example,
		/// height 110 gives 5.
		/// </summary>
		private int GetObjectLimit() {
			return OeMath.Min((mHeight / SECTION_HEIGHT), _mFilteredObjects.Count);
		}

		private OeList<object> GetArray() {
			return _mObjects;
		}

		/// <summary>
		/// Replaces the whole list and resets the selection, filter, scroll start and drag state.
		/// </summary>
		private void SetArray(OeList<object> value) {
			_mObjects = value;

			_mFilteredObjects.Clear();
			_mActiveObjects.Clear();

			_mSelectedObject = null;

			_mFilter.Clear();

			_mBegin = 0;
			_mIsDragging = false;
		}
	}
}
