/*
 * Holds one camera zone of a level: a trigger rectangle, an optional bounds rectangle, direction
 * and freeze flags, transition links and ten free-form strings. Write and Read exchange every
 * field in one fixed order and must stay in step. Read skips the transition block for versions
 * below 2 and the string slots for versions below 4. Ids come from scanning the owning list for
 * its highest id. The completion flag is runtime state only and is never serialized.
 */
using System;
using AlreNo.Utils;
using AlreNo.Collections;

namespace AlreNo.LevelData
{
    public class OeLevelCameraData
    {
        /// <summary>
        /// Sets both the size of mStringData and how many strings Write and Read exchange; Draw
        /// also reuses it as a pixel offset.
        /// </summary>
        public const int STRING_DATA_LIMIT = 10;

        /// <summary>
        /// Shared by all instances; Draw switches the trigger fill to the alternate color when
        /// mIsTransition is set.
        /// </summary>
        private static OeColor _mTriggerColorAlt = new OeColor(OeColor.MUTE_YELLOW, 153);
        private static OeColor _mTriggerColor = new OeColor(OeColor.RED, 153);
        private static OeColor _mBoundColor = new OeColor(OeColor.GREEN, 102);

        public OePointRectangle mVolumeTrigger;
        public OePointRectangle mVolumeBounds;
        public int mDirectionX;
        public int mDirectionY;
        public bool mIsPermanent;
        public bool mIsDualX;
        public bool mIsDualY;
        public bool mIsUpFrozen;
        public bool mIsRightFrozen;
        public bool mIsDownFrozen;
        public bool mIsLeftFrozen;
        public string mScript;

        public int mId;
        public bool mIsTransition;
        public int mNumberTransitionTo;
        public int mNumberTransitionFrom;
        public bool mIsTransitionX;
        public bool mIsTransitionY;

        /// <summary>
        /// Runtime flag only: Write and Read never touch it, so a loaded zone always starts
        /// incomplete.
        /// </summary>
        private bool _mIsComplete;
        public string[] mStringData;

        /// <summary>
        /// Passing the owning list gives the new zone the next free id; passing null leaves mId at
        /// -1, as ReadData does before Read supplies the id. mScript and every string slot start as
        /// the "NOT_SET" sentinel that IsScriptSet and IsDataSet compare against.
        /// </summary>
        public OeLevelCameraData(OeList<OeLevelCameraData> list)
        {
            // Bounds
            mVolumeTrigger = new OePointRectangle(true);
            mVolumeBounds = new OePointRectangle(true);

            mScript = "NOT_SET";

            mId = -1;
            mNumberTransitionFrom = -1;
            mNumberTransitionTo = -1;

            if (list != null)
            {
                GenerateNewId(list);
            }

            mStringData = new string[STRING_DATA_LIMIT];
            for (int i = 0; i < mStringData.Length; i++)
            {
                mStringData[i] = "NOT_SET";
            }
        }

        /// <summary>
        /// The index must be in 0..9; anything else throws IndexOutOfRangeException.
        /// </summary>
        public bool IsDataSet(int index)
        {
            if (!mStringData[index].Equals("NOT_SET"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes one more than the highest id in the list, so ids 0, 3 and 1 give 4; gaps are never
        /// reused. An empty list gives 0, and so does a list whose ids are all -1.
        /// </summary>
        public void GenerateNewId(OeList<OeLevelCameraData> list)
        {
            int highest = int.MinValue;
            for(int i = 0; i < list.Count; i++)
            {
                OeLevelCameraData obj = list[i];

                if (obj.mId > highest)
                {
                    highest = obj.mId;
                }
            }

            if (highest == int.MinValue)
            {
                mId = 0;
                return;
            }

            mId = highest + 1;
        }

        /// <summary>
        /// A rectangle whose IsNegativeOne is true counts as absent.
        /// </summary>
        public bool HasTrigger()
        {
            return !mVolumeTrigger.IsNegativeOne();
        }

        public bool HasBounds()
        {
            return !mVolumeBounds.IsNegativeOne();
        }

        /// <summary>
        /// Falls back to the trigger when no bounds are set.
        /// </summary>
        public OePointRectangle GetActiveBoundsPointRectangle()
        {
            if (HasBounds())
            {
                return mVolumeBounds;
            }
            return mVolumeTrigger;
        }

        /// <summary>
        /// Shifts only the rectangles that are present, so an absent one keeps its IsNegativeOne
        /// state.
        /// </summary>
        public void Add(int amountX, int amountY)
        {
            if (!mVolumeTrigger.IsNegativeOne())
            {
                mVolumeTrigger.Add(amountX, amountY);
            }

            if (!mVolumeBounds.IsNegativeOne())
            {
                mVolumeBounds.Add(amountX, amountY);
            }
        }

        /// <summary>
        /// Always writes the newest layout, with every field in the same order that Read expects.
        /// </summary>
        public void Write(OeTextWriter writer)
        {
            mVolumeTrigger.Write(writer);
            mVolumeBounds.Write(writer);

            writer.WriteInt(mDirectionX);
            writer.WriteInt(mDirectionY);
            writer.WriteBoolean(mIsPermanent);
            writer.WriteBoolean(mIsDualX);
            writer.WriteBoolean(mIsDualY);
            writer.WriteBoolean(mIsUpFrozen);
            writer.WriteBoolean(mIsRightFrozen);
            writer.WriteBoolean(mIsDownFrozen);
            writer.WriteBoolean(mIsLeftFrozen);
            writer.WriteString(mScript);

            writer.WriteInt(mId);
            writer.WriteBoolean(mIsTransition);
            writer.WriteInt(mNumberTransitionTo);
            writer.WriteInt(mNumberTransitionFrom);
            writer.WriteBoolean(mIsTransitionX);
            writer.WriteBoolean(mIsTransitionY);

            for (int i = 0; i < STRING_DATA_LIMIT; i++)
            {
                writer.WriteString(mStringData[i]);
            }
        }

        /// <summary>
        /// The version comes from the level stream header. Fields missing from older versions keep
        /// their constructor defaults: id and transition numbers -1, strings "NOT_SET".
        /// </summary>
        public void Read(int version, OeTextReader reader)
        {
            mVolumeTrigger.Read(reader);
            mVolumeBounds.Read(reader);

            mDirectionX = reader.ReadInt();
            mDirectionY = reader.ReadInt();
            mIsPermanent = reader.ReadBoolean();
            mIsDualX = reader.ReadBoolean();
            mIsDualY = reader.ReadBoolean();
            mIsUpFrozen = reader.ReadBoolean();
            mIsRightFrozen = reader.ReadBoolean();
            mIsDownFrozen = reader.ReadBoolean();
            mIsLeftFrozen = reader.ReadBoolean();
            mScript = reader.ReadString();

            if(version >= 2)
            {
                mId = reader.ReadInt();
                mIsTransition = reader.ReadBoolean();
                mNumberTransitionTo = reader.ReadInt();
                mNumberTransitionFrom = reader.ReadInt();
                mIsTransitionX = reader.ReadBoolean();
                mIsTransitionY = reader.ReadBoolean();
            }

            if (version >= 4)
            {
                for (int i = 0; i < STRING_DATA_LIMIT; i++)
                {
                    mStringData[i] = reader.ReadString();
                }
            }
        }

        public bool IsScriptSet()
        {
            if ("NOT_SET".Equals(mScript))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The id label sits STRING_DATA_LIMIT pixels in from the trigger's top-left corner, so a
        /// trigger at (100, 50) puts the label at (110, 60). The bounds are drawn only when
        /// drawBounds is true.
        /// </summary>
        public void Draw(OeSpriteBatch spriteBatch, bool isSelected, bool drawBounds)
        {
            OeRectangle drawPlace = mVolumeTrigger.GetRectangle();
            int addAmount = STRING_DATA_LIMIT;
            spriteBatch.DrawString(
                "game", mId.ToString(), OeColor.YELLOW, 
                1f, drawPlace.GetLeft() + addAmount, drawPlace.GetTop() + addAmount);

            mVolumeTrigger.Draw(
                spriteBatch, 
                mIsTransition ? _mTriggerColorAlt : _mTriggerColor, OeColor.RED, 
                OeColor.BLUE, !isSelected);

            if (drawBounds)
            {
                mVolumeBounds.Draw(spriteBatch, _mBoundColor, OeColor.RED, OeColor.BLUE, !isSelected);
            }
        }

        public void ResetState()
        {
            _mIsComplete = false;
        }

        /// <summary>
        /// Permanent zones are never marked complete, so IsComplete stays false for them. Call
        /// ResetState to clear the flag on the others.
        /// </summary>
        public void SetComplete()
        {
            if (!mIsPermanent)
            {
                _mIsComplete = true;
            }
        }

        public bool IsComplete()
        {
            return _mIsComplete;
        }

        /// <summary>
        /// For example, id 3 as a transition to 5 from 2 gives "|3|Is Transition|To: 5|From: 2". A
        /// non-transition gives just "|3".
        /// </summary>
        public override string ToString()
        {
            string id = "|" + mId;
            string trans = mIsTransition ? "|Is Transition" : "";
            string to = "";
            string from = "";

            if (mIsTransition)
            {
                to = "|To: " + mNumberTransitionTo;
                from = "|From: " + mNumberTransitionFrom;
            }

            return id + trans + to + from;
        }
    }
}
