using System.Collections.Generic;
using AlreNo.Utils;

namespace AlreNo.Resources
{
    /// <summary>
    /// Holds one texture wrapper per PNG path, so everything naming the same file shares its
    /// texture and map changes can release them together.
    /// </summary>
    public class OeTextureManager
    {
        private static OeTextureManager _mInstance;

        private Dictionary<string, OeTextureWrapper> _mTextures;

        public static OeTextureManager Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new OeTextureManager();
            }
            return _mInstance;
        }

        private OeTextureManager()
        {
            _mTextures = new Dictionary<string, OeTextureWrapper>();
        }

        /// <summary>
        /// Returns the wrapper for the path, made on first request; nothing is read from the file
        /// until the texture is needed.
        /// </summary>
        public OeTextureWrapper GetTexture(string path)
        {
            OeTextureWrapper texture;
            if (!_mTextures.TryGetValue(path, out texture))
            {
                texture = new OeTextureWrapper(path);
                _mTextures[path] = texture;
            }
            return texture;
        }

        /// <summary>
        /// Releases every texture read so far; permanent ones only when permanentToo is set. The
        /// wrappers stay and read their file again on the next use.
        /// </summary>
        public void DisposeAllTextures(bool permanentToo)
        {
            foreach (OeTextureWrapper texture in _mTextures.Values)
            {
                if (permanentToo || !texture.IsPermanent())
                {
                    texture.Dispose();
                }
            }
        }

        public void ForceLoadAllTexturesPermanently()
        {
            foreach (OeTextureWrapper texture in _mTextures.Values)
            {
                texture.LoadTexture(true);
            }
        }
    }
}
