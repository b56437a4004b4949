using System;
using System.IO;
using AlreNo.Collections;
using AlreNo.Input;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Gui
{
    /// <summary>
    /// Realm of the Elements GUI handler
    /// Stands for own gui
    /// </summary>
    public class OeGui
    {
        /// <summary>
        /// Height in pixels of the menu bar and of each drop-down row; menu item rows are stacked
        /// at multiples of this below the bar.
        /// </summary>
        public const int MENU_ITEM_SIZE = 24;

        public delegate void ListAction(OeWidgetList list);
        public delegate void TextBoxAction(string text);

        /// <summary>
        /// Every window ever started or loaded stays here for the whole run; windows are matched by
        /// mKey, so keys must be unique.
        /// </summary>
        private static OeList<OeWindow> _mWindows;
        /// <summary>
        /// Set by StartWindow and cleared by EndWindow; the widget calls dereference it, so they
        /// must only run between those two calls.
        /// </summary>
        private static OeWindow _mCurrentWindow;

        private static bool _mIsDraggingWindow;
        private static bool _mIsBlocking;

        private static OeMenuBar _mMenuBar;

        /// <summary>
        /// Rebuilt every Tick and drawn in insertion order, so the menu bar and windows draw in the
        /// order they were started this frame.
        /// </summary>
        public static OeList<OeDrawHud> _mDraws;

        /// <summary>
        /// GUI constructor
        /// </summary>
        static OeGui()
        {
            _mMenuBar = new OeMenuBar();

            _mWindows = new OeList<OeWindow>();
            _mDraws = new OeList<OeDrawHud>();
        }

        /// <summary>
        /// Every public entry point returns early through this, so in non-debug builds the GUI does
        /// nothing and logs a warning on each call.
        /// </summary>
        private static bool IsNotValid()
        {
            if (OeGlobals.IS_DEBUG)
            {
                return false;
            }

            OeConsole.LogWarning("GUI is being run in user mode");
            return true;
        }

        /// <summary>
        /// Saves all of the GUI data such as window position and states
        /// </summary>
        public static void Save()
        {
            if (IsNotValid())
            {
                return;
            }

            OeIniWriter writer = new OeIniWriter(GetFile());

            // COUNT must equal the number of entries written, because Load reads exactly COUNT
            // consecutive indices from 0.
            int total = 0;
            for (int i = 0; i < _mWindows.Count; i++)
            {
                if (!_mWindows[i].mDoNotSave)
                {
                    total++;
                }
            }

            int counter = 0;
            writer.WriteInt("COUNT", total);
            for (int i = 0; i < _mWindows.Count; i++)
            {
                OeWindow window = _mWindows[i];
                if (window.mDoNotSave)
                {
                    continue;
                }

                // Keys use a compact counter instead of the list index, so skipped windows leave
                // no gaps for Load to trip over.
                string key = counter.ToString();
                writer.WriteString(key, window.mKey);
                writer.WriteInt(key + "_x", window.mBounds.x);
                writer.WriteInt(key + "_y", window.mBounds.y);
                writer.WriteInt(key + "_width", window.mBounds.width);
                writer.WriteInt(key + "_height", window.mBounds.height);
                writer.WriteInt(key + "_state", window.mState);

                counter++;
            }

            writer.WriteEOF();
            writer.Close();

            // Saving the GUI also saves the config file editor's state.
            OeConfigFileEditor.Save();
        }

        private static FileInfo GetFile()
        {
            return OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "guiconfig.ini");
        }

        /// <summary>
        /// Loads all of the GUI data such as window position and states
        /// </summary>
        public static void Load()
        {
            if (IsNotValid())
            {
                return;
            }

            FileInfo file = GetFile();
            if (!file.Exists)
            {
                return;
            }

            OeIniReader reader = new OeIniReader(file);
            int total = reader.ReadInt("COUNT");
            for (int i = 0; i < total; i++)
            {
                // Only key, bounds and state are restored; mDoNotSave and mCannotClose are set
                // again when the window is next started.
                OeWindow window = new OeWindow();
                string key = i.ToString();
                window.mKey = reader.ReadString(key);
                window.mBounds.x = reader.ReadInt(key + "_x");
                window.mBounds.y = reader.ReadInt(key + "_y");
                window.mBounds.width = reader.ReadInt(key + "_width");
                window.mBounds.height = reader.ReadInt(key + "_height");
                window.mState = reader.ReadInt(key + "_state");
                _mWindows.Add(window);
            }
        }

        /// <summary>
        /// Gets the window that this gui element belongs to
        /// </summary>
        /// <returns>The window this gui element belongs to</returns>
        public static OeWindow GetCurrentWindow()
        {
            if (IsNotValid())
            {
                return null;
            }

            return _mCurrentWindow;
        }

        /// <summary>
        /// Adds an element to draw
        /// </summary>
        /// <param name="hud">Element to draw</param>
        public static void AddDraw(OeDrawHud hud)
        {
            if (IsNotValid())
            {
                return;
            }

            // Throws if called outside a StartWindow/EndWindow pair, because _mCurrentWindow is
            // null there.
            _mCurrentWindow.AddDraw(hud);
        }

        /// <summary>
        /// GUI ticking cycle
        /// </summary>
        public static void Tick()
        {
            if (IsNotValid())
            {
                return;
            }

            // Reset blocking
            _mIsBlocking = false;

            // Check for window dragging
            if (_mIsDraggingWindow && !OeInput.MOUSE_LEFT_CLICK.IsPressed())
            {
                _mIsDraggingWindow = false;
                Save();
            }

            // Clear draws for this frame
            _mDraws.Clear();

            // Update menu bar since it's a special window
            _mMenuBar.Tick();

            // Check all windows
            for (int i = 0; i < _mWindows.Count; i++)
            {
                // mIsUsed is set by StartWindow during the previous frame's GUI calls, so a window
                // not started in that frame loses focus and widgets here.
                OeWindow window = _mWindows[i];

                // If the window is closed, don't draw it, nor tick it
                if (window.IsClosed())
                {
                    // Reset window use
                    window.mIsUsed = false;
                    continue;
                }

                // Check if this window was used this frame
                if (!window.mIsUsed)
                {
                    // If it's the focused window, unfocus it now
                    if (window.IsFocused())
                    {
                        OeWindow.Unfocus();
                    }

                    // Clear all widgets since window was not used this frame
                    window.ClearWidgets();
                    continue;
                }

                // Reset window use
                window.mIsUsed = false;

                // Tick the window
                window.Tick();
            }
        }

        /// <summary>
        /// GUI drawing cycle
        /// </summary>
        public static void DrawHud(OeSpriteBatch spriteBatch)
        {
            if (IsNotValid())
            {
                return;
            }

            // Draw all drawing objects
            for (int i = 0; i < _mDraws.Count; i++)
            {
                _mDraws[i].DrawHud(spriteBatch);
            }
        }

        /// <summary>
        /// Gets the focused window, or NULL if all windows are unselected
        /// </summary>
        /// <returns>The focused window, or NULL</returns>
        public static OeWindow GetFocusedWindow()
        {
            if (IsNotValid())
            {
                return null;
            }

            for (int i = 0; i < _mWindows.Count; i++)
            {
                OeWindow window = _mWindows[i];
                if (window.IsFocused())
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the different window contexts
        /// </summary>
        /// <param name="key">Widget key</param>
        /// <returns>The widget's value of a particular state</returns>
        public static OeWidgetList GetContextList(string key)
        {
            if (IsNotValid())
            {
                return null;
            }

            OeWidget list = _mCurrentWindow.GetWidget(key);
            if (list != null)
            {
                return (OeWidgetList)list;
            }
            return null;
        }

        /// <summary>
        /// Gets the window context
        /// </summary>
        /// <param name="key">Window key</param>
        /// <returns>The window object</returns>
        public static OeWindow GetContextWindow(string key)
        {
            if (IsNotValid())
            {
                return null;
            }

            for (int i = 0; i < _mWindows.Count; i++)
            {
                OeWindow window = _mWindows[i];
                if (window.mKey.Equals(key))
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// State blocking checker
        /// </summary>
        /// <returns>True or false if it's blocking or not</returns>
        public static bool IsBlocking()
        {
            if (IsNotValid())
            {
                return false;
            }

            return _mIsBlocking;
        }

        /// <summary>
        /// Blocking
        /// </summary>
        public static void Block()
        {
            if (IsNotValid())
            {
                return;
            }

            _mIsBlocking = true;
        }

        /// <summary>
        /// Window dragging checker
        /// </summary>
        /// <returns>True or false if it's dragging or not</returns>
        public static bool IsDragging()
        {
            if (IsNotValid())
            {
                return false;
            }

            return _mIsDraggingWindow;
        }

        /// <summary>
        /// Checks if the current window is focused
        /// </summary>
        /// <returns>True or false</returns>
        public static bool IsCurrentWindowFocused()
        {
            if (IsNotValid())
            {
                return false;
            }

            return _mCurrentWindow.IsFocused();
        }

        /// <summary>
        /// Starts a new gui window for next gui calls
        /// </summary>
        /// <param name="key">Window key</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <returns>True for minimized, or false</returns>
        public static bool StartWindow(string key, int width, int height)
        {
            // In non-debug builds this reports "minimized", so callers skip their widget calls.
            if (IsNotValid())
            {
                return true;
            }

            return StartWindow(key, width, height, false);
        }

        /// <summary>
        /// Starts a new gui window for next gui calls
        /// </summary>
        /// <param name="key">Window key</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="doesNotClose">Forces the window under close</param>
        /// <returns>True for minimized, or false</returns>
        public static bool StartWindow(string key, int width, int height, bool doesNotClose)
        {
            if (IsNotValid())
            {
                return true;
            }

            return StartWindow(key, width, height, doesNotClose, false, 0, 0);
        }

        /// <summary>
        /// Starts a new gui window for next gui calls
        /// </summary>
        /// <param name="key">Window key</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="doesNotClose">Forces the window under close</param>
        /// <param name="doNotSave">Prevents this window from being saved</param>
        /// <param name="firstX">First opening X position</param>
        /// <param name="firstY">First opening Y position</param>
        /// <returns>True for minimized, or false</returns>
        public static bool StartWindow(string key, int width, int height, bool doesNotClose, bool doNotSave, int firstX, int firstY)
        {
            if (IsNotValid())
            {
                return true;
            }

            OeWindow window = null;
            for (int i = 0; i < _mWindows.Count; i++)
            {
                OeWindow w = _mWindows[i];
                if (w.mKey.Equals(key))
                {
                    window = w;
                    break;
                }
            }

            if (window == null)
            {
                window = new OeWindow();
                window.mDoNotSave = doNotSave;
                window.mKey = key;
                window.mBounds.x = firstX;
                // A zero firstY is treated as "not given" and places the window at y = 49, below
                // the menu bar; an explicit y of 0 is therefore impossible.
                if (firstY == 0)
                {
                    window.mBounds.y = 49;
                }
                else
                {
                    window.mBounds.y = firstY;
                }
                _mWindows.Add(window);
            }

            // Width and height always come from the caller, so saved width and height are
            // overwritten on every start.
            return StartWindow(window, width, height, doesNotClose);
        }

        /// <summary>
        /// Returns true when the window is closed or minimized, meaning the caller should not add
        /// widgets; the window is still current in the minimized case.
        /// </summary>
        public static bool StartWindow(OeWindow window, int width, int height, bool doesNotClose)
        {
            if (IsNotValid())
            {
                return true;
            }

            window.mCannotClose = doesNotClose;
            // A window that must not close is reopened even if it was saved as closed.
            if (doesNotClose && window.IsClosed())
            {
                window.ToggleClose();
            }

            if (window.IsClosed())
            {
                return true;
            }

            // Check if the mouse is in this window
            if (window.IsMouseInWindow())
            {
                _mIsBlocking = true;
            }

            bool canFocus = true;

            // Block the focus of this window if there's a focused window in front
            OeWindow focusedWindow = GetFocusedWindow();
            // A focused window under the mouse takes clicks first, so overlapping windows behind
            // it cannot steal focus.
            if (focusedWindow != null && focusedWindow.IsMouseInWindow())
            {
                canFocus = false;
            }

            // Check if able to focus this window
            if (canFocus && !_mIsDraggingWindow && OeInput.MOUSE_LEFT_CLICK.IsTapped() && window.IsMouseInWindow())
            {
                window.Focus();
            }

            window.mIsUsed = true;
            window.mBounds.width = width;
            window.mBounds.height = height;
            _mCurrentWindow = window;

            // Check if focused
            if (_mCurrentWindow.IsFocused())
            {
                // A tap on the header starts a drag; the drag then continues on later frames
                // through the next branch while the button stays pressed.
                if (OeInput.MOUSE_LEFT_CLICK.IsTapped() && window.IsMouseInWindowHeader())
                {
                    _mIsDraggingWindow = true;
                }
                // Dragging
                else if (OeInput.MOUSE_LEFT_CLICK.IsPressed() && _mIsDraggingWindow)
                {
                    window.mBounds.x += OeInput.Instance().GetDifferenceMouseX();
                    window.mBounds.y += OeInput.Instance().GetDifferenceMouseY();
                }
                // Buttons
                else if (OeInput.MOUSE_LEFT_CLICK.IsReleased())
                {
                    // Window close status
                    if (_mCurrentWindow.IsMouseInCloseButton())
                    {
                        _mCurrentWindow.ToggleClose();
                        // Closing returns before the window is queued for drawing, so it
                        // disappears in the same frame.
                        return true;
                    }
                    // Window minimize status
                    else if (_mCurrentWindow.IsMouseInMinimizeButton())
                    {
                        _mCurrentWindow.ToggleMinimize();
                    }
                }
            }

            // Add the window to draw
            _mDraws.Add(window);

            // Check if this window is minimized
            if (window.IsMinimized())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ends the current window and stops registering GUI elements
        /// </summary>
        public static void EndWindow()
        {
            if (IsNotValid())
            {
                return;
            }

            _mCurrentWindow = null;
        }

        /// <summary>
        /// Creates a list widget
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="list">List of objects to select</param>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        /// <param name="width">Absolute width</param>
        /// <param name="height">Absolute height</param>
        /// <param name="defaultObject">The default object</param>
        /// <param name="setObject">To set this object</param>
        /// <param name="action">Custom action callback</param>
        /// <returns>The widget object if it's in context</returns>
        public static OeWidgetList List<T>(OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, ListAction action) where T : class
        {
            if (IsNotValid())
            {
                return null;
            }

            return _mCurrentWindow.List<T>(list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// Creates a list widget
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="key">Widget key</param>
        /// <param name="list">List of objects to select</param>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        /// <param name="width">Absolute width</param>
        /// <param name="height">Absolute height</param>
        /// <param name="defaultObject">The default object</param>
        /// <param name="setObject">To set this object</param>
        /// <param name="action">Custom action callback</param>
        /// <returns>The widget object if it's in context</returns>
        public static OeWidgetList List<T>(string key, OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, ListAction action) where T : class
        {
            if (IsNotValid())
            {
                return null;
            }

            return _mCurrentWindow.List<T>(key, list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// Creates a combo box widget
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="list">List of objects to select</param>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        /// <param name="width">Absolute width</param>
        /// <param name="height">Absolute height</param>
        /// <param name="defaultObject">The default object</param>
        /// <param name="setObject">To set this object</param>
        /// <param name="action">Custom action callback</param>
        /// <returns>The widget object if it's in context</returns>
        public static OeWidgetList ComboBox<T>(OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, ListAction action) where T : class
        {
            if (IsNotValid())
            {
                return null;
            }

            return _mCurrentWindow.ComboBox<T>(list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// Creates a combo box widget
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="key">Widget key</param>
        /// <param name="list">List of objects to select</param>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        /// <param name="width">Absolute width</param>
        /// <param name="height">Absolute height</param>
        /// <param name="defaultObject">The default object</param>
        /// <param name="setObject">To set this object</param>
        /// <param name="action">Custom action callback</param>
        /// <returns>The widget object if it's in context</returns>
        public static OeWidgetList ComboBox<T>(string key, OeList<T> list, int x, int y, int width, int height, T defaultObject = null, T setObject = null, ListAction action = null) where T : class
        {
            if (IsNotValid())
            {
                return null;
            }

            return _mCurrentWindow.ComboBox<T>(key, list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// Creates a new text box
        /// </summary>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        /// <param name="width">Absolute width</param>
        /// <param name="height">Absolute height</param>
        /// <param name="text">The previous typed text</param>
        /// <param name="action">Custom action callback</param>
        public static void TextBox(int x, int y, int width, int height, string text, TextBoxAction action)
        {
            if (IsNotValid())
            {
                return;
            }

            _mCurrentWindow.TextBox(x, y, width, height, text, action);
        }

        /// <summary>
        /// Creates a new group box
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        /// <param name="width">Absolute width</param>
        /// <param name="height">Absolute height</param>
        public static void GroupBox(string text, int x, int y, int width, int height)
        {
            if (IsNotValid())
            {
                return;
            }

            _mCurrentWindow.GroupBox(text, x, y, width, height);
        }

        /// <summary>
        /// Creates a new label
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        public static void Label(string text, int x, int y)
        {
            if (IsNotValid())
            {
                return;
            }

            _mCurrentWindow.Label(text, x, y);
        }

        /// <summary>
        /// Creates a new check box
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        /// <param name="value">Boolean value to control</param>
        /// <returns>True if the user checked it</returns>
        public static bool CheckBox(string text, int x, int y, ref bool value)
        {
            if (IsNotValid())
            {
                return false;
            }

            return _mCurrentWindow.CheckBox(text, x, y, ref value);
        }

        /// <summary>
        /// Creates a new button
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="x">Absolute x</param>
        /// <param name="y">Absolute y</param>
        /// <param name="width">Absolute width</param>
        /// <param name="height">Absolute height</param>
        /// <returns>True if the user clicked it</returns>
        public static bool Button(string text, int x, int y, int width, int height)
        {
            if (IsNotValid())
            {
                return false;
            }

            return _mCurrentWindow.Button(text, x, y, width, height);
        }

        /// <summary>
        /// Starts the menu bar
        /// </summary>
        public static void StartMenuBar()
        {
            if (IsNotValid())
            {
                return;
            }

            // Queues the bar before any window started afterwards, so windows draw over it.
            _mDraws.Add(_mMenuBar);
        }

        /// <summary>
        /// Adds a new item on the menu bar
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="hotkey">The hotkey name, is optional</param>
        /// <param name="value">The value</param>
        /// <param name="closeMenu">Automatically closes the menu</param>
        /// <returns>True if clicked upon</returns>
        public static bool MenuItem(string name, string hotkey, bool value, bool closeMenu)
        {
            if (IsNotValid())
            {
                return false;
            }

            return _mMenuBar.MenuItem(name, hotkey, value, closeMenu);
        }

        /// <summary>
        /// Creates a new menu
        /// </summary>
        /// <param name="name">Name</param>
        /// <returns>True if newely opened</returns>
        public static bool StartMenu(string name)
        {
            if (IsNotValid())
            {
                return false;
            }

            return _mMenuBar.StartMenu(name);
        }

        /// <summary>
        /// Ends the menu
        /// </summary>
        public static void EndMenu()
        {
            if (IsNotValid())
            {
                return;
            }

            _mMenuBar.EndMenu();
        }
    }
}
