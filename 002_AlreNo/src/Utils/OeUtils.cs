using System;
using System.Globalization;
using System.Text;
using Microsoft.Xna.Framework.Input;
using AlreNo.Input;
using AlreNo.Input.Checks;

namespace AlreNo.Utils
{
    /// <summary>
    /// Number parsing and formatting (always in the invariant culture), frame and time
    /// conversions, array resets, and the display and binding actions that menus share.
    /// </summary>
    public static class OeUtils
    {
        private const int FRAMES_PER_SECOND = 60;

        // Set after a binding is taken, and at start, so the next binding waits until every
        // input is released; the press that opened the prompt is not taken as the binding.
        private static bool _mIsBindingWaitingForRelease = true;

        #region Parsing

        // Parse* throw on text that is not a number; TryParse* return the default instead.

        public static int ParseInt(string s)
        {
            return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static long ParseLong(string s)
        {
            return long.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static short ParseShort(string s)
        {
            return short.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static byte ParseByte(string s)
        {
            return byte.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static float ParseFloat(string s)
        {
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static double ParseDouble(string s)
        {
            return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "1" or "0", or "true" or "false" in any case.
        /// </summary>
        public static bool ParseBool(string s)
        {
            if (s.Equals("1"))
            {
                return true;
            }
            if (s.Equals("0"))
            {
                return false;
            }
            return bool.Parse(s);
        }

        public static int TryParseInt(string s)
        {
            return TryParseInt(s, 0);
        }

        public static int TryParseInt(string s, int defaultValue)
        {
            int result;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static long TryParseLong(string s, long defaultValue)
        {
            long result;
            return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static short TryParseShort(string s, short defaultValue)
        {
            short result;
            return short.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static byte TryParseByte(string s, byte defaultValue)
        {
            byte result;
            return byte.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static float TryParseFloat(string s)
        {
            return TryParseFloat(s, 0f);
        }

        public static float TryParseFloat(string s, float defaultValue)
        {
            float result;
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static double TryParseDouble(string s, double defaultValue)
        {
            double result;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static bool TryParseBooleanFromBinary(string s)
        {
            return TryParseBooleanFromBinary(s, false);
        }

        /// <summary>
        /// "1" or "0", as the writers store booleans, or "true" or "false" in any case.
        /// </summary>
        public static bool TryParseBooleanFromBinary(string s, bool defaultValue)
        {
            if ("1".Equals(s))
            {
                return true;
            }
            if ("0".Equals(s))
            {
                return false;
            }
            bool result;
            return bool.TryParse(s, out result) ? result : defaultValue;
        }

        public static bool TryParseBooleanFromChar(string s)
        {
            return TryParseBooleanFromChar(s, false);
        }

        /// <summary>
        /// Thing settings store booleans as "T" and "F"; only the first character is looked at.
        /// </summary>
        public static bool TryParseBooleanFromChar(string s, bool defaultValue)
        {
            if (string.IsNullOrEmpty(s))
            {
                return defaultValue;
            }
            if (s[0] == 'T')
            {
                return true;
            }
            if (s[0] == 'F')
            {
                return false;
            }
            return defaultValue;
        }

        /// <summary>
        /// Direction settings hold "-1", "0" or "1"; anything else gives 0.
        /// </summary>
        public static int TryParseDirection(string s)
        {
            return Math.Sign(TryParseInt(s, 0));
        }

        #endregion

        #region Formatting

        public static string ToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The shortest text that TryParseFloat reads back as the same value.
        /// </summary>
        public static string ToString(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetStringFromNumber(int value)
        {
            return ToString(value);
        }

        /// <summary>
        /// At least two digits: 7 gives "07".
        /// </summary>
        public static string GetStringFromNumberWithZerosTens(int value)
        {
            return value.ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The character of a single digit: 7 gives '7'.
        /// </summary>
        public static char GetCharFromNumber(int digit)
        {
            return (char)('0' + digit);
        }

        public static float Lerp(float from, float to, float amount)
        {
            return from + (to - from) * amount;
        }

        /// <summary>
        /// Frames at 60 per second; 90 frames give 1500.
        /// </summary>
        public static int ConvertFramesToMilliseconds(int frames)
        {
            return (int)((long)frames * 1000 / FRAMES_PER_SECOND);
        }

        /// <summary>
        /// Writes the frame count as hours:minutes:seconds:hundredths into the digit places of a
        /// "00:00:00:00" builder, without allocating a string.
        /// </summary>
        public static void UpdateFramesToTimeDisplay(StringBuilder display, int frames)
        {
            int milliseconds = ConvertFramesToMilliseconds(frames);
            SetTwoDigits(display, 0, milliseconds / 3600000);
            SetTwoDigits(display, 3, (milliseconds / 60000) % 60);
            SetTwoDigits(display, 6, (milliseconds / 1000) % 60);
            SetTwoDigits(display, 9, (milliseconds / 10) % 100);
        }

        private static void SetTwoDigits(StringBuilder display, int place, int value)
        {
            display[place] = GetCharFromNumber((value / 10) % 10);
            display[place + 1] = GetCharFromNumber(value % 10);
        }

        #endregion

        #region Arrays

        public static void ResetBoolArray(bool[] array)
        {
            Array.Clear(array, 0, array.Length);
        }

        public static void ResetBoolArray(bool[,] array)
        {
            Array.Clear(array, 0, array.Length);
        }

        public static void ResetFloatArray(float[] array, float value)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = value;
            }
        }

        public static void ResetIntArrayToNegativeOne(int[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = -1;
            }
        }

        #endregion

        #region Window, input and bindings

        public static bool IsAnyKeyOrMouseButtonPressed()
        {
            OeInput input = OeInput.Instance();
            if (input.GetKeyboardState().GetPressedKeys().Length > 0)
            {
                return true;
            }
            MouseState mouse = input.GetMouseState();
            return mouse.LeftButton == ButtonState.Pressed || mouse.RightButton == ButtonState.Pressed
                || mouse.MiddleButton == ButtonState.Pressed;
        }

        public static bool IsMouseInWindowBounds()
        {
            int x = OeInput.Instance().GetMouseX();
            int y = OeInput.Instance().GetMouseY();
            return x >= 0 && y >= 0 && x < OeGame.WindowClientBoundsWidth && y < OeGame.WindowClientBoundsHeight;
        }

        /// <summary>
        /// Switches between fullscreen at the desktop size and the user's window size, and saves
        /// the choice.
        /// </summary>
        public static void ToggleFullscreenButton()
        {
            OeConfigFileUser.USER_IS_FULLSCREEN = !OeConfigFileUser.USER_IS_FULLSCREEN;
            if (OeConfigFileUser.USER_IS_FULLSCREEN)
            {
                OeGame.SetBackBuffer(OeGame.DesktopDisplayMode.Width, OeGame.DesktopDisplayMode.Height);
                OeGame.IsFullScreen = true;
                OeGame.ApplyGraphicsChanges();
            }
            else
            {
                InvokeWindowedMode();
            }
            OeConfigFileUser.Save();
        }

        public static void ToggleVsyncButton()
        {
            OeConfigFileUser.USER_IS_VSYNC = !OeConfigFileUser.USER_IS_VSYNC;
            OeGame.IsVsync = OeConfigFileUser.USER_IS_VSYNC;
            OeGame.ApplyGraphicsChanges();
            OeConfigFileUser.Save();
        }

        /// <summary>
        /// Leaves fullscreen for a window of the user's size. The user setting is neither changed
        /// nor saved; callers do that.
        /// </summary>
        public static void InvokeWindowedMode()
        {
            OeGame.SetBackBuffer(OeConfigFileUser.GetWindowSizeWidth(), OeConfigFileUser.GetWindowSizeHeight());
            OeGame.IsFullScreen = false;
            OeGame.ApplyGraphicsChanges();
        }

        /// <summary>
        /// Waits for the next key, mouse button, or button or stick of the player's controller,
        /// and puts it in check slot index of the player's action dataName. Returns true on the
        /// frame the prompt is answered.
        /// </summary>
        public static bool UpdateBinding(int player, int index, string dataName)
        {
            OeInputPlayer inputPlayer = OeInput.Instance().GetPlayer(player);
            OeInputCheckSomething check = GetFirstActiveCheck(inputPlayer);
            if (_mIsBindingWaitingForRelease)
            {
                _mIsBindingWaitingForRelease = check != null;
                return false;
            }
            if (check == null)
            {
                return false;
            }
            _mIsBindingWaitingForRelease = true;
            // Escape leaves the binding as it is; Delete clears the slot.
            KeyboardState keyboard = OeInput.Instance().GetKeyboardState();
            if (keyboard.IsKeyDown(Keys.Escape))
            {
                return true;
            }
            if (keyboard.IsKeyDown(Keys.Delete))
            {
                check = new OeInputCheckDummy();
            }
            // The action shares this check array, so the live binding changes too.
            inputPlayer.GetData(dataName).GetChecks()[index] = check;
            inputPlayer.Save();
            return true;
        }

        private static OeInputCheckSomething GetFirstActiveCheck(OeInputPlayer player)
        {
            OeInput input = OeInput.Instance();
            Keys[] keys = input.GetKeyboardState().GetPressedKeys();
            if (keys.Length > 0)
            {
                return new OeInputCheckKey(keys[0]);
            }
            MouseState mouse = input.GetMouseState();
            if (mouse.LeftButton == ButtonState.Pressed)
            {
                return new OeInputCheckMouseButton(OeInputCheckMouseButton.MOUSE_LEFT);
            }
            if (mouse.RightButton == ButtonState.Pressed)
            {
                return new OeInputCheckMouseButton(OeInputCheckMouseButton.MOUSE_RIGHT);
            }
            if (mouse.MiddleButton == ButtonState.Pressed)
            {
                return new OeInputCheckMouseButton(OeInputCheckMouseButton.MOUSE_MIDDLE);
            }
            if (!player.IsControllerSet())
            {
                return null;
            }
            Buttons[] buttons = input.GetButtonsArray();
            for (int i = 0; i < buttons.Length; i++)
            {
                if (player.GetController().IsButtonDown(buttons[i]))
                {
                    return new OeInputCheckButton(buttons[i]);
                }
            }
            // Sticks and triggers are tested with the axis check itself, so its dead zones apply.
            for (int axis = 0; axis < OeInputCheckAxis.AXIS_AMOUNT; axis++)
            {
                for (int direction = -1; direction <= 1; direction += 2)
                {
                    OeInputCheckAxis axisCheck = new OeInputCheckAxis(axis, direction);
                    if (axisCheck.Check(player))
                    {
                        return axisCheck;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The engine keeps a single set of strings, which OeStrings.Setup fills.
        /// </summary>
        public static void LoadUserLanguage()
        {
            OeStrings.Setup();
        }

        #endregion
    }
}
