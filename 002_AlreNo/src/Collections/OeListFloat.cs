namespace AlreNo.Collections {
    /// <summary>
    /// Growable float list over a public array.
    /// </summary>
    public class OeListFloat : OeListBase {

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


        /// <summary>
        /// Doubles capacity once the array is full: 4 grows to 8 when the fourth value is added.
        /// </summary>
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


        /// <summary>
        /// Writes first and grows after, so a free slot always exists for the next Add.
        /// </summary>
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


        /// <summary>
        /// Zeroes used slots; capacity is kept.
        /// </summary>
        public void Clear() {
            for (int i = 0; i < Count; i++) {
                mArray[i] = 0;
            }
            Count = 0;
        }


        public void AddAll(OeListFloat values) {
            for (int i = 0; i < values.Count; i++) {
                Add(values[i]);
            }
        }
    }
}
