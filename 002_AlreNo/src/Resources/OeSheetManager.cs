using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Resources
{
    /// <summary>
    /// Every PNG in DIRECTORY is one sheet named after its file. Sheets whose names end in a run
    /// of zeros start an animation: "run_00", "run_01", ... registers the animation "run_00".
    /// </summary>
    public class OeSheetManager
    {
        public const string DIRECTORY = "data/gfx/game/";

        private const int SHEETS_PER_PROCESS = 50;

        private static OeSheetManager _mInstance;

        private Dictionary<string, OeSheet> _mSheets;
        private OeList<OeSheet> _mArray;
        private OeList<string> _mNames;
        private int _mNextName;
        private bool _mIsDone;
        private OeSheet _mDebugSheet;

        public static OeSheetManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeSheetManager();
            }
            return _mInstance;
        }

        private OeSheetManager()
        {
            _mSheets = new Dictionary<string, OeSheet>();
            _mArray = new OeList<OeSheet>();
            _mNames = new OeList<string>();
        }

        /// <summary>
        /// Lists the sheet files. With async the sheets are made by later ProcessAsync calls,
        /// otherwise all of them now.
        /// </summary>
        public void Setup(bool async)
        {
            _mSheets.Clear();
            _mArray.Clear();
            OeAnimation.ResetAnimationMap();
            OeGlobals.CreateArrayString(DIRECTORY, ".png", _mNames);
            _mNextName = 0;
            _mIsDone = false;
            if (!async)
            {
                ProcessAsync(_mNames.Count);
            }
        }

        /// <summary>
        /// Makes the next few sheets; returns true once all are made and the animations are
        /// registered.
        /// </summary>
        public bool ProcessAsync()
        {
            return ProcessAsync(SHEETS_PER_PROCESS);
        }

        private bool ProcessAsync(int amount)
        {
            if (_mIsDone)
            {
                return true;
            }
            for (int i = 0; i < amount && _mNextName < _mNames.Count; i++)
            {
                string name = _mNames[_mNextName];
                OeSheet sheet = new OeSheet(OeTextureManager.Instance().GetTexture(DIRECTORY + name + ".png"), name);
                _mSheets[name] = sheet;
                _mArray.Add(sheet);
                _mNextName++;
            }
            if (_mNextName < _mNames.Count)
            {
                return false;
            }
            AddAnimations();
            _mIsDone = true;
            return true;
        }

        /// <summary>
        /// The frame count is how many names follow on with no gap, each numbered with as many
        /// digits as the first frame has zeros.
        /// </summary>
        private void AddAnimations()
        {
            for (int i = 0; i < _mArray.Count; i++)
            {
                string name = _mArray[i].GetName();
                int digits = 0;
                while (digits < name.Length && Char.IsDigit(name[name.Length - 1 - digits]))
                {
                    digits++;
                }
                if (digits == 0 || name.Substring(name.Length - digits).Trim('0').Length != 0)
                {
                    continue;
                }
                string baseName = name.Substring(0, name.Length - digits);
                int frames = 1;
                while (frames.ToString().Length <= digits && _mSheets.ContainsKey(baseName + frames.ToString().PadLeft(digits, '0')))
                {
                    frames++;
                }
                OeAnimation.AddToAnimationMap(baseName, name, frames, digits);
            }
        }

        public OeSheet GetSheet(string name)
        {
            OeSheet sheet;
            if (name != null && _mSheets.TryGetValue(name, out sheet))
            {
                return sheet;
            }
            return GetDebugSheet();
        }

        public OeSheet GetSheet(string name, bool initTexture)
        {
            return GetSheet(name, initTexture, false);
        }

        public OeSheet GetSheet(string name, bool initTexture, bool doNotDispose)
        {
            OeSheet sheet = GetSheet(name);
            if (initTexture)
            {
                sheet.InitTexture(doNotDispose);
            }
            return sheet;
        }

        /// <summary>
        /// Stands in for any sheet that is not held: a 16x16 magenta and black checker made in
        /// memory on first use.
        /// </summary>
        public OeSheet GetDebugSheet()
        {
            if (_mDebugSheet == null)
            {
                Texture2D texture = OeGame.CreateTexture(16, 16);
                Color[] pixels = new Color[16 * 16];
                for (int i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = ((i % 16) / 8 + (i / 16) / 8) % 2 == 0 ? Color.Magenta : Color.Black;
                }
                texture.SetData(pixels);
                _mDebugSheet = new OeSheet(new OeTextureWrapper(texture), "DEBUG");
            }
            return _mDebugSheet;
        }

        /// <summary>
        /// All sheets, sorted by name.
        /// </summary>
        public OeList<OeSheet> GetArray()
        {
            return _mArray;
        }
    }
}
