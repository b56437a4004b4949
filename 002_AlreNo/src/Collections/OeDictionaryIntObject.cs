/*
 * Maps int keys to reference values using two parallel lists, where the value for Keys[i] is
 * Values[i]. Every lookup is a linear scan of Keys, so each operation takes time in proportion to
 * the count. Add rejects a key that is already present, while the indexer setter either adds or
 * overwrites.
 */
using System;

namespace AlreNo.Collections {


    public class OeDictionaryIntObject<T> where T : class {

        /// <summary>
        /// Public so callers can iterate, but adding to one list without the other breaks the index
        /// pairing.
        /// </summary>
        public OeListInt Keys;
        public OeList<T> Values;


        public OeDictionaryIntObject() {
            Keys = new OeListInt();
            Values = new OeList<T>();
        }


        public T this[int key] {
            get {
                int index = GetIndex(key);
                if (index == -1) {
                    // Reading a missing key throws rather than returning null; use TryGetValue to
                    // probe.
                    throw new ArgumentException();
                }
                return Values[index];
            }
            set {
                int index = GetIndex(key);
                if (index == -1) {
                    Add(key, value);
                } else {
                    Values[index] = value;
                }
            }
        }


        public void Add(int key, T value) {
            if (ContainsKey(key)) {
                throw new ArgumentException();
            }
            Keys.Add(key);
            Values.Add(value);
        }


        public int GetIndex(int key) {
            for (int i = 0; i < Keys.Count; i++) {
                if (Keys[i].Equals(key)) {
                    return i;
                }
            }
            return -1;
        }


        public bool ContainsKey(int key) {
            if (GetIndex(key) == -1) {
                return false;
            }
            return true;
        }


        public bool TryGetValue(int key, out T value) {

            int index = GetIndex(key);
            if (index == -1) {
                value = default(T);
                return false;
            }

            value = Values[index];
            return true;
        }


        public int Count() {
            return Keys.Count;
        }

    }
}
