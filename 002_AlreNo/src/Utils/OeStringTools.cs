namespace AlreNo.Utils
{
    public static class OeStringTools
    {
        /// <summary>
        /// Substring from begin up to but not including end, as Java's substring takes it.
        /// </summary>
        public static string JavaSubString(string s, int begin, int end)
        {
            return s.Substring(begin, end - begin);
        }
    }
}
