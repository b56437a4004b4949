/*
 * Contract for pooled objects: Reset returns an instance to a blank, reusable state.
 */
namespace AlreNo.Globals {
    public interface OePoolable {
        void Reset();
    }
}
