/*
 * Holds process-wide settings, debug switches, sorted lists of data file names, and small helpers
 * shared across the game. SetupFileListArrays fills the name lists from directories on disk, and
 * later code reads them by index, so GetNumberFromLevel and GetLevelFromNumber rely on the same
 * sorted order. The timing helpers give the fixed logic step and blend between the last and
 * current step values. JustSaved sets a frame counter and CheckSave counts it down, telling
 * callers for how many frames to show the save state.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Collections;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Globals
{
    public class OeGlobals
    {
        public delegate void Callback(object caller);

        // Messages.
        public static bool IS_FIRST_LOAD = false;

        // Technical stuff.
        public static int REAL_GAME_SPEED_MULTIPLIER = 1;
        public static bool IS_DEBUG = false;
        public static bool IS_BORDERLESS = false;
        public static int DEFAULT_DIFFICULTY = 0;
        public static bool INGAME_SHOW_COLLISION = false;
        public static bool IS_SERVICE_DISABLED = false;    // can be useful for testing debugging scenarios

        public static bool RESET_ACHIEVEMENTS = false;

        /// <summary>
        /// Frames left in the save countdown; JustSaved sets it and CheckSave lowers it.
        /// </summary>
        private static int SAVE_FRAMES = 0;

        // Directories.
        public static string SAVE_DIRECTORY = "save/";

        // Bindings
        public const string NOT_SET = "NOT_SET";
        public const int BINDING_MASK_DINPUT_0 = 0;
        public const int BINDING_MASK_XINPUT_1 = 1;
        public static int CONTROLLER_BINDING_MASK = 0;

        // Names.
        public static OeList<string> NAMES_RECORDINGS = new OeList<string>();
        public static OeList<string> NAMES_TILESETS = new OeList<string>();
        public static OeList<string> NAMES_LEVELS = new OeList<string>();
        public static OeList<string> NAMES_SPECIAL_ANIM = new OeList<string>();

        private static OeColor COLOR_DEFAULT = new OeColor(255, 255, 255, 127);
        private static OeColor COLOR_ONE = new OeColor(0, 0, 255, 127);
        private static OeColor COLOR_TWO = new OeColor(255, 0, 0, 127);
        private static OeColor COLOR_THREE = new OeColor(0, 255, 0, 127);
        private static OeColor COLOR_FOUR = new OeColor(127, 255, 204, 127);
        private static OeColor COLOR_FIVE = new OeColor(255, 127, 0, 127);
        private static OeColor COLOR_SIX = new OeColor(255, 0, 255, 127);
        private static OeColor COLOR_SEVEN = new OeColor(127, 127, 127, 127);
        private static OeColor COLOR_EIGHT = new OeColor(255, 255, 255, 127);

        /// <summary>
        /// About 1/√2: scaling both parts of a (1, 1) vector by it gives a length of about 1.
        /// </summary>
        public const float DIAGONAL_LIMITER_MUL = 0.7071f;

        public static OeRandom SHARED_RANDOM = new OeRandom();

        // If set to true, the game will simply THROW EXCEPTIONS (to simulate no error handling)
        public static bool IS_EXCEPTION_UNSAFE = false;

        public static int OVERRIDE_ONLY_CONTROLLER = -1;

        public static bool OVERRIDE_FORCE_DEBUG_STRINGS = false;
        public static bool OVERRIDE_FORCE_TEST_STRINGS = false;
        public static bool OVERRIDE_FORCE_WRITE_STRINGS = false;

        public static bool DEBUG_SHOW_HUD = true;
        public static bool DEBUG_IS_GOD_MODE = false;
        public static bool DEBUG_IS_STEP = false;
        public static bool DEBUG_IS_PAUSED = false;
        public static bool DEBUG_SHOW_INFO = false;

        public static float DEBUG_QUICK_PLAYER_POSITION_X = -1;
        public static float DEBUG_QUICK_PLAYER_POSITION_Y = -1;

        public static double DEBUG_GAME_LOGIC_SPEED = 1;

        public static bool FORCE_USE_OF_NORMAL_TILESET = false;

        public static bool IS_USING_CONTROLLER = false;

        public static int MAX_BORDERS = 0;

        private static bool _IS_EDITOR_MODE = false;

        public static bool IS_MUSIC_MUTED = false;
        public static bool IS_SFX_MUTED = false;

        /// <summary>
        /// Reads as false whenever IS_DEBUG is off, whatever value was last set, so editor mode
        /// only takes effect while IS_DEBUG is on.
        /// </summary>
        public static bool IS_EDITOR_MODE
        {
            get
            {
                if (!IS_DEBUG)
                {
                    return false;
                }
                return _IS_EDITOR_MODE;
            }
            set
            {
                _IS_EDITOR_MODE = value;
            }
        }

        static OeGlobals()
        {
        }

        /// <summary>
        /// Linear search by exact string match that returns -1 when the name is not in
        /// NAMES_LEVELS. The index agrees with GetLevelFromNumber because both read the same list.
        /// </summary>
        public static int GetNumberFromLevel(string name)
        {
            for (int i = 0; i < NAMES_LEVELS.Count; i++)
            {
                if (NAMES_LEVELS[i].Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// number must be a valid index into the current NAMES_LEVELS contents, such as a
        /// non-negative result from GetNumberFromLevel.
        /// </summary>
        public static string GetLevelFromNumber(int number)
        {
            return NAMES_LEVELS[number];
        }

        /// <summary>
        /// Refreshes all four name lists; call it again after files change so the lists and level
        /// numbers match the disk.
        /// </summary>
        public static void SetupFileListArrays()
        {
            ReloadArrayOfRecordingFileNames();
            CreateArrayString("data/gfx/tilesets", ".png", NAMES_TILESETS);
            CreateArrayString("data/lvl", ".ini", NAMES_LEVELS);
            ReloadSpecialAnimFolder();
        }
        public static void ReloadSpecialAnimFolder()
        {
            CreateArrayString("data/gfx/special/anim", ".png", NAMES_SPECIAL_ANIM);
        }
        /// <summary>
        /// Clears the list, then adds the name without extension of each file whose Extension
        /// equals extension exactly, including the dot and with case counting (e.g. "level1.ini"
        /// gives "level1" for ".ini"), then sorts. A missing directory leaves the list empty.
        /// </summary>
        public static void CreateArrayString(string directory, string extension, OeList<string> array)
        {
            if (array != null)
            {
                array.Clear();
            }
            DirectoryInfo currentDir = CreateDirectoryHandle(directory);
            if (currentDir.Exists)
            {
                FileInfo[] files = currentDir.GetFiles();
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i].Extension.Equals(extension))
                    {
                        array.Add(Path.GetFileNameWithoutExtension(files[i].FullName));
                    }
                }
            }
            OeListTools.SortStrings(array);
        }
        /// <summary>
        /// Same pattern as CreateArrayString, but it collects the names of subdirectories instead
        /// of files.
        /// </summary>
        private static void CreateArrayStringOfDir(string directory, OeList<string> array)
        {
            if (array != null)
            {
                array.Clear();
            }
            DirectoryInfo currentDir = CreateDirectoryHandle(directory);
            foreach (DirectoryInfo dir in currentDir.GetDirectories())
            {
                array.Add(dir.Name);
            }
            OeListTools.SortStrings(array);
        }
        public static void ReloadArrayOfRecordingFileNames()
        {
            CreateArrayString(OeGlobals.SAVE_DIRECTORY + "recordings/", ".txt", NAMES_RECORDINGS);
        }

        /// <summary>
        /// Values 1 to 8 pick a fixed half-transparent color, and any other value, including 0 or a
        /// negative, falls back to COLOR_DEFAULT.
        /// </summary>
        public static OeColor GetCollisionColor(int val)
        {
            OeColor ret = COLOR_DEFAULT;
            switch (val)
            {
                case 1:
                    ret = COLOR_ONE;
                    break;
                case 2:
                    ret = COLOR_TWO;
                    break;
                case 3:
                    ret = COLOR_THREE;
                    break;
                case 4:
                    ret = COLOR_FOUR;
                    break;
                case 5:
                    ret = COLOR_FIVE;
                    break;
                case 6:
                    ret = COLOR_SIX;
                    break;
                case 7:
                    ret = COLOR_SEVEN;
                    break;
                case 8:
                    ret = COLOR_EIGHT;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Window width over height; for example, 1280 by 720 gives about 1.78.
        /// </summary>
        public static float GetCurrentHardwareRatio()
        {
            return (float)OeGame.WindowClientBoundsWidth / (float)OeGame.WindowClientBoundsHeight;
        }
        /// <summary>
        /// One logic step is 1/60 s. In debug play outside the editor it is divided by
        /// DEBUG_GAME_LOGIC_SPEED, so a speed of 2 gives 1/120 s.
        /// </summary>
        public static double GetStepLength()
        {
            double ret = 1 / 60d;
            if (IS_DEBUG && !IS_EDITOR_MODE)
            {
                ret /= DEBUG_GAME_LOGIC_SPEED;
            }
            return ret;
        }

        /// <summary>
        /// Linear blend by how far delta is into a step: with last 10, current 14 and a delta of
        /// half a step, the result is 12.
        /// </summary>
        public static double GetInterpolated(double delta, float current, float last)
        {
            float difference = current - last;
            double scale = delta / GetStepLength();
            return last + (difference * scale);
        }

        public static bool FileExists(string s)
        {
            return CreateFileHandle(s).Exists;
        }
        public static bool DirectoryExists(string s)
        {
            return CreateDirectoryHandle(s).Exists;
        }
        public static FileInfo CreateFileHandle(string s)
        {
            return new FileInfo(s);
        }
        public static void CreateDirectory(string path)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }
        }
        public static DirectoryInfo CreateDirectoryHandle(string s)
        {
            return new DirectoryInfo(s);
        }
        /// <summary>
        /// An IOException while creating or writing is caught and ignored, so the caller gets no
        /// sign of a failed write.
        /// </summary>
        public static void WriteString(FileInfo file, string s)
        {
            try
            {
                StreamWriter sw = file.CreateText();
                sw.Write(s);
                sw.Close();
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Starts the countdown at the configured number of frames.
        /// </summary>
        public static void JustSaved()
        {
            SAVE_FRAMES = OeConfigFile.ENGINE_SAVE_ICON_TIME;
        }
        /// <summary>
        /// Returns true while frames remain, and only calls with update true count down. With a
        /// count of 3, three updating calls return true and the next returns false.
        /// </summary>
        public static bool CheckSave(bool update)
        {
            if (SAVE_FRAMES > 0)
            {
                if (update)
                {
                    SAVE_FRAMES--;
                }
                return true;
            }
            return false;
        }
    }
}
