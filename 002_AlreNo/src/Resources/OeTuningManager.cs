/*
 * Reads tuning files into two tables, each mapping a thing's name to that file's key and float
 * pairs: one from the top folder and one from the folder of the current difficulty. ReloadTunings
 * rebuilds both tables, and ChangeDifficulty sets DIFFICULTY before calling it. Every getter looks
 * a value up by thing name and then by key through Get; the 777, score and health helpers only fix
 * one of those two. The tables start empty, so any lookup before the first reload logs an error
 * and gives 0.
 */
using System.IO;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Resources
{
    /// <summary>
    /// Tuning values from data/tunings/. THING.ini holds a thing's global tunings and
    /// DIFFICULTY/THING.ini its tunings for that difficulty, as lines like [INT][SPEED]=3. The
    /// thing 777 holds the game-wide values: 777.ini the global ones, DIFFICULTY/777.ini the
    /// system ones.
    /// </summary>
    public static class OeTuningManager
    {
        private const string DIRECTORY = "data/tunings/";
        private const string THING_777 = "777";

        /// <summary>
        /// Setting this field directly does not reload anything; only ChangeDifficulty rereads the
        /// folder.
        /// </summary>
        public static int DIFFICULTY;

        private static OeDictionaryStringObject<OeDictionaryStringFloat> _mMapGlobal = new OeDictionaryStringObject<OeDictionaryStringFloat>();
        private static OeDictionaryStringObject<OeDictionaryStringFloat> _mMapDifficulty = new OeDictionaryStringObject<OeDictionaryStringFloat>();

        public static void ChangeDifficulty(int difficulty)
        {
            DIFFICULTY = difficulty;
            ReloadTunings();
        }

        /// <summary>
        /// Reads the global folder and the folder of the current difficulty again. A missing
        /// folder leaves its table empty.
        /// </summary>
        public static void ReloadTunings()
        {
            // GetFiles without a search option lists only this folder's own files, so the
            // difficulty subfolders do not end up in the global table.
            _mMapGlobal = ReadFolder(DIRECTORY);
            // For difficulty 2 this reads data/tunings/2/.
            _mMapDifficulty = ReadFolder(DIRECTORY + DIFFICULTY + "/");
        }

        private static OeDictionaryStringObject<OeDictionaryStringFloat> ReadFolder(string directory)
        {
            OeDictionaryStringObject<OeDictionaryStringFloat> map = new OeDictionaryStringObject<OeDictionaryStringFloat>();
            DirectoryInfo dir = OeGlobals.CreateDirectoryHandle(directory);
            if (dir.Exists)
            {
                FileInfo[] files = dir.GetFiles("*.ini");
                for (int i = 0; i < files.Length; i++)
                {
                    OeIniReader reader = new OeIniReader(files[i]);
                    // The table key is the file name without .ini, so 777.ini is stored under 777.
                    map.Add(Path.GetFileNameWithoutExtension(files[i].Name), reader.ReadAsStringFloatDictionary());
                }
            }
            return map;
        }

        /// <summary>
        /// Keys are used as given, so a key written without its closing bracket must be stored
        /// the same way. A missing value logs an error and reads 0, as a missing INI key does.
        /// </summary>
        private static float Get(OeDictionaryStringObject<OeDictionaryStringFloat> map, string thingName, string key)
        {
            // -1 means the thing has no file in this table.
            int index = map.GetIndex(thingName);
            if (index != -1)
            {
                OeDictionaryStringFloat values = map.Values[index];
                int valueIndex = values.GetIndex(key);
                if (valueIndex != -1)
                {
                    return values.Values[valueIndex];
                }
            }
            // Both a missing thing and a missing key end here.
            OeConsole.LogError("Tuning not found: " + thingName + " " + key);
            return 0;
        }

        public static float GetTuning(string thingName, string key)
        {
            // Reads only the difficulty table; a key found only in the global file still logs an
            // error and gives 0.
            return Get(_mMapDifficulty, thingName, key);
        }

        public static int GetTuningAsInt(string thingName, string key)
        {
            // The cast drops the fraction toward zero: 2.9 gives 2 and -2.9 gives -2.
            return (int)GetTuning(thingName, key);
        }

        public static float GetGlobalTuning(string thingName, string key)
        {
            return Get(_mMapGlobal, thingName, key);
        }

        public static int GetGlobalTuningAsInt(string thingName, string key)
        {
            return (int)GetGlobalTuning(thingName, key);
        }

        public static float GetGlobal777Tuning(string key)
        {
            return GetGlobalTuning(THING_777, key);
        }

        public static int GetGlobal777TuningAsInt(string key)
        {
            return GetGlobalTuningAsInt(THING_777, key);
        }

        public static float GetSystem777Tuning(string key)
        {
            // Reads DIFFICULTY/777.ini, the same table GetTuning uses.
            return GetTuning(THING_777, key);
        }

        public static int GetSystem777TuningAsInt(string key)
        {
            return GetTuningAsInt(THING_777, key);
        }

        public static int GetScoreOnes(string thingName)
        {
            // Score and health keys come from the difficulty table, so each difficulty's file for
            // the thing needs them.
            return GetTuningAsInt(thingName, "[INT][SCORE_ONES]");
        }

        public static int GetScoreFives(string thingName)
        {
            return GetTuningAsInt(thingName, "[INT][SCORE_FIVES]");
        }

        public static int GetScoreTens(string thingName)
        {
            return GetTuningAsInt(thingName, "[INT][SCORE_TENS]");
        }

        public static int GetScoreTwenties(string thingName)
        {
            return GetTuningAsInt(thingName, "[INT][SCORE_TWENTIES]");
        }

        public static int GetScoreFifties(string thingName)
        {
            return GetTuningAsInt(thingName, "[INT][SCORE_FIFTIES]");
        }

        public static int GetScoreHundreds(string thingName)
        {
            return GetTuningAsInt(thingName, "[INT][SCORE_HUNDREDS]");
        }

        public static int GetHealth(string thingName)
        {
            return GetTuningAsInt(thingName, "[INT][HEALTH]");
        }
    }
}
