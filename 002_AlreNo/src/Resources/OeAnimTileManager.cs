using System;
using System.Collections.Generic;
using System.IO;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.LevelData;

namespace AlreNo.Resources
{
    /// <summary>
    /// Holds one OeAnimTile per INI file in OeAnimTile.DIRECTORY and steps them all once per
    /// frame, so every tile using one name shows the same frame.
    /// </summary>
    public class OeAnimTileManager
    {
        private const int TILES_PER_PROCESS = 20;

        private static OeAnimTileManager _mInstance;

        private OeList<OeAnimTile> _mArray;
        private string[] _mNames;
        private int _mNextName;

        public static OeAnimTileManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeAnimTileManager();
            }
            return _mInstance;
        }

        private OeAnimTileManager()
        {
            _mArray = new OeList<OeAnimTile>();
            _mNames = new string[0];
        }

        /// <summary>
        /// Lists the files. With async the tiles are read by later ProcessAsync calls, otherwise
        /// all of them now. Sheets must be set up first, since tiles look up their animation.
        /// </summary>
        public void Setup(bool async)
        {
            _mArray.Clear();
            _mNames = GetNames(OeAnimTile.DIRECTORY, ".ini");
            _mNextName = 0;
            if (!async)
            {
                ProcessAsync(_mNames.Length);
            }
        }

        public bool ProcessAsync()
        {
            return ProcessAsync(TILES_PER_PROCESS);
        }

        private bool ProcessAsync(int amount)
        {
            for (int i = 0; i < amount && _mNextName < _mNames.Length; i++)
            {
                OeAnimTile tile = new OeAnimTile();
                tile.SetFileName(_mNames[_mNextName]);
                tile.Load();
                _mArray.Add(tile);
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
        /// Null when no tile has the name.
        /// </summary>
        public OeAnimTile GetAnimatedTile(string name)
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

        public void InitTextures(string name)
        {
            OeAnimTile tile = GetAnimatedTile(name);
            if (tile != null)
            {
                tile.InitTextures(false);
            }
        }

        /// <summary>
        /// All tiles, sorted by name; the editor adds new tiles to it.
        /// </summary>
        public OeList<OeAnimTile> GetArray()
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
