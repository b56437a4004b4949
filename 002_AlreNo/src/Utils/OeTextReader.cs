/*
 * Holds the whole text in memory and gives one line per read, so values must be read in the same
 * order and types they were written. Typed reads parse each line in the invariant culture through
 * OeUtils; past the end of the text a line comes back null.
 */
using System.IO;

namespace AlreNo.Utils
{
    /// <summary>
    /// Reads back, in the same order, the values OeTextWriter wrote one per line.
    /// </summary>
    public class OeTextReader
    {
        private StringReader _mReader;

        /// <summary>
        /// Reads from text in memory, such as OeTextWriter.GetWriterString gives.
        /// </summary>
        public OeTextReader(string text)
        {
            _mReader = new StringReader(text);
        }

        public OeTextReader(FileInfo file)
        {
            StreamReader reader = file.OpenText();
            // The file is read whole and closed at once, so no stream stays open while values are
            // read.
            _mReader = new StringReader(reader.ReadToEnd());
            reader.Close();
        }

        public string ReadString()
        {
            return _mReader.ReadLine();
        }

        public int ReadInt()
        {
            return OeUtils.ParseInt(ReadString());
        }

        public float ReadFloat()
        {
            return OeUtils.ParseFloat(ReadString());
        }

        public byte ReadByte()
        {
            return OeUtils.ParseByte(ReadString());
        }

        public bool ReadBoolean()
        {
            return OeUtils.ParseBool(ReadString());
        }

        public int[,] ReadIntArray2D()
        {
            // Both lengths come first, then the values: a 2 by 3 array takes 2 + 6 = 8 lines.
            int lengthX = ReadInt();
            int lengthY = ReadInt();
            int[,] array = new int[lengthX, lengthY];
            for (int i = 0; i < lengthX; i++)
            {
                for (int j = 0; j < lengthY; j++)
                {
                    array[i, j] = ReadInt();
                }
            }
            return array;
        }
    }
}
