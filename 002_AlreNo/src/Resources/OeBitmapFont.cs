using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Utils;

namespace AlreNo.Resources
{
    /// <summary>
    /// A bitmap font of equal cells. data/fonts/NAME.png holds the glyphs in a grid read left to
    /// right, top to bottom, and data/fonts/NAME.ini holds:
    ///   glyph_width=6     cell width, also how far each character moves the pen
    ///   glyph_height=6    cell height
    ///   line_height=8     distance from one line to the next
    ///   characters=ABC... the characters in cell order; keep it last, its value runs to the line end
    /// A character missing from the list takes a cell's width and draws nothing; '\n' starts a new
    /// line.
    /// </summary>
    public class OeBitmapFont
    {
        private OeTextureWrapper _mTexture;
        private int _mGlyphWidth;
        private int _mGlyphHeight;
        private int _mLineHeight;
        private string _mCharacters;

        public OeBitmapFont(OeIniReader reader, OeTextureWrapper texture)
        {
            _mTexture = texture;
            _mGlyphWidth = reader.ReadInt("glyph_width");
            _mGlyphHeight = reader.ReadInt("glyph_height");
            _mLineHeight = reader.ReadInt("line_height");
            _mCharacters = reader.ReadString("characters", "");
        }

        public int GetLineHeight()
        {
            return _mLineHeight;
        }

        /// <summary>
        /// Width of the longest line by the line height times the number of lines.
        /// </summary>
        public Rectangle GetBounds(string str)
        {
            int lines = 1;
            int length = 0;
            int longest = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '\n')
                {
                    lines++;
                    length = 0;
                }
                else
                {
                    length++;
                    if (length > longest)
                    {
                        longest = length;
                    }
                }
            }
            return new Rectangle(0, 0, longest * _mGlyphWidth, lines * _mLineHeight);
        }

        public void Draw(SpriteBatch spriteBatch, string str, Color color, float x, float y)
        {
            Texture2D texture = _mTexture.GetTexture();
            int columns = texture.Width / _mGlyphWidth;
            float penX = x;
            float penY = y;
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '\n')
                {
                    penX = x;
                    penY += _mLineHeight;
                    continue;
                }
                int index = _mCharacters.IndexOf(str[i]);
                if (index != -1)
                {
                    Rectangle source = new Rectangle((index % columns) * _mGlyphWidth, (index / columns) * _mGlyphHeight, _mGlyphWidth, _mGlyphHeight);
                    spriteBatch.Draw(texture, new Vector2(penX, penY), source, color);
                }
                penX += _mGlyphWidth;
            }
        }

        public void Dispose()
        {
            _mTexture.Dispose();
        }
    }
}
