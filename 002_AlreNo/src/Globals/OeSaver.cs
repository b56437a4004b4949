using AlreNo.Collections;
using AlreNo.Utils;

namespace AlreNo.Globals
{
    /// <summary>
    /// Base for saved objects: the subclass supplies the data and the folder, and this class adds
    /// the file name and the file round trip.
    /// </summary>
    public abstract class OeSaver
    {
        private string _mFileName;

        public OeSaver()
        {
            // Starts as NOT_SET, so saving before SetFileName uses a file named after that text.
            this._mFileName = OeGlobals.NOT_SET;
        }

        /// <summary>
        /// Must return new instance of the subclass of the OeSaver class.
        /// </summary>
        public abstract OeSaver CreateNewInstance();

        public abstract OeSaverData GetData();

        protected abstract string GetDirectory();

        /// <summary>
        /// Saves the instance of this class to its target file.
        /// </summary>
        public void Save()
        {
            // The path has no extension; the data object adds ".ini" or ".txt".
            this.GetData().Write(GetText());
        }

        public string SaveToString()
        {
            return this.GetData().WriteToString();
        }

        /// <summary>
        /// Loads the instance of this class from its target file.
        /// </summary>
        public void Load()
        {
            this.GetData().Read(GetText());
            // AfterLoad runs even if the file was missing and nothing was read.
            this.AfterLoad();
        }
        public void LoadFromString(string value)
        {
            this.GetData().ReadFromString(value);
            this.AfterLoad();
        }
        public virtual void AfterLoad()
        {
        }
        /// <summary>
        /// Clone this instance of the saver class to a new, independent instance.
        /// </summary>
        public OeSaver CreateSaverClone()
        {
            OeSaver clone = this.CreateNewInstance();
            clone._mFileName = this._mFileName;
            string data = this.SaveToString();
            clone.LoadFromString(data);
            return clone;
        }
        public string GetText()
        {
            // GetDirectory must end with a separator, since the two are joined without one.
            return this.GetDirectory() + this._mFileName;
        }
        public string GetFileName()
        {
            return _mFileName;
        }
        public void SetFileName(string value)
        {
            this._mFileName = value;
        }
    }
}
