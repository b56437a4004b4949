/*
 * Defines integer ids for named draw states. When the type loads, it builds a lookup from each
 * name to its id and a sorted list of all the names.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Collections;
using AlreNo.Utils;

namespace AlreNo.Globals
{
    public class OeDrawState
    {
        // Enum
        public const int DEFAULT = 0;
        public const int HEAD = 1;
        public const int SHOOT = 2;
        public const int NEW = 3;
        public const int TAGS = 4;
        public const int WHEELS = 5;
        public const int WHEELFX = 6;
        public const int MUZZLE = 7;
        public const int STEP1 = 8;
        public const int STEP2 = 9;
        public const int STEP3 = 10;
        public const int STEP4 = 11;
        public const int STEP5 = 12;
        public const int STEP6 = 13;
        public const int STEP7 = 14;
        public const int STEP8 = 15;
        public const int STEP9 = 16;
        /// <summary>
        /// Holds the DRAW_STATE_MAP keys sorted after filling, so a name's position here need not
        /// equal its id; use DRAW_STATE_MAP to get the number.
        /// </summary>
        public static OeList<string> DRAW_STATE_ARRAY;
        public static OeDictionaryStringInt DRAW_STATE_MAP;
        static OeDrawState()
        {
            // Each new constant needs an entry here too, or it is left out of both the map and the
            // name list.
            DRAW_STATE_MAP = new OeDictionaryStringInt();
            DRAW_STATE_MAP.Add("DEFAULT", DEFAULT);
            DRAW_STATE_MAP.Add("HEAD", HEAD);
            DRAW_STATE_MAP.Add("SHOOT", SHOOT);
            DRAW_STATE_MAP.Add("NEW", NEW);
            DRAW_STATE_MAP.Add("TAGS", TAGS);
            DRAW_STATE_MAP.Add("WHEELS", WHEELS);
            DRAW_STATE_MAP.Add("WHEELFX", WHEELFX);
            DRAW_STATE_MAP.Add("MUZZLE", MUZZLE);
            DRAW_STATE_MAP.Add("STEP1", STEP1);
            DRAW_STATE_MAP.Add("STEP2", STEP2);
            DRAW_STATE_MAP.Add("STEP3", STEP3);
            DRAW_STATE_MAP.Add("STEP4", STEP4);
            DRAW_STATE_MAP.Add("STEP5", STEP5);
            DRAW_STATE_MAP.Add("STEP6", STEP6);
            DRAW_STATE_MAP.Add("STEP7", STEP7);
            DRAW_STATE_MAP.Add("STEP8", STEP8);
            DRAW_STATE_MAP.Add("STEP9", STEP9);
            DRAW_STATE_ARRAY = new OeList<string>();
            // Copies the keys in the map's own order; the sort after the loop sets the final
            // order.
            for (int i = 0; i < DRAW_STATE_MAP.Count(); i++)
            {
                string key = DRAW_STATE_MAP.Keys[i];
                DRAW_STATE_ARRAY.Add(key);
            }
            OeListTools.SortStrings(DRAW_STATE_ARRAY);
        }
        /// <summary>
        /// Private, so the class serves only as a holder for the constants and the two static
        /// tables.
        /// </summary>
        private OeDrawState()
        {

        }
    }
}
