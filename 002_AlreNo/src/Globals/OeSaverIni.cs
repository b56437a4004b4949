/*
 * Base for savers that keep an OeSaverDataIni in an INI file, or in a string. GetData supplies the
 * data object. Save and SaveToString write it; Load and LoadFromString read into it and then call
 * AfterLoad. CreateSaverClone copies the file name and passes the data through a string into a new
 * instance.
 */
using System;
using AlreNo.Utils;
using System.IO;

namespace AlreNo.Globals
{
    public abstract class OeSaverIni
    {
        private String _mFileName;

        public OeSaverIni()
        {
            // Until SetFileName is called, the file path ends in "NOT_SET.ini".
            _mFileName = "NOT_SET";
        }

        public abstract OeSaverIni CreateNewInstance();

        public abstract OeSaverDataIni GetData();

        public void Save()
        {
            OeSaverDataIni save = GetData();
            OeIniWriter write = new OeIniWriter(GetFileText());
            save.Write(write);
            write.Close();
        }

        public string SaveToString()
        {
            OeSaverDataIni save = GetData();
            OeIniWriter load = new OeIniWriter();
            save.Write(load);
            return load.GetWriterString();
        }

        public void Load()
        {
            FileInfo fileText = GetFileText();
            // If the file is missing, nothing is read, the data keeps its current values and
            // AfterLoad is not called.
            if (fileText.Exists)
            {
                OeSaverDataIni save = GetData();
                OeIniReader load = new OeIniReader(fileText);
                save.Read(load);
                AfterLoad();
            }
        }

        public void LoadFromString(string value)
        {
            OeSaverDataIni save = GetData();
            OeIniReader load = new OeIniReader(value);
            save.Read(load);
            AfterLoad();
        }

        public virtual void AfterLoad()
        {
        }

        public OeSaverIni CreateSaverClone()
        {
            OeSaverIni newGuy = CreateNewInstance();
            // The file name is set before LoadFromString, so an AfterLoad override on the clone
            // already sees the copied name.
            newGuy._mFileName = _mFileName;
            string str = SaveToString();
            newGuy.LoadFromString(str);
            return newGuy;
        }

        protected abstract String GetDirectory();

        public FileInfo GetFileText()
        {
            // Plain string concatenation, so GetDirectory must end with its own separator: for
            // example "saves/" + "slot1" + ".ini" gives "saves/slot1.ini".
            return OeGlobals.CreateFileHandle(GetDirectory() + _mFileName + ".ini");
        }

        public string GetFileName()
        {
            return _mFileName;
        }

        public void SetFileName(String value)
        {
            _mFileName = value;
        }
    }
}
