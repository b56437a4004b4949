/*
 * Base for save data that subclasses turn into either INI or plain text, as chosen by IsFormatIni.
 * Write and Read take a path without extension and append .ini or .txt. WriteToString and
 * ReadFromString do the same work through in-memory writers and readers. Cloning writes this
 * object to a string and reads it into a fresh instance from CreateNewInstance, so each write
 * helper must produce what the matching read helper accepts.
 */
using System.IO;
using AlreNo.Collections;
using AlreNo.Utils;

namespace AlreNo.Globals
{
    public abstract class OeSaverData
    {
        public abstract bool IsFormatIni();

        protected abstract void WriteHelperText(OeTextWriter writer);
        protected abstract void ReadHelperText(OeTextReader reader);
        protected abstract void WriteHelperIni(OeIniWriter writer);
        protected abstract void ReadHelperIni(OeIniReader reader);
        public abstract OeSaverData CreateNewInstance();

        public void Write(string text)
        {
            // Set this to true to write both formats
            bool temp = false;
            // The non-short-circuit | with temp false means only the branch matching IsFormatIni
            // runs; setting temp to true writes both files.
            if (IsFormatIni() | temp)
            {
                OeIniWriter writer = new OeIniWriter(this.GetFileIni(text));
                this.WriteHelperIni(writer);
                writer.Close();
            }
            if (!IsFormatIni() | temp)
            {
                OeTextWriter writer = new OeTextWriter(this.GetFileText(text));
                this.WriteHelperText(writer);
                writer.Close();
            }
        }

        /// <summary>
        /// Appends .txt to a path that already holds directory and file name, such as the result of
        /// OeSaver.GetText.
        /// </summary>
        public FileInfo GetFileText(string text)
        {
            return OeGlobals.CreateFileHandle(text + ".txt");
        }

        public FileInfo GetFileIni(string text)
        {
            return OeGlobals.CreateFileHandle(text + ".ini");
        }
        public void Read(string text)
        {
            if (IsFormatIni())
            {
                FileInfo file = GetFileIni(text);
                // A missing file is skipped without error, and the object keeps its current
                // values.
                if (file.Exists)
                {
                    OeIniReader reader = new OeIniReader(file);
                    this.ReadHelperIni(reader);
                }
            }
            else
            {
                FileInfo file = GetFileText(text);
                if (file.Exists)
                {
                    OeTextReader reader = new OeTextReader(file);
                    this.ReadHelperText(reader);
                }
            }
        }
        public string WriteToString()
        {
            if (IsFormatIni())
            {
                OeIniWriter writer = new OeIniWriter();
                this.WriteHelperIni(writer);
                return writer.GetWriterString();
            }
            else
            {
                OeTextWriter writer = new OeTextWriter();
                this.WriteHelperText(writer);
                return writer.GetWriterString();
            }
        }
        public void ReadFromString(string value)
        {
            if (IsFormatIni())
            {
                OeIniReader reader = new OeIniReader(value);
                this.ReadHelperIni(reader);
            }
            else
            {
                OeTextReader reader = new OeTextReader(value);
                this.ReadHelperText(reader);
            }
        }
        /// <summary>
        /// Clone this instance of the saver data class to a new, independent instance.
        /// </summary>
        public OeSaverData CreateSaverDataClone()
        {
            // Round-trips through text, so the clone gets its own values built by the read
            // helpers.
            OeSaverData clone = this.CreateNewInstance();
            string data = this.WriteToString();
            clone.ReadFromString(data);
            return clone;
        }
    }
}
