/*
 * Holds one drop-down heading of the menu bar and the items listed under it. Items are kept in a
 * dictionary by name, so the same item object is reused each frame. The draw list is cleared by
 * Tick and refilled by each MenuItem call, so only items declared since the last Tick are drawn.
 * Update toggles the open state from clicks on the heading, and DrawHud paints the heading
 * followed by the items registered that frame.
 */
using AlreNo.Collections;
using AlreNo.Input;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Gui
{
    /// <summary>
    /// Realm of the Elements GUI menu bar handling menu
    /// </summary>
    public class OeMenuBarMenu : OeDrawHud
    {
        /// <summary>
        /// Focus states drive the heading colour in DrawHud: 0 is no focus, SOFT_FOCUS is hover and
        /// HARD_FOCUS is a held press.
        /// </summary>
        public const int SOFT_FOCUS = 1;
        public const int HARD_FOCUS = 2;

        /// <summary>
        /// Open state of the drop-down. Update toggles it, and MenuItem clears it when a closing
        /// item is clicked.
        /// </summary>
        public bool mValue;
        public string mText;
        public int mFocusState;
        public int mX, mY, mWidth, mHeight;

        /// <summary>
        /// Items to draw this frame. It is cleared in Tick, so an item not declared again after a
        /// Tick is not drawn.
        /// </summary>
        private OeList<OeDrawHud> _mDraws;
        private OeDictionaryStringObject<OeMenuBarMenuItem> _mItems;

        /// <summary>
        /// Constructor
        /// </summary>
        public OeMenuBarMenu()
        {
            _mDraws = new OeList<OeDrawHud>();
            _mItems = new OeDictionaryStringObject<OeMenuBarMenuItem>();
        }

        /// <summary>
        /// Adds a menu item
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="hotkey">The hotkey name, is optional</param>
        /// <param name="menuCounterX">Menu counter X</param>
        /// <param name="menuCounterY">Menu counter Y</param>
        /// <returns>True if clicked upon</returns>
        public bool MenuItem(string name, string hotkey, int menuCounterX, int menuCounterY, bool value, bool closeMenu)
        {
            // Create item if it wasn't created
            OeMenuBarMenuItem item = null;
            // Looking items up by name keeps one object per name across frames, so two items with
            // the same name in one menu share a single object.
            if (!_mItems.ContainsKey(name))
            {
                item = new OeMenuBarMenuItem();
                _mItems.Add(name, item);
            }
            else
            {
                item = _mItems[name];
            }

            // Figure out the position of the item
            int menuItemWidth = 200;
            // Items are 500 wide, which is wider than the 200-pixel column step, so an open
            // drop-down overlaps the columns to its right.
            int totalWidth = 500;
            int menuHeight = OeGui.MENU_ITEM_SIZE;

            // Position calculations
            int x = menuItemWidth * menuCounterX;
            // The +1 moves the first item below the 24-pixel bar. For example, menuCounterX 1 and
            // menuCounterY 2 give x = 200 and y = 72.
            int y = (menuCounterY + 1) * OeGui.MENU_ITEM_SIZE;

            item.mX = x;
            item.mY = y;
            item.mWidth = totalWidth;
            item.mHeight = menuHeight;
            item.mText = name;
            item.mHotKey = hotkey;
            _mDraws.Add(item);
            bool click = item.Update(this, value, closeMenu);
            // Closing here means the next Update returns false, so the caller stops declaring
            // items unless the heading is clicked again.
            if (click && closeMenu)
            {
                mValue = false;
            }
            return click;
        }

        /// <summary>
        /// Tick
        /// </summary>
        public void Tick()
        {
            _mDraws.Clear();
        }

        /// <summary>
        /// Updates the menu's state
        /// </summary>
        /// <returns>True if clicked</returns>
        public bool Update()
        {
            // The state is reset on every call, so the heading draws black whenever the mouse is
            // outside it.
            mFocusState = 0;

            if (OeRectangle.Contains(mX, mY, mWidth, mHeight, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY()))
            {
                // Marks the mouse as taken by the menu bar for this frame.
                OeGui.Block();

                // The press is checked before the release, so holding the button shows HARD_FOCUS,
                // and the toggle happens only on the release frame.
                if (OeInput.MOUSE_LEFT_CLICK.IsPressed())
                {
                    mFocusState = HARD_FOCUS;
                }
                else if (OeInput.MOUSE_LEFT_CLICK.IsReleased())
                {
                    mValue = !mValue;
                }
                else
                {
                    mFocusState = SOFT_FOCUS;
                }
            }
            // This returns the open state, not whether a click happened, so it stays true every
            // frame while the menu is open.
            return mValue;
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
            // This check comes after the SOFT_FOCUS check, so a held press overrides the hover
            // colour.
            if (mFocusState == HARD_FOCUS)
            {
                color = OeColor.MUTE_DGRAY;
            }
            OeDrawTool.DrawRectangle(spriteBatch, color, depth, mX, mY, mWidth, OeGui.MENU_ITEM_SIZE, 0, false);
            int border = 1;
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, depth, mX, mY, mWidth, OeGui.MENU_ITEM_SIZE, 0, false, border);

            if (mText != null)
            {
                spriteBatch.DrawString("editor", mText, OeColor.WHITE, depth, mX, mY);
            }

            // Items are drawn after the heading at the same depth, so they appear with their
            // parent menu.
            for (int i = 0; i < _mDraws.Count; i++)
            {
                _mDraws[i].DrawHud(spriteBatch);
            }
        }
    }
}
