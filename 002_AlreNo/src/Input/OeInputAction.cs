using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AlreNo.Globals;
using AlreNo.Input.Checks;
using AlreNo.Resources;
using AlreNo.Utils;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace AlreNo.Input {
    /// <summary>
    /// One named action, re-evaluated once per frame from a set of input checks, exposing press,
    /// tap, double tap, release, hold time and the strongest analog value.
    /// </summary>
    public class OeInputAction {
        private bool _mDisableMouseButtonSuppression;
        private float _mAnalogValue;
        private bool _mWasAnalog;
        private bool _mIsPressed;
        private bool _mIsPressedLastFrame;
        private bool _mIsTapped;
        private bool _mIsDoubleTapped;
        private bool _mIsReleased;
        private bool _mIsCheckDoubleTap;
        private string _mName;
        private OeFrameTimer _mTimerHeld; //how long this action has currently been held
        private OeFrameTimer _mTimerDoubleTap;
        private OeInputCheckSomething[] _mArrayChecks;

        /// <summary>
        /// Initializes a new instance of an OeInputAction.
        /// </summary>
        /// <param name="name"></param>
        public OeInputAction(string name) {
            _mName = name;
            _mTimerHeld = new OeFrameTimer(0);
            // The double tap window is 12 frames, counted from the frame after the first tap.
            _mTimerDoubleTap = new OeFrameTimer(12);
        }

        /// <summary>
        /// Sets the entire array of checks to the new array. Used when
        /// rebinding a button
        /// </summary>
        /// <param name="array"></param>
        public void SetArrayChecks(OeInputCheckSomething[] array) {
            _mArrayChecks = array;
        }

        /// <summary>
        /// Updates the action, should be done at the beginning of each frame.
        /// </summary>
        public void Update(OeInputPlayer input) {
            // Saving last frame's state before clearing is what lets tap and release be detected
            // as edges below.
            _mIsPressedLastFrame = _mIsPressed;
            _mIsPressed = false;
            _mIsTapped = false;
            _mIsReleased = false;
            _mAnalogValue = 0;
            _mWasAnalog = false;

            for (int i = 0; i < _mArrayChecks.Length; i++) {
                OeInputCheckSomething check = _mArrayChecks[i];
                // While the menu flag is on, checks whose button type is 3 are skipped unless this
                // action opted out with DisableMouseButtonSuppression.
                if (!_mDisableMouseButtonSuppression && OeInput.HACK_IS_ON_MENU &&
                    check.GetButtonType() == 3) {
                    continue;
                }
                if (check.Check(input)) {
                    _mIsPressed = true;
                    // The loop stops at the first pressed analog check, so WasAnalog is true
                    // whenever any pressed check is analog. A pressed digital check that comes
                    // later clears it again.
                    if (check.IsAnalog()) {
                        _mWasAnalog = true;
                        break;
                    }
                    _mWasAnalog = false;
                }
            }
            // This pass reads every analog check, pressed or not, and keeps the value with the
            // largest magnitude with its sign. For example, -0.8 wins over 0.5.
            for (int i = 0; i < _mArrayChecks.Length; i++) {
                OeInputCheckSomething check = _mArrayChecks[i];
                if (check.IsAnalog()) {
                    float value = check.GetAnalogValue(input);
                    if (OeMath.Abs(value) > OeMath.Abs(_mAnalogValue)) {
                        _mAnalogValue = value;
                    }
                }
            }
            // Tap and release are true for exactly one frame, on the edge between last frame and
            // this one.
            if (_mIsPressed && !_mIsPressedLastFrame) {
                _mIsTapped = true;
            }
            if (!_mIsPressed && _mIsPressedLastFrame) {
                _mIsReleased = true;
            }
            if (_mIsPressed) {
                _mTimerHeld.Increment();
            } else {
                _mTimerHeld.Reset();
            }

            /*
             * Double Tap Check
             */
            if (_mIsDoubleTapped) {
                _mIsDoubleTapped = false;
                _mIsCheckDoubleTap = false;
                _mTimerDoubleTap.Reset();
            } else {
                if (_mIsCheckDoubleTap) {
                    // A second tap before the window timer expires makes a double tap. If the
                    // timer expires first, waiting stops.
                    if (_mIsTapped) {
                        _mIsDoubleTapped = true;
                    } else if (_mTimerDoubleTap.Update()) {
                        _mIsDoubleTapped = false;
                        _mIsCheckDoubleTap = false;
                    }
                }
            }
            // This runs after the double tap check, so the first tap only arms the window and
            // cannot also count as the second tap.
            if (_mIsTapped) {
                _mIsCheckDoubleTap = true;
            }
        }

        public string GetName() {
            return _mName;
        }

        /// <summary>
        /// Resets all variables. Should be done when a buttons state no longer
        /// matters such as when changing rooms.
        /// </summary>
        public void Reset() {
            _mTimerHeld.Reset();
            _mTimerDoubleTap.Reset();
            _mIsPressed = false;
            _mIsPressedLastFrame = false;
            _mIsTapped = false;
            _mIsDoubleTapped = false;
            _mIsReleased = false;
            _mIsCheckDoubleTap = false;
        }

        /// <summary>
        /// Once called, suppression stays off for the life of this action. Nothing turns it back
        /// on.
        /// </summary>
        public void DisableMouseButtonSuppression() {
            _mDisableMouseButtonSuppression = true;
        }

        /// <summary>
        /// Returns how many frames this action is been pressed.
        /// </summary>
        /// <returns></returns>
        public int GetTimeHeld() {
            return _mTimerHeld.mCurrentFrame;
        }

        /// <summary>
        /// Returns if this action is pressed.
        /// </summary>
        /// <returns></returns>
        public bool IsPressed() {
            return _mIsPressed;
        }

        /// <summary>
        /// Returns if this action is tapped. The action has to be release then pressed again..
        /// </summary>
        /// <returns></returns>
        public bool IsTapped() {
            return _mIsTapped;
        }

        /// <summary>
        /// Returns if this action is double tapped. Action is returned true on the first frame only.
        /// Then false forever until action is tapped again within the double tap window
        /// of the first tap.
        /// </summary>
        /// <returns></returns>
        public bool IsDoubleTapped() {
            return _mIsDoubleTapped;
        }

        /// <summary>
        /// Returns if this action is released.
        /// </summary>
        /// <returns></returns>
        public bool IsReleased() {
            return _mIsReleased;
        }

        public bool IsPressedOrReleased() {
            return _mIsPressed || _mIsReleased;
        }

        /// <summary>
        /// Returns the best magnitude.
        /// </summary>
        /// <returns></returns>
        public float GetAnalogValue() {
            return _mAnalogValue;
        }

        /// <summary>
        /// Returns if this action was an analog value
        /// </summary>
        /// <returns></returns>
        public bool WasAnalog() {
            return _mWasAnalog;
        }

        /// <summary>
        /// A convenience for using the glyph font.
        /// </summary>
        public void DrawCurrentGlyph(OeSpriteBatch spriteBatch, float depth, string font, OeColor color, bool centerX, bool centerY, int alignmentX, int alignmentY, float x, float y) {
            bool isController = OeGlobals.IS_USING_CONTROLLER;
            for (int i = 0; i < _mArrayChecks.Length; i++) {
                OeInputCheckSomething check = _mArrayChecks[i];
                if (check.IsDummy()) {
                    continue;
                }
                if (isController && check.IsController() || !isController && !check.IsController()) {
                    DrawGlyph(i, spriteBatch, depth, font, color, centerX, centerY, alignmentX, alignmentY, x, y);
                    return;
                }
            }
        }

        /// <summary>
        /// A convenience for using the glyph font.
        /// </summary>
        public Rectangle GetCurrentGlyphRectangle(string font) {
            bool isController = OeGlobals.IS_USING_CONTROLLER;
            for (int i = 0; i < _mArrayChecks.Length; i++) {
                OeInputCheckSomething check = _mArrayChecks[i];
                if (check.IsDummy()) {
                    continue;
                }
                if (isController && check.IsController() || !isController && !check.IsController()) {
                    return GetGlyphRectangle(i, font);
                }
            }
            // An empty rectangle is returned when no check matches the current device.
            return new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Image glyphs are measured from the sheet named by the glyph string. Text glyphs are
        /// measured with the brackets that DrawGlyph adds.
        /// </summary>
        public Rectangle GetGlyphRectangle(int check, string font) {
            OeInputCheckSomething it = _mArrayChecks[check];
            if (it.IsGlyphImage()) {
                OeSheet sheet = OeSheetManager.Instance().GetSheet(it.GetGlyphString());
                if (sheet != null) {
                    return new Rectangle(0, 0, sheet.GetRectangle().width, sheet.GetRectangle().height);
                }
                return new Rectangle(0, 0, 0, 0);
            } else {
                return OeDrawTool.GetBounds("[" + it.GetGlyphString() + "]", font);
            }
        }

        public void DrawGlyph(int check, OeSpriteBatch spriteBatch, float depth, string font, OeColor color, bool centerX, bool centerY, int alignmentX, int alignmentY, float x, float y) {
            OeInputCheckSomething it = _mArrayChecks[check];
            if (it.IsGlyphImage()) {
                OeSheet sheet = OeSheetManager.Instance().GetSheet(it.GetGlyphString());
                if (sheet != null) {
                    OeShaderProgram shader = null;
                    sheet.Draw(spriteBatch, color, depth, centerX, centerY, shader, x, y, 1, 1, 0);
                }
            } else {
                spriteBatch.DrawString(font, "[" + it.GetGlyphString() + "]", color, depth, x, y, alignmentX, alignmentY, false);
            }
        }
    }
}
