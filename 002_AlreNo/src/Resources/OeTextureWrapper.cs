using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace AlreNo.Utils
{
    /// <summary>
    /// A texture that is either read from a PNG path on demand or handed over already made. A
    /// path texture can be disposed and is read again the next time it is needed.
    /// </summary>
    public class OeTextureWrapper
    {
        /// <summary>
        /// When set, a texture read on demand by GetTexture logs a warning; map loading turns it
        /// off while it sets textures up.
        /// </summary>
        public static bool SHOW_WARNING = true;

        private string _mPath;
        private Texture2D _mTexture;
        private bool _mIsPermanent;
        private int _mWidth;
        private int _mHeight;
        private bool _mIsSizeRead;

        public OeTextureWrapper(string path)
        {
            _mPath = path;
        }

        public OeTextureWrapper(Texture2D texture)
        {
            _mTexture = texture;
        }

        public string GetPath()
        {
            return _mPath;
        }

        public bool IsPermanent()
        {
            return _mIsPermanent;
        }

        public bool DoesImageExist()
        {
            return _mTexture != null || (_mPath != null && File.Exists(_mPath));
        }

        public void LoadTexture()
        {
            LoadTexture(false);
        }

        /// <summary>
        /// doNotDispose marks the texture permanent, so only DisposeAllTextures(true) releases it.
        /// </summary>
        public void LoadTexture(bool doNotDispose)
        {
            if (doNotDispose)
            {
                _mIsPermanent = true;
            }
            if (_mTexture == null && _mPath != null && File.Exists(_mPath))
            {
                // Read raw, without premultiplying, to suit the NonPremultiplied blend state.
                _mTexture = Texture2D.FromFile(OeGame.GameGraphicsDevice, _mPath);
            }
        }

        /// <summary>
        /// Reads the texture if it is not in memory yet; null when the file is missing.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (_mTexture == null && DoesImageExist())
            {
                if (SHOW_WARNING)
                {
                    OeConsole.LogWarning("Texture loaded on demand: " + _mPath);
                }
                LoadTexture(false);
            }
            return _mTexture;
        }

        public int GetWidth()
        {
            if (_mTexture != null)
            {
                return _mTexture.Width;
            }
            ReadSize();
            return _mWidth;
        }

        public int GetHeight()
        {
            if (_mTexture != null)
            {
                return _mTexture.Height;
            }
            ReadSize();
            return _mHeight;
        }

        /// <summary>
        /// Takes the size from the PNG header (big-endian width and height at bytes 16 to 23), so
        /// sheets can be measured before their texture is read. A missing file gives 0 by 0.
        /// </summary>
        private void ReadSize()
        {
            if (_mIsSizeRead || _mPath == null || !File.Exists(_mPath))
            {
                return;
            }
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(_mPath))
            {
                stream.ReadExactly(header, 0, header.Length);
            }
            _mWidth = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
            _mHeight = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
            _mIsSizeRead = true;
        }

        public void Dispose()
        {
            if (_mTexture != null)
            {
                _mTexture.Dispose();
                _mTexture = null;
            }
        }
    }
}
