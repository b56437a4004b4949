/*
 * Growable array list of floats with the same layout as the reference list: values live in the
 * first Count slots, Add writes first and then doubles the array when it is full, and freed slots
 * are reset to zero.
 */
namespace AlreNo.Collections {
    public class OeListFloat : OeListBase {

        /// <summary>
        /// Public backing array; slots at or beyond Count are not live.
        /// </summary>
        public float[] mArray;


        public OeListFloat() : this(4) { }


        public OeListFloat(int size) {
            mArray = new float[size];
        }


        public float this[int i] {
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
                float[] _temp = new float[mArray.Length * 2];
                for (int i = 0; i < _localPos; i++) {
                    _temp[i] = mArray[i];
                }
                mArray = _temp;
            }
        }


        public void Add(float value) {
            mArray[Count] = value;
            Count++;
            CheckSize();
        }


        public bool Contains(float value) {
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


        /// <summary>
        /// Shifts the values from index on one slot up; index may equal Count to append.
        /// </summary>
        public void Insert(int index, float value) {
            if (index != Count) {
                TestValidity(index);
            }
            // Shifting starts at Count, the spare slot, so nothing is overwritten: inserting 9 at
            // 1 into [1,2] moves 2 into slot 2 and then writes 9, giving [1,9,2].
            for (int i = Count; i > index; i--) {
                mArray[i] = mArray[i - 1];
            }
            mArray[index] = value;
            Count++;
            // Growing after the insert restores the free slot that the next Add or Insert writes
            // into.
            CheckSize();
        }


        /// <summary>
        /// Shifts later values down and zeroes the freed slot.
        /// </summary>
        public void RemoveAt(int index) {
            TestValidity(index);
            // Removing index 0 from [4,5,6] copies down to give [5,6,6], and then the last slot is
            // zeroed, leaving [5,6].
            for (int i = index; i < Count - 1; i++) {
                mArray[i] = mArray[i + 1];
            }
            Count--;
            mArray[Count] = 0;
        }


        public void AddAll(OeListFloat values) {
            for (int i = 0; i < values.Count; i++) {
                Add(values[i]);
            }
        }
    }
}
