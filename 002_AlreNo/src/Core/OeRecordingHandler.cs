using AlreNo.Utils;

namespace AlreNo.Core
{
    /// <summary>
    /// Writes and reads one player's input frames in a recording file. The game supplies the frame
    /// type through CreateFrame.
    /// </summary>
    public abstract class OeRecordingHandler
    {
        protected abstract OeRecordingFrame CreateFrame();

        /// <summary>
        /// Writes the frame count up to the last written frame, then each frame.
        /// </summary>
        public void Write(OeTextWriter writer, OeRecordingFrame[] frames)
        {
            int count = 0;
            for (int i = 0; i < frames.Length; i++)
            {
                if (frames[i].mIsWrittenTo)
                {
                    count = i + 1;
                }
            }
            writer.WriteInt(count);
            for (int i = 0; i < count; i++)
            {
                frames[i].Write(writer);
            }
        }

        /// <summary>
        /// Returns the recorded frames, marked as written, followed by one empty frame, so every
        /// slot the map manager reads holds a frame.
        /// </summary>
        public OeRecordingFrame[] Read(OeTextReader reader)
        {
            int count = reader.ReadInt();
            OeRecordingFrame[] frames = new OeRecordingFrame[count + 1];
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i] = CreateFrame();
                if (i < count)
                {
                    frames[i].Read(reader);
                    frames[i].mIsWrittenTo = true;
                }
            }
            return frames;
        }
    }
}
