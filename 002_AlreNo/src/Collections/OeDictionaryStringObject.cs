/*
 * Maps string keys to reference values in a Values list whose indexes line up with the base Keys;
 * unlike the other string dictionaries, it also supports removal.
 */
using System;

namespace AlreNo.Collections {
    public class OeDictionaryStringObject<T> : OeDictionaryStringObjectBase where T : class {

        public OeList<T> Values;


        public OeDictionaryStringObject() {
            Values = new OeList<T>();
        }


        public T this[string key] {
            get {
                int index = GetIndex(key);
                if (index == -1) {
                    // A missing key throws ArgumentException; call ContainsKey first when the key
                    // may be absent.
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


        public void Add(string key, T value) {
            if (ContainsKey(key) || key == null) {
                throw new ArgumentException();
            }
            Keys.Add(key);
            Values.Add(value);
        }


        public void Clear() {
            Keys.Clear();
            Values.Clear();
        }


        public bool Remove(string key) {
            int index = GetIndex(key);
            if (index == -1) {
                // A missing key returns false instead of throwing.
                return false;
            }
            // Removing at the same index from both lists shifts later entries down together, so
            // every pair stays aligned.
            Keys.RemoveAt(index);
            Values.RemoveAt(index);
            return true;
        }
    }
}
