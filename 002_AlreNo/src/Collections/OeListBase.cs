/*
 * Holds the live item count and the bounds check that every typed list's indexer uses, which
 * throws for any index outside 0 to Count-1.
 */
using System;

namespace AlreNo.Collections {
    public abstract class OeListBase {
        public int Count;


        public void TestValidity(int i) {
            if (i < 0 || i >= Count) {
                throw new IndexOutOfRangeException();
            }
        }
    }
}
