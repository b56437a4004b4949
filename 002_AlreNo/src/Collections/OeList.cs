/*
 * Growable array list of reference types, with every index checked by TestValidity. Add stores
 * into the slot at Count and then doubles the array if it is full, so after any Add or Insert at
 * least one free slot remains past Count. Removal shifts later items down and nulls the vacated
 * slots, so the array keeps no stale references.
 */
using System;
using AlreNo.Globals;

namespace AlreNo.Collections {


    public class OeList<T> : OeListBase where T : class {

        /// <summary>
        /// Public backing array; only the first Count slots are live.
        /// </summary>
        public T[] mArray;


        public OeList() : this(4) { }


        public OeList(int size) {
            mArray = new T[size];
        }


        public T this[int i] {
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
                // Starting from the default size of 4, doubling gives 8, then 16, then 32 as items
                // are added.
                T[] _temp = new T[mArray.Length * 2];
                for (int i = 0; i < _localPos; i++) {
                    _temp[i] = mArray[i];
                }
                mArray = _temp;
            }
        }


        public void Add(T value) {
            // Writing before growing relies on the spare slot left by the previous Add or by the
            // constructor.
            mArray[Count] = value;
            Count++;
            CheckSize();
        }


        public void Insert(int index, T value) {
            // Count is raised first, so the shift below has room and an index equal to the old
            // Count is accepted, which appends at the end.
            Count++;
            CheckSize();
            TestValidity(index);

            int LocalPos2 = Count - 1;
            // Walks from the last slot down to index, moving each item up one; for [a,b],
            // Insert(0,x) yields [x,a,b].
            for (int i = index, j = LocalPos2; j >= i; j--) {
                mArray[j + 1] = mArray[j];
                mArray[j] = default(T);
            }

            mArray[index] = value;
        }


        public T RemoveAt(int index) {
            TestValidity(index);

            T value = mArray[index];
            mArray[index] = default(T);

            if (index < Count - 1) {

                int LocalPos = index + 1;
                for (int i = Count, j = LocalPos; j < i; j++) {
                    mArray[j - 1] = mArray[j];
                    mArray[j] = default(T);
                }
            }

            Count--;
            return value;
        }


        public bool ContainsReference(T value) {
            for (int i = 0; i < Count; i++) {
                if (mArray[i] == value) {
                    return true;
                }
            }
            return false;
        }


        public bool ContainsValue(T value) {
            for (int i = 0; i < Count; i++) {
                // Compares with Equals, whereas ContainsReference tests identity with ==.
                if (mArray[i].Equals(value)) {
                    return true;
                }
            }
            return false;
        }


        public bool RemoveByValue(T value) {
            for (int i = 0; i < Count; i++) {
                if (mArray[i].Equals(value)) {
                    RemoveAt(i);
                    return true;
                }
            }
            return false;
        }


        public bool RemoveByReference(T value) {
            for (int i = 0; i < Count; i++) {
                if (mArray[i] == value) {
                    RemoveAt(i);
                    return true;
                }
            }
            return false;
        }


        public void Clear() {
            for (int i = 0; i < Count; i++) {
                mArray[i] = default(T);
            }
            Count = 0;
        }


        public T RemoveLast() {
            return RemoveAt(Count - 1);
        }


        public void AddAll(OeList<T> list) {
            for (int i = 0; i < list.Count; i++) {
                Add(list[i]);
            }
        }
    }
}
