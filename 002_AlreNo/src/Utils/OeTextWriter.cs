using System.IO;
using System.Text;

namespace AlreNo.Utils
{
    /// <summary>
    /// Writes values one per line, in order, for OeTextReader to read back in the same order.
    /// Text goes to the file on Close, or stays in memory for GetWriterString.
    /// </summary>
    public class OeTextWriter
    {
        private const string EOF = "EOF";

        private FileInfo _mFile;
        private StringBuilder _mBuilder;

        public OeTextWriter()
        {
            _mBuilder = new StringBuilder();
        }

        public OeTextWriter(FileInfo file) : this()
        {
            _mFile = file;
        }

        /// <summary>
        /// The string must not hold a line break, which would split it into two values.
        /// </summary>
        public void WriteString(string value)
        {
            _mBuilder.Append(value).Append('\n');
        }

        public void WriteInt(int value)
        {
            WriteString(OeUtils.ToString(value));
        }

        public void WriteFloat(float value)
        {
            WriteString(OeUtils.ToString(value));
        }

        public void WriteByte(byte value)
        {
            WriteString(OeUtils.ToString(value));
        }

        /// <summary>
        /// 1 or 0.
        /// </summary>
        public void WriteBoolean(bool value)
        {
            WriteString(value ? "1" : "0");
        }

        /// <summary>
        /// The two lengths, then every value with the second index running fastest.
        /// </summary>
        public void WriteIntArray2D(int[,] array)
        {
            int lengthX = array.GetLength(0);
            int lengthY = array.GetLength(1);
            WriteInt(lengthX);
            WriteInt(lengthY);
            for (int i = 0; i < lengthX; i++)
            {
                for (int j = 0; j < lengthY; j++)
                {
                    WriteInt(array[i, j]);
                }
            }
        }

        public void WriteEOF()
        {
            WriteString(EOF);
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
