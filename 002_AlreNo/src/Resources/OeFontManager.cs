using System.Collections.Generic;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Resources
{
    /// <summary>
    /// Holds one OeBitmapFont per INI file in DIRECTORY, each drawn from the PNG of the same name
    /// (format in OeBitmapFont). Font textures are permanent, so map changes keep them.
    /// </summary>
    public class OeFontManager
    {
        public const string DIRECTORY = "data/fonts/";

        private static OeFontManager _mInstance;

        private Dictionary<string, OeBitmapFont> _mFonts;
        private OeList<string> _mNames;
        private int _mNextName;

        public static OeFontManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeFontManager();
            }
            return _mInstance;
        }

        private OeFontManager()
        {
            _mFonts = new Dictionary<string, OeBitmapFont>();
            _mNames = new OeList<string>();
        }

        /// <summary>
        /// Lists the font files. With async the fonts are read by later ProcessAsync calls,
        /// otherwise all of them now.
        /// </summary>
        public void Setup(bool async)
        {
            _mFonts.Clear();
            OeGlobals.CreateArrayString(DIRECTORY, ".ini", _mNames);
            _mNextName = 0;
            if (!async)
            {
                while (!ProcessAsync())
                {
                }
            }
        }

        /// <summary>
        /// Reads one font per call and returns true once all are read.
        /// </summary>
        public bool ProcessAsync()
        {
            if (_mNextName >= _mNames.Count)
            {
                return true;
            }
            string name = _mNames[_mNextName];
            OeTextureWrapper texture = OeTextureManager.Instance().GetTexture(DIRECTORY + name + ".png");
            texture.LoadTexture(true);
            _mFonts[name] = new OeBitmapFont(new OeIniReader(OeGlobals.CreateFileHandle(DIRECTORY + name + ".ini")), texture);
            _mNextName++;
            return _mNextName >= _mNames.Count;
        }

        /// <summary>
        /// Null when no font has the name.
        /// </summary>
        public OeBitmapFont GetFont(string name)
        {
            OeBitmapFont font;
            _mFonts.TryGetValue(name, out font);
            return font;
        }

        public void Dispose()
        {
            foreach (OeBitmapFont font in _mFonts.Values)
            {
                font.Dispose();
            }
        }
    }
}
