/*
 * Provides the base for the editor's floating windows. Each window has a body rectangle scaled
 * from its normal size, a header bar above it holding the name and a red minimize button, and a
 * list of child components. Focus is a single static key shared by all windows; it decides draw
 * depth, the outline frame and the transparency of the window's colors. Each frame,
 * UpdateWindowDetails recomputes size, focus, transparency and screen limits, then Update handles
 * dragging and forwards to components, and DrawHud draws the header, body and components. The
 * constructor restores position, scale and minimized state from saved editor window data.
 */
using System;
using System.Linq;
using AlreNo.Utils;
using AlreNo.Input;
using AlreNo.Globals;
using AlreNo.Collections;
using Microsoft.Xna.Framework.Graphics;

namespace AlreNo.Editor
{
    /// <summary>
    /// Subclasses have one abstract member to supply, GetMinimizeOrderNumber.
    /// </summary>
    public abstract class OeEditorWindow
    {
        /// <summary>
        /// Slot numbers for minimized windows. The slot times MINIMIZED_WIDTH gives the x position,
        /// so constants that share a value (several use 7, two use 8) get the same x.
        /// </summary>
        public const int ORDER_TOGGLES = 0;
        public const int ORDER_ANIM_DUDE = 1;
        public const int ORDER_PARTICLE_EDITOR = 2;
        public const int ORDER_PROP_DUDE = 3;
        public const int ORDER_SETTINGS = 4;
        public const int ORDER_SOUND_GUY = 5;
        public const int ORDER_THING_EDITOR = 6;
        public const int ORDER_ANIM_TILE_PICKER = 7;
        public const int ORDER_TILE_PICKER = 7;
        public const int ORDER_THING_DATA = 7;
        public const int ORDER_CAMERA_DATA = 7;
        public const int ORDER_PROP_SELECTOR = 7;
        public const int ORDER_CAM_SELECTOR = 8;
        public const int ORDER_COLOR_PICKER = 7;
        public const int ORDER_THING_SELECTOR = 8;
        public const int ORDER_TOGGLES_MINI = 9;
        public const int ORDER_INPUT = 10;

        /// <summary>
        /// BUTTON_SIZE and HEADER_HEIGHT are both 25, which is the size the literal 25 in the
        /// minimize-button hit test in UpdateWindowDetails uses.
        /// </summary>
        protected const int BUTTON_SIZE = 25;
        protected const int MINIMIZED_WIDTH = 150;
        protected const int HEADER_HEIGHT = 25;

        /// <summary>
        /// Unscaled size; UpdateWindowDetails recomputes the scaled rectangle from it and
        /// _mWindowScale.
        /// </summary>
        protected int _mNormalRectangleWidth;
        protected int _mNormalRectangleHeight;
        /// <summary>
        /// Index of the editor part this window belongs to, or -1 for every part (see IsActive).
        /// </summary>
        protected int _mBoundPart;

        /// <summary>
        /// Position stored on minimize and restored by ToggleMinimize.
        /// </summary>
        private int _mMinimizeSavedX;
        private int _mMinimizeSavedY;

        /// <summary>
        /// Per-instance key taken from the static counter: 0 for the first window built, 1 for the
        /// next, and so on. It drives focus and depth.
        /// </summary>
        private int _mMyKey;
        private float _mWindowScale;
        protected float _mCurrentTransparency;
        protected bool _mIsDragging;
        protected bool _mIsMinimized;
        protected bool _mDisableTransparency;

        /// <summary>
        /// Body rectangle in screen pixels; the header is drawn in the HEADER_HEIGHT pixels above
        /// its y.
        /// </summary>
        protected OeRectangle _mScaledRectangle;
        protected OeEditor _mEditor;
        protected OeList<OeEditorWindowComponent> _mComponents;
        /// <summary>
        /// UpdateWindowDetails rebuilds these colors with the current transparency.
        /// </summary>
        protected OeColor _mColorGray;
        protected OeColor _mColorLightGray;
        protected OeColor _mColorBlack;
        protected OeColor _mColorRed;
        protected OeColor _mColorWhite;
        protected OeColor _mColorBlue;
        protected OeColor _mColorHeader;
        protected OeColor _mColorLowerWindow;
        protected string _mName;
        /// <summary>
        /// Key of the focused window, shared by all instances; -1 when no window has focus.
        /// </summary>
        private static int _mKeyInFocus = -1;
        private static int _mCounterKey = 0;

        /// <summary>
        /// Slot along the bottom edge where the window sits when minimized.
        /// </summary>
        public abstract int GetMinimizeOrderNumber();

        /// <summary>
        /// Windows start minimized at scale 1 unless saved data with the same name exists; the
        /// window named SETTINGS never takes saved data. The loop keeps going after a match, so a
        /// later entry with the same name wins.
        /// </summary>
        public OeEditorWindow(string name, OeEditor editor, int width, int height)
        {
            _mEditor = editor;
            _mNormalRectangleWidth = width;
            _mNormalRectangleHeight = height;
            _mScaledRectangle = new OeRectangle();
            _mScaledRectangle.width = width;
            _mScaledRectangle.height = height;
            _mComponents = new OeList<OeEditorWindowComponent>();
            _mColorGray = OeColor.GRAY;
            _mColorBlack = OeColor.BLACK;
            _mColorRed = OeColor.RED;
            _mColorWhite = OeColor.WHITE;
            _mColorBlue = OeColor.BLUE;
            _mColorLightGray = OeColor.LIGHT_GRAY;

            _mColorLowerWindow = new OeColor(222, 222, 222, 255);            
            _mColorHeader = new OeColor(0, 89, 244, 255);

            _mName = name;
            _mWindowScale = 1;
            _mCurrentTransparency = 1;
            _mIsMinimized = true;
            _mMyKey = _mCounterKey;
            _mCounterKey++;
            _mBoundPart = -1;

            OeList<OeEditorWindowData> list = OeConfigFileEditor.EDITOR_WINDOW_DATA;
            for (int i = 0; i < list.Count; i++)
            {
                OeEditorWindowData dats = list[i];
                if (dats.mName.Equals(name) && !name.Equals("SETTINGS"))
                {
                    _mMinimizeSavedX = dats.mMinimizeSavedX;
                    _mMinimizeSavedY = dats.mMinimizeSavedY;
                    _mWindowScale = dats.mWindowScale;
                    _mIsMinimized = dats.mIsMinimized;

                    SetX(dats.mPositionX);
                    SetY(dats.mPositionY);
                }
            }
        }

        public void UpdateWindowDetails()
        {
            // The scaled size is truncated: a 300 by 200 window at scale 0.75 becomes 225 by 150.
            float width = _mNormalRectangleWidth * _mWindowScale;
            float height = _mNormalRectangleHeight * _mWindowScale;

            _mScaledRectangle.width = (int)width;
            _mScaledRectangle.height = (int)height;            

            // Focus is settled before transparency, so the colors match this frame's focus.
            HandleFocus();
            HandleTransparency();

            // Cancels any drag and moves the window to its minimized slot: x is the order number
            // times 150, and y is pushed far down so that Limit clamps it to the bottom edge.
            if (_mIsMinimized)
            {
                _mIsDragging = false;
                SetY(9999999);
                SetX(GetMinimizeOrderNumber() * MINIMIZED_WIDTH);
            }
            
            Limit();

            // Hit test in body-relative coordinates on the 25-pixel square at the right end of the
            // header, the same spot DrawHud paints red. The toggle fires when the button is
            // released.
            if (OeRectangle.Contains(GetCurrentWidth() - 25, -25, 25, 25, GetRelativeMouseX(), GetRelativeMouseY())
            && OeInput.MOUSE_LEFT_CLICK.IsReleased())
            {
                ToggleMinimize();
            }

            if(_mIsMinimized)
            {
                ToggleMinimize();
            }

            // Keeps the body top at least 50 pixels down, a stricter floor than the 25 Limit
            // applies.
            if (_mScaledRectangle.y < HEADER_HEIGHT*2)
            {
                _mScaledRectangle.y = HEADER_HEIGHT*2;
            }
        }

        /// <summary>
        /// Minimizing stores the current position and drops focus if this window holds it;
        /// restoring moves back to the stored position. The flag flips after the move.
        /// </summary>
        public void ToggleMinimize()
        {
            //Save positions when we maximize again.
            if (!_mIsMinimized)
            {
                _mMinimizeSavedX = GetX();
                _mMinimizeSavedY = GetY();

                Unselect();
            }
            else //Restore positions.
            {
                SetX(_mMinimizeSavedX);
                SetY(_mMinimizeSavedY);
            }

            _mIsMinimized = !_mIsMinimized;
        }

        /// <summary>
        /// Applies the drag first. A component holding hard focus is then the only one updated this
        /// frame; otherwise every component updates in list order.
        /// </summary>
        public virtual void Update()
        {
            HandleDrag();
            for (int i = 0; i < _mComponents.Count; i++)
            {
                OeEditorWindowComponent comp3 = _mComponents[i];
                if (comp3.HasHardFocus())
                {
                    comp3.Update();
                    return;
                }
            }
            for (int j = 0; j < _mComponents.Count; j++)
            {
                _mComponents[j].Update();
            }
        }

        /// <summary>
        /// Text boxes are numbered by how many text boxes were added before them. In a window
        /// holding a label, a text box and a button, a new text box gets 1.
        /// </summary>
        public void AddComponent(OeEditorWindowComponent component)
        {
            if (component is OeEditorWindowComponentTextBox)
            {
                int count = 0;
                for (int i = 0; i < _mComponents.Count; i++)
                {
                    if (_mComponents[i] is OeEditorWindowComponentTextBox)
                    {
                        count++;
                    }
                }

                ((OeEditorWindowComponentTextBox)component).mNumber = count;
            }
            _mComponents.Add(component);
        }

        public void SetWidth(int value)
        {
            _mNormalRectangleWidth = value;
        }

        public void SetHeight(int value)
        {
            _mNormalRectangleHeight = value;
        }

        public int GetX()
        {
            return _mScaledRectangle.x;
        }

        public int GetY()
        {
            return _mScaledRectangle.y;
        }

        public void SetX(int x)
        {
            _mScaledRectangle.x = x;
        }

        public void SetY(int y)
        {
            _mScaledRectangle.y = y;
        }

        public virtual void DrawHud(OeSpriteBatch spriteBatch)
        {
            // The header and button are drawn even when minimized; the body, focus frame and
            // components only when open. Components are drawn at 0.01 above the window depth.
            float depth = GetMyDepth();
            OeDrawTool.DrawRectangle(spriteBatch, _mColorHeader, depth, _mScaledRectangle.x, _mScaledRectangle.y - HEADER_HEIGHT, GetCurrentWidth(), HEADER_HEIGHT, 0, false);
            OeDrawTool.DrawRectangle(spriteBatch, _mColorRed, depth, _mScaledRectangle.x + (GetCurrentWidth() - BUTTON_SIZE), _mScaledRectangle.y - HEADER_HEIGHT, BUTTON_SIZE, BUTTON_SIZE, 0, false);
            spriteBatch.DrawString("editor", _mName, OeColor.GREEN, depth, _mScaledRectangle.x, _mScaledRectangle.y - (HEADER_HEIGHT/2), OeAlign.LEFT, OeAlign.CENTER);

            if (!_mIsMinimized)
            {
                OeDrawTool.DrawRectangle(spriteBatch, _mColorLowerWindow, depth, _mScaledRectangle.x, _mScaledRectangle.y, _mScaledRectangle.width, _mScaledRectangle.height, 0, false);                

                //Frame drawn in focus.
                if (IsInFocus())
                {
                    // The frame lies one pixel outside the body and also wraps the header.
                    OeDrawTool.DrawRectangleHollow(spriteBatch, _mColorWhite, depth, _mScaledRectangle.x - 1, _mScaledRectangle.y - 1 - HEADER_HEIGHT,
                        _mScaledRectangle.width + 1, _mScaledRectangle.height + 1 + HEADER_HEIGHT, 0, false, 1);
                }

                for (int i = 0; i < _mComponents.Count; i++)
                {
                    _mComponents[i].DrawEditorHUD(depth + 0.01f, spriteBatch);
                }
            }
        }

        /// <summary>
        /// An unfocused window gets 0.01 per key (key 3 gives 0.03); the focused one always gets
        /// 0.5.
        /// </summary>
        protected float GetMyDepth()
        {
            float depth = 0.01f * _mMyKey;
            if (IsInFocus())
            {
                depth = 0.5f;
            }
            return depth;
        }

        public OeColor GetColorGray()
        {
            return _mColorGray;
        }

        public OeColor GetColorBlack()
        {
            return _mColorBlack;
        }

        public OeColor GetColorLightGray()
        {
            return _mColorLightGray;
        }

        public OeColor GetColorBlue()
        {
            return _mColorBlue;
        }

        public OeColor GetColorWhite()
        {
            return _mColorWhite;
        }

        public OeColor GetColorRed()
        {
            return _mColorRed;
        }

        public OeColor GetCurrentTransparency(OeColor color)
        {
            // Converts the 0..1 fraction to an alpha byte: 0.75 gives 191 after truncation, and 1
            // gives 255.
            return new OeColor(color, (byte)(_mCurrentTransparency*255));
        }

        public bool IsInFocus()
        {
            return OeEditorWindow._mKeyInFocus == _mMyKey;
        }

        private void HandleFocus()
        {
            // A left tap inside this window takes focus only when no focused window is under the
            // mouse, so a focused window overlapping this one keeps the click.
            if (OeInput.MOUSE_LEFT_CLICK.IsTapped() && IsMouseInWindow() && !IsMouseInFocusedWindow())
            {
                OeEditorWindow._mKeyInFocus = _mMyKey;
            }

            if (!_mIsMinimized)
            {
                for (int i = 0; i < _mComponents.Count; i++)
                {
                    _mComponents[i].HasFocus();
                }
            }
        }

        public bool IsActive()
        {
            // True when the window is unbound, or bound to the part the editor currently shows.
            return _mBoundPart == -1 || _mBoundPart == _mEditor.GetCurrentPartNumber();
        }

        public bool IsMouseInWindow()
        {
            // The area covers the header plus the body, or only the header when minimized. A
            // window being dragged always counts as hovered, so the drag continues even when the
            // mouse leaves it.
            if (OeRectangle.Contains(_mScaledRectangle.x, _mScaledRectangle.y - HEADER_HEIGHT, GetCurrentWidth(), GetCurrentHeight() + HEADER_HEIGHT,
            OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY()) || _mIsDragging)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans every window the editor knows for one that is both focused and under the mouse.
        /// </summary>
        private static bool IsMouseInFocusedWindow()
        {
            OeList<OeEditorWindow> list = OeEditor.GetAllWindows();
            for (int i = 0; i < list.Count; i++)
            {
                OeEditorWindow comp3 = list[i];
                if (comp3.IsInFocus() && comp3.IsMouseInWindow())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Measured from the body's top-left, so points in the header have a negative y.
        /// </summary>
        public int GetRelativeMouseX()
        {
            return OeInput.Instance().GetMouseX() - _mScaledRectangle.x;
        }

        public int GetRelativeMouseY()
        {
            return OeInput.Instance().GetMouseY() - _mScaledRectangle.y;
        }

        /// <summary>
        /// A minimized window reports the 150-pixel header width and a body height of zero.
        /// </summary>
        protected int GetCurrentWidth()
        {
            if(!_mIsMinimized)
            {
                return _mScaledRectangle.width;
            }
            else
            {
                return MINIMIZED_WIDTH;
            }
        }

        protected int GetCurrentHeight()
        {
            if (!_mIsMinimized)
            {
                return _mScaledRectangle.height;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Clears focus only if this window holds it, leaving another window's focus untouched.
        /// </summary>
        public void Unselect()
        {
            if (IsInFocus())
            {
                OeEditorWindow._mKeyInFocus = -1;
            }
        }

        public void Select()
        {
            OeEditorWindow._mKeyInFocus = _mMyKey;
        }

        private void HandleTransparency()
        {
            if (IsInFocus())
            {
                _mCurrentTransparency = 1;
            }
            else
            {
                _mCurrentTransparency = 0.75f;
            }

            // Every stored color gets the same alpha, and DrawHud and the GetColor methods return
            // these adjusted colors.
            _mColorGray = GetCurrentTransparency(_mColorGray);
            _mColorBlack = GetCurrentTransparency(_mColorBlack);
            _mColorRed = GetCurrentTransparency(_mColorRed);
            _mColorWhite = GetCurrentTransparency(_mColorWhite);
            _mColorBlue = GetCurrentTransparency(_mColorBlue);
            _mColorLightGray = GetCurrentTransparency(_mColorLightGray);
            _mColorLowerWindow = GetCurrentTransparency(_mColorLowerWindow);
            _mColorHeader = GetCurrentTransparency(_mColorHeader);

        }

        private void HandleDrag()
        {
            // A drag starts while the left button is held with the mouse over the header, above
            // the body's top. It continues until the button is released, and the window follows
            // the mouse delta each frame.
            if ((IsMouseInWindow() && OeInput.Instance().GetMouseY() < _mScaledRectangle.y)
            || _mIsDragging)
            {
                if (OeInput.MOUSE_LEFT_CLICK.IsPressed())
                {
                    _mIsDragging = true;
                }
                else
                {
                    _mIsDragging = false;
                }
            }
            if (_mIsDragging)
            {
                _mScaledRectangle.x += OeInput.Instance().GetDifferenceMouseX();
                _mScaledRectangle.y += OeInput.Instance().GetDifferenceMouseY();
            }
        }

        /// <summary>
        /// Right and bottom are clamped first, then left and top, so on a client area smaller than
        /// the window the left and top limits win. The top floor of HEADER_HEIGHT keeps the header,
        /// drawn above y, on screen.
        /// </summary>
        private void Limit()
        {            
            //Prevent OeWindow from going far right and being rendered out of view.
            _mScaledRectangle.x = OeMath.Min(_mScaledRectangle.x, OeGame.WindowClientBoundsWidth - GetCurrentWidth());
            _mScaledRectangle.y = OeMath.Min(_mScaledRectangle.y, OeGame.WindowClientBoundsHeight - GetCurrentHeight());

            //Prevent OeWindow from going far left and being rendered out of view.
            _mScaledRectangle.x = OeMath.Max(_mScaledRectangle.x, 0);

            _mScaledRectangle.y = OeMath.Max(_mScaledRectangle.y, HEADER_HEIGHT);
        }

        public bool IsCtrlSTapped()
        {
            if (OeInput.Instance().IsCtrlPressed() && OeInput.KEY_S.IsTapped())
            {
                return true;
            }
            return false;
        }

        public void SetWindowScale(float scaler)
        {
            _mWindowScale = scaler;
        }

        public float GetWindowScale()
        {
            return _mWindowScale;
        }

        public bool IsMinimized()
        {
            return false;
        }

        public string GetName()
        {
            return _mName;
        }

        public int GetMinimizedSavedX()
        {
            return _mMinimizeSavedX;
        }

        public int GetMinimizedSavedY()
        {
            return _mMinimizeSavedY;
        }

        public OeList<OeEditorWindowComponent> GetComponents()
        {
            return _mComponents;
        }

        /// <summary>
        /// Each Add helper builds the component against this window and attaches only the callbacks
        /// that are non-null. It then registers the component through AddComponent, so text boxes
        /// get numbered, and returns it for further setup.
        /// </summary>
        public OeEditorWindowComponentComboBox<T> AddComboBox<T>(OeList<T> array, int x, int y, int width, int height, OeEditorWindowComponent.Callback preUpdate, OeEditorWindowComponent.Callback actionPerformed) where T : class
        {
            OeEditorWindowComponentComboBox<T> box = new OeEditorWindowComponentComboBox<T>(this, array, x, y, width, height);
            if (preUpdate != null)
            {
                box.SetPreUpdate(preUpdate);
            }
            if (actionPerformed != null)
            {
                box.SetActionPerformed(actionPerformed);
            }
            AddComponent(box);
            return box;
        }

        public OeEditorWindowComponentList<T> AddList<T>(OeList<T> array, int x, int y, int width, int height, 
        OeEditorWindowComponent.Callback preUpdate, OeEditorWindowComponent.Callback actionPerformed) where T : class
        {
            OeEditorWindowComponentList<T> list = new OeEditorWindowComponentList<T>(this, array, x, y, width, height);
            if (preUpdate != null)
            {
                list.SetPreUpdate(preUpdate);
            }
            if (actionPerformed != null)
            {
                list.SetActionPerformed(actionPerformed);
            }
            AddComponent(list);
            return list;
        }

        public OeEditorWindowComponentGroupBox AddGroupBox(string str, int x, int y, int width, int height)
        {
            OeEditorWindowComponentGroupBox box = new OeEditorWindowComponentGroupBox(this, str, x, y, width, height);
            AddComponent(box);
            return box;
        }

        public OeEditorWindowComponentLabel AddLabel(string text, int x, int y)
        {
            OeEditorWindowComponentLabel label = new OeEditorWindowComponentLabel(this, text, x, y);
            AddComponent(label);
            return label;
        }

        /// <summary>
        /// Goes through AddComponent, which sets the box's mNumber before storing it.
        /// </summary>
        public OeEditorWindowComponentTextBox AddTextBox(int x, int y, int width, int height, OeEditorWindowComponent.Callback preUpdate, OeEditorWindowComponent.Callback actionPerformed)
        {
            OeEditorWindowComponentTextBox box = new OeEditorWindowComponentTextBox(this, x, y, width, height);
            if(preUpdate != null)
            {
                box.SetPreUpdate(preUpdate);
            }
            if (actionPerformed != null)
            {
                box.SetActionPerformed(actionPerformed);
            }
            AddComponent(box);
            return box;
        }

        public OeEditorWindowComponentCheckbox AddCheckbox(string text, int x, int y, OeEditorWindowComponent.Callback preUpdate, OeEditorWindowComponent.Callback actionPerformed)
        {
            OeEditorWindowComponentCheckbox box = new OeEditorWindowComponentCheckbox(this, text, x, y);
            if (preUpdate != null)
            {
                box.SetPreUpdate(preUpdate);
            }
            if (actionPerformed != null)
            {
                box.SetActionPerformed(actionPerformed);
            }
            AddComponent(box);
            return box;
        }

        public OeEditorWindowComponentButton AddButton(string text, int x, int y, int width, int height, OeEditorWindowComponent.Callback preUpdate, OeEditorWindowComponent.Callback actionPerformed)
        {
            OeEditorWindowComponentButton box = new OeEditorWindowComponentButton(this, text, x, y, width, height);
            if (preUpdate != null)
            {
                box.SetPreUpdate(preUpdate);
            }
            if (actionPerformed != null)
            {
                box.SetActionPerformed(actionPerformed);
            }
            AddComponent(box);
            return box;
        }
    }
}
