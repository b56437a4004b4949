using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using AlreNo.Utils;
using AlreNo.Collections;
using AlreNo.Input;
using AlreNo.Globals;

namespace AlreNo.Gui
{
    /// <summary>
    /// Contains a set of useful functions to build diaglog type windows.
    /// </summary>
    public class OeWindow : OeDrawHud
    {

        /// <summary>
        /// Defines the size of the app buttons.
        /// </summary>
        public const int BUTTON_SIZE = 25;

        /// <summary>
        /// Determines the width when the window is minimized.
        /// </summary>
        public const int MINIMIZED_WIDTH = 150;

        /// <summary>
        /// Determines the height of the uppper part of the window.
        /// </summary>
        public const int HEADER_HEIGHT = 25;

        /// <summary>
        /// Opacity applied to all colors of the window.
        /// </summary>
        public float mOpacity;

        /// <summary>
        /// Determines if the window should be left out when saving.
        /// </summary>
        public bool mDoNotSave;

        /// <summary>
        /// The key of the window, also drawn as its title.
        /// </summary>
        public string mKey;

        /// <summary>
        /// Determines if the window is currently in use.
        /// </summary>
        public bool mIsUsed;

        /// <summary>
        /// Position and size of the lower part of the window.
        /// </summary>
        public OeRectangle mBounds;

        /// <summary>
        /// Depths that the window should be draw at.
        /// </summary>
        private float _mDepth;

        /// <summary>
        /// Determines if the window is closed or not.
        /// </summary>
        public int mState;

        /// <summary>
        /// Determines if the window can be closed or not.
        /// </summary>
        public bool mCannotClose;

        /// <summary>
        /// Determins the unique key of this window.
        /// </summary>
        private int _mMyKey;

        /// <summary>
        /// The list of widgets.
        /// </summary>
        private OeList<OeWidget> _mWidgets;

        /// <summary>
        /// The list of things to draw on top of the window.
        /// </summary>
        protected OeList<OeDrawHud> _mDraws;

        /// <summary>
        /// Tracks the current state of the menu.
        /// True if its open.
        /// </summary>
        private OeDictionaryStringObject<OeBool> _mMenuBarState;

        /// <summary>
        /// The key of the currently focused window.
        /// </summary>
        private static int CURRENT_ACTIVE_KEY = -1;

        /// <summary>
        /// An object that holds state refrences for a window.
        /// </summary>
        public static int STATE_CLOSED = 0;
        public static int STATE_MINIMIZED = 1;
        public static int STATE_OPEN = 2;

        /// <summary>
        /// Instance of the current key.
        /// </summary>
        private static int KEY_COUNTER = 0;

        public static OeColor _mColorHeader = new OeColor(0, 89, 244, 255);

        public static OeColor _mColorLowerWindow = new OeColor(222, 222, 222, 255);

        /// <summary>
        /// Each window takes the next value of the shared counter as both its focus key and its
        /// base depth. For example, the third window created gets key 2 and depth 0.02f.
        /// </summary>
        public OeWindow()
            : base()
        {

            mBounds = new OeRectangle();
            // Unfocused windows are layered by creation order, so later windows get a larger
            // depth. A focused window ignores this value and returns 1 from GetDepth.
            _mDepth = KEY_COUNTER * 0.01f;
            _mMenuBarState = new OeDictionaryStringObject<OeBool>();
            _mWidgets = new OeList<OeWidget>();
            _mDraws = new OeList<OeDrawHud>();
            // This key is compared with CURRENT_ACTIVE_KEY, so it must stay unique across all
            // windows. It is never reused, because the counter only increases.
            _mMyKey = KEY_COUNTER;
            KEY_COUNTER++;
            mOpacity = 1;
        }

        /// <summary>
        /// Updates the window, clears all unused widgets and resets others.
        /// </summary>
        public void Tick()
        {
            // The order is a per-frame protocol. Draws are rebuilt from scratch, then widgets not
            // claimed since the last Tick are dropped, then every survivor is marked unused. A
            // widget therefore lives only while its builder (Button, TextBox, and so on) is called
            // between consecutive Ticks.
            _mDraws.Clear();
            ClearUnusedWidgets();
            for (int i = 0; i < _mWidgets.Count; i++)
            {
                _mWidgets[i].mIsUsed = false;
            }
        }

        /// <summary>
        /// Completely deletes all unused widgets.
        /// </summary>
        public void ClearUnusedWidgets()
        {
            // Removing while moving forward needs the i-- after RemoveAt, otherwise the element
            // that shifts into slot i would be skipped.
            for (int i = 0; i < _mWidgets.Count; i++)
            {
                if (_mWidgets[i].mIsUsed == false)
                {
                    _mWidgets.RemoveAt(i); i--;
                }
            }
        }

        /// <summary>
        /// Loops to find the widget with the same key or returns null.
        /// </summary>
        /// <param name="key">Must be unique in the list.</param>
        /// <returns></returns>
        public OeWidget GetWidget(string key)
        {
            // This is a linear scan with first match winning, so two widgets sharing a key would
            // make the second one unreachable.
            for (int i = 0; i < _mWidgets.Count; i++)
            {
                OeWidget widget = _mWidgets[i];
                if (widget.GetKey().Equals(key))
                {
                    return widget;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the widget to draw a list box with a set dimensions given.
        /// </summary>
        /// <typeparam name="T">Any object.</typeparam>
        /// <param name="list">List of objects to select from.</param>
        /// <param name="x">Right of the widget.</param>
        /// <param name="y">Top of the widget.</param>
        /// <param name="width">Width of the widget.</param>
        /// <param name="height">Height of the widget.</param>
        /// <param name="defaultObject">If nothing is selected the defaultObject will have to be selected first.</param>
        /// <param name="setObject">A currenlty selected object.</param>
        /// <param name="action">What to do every time a new object is selected.</param>
        /// <returns></returns>
        public OeWidgetList List<T>(OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, OeGui.ListAction action) where T : class
        {
            return ComboListHelper<T>(false, list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// By defining a key you can make an easier to use widget.
        /// </summary>
        public OeWidgetList List<T>(string key, OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, OeGui.ListAction action) where T : class
        {
            return ComboListHelper<T>(key, false, list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// Gets the widget to draw a combo box with a set dimensions given.
        /// </summary>
        public OeWidgetList ComboBox<T>(OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, OeGui.ListAction action) where T : class
        {
            return ComboListHelper<T>(true, list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// By defining a key you can make an easier to use widget.
        /// </summary>
        public OeWidgetList ComboBox<T>(string key, OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, OeGui.ListAction action) where T : class
        {
            return ComboListHelper<T>(key, true, list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// Gets the widget to draw a combo box or a list box with a set dimensions given.
        /// </summary>
        /// <param name="isComboBox">If true combobox, else listbox.</param>
        public OeWidgetList ComboListHelper<T>(bool isComboBox, OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, OeGui.ListAction action) where T : class
        {
            // The key is built from the window key and the geometry, so the same call made every
            // frame finds the same widget again and keeps its selection state. Moving or resizing
            // the call creates a fresh widget.
            string key = mKey + x + y + width + height;
            return ComboListHelper<T>(key, isComboBox, list, x, y, width, height, defaultObject, setObject, action);
        }

        /// <summary>
        /// By defining a key you can make an easier to use widget.
        /// </summary>
        public OeWidgetList ComboListHelper<T>(string key, bool isComboBox, OeList<T> list, int x, int y, int width, int height, T defaultObject, T setObject, OeGui.ListAction action) where T : class
        {
            // Only open windows build widgets. Closed or minimized windows return null here and
            // add nothing to the draw list.
            if (IsOpen() == false)
            {
                return null;
            }
            OeWidgetList comboBox = (OeWidgetList)GetWidget(key);
            if (comboBox == null)
            {
                // mIsComboBox and mOriginalHeight are set only when the widget is created. Later
                // calls with a different isComboBox or height do not change them.
                comboBox = new OeWidgetList(this, key);
                comboBox.mIsComboBox = isComboBox;
                comboBox.mOriginalHeight = height;
                _mWidgets.Add(comboBox);
            }
            comboBox.mIsUsed = true;
            comboBox.SetRelativeX(x);
            comboBox.SetRelativeY(y);
            comboBox.mWidth = width;
            comboBox.mHeight = height;

            // The list, default and selected object are pushed every frame, before Update, so the
            // widget always works against the caller's current data.
            comboBox.SetList<T>(list);

            if (defaultObject != null)
            {
                comboBox.SetDefaultObject(defaultObject, action);
            }

            if (setObject != null)
            {
                comboBox.SetSelectedObject(setObject);
            }

            // Only the focused window processes input. Unfocused windows still prepare their
            // objects so the list can be drawn without reacting to the mouse.
            if (IsFocused())
            {
                comboBox.Update(action);
            }
            else
            {
                comboBox.SetupObjects();
            }

            _mDraws.Add(comboBox);
            return comboBox;
        }

        public void GroupBox(string text, int x, int y, int width, int height)
        {
            if (IsOpen() == false)
            {
                return;
            }
            // The text is part of this key, so changing the group box caption creates a new widget
            // instead of updating the old one.
            string key = mKey + "," + text + "," + x + "," + y + "," + width + "," + height;
            OeWidgetGroupBox groupBox = (OeWidgetGroupBox)GetWidget(key);
            if (groupBox == null)
            {
                groupBox = new OeWidgetGroupBox(this, key);
                _mWidgets.Add(groupBox);
            }
            groupBox.mIsUsed = true;
            groupBox.mText = text;
            groupBox.SetRelativeX(x);
            groupBox.SetRelativeY(y);
            groupBox.mWidth = width;
            groupBox.mHeight = height;
            _mDraws.Add(groupBox);
        }

        /// <summary>
        /// Text is reapplied on every call. When the window is unfocused, the box is taken out of
        /// its ready state and just shows the given text.
        /// </summary>
        public void TextBox(int x, int y, int width, int height, string text, OeGui.TextBoxAction action)
        {
            if (IsOpen() == false)
            {
                return;
            }
            string key = mKey + "," + x + "," + y + "," + width + "," + height;
            OeWidgetTextBox textBox = (OeWidgetTextBox)GetWidget(key);
            if (textBox == null)
            {
                textBox = new OeWidgetTextBox(this, key);
                _mWidgets.Add(textBox);
            }
            textBox.mIsUsed = true;
            textBox.SetRelativeX(x);
            textBox.SetRelativeY(y);
            textBox.mWidth = width;
            textBox.mHeight = height;
            if (IsFocused())
            {
                textBox.Update(action, text);
            }
            else
            {
                textBox.mIsReady = false;
                textBox.SetText(text);
            }
            _mDraws.Add(textBox);
        }

        public void Label(string text, int x, int y)
        {
            if (IsOpen() == false)
            {
                return;
            }
            // The ",lbl," marker keeps label keys apart from group box keys built at the same
            // coordinates.
            string key = mKey + ",lbl," + x + "," + y;
            OeWidgetGroupBox label = (OeWidgetGroupBox)GetWidget(key);
            if (label == null)
            {
                label = new OeWidgetGroupBox(this, key);
                _mWidgets.Add(label);
            }
            label.mIsUsed = true;
            label.mText = text;
            label.SetRelativeX(x);
            label.SetRelativeY(y);
            _mDraws.Add(label);
        }

        /// <summary>
        /// The value passed in is mirrored into the widget after Update, so the drawn state always
        /// matches the caller's variable. The return value is true only on the frame the box was
        /// pressed, and only in the focused window.
        /// </summary>
        public bool CheckBox(string text, int x, int y, ref bool value)
        {
            if (IsOpen() == false)
            {
                return false;
            }
            string key = mKey + "," + text + ",cb," + x + "," + y;
            OeWidgetCheckBox checkBox = (OeWidgetCheckBox)GetWidget(key);
            if (checkBox == null)
            {
                checkBox = new OeWidgetCheckBox(this, key);
                _mWidgets.Add(checkBox);
            }
            checkBox.mIsUsed = true;
            checkBox.SetRelativeX(x);
            checkBox.SetRelativeY(y);
            // Check boxes are always square and BUTTON_SIZE on a side, regardless of the caller.
            checkBox.mWidth = BUTTON_SIZE;
            checkBox.mHeight = BUTTON_SIZE;
            bool pressed = false;
            if (IsFocused())
            {
                pressed = checkBox.Update(ref value);
            }
            checkBox.mValue = value;
            checkBox.mText = text;
            _mDraws.Add(checkBox);
            return pressed;
        }

        /// <summary>
        /// Draws a button that will return true if clicked.
        /// </summary>
        public bool Button(string text, int x, int y, int width, int height)
        {
            if (IsOpen() == false)
            {
                return false;
            }
            // The key depends only on position, so changing the text or size keeps the same
            // button.
            string key = mKey + ",cb," + x + "," + y;
            OeWidgetButton button = (OeWidgetButton)GetWidget(key);
            if (button == null)
            {
                button = new OeWidgetButton(this, key);
                _mWidgets.Add(button);
            }
            button.mIsUsed = true;
            button.SetRelativeX(x);
            button.SetRelativeY(y);
            button.mWidth = width;
            button.mHeight = height;
            bool pressed = false;
            if (IsFocused())
            {
                pressed = button.Update();
            }
            else
            {
                button.mIsReady = false;
            }
            button.mText = text;
            _mDraws.Add(button);
            return pressed;
        }

        /// <summary>
        /// Makes sure that all the tabs are closed.
        /// </summary>
        public void CloseMenus()
        {
            // Only the open flag of each tracked menu is cleared. The entries stay in the
            // dictionary.
            for (int i = 0; i < _mMenuBarState.Count(); i++)
            {
                _mMenuBarState[_mMenuBarState.Keys[i]].mValue = false;
            }
        }

        /// <summary>
        /// Determines if the window should be open or closed.
        /// </summary>
        public void ToggleClose()
        {
            // Closing drops focus for both this window and any widget, and discards all widgets,
            // so reopening starts with fresh widget state. The window state is saved on both
            // paths.
            if (IsClosed() == false)
            {
                mIsUsed = false;
                mState = STATE_CLOSED;
                Unfocus();
                OeWidget.Unfocus();
                ClearWidgets();
            }
            else
            {
                mState = STATE_OPEN;
                Focus();
            }
            OeGui.Save();
        }

        /// <summary>
        /// Clears all widgets from the window.
        /// </summary>
        public void ClearWidgets()
        {
            _mWidgets.Clear();
        }

        /// <summary>
        /// Determines whether to minimize or not.
        /// </summary>
        public void ToggleMinimize()
        {
            // Minimize toggles only between open and minimized. A closed window becomes open here
            // without gaining focus.
            if (IsMinimized())
            {
                mState = STATE_OPEN;
            }
            else
            {
                mState = STATE_MINIMIZED;
            }
        }

        /// <summary>
        /// Returns true if the window is full size.
        /// </summary>
        public bool IsOpen()
        {
            if (mState == STATE_OPEN)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the window is not visible.
        /// </summary>
        public bool IsClosed()
        {
            if (mState == STATE_CLOSED)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the window is small.
        /// </summary>
        public bool IsMinimized()
        {
            if (mState == STATE_MINIMIZED)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adjusts the alpha values of all colors.
        /// </summary>
        public OeColor FixColor(OeColor color)
        {
            if (IsFocused())
            {
                // The focused window uses full alpha scaled by mOpacity. Unfocused windows get 90
                // percent of that. For example, with mOpacity 0.5, focused gives (byte)127.5 = 127
                // and unfocused gives (byte)114.75 = 114. This replaces any alpha the color
                // already had.
                color.a = (byte)(255 * mOpacity);
                return color;
            }
            //90 percent opaque
            color.a = (byte)(255 * 0.9f * mOpacity);
            return color;
        }

        /// <summary>
        /// Returns the depth of the window according to focus.
        /// </summary>
        public float GetDepth()
        {
            // Returning 1 puts the focused window on the depth used for the topmost layer, above
            // every per-window depth assigned in the constructor.
            if (IsFocused())
            {
                return 1;
            }
            return _mDepth;
        }

        /// <summary>
        /// Mark's this window as our focused window.
        /// </summary>
        public void Focus()
        {
            CURRENT_ACTIVE_KEY = _mMyKey;
        }

        /// <summary>
        /// No window is our focused window.
        /// </summary>
        public static void Unfocus()
        {
            CURRENT_ACTIVE_KEY = -1;
        }

        /// <summary>
        /// Determines if the current window is our focused window.
        /// </summary>
        public bool IsFocused()
        {
            return (_mMyKey == CURRENT_ACTIVE_KEY);
        }

        /// <summary>
        /// Add a seperate draw. (For sub menus).
        /// </summary>
        public void AddDraw(OeDrawHud hud)
        {
            _mDraws.Add(hud);
        }

        /// <summary>
        /// This will automatically draw all attributes of the window.
        /// </summary>
        public virtual void DrawHud(OeSpriteBatch spriteBatch)
        {
            // In editor mode the top clamp uses 49 instead of HEADER_HEIGHT. Clamping happens
            // every draw for any window that is not closed, and it writes back into mBounds.
            int min = 49;
            if (IsClosed() == false)
            {
                if (OeGlobals.IS_EDITOR_MODE == false)
                {
                    min = HEADER_HEIGHT;
                }
                if (mBounds.y < min)
                {
                    mBounds.y = min;
                }
                // The bottom and right clamps run after the top and left ones. If the window is
                // larger than the client area, it ends up aligned to the bottom or right edge and
                // can extend past the top or left.
                if (mBounds.y + mBounds.height > OeGame.WindowClientBoundsHeight)
                {
                    mBounds.y = OeGame.WindowClientBoundsHeight - mBounds.height;
                }
                if (mBounds.x < 0)
                {
                    mBounds.x = 0;
                }
                if (mBounds.x + mBounds.width > OeGame.WindowClientBoundsWidth)
                {
                    mBounds.x = OeGame.WindowClientBoundsWidth - mBounds.width;
                }
            }

            // The header sits entirely above mBounds.y. mBounds only describes the lower body, so
            // the header occupies y - HEADER_HEIGHT to y.
            OeDrawTool.DrawRectangle(spriteBatch, FixColor(_mColorHeader), GetDepth(), (int)mBounds.x, (int)mBounds.y - HEADER_HEIGHT, (int)mBounds.width, HEADER_HEIGHT, 0, false);

            //close button
            if (mCannotClose == false)
            {
                OeDrawTool.DrawRectangle(spriteBatch, FixColor(OeColor.RED), GetDepth(), (int)mBounds.x + ((int)mBounds.width - BUTTON_SIZE), (int)mBounds.y - HEADER_HEIGHT, BUTTON_SIZE, BUTTON_SIZE, 0, false);
            }

            //minimize button
            OeDrawTool.DrawRectangle(spriteBatch, FixColor(OeColor.YELLOW), GetDepth(), (int)mBounds.x + ((int)mBounds.width - (BUTTON_SIZE * 2)), (int)mBounds.y - HEADER_HEIGHT, BUTTON_SIZE, BUTTON_SIZE, 0, false);

            spriteBatch.DrawString("editor", mKey, FixColor(OeColor.GREEN), GetDepth(), (int)(mBounds.x), (int)(mBounds.y - (HEADER_HEIGHT / 2)), OeAlign.LEFT, OeAlign.CENTER);

            // A minimized window keeps only its header, buttons and title. The body and outline
            // are skipped.
            if (IsMinimized() == false)
            {
                OeDrawTool.DrawRectangle(spriteBatch, FixColor(_mColorLowerWindow), GetDepth(), (int)mBounds.x, (int)mBounds.y, (int)mBounds.width, (int)mBounds.height, 0, false);
                // The outline is pushed out by one pixel on the left and top and covers both the
                // header and the body.
                OeDrawTool.DrawRectangleHollow(spriteBatch, FixColor(OeColor.WHITE), GetDepth(), (int)mBounds.x - 1, (int)mBounds.y - 1 - HEADER_HEIGHT, (int)mBounds.width + 1, (int)mBounds.height + 1 + HEADER_HEIGHT, 0, false, 1);
            }
            

            // Widgets and extra draws are drawn after the window itself, in the order their
            // builders were called this frame.
            for (int i = 0; i < _mDraws.Count; i++)
            {
                _mDraws[i].DrawHud(spriteBatch);
            }
        }

        /// <summary>
        /// The scan goes to the first text box that follows the given one, wrapping from the last
        /// widget back to the first. That box is made ready, with tab ignored, so the same key
        /// press does not advance it again. The result is false if the scan comes back around to
        /// the given box without finding another text box.
        /// </summary>
        public bool NextTextBox(OeWidgetTextBox textBox)
        {
            bool found = false;

            for (int i = 0; i < _mWidgets.Count; i++)
            {
                OeWidget current = _mWidgets[i];
                if (i == _mWidgets.Count - 1)
                {
                    i = -1;
                }
                if (found == false)
                {
                    if (current == textBox)
                    {
                        found = true;
                    }
                    continue;
                }

                if (current == textBox)
                {
                    return false;
                }
                if (current is OeWidgetTextBox)
                {
                    (current as OeWidgetTextBox).mIsReady = true;
                    (current as OeWidgetTextBox).mIgnoreTab = true;
                    return true;
                }
            }
            return false;
        }

        public bool IsMouseInMinimizeButton()
        {
            if (IsClosed())
            {
                return false;
            }
            int x = OeInput.Instance().GetMouseX();
            int y = OeInput.Instance().GetMouseY();
            // The hit area starts BUTTON_SIZE above mBounds.y, which matches the header because
            // both constants are 25.
            if (OeRectangle.Contains(mBounds.x + ((int)mBounds.width - (BUTTON_SIZE * 2)), (int)mBounds.y - BUTTON_SIZE, BUTTON_SIZE, BUTTON_SIZE, x, y))
            {
                return true;
            }
            return false;
        }

        public bool IsMouseInCloseButton()
        {
            if (IsClosed())
            {
                return false;
            }
            if (mCannotClose)
            {
                return false;
            }
            int x = OeInput.Instance().GetMouseX();
            int y = OeInput.Instance().GetMouseY();
            if (OeRectangle.Contains(mBounds.x + ((int)mBounds.width - BUTTON_SIZE), (int)mBounds.y - BUTTON_SIZE, BUTTON_SIZE, BUTTON_SIZE, x, y))
            {
                return true;
            }
            return false;
        }

        public bool IsMouseInWindowHeader()
        {
            if (IsClosed())
            {
                return false;
            }
            int x = OeInput.Instance().GetMouseX();
            int y = OeInput.Instance().GetMouseY();
            if (OeRectangle.Contains((int)mBounds.x, (int)mBounds.y - BUTTON_SIZE, (int)mBounds.width, HEADER_HEIGHT, x, y))
            {
                return true;
            }
            return false;
        }

        public bool IsMouseInWindow()
        {
            // A minimized window only counts its header as part of the window.
            if (IsMinimized())
            {
                return IsMouseInWindowHeader();
            }
            if (IsClosed())
            {
                return false;
            }

            int x = OeInput.Instance().GetMouseX();
            int y = OeInput.Instance().GetMouseY();
            // The area covers the header plus the body, starting above mBounds.y.
            if (OeRectangle.Contains((int)mBounds.x, (int)mBounds.y - BUTTON_SIZE, (int)mBounds.width, (int)mBounds.height + HEADER_HEIGHT, x, y))
            {
                return true;
            }
            return false;
        }

        public bool IsMouseInAWidget()
        {
            for (int i = 0; i < _mWidgets.Count; i++)
            {
                if (_mWidgets[i].IsMouseInWidget())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
