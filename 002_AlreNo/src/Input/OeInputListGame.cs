/*
 * Defines the name of every game input action as a string constant: face buttons, shoulders,
 * triggers, stick clicks, start and select, the four directions of each stick and of the digital
 * pad, and two menu actions. GetArrayInput returns all of them in one array that is built on the
 * first call and then cached in a static field. Every later caller therefore gets the same array
 * instance, and a change made to it by one caller is seen by all the others.
 * OeInputPlayer.GetInputListStrings adds these constants in the same order, but it builds its own
 * list.
 */
using AlreNo.Collections;

namespace AlreNo.Input {
    public class OeInputListGame {
        /// <summary>
        /// Stays null until the first GetArrayInput call fills it.
        /// </summary>
        private static string[] _mArrayInput;
        public const string GAME_A = "GAME_A";
        public const string GAME_B = "GAME_B";
        public const string GAME_X = "GAME_X";
        public const string GAME_Y = "GAME_Y";
        public const string GAME_LB = "GAME_LB";
        public const string GAME_LT = "GAME_LT";
        public const string GAME_LS = "GAME_LS";
        public const string GAME_RB = "GAME_RB";
        public const string GAME_RT = "GAME_RT";
        public const string GAME_RS = "GAME_RS";
        public const string GAME_START = "GAME_START";
        public const string GAME_SELECT = "GAME_SELECT";
        public const string GAME_LS_UP = "GAME_LS_UP";
        public const string GAME_LS_RIGHT = "GAME_LS_RIGHT";
        public const string GAME_LS_DOWN = "GAME_LS_DOWN";
        public const string GAME_LS_LEFT = "GAME_LS_LEFT";
        public const string GAME_RS_UP = "GAME_RS_UP";
        public const string GAME_RS_RIGHT = "GAME_RS_RIGHT";
        public const string GAME_RS_DOWN = "GAME_RS_DOWN";
        public const string GAME_RS_LEFT = "GAME_RS_LEFT";
        public const string GAME_DIGITAL_UP = "GAME_DIGITAL_UP";
        public const string GAME_DIGITAL_RIGHT = "GAME_DIGITAL_RIGHT";
        public const string GAME_DIGITAL_DOWN = "GAME_DIGITAL_DOWN";
        public const string GAME_DIGITAL_LEFT = "GAME_DIGITAL_LEFT";
        public const string GAME_MENU_SELECT = "GAME_MENU_SELECT";
        public const string GAME_MENU_BACK = "GAME_MENU_BACK";

        public static string[] GetArrayInput() {
            if (_mArrayInput == null) {
                // Order: face buttons, shoulder and stick buttons, start and select, left stick,
                // right stick, digital pad, then the menu actions.
                _mArrayInput = new string[] {
                GAME_A, GAME_B, GAME_X, GAME_Y,
                GAME_LB, GAME_LT, GAME_LS, GAME_RB, GAME_RT, GAME_RS, GAME_START, GAME_SELECT,
                GAME_LS_UP, GAME_LS_RIGHT, GAME_LS_DOWN, GAME_LS_LEFT,
                GAME_RS_UP, GAME_RS_RIGHT, GAME_RS_DOWN, GAME_RS_LEFT,
                GAME_DIGITAL_UP, GAME_DIGITAL_RIGHT, GAME_DIGITAL_DOWN, GAME_DIGITAL_LEFT, 
                GAME_MENU_SELECT, GAME_MENU_BACK};
            }
            return _mArrayInput;
        }
    }
}
