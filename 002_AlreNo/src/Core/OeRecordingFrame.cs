/*
 * Base for one player's input on one tick. mIsWrittenTo records whether the slot holds input yet,
 * and subclasses pack their state into two small integers for network packets and read it back.
 */
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;

namespace AlreNo.Core
{
    public abstract class OeRecordingFrame : OePoolable
    {
        public bool mIsWrittenTo;

        /// <summary>
        /// Clears the written flag and then the subclass's own data; LoadMap calls this on every
        /// slot before live play.
        /// </summary>
        public void ResetFrame()
        {
            mIsWrittenTo = false;
            Reset();
        }

        public abstract void Write(OeTextWriter writer);
        public abstract void Read(OeTextReader reader);
        public abstract void Reset();
        public abstract int GetFirstBit();
        public abstract int GetSecondBit();
        public abstract void ReadFirstBit(int temp);
        public abstract void ReadSecondBit(int temp);
    }
}
