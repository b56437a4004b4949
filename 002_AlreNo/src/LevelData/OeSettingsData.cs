/*
 * Pairs a settings key with a string value that starts empty.
 */
namespace AlreNo.LevelData
{
    public class OeSettingsData
	{
		public string mValue;
		public string mKey;

        public OeSettingsData(string key)
		{
			mKey = key;
			mValue = "";
		}
	}
}
