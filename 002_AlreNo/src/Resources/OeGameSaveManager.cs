using System.IO;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Core
{
    /// <summary>
    /// The game save of the current slot, kept in the save folder as save{slot}.ini. The map's
    /// extension decides which save class is made.
    /// </summary>
    public static class OeGameSaveManager
    {
        public delegate OeGameSaveData CreateGameSave();

        public static int CurrentSaveSlot;

        private static CreateGameSave _mCreateGameSave;
        private static OeGameSaveData _mCurrentData;
        private static int _mLoadedSlot;

        /// <summary>
        /// Called for every new map. The save is read only when none is loaded yet or the slot
        /// has changed; with no file yet, a fresh save is used.
        /// </summary>
        public static void Init(CreateGameSave createGameSave)
        {
            _mCreateGameSave = createGameSave;
            if (_mCurrentData != null && _mLoadedSlot == CurrentSaveSlot)
            {
                return;
            }
            _mCurrentData = _mCreateGameSave();
            _mLoadedSlot = CurrentSaveSlot;
            FileInfo file = GetFile();
            if (file.Exists)
            {
                _mCurrentData.Read(new OeIniReader(file));
            }
        }

        public static OeGameSaveData GetCurrentSaveData()
        {
            return _mCurrentData;
        }

        /// <summary>
        /// Replaces the current save with a fresh one; the file changes only on Save.
        /// </summary>
        public static void ResetCurrentData()
        {
            _mCurrentData = _mCreateGameSave();
        }

        public static void Save()
        {
            OeIniWriter writer = new OeIniWriter(GetFile());
            _mCurrentData.Write(writer);
            writer.WriteEOF();
            writer.Close();
            OeGlobals.JustSaved();
        }

        private static FileInfo GetFile()
        {
            return OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "save" + _mLoadedSlot + ".ini");
        }
    }
}
