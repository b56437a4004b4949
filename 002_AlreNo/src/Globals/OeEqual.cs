/*
 * Contract for value equality; OePathNode implements it by comparing grid cells.
 */
namespace AlreNo.Globals {
    public interface OeEqual {
        bool IsEqualTo(object o);
    }
}
