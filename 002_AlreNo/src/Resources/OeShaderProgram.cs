using Microsoft.Xna.Framework.Graphics;

namespace AlreNo.Utils
{
    /// <summary>
    /// One effect instance, so parameters set on it apply only to its users. mEffect is null when
    /// the effect file was not found; the sprite batch then draws without an effect.
    /// </summary>
    public class OeShaderProgram
    {
        public Effect mEffect;

        public OeShaderProgram(Effect effect)
        {
            mEffect = effect;
        }
    }
}
