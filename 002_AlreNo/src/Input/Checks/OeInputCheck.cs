/*
 * Maps each input binding to one source: a gamepad axis, a gamepad button, a keyboard key, a mouse
 * button or an unset placeholder, all behind the abstract check type at the end of the file. A
 * caller polls Check with a player. Every concrete check that fires sets the global
 * IS_USING_CONTROLLER flag, true for gamepad sources and false for keyboard and mouse, so the flag
 * follows the last device that registered. Bindings persist through Write and Read under a
 * caller-supplied key prefix, and CreateCheck rebuilds an empty instance from the stored type code
 * so that Read can fill it.
 */
using Microsoft.Xna.Framework.Input;

namespace AlreNo.Input.Checks {
	/// <summary>
	/// Axis codes 0 to 3 select one stick component and codes 4 and 5 select a trigger. The
	/// direction field picks which sign of a stick component counts as pressed.
	/// </summary>
	public class OeInputCheckAxis : OeInputCheckSomething {
		public const int AXIS_AMOUNT = 6;
		public const int AXIS_LEFT_STICK_X = 0;
		public const int AXIS_LEFT_STICK_Y = 1;
		public const int AXIS_RIGHT_STICK_X = 2;
		public const int AXIS_RIGHT_STICK_Y = 3;
		public const int AXIS_LEFT_TRIGGER = 4;
		public const int AXIS_RIGHT_TRIGGER = 5;
		private AlreNo.Utils.OeVector2 _mTest;
		private int _mAxis = 0, _mDirection = 0;
		/// <summary>
		/// Signed value of the axis that passed its deadzone in the latest Check, or 0 when it did
		/// not. GetAnalogValue returns this cached value, so Check must run first for it to be
		/// current.
		/// </summary>
		private float _mLastAxisValue;
		public OeInputCheckAxis() {
			_mTest = new AlreNo.Utils.OeVector2();
		}

		public OeInputCheckAxis(int axis, int direction) {
			_mTest = new AlreNo.Utils.OeVector2();
			_mAxis = axis;
			_mDirection = direction;
		}

		/// <summary>
		/// For a stick axis, both components of that stick go into the shared vector, so CheckStick
		/// can test the radial deadzone on the whole stick before testing the single axis. Triggers
		/// skip the radial test and count only when pulled at least as far as the trigger deadzone.
		/// </summary>
		public override bool Check(OeInputPlayer player) {
			if (!player.IsControllerSet()) return false;

			GamePadState controller = player.GetController();
			_mLastAxisValue = 0;

			_mTest.Reset();

			if (_mAxis == AXIS_LEFT_STICK_X || _mAxis == AXIS_LEFT_STICK_Y) {
				_mTest.x = controller.ThumbSticks.Left.X;
				_mTest.y = controller.ThumbSticks.Left.Y;

				if (CheckStick(_mTest, AXIS_LEFT_STICK_X, AXIS_LEFT_STICK_Y)) {
					Globals.OeGlobals.IS_USING_CONTROLLER = true;
					return true;
				}
			} else if (_mAxis == AXIS_RIGHT_STICK_X || _mAxis == AXIS_RIGHT_STICK_Y) {
				_mTest.x = controller.ThumbSticks.Right.X;
				_mTest.y = controller.ThumbSticks.Right.Y;

				if (CheckStick(_mTest, AXIS_RIGHT_STICK_X, AXIS_RIGHT_STICK_Y)) {
					Globals.OeGlobals.IS_USING_CONTROLLER = true;
					return true;
				}
			} else if (_mAxis == AXIS_LEFT_TRIGGER || _mAxis == AXIS_RIGHT_TRIGGER) {
				float deadzone = AlreNo.Utils.OeConfigFileUser.USER_CONTROLLER_TRIGGER_DEADZONE;

				if (_mAxis == AXIS_LEFT_TRIGGER) {
					if (TestPositive(controller.Triggers.Left, deadzone)) {
						Globals.OeGlobals.IS_USING_CONTROLLER = true;
						return true;
					}
				} else if (_mAxis == AXIS_RIGHT_TRIGGER) {
					if (TestPositive(controller.Triggers.Right, deadzone)) {
						Globals.OeGlobals.IS_USING_CONTROLLER = true;
						return true;
					}
				}
			}

			_mLastAxisValue = 0;
			return false;
		}

		/// <summary>
		/// The value is recorded only on success, so a failed test leaves the earlier 0 in place.
		/// Example: value 0.3 with deadzone 0.2 passes and stores 0.3.
		/// </summary>
		public bool TestPositive(float value, float deadzone) {
			if (value >= deadzone) {
				_mLastAxisValue = value;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Mirror of TestPositive for the negative side. Example: value -0.4 with deadzone 0.25
		/// passes because -0.4 &lt;= -0.25, and it stores -0.4 as the analog value.
		/// </summary>
		public bool TestNegative(float value, float deadzone) {
			if (value <= -deadzone) {
				_mLastAxisValue = value;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The test has two stages: the stick vector's length must reach the radial deadzone, then
		/// the one component chosen by axisX or axisY must pass the axial deadzone in the bound
		/// direction. Example: stick (0.3, 0.8), radial 0.2, axial 0.25, bound to Y with direction
		/// 1. The length of about 0.85 passes and 0.8 &gt;= 0.25 passes, so 0.8 becomes the analog
		/// value. Bound to X with any other direction, 0.3 is not &lt;= -0.25, so the check fails.
		/// </summary>
		public bool CheckStick(AlreNo.Utils.OeVector2 thumbstick, int axisX, int axisY) {
			float radialDeadzone = AlreNo.Utils.OeConfigFileUser.USER_CONTROLLER_RADIAL_DEADZONE;
			if (thumbstick.Length() >= radialDeadzone) {
				float axialDeadzone = AlreNo.Utils.OeConfigFileUser.USER_CONTROLLER_AXIAL_DEADZONE;

				// While OeInput.HACK_IS_ON_MENU is set, the user's axial deadzone is replaced by a
				// fixed 0.5, so a stick component must be pushed at least halfway to register.
				if (OeInput.HACK_IS_ON_MENU) axialDeadzone = 0.5f;
				
				if (_mAxis == axisX) {
					// Only a direction of exactly 1 tests the positive side. Every other stored
					// value tests the negative side, including the 0 left by the default
					// constructor.
					if (_mDirection == 1) {
						if (TestPositive(thumbstick.x, axialDeadzone)) return true;
					} else {
						if (TestNegative(thumbstick.x, axialDeadzone)) return true;
					}

				} else if (_mAxis == axisY) {
					if (_mDirection == 1) {
						if (TestPositive(thumbstick.y, axialDeadzone)) return true;
					} else {
						if (TestNegative(thumbstick.y, axialDeadzone)) return true;
					}
				}
			}

			return false;
		}

		public override bool IsAnalog() {
			return true;
		}

		/// <summary>
		/// Returns the cached value from the last Check instead of reading the pad again, and gives
		/// 0 when no controller is set.
		/// </summary>
		public override float GetAnalogValue(OeInputPlayer player) {
			if (player.IsControllerSet()) return _mLastAxisValue;
			return 0;
		}

		/// <summary>
		/// Names treat direction &gt;= 0 as right or up. The same string becomes the suffix of the
		/// glyph key in GetGlyphString. An axis code outside 0 to 5 yields null.
		/// </summary>
		public override string GetName() {
			switch (_mAxis) {
				case AXIS_LEFT_STICK_X:
					return (_mDirection >= 0) ? "LS_RIGHT" : "LS_LEFT";
				case AXIS_LEFT_STICK_Y:
					return (_mDirection >= 0) ? "LS_UP" : "LS_DOWN";
				case AXIS_RIGHT_STICK_X:
					return (_mDirection >= 0) ? "RS_RIGHT" : "RS_LEFT";
				case AXIS_RIGHT_STICK_Y:
					return (_mDirection >= 0) ? "RS_UP" : "RS_DOWN";
				case AXIS_LEFT_TRIGGER:
					return "LT";
				case AXIS_RIGHT_TRIGGER:
					return "RT";
				default:
					return null;
			}
		}

		public override int GetButtonType() {
			return TYPE_AXIS;
		}

		/// <summary>
		/// Saves axis and direction as integers under begin + "axis" and begin + "direction". Read
		/// uses the same keys, so the prefix must match between saving and loading.
		/// </summary>
		public override void Write(string begin, AlreNo.Utils.OeIniWriter writer) {
			writer.WriteInt(begin + "axis", _mAxis);
			writer.WriteInt(begin + "direction", _mDirection);
		}

		public override void Read(string begin, AlreNo.Utils.OeIniReader reader) {
			_mAxis = reader.ReadInt(begin + "axis");
			_mDirection = reader.ReadInt(begin + "direction");
		}

		public override bool IsGlyphImage() {
			return true;
		}

		public override string GetGlyphString() {
			return "GLYPH_" + AlreNo.Utils.OeConfigFileUser.GetGlyphType() + "_" + this.GetName();
		}

		public override bool IsController() {
			return true;
		}

		public override bool IsDummy() {
			return false;
		}
	}

	/// <summary>
	/// Fires while the bound gamepad button is held on the player's controller. A player with no
	/// controller set never fires it.
	/// </summary>
	public class OeInputCheckButton : OeInputCheckSomething {
		private Buttons _mButton;
		public OeInputCheckButton() {
			_mButton = default(Buttons);
		}

		public OeInputCheckButton(Buttons key) {
			_mButton = key;
		}

		public override bool Check(OeInputPlayer player) {
			if (!player.IsControllerSet()) return false;

			if (player.GetController().IsButtonDown(_mButton)) {
				Globals.OeGlobals.IS_USING_CONTROLLER = true;
				return true;
			}

			return false;
		}

		public override bool IsAnalog() {
			return false;
		}

		public override float GetAnalogValue(OeInputPlayer player) {
			return 0;
		}

		public override string GetName() {
			return "Button: " + GetNameHelper();
		}

		public override int GetButtonType() {
			return TYPE_BUTTON;
		}

		public override void Write(string begin, AlreNo.Utils.OeIniWriter writer) {
			writer.WriteInt(begin + "button", (int)_mButton);
		}

		public override void Read(string begin, AlreNo.Utils.OeIniReader reader) {
			_mButton = (Buttons)reader.ReadInt(begin + "button");
		}

		public override bool IsGlyphImage() {
			return true;
		}

		/// <summary>
		/// Short label used both in the display name and as the glyph key suffix. For example,
		/// Buttons.RightShoulder gives "RB" and a glyph key of GLYPH_ plus the glyph type plus _RB.
		/// Buttons not listed map to "?".
		/// </summary>
		private string GetNameHelper() {
			switch (_mButton) {
				case Buttons.A:
					return "A";
				case Buttons.B:
					return "B";
				case Buttons.X:
					return "X";
				case Buttons.Y:
					return "Y";
				case Buttons.LeftStick:
					return "LS";
				case Buttons.LeftShoulder:
					return "LB";
				case Buttons.LeftTrigger:
					return "LT";
				case Buttons.RightStick:
					return "RS";
				case Buttons.RightShoulder:
					return "RB";
				case Buttons.RightTrigger:
					return "RT";
				case Buttons.Start:
					return "START";
				case Buttons.Back:
					return "BACK";
				case Buttons.DPadUp:
					return "DPAD_UP";
				case Buttons.DPadRight:
					return "DPAD_RIGHT";
				case Buttons.DPadDown:
					return "DPAD_DOWN";
				case Buttons.DPadLeft:
					return "DPAD_LEFT";
				case Buttons.LeftThumbstickUp:
					return "LS_UP";
				case Buttons.LeftThumbstickRight:
					return "LS_RIGHT";
				case Buttons.LeftThumbstickDown:
					return "LS_DOWN";
				case Buttons.LeftThumbstickLeft:
					return "LS_LEFT";
				case Buttons.RightThumbstickUp:
					return "RS_UP";
				case Buttons.RightThumbstickRight:
					return "RS_RIGHT";
				case Buttons.RightThumbstickDown:
					return "RS_DOWN";
				case Buttons.RightThumbstickLeft:
					return "RS_LEFT";
				default:
					return "?";
			}
		}

		public override string GetGlyphString() {
			return "GLYPH_" + AlreNo.Utils.OeConfigFileUser.GetGlyphType() + "_" + GetNameHelper();
		}

		public override bool IsController() {
			return true;
		}

		public override bool IsDummy() {
			return false;
		}
	}

	/// <summary>
	/// Placeholder for an unset binding: it never fires and reports TYPE_DUMMY. It writes and reads
	/// nothing, and it shows the localized not-set text instead of a glyph.
	/// </summary>
	public class OeInputCheckDummy : OeInputCheckSomething {
		public override bool Check(OeInputPlayer input) {
			return false;
		}

		public override bool IsAnalog() {
			return false;
		}

		public override float GetAnalogValue(OeInputPlayer player) {
			return 0;
		}

		public override string GetName() {
            return AlreNo.Utils.OeStrings.Get("GEN_BIND_NOT_SET");
		}

		public override int GetButtonType() {
			return TYPE_DUMMY;
		}

		public override void Write(string begin, AlreNo.Utils.OeIniWriter writer) { }
		public override void Read(string begin, AlreNo.Utils.OeIniReader reader) { }

		public override bool IsGlyphImage() {
			return false;
		}

		public override string GetGlyphString() {
			return "";
		}

		public override bool IsController() {
			return false;
		}

		public override bool IsDummy() {
			return true;
		}
	}

	public class OeInputCheckKey : OeInputCheckSomething {
		private Keys _mKey;
		public OeInputCheckKey() {
			_mKey = Keys.None;
		}

		public OeInputCheckKey(Keys key) {
			_mKey = key;
		}

		/// <summary>
		/// A null player skips the player test. Any player other than player one never sees
		/// keyboard input, since the key is read from the one keyboard state held by OeInput.
		/// </summary>
		public override bool Check(OeInputPlayer input) {
			if (input != null && !input.IsPlayerOne()) return false;

			if (OeInput.Instance().GetKeyboardState().IsKeyDown(_mKey)) {
				Globals.OeGlobals.IS_USING_CONTROLLER = false;
				return true;
			}

			return false;
		}

		public override bool IsAnalog() {
			return false;
		}

		public override float GetAnalogValue(OeInputPlayer player) {
			return 0;
		}

		public override string GetName() {
			return AlreNo.Utils.OeStrings.Get("GEN_BIND_KEY") + ": " + _mKey.ToString();
		}

		public override int GetButtonType() {
			return TYPE_KEY;
		}

		public override void Write(string begin, AlreNo.Utils.OeIniWriter writer) {
			writer.WriteInt(begin + "key", (int)_mKey);
		}

		public override void Read(string begin, AlreNo.Utils.OeIniReader reader) {
			_mKey = (Keys)reader.ReadInt(begin + "key");
		}

		public override bool IsGlyphImage() {
			return false;
		}

		/// <summary>
		/// Turns OEM punctuation keys into readable labels or symbols. Other keys fall back to the
		/// enum name; for example, Keys.A gives "A".
		/// </summary>
		public override string GetGlyphString() {
			if (_mKey == Keys.OemSemicolon) return "Semicolon";
			else if (_mKey == Keys.OemPlus) return "Plus";
			else if (_mKey == Keys.OemComma) return "Comma";
			else if (_mKey == Keys.OemMinus) return "Minus";
			else if (_mKey == Keys.OemPeriod) return "Period";
			else if (_mKey == Keys.OemQuestion) return "/";
			else if (_mKey == Keys.OemBackslash) return "\\";
			else if (_mKey == Keys.OemTilde) return "`";
			else if (_mKey == Keys.OemOpenBrackets) return "[";
			else if (_mKey == Keys.OemCloseBrackets) return "]";
			else return _mKey.ToString();
		}

		public override bool IsController() {
			return false;
		}

		public override bool IsDummy() {
			return false;
		}
	}

	public class OeInputCheckMouseButton : OeInputCheckSomething {
		public const int MOUSE_LEFT = 0;
		public const int MOUSE_RIGHT = 1;
		public const int MOUSE_MIDDLE = 2;
		public const int MOUSE_XBUTTON1 = 3;
		public const int MOUSE_XBUTTON2 = 4;

		private int _mKey;
		public OeInputCheckMouseButton() {
			_mKey = MOUSE_LEFT;
		}

		public OeInputCheckMouseButton(int key) {
			_mKey = key;
		}

		/// <summary>
		/// Follows the same player-one rule as keyboard keys. A stored code outside 0 to 4 matches
		/// no case, so the check never fires.
		/// </summary>
		public override bool Check(OeInputPlayer input) {
			if (input != null && !input.IsPlayerOne()) return false;

			MouseState m = OeInput.Instance().GetMouseState();
			bool is_button_pressed = false;
			switch (_mKey) {
				case MOUSE_LEFT:
					if (m.LeftButton == ButtonState.Pressed) is_button_pressed = true;
					break;
				case MOUSE_RIGHT:
					if (m.RightButton == ButtonState.Pressed) is_button_pressed = true;
					break;
				case MOUSE_MIDDLE:
					if (m.MiddleButton == ButtonState.Pressed) is_button_pressed = true;
					break;
				case MOUSE_XBUTTON1:
					if (m.XButton1 == ButtonState.Pressed) is_button_pressed = true;
					break;
				case MOUSE_XBUTTON2:
					if (m.XButton2 == ButtonState.Pressed) is_button_pressed = true;
					break;
			}

			if (is_button_pressed) {
				Globals.OeGlobals.IS_USING_CONTROLLER = false;
				return true;
			}

			return false;
		}

		public override bool IsAnalog() {
			return false;
		}

		public override float GetAnalogValue(OeInputPlayer player) {
			return 0;
		}

		public override string GetName() {
			return AlreNo.Utils.OeStrings.Get("GEN_BIND_MOUSE") + ": " + GetNameHelper();
		}

		/// <summary>
		/// An unknown code leaves the label empty. The label also serves as the glyph string,
		/// because mouse bindings draw text rather than a glyph image.
		/// </summary>
		private string GetNameHelper() {
			string temp = "";
			switch (_mKey) {
				case MOUSE_LEFT:
					temp = "LMB";
					break;
				case MOUSE_RIGHT:
					temp = "RMB";
					break;
				case MOUSE_MIDDLE:
					temp = "MMB";
					break;
				case MOUSE_XBUTTON1:
					temp = "MXB1";
					break;
				case MOUSE_XBUTTON2:
					temp = "MXB2";
					break;
			}
			return temp;
		}

		public override int GetButtonType() {
			return TYPE_MOUSEBUTTON;
		}

		public override void Write(string begin, AlreNo.Utils.OeIniWriter writer) {
			writer.WriteInt(begin + "key", _mKey);
		}

		public override void Read(string begin, AlreNo.Utils.OeIniReader reader) {
			_mKey = reader.ReadInt(begin + "key");
		}

		public override bool IsGlyphImage() {
			return false;
		}

		public override string GetGlyphString() {
			return GetNameHelper();
		}

		public override bool IsController() {
			return false;
		}

		public override bool IsDummy() {
			return false;
		}
	}

	/// <summary>
	/// Common contract for every binding. GetButtonType returns one of these type codes, and
	/// CreateCheck maps the same code back to a concrete class.
	/// </summary>
	public abstract class OeInputCheckSomething {
		public const int TYPE_DUMMY = -1;
		public const int TYPE_AXIS = 0;
		public const int TYPE_BUTTON = 1;
		public const int TYPE_KEY = 2;
		public const int TYPE_MOUSEBUTTON = 3;

		public abstract bool Check(OeInputPlayer input);
		public abstract bool IsAnalog();
		public abstract float GetAnalogValue(OeInputPlayer player);
		public abstract string GetName();
		public abstract int GetButtonType();
		public abstract void Write(string begin, AlreNo.Utils.OeIniWriter writer);
		public abstract void Read(string begin, AlreNo.Utils.OeIniReader reader);
		public abstract bool IsGlyphImage();
		public abstract bool IsController();
		public abstract string GetGlyphString();
		public abstract bool IsDummy();

		/// <summary>
		/// Builds a check with default fields, to be followed by Read to restore saved settings. A
		/// type code not listed returns null, which callers must handle.
		/// </summary>
		public static OeInputCheckSomething CreateCheck(int type) {
			switch (type) {
				case TYPE_DUMMY:
					return new OeInputCheckDummy();
				case TYPE_AXIS:
					return new OeInputCheckAxis();
				case TYPE_BUTTON:
					return new OeInputCheckButton();
				case TYPE_KEY:
					return new OeInputCheckKey();
				case TYPE_MOUSEBUTTON:
					return new OeInputCheckMouseButton();
			}
			return null;
		}
	}
}
