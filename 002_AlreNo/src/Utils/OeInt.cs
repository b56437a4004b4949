namespace AlreNo.Utils
{
    /// <summary>
    /// An int wrapped in a class, for lists and maps of objects. Two instances are equal when
    /// their values are.
    /// </summary>
    public class OeInt
    {
        public int mValue;

        public OeInt(int value)
        {
            mValue = value;
        }

        public override bool Equals(object obj)
        {
            OeInt other = obj as OeInt;
            return other != null && other.mValue == mValue;
        }

        public override int GetHashCode()
        {
            return mValue;
        }

        public override string ToString()
        {
            return OeUtils.ToString(mValue);
        }
    }
}
