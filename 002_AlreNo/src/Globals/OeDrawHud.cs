/*
 * Contract for objects that implement DrawHud with a sprite batch and no delta.
 */
using AlreNo.Utils;

namespace AlreNo.Globals {
    public interface OeDrawHud {
        void DrawHud(OeSpriteBatch spriteBatch);
    }
}
