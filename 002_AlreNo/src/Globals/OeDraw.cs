/*
 * Contract for objects that draw into a sprite batch, given a time delta.
 */
using AlreNo.Utils;

namespace AlreNo.Globals {
    public interface OeDraw {
        void Draw(OeSpriteBatch spriteBatch, double delta);
    }
}
