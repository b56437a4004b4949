/*
 * Maps string keys to float values, kept in a float list whose indexes line up with the base
 * class's Keys, so the floats stay unboxed.
 */
using System;

namespace AlreNo.Collections {


    public class OeDictionaryStringFloat : OeDictionaryStringObjectBase {

        public OeListFloat Values;


        public OeDictionaryStringFloat() {
            Values = new OeListFloat();
        }


        public float this[string key] {
            get {
                int index = GetIndex(key);
                if (index == -1) {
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


        public void Add(string key, float value) {
            // Null keys and keys already present both throw; the indexer setter sends new keys
            // here, so it rejects null too.
            if (ContainsKey(key) || key == null) {
                throw new ArgumentException();
            }
            Keys.Add(key);
            Values.Add(value);
        }
    }
}
