/*
 * Holds one static table of text strings keyed by name, filled once by Setup from the game helper
 * and read through Get and Contains.
 */
using AlreNo.Collections;
using AlreNo.Globals;

namespace AlreNo.Utils
{
	public class OeStrings
	{
		private static OeDictionaryStringObject<string> _mMap;

		private static bool _mIsSetup;

		static OeStrings()
		{
			_mMap = new OeDictionaryStringObject<string>();
		}

		private OeStrings()
		{

		}

		#region Save and load

		/// <summary>
		/// Writes every string to data/misc/strings.ini as key=value lines.
		/// </summary>
		public static void Save()
		{
			OeIniWriter writer = new OeIniWriter(OeGlobals.CreateFileHandle("data/misc/strings.ini"));
			// Keys and Values are read at the same index, so the pairs are written in the map's
			// own order.
			for (int i = 0; i < _mMap.Count(); i++)
			{
				writer.WriteString(_mMap.Keys[i], _mMap.Values[i]);
			}
			writer.Close();
		}

		public static bool Load(string dir)
		{

			return true;

		}

		/// <summary>
		/// An unknown key comes back unchanged, so a missing entry shows its key rather than
		/// failing.
		/// </summary>
		public static string Get(string key)
		{
			if (_mMap.ContainsKey(key))
			{
				return _mMap[key];
			}
			return key;
		}

		#endregion

		public static void Setup()
		{
			// The flag makes repeated Setup calls add nothing more to the map.
			if (_mIsSetup) return;

			OeGame.GameHelper.AddStrings(_mMap);

			_mIsSetup = true;
		}

		public static bool Contains(string key)
		{
			return _mMap.ContainsKey(key);
		}
	}
}
