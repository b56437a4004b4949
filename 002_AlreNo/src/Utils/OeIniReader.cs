/*
 * OeIniReader holds a whole INI text as one string, given directly or read from a file, and
 * answers lookups against it. Each typed Read method calls GetValue, which searches the raw text
 * for "tag=" and returns the rest of that line. When the tag is missing, GetValue logs an error
 * and returns null, and the caller falls back to its default. ReadToStringPairList walks the text
 * line by line and splits each line at its first equals sign, and the two dictionary readers build
 * on it. Bracketed section headers get no special handling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;

namespace AlreNo.Utils
{
	/// <summary>
	/// Reads INI files
	/// </summary>
	public class OeIniReader
	{
		/// <summary>
		/// The raw INI text, set only by a constructor and read by GetValue and
		/// ReadToStringPairList.
		/// </summary>
		private string _mString;

		public OeIniReader(string s)
		{
			_mString = s;
		}

		/// <summary>
		/// If opening or reading fails with an IOException, the error is logged and the text is
		/// left empty.
		/// </summary>
		public OeIniReader(FileInfo file)
		{
			try
			{
				StreamReader reader = file.OpenText();
				_mString = reader.ReadToEnd();
				reader.Close();
			}
			catch (IOException e)
			{
				// Only IOException is caught here, and the reader then behaves as if the file were
				// empty.
				OeConsole.Log(e);
				_mString = string.Empty;
			}
		}

		public byte ReadByte(string tag)
		{
			// The one-argument overloads pass a zero, false or "NOT_SET" default, so a missing tag
			// reads the same as a stored default.
			return ReadByte(tag, 0);
		}

		public byte ReadByte(string tag, byte defaultValue)
		{
			string v = GetValue(tag);
			if (v != null)
			{
				return OeUtils.TryParseByte(v, defaultValue);
			}
			
			return defaultValue;
		}

		public Int16 ReadShort(string tag)
		{
			return ReadShort(tag, 0);
		}

		public Int16 ReadShort(string tag, Int16 defaultValue)
		{
			string v = GetValue(tag);
			if (v != null)
			{
				return OeUtils.TryParseShort(v, defaultValue);
			}

			return defaultValue;
		}

		public int ReadInt(string tag)
		{
			return ReadInt(tag, 0);
		}

		public int ReadInt(string tag, int defaultValue)
		{
			string v = GetValue(tag);
			if (v != null)
			{
				return OeUtils.TryParseInt(v, defaultValue);
			}

			return defaultValue;
		}

		public long ReadLong(string tag)
		{
			return ReadLong(tag, 0);
		}

		public long ReadLong(string tag, long defaultValue)
		{
			string v = GetValue(tag);
			if (v != null)
			{
				return OeUtils.TryParseLong(v, defaultValue);
			}

			return defaultValue;
		}

		public float ReadFloat(string tag)
		{
			return ReadFloat(tag, 0.0f);
		}

		public float ReadFloat(string tag, float defaultValue)
		{
			string v = GetValue(tag);
			if (v != null)
			{
				return OeUtils.TryParseFloat(v, defaultValue);
			}
			
			return defaultValue;
		}

		public double ReadDouble(string tag)
		{
			return ReadDouble(tag, 0.0);
		}

		public double ReadDouble(string tag, double defaultValue)
		{
			string v = GetValue(tag);
			if (v != null)
			{
				return OeUtils.TryParseDouble(v, defaultValue);
			}

			return defaultValue;
		}

		public bool ReadBoolean(string tag)
		{
			return ReadBoolean(tag, false);
		}

		public bool ReadBoolean(string tag, bool defaultValue)
		{
			string v = GetValue(tag);
			if (v != null)
			{
				// When the tag is present, defaultValue is not passed on, and the result comes
				// only from TryParseBooleanFromBinary.
				return OeUtils.TryParseBooleanFromBinary(v);
			}

			return defaultValue;
		}

		public string ReadString(string tag)
		{
			return ReadString(tag, "NOT_SET");
		}

		public string ReadString(string tag, string defaultValue)
		{
			string v = GetValue(tag);
			if (v != null)
			{
				return v;
			}

			return defaultValue;
		}

		public Collections.OeList<String> GetStringList()
		{
			return new Collections.OeList<string>();
		}

		public Collections.OeDictionaryStringInt ReadAsStringIntDictionary()
		{
			Collections.OeDictionaryStringInt result = new Collections.OeDictionaryStringInt();
			Collections.OeList<OeStringPair> keyValues = ReadToStringPairList();
			for (int i = 0; i < keyValues.Count; i++)
			{
				result.Add(keyValues[i].mKey, OeUtils.TryParseInt(keyValues[i].mValue));
			}
			return result;
		}

		public Collections.OeDictionaryStringFloat ReadAsStringFloatDictionary()
		{
			Collections.OeDictionaryStringFloat result = new Collections.OeDictionaryStringFloat();
			Collections.OeList<OeStringPair> keyValues = ReadToStringPairList();
			for (int i = 0; i < keyValues.Count; i++)
			{
				result.Add(keyValues[i].mKey, OeUtils.TryParseFloat(keyValues[i].mValue));
			}
			return result;
		}

		/// <summary>
		/// Converts our ini to a key value pair list using = as the split point and excluding anything other than valid pairs
		/// </summary>
		/// <returns>OeStringPair List</returns>
		public Collections.OeList<OeStringPair> ReadToStringPairList()
		{
			Collections.OeList<OeStringPair> result = new Collections.OeList<OeStringPair>();
			StringReader reader = new StringReader(_mString);
			while (reader.Peek() != -1)
			{
				string s = reader.ReadLine();
				// Lines with no '=' are dropped, such as blank lines or "[Video]". Key and value
				// are not trimmed, so "a = 1" gives key "a " and value " 1". "k=a=b" gives key "k"
				// and value "a=b".
				if (s.Contains('='))
				{
					int x = s.IndexOf('=');
					string key = OeStringTools.JavaSubString(s, 0, x);
					string value = OeStringTools.JavaSubString(s, x + 1, s.Length);
					result.Add(new OeStringPair(key, value));
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the value of a tag in our ini as a string
		/// </summary>
		private string GetValue(string tag)
		{
			// The search text includes the equals sign, so "a" never matches a line "ab=1"; the
			// first occurrence not preceded by other key text wins.
			string searchString = tag + "=";
			int startTag = _mString.IndexOf(searchString);
			// A match at index 0 is accepted, and a match preceded by other text is skipped. For
			// text "ba=2\na=5" and tag "a", the first hit at 1 follows 'b', so the search resumes
			// and accepts the hit after '\n', giving value "5".
			while (startTag > 0 && !char.IsWhiteSpace(_mString[startTag - 1]))
			{
				startTag = _mString.IndexOf(searchString, startTag + 1);
			}
			if (startTag != -1)
			{
				int endTag = _mString.IndexOf('=', startTag) + 1;
				// Searching for '\r' first keeps a CRLF line end out of the value. For
				// "a=5\r\nb=6", endTag is 2, '\r' is at 3, and the value is "5". With neither line
				// break, the value runs to the end of the text.
				int startNewLine = _mString.IndexOf('\r', endTag);
				if (startNewLine == -1)
				{
					startNewLine = _mString.IndexOf('\n', endTag);
				}
				if (startNewLine == -1)
				{
					startNewLine = _mString.Length;
				}

				return OeStringTools.JavaSubString(_mString, endTag, startNewLine);
			}

			// This is logged on every miss, even when the caller supplied a default.
			OeConsole.LogError("Tag not found in INI file: " + tag);
			return null;
		}
	}
}
