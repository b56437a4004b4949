/*
 * Holds what a thing is made of and turns it into INI lines and back through the OeSaverData
 * hooks. It reports INI as its format and leaves both plain-text helpers empty. WriteHelperIni
 * writes the single values first, then walks the state, phase and image levels, putting each
 * level's count before its items. ReadHelperIni reads the same keys and uses those counts to
 * rebuild the nested map. The two methods must build keys the same way, since the reader has only
 * the counts and prefixes to go by.
 */
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Utils;

namespace AlreNo.Resources
{
    /// <summary>
    /// What a thing is built from: its AI routine, its collision box and its images by draw state
    /// and phase. Stored as INI; state i is written under the prefix "s{i}_", phase j under
    /// "s{i}_p{j}_" and image k under "s{i}_p{j}_i{k}_".
    /// </summary>
    public class OeThingSettingsData : OeSaverData
    {
        private const string TAG_ID = "thing_id";
        private const string TAG_HAS_AI = "has_ai";
        private const string TAG_ROUTINE_ID = "routine_id";
        private const string TAG_HAS_COLLISION = "has_collision";
        private const string TAG_COLLISION_WIDTH = "collision_width";
        private const string TAG_COLLISION_HEIGHT = "collision_height";
        private const string TAG_HAS_DRAWING = "has_drawing";
        private const string TAG_DO_NOT_DISPOSE = "do_not_dispose";
        private const string TAG_DEFAULT_STATE = "default_state";
        private const string TAG_DEFAULT_PHASE = "default_phase";
        private const string TAG_PREVIEW_SHEET = "preview_sheet";
        private const string TAG_STATE_COUNT = "state_count";
        /// <summary>
        /// Never written bare: it always follows a state or phase prefix, as in s0_name or
        /// s0_p1_name.
        /// </summary>
        private const string TAG_NAME = "name";
        private const string TAG_PHASE_COUNT = "phase_count";
        private const string TAG_IMAGE_COUNT = "image_count";

        public int mId;
        public bool mHasAI;
        public int mRoutineId;
        public bool mHasCollision;
        public int mCollisionWidth;
        public int mCollisionHeight;
        public bool mHasDrawing;
        public bool mDoNotDispose;
        /// <summary>
        /// Neither method checks that mMapGraphicsData holds this name; a fresh instance has
        /// "DEFAULT" here and an empty map.
        /// </summary>
        public string mDefaultState;
        public string mDefaultPhase;
        public string mPreviewSheet;
        /// <summary>
        /// State name to phase name to the images drawn in that phase.
        /// </summary>
        public OeDictionaryStringObject<OeDictionaryStringObject<OeList<OeImageData>>> mMapGraphicsData;

        public OeThingSettingsData()
        {
            mDefaultState = "DEFAULT";
            mDefaultPhase = "DEFAULT";
            mPreviewSheet = OeGlobals.NOT_SET;
            // Starts empty, so a fresh instance writes state_count=0 and no state keys.
            mMapGraphicsData = new OeDictionaryStringObject<OeDictionaryStringObject<OeList<OeImageData>>>();
        }

        public override bool IsFormatIni()
        {
            return true;
        }

        protected override void WriteHelperText(OeTextWriter writer)
        {
        }

        protected override void ReadHelperText(OeTextReader reader)
        {
        }

        protected override void WriteHelperIni(OeIniWriter writer)
        {
            writer.WriteInt(TAG_ID, mId);
            writer.WriteBoolean(TAG_HAS_AI, mHasAI);
            writer.WriteInt(TAG_ROUTINE_ID, mRoutineId);
            writer.WriteBoolean(TAG_HAS_COLLISION, mHasCollision);
            writer.WriteInt(TAG_COLLISION_WIDTH, mCollisionWidth);
            writer.WriteInt(TAG_COLLISION_HEIGHT, mCollisionHeight);
            writer.WriteBoolean(TAG_HAS_DRAWING, mHasDrawing);
            writer.WriteBoolean(TAG_DO_NOT_DISPOSE, mDoNotDispose);
            writer.WriteString(TAG_DEFAULT_STATE, mDefaultState);
            writer.WriteString(TAG_DEFAULT_PHASE, mDefaultPhase);
            writer.WriteString(TAG_PREVIEW_SHEET, mPreviewSheet);
            // The count comes before the states because the reader loops on it rather than
            // searching for s0_, s1_ and so on.
            writer.WriteInt(TAG_STATE_COUNT, mMapGraphicsData.Count());
            for (int i = 0; i < mMapGraphicsData.Count(); i++)
            {
                // Example: state WALK holding phase LEFT with two images gives s0_name=WALK,
                // s0_phase_count=1, s0_p0_name=LEFT, s0_p0_image_count=2, then image keys under
                // s0_p0_i0_ and s0_p0_i1_.
                string state = "s" + i + "_";
                // Keys and Values are read by the same index, so a state's name and its phases
                // stay paired; the index, not the name, becomes the prefix.
                OeDictionaryStringObject<OeList<OeImageData>> phases = mMapGraphicsData.Values[i];
                writer.WriteString(state + TAG_NAME, mMapGraphicsData.Keys[i]);
                writer.WriteInt(state + TAG_PHASE_COUNT, phases.Count());
                for (int j = 0; j < phases.Count(); j++)
                {
                    string phase = state + "p" + j + "_";
                    OeList<OeImageData> images = phases.Values[j];
                    writer.WriteString(phase + TAG_NAME, phases.Keys[j]);
                    writer.WriteInt(phase + TAG_IMAGE_COUNT, images.Count);
                    for (int k = 0; k < images.Count; k++)
                    {
                        // Each image writes its own keys under the prefix it is given; ReadIni
                        // below must get the same prefix.
                        images[k].WriteIni(writer, phase + "i" + k + "_");
                    }
                }
            }
            // Ends the text with an [EOF] section line after all keys.
            writer.WriteEOF();
        }

        /// <summary>
        /// The letter before each index keeps one key from matching inside another, since the
        /// reader finds the first "key=" anywhere in the text.
        /// </summary>
        protected override void ReadHelperIni(OeIniReader reader)
        {
            mId = reader.ReadInt(TAG_ID);
            mHasAI = reader.ReadBoolean(TAG_HAS_AI);
            mRoutineId = reader.ReadInt(TAG_ROUTINE_ID);
            mHasCollision = reader.ReadBoolean(TAG_HAS_COLLISION);
            mCollisionWidth = reader.ReadInt(TAG_COLLISION_WIDTH);
            mCollisionHeight = reader.ReadInt(TAG_COLLISION_HEIGHT);
            mHasDrawing = reader.ReadBoolean(TAG_HAS_DRAWING);
            mDoNotDispose = reader.ReadBoolean(TAG_DO_NOT_DISPOSE);
            mDefaultState = reader.ReadString(TAG_DEFAULT_STATE);
            mDefaultPhase = reader.ReadString(TAG_DEFAULT_PHASE);
            mPreviewSheet = reader.ReadString(TAG_PREVIEW_SHEET);
            // A new map replaces the old one, so reading into a used instance does not keep states
            // from before.
            mMapGraphicsData = new OeDictionaryStringObject<OeDictionaryStringObject<OeList<OeImageData>>>();
            // A count of 0 leaves the map empty; the loop never looks for keys past the count, so
            // extra entries in the file are not read.
            int stateCount = reader.ReadInt(TAG_STATE_COUNT);
            for (int i = 0; i < stateCount; i++)
            {
                // With eleven or more states, s1_name= cannot be found inside s11_name=, whereas a
                // bare 1_name= would be.
                string state = "s" + i + "_";
                OeDictionaryStringObject<OeList<OeImageData>> phases = new OeDictionaryStringObject<OeList<OeImageData>>();
                mMapGraphicsData.Add(reader.ReadString(state + TAG_NAME), phases);
                int phaseCount = reader.ReadInt(state + TAG_PHASE_COUNT);
                for (int j = 0; j < phaseCount; j++)
                {
                    string phase = state + "p" + j + "_";
                    OeList<OeImageData> images = new OeList<OeImageData>();
                    phases.Add(reader.ReadString(phase + TAG_NAME), images);
                    int imageCount = reader.ReadInt(phase + TAG_IMAGE_COUNT);
                    for (int k = 0; k < imageCount; k++)
                    {
                        OeImageData image = new OeImageData();
                        // Same prefix the writer gave this image, so index k here meets image k
                        // written there.
                        image.ReadIni(reader, phase + "i" + k + "_");
                        images.Add(image);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a default instance, as the constructor builds it, not a copy of this one.
        /// </summary>
        public override OeSaverData CreateNewInstance()
        {
            return new OeThingSettingsData();
        }
    }
}
