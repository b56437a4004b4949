using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.LevelData;

namespace AlreNo.Resources
{
    /// <summary>
    /// Holds one OeProp per INI file in DIRECTORY and steps their animations once per frame, so
    /// every placed prop of one name shows the same frame.
    /// </summary>
    public class OePropManager
    {
        public const string DIRECTORY = "data/props/";

        private const int PROPS_PER_PROCESS = 20;

        private static OePropManager _mInstance;

        private OeList<OeProp> _mArray;
        private OeList<string> _mNames;
        private int _mNextName;

        public static OePropManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OePropManager();
            }
            return _mInstance;
        }

        private OePropManager()
        {
            _mArray = new OeList<OeProp>();
            _mNames = new OeList<string>();
        }

        /// <summary>
        /// Lists the files. With async the props are read by later ProcessAsync calls, otherwise
        /// all of them now. Sheets must be set up first, since props look up their drawing.
        /// </summary>
        public void Setup(bool async)
        {
            _mArray.Clear();
            OeGlobals.CreateArrayString(DIRECTORY, ".ini", _mNames);
            _mNextName = 0;
            if (!async)
            {
                OeResourceTools.LoadSavers(_mNames, ref _mNextName, _mNames.Count, _mArray);
            }
        }

        public bool ProcessAsync()
        {
            return OeResourceTools.LoadSavers(_mNames, ref _mNextName, PROPS_PER_PROCESS, _mArray);
        }

        public void Update()
        {
            for (int i = 0; i < _mArray.Count; i++)
            {
                _mArray[i].Update();
            }
        }

        /// <summary>
        /// Null when no prop has the name.
        /// </summary>
        public OeProp GetProp(string name)
        {
            return OeResourceTools.GetSaver(_mArray, name);
        }

        /// <summary>
        /// All props, sorted by name; the editor adds new props to it.
        /// </summary>
        public OeList<OeProp> GetPropArray()
        {
            return _mArray;
        }
    }
}
