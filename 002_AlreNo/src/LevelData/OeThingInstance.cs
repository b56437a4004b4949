using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
    /// <summary>
    /// One thing placed in a level cell: the thing's name, a level-wide id, its offset in pixels
    /// inside the cell, its path nodes in level pixels and its per-instance settings.
    /// </summary>
    public class OeThingInstance : OeEqual
    {
        private const int NODE_SIZE = 4;

        public string mName;
        /// <summary>
        /// -1 means no id is set.
        /// </summary>
        public int mId;
        public float mOffsetX;
        public float mOffsetY;
        public OeList<OePoint> mArrayNodePositions;
        public OeList<OeStringPair> mArraySettingsData;

        public OeThingInstance()
        {
            mName = "NOT_SET";
            mId = -1;
            mArrayNodePositions = new OeList<OePoint>();
            mArraySettingsData = new OeList<OeStringPair>();
        }

        public OeThingInstance(bool generateNewId, OeTile[,] tileData) : this()
        {
            if (generateNewId)
            {
                GenerateNewId(tileData);
            }
        }

        /// <summary>
        /// Takes one more than the highest id of any instance in the grid, so 0 when there is
        /// none.
        /// </summary>
        public void GenerateNewId(OeTile[,] tileData)
        {
            int highest = -1;
            for (int x = 0; x < tileData.GetLength(0); x++)
            {
                for (int y = 0; y < tileData.GetLength(1); y++)
                {
                    OeList<OeThingInstance> list = tileData[x, y].mArrayInstanceData;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != this && list[i].mId > highest)
                        {
                            highest = list[i].mId;
                        }
                    }
                }
            }
            mId = highest + 1;
        }

        public string GetName()
        {
            return mName;
        }

        /// <summary>
        /// Returns the first pair with a matching key, or null when none matches.
        /// </summary>
        public OeStringPair GetSetting(string key)
        {
            for (int i = 0; i < mArraySettingsData.Count; i++)
            {
                if (mArraySettingsData[i].mKey.Equals(key))
                {
                    return mArraySettingsData[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a copy of every default setting whose key this instance lacks: the global ones,
        /// then those the thing's own constructor declares with Do_InitSetting. Existing values
        /// are kept.
        /// </summary>
        public void SetupSettings()
        {
            AddMissingSettings(OeGlobalThingSettings.GetSettings());
            OeThingSettings settings = OeThingSettingsManager.Instance().GetSetting(mName);
            if (settings != null && settings.mData.mHasAI)
            {
                AddMissingSettings(OeGame.GameHelper.SelectThing(null, settings.mData.mRoutineId).Get_InitialSettings());
            }
        }

        /// <summary>
        /// A null list, from a thing type that declares no settings, adds nothing.
        /// </summary>
        private void AddMissingSettings(OeList<OeStringPair> defaults)
        {
            for (int i = 0; defaults != null && i < defaults.Count; i++)
            {
                if (GetSetting(defaults[i].mKey) == null)
                {
                    mArraySettingsData.Add(defaults[i].GetClone());
                }
            }
        }

        /// <summary>
        /// Field order must match Read.
        /// </summary>
        public void Write(OeTextWriter writer)
        {
            writer.WriteString(mName);
            writer.WriteInt(mId);
            writer.WriteFloat(mOffsetX);
            writer.WriteFloat(mOffsetY);
            writer.WriteInt(mArrayNodePositions.Count);
            for (int i = 0; i < mArrayNodePositions.Count; i++)
            {
                mArrayNodePositions[i].Write(writer);
            }
            writer.WriteInt(mArraySettingsData.Count);
            for (int i = 0; i < mArraySettingsData.Count; i++)
            {
                mArraySettingsData[i].Write(writer);
            }
        }

        public void Read(OeTextReader reader)
        {
            mName = reader.ReadString();
            mId = reader.ReadInt();
            mOffsetX = reader.ReadFloat();
            mOffsetY = reader.ReadFloat();
            int nodeCount = reader.ReadInt();
            for (int i = 0; i < nodeCount; i++)
            {
                OePoint point = new OePoint();
                point.Read(reader);
                mArrayNodePositions.Add(point);
            }
            int settingCount = reader.ReadInt();
            for (int i = 0; i < settingCount; i++)
            {
                OeStringPair pair = new OeStringPair();
                pair.Read(reader);
                mArraySettingsData.Add(pair);
            }
        }

        /// <summary>
        /// Throws if o is not an OeThingInstance. Floats are compared for exact equality.
        /// </summary>
        public bool IsEqualTo(object o)
        {
            OeThingInstance instance = (OeThingInstance)o;
            if (!mName.Equals(instance.mName) || mId != instance.mId
                || mOffsetX != instance.mOffsetX || mOffsetY != instance.mOffsetY
                || mArrayNodePositions.Count != instance.mArrayNodePositions.Count
                || mArraySettingsData.Count != instance.mArraySettingsData.Count)
            {
                return false;
            }
            for (int i = 0; i < mArrayNodePositions.Count; i++)
            {
                if (!mArrayNodePositions[i].IsEqualTo(instance.mArrayNodePositions[i]))
                {
                    return false;
                }
            }
            for (int i = 0; i < mArraySettingsData.Count; i++)
            {
                if (!mArraySettingsData[i].IsEqualTo(instance.mArraySettingsData[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public OeThingInstance GetClone()
        {
            OeThingInstance instance = new OeThingInstance();
            instance.mName = mName;
            instance.mId = mId;
            instance.mOffsetX = mOffsetX;
            instance.mOffsetY = mOffsetY;
            for (int i = 0; i < mArrayNodePositions.Count; i++)
            {
                instance.mArrayNodePositions.Add(mArrayNodePositions[i].GetClone());
            }
            for (int i = 0; i < mArraySettingsData.Count; i++)
            {
                instance.mArraySettingsData.Add(mArraySettingsData[i].GetClone());
            }
            return instance;
        }

        /// <summary>
        /// x and y are the cell's top left in pixels; the box is one tile centred on the offset.
        /// </summary>
        public int GetLeft(float x)
        {
            return (int)(x + mOffsetX) - GetWidth() / 2;
        }

        public int GetTop(float y)
        {
            return (int)(y + mOffsetY) - GetHeight() / 2;
        }

        public int GetWidth()
        {
            return OeConfigFile.ENGINE_TILE_SIZE;
        }

        public int GetHeight()
        {
            return OeConfigFile.ENGINE_TILE_SIZE;
        }

        /// <summary>
        /// Draws the thing's preview sheet at its position, or a red box with its name when the
        /// thing has none. A held instance draws on top and shows its path nodes.
        /// </summary>
        public void Draw(OeSpriteBatch spriteBatch, OeColor color, float x, float y, bool isHeld)
        {
            float depth = isHeld ? OeTile.DEPTH_HELD : 1f;
            float drawX = x + mOffsetX;
            float drawY = y + mOffsetY;
            OeSheet sheet = null;
            OeThingSettings settings = OeThingSettingsManager.Instance().GetSetting(mName);
            if (settings != null && !settings.mData.mPreviewSheet.Equals("NOT_SET"))
            {
                sheet = OeSheetManager.Instance().GetSheet(settings.mData.mPreviewSheet);
            }
            if (sheet != null)
            {
                sheet.Draw(spriteBatch, color, depth, true, true, null, drawX, drawY);
            }
            else
            {
                OeDrawTool.DrawRectangle(spriteBatch, new OeColor(OeColor.RED, color.a), depth, GetLeft(x), GetTop(y), GetWidth(), GetHeight(), 0f, false);
                spriteBatch.DrawString("editor", mName, color, depth, drawX, drawY, OeAlign.CENTER, OeAlign.CENTER);
            }
            if (isHeld)
            {
                for (int i = 0; i < mArrayNodePositions.Count; i++)
                {
                    OePoint node = mArrayNodePositions[i];
                    OeDrawTool.DrawRectangle(spriteBatch, color, depth, node.x, node.y, NODE_SIZE, NODE_SIZE, 0f, true);
                }
            }
        }
    }
}
