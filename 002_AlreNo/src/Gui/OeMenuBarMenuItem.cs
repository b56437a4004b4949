/*
 * Holds one entry inside a drop-down menu. Update is called each frame with fresh bounds, reports
 * a click when the button is released inside the item, and stores the caller's value. DrawHud
 * paints the item box and a check square when that value is true, then the name and the optional
 * hotkey text.
 */
using AlreNo.Input;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Gui
{
    /// <summary>
    /// Realm of the Elements GUI menu bar handling menu item
    /// </summary>
    public class OeMenuBarMenuItem : OeDrawHud
    {
        public const int SOFT_FOCUS = 1;
        public const int HARD_FOCUS = 2;

        public string mText;
        public string mHotKey;
        public int mFocusState;
        /// <summary>
        /// Copied from the caller on every Update and not kept between frames. When true, DrawHud
        /// adds the check square.
        /// </summary>
        public bool mValue;
        public int mX, mY, mWidth, mHeight;

        /// <summary>
        /// Updates the menu's state
        /// </summary>
        /// <param name="menu">The menu this item belongs to</param>
        /// <param name="value">The value</param>
        /// <returns>True if clicked</returns>
        public bool Update(OeMenuBarMenu menu, bool value, bool closeMenu)
        {
            mFocusState = 0;

            bool click = false;
            // Hover and click only count inside the item's own rectangle, which its menu sets
            // before calling this method.
            if (OeRectangle.Contains(mX, mY, mWidth, mHeight, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY()))
            {
                OeGui.Block();

                // A click is reported only on the frame the button is released, not while it is
                // held.
                if (OeInput.MOUSE_LEFT_CLICK.IsReleased())
                {
                    click = true;
                    mFocusState = HARD_FOCUS;
                }
                else
                {
                    mFocusState = SOFT_FOCUS;
                }
            }

            // Assigned on every call, whatever the mouse does, so the check mark always matches
            // the caller's latest value.
            mValue = value;

            return click;
        }

        /// <summary>
        /// Draws the menu
        /// </summary>
        /// <param name="spriteBatch">Sprite batch to draw upon</param>
        public void DrawHud(OeSpriteBatch spriteBatch)
        {
            float depth = float.MaxValue;

            OeColor color = OeColor.BLACK;
            if (mFocusState == SOFT_FOCUS)
            {
                color = OeColor.BLUE;
            }
            if (mFocusState == HARD_FOCUS)
            {
                color = OeColor.MUTE_DGRAY;
            }
            OeDrawTool.DrawRectangle(spriteBatch, color, depth, mX, mY, mWidth, OeGui.MENU_ITEM_SIZE, 0, false);
            int border = 1;
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, depth, mX, mY, mWidth, OeGui.MENU_ITEM_SIZE, 0, false, border);
            
            if (mValue)
            {
                int checkBorder = 12;
                // The check square is 24 - 12 = 12 pixels wide and inset 6 pixels inside the
                // rightmost 24-pixel cell. With mX 0, mY 24 and width 500, it sits at (482, 30).
                OeDrawTool.DrawRectangle(spriteBatch, OeColor.WHITE, depth, mX + mWidth - OeGui.MENU_ITEM_SIZE + checkBorder / 2, mY + checkBorder / 2, OeGui.MENU_ITEM_SIZE - checkBorder, OeGui.MENU_ITEM_SIZE - checkBorder, 0, false);
            }

            if (mText != null)
            {
                spriteBatch.DrawString("editor", mText, OeColor.WHITE, depth, mX, mY);
            }

            if (mHotKey != null)
            {
                // The hotkey text starts 160 pixels from the right edge, which is x = 340 for an
                // item at mX 0 with width 500.
                spriteBatch.DrawString("editor", mHotKey, OeColor.WHITE, depth, mX + mWidth - 160, mY);
            }
        }
    }
}
