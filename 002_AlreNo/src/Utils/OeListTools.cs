/*
 * Static helpers over OeList: an ordinal in-place sort and two linear searches that stop at the
 * first match.
 */
using System;
using AlreNo.Collections;

namespace AlreNo.Utils
{
    public static class OeListTools
    {
        /// <summary>
        /// Sorts in place by ordinal string order.
        /// </summary>
        public static void SortStrings(OeList<string> list)
        {
            // Only the first Count slots of the backing array are sorted; ordinal order puts "B"
            // before "a".
            Array.Sort(list.mArray, 0, list.Count, StringComparer.Ordinal);
        }

        public static bool IsKeyPresentInStringPairs(string key, OeList<OeStringPair> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // string.Equals here is an exact, case-sensitive match.
                if (list[i].mKey.Equals(key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Index of the first item equal to value, or -1.
        /// </summary>
        public static int GetIndexOfValue<T>(T value, OeList<T> list) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Uses the item's own Equals, so OeInt items match by value and other classes by
                // reference unless they override it.
                if (list[i].Equals(value))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
