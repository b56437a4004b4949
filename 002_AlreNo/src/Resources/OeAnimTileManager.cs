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
        private OeList<string> _mNames;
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
            _mNames = new OeList<string>();
        }

        /// <summary>
        /// Lists the files. With async the tiles are read by later ProcessAsync calls, otherwise
        /// all of them now. Sheets must be set up first, since tiles look up their animation.
        /// </summary>
        public void Setup(bool async)
        {
            _mArray.Clear();
            OeGlobals.CreateArrayString(OeAnimTile.DIRECTORY, ".ini", _mNames);
            _mNextName = 0;
            if (!async)
            {
                OeResourceTools.LoadSavers(_mNames, ref _mNextName, _mNames.Count, _mArray);
            }
        }

        public bool ProcessAsync()
        {
            return OeResourceTools.LoadSavers(_mNames, ref _mNextName, TILES_PER_PROCESS, _mArray);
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
            return OeResourceTools.GetSaver(_mArray, name);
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
    }
}
