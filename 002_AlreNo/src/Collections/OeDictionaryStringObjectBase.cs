/*
 * Holds the string keys shared by the typed string dictionaries and finds a key's index by linear
 * scan, returning -1 when the key is absent.
 */
using System;

namespace AlreNo.Collections {
    public abstract class OeDictionaryStringObjectBase {

        public OeList<string> Keys;


        public OeDictionaryStringObjectBase() {
            Keys = new OeList<string>();
        }


        public int GetIndex(string key) {
            for (int i = 0; i < Keys.Count; i++) {
                // Every subclass Add rejects null keys, so each stored key can take the Equals
                // call; a null argument matches nothing.
                if (Keys[i].Equals(key)) {
                    return i;
                }
            }
            return -1;
        }


        public bool ContainsKey(string key) {
            if (GetIndex(key) == -1) {
                return false;
            }
            return true;
        }


        public int Count() {
            return Keys.Count;
        }
    }
}
