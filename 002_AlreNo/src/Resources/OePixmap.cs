using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlreNo.Utils
{
    /// <summary>
    /// Pixels kept in memory for editing. Drawing replaces pixels without blending, so drawing
    /// with a transparent color erases. Points outside the pixmap are ignored and read as
    /// transparent.
    /// </summary>
    public class OePixmap
    {
        private int _mWidth;
        private int _mHeight;
        private Color[] _mPixels;
        private Color _mColor;

        public OePixmap(int width, int height)
        {
            _mWidth = width;
            _mHeight = height;
            _mPixels = new Color[width * height];
            _mColor = Color.White;
        }

        public OePixmap(Texture2D texture) : this(texture.Width, texture.Height)
        {
            texture.GetData(_mPixels);
        }

        public int GetWidth()
        {
            return _mWidth;
        }

        public int GetHeight()
        {
            return _mHeight;
        }

        public void SetColor(Color color)
        {
            _mColor = color;
        }

        private bool IsInside(int x, int y)
        {
            return x >= 0 && y >= 0 && x < _mWidth && y < _mHeight;
        }

        public void DrawPixel(int x, int y)
        {
            if (IsInside(x, y))
            {
                _mPixels[x + y * _mWidth] = _mColor;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (IsInside(x, y))
            {
                return _mPixels[x + y * _mWidth];
            }
            return Color.Transparent;
        }

        /// <summary>
        /// Copies the other pixmap onto this one at the top-left corner.
        /// </summary>
        public void DrawPixmap(OePixmap pixmap)
        {
            for (int y = 0; y < pixmap._mHeight && y < _mHeight; y++)
            {
                for (int x = 0; x < pixmap._mWidth && x < _mWidth; x++)
                {
                    _mPixels[x + y * _mWidth] = pixmap._mPixels[x + y * pixmap._mWidth];
                }
            }
        }

        /// <summary>
        /// The texture must be the same size as the pixmap.
        /// </summary>
        public void DrawToTexture(Texture2D texture)
        {
            texture.SetData(_mPixels);
        }
    }
}
