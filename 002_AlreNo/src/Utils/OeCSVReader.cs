/*
 * Reads separator-delimited text one line at a time and returns its fields in order, converting
 * each one with the OeUtils parsers. Both constructors load the whole text into a StringReader.
 * ReadNewLine must be called first to load a line and reset the field cursor. After that, each Get
 * call consumes one field and moves the cursor past the next separator.
 */
using System;
using System.IO;

namespace AlreNo.Utils
{
	public class OeCSVReader
	{
		private int _mCurrentPosition;
		private char _mSeperator;
		private StringReader _mReader;
		private String _mCurrentLine;

		public OeCSVReader(char seperator, String str)
		{
			_mSeperator = seperator;
			_mReader = new StringReader(str);
		}

		public OeCSVReader(char seperator, FileInfo file)
		{
			_mSeperator = seperator;
			var reader = file.OpenText();
			var contents = reader.ReadToEnd();
			reader.Close();
			_mReader = new StringReader(contents);
		}
		public Boolean ReadNewLine()
		{
			_mCurrentLine = _mReader.ReadLine();
			_mCurrentPosition = 0;
			if (_mCurrentLine == null) return false;
			return true;
		}
		public byte GetByte()
		{
			return OeUtils.ParseByte(GetString());
		}
		public short GetShort()
		{
			return OeUtils.ParseShort(GetString());
		}
		public Int32 GetInt()
		{
			return OeUtils.ParseInt(GetString());
		}
		public Int64 GetLong()
		{
			return OeUtils.ParseLong(GetString());
		}
		public float GetFloat()
		{
			return OeUtils.ParseFloat(GetString());
		}
		public double GetDouble()
		{
			return OeUtils.ParseDouble(GetString());
		}
		public bool GetBoolean()
		{
			return OeUtils.ParseBool(GetString());
		}
		public String GetString()
		{
			return GetString(false);
		}
		/// <summary>
		/// The field runs from the cursor up to the next separator, or to the line end when none is
		/// left. Without stop, the cursor moves past it. With stop, the same field is returned
		/// again on the next call. For example, on "a,b" the separator is found at 1 and the cursor
		/// becomes 2; the last field ends at Length, so the cursor becomes Length+1.
		/// </summary>
		public String GetString(bool stop)
		{
			var end = _mCurrentLine.Length;
			for (var i = _mCurrentPosition; i < _mCurrentLine.Length; i++)
			{
				if (_mCurrentLine[i] == _mSeperator)
				{
					end = i;
					break;
				}
			}
			var str = OeStringTools.JavaSubString(_mCurrentLine, _mCurrentPosition, end);
			if (!stop) _mCurrentPosition = end + 1;
			return str;
		}
		public void ChangeSeperator(char seperator)
		{
			_mSeperator = seperator;
		}
		public void Close()
		{
			_mReader.Close();
		}
		public bool IsEndOfLine()
		{
			// Also true after the last field has been read, because the cursor then sits one past
			// Length.
			if (_mCurrentPosition >= _mCurrentLine.Length) return true;
			return false;
		}
	}
}
