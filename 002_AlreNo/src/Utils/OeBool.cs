/*
 * Boxes one bool in a reference object whose value Reset sets back to false.
 */
namespace AlreNo.Utils
{
    public class OeBool
    {
        public bool mValue;
        /// <summary>
        /// Starts false, the same state Reset restores.
        /// </summary>
        public OeBool() : this(false) { }
        public OeBool(bool value)
        {
            mValue = value;
        }

        public override string ToString()
        {
            return mValue.ToString();
        }

        public void Reset()
        {
            mValue = false;
        }
    }
}
