/*
 * Base for widgets in an editor window. It holds a rectangle in window-relative coordinates and
 * two callbacks, a pre-update and an action, that subclasses invoke from their Update. Both
 * callbacks start as an empty method, so they can be called without a null check unless a caller
 * sets null. Drawn and mouse positions are worked out from the parent window each time they are
 * asked for, so they follow the window when it moves.
 */
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;

namespace AlreNo.Editor
{
	public class OeEditorWindowComponent
	{
		protected OeRectangle _mRectangle;
		protected OeEditorWindow _mWindow;
		protected Callback _mActionPerformed;
		protected Callback _mPreUpdate;
		protected bool _mHasHardFocus;

		public delegate void Callback(OeEditorWindowComponent caller);

		/// <summary>
		/// The default empty callback action for the component.
		/// <param name="caller">the creator of the object that uses this default method.</param>
		/// </summary>
		public void DefaultActionPerformed(OeEditorWindowComponent caller) { }

		public bool HasHardFocus()
		{
			return _mHasHardFocus;
		}

		public OeEditorWindowComponent(OeEditorWindow parent)
		{
			ConstructorHelper(parent);
		}

		public OeEditorWindowComponent(OeEditorWindow parent, int x, int y, int width, int height)
		{
			ConstructorHelper(parent);

			SetX(x);
			SetY(y);
			SetWidth(width);
			SetHeight(height);
		}

		/// <summary>
		/// Shared by both constructors. The one-argument form leaves position and size as a new
		/// OeRectangle has them.
		/// </summary>
		private void ConstructorHelper(OeEditorWindow parent)
		{
			this._mWindow = parent;
			this._mRectangle = new OeRectangle();
			this._mActionPerformed = DefaultActionPerformed;
			this._mPreUpdate = DefaultActionPerformed;
		}

		public void SetActionPerformed(Callback performed)
		{
			this._mActionPerformed = performed;
		}

		public void SetPreUpdate(Callback update)
		{
			this._mPreUpdate = update;
		}

		/// <summary>
		/// Screen position is window position plus offset: a window at (100, 50) with a component
		/// at x 10 draws it at x 110.
		/// </summary>
		public int GetDrawnX()
		{
			return _mRectangle.x + _mWindow.GetX();
		}

		public int GetDrawnY()
		{
			return _mRectangle.y + _mWindow.GetY();
		}

		public int GetX()
		{
			return _mRectangle.x;
		}

		public int GetY()
		{
			return _mRectangle.y;
		}

		/// <summary>
		/// Mouse position relative to this component's top-left corner, built on the window's
		/// relative mouse.
		/// </summary>
		public int GetRelativeMouseX()
		{
			return _mWindow.GetRelativeMouseX() - _mRectangle.x;
		}

		public int GetRelativeMouseY()
		{
			return _mWindow.GetRelativeMouseY() - _mRectangle.y;
		}

		public int GetWidth()
		{
			return _mRectangle.width;
		}

		public OeRectangle GetRectangle()
		{
			return _mRectangle;
		}

		public int GetHeight()
		{
			return _mRectangle.height;
		}

		public void SetX(int x)
		{
			this._mRectangle.x = x;
		}

		public void SetY(int y)
		{
			this._mRectangle.y = y;
		}

		public void SetWidth(int width)
		{
			_mRectangle.width = width;
		}

		public void SetHeight(int height)
		{
			_mRectangle.height = height;
		}

		/// <summary>
		/// Subclasses call this after their own drawing, so that a 1 px black outline is added
		/// while the mouse hovers.
		/// </summary>
		public virtual void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
		{
			if (HasFocus())
			{
				OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.BLACK, depth, GetDrawnX(), GetDrawnY(), GetWidth(), GetHeight(), 0, false, 1);
			}
		}

		public virtual void Update() { }

		/// <summary>
		/// Focus here means hover: the rectangle and the mouse are both in window-relative
		/// coordinates, so no window offset is needed.
		/// </summary>
		public bool HasFocus()
		{
			if (OeRectangle.Contains(_mRectangle, _mWindow.GetRelativeMouseX(), _mWindow.GetRelativeMouseY()))
			{
				return true;
			}
			return false;
		}
	}
}
