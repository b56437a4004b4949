/*
 * Holds a whole level: its name, tileset name, twenty custom strings, player start, ten layers,
 * the tile list, the tile map and the camera zones. It uses two separate formats. WriteIni and
 * ReadIni store the metadata and layer settings as named keys. WriteData and ReadData store tiles,
 * the map and cameras as a sequential stream headed by VERSION. ReadData appends to the existing
 * lists, so it expects a freshly constructed instance.
 */
using System;

using AlreNo.Collections;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
    public class OeLevelData
    {
        /// <summary>
        /// Written at the head of the data stream; the OeTile and camera readers branch on it to
        /// skip fields that older files lack.
        /// </summary>
        public const int VERSION = 4;
        public const int CUSTOM_DATA_AMOUNT = 20;

        public string mLevelName;
        public string mTilesetName;
        public string[] mCustomData;
        public OeVector2 mPlayerPosition;
        public OeLayerData[] mLayerData;
        public OeList<OeTile> mSaveTiles;
        public int[,] mSaveTileMap;
        public OeList<OeLevelCameraData> mCameraData;

        private const string level_name = "level_name";
        private const string tileset_name = "tileset_name";
        private const string data_length = "data_length";
        private const string player_x = "player_x";
        private const string player_y = "player_y";
        private const string layer_length = "layer_length";

        public OeLevelData()
        {
            mPlayerPosition = new OeVector2(-1f, -1f);
            mLevelName = "NOT_SET";
            mTilesetName = "NOT_SET";

            mCustomData = new string[CUSTOM_DATA_AMOUNT];
            for (int i = 0; i < mCustomData.Length; i++)
            {
                mCustomData[i] = "NOT_SET";
            }

            // Ten layers with depths falling from 1.0 by tenths: i = 0 gives 1.0, i = 3 gives 0.7,
            // i = 9 gives 0.1.
            mLayerData = new OeLayerData[10];
            for (int i = 0; i < mLayerData.Length; i++)
            {
                mLayerData[i] = new OeLayerData();
                mLayerData[i].mDepth = OeMath.RoundToTenths(1f - (i / 10f));
            }

            mCameraData = new OeList<OeLevelCameraData>();
            mSaveTiles = new OeList<OeTile>();
        }

        public void WriteIni(OeIniWriter writer)
        {
            writer.WriteString(level_name, mLevelName);
            writer.WriteString(tileset_name, mTilesetName);

            writer.WriteInt(data_length, mCustomData.Length);
            for (int i = 0; i < mCustomData.Length; i++)
            {
                writer.WriteString("data_" + i, mCustomData[i]);
            }
            writer.WriteFloat(player_x, mPlayerPosition.x);
            writer.WriteFloat(player_y, mPlayerPosition.y);

            writer.WriteInt(layer_length, mLayerData.Length);
            for (int i = 0; i < mLayerData.Length; i++)
            {
                mLayerData[i].WriteIni(i, writer);
            }

            writer.WriteEOF();
        }

        public void ReadIni(OeIniReader reader)
        {
            mLevelName = reader.ReadString(level_name);
            mTilesetName = reader.ReadString(tileset_name);

            // The stored counts index fixed arrays, so they must not exceed 20 and 10. Smaller
            // counts leave the remaining entries at their constructor defaults.
            int dLength = reader.ReadInt(data_length);
            for (int i = 0; i < dLength; i++)
            {
                mCustomData[i] = reader.ReadString("data_" + i);
            }

            mPlayerPosition.x = reader.ReadFloat(player_x);
            mPlayerPosition.y = reader.ReadFloat(player_y);

            int layerLength = reader.ReadInt(layer_length);
            for (int i = 0; i < layerLength; i++)
            {
                mLayerData[i].ReadIni(i, reader);
            }
        }

        /// <summary>
        /// The order is: version, placeholder int, tile count and tiles, tile map, camera count and
        /// cameras, EOF. ReadData consumes it in exactly this order.
        /// </summary>
        public void WriteData(OeTextWriter writer)
        {
            writer.WriteInt(VERSION);

            // The slot is still written so that readers of version 3 and later stay aligned.
            writer.WriteInt(0); // Terrain Offset!

            int tileLength = mSaveTiles.Count;
            writer.WriteInt(tileLength);
            for (int i = 0; i < tileLength; i++)
            {
                OeTile tile = mSaveTiles[i];
                tile.Write(writer);
            }
            writer.WriteIntArray2D(mSaveTileMap);

            int cameraLength = mCameraData.Count;
            writer.WriteInt(cameraLength);
            for (int i = 0; i < cameraLength; i++)
            {
                OeLevelCameraData camDat = mCameraData[i];
                camDat.Write(writer);
            }

            writer.WriteEOF();
        }

        public void ReadData(OeTextReader reader)
        {
            int version = reader.ReadInt();

            // Used to be terrain offset.
            if (version >= 3)
            {
                // The value is discarded. Streams older than version 3 go straight to the tile
                // count.
                reader.ReadInt();
            }

            int tileLength = reader.ReadInt();
            for (int i = 0; i < tileLength; i++)
            {
                OeTile tile = new OeTile();
                tile.Read(version, reader);
                mSaveTiles.Add(tile);
            }
            mSaveTileMap = reader.ReadIntArray2D();

            int cameraLength = reader.ReadInt();
            for (int i = 0; i < cameraLength; i++)
            {
                // A null list keeps the id at -1 until Read fills it in for version 2 and later.
                OeLevelCameraData camDat = new OeLevelCameraData(null);
                camDat.Read(version, reader);
                mCameraData.Add(camDat);
            }
        }

        public bool IsTilesetNameSet()
        {
            if (mTilesetName.Equals("NOT_SET"))
            {
                return false;
            }
            return true;
        }
    }
}
