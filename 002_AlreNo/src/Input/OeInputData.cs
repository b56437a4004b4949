/*
 * Holds one named binding as a fixed set of three input-check slots, each starting as a dummy
 * check, and stores it in or restores it from an ini file under a key prefix. Write saves the
 * name, the slot count, and for each slot its button type followed by the check's own fields. Read
 * uses each stored type to rebuild that check through a factory, then lets the check read its own
 * fields.
 */
using AlreNo.Globals;
using AlreNo.Input.Checks;
using AlreNo.Utils;

namespace AlreNo.Input {
    public class OeInputData {
        private string _mName;
        private OeInputCheckSomething[] _mArrayChecks;

        public OeInputData() {
            Constructor("NOT_SET");
        }

        public OeInputData(string name) {
            Constructor(name);
        }

        private void Constructor(string name) {
            _mName = name;
            // Read fills this same array in place and does not allocate a new one, so it relies on
            // the stored slot count being at most three.
            _mArrayChecks = new OeInputCheckSomething[3];
            for (int i = 0; i < 3; i++) {
                _mArrayChecks[i] = new OeInputCheckDummy();
            }
        }

        public string GetName() {
            return _mName;
        }

        public OeInputCheckSomething GetCheck(int i) {
            return _mArrayChecks[i];
        }

        /// <summary>
        /// Returns the live array, not a copy; OeInputPlayer's setup helpers write into it, and
        /// OeInputAction.SetArrayChecks keeps the same reference.
        /// </summary>
        public OeInputCheckSomething[] GetChecks() {
            return _mArrayChecks;
        }

        public void Write(string begin, OeIniWriter writer) {
            writer.WriteString(begin + "name", _mName);
            writer.WriteInt(begin + "check_length", _mArrayChecks.Length);
            for (int i = 0; i < _mArrayChecks.Length; i++) {
                OeInputCheckSomething check = _mArrayChecks[i];
                // With begin "0_" and slot 2, this check's keys start with "0_2_", e.g.
                // "0_2_type".
                string beginI = begin + i + "_";
                writer.WriteInt(beginI + "type", check.GetButtonType());
                check.Write(beginI, writer);
            }
        }

        public void Read(string begin, OeIniReader reader) {
            _mName = reader.ReadString(begin + "name");
            int length = reader.ReadInt(begin + "check_length");
            for (int i = 0; i < length; i++) {
                string beginI = begin + i + "_";
                // The type is read before the check exists because CreateCheck needs it to pick
                // the check class; slots past the stored length keep their current checks.
                OeInputCheckSomething check = OeInputCheckSomething.CreateCheck(reader.ReadInt(beginI + "type"));
                check.Read(beginI, reader);
                _mArrayChecks[i] = check;
            }
        }
    }
}
