/*
 * Maps string keys to int values in an int list whose indexes line up with the base class's Keys;
 * lookups are linear scans.
 */
using System;
using AlreNo.Collections;

namespace AlreNo.Collections {


    public class OeDictionaryStringInt : OeDictionaryStringObjectBase {

        public OeListInt Values;


        public OeDictionaryStringInt() {
            Values = new OeListInt();
        }


        public int this[string key] {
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


        public void Add(string key, int value) {
            // Throws on a null or duplicate key, so each key appears once and Keys[i] stays paired
            // with Values[i].
            if (ContainsKey(key) || key == null) {
                throw new ArgumentException();
            }
            Keys.Add(key);
            Values.Add(value);
        }


        public void Clear() {
            // Both lists are cleared together so they stay aligned.
            Keys.Clear();
            Values.Clear();
        }
    }
}
