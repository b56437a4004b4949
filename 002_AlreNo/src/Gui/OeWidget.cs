using System;
using System.Linq;
using AlreNo.Input;
using AlreNo.Utils;
using Microsoft.Xna.Framework.Input;
using AlreNo.Globals;

namespace AlreNo.Gui
{
    /// <summary>
    /// A special controllable piece that can focus on clicking for other widgets to check if this is the current widget being clicked.
    /// </summary>
    public abstract class OeWidget : OeDrawHud
    {
        /// <summary>
        /// The window may be null. Every helper below then falls back to absolute coordinates,
        /// depth 1 and unchanged colors.
        /// </summary>
        protected OeWindow _mWindow;

        protected string _mKey;

        protected int _mRelativeX;

        protected int _mRelativeY;

        public int mWidth;

        public int mHeight;

        public bool mIsUsed;

        private int _mMyKey;
        
        /// <summary>
        /// This is one focus key shared by all widgets in every window. -1 means no widget has
        /// focus.
        /// </summary>
        private static int CURRENT_ACTIVE_KEY = -1;

        private static int KEY_COUNTER = 0;

        public OeWidget(OeWindow window, string key)
            : base()
        {
            _mWindow = window;
            _mKey = key;
            // The counter only increases, so numeric keys stay unique even though windows recreate
            // widgets often. The string key is used for lookup, and this numeric key is used for
            // focus.
            _mMyKey = KEY_COUNTER;
            KEY_COUNTER++;
        }

        /// <summary>
        /// Returns the depth from the current window.
        /// </summary>
        public float GetDepth()
        {
            if (_mWindow == null)
            {
                return 1;
            }
            return _mWindow.GetDepth();
        }

        /// <summary>
        /// Setup all the colors to be percentages of their originals.
        /// </summary>
        public OeColor FixColor(OeColor color)
        {
            if (_mWindow == null)
            {
                return color;
            }
            return _mWindow.FixColor(color);
        }

        /// <summary>
        /// Makes 'this' the active widget.
        /// </summary>
        public void Focus()
        {
            CURRENT_ACTIVE_KEY = _mMyKey;
        }

        /// <summary>
        /// Sets no widget to be the active widget.
        /// </summary>
        public static void Unfocus()
        {
            CURRENT_ACTIVE_KEY = -1;
        }

        /// <summary>
        /// Returns true if the widget is focused or no widget is focused.
        /// </summary>
        public bool IsEligible()
        {
            // A widget may take input when it already holds focus or when nobody does. This keeps
            // a second widget from reacting while another one is being used.
            if (IsFocused() || IsFocusSet() == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if any widget is currently focused.
        /// </summary>
        public bool IsFocusSet()
        {
            return (CURRENT_ACTIVE_KEY != -1);
        }

        /// <summary>
        /// Determines if 'this' is the active widget.
        /// </summary>
        public bool IsFocused()
        {
            // Widget focus counts only while its window is focused as well. A stale
            // CURRENT_ACTIVE_KEY from another window therefore does not apply here.
            if (_mWindow != null)
            {
                if (_mWindow.IsFocused() == false)
                {
                    return false;
                }
            }
            return (_mMyKey == CURRENT_ACTIVE_KEY);
        }

        public OeWindow GetWindow()
        {
            return _mWindow;
        }

        public string GetKey()
        {
            return _mKey;
        }

        public bool IsMouseInWidget()
        {
            return OeRectangle.Contains(GetX(), GetY(), mWidth, mHeight, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY());
        }

        /// <summary>
        /// Highlights this widget.
        /// </summary>
        public void AddHighlight()
        {
            // Without a window there are no per-frame draws, so nothing is added. The highlight is
            // added to the window's per-frame draws, so it disappears after the next Tick.
            if (_mWindow == null)
            {
                return;
            }
            _mWindow.AddDraw(new OeConstructHighlight(GetX(), GetY(), mWidth, mHeight));
        }

        /// <summary>
        /// True if the window is in focus.
        /// </summary>
        public bool IsRelatedWindowFocused()
        {
            if (_mWindow == null)
            {
                return true;
            }
            return _mWindow.IsFocused();
        }

        /// <summary>
        /// Determines the relative x offset.
        /// </summary>
        public void SetRelativeX(int value)
        {
            _mRelativeX = value;
        }

        /// <summary>
        /// Determines the relative y offset.
        /// </summary>
        public void SetRelativeY(int value)
        {
            _mRelativeY = value;
        }

        /// <summary>
        /// Returns the relative x offset including the window position.
        /// </summary>
        public int GetX()
        {
            if (_mWindow == null)
            {
                return _mRelativeX;
            }
            // The position is window-relative, so widgets follow the window when mBounds moves.
            // The y offset is measured from the top of the body, below the header.
            return _mWindow.mBounds.x + _mRelativeX;
        }

        /// <summary>
        /// Returns the relative y offset including the window position.
        /// </summary>
        public int GetY()
        {
            if (_mWindow == null)
            {
                return _mRelativeY;
            }
            return _mWindow.mBounds.y + _mRelativeY;
        }

        public bool IsLeftClickPressed()
        {
            return OeInput.MOUSE_LEFT_CLICK.IsPressed();
        }

        public bool IsLeftClickTapped()
        {
            return OeInput.MOUSE_LEFT_CLICK.IsTapped();
        }

        public bool IsLeftClickReleased()
        {
            return OeInput.MOUSE_LEFT_CLICK.IsReleased();
        }

        public abstract void DrawHud(OeSpriteBatch spriteBatch);
    }
}
