using System.IO;
using System.Threading.Tasks;
using AlreNo.Collections;
using AlreNo.LevelData;

namespace AlreNo.Resources
{
    /// <summary>
    /// Holds the settings of every thing, one per file in data/things/.
    /// </summary>
    public class OeThingSettingsManager
    {
        private const string DIRECTORY = "data/things/";

        private static OeThingSettingsManager _mInstance;

        private OeList<OeThingSettings> _mArray;

        private Task _mTask;

        private OeThingSettingsManager()
        {
            _mArray = new OeList<OeThingSettings>();
        }

        public static OeThingSettingsManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeThingSettingsManager();
            }
            return _mInstance;
        }

        /// <summary>
        /// Async loading runs on a worker task that ProcessAsync polls; otherwise the files are
        /// read before this returns.
        /// </summary>
        public void Setup(bool isAsync)
        {
            OeResourceTools.Run(isAsync, Load, ref _mTask);
        }

        /// <summary>
        /// True once loading is done. An error from the loading task is thrown here.
        /// </summary>
        public bool ProcessAsync()
        {
            return OeResourceTools.IsDone(ref _mTask);
        }

        private void Load()
        {
            OeList<OeThingSettings> array = new OeList<OeThingSettings>();
            FileInfo[] files = OeResourceTools.GetFiles(DIRECTORY, "*.ini");
            for (int i = 0; i < files.Length; i++)
            {
                OeThingSettings settings = new OeThingSettings();
                settings.SetFileName(Path.GetFileNameWithoutExtension(files[i].Name));
                settings.Load();
                array.Add(settings);
            }
            _mArray = array;
        }

        /// <summary>
        /// Null when no thing has that name.
        /// </summary>
        public OeThingSettings GetSetting(string name)
        {
            return OeResourceTools.GetSaver(_mArray, name);
        }

        public bool HasSetting(string name)
        {
            return GetSetting(name) != null;
        }

        /// <summary>
        /// Loads the textures of every image of the named thing.
        /// </summary>
        public void InitThingsTextures(string name)
        {
            OeThingSettingsData data = GetSetting(name).mData;
            for (int i = 0; i < data.mMapGraphicsData.Count(); i++)
            {
                OeDictionaryStringObject<OeList<OeImageData>> phases = data.mMapGraphicsData.Values[i];
                for (int j = 0; j < phases.Count(); j++)
                {
                    OeList<OeImageData> images = phases.Values[j];
                    for (int k = 0; k < images.Count; k++)
                    {
                        images[k].InitTextures(data.mDoNotDispose);
                    }
                }
            }
        }

        public OeList<OeThingSettings> GetArray()
        {
            return _mArray;
        }
    }
}
