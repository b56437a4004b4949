using System.IO;
using System.Text;
using AlreNo.Collections;

namespace AlreNo.Utils
{
    /// <summary>
    /// Writes INI text for OeIniReader: "[Section]" lines and "key=value" lines with no spaces,
    /// in the order given. The reader finds a key by its first "key=" anywhere in the text, so a
    /// key that ends another key must be written before it. Text goes to the file on Close, or
    /// stays in memory for GetWriterString.
    /// </summary>
    public class OeIniWriter
    {
        private FileInfo _mFile;
        private StringBuilder _mBuilder;

        public OeIniWriter()
        {
            _mBuilder = new StringBuilder();
        }

        public OeIniWriter(FileInfo file) : this()
        {
            _mFile = file;
        }

        public void WriteSection(string name)
        {
            _mBuilder.Append('[').Append(name).Append("]\n");
        }

        public void WriteString(string key, string value)
        {
            _mBuilder.Append(key).Append('=').Append(value).Append('\n');
        }

        public void WriteInt(string key, int value)
        {
            WriteString(key, OeUtils.ToString(value));
        }

        public void WriteFloat(string key, float value)
        {
            WriteString(key, OeUtils.ToString(value));
        }

        /// <summary>
        /// 1 or 0, which OeIniReader.ReadBoolean reads back.
        /// </summary>
        public void WriteBoolean(string key, bool value)
        {
            WriteString(key, value ? "1" : "0");
        }

        /// <summary>
        /// One "key=value" line per entry, in the dictionary's order.
        /// </summary>
        public void WriteDictionaryStringInt(OeDictionaryStringInt dictionary)
        {
            for (int i = 0; i < dictionary.Count(); i++)
            {
                WriteInt(dictionary.Keys[i], dictionary.Values[i]);
            }
        }

        public void WriteEOF()
        {
            WriteSection("EOF");
        }

        public string GetWriterString()
        {
            return _mBuilder.ToString();
        }

        /// <summary>
        /// Writes the text to the file, if one was given.
        /// </summary>
        public void Close()
        {
            if (_mFile != null)
            {
                File.WriteAllText(_mFile.FullName, _mBuilder.ToString());
            }
        }
    }
}
