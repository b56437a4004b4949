using AlreNo.Globals;

namespace AlreNo.Resources
{
    /// <summary>
    /// The settings of one thing, saved as data/things/NAME.ini, where NAME is the thing's name.
    /// </summary>
    public class OeThingSettings : OeSaver
    {
        private const string DIRECTORY = "data/things/";

        public OeThingSettingsData mData;

        public OeThingSettings()
        {
            mData = new OeThingSettingsData();
        }

        public override OeSaver CreateNewInstance()
        {
            return new OeThingSettings();
        }

        public override OeSaverData GetData()
        {
            return mData;
        }

        protected override string GetDirectory()
        {
            return DIRECTORY;
        }

        public override string ToString()
        {
            return GetFileName();
        }
    }
}
