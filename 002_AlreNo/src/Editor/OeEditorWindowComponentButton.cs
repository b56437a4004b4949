/*
 * Button widget that fires its action when the left mouse button is released after being held over
 * it. Drawing reflects the pressed and hover states. Each Update runs the pre-update callback
 * before checking for a click.
 */
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;

namespace AlreNo.Editor
{
	public class OeEditorWindowComponentButton : OeEditorWindowComponent
	{
		
		private bool _mIsPressed;
		private string _mString;

		public OeEditorWindowComponentButton(OeEditorWindow parent, string text)
			: base(parent)
		{
			this._mString = text;
		}

		public OeEditorWindowComponentButton(OeEditorWindow parent, string text, int x, int y, int width, int height)
			: base(parent, x, y, width, height)
		{

			this._mString = text;
		}

		public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
		{
			// Hover thickens the border from 1 to 2 px, and a held press switches the fill from
			// light gray to gray.
			int border = HasFocus() ? 2 : 1;
			OeColor color = _mWindow.GetColorLightGray();
			if (_mIsPressed)
			{
				color = _mWindow.GetColorGray();
			}
			OeDrawTool.DrawRectangle(spriteBatch, color, depth, GetDrawnX(), GetDrawnY(), GetWidth(), GetHeight(), 0, false);
			OeDrawTool.DrawRectangleHollow(spriteBatch, _mWindow.GetColorBlack(), depth, GetDrawnX(), GetDrawnY(), GetWidth(), GetHeight(), 0, false, border);
			if (_mString != null)
			{
				spriteBatch.DrawString("editor", _mString, _mWindow.GetColorBlack(), depth + 0.01f, GetDrawnX() + GetWidth() / 2, GetDrawnY() + GetHeight() / 2, OeAlign.CENTER, OeAlign.CENTER);
			}
			base.DrawEditorHUD(depth, spriteBatch);
		}

		/// <summary>
		///  Changes the text for this button.
		/// </summary>
		public void SetText(string text)
		{
			_mString = text;
		}

		public override void Update()
		{
			_mPreUpdate(this);
			// This check uses the pressed state from the previous Update, so it must come before
			// _mIsPressed is recomputed. Moving off the button while holding clears that state, so
			// releasing elsewhere fires nothing.
			if(_mIsPressed && OeInput.MOUSE_LEFT_CLICK.IsReleased())
			{
				_mActionPerformed(this);
			}

			if (HasFocus() && OeInput.MOUSE_LEFT_CLICK.IsPressed())
			{
				_mIsPressed = true;
			}
			else
			{
				_mIsPressed = false;
			}
		}
	}
}
