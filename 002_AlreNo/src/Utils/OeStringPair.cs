/*
 * A key/value string pair that saves and loads itself through OeTextWriter and OeTextReader,
 * compares by both strings and copies itself.
 */
using System;
using AlreNo.Globals;

namespace AlreNo.Utils
{
	//used like a hastable but is serializable where Hastable type is not.
	public class OeStringPair : OeEqual
	{
		public string mKey;
		public string mValue;

		public OeStringPair()
		{

		}

		public OeStringPair(string key, string value)
		{
			this.mKey = key;
			this.mValue = value;
		}

		public void Write(OeTextWriter writer)
		{
			writer.WriteString(this.mKey);
			writer.WriteString(this.mValue);
		}

		/// <summary>
		/// Reads in the order Write wrote: key first, then value.
		/// </summary>
		public void Read(OeTextReader reader)
		{
			this.mKey = reader.ReadString();
			this.mValue = reader.ReadString();
		}

		/// <summary>
		/// o is cast without a check, so any other type throws InvalidCastException. Both strings
		/// are compared ordinally and case-sensitively.
		/// </summary>
		public bool IsEqualTo(object o)
		{
			OeStringPair pair = (OeStringPair)o;
			if (!pair.mKey.Equals(this.mKey)) return false;
			if (!pair.mValue.Equals(this.mValue)) return false;

			return true;
		}

		public OeStringPair GetClone()
		{
			OeStringPair pair = new OeStringPair();
			pair.mKey = this.mKey;
			pair.mValue = this.mValue;
			return pair;
		}
	}
}
