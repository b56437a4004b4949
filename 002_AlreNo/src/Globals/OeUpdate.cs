/*
 * Contract for objects advanced by a parameterless Update call.
 */
namespace AlreNo.Globals {
    public interface OeUpdate {
        void Update();
    }
}
