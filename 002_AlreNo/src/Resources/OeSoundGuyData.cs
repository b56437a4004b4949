/*
 * Loads per-sound volumes from one fixed INI file into a string-to-float dictionary, answers
 * lookups with 1 for unlisted names, and writes every entry back as name=value lines on Save.
 * SetVolume changes only memory, so edits are lost unless Save follows.
 */
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Resources
{
    /// <summary>
    /// Volume of each sound effect, kept in data/aud/soundguy.ini as name=volume lines. A sound
    /// that is not listed plays at 1.
    /// </summary>
    public class OeSoundGuyData
    {
        private const string FILE = "data/aud/soundguy.ini";

        private OeDictionaryStringFloat _mVolumes;

        public OeSoundGuyData()
        {
            _mVolumes = new OeDictionaryStringFloat();
        }

        public void Load()
        {
            if (OeGlobals.FileExists(FILE))
            {
                // Load replaces the whole dictionary, so volumes set but not saved are dropped.
                _mVolumes = new OeIniReader(OeGlobals.CreateFileHandle(FILE)).ReadAsStringFloatDictionary();
            }
            else
            {
                _mVolumes = new OeDictionaryStringFloat();
            }
        }

        public float GetVolume(string name)
        {
            int index = _mVolumes.GetIndex(name);
            // An index of -1 means the name is absent, so an unlisted sound gets volume 1.
            if (index == -1)
            {
                return 1f;
            }
            return _mVolumes.Values[index];
        }

        public void SetVolume(string name, float volume)
        {
            _mVolumes[name] = volume;
        }

        public void Save()
        {
            OeIniWriter writer = new OeIniWriter(OeGlobals.CreateFileHandle(FILE));
            for (int i = 0; i < _mVolumes.Count(); i++)
            {
                writer.WriteFloat(_mVolumes.Keys[i], _mVolumes.Values[i]);
            }
            // The end marker follows every entry and comes before the writer is closed.
            writer.WriteEOF();
            writer.Close();
        }
    }
}
