/*
 * Samples the keyboard, the mouse and every controller slot once per tick, and turns them into
 * actions and typed text. The key and mouse actions register themselves in a shared static list
 * while static fields are initialized. The public Update first refreshes the controller states. It
 * then hands the keyboard and mouse to the internal overload, which advances the tick, updates
 * each registered action and collects newly typed characters. Finally it updates the players and
 * the first player's named actions, both built lazily on first request. Text fields call PollText
 * each tick to take the collected edits, and the mouse helpers convert window pixels to
 * internal-screen or world units.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework.Input;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Input.Checks;
using AlreNo.Utils;

namespace AlreNo.Input
{
    /// <summary>
    /// Reads keyboard, mouse and gamepads once per tick. Holds the fixed key and mouse actions,
    /// the players with their bindings, and the first player's actions for menus.
    /// </summary>
    public class OeInput
    {
        /// <summary>
        /// Set while the game shows a menu. Player actions then skip their mouse button checks.
        /// </summary>
        public static bool HACK_IS_ON_MENU;

        // Declared before the actions below, which add themselves to it as they are created.
        private static OeList<OeInputAction> _mArrayKeys = new OeList<OeInputAction>();

        /// <summary>
        /// Static initializers run in textual order, so the list fills in declaration order. That
        /// is also the order in which the internal Update walks these actions each tick.
        /// </summary>
        public static readonly OeInputAction KEY_Q = CreateKey(OeInputListKey.KEY_Q, Keys.Q);
        public static readonly OeInputAction KEY_W = CreateKey(OeInputListKey.KEY_W, Keys.W);
        public static readonly OeInputAction KEY_E = CreateKey(OeInputListKey.KEY_E, Keys.E);
        public static readonly OeInputAction KEY_R = CreateKey(OeInputListKey.KEY_R, Keys.R);
        public static readonly OeInputAction KEY_T = CreateKey(OeInputListKey.KEY_T, Keys.T);
        public static readonly OeInputAction KEY_Y = CreateKey(OeInputListKey.KEY_Y, Keys.Y);
        public static readonly OeInputAction KEY_U = CreateKey(OeInputListKey.KEY_U, Keys.U);
        public static readonly OeInputAction KEY_I = CreateKey(OeInputListKey.KEY_I, Keys.I);
        public static readonly OeInputAction KEY_P = CreateKey(OeInputListKey.KEY_P, Keys.P);
        public static readonly OeInputAction KEY_A = CreateKey(OeInputListKey.KEY_A, Keys.A);
        public static readonly OeInputAction KEY_S = CreateKey(OeInputListKey.KEY_S, Keys.S);
        public static readonly OeInputAction KEY_D = CreateKey(OeInputListKey.KEY_D, Keys.D);
        public static readonly OeInputAction KEY_F = CreateKey(OeInputListKey.KEY_F, Keys.F);
        public static readonly OeInputAction KEY_G = CreateKey(OeInputListKey.KEY_G, Keys.G);
        public static readonly OeInputAction KEY_H = CreateKey(OeInputListKey.KEY_H, Keys.H);
        public static readonly OeInputAction KEY_J = CreateKey(OeInputListKey.KEY_J, Keys.J);
        public static readonly OeInputAction KEY_K = CreateKey(OeInputListKey.KEY_K, Keys.K);
        public static readonly OeInputAction KEY_L = CreateKey(OeInputListKey.KEY_L, Keys.L);
        public static readonly OeInputAction KEY_Z = CreateKey(OeInputListKey.KEY_Z, Keys.Z);
        public static readonly OeInputAction KEY_X = CreateKey(OeInputListKey.KEY_X, Keys.X);
        public static readonly OeInputAction KEY_C = CreateKey(OeInputListKey.KEY_C, Keys.C);
        public static readonly OeInputAction KEY_V = CreateKey(OeInputListKey.KEY_V, Keys.V);
        public static readonly OeInputAction KEY_B = CreateKey(OeInputListKey.KEY_B, Keys.B);
        public static readonly OeInputAction KEY_N = CreateKey(OeInputListKey.KEY_N, Keys.N);
        public static readonly OeInputAction KEY_M = CreateKey(OeInputListKey.KEY_M, Keys.M);
        public static readonly OeInputAction KEY_F1 = CreateKey(OeInputListKey.KEY_F1, Keys.F1);
        public static readonly OeInputAction KEY_F2 = CreateKey(OeInputListKey.KEY_F2, Keys.F2);
        public static readonly OeInputAction KEY_F3 = CreateKey(OeInputListKey.KEY_F3, Keys.F3);
        public static readonly OeInputAction KEY_F4 = CreateKey(OeInputListKey.KEY_F4, Keys.F4);
        public static readonly OeInputAction KEY_F5 = CreateKey(OeInputListKey.KEY_F5, Keys.F5);
        public static readonly OeInputAction KEY_F6 = CreateKey(OeInputListKey.KEY_F6, Keys.F6);
        public static readonly OeInputAction KEY_F7 = CreateKey(OeInputListKey.KEY_F7, Keys.F7);
        public static readonly OeInputAction KEY_F8 = CreateKey(OeInputListKey.KEY_F8, Keys.F8);
        public static readonly OeInputAction KEY_F9 = CreateKey(OeInputListKey.KEY_F9, Keys.F9);
        public static readonly OeInputAction KEY_F10 = CreateKey(OeInputListKey.KEY_F10, Keys.F10);
        public static readonly OeInputAction KEY_F11 = CreateKey(OeInputListKey.KEY_F11, Keys.F11);
        public static readonly OeInputAction KEY_F12 = CreateKey(OeInputListKey.KEY_F12, Keys.F12);
        public static readonly OeInputAction KEY_ONE = CreateKey(OeInputListKey.KEY_ONE, Keys.D1);
        public static readonly OeInputAction KEY_TWO = CreateKey(OeInputListKey.KEY_TWO, Keys.D2);
        public static readonly OeInputAction KEY_THREE = CreateKey(OeInputListKey.KEY_THREE, Keys.D3);
        public static readonly OeInputAction KEY_FOUR = CreateKey(OeInputListKey.KEY_FOUR, Keys.D4);
        public static readonly OeInputAction KEY_FIVE = CreateKey(OeInputListKey.KEY_FIVE, Keys.D5);
        public static readonly OeInputAction KEY_SIX = CreateKey(OeInputListKey.KEY_SIX, Keys.D6);
        public static readonly OeInputAction KEY_SEVEN = CreateKey(OeInputListKey.KEY_SEVEN, Keys.D7);
        public static readonly OeInputAction KEY_EIGHT = CreateKey(OeInputListKey.KEY_EIGHT, Keys.D8);
        public static readonly OeInputAction KEY_NINE = CreateKey(OeInputListKey.KEY_NINE, Keys.D9);
        public static readonly OeInputAction KEY_ZERO = CreateKey(OeInputListKey.KEY_ZERO, Keys.D0);
        public static readonly OeInputAction KEY_NUM_ONE = CreateKey(OeInputListKey.KEY_NUM_ONE, Keys.NumPad1);
        public static readonly OeInputAction KEY_NUM_TWO = CreateKey(OeInputListKey.KEY_NUM_TWO, Keys.NumPad2);
        public static readonly OeInputAction KEY_NUM_THREE = CreateKey(OeInputListKey.KEY_NUM_THREE, Keys.NumPad3);
        public static readonly OeInputAction KEY_NUM_FOUR = CreateKey(OeInputListKey.KEY_NUM_FOUR, Keys.NumPad4);
        public static readonly OeInputAction KEY_NUM_FIVE = CreateKey(OeInputListKey.KEY_NUM_FIVE, Keys.NumPad5);
        public static readonly OeInputAction KEY_NUM_SIX = CreateKey(OeInputListKey.KEY_NUM_SIX, Keys.NumPad6);
        public static readonly OeInputAction KEY_NUM_SEVEN = CreateKey(OeInputListKey.KEY_NUM_SEVEN, Keys.NumPad7);
        public static readonly OeInputAction KEY_NUM_EIGHT = CreateKey(OeInputListKey.KEY_NUM_EIGHT, Keys.NumPad8);
        public static readonly OeInputAction KEY_NUM_NINE = CreateKey(OeInputListKey.KEY_NUM_NINE, Keys.NumPad9);
        public static readonly OeInputAction KEY_NUM_ZERO = CreateKey(OeInputListKey.KEY_NUM_ZERO, Keys.NumPad0);
        public static readonly OeInputAction KEY_SPACE = CreateKey(OeInputListKey.KEY_SPACE, Keys.Space);
        /// <summary>
        /// Gets one check per Alt key, so either side feeds the same action.
        /// </summary>
        public static readonly OeInputAction KEY_ALT = CreateKey(OeInputListKey.KEY_ALT, Keys.LeftAlt, Keys.RightAlt);
        public static readonly OeInputAction KEY_DELETE = CreateKey(OeInputListKey.KEY_DELETE, Keys.Delete);
        public static readonly OeInputAction KEY_MINUS = CreateKey(OeInputListKey.KEY_MINUS, Keys.OemMinus);
        public static readonly OeInputAction KEY_SUBTRACT = CreateKey(OeInputListKey.KEY_SUBTRACT, Keys.Subtract);
        public static readonly OeInputAction KEY_ADD = CreateKey(OeInputListKey.KEY_ADD, Keys.Add);
        public static readonly OeInputAction KEY_ENTER = CreateKey(OeInputListKey.KEY_ENTER, Keys.Enter);
        public static readonly OeInputAction KEY_HOME = CreateKey(OeInputListKey.KEY_HOME, Keys.Home);
        public static readonly OeInputAction KEY_END = CreateKey(OeInputListKey.KEY_END, Keys.End);
        public static readonly OeInputAction KEY_ESCAPE = CreateKey(OeInputListKey.KEY_ESCAPE, Keys.Escape);
        public static readonly OeInputAction KEY_TAB = CreateKey(OeInputListKey.KEY_TAB, Keys.Tab);
        public static readonly OeInputAction KEY_TILDE = CreateKey(OeInputListKey.KEY_TILDE, Keys.OemTilde);
        public static readonly OeInputAction KEY_PAGE_UP = CreateKey(OeInputListKey.KEY_PAGE_UP, Keys.PageUp);
        public static readonly OeInputAction KEY_PAGE_DOWN = CreateKey(OeInputListKey.KEY_PAGE_DOWN, Keys.PageDown);
        public static readonly OeInputAction KEY_LEFT_BRACKET = CreateKey(OeInputListKey.KEY_LEFT_BRACKET, Keys.OemOpenBrackets);
        public static readonly OeInputAction KEY_RIGHT_BRACKET = CreateKey(OeInputListKey.KEY_RIGHT_BRACKET, Keys.OemCloseBrackets);
        public static readonly OeInputAction KEY_UP = CreateKey(OeInputListKey.KEY_UP, Keys.Up);
        public static readonly OeInputAction KEY_RIGHT = CreateKey(OeInputListKey.KEY_RIGHT, Keys.Right);
        public static readonly OeInputAction KEY_DOWN = CreateKey(OeInputListKey.KEY_DOWN, Keys.Down);
        public static readonly OeInputAction KEY_LEFT = CreateKey(OeInputListKey.KEY_LEFT, Keys.Left);
        /// <summary>
        /// Mouse buttons join the same list as the keys, so they are updated in the same pass and
        /// with no player.
        /// </summary>
        public static readonly OeInputAction MOUSE_LEFT_CLICK = CreateMouseButton(OeInputListKey.MOUSE_LEFT_CLICK, OeInputCheckMouseButton.MOUSE_LEFT);
        public static readonly OeInputAction MOUSE_RIGHT_CLICK = CreateMouseButton(OeInputListKey.MOUSE_RIGHT_CLICK, OeInputCheckMouseButton.MOUSE_RIGHT);
        public static readonly OeInputAction MOUSE_MIDDLE_CLICK = CreateMouseButton(OeInputListKey.MOUSE_MIDDLE_CLICK, OeInputCheckMouseButton.MOUSE_MIDDLE);

        /// <summary>
        /// Made by Instance on its first call and shared by every later caller.
        /// </summary>
        private static OeInput _mInstance;

        /// <summary>
        /// The current and previous states are kept as pairs. The previous ones tell new presses
        /// from held keys, and give mouse deltas and scroll direction.
        /// </summary>
        private KeyboardState _mKeyboard;
        private KeyboardState _mLastKeyboard;
        private MouseState _mMouse;
        private MouseState _mLastMouse;
        /// <summary>
        /// One state per slot, refilled at the start of every public Update.
        /// </summary>
        private GamePadState[] _mControllers;
        private Buttons[] _mButtons;
        /// <summary>
        /// Both stay null until GetPlayers first runs. Members that read them call GetPlayers
        /// first.
        /// </summary>
        private OeInputPlayer[] _mPlayers;
        private OePlayerActionState[] _mPlayerActions;
        /// <summary>
        /// Holds only the latest tick's typing, cleared at the start of each keyboard update.
        /// </summary>
        private StringBuilder _mTypedText;
        private int _mBackspaces;
        /// <summary>
        /// Counts calls of the internal Update, starting from zero.
        /// </summary>
        private int _mTick;
        private int _mPollTextTick;

        private OeInput()
        {
            // Sized by the same controller limit that GetPlayers uses for its players, so both
            // arrays have one entry per slot.
            _mControllers = new GamePadState[OeConfigFile.ENGINE_MAX_CONTROLLERS];
            // Every button but None, in enum order. OeControllerUtils picks from it by index.
            _mButtons = Array.FindAll((Buttons[])Enum.GetValues(typeof(Buttons)), b => b != 0);
            _mTypedText = new StringBuilder();
            // Starts two ticks back so that IsPollingText is false before any poll: at tick 0, 0 -
            // (-2) = 2, which is more than 1.
            _mPollTextTick = -2;
        }

        public static OeInput Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeInput();
            }
            return _mInstance;
        }

        /// <summary>
        /// Key actions hold keyboard checks only, so they are updated with no player.
        /// </summary>
        private static OeInputAction CreateKey(string name, params Keys[] keys)
        {
            // Makes one key check per key passed in. A call with no keys would give an action with
            // an empty check array.
            OeInputCheckSomething[] checks = new OeInputCheckSomething[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                checks[i] = new OeInputCheckKey(keys[i]);
            }
            return AddKeyAction(name, checks);
        }

        private static OeInputAction CreateMouseButton(string name, int button)
        {
            // Wraps the single mouse check in an array so that mouse buttons go through the same
            // registration as keys.
            return AddKeyAction(name, new OeInputCheckSomething[] { new OeInputCheckMouseButton(button) });
        }

        private static OeInputAction AddKeyAction(string name, OeInputCheckSomething[] checks)
        {
            OeInputAction action = new OeInputAction(name);
            action.SetArrayChecks(checks);
            // Menus still take clicks, so these never skip their mouse checks.
            action.DisableMouseButtonSuppression();
            // The only place the static list grows; the internal Update reads it every tick.
            _mArrayKeys.Add(action);
            return action;
        }

        /// <summary>
        /// Once per tick, before anything reads input.
        /// </summary>
        public void Update()
        {
            // Polls every slot up to the engine's limit, whether or not a controller is attached
            // there.
            for (int i = 0; i < _mControllers.Length; i++)
            {
                // The engine applies its own dead zones in the axis checks.
                _mControllers[i] = GamePad.GetState(i, GamePadDeadZone.None);
            }
            // Keyboard and mouse go through the internal overload, so the tick and the key actions
            // are up to date before any player reads input.
            Update(Keyboard.GetState(), Mouse.GetState());

            // GetPlayers also builds the named actions on its first call, so _mPlayerActions is
            // set before the second loop reads it.
            OeInputPlayer[] players = GetPlayers();
            for (int i = 0; i < players.Length; i++)
            {
                players[i].Update();
            }
            // Named actions update only after every player has updated this tick, and each is
            // handed player 0.
            for (int i = 0; i < _mPlayerActions.Length; i++)
            {
                _mPlayerActions[i].UpdateState(players[0]);
            }
        }

        /// <summary>
        /// Takes this tick's keyboard and mouse, updates the key and mouse actions and collects
        /// the text typed since the last tick.
        /// </summary>
        internal void Update(KeyboardState keyboard, MouseState mouse)
        {
            // The tick advances in this overload, so code that feeds keyboard and mouse through it
            // also moves the clock that IsPollingText reads.
            _mTick++;
            // Each current state moves into its last slot before the new one is stored. Swapping
            // these two steps would make last equal current, and new presses, deltas and scroll
            // would never show.
            _mLastKeyboard = _mKeyboard;
            _mKeyboard = keyboard;
            _mLastMouse = _mMouse;
            _mMouse = mouse;

            for (int i = 0; i < _mArrayKeys.Count; i++)
            {
                // Runs after the swap, so each action sees this tick's keyboard and mouse.
                _mArrayKeys[i].Update(null);
            }

            // Typing is rebuilt every tick, so a field that skips PollText for a tick never
            // receives what was typed during it.
            _mTypedText.Clear();
            _mBackspaces = 0;
            // Shift is read once per tick, so all keys pressed in the same tick get the same case.
            bool shift = IsShiftPressed();
            // Characters pressed in one tick are appended in the order this array lists their
            // keys, which need not be the order they went down.
            Keys[] keys = _mKeyboard.GetPressedKeys();
            for (int i = 0; i < keys.Length; i++)
            {
                // A key that was already down last tick is held, not new, so holding a key types
                // it once, with no repeat.
                if (_mLastKeyboard.IsKeyDown(keys[i]))
                {
                    continue;
                }
                // Backspace is counted rather than typed. PollText removes those characters before
                // it appends the new ones.
                if (keys[i] == Keys.Back)
                {
                    _mBackspaces++;
                    continue;
                }
                // Keys that type nothing come back as '\0' and are dropped here.
                char c = GetTypedChar(keys[i], shift);
                if (c != '\0')
                {
                    _mTypedText.Append(c);
                }
            }
        }

        /// <summary>
        /// The character a newly pressed key types, or '\0' when it types none.
        /// </summary>
        private static char GetTypedChar(Keys key, bool shift)
        {
            // Letter keys are contiguous in Keys, so the offset from A picks the letter: Keys.C
            // gives 'a' + 2 = 'c', or 'C' with shift.
            if (key >= Keys.A && key <= Keys.Z)
            {
                char c = (char)('a' + (key - Keys.A));
                return shift ? char.ToUpperInvariant(c) : c;
            }
            // Unshifted, D7 gives '0' + 7 = '7'. With shift held, a number-row key misses every
            // case below and types nothing.
            if (key >= Keys.D0 && key <= Keys.D9 && !shift)
            {
                return (char)('0' + (key - Keys.D0));
            }
            // Numpad digits ignore shift.
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
            {
                return (char)('0' + (key - Keys.NumPad0));
            }
            // The remaining characters are mapped one key at a time. Period, comma and slash type
            // the same with or without shift.
            switch (key)
            {
                case Keys.Space:
                    return ' ';
                case Keys.OemMinus:
                    return shift ? '_' : '-';
                case Keys.OemPlus:
                    return shift ? '+' : '=';
                case Keys.OemPeriod:
                    return '.';
                case Keys.OemComma:
                    return ',';
                case Keys.OemQuestion:
                    return '/';
                default:
                    return '\0';
            }
        }

        /// <summary>
        /// Applies this tick's typing to the text: backspaces first, then the typed characters.
        /// </summary>
        public void PollText(StringBuilder text)
        {
            // Records this tick, which IsPollingText measures from.
            _mPollTextTick = _mTick;
            // Each backspace drops the last character, and the length test stops at an empty
            // builder. Three backspaces on "ab" therefore leave "", then this tick's text is
            // appended.
            for (int i = 0; i < _mBackspaces && text.Length > 0; i++)
            {
                text.Length--;
            }
            // Typed characters go in after the backspaces: on "ab", one backspace and a typed "x"
            // in the same tick give "ax".
            text.Append(_mTypedText);
        }

        /// <summary>
        /// True if text was polled this tick or the one before, so typing does not also fire hotkeys.
        /// </summary>
        public bool IsPollingText()
        {
            // After a poll at tick 10, this is true at ticks 10 and 11 (differences 0 and 1) and
            // false from tick 12 on.
            return _mTick - _mPollTextTick <= 1;
        }

        /// <summary>
        /// Players are made on first use, when the save folder and the game's default bindings
        /// are known. One per controller.
        /// </summary>
        private OeInputPlayer[] GetPlayers()
        {
            if (_mPlayers == null)
            {
                // One player per controller slot, each given its slot number from 0 up.
                _mPlayers = new OeInputPlayer[OeConfigFile.ENGINE_MAX_CONTROLLERS];
                for (int i = 0; i < _mPlayers.Length; i++)
                {
                    _mPlayers[i] = new OeInputPlayer(i);
                }
                // The named actions follow the game's input list, one state per name in that
                // list's order. GetPlayerAction searches them in the same order.
                string[] names = OeInputListGame.GetArrayInput();
                _mPlayerActions = new OePlayerActionState[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    _mPlayerActions[i] = new OePlayerActionState(names[i]);
                }
            }
            return _mPlayers;
        }

        public OeInputPlayer GetPlayer(int number)
        {
            // There is no range check, so a number outside 0 to the slot count minus one throws
            // IndexOutOfRangeException.
            return GetPlayers()[number];
        }

        public OeInputPlayer GetFirstPlayer()
        {
            return GetPlayer(0);
        }

        /// <summary>
        /// The named game action as the first player gives it. Null for an unknown name.
        /// </summary>
        public OePlayerActionState GetPlayerAction(string name)
        {
            // Called only to build _mPlayerActions if this is the first use.
            GetPlayers();
            for (int i = 0; i < _mPlayerActions.Length; i++)
            {
                // String.Equals compares ordinally, so names are case-sensitive, and the first of
                // any repeated names is the one returned.
                if (_mPlayerActions[i].GetName().Equals(name))
                {
                    return _mPlayerActions[i];
                }
            }
            return null;
        }

        public KeyboardState GetKeyboardState()
        {
            return _mKeyboard;
        }

        public MouseState GetMouseState()
        {
            return _mMouse;
        }

        public GamePadState GetController(int number)
        {
            // Returns the state stored by the last public Update, or the default struct before the
            // first one.
            return _mControllers[number];
        }

        public Buttons[] GetButtonsArray()
        {
            // Returns the stored array itself, not a copy, so a caller that changes it changes
            // what every later reader sees.
            return _mButtons;
        }

        public void StopAllRumble()
        {
            for (int i = 0; i < _mControllers.Length; i++)
            {
                // Sets vibration straight on each slot and leaves the stored states untouched.
                GamePad.SetVibration(i, 0, 0);
            }
        }

        public bool IsCtrlPressed()
        {
            // Reads the keyboard stored this tick, not a fresh one, so the answer stays the same
            // for the whole tick.
            return _mKeyboard.IsKeyDown(Keys.LeftControl) || _mKeyboard.IsKeyDown(Keys.RightControl);
        }

        public bool IsAltPressed()
        {
            return _mKeyboard.IsKeyDown(Keys.LeftAlt) || _mKeyboard.IsKeyDown(Keys.RightAlt);
        }

        public bool IsShiftPressed()
        {
            return _mKeyboard.IsKeyDown(Keys.LeftShift) || _mKeyboard.IsKeyDown(Keys.RightShift);
        }

        public bool IsModifierPressed()
        {
            return IsCtrlPressed() || IsAltPressed() || IsShiftPressed();
        }

        /// <summary>
        /// Window pixels.
        /// </summary>
        public int GetMouseX()
        {
            return _mMouse.X;
        }

        public int GetMouseY()
        {
            return _mMouse.Y;
        }

        /// <summary>
        /// How far the mouse moved since the last tick, in window pixels.
        /// </summary>
        public int GetDifferenceMouseX()
        {
            // Deltas compare the last two stored states. Before the second update the last state
            // is the default, so the first delta equals the full position.
            return _mMouse.X - _mLastMouse.X;
        }

        public int GetDifferenceMouseY()
        {
            return _mMouse.Y - _mLastMouse.Y;
        }

        public bool MouseHasChangedPosition()
        {
            return GetDifferenceMouseX() != 0 || GetDifferenceMouseY() != 0;
        }

        public bool JustScrolledUp()
        {
            // The wheel value is cumulative, so only the direction of change counts; any number of
            // notches in one tick gives a single true.
            return _mMouse.ScrollWheelValue > _mLastMouse.ScrollWheelValue;
        }

        public bool JustScrolledDown()
        {
            return _mMouse.ScrollWheelValue < _mLastMouse.ScrollWheelValue;
        }

        /// <summary>
        /// The mouse in world units for a camera that fills the window, as the editor's does.
        /// </summary>
        public float GetCameraAdjustedMouseX(OeCamera camera)
        {
            // The camera's left edge plus window pixels times zoom: with left 100 and zoom 0.5,
            // mouse x 40 gives 100 + 40 * 0.5 = 120.
            return camera.GetLeftFloat() + GetMouseX() * camera.mWorldZoom;
        }

        public float GetCameraAdjustedMouseY(OeCamera camera)
        {
            return camera.GetTopFloat() + GetMouseY() * camera.mWorldZoom;
        }

        /// <summary>
        /// The mouse in internal screen pixels: the picture's offset in the window removed, then
        /// scaled to the internal size.
        /// </summary>
        public float GetScaledMouseForRetroScreenX()
        {
            // With an offset of 10 and a scale of 0.25, window x 90 gives (90 - 10) * 0.25 = 20.
            return (GetMouseX() - OeGame.SCREEN_OFFSET_X) * OeGame.RETRO_SCREEN_SCALE_X;
        }

        public float GetScaledMouseForRetroScreenY()
        {
            return (GetMouseY() - OeGame.SCREEN_OFFSET_Y) * OeGame.RETRO_SCREEN_SCALE_Y;
        }

        /// <summary>
        /// The mouse in world units for a camera that fills the internal screen.
        /// </summary>
        public float GetCameraAdjustedMouseForRetroScreenX(OeCamera camera)
        {
            // Same sum as the window version, but it starts from internal screen pixels. With left
            // 0 and zoom 1 it equals the scaled mouse x.
            return camera.GetLeftFloat() + GetScaledMouseForRetroScreenX() * camera.mWorldZoom;
        }

        public float GetCameraAdjustedMouseForRetroScreenY(OeCamera camera)
        {
            return camera.GetTopFloat() + GetScaledMouseForRetroScreenY() * camera.mWorldZoom;
        }
    }
}
