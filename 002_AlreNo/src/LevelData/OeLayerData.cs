/*
 * Stores one tile layer's scroll speeds and depth, and saves or loads them in an ini file under
 * keys numbered by the layer index, such as "layer_2_speed_x" for index 2.
 */
using System;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
    public class OeLayerData
    {
        public float mSpeedX;
        public float mSpeedY;
        public float mDepth;

        private String GetNameSpeedX(int i)
        {
            return "layer_" + i + "_speed_x";
        }

        private String GetNameSpeedY(int i)
        {
            return "layer_" + i + "_speed_y";
        }

        private String GetNameDepth(int i)
        {
            return "layer_" + i + "_depth";
        }

        public void WriteIni(int i, OeIniWriter writer)
        {
            writer.WriteFloat(GetNameSpeedX(i), mSpeedX);
            writer.WriteFloat(GetNameSpeedY(i), mSpeedY);
            writer.WriteFloat(GetNameDepth(i), mDepth);
        }

        /// <summary>
        /// Must be given the same index WriteIni used, since the index is part of every key.
        /// </summary>
        public void ReadIni(int i, OeIniReader reader)
        {
            mSpeedX = reader.ReadFloat(GetNameSpeedX(i));
            mSpeedY = reader.ReadFloat(GetNameSpeedY(i));
            mDepth = reader.ReadFloat(GetNameDepth(i));
        }
    }
}
