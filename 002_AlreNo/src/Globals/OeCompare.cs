/*
 * Contract for ordering an object against another through an integer result.
 */
namespace AlreNo.Globals {
    public interface OeCompare {
        int CompareTo(object o);
    }
}
