/*
 * An editable one-line text field. A click inside an eligible box starts editing, and a
 * right-click also empties the text. Enter, a click outside, or Tab moving on to the next text box
 * hands the text to the action. While the box is not being edited, each update overwrites its
 * content with the caller's givenText.
 */
using System.Text;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;
namespace AlreNo.Gui {

	public class OeWidgetTextBox : OeWidget {

		public StringBuilder mText;
		public bool mIsReady;
		public bool mIgnoreTab;

		public OeWidgetTextBox(OeWindow window, string key) : base(window, key) {
			mText = new StringBuilder();
		}

		public void Update(OeGui.TextBoxAction action, string givenText) {
			// Tab is checked only while editing and not ignored; the box commits when the window's
			// NextTextBox returns true. When that branch is skipped, mIgnoreTab is reset, so it
			// suppresses Tab for just one update.
			if (mIsReady && mIgnoreTab == false) {
				if (OeInput.KEY_TAB.IsTapped()) {
					if (_mWindow.NextTextBox(this)) {
						Done(action);
						return;
					}
				}
			} else {
				mIgnoreTab = false;
			}

			if (IsMouseInWidget()) {
				if (IsEligible()) {
					AddHighlight();
				}
			}

			// Both clicks are read once at the start of the update. An outside click commits only
			// if the box was already being edited.
			bool isWasClicked = IsLeftClickTapped();
			bool isWasRightClick = OeInput.MOUSE_RIGHT_CLICK.IsTapped();
			bool isOutsideClick = false;

			if (isWasClicked || isWasRightClick) {
				if (IsMouseInWidget() == false) {
					isOutsideClick = true;
				} else {
					if (IsEligible()) {
						mIsReady = true;
						if (isWasRightClick) {
							mText.Clear();
						}
					}
				}
			}
			if (mIsReady) {
				if (isOutsideClick || OeInput.KEY_ENTER.IsTapped()) {
					Done(action);
				} else if (OeInput.KEY_DELETE.IsTapped()) {
					mText.Clear();
					return;
				} else {
					OeInput.Instance().PollText(mText);
				}
			} else {
				// While idle, the caller's value replaces the buffer on every update.
				SetText(givenText);
			}
		}

		/// <summary>
		/// Leaves edit mode before running the action, so the next update shows the caller's text
		/// again.
		/// </summary>
		private void Done(OeGui.TextBoxAction action) {
			mIsReady = false;
			if (action != null) {
				action(mText.ToString());
			}
		}

		/// <summary>
		/// A null value leaves the buffer empty.
		/// </summary>
		public void SetText(string givenText) {
			mText.Clear();
			if (givenText != null) {
				mText.Append(givenText);
			}
		}

		/// <summary>
		/// Draws a 4-pixel strip left of the box, red while editing and green when idle; the
		/// background is light gray while editing.
		/// </summary>
		public override void DrawHud(OeSpriteBatch spriteBatch) {
			int offSet = 4;
			OeDrawTool.DrawRectangle(spriteBatch, mIsReady ? FixColor(OeColor.RED) : FixColor(OeColor.GREEN), GetDepth(), GetX() - offSet, GetY(), offSet, mHeight, 0, false);
			OeDrawTool.DrawRectangle(spriteBatch, mIsReady ? FixColor(OeColor.LIGHT_GRAY) : FixColor(OeColor.WHITE), GetDepth(), GetX(), GetY(), mWidth, mHeight, 0, false);
			spriteBatch.DrawString("editor", mText.ToString(), FixColor(OeColor.BLACK), GetDepth() + .01f, GetX() + 2, GetY() + mHeight / 2, OeAlign.LEFT, OeAlign.CENTER);
		}
	}
}
