using AlreNo.Collections;
using AlreNo.Input;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Gui
{
    /// <summary>
    /// Realm of the Elements GUI menu bar handling
    /// </summary>
    public class OeMenuBar : OeDrawHud
    {
        private OeMenuBarMenu _mCurrentMenu;
        private OeDictionaryStringObject<OeMenuBarMenu> _mMenu;
        /// <summary>
        /// Static and reset each Tick: X counts menus started this frame and gives each its column;
        /// Y counts items within the current menu.
        /// </summary>
        private static int _mMenuCounterX;
        private static int _mMenuCounterY;

        private OeList<OeDrawHud> _mDraws;

        /// <summary>
        /// Constructor
        /// </summary>
        public OeMenuBar()
        {
            _mMenu = new OeDictionaryStringObject<OeMenuBarMenu>();
            _mDraws = new OeList<OeDrawHud>();
        }

        /// <summary>
        /// Menu bar tick
        /// </summary>
        public void Tick()
        {
            _mMenuCounterX = 0;
            _mMenuCounterY = 0;

            _mDraws.Clear();

            // Each menu's own item draw list is cleared here, before this frame's MenuItem calls
            // refill it.
            for (int i = 0; i < _mMenu.Count(); i++)
            {
                _mMenu.Values[i].Tick();
            }
        }

        /// <summary>
        /// Draws the menu bar
        /// </summary>
        /// <param name="spriteBatch">Sprite batch to draw upon</param>
        public void DrawHud(OeSpriteBatch spriteBatch)
        {
            float depth = float.MaxValue;
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLACK, depth, 0, 0, OeGame.WindowClientBoundsWidth, OeGui.MENU_ITEM_SIZE, 0, false);
            int border = 1;
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, depth, 0, 0, OeGame.WindowClientBoundsWidth, OeGui.MENU_ITEM_SIZE, 0, false, border);

            for (int i = 0; i < _mDraws.Count; i++)
            {
                _mDraws[i].DrawHud(spriteBatch);
            }
        }

        /// <summary>
        /// Creates a new menu item
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="hotkey">The hotkey name, is optional</param>
        /// <returns>True if clicked upon</returns>
        public bool MenuItem(string name, string hotkey, bool value, bool closeMenu)
        {
            // Items outside a StartMenu/EndMenu pair are ignored and never report a click.
            if (_mCurrentMenu == null)
            {
                return false;
            }

            // Try to create menu item
            bool click = _mCurrentMenu.MenuItem(name, hotkey, _mMenuCounterX, _mMenuCounterY, value, closeMenu);
            _mMenuCounterY++;
            return click;
        }

        /// <summary>
        /// Creates a new menu
        /// </summary>
        /// <param name="name">Name</param>
        /// <returns>True if newely opened</returns>
        public bool StartMenu(string name)
        {
            // Create menu if it wasn't created
            OeMenuBarMenu menu = null;
            if (!_mMenu.ContainsKey(name))
            {
                menu = new OeMenuBarMenu();
                _mMenu.Add(name, menu);
            }
            else
            {
                menu = _mMenu[name];
            }

            // Figure out the position of the menu
            int totalWidth = 200;
            int menuHeight = OeGui.MENU_ITEM_SIZE;

            // Position calculations
            int x = totalWidth * _mMenuCounterX;
            int y = 0;

            menu.mX = x;
            menu.mY = y;
            menu.mWidth = totalWidth;
            menu.mHeight = menuHeight;
            menu.mText = name;

            _mCurrentMenu = menu;

            // Add to draw list
            _mDraws.Add(menu);

            // Update menu
            bool open = menu.Update();
            // Opening one menu closes all others, so at most one drop-down shows at a time.
            if (open)
            {
                // Close other menus since this one clicked
                for (int i = 0; i < _mMenu.Count(); i++)
                {
                    OeMenuBarMenu closeMenu = _mMenu.Values[i];
                    if (closeMenu != menu)
                    {
                        closeMenu.mValue = false;
                    }
                }

                menu.mValue = true;
                // Keeps clicks on an open menu from reaching the game or windows underneath.
                OeGui.Block();
            }

            return open;
        }

        /// <summary>
        /// Ends the menu
        /// </summary>
        public void EndMenu()
        {
            // Must be called after every StartMenu, or the next menu reuses the same column and
            // item rows keep counting.
            _mCurrentMenu = null;
            _mMenuCounterX++;
            _mMenuCounterY = 0;
        }
    }
}
