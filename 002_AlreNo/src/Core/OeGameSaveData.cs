/*
 * Base for save data: subclasses implement INI Write and Read, and Save calls
 * OeGameSaveManager.Save.
 */
using AlreNo.Utils;

namespace AlreNo.Core
{
    public abstract class OeGameSaveData
    {
        public virtual void Save()
        {
            OeGameSaveManager.Save();
        }

        public abstract void Write(OeIniWriter writer);

        public abstract void Read(OeIniReader reader);
    }
}
