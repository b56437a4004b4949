using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Resources
{
    /// <summary>
    /// Reads compiled MonoGame effects (DIRECTORY + name + ".mgfxo", written from GLSL by
    /// 001_FutureDeathArena/shaders/writer.cs) and makes programs from them. A name with no
    /// file gives a program with a null effect.
    /// </summary>
    public class OeShaderManager
    {
        public const string DIRECTORY = "data/shaders/";

        public const string SHADER_WHITE_HIT_FLASH = "WHITE_HIT_FLASH";

        private static OeShaderManager _mInstance;

        private Dictionary<string, byte[]> _mEffectCode;
        private OeList<string> _mNames;
        private int _mNextName;
        private OeShaderProgram _mShaderWhiteHitFlash;

        public static OeShaderManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeShaderManager();
            }
            return _mInstance;
        }

        private OeShaderManager()
        {
            _mEffectCode = new Dictionary<string, byte[]>();
            _mNames = new OeList<string>();
        }

        /// <summary>
        /// Lists the effect files. With async they are read by later ProcessAsync calls,
        /// otherwise all of them now.
        /// </summary>
        public void Setup(bool async)
        {
            _mEffectCode.Clear();
            _mShaderWhiteHitFlash = null;
            OeGlobals.CreateArrayString(DIRECTORY, ".mgfxo", _mNames);
            _mNextName = 0;
            if (!async)
            {
                while (!ProcessAsync())
                {
                }
            }
        }

        /// <summary>
        /// Reads one effect file per call; when all are read, the shared white flash program is
        /// made.
        /// </summary>
        public bool ProcessAsync()
        {
            if (_mNextName < _mNames.Count)
            {
                string name = _mNames[_mNextName];
                _mEffectCode[name] = File.ReadAllBytes(DIRECTORY + name + ".mgfxo");
                _mNextName++;
                return false;
            }
            if (_mShaderWhiteHitFlash == null)
            {
                _mShaderWhiteHitFlash = CreateShader(SHADER_WHITE_HIT_FLASH);
            }
            return true;
        }

        /// <summary>
        /// A new program with its own effect on every call, so parameters are not shared.
        /// </summary>
        public OeShaderProgram CreateShader(string name)
        {
            byte[] code;
            if (_mEffectCode.TryGetValue(name, out code))
            {
                return new OeShaderProgram(new Effect(OeGame.GameGraphicsDevice, code));
            }
            OeConsole.LogWarning("Shader not found: " + name);
            return new OeShaderProgram(null);
        }

        public OeShaderProgram GetShaderWhiteHitFlash()
        {
            return _mShaderWhiteHitFlash;
        }
    }
}
