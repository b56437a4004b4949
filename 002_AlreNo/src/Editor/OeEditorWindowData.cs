namespace AlreNo.Editor
{
    /// <summary>
    /// Stores information about an editor window so that it can be saved and loaded.
    /// </summary>
    public class OeEditorWindowData
    {
        /// <summary>
        /// Saved placement for a window; the minimize fields keep a position separate from the
        /// normal position for the minimized state.
        /// </summary>
        public string mName;
        public int mPositionX;
        public int mPositionY;
        public int mMinimizeSavedX;
        public int mMinimizeSavedY;
        public float mWindowScale;
        public bool mIsMinimized;
    }
}
