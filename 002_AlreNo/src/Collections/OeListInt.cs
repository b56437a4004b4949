/*
 * Growable array list of ints: values sit in the first Count slots, Add writes into the spare slot
 * and then doubles the array once it is full, and Clear zeroes the used slots before resetting
 * Count.
 */
namespace AlreNo.Collections {
    public class OeListInt : OeListBase {

        public int[] mArray;


        public OeListInt() : this(4) { }


        public OeListInt(int size) {
            mArray = new int[size];
        }


        public int this[int i] {
            get {
                TestValidity(i);
                return mArray[i];
            }
            set {
                TestValidity(i);
                mArray[i] = value;
            }
        }


        private void CheckSize() {
            int _localPos = mArray.Length;
            if (Count >= _localPos) {
                // Doubling keeps appends cheap on average; from the default size of 4, the
                // capacity runs 8, 16, 32.
                int[] _temp = new int[mArray.Length * 2];
                for (int i = 0; i < _localPos; i++) {
                    _temp[i] = mArray[i];
                }
                mArray = _temp;
            }
        }


        public void Add(int value) {
            mArray[Count] = value;
            Count++;
            CheckSize();
        }


        public bool Contains(int value) {
            // Scans only the live slots, so zeroed slots past Count never match 0.
            for (int i = 0; i < Count; i++) {
                if (mArray[i] == value) {
                    return true;
                }
            }
            return false;
        }


        public void Clear() {
            for (int i = 0; i < Count; i++) {
                mArray[i] = 0;
            }
            Count = 0;
        }


        public void AddAll(OeListInt values) {
            for (int i = 0; i < values.Count; i++) {
                Add(values[i]);
            }
        }
    }
}
