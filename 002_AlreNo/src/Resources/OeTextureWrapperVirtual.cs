using Microsoft.Xna.Framework.Graphics;

namespace AlreNo.Utils
{
    /// <summary>
    /// Wraps a texture made in memory, such as the editor's hot tileset. It has no file, so once
    /// disposed it cannot be read again.
    /// </summary>
    public class OeTextureWrapperVirtual : OeTextureWrapper
    {
        public OeTextureWrapperVirtual(Texture2D texture) : base(texture)
        {
        }
    }
}
