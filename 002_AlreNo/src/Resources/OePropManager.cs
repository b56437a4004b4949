using System;
using System.Collections.Generic;
using System.IO;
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
        private string[] _mNames;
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
            _mNames = new string[0];
        }

        /// <summary>
        /// Lists the files. With async the props are read by later ProcessAsync calls, otherwise
        /// all of them now. Sheets must be set up first, since props look up their drawing.
        /// </summary>
        public void Setup(bool async)
        {
            _mArray.Clear();
            _mNames = GetNames(DIRECTORY, ".ini");
            _mNextName = 0;
            if (!async)
            {
                ProcessAsync(_mNames.Length);
            }
        }

        public bool ProcessAsync()
        {
            return ProcessAsync(PROPS_PER_PROCESS);
        }

        private bool ProcessAsync(int amount)
        {
            for (int i = 0; i < amount && _mNextName < _mNames.Length; i++)
            {
                OeProp prop = new OeProp();
                prop.SetFileName(_mNames[_mNextName]);
                prop.Load();
                _mArray.Add(prop);
                _mNextName++;
            }
            return _mNextName >= _mNames.Length;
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
            for (int i = 0; i < _mArray.Count; i++)
            {
                if (_mArray[i].GetFileName().Equals(name))
                {
                    return _mArray[i];
                }
            }
            return null;
        }

        /// <summary>
        /// All props, sorted by name; the editor adds new props to it.
        /// </summary>
        public OeList<OeProp> GetPropArray()
        {
            return _mArray;
        }

        /// <summary>
        /// File names without extension, sorted; a missing folder gives none.
        /// </summary>
        private static string[] GetNames(string directory, string extension)
        {
            List<string> names = new List<string>();
            DirectoryInfo dir = OeGlobals.CreateDirectoryHandle(directory);
            if (dir.Exists)
            {
                foreach (FileInfo file in dir.GetFiles())
                {
                    if (file.Extension.Equals(extension))
                    {
                        names.Add(Path.GetFileNameWithoutExtension(file.Name));
                    }
                }
            }
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }
    }
}
