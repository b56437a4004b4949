/*
 * Manages one player's input: it keeps that player's bindings in a per-player ini file, turns each
 * binding into an OeInputAction, updates those actions every frame and drives controller rumble.
 * The constructor loads the file if it exists, adds any missing default bindings and saves; if
 * there is no file, it writes the defaults. Only then does it build the actions, and each action
 * shares the check array of its binding. Update must run once per frame: it updates every action,
 * passing this player so the checks can read its controller, and counts down the rumble timer. A
 * rumble request is ignored while a rumble of higher priority is running.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input.Checks;
using AlreNo.Utils;

namespace AlreNo.Input {
     public class OeInputPlayer {
        private const int RUMBLE_MAX = 65535;
        private const int CHECK_KEY = 0;
        private const int CHECK_CONTROLLER_BUTTON = 1;
        private const int CHECK_MOUSE_BUTTON = 2;
        private const int CHECK_AXIS = 3;
        private const int CHECK_POV = 4;

        /// <summary>
        /// -1 means no controller is assigned; IsControllerSet tests for it, and the rumble methods
        /// do nothing without a controller.
        /// </summary>
        private int _mControllerNumber;
        /// <summary>
        /// Frames of rumble left; 0 means no rumble is running.
        /// </summary>
        private int _mCounterRumble;
        /// <summary>
        /// -1 when idle, so Vibrate then accepts any priority of -1 or more.
        /// </summary>
        private int _mRumblePriority;
        /// <summary>
        /// Kept so Update can apply the same strengths again on each frame the rumble lasts.
        /// </summary>
        private float _mRumbleLeftMotor;
        private float _mRumbleRightMotor;
        /// <summary>
        /// Zero-based: 0 is player one, and the log message adds one.
        /// </summary>
        private int _mPlayerNumber;
        private OeList<OeInputAction> _mArrayActions;
        /// <summary>
        /// Bindings in saved order; the list of actions is built from it.
        /// </summary>
        private OeList<OeInputData> _mArrayData;
        
        public OeInputPlayer(int number) {
            _mControllerNumber = -1;
            _mCounterRumble = 0;
            _mRumblePriority = -1;
            _mRumbleLeftMotor = 0;
            _mRumbleRightMotor = 0;
            _mPlayerNumber = number;
            OeList<string> strings = GetInputListStrings();
            
            _mArrayData = new OeList<OeInputData>();
            if (GetFilePlayer().Exists) {
                Load();
                // The missing names are only looked for when the saved count differs from the name
                // list; e.g. 24 saved entries against 26 names adds the 2 missing defaults and
                // saves.
                if (_mArrayData.Count != strings.Count && CorrectInputDataArray(strings)) {
                    Save();
                }
            } else {
                _mArrayData = CreateDefaultInputData(strings);
                Save();
            }
            // Built last so the actions take the loaded or default checks.
            _mArrayActions = CreateActions(_mArrayData);
        }

        /// <summary>
        /// Returns if the array was corrected (changed)
        /// </summary>
        /// <returns></returns>
        public bool CorrectInputDataArray(OeList<string> strings) {
            bool changed = false;
            // Builds a full default set and appends only the entries whose names are absent;
            // existing entries stay as they are, and new ones go at the end.
            OeList<OeInputData> inputData = CreateDefaultInputData(strings);
            for (int i = 0; i < inputData.Count; i++) {
                OeInputData data = inputData[i];
                if (!InputDataArrayContains(_mArrayData, data.GetName())) {
                    _mArrayData.Add(data);
                    changed = true;
                }
            }
            return changed;
        }

        public bool InputDataArrayContains(OeList<OeInputData> array, string s) {
            for (int i = 0; i < array.Count; i++) {
                // Exact, case-sensitive match, since string.Equals(string) compares ordinally.
                if (array[i].GetName().Equals(s)) {
                    return true;
                }
            }
            return false;
        }

        public void ResetBindingsToDefault() {
            _mArrayData = CreateDefaultInputData(GetInputListStrings());
            Save();
            // Existing actions keep their identity and only receive the new check arrays; a
            // default name with no matching action gets no action here.
            for (int i = 0; i < _mArrayData.Count; i++) {
                OeInputData data = _mArrayData[i];
                OeInputAction action = GetAction(data.GetName());
                if (action != null) {
                    action.SetArrayChecks(data.GetChecks());
                }
            }
        }

        public void Save() {
            OeIniWriter writer = new OeIniWriter(GetFilePlayer());
            // Layout: data_count, then each binding under the prefix "i_", e.g. the third
            // binding's name is stored as "2_name" and its first check type as "2_0_type".
            writer.WriteInt("data_count", _mArrayData.Count);
            for (int i = 0; i < _mArrayData.Count; i++) {
                string beginI = i + "_";
                _mArrayData[i].Write(beginI, writer);
            }
            writer.WriteEOF();
            writer.Close();
        }

        public void Load() {
            OeIniReader reader = new OeIniReader(GetFilePlayer());
            // The list is cleared in place, so the list object stays the same; each entry starts
            // as "NOT_SET" with three dummy slots until Read fills it.
            _mArrayData.Clear();
            int length = reader.ReadInt("data_count");
            for (int i = 0; i < length; i++) {
                string beginI = i + "_";
                OeInputData data = new OeInputData();
                data.Read(beginI, reader);
                _mArrayData.Add(data);
            }
        }

        public FileInfo GetFilePlayer() {
            // One file per player, named by the zero-based number, e.g. player 0 uses
            // bindings/player0.ini.
            return OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "bindings/player" + _mPlayerNumber + ".ini");
        }

        public static OeList<OeInputAction> CreateActions(OeList<OeInputData> arrayData) {
            OeList<OeInputAction> actions = new OeList<OeInputAction>();
            for (int i = 0; i < arrayData.Count; i++) {
                OeInputData data = arrayData[i];
                OeInputAction action = new OeInputAction(data.GetName());
                // The same array reference as the data, so later edits to the data's checks reach
                // this action.
                action.SetArrayChecks(data.GetChecks());
                actions.Add(action);
            }
            return actions;
        }
        
        /// <summary>
        /// Returns the default set of bindings.
        /// </summary>
        /// <returns></returns>
        private OeList<OeInputData> CreateDefaultInputData(OeList<string> strings) {
            OeList<OeInputData> arrayInputData = new OeList<OeInputData>();
            // The game-specific helper fills arrayInputData from the name list; what the defaults
            // are is decided there.
            OeGame.GameHelper.DefaultBindings(strings, arrayInputData);
            return arrayInputData;
        }

        private void DefaultGenericBindings(OeList<string> strings, OeList<OeInputData> arrayInputData) {
        }

        public OeList<string> GetInputListStrings() {
            OeList<string> strings = new OeList<string>();
            /*
             * GAME INPUT
             */
            strings.Add(OeInputListGame.GAME_A);
            strings.Add(OeInputListGame.GAME_B);
            strings.Add(OeInputListGame.GAME_X);
            strings.Add(OeInputListGame.GAME_Y);
            strings.Add(OeInputListGame.GAME_LB);
            strings.Add(OeInputListGame.GAME_LT);
            strings.Add(OeInputListGame.GAME_LS);
            strings.Add(OeInputListGame.GAME_RB);
            strings.Add(OeInputListGame.GAME_RT);
            strings.Add(OeInputListGame.GAME_RS);
            strings.Add(OeInputListGame.GAME_START);
            strings.Add(OeInputListGame.GAME_SELECT);
            strings.Add(OeInputListGame.GAME_LS_UP);
            strings.Add(OeInputListGame.GAME_LS_RIGHT);
            strings.Add(OeInputListGame.GAME_LS_DOWN);
            strings.Add(OeInputListGame.GAME_LS_LEFT);
            strings.Add(OeInputListGame.GAME_RS_UP);
            strings.Add(OeInputListGame.GAME_RS_RIGHT);
            strings.Add(OeInputListGame.GAME_RS_DOWN);
            strings.Add(OeInputListGame.GAME_RS_LEFT);
            strings.Add(OeInputListGame.GAME_DIGITAL_UP);
            strings.Add(OeInputListGame.GAME_DIGITAL_RIGHT);
            strings.Add(OeInputListGame.GAME_DIGITAL_DOWN);
            strings.Add(OeInputListGame.GAME_DIGITAL_LEFT);
            strings.Add(OeInputListGame.GAME_MENU_SELECT);
            strings.Add(OeInputListGame.GAME_MENU_BACK);
            return strings;
        }

        public static void SetupKey(OeInputData data, int place, string s, string check, Keys key) {
            // Writes only when s equals check, so a default routine can call this for every name
            // and only the matching binding gets the key; place is the slot index, 0 to 2.
            if (s.Equals(check)) {
                OeInputCheckSomething temp = new OeInputCheckKey(key);
                data.GetChecks()[place] = temp;
            }
        }

        public static void SetupMouseButton(OeInputData data, int place, string s, string check, int mouseButton) {
            if (s.Equals(check)) {
                OeInputCheckSomething temp = new OeInputCheckMouseButton(mouseButton);
                data.GetChecks()[place] = temp;
            }
        }

        public static void SetupButton(OeInputData data, int place, string s, string check, Buttons key) {
            if (s.Equals(check)) {
                OeInputCheckSomething temp = new OeInputCheckButton(key);
                data.GetChecks()[place] = temp;
            }
        }

        public static void SetupAxis(OeInputData data, int place, string s, string check, int axis, int direction) {
            if (s.Equals(check)) {
                OeInputCheckSomething temp = new OeInputCheckAxis(axis, direction);
                data.GetChecks()[place] = temp;
            }
        }

        /// <summary>
        /// Must be updated after all players have been updated.
        /// </summary>
        public void Update() {
            // The count is read once, and the actions are updated in list order.
            for (int i = _mArrayActions.Count, j = 0; j < i; j++) {
                _mArrayActions[j].Update(this);
            }

            /*
             * Handles vibrations
             */
            if (_mCounterRumble > 0) {
                // Decrement first: Vibrate with 3 frames sets the motors, the next two Updates
                // apply them again (counter 2, then 1), and the third Update reaches 0, stops the
                // motors and clears the priority back to -1.
                _mCounterRumble--;
                if (_mCounterRumble <= 0) {
                    StopVibrating();
                    _mCounterRumble = 0;
                    _mRumblePriority = -1;
                } else {
                    SetVibration(_mRumbleLeftMotor, _mRumbleRightMotor);
                }
            }
        }

        public OeInputAction GetAction(string name) {
            // Linear search by exact name; it returns null when nothing matches, so callers must
            // check.
            for (int i = _mArrayActions.Count, j = 0; j < i; j++) {
                OeInputAction action = _mArrayActions[j];
                if (action.GetName().Equals(name)) {
                    return action;
                }
            }
            return null;
        }

        public OeInputData GetData(string name) {
            for (int i = _mArrayData.Count, j = 0; j < i; j++) {
                OeInputData data = _mArrayData[j];
                if (data.GetName().Equals(name)) {
                    return data;
                }
            }
            return null;
        }

        public GamePadState GetController() {
            // Passes the stored number as it is, including -1 when no controller is set.
            return OeInput.Instance().GetController(_mControllerNumber);
        }

        public void UnsetController() {
            _mControllerNumber = -1;
        }

        public void SetController(int controllerNumber) {
            // An override of -1 allows any controller; otherwise only the override number is
            // accepted, and any other request leaves the current assignment unchanged.
            if (OeGlobals.OVERRIDE_ONLY_CONTROLLER == -1 || OeGlobals.OVERRIDE_ONLY_CONTROLLER == controllerNumber) {
                _mControllerNumber = controllerNumber;
                // Passing -1 clears the assignment without logging; both numbers are shown
                // one-based, e.g. player 0 with controller 1 logs "player 1 [Controller #2]".
                if (IsControllerSet()) {
                    OeConsole.LogMessage("Controller set for player " + GetNumber() + " [Controller #" + (_mControllerNumber + 1) + "]");
                }
            }
        }

        public int GetControllerNumber() {
            return _mControllerNumber;
        }

        public bool IsControllerSet() {
            if (_mControllerNumber != -1) {
                return true;
            }
            return false;
        }

        private PlayerIndex GetPlayerIndex() {
            // Maps 0 to 7 onto PlayerIndex values, casting 4 to 7 past the named members; any
            // other number falls through to PlayerIndex.Four, so callers check IsControllerSet
            // first.
            switch (_mControllerNumber) {
                case 0:
                    return PlayerIndex.One;
                case 1:
                    return PlayerIndex.Two;
                case 2:
                    return PlayerIndex.Three;
                case 3:
                    return PlayerIndex.Four;
                case 4:
                    return (PlayerIndex)4;
                case 5:
                    return (PlayerIndex)5;
                case 6:
                    return (PlayerIndex)6;
                case 7:
                    return (PlayerIndex)7;
                default:
                    return PlayerIndex.Four;
            }
        }

        private string GetNumber() {
            return OeUtils.ToString(_mPlayerNumber + 1);
        }

        public bool IsPlayerOne() {
            return _mPlayerNumber == 0;
        }

        public int GetPlayerNumber() {
            return _mPlayerNumber;
        }

        private void SetVibration(float leftMotor, float rightMotor) {
            // Skipped while debug auto speed is on, when the user has turned rumble off, or when
            // the controller is not in use; Update still counts the timer down.
            if (OeGame.IsDebugAutoSpeedOn() || OeConfigFileUser.USER_IS_RUMBLE_DISABLED || !OeGlobals.IS_USING_CONTROLLER) {
                return;
            }
            if (IsControllerSet()) {
                GamePad.SetVibration(GetPlayerIndex(), leftMotor, rightMotor);
            }
        }

        public void Vibrate(int priority, int frames, float leftMotor, float rightMotor) {
            // Equal or higher priority replaces the running rumble, e.g. while priority 2 runs, a
            // priority 1 request is ignored, but another priority 2 request restarts the timer
            // with its own strengths.
            if (OeGame.IsDebugAutoSpeedOn() || OeConfigFileUser.USER_IS_RUMBLE_DISABLED || !OeGlobals.IS_USING_CONTROLLER || priority < _mRumblePriority) {
                return;
            }
            // Without a controller, nothing is stored and no timer starts.
            if (IsControllerSet()) {
                SetVibration(leftMotor, rightMotor);
                _mRumblePriority = priority;
                _mCounterRumble = frames;
                _mRumbleLeftMotor = leftMotor;
                _mRumbleRightMotor = rightMotor;
            }
        }

        private void StopVibrating() {
            // Not gated by the rumble-off settings, so the motors are still switched off after
            // such a setting changes mid-rumble.
            if (IsControllerSet()) {
                GamePad.SetVibration(GetPlayerIndex(), 0, 0);
            }
        }
    }
}
