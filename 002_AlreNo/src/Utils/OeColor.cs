/*
 * Stores an RGBA color as four bytes and converts it to and from the XNA Color type. Red, green
 * and blue can also be read as floats from 0 to 1. Named colors are public static fields. A 15 by
 * 4 table gathers the palette group among them so it can be looked up by row and column.
 */
using Microsoft.Xna.Framework;

namespace AlreNo.Utils
{
    /// <summary>
    /// A value type: assigning one of the static colors to a variable makes a copy, so changing the
    /// copy's channels leaves the static field unchanged.
    /// </summary>
    public struct OeColor
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public OeColor(byte red, byte green, byte blue, byte alpha)
        {
            r = red;
            g = green;
            b = blue;
            a = alpha;
        }

        /// <summary>
        /// Alpha 255 makes the color fully opaque; most named colors below are built this way.
        /// </summary>
        public OeColor(byte red, byte green, byte blue)
        {
            r = red;
            g = green;
            b = blue;
            a = 255;
        }

        /// <summary>
        /// Keeps red, green and blue and replaces alpha; e.g. new OeColor(BLACK, 128) matches
        /// BLACK_HALF_ALPHA.
        /// </summary>
        public OeColor(OeColor color, byte alpha)
        {
            r = color.r;
            g = color.g;
            b = color.b;
            a = alpha;
        }

        public OeColor(OeColor color)
        {
            r = color.r;
            g = color.g;
            b = color.b;
            a = color.a;
        }

        /// <summary>
        /// Reads the four byte channels of an XNA Color, so ToColor gives back an equal color.
        /// </summary>
        public OeColor(Color color)
        {
            r = color.R;
            g = color.G;
            b = color.B;
            a = color.A;
        }

        public float RedF()
        {
            // Divides by 255, so 255 gives 1.0 and 128 gives about 0.502; alpha has no float
            // accessor.
            return (float) r / 255f;
        }

        public float GreenF()
        {
            return (float)g / 255f;
        }

        public float BlueF()
        {
            return (float)b / 255f;
        }

        /// <summary>
        /// Compares all four channels including alpha, so new OeColor(0, 0, 0) and BLACK_HALF_ALPHA
        /// are not equal.
        /// </summary>
        public bool Equals(OeColor color)
        {
            if(r == color.r && g == color.g && b == color.b && a == color.a)
            {
                return true;
            }

            return false;
        }

        public Color ToColor()
        {
            return new Color(r, g, b, a);
        }

        public override string ToString()
        {
            // Channels are joined with commas in r, g, b, a order; RED gives "255,0,0,255".
            return r + "," + g + "," + b + "," + a;
        }

        //Some of the colors available in the NES
        public static OeColor NES_C0_R0 = new OeColor(255, 255, 255, 255);
        /// <summary>
        /// Copies the value of NES_C0_R0 during type initialization; since these fields are not
        /// readonly, the two can diverge afterwards.
        /// </summary>
        public static OeColor NES_C0_R1 = NES_C0_R0;
        public static OeColor NES_C0_R2 = new OeColor(173, 173, 173, 255);
        public static OeColor NES_C0_R3 = new OeColor(102, 102, 102, 255);

        public static OeColor NES_C1_R0 = new OeColor(192, 223, 255, 255);
        public static OeColor NES_C1_R1 = new OeColor(100, 176, 255, 255);
        public static OeColor NES_C1_R2 = new OeColor(21, 95, 217, 255);
        public static OeColor NES_C1_R3 = new OeColor(0, 42, 136, 255);

        public static OeColor NES_C2_R0 = new OeColor(211, 210, 255, 255);
        public static OeColor NES_C2_R1 = new OeColor(146, 144, 255, 255);
        public static OeColor NES_C2_R2 = new OeColor(64, 64, 255, 255);
        public static OeColor NES_C2_R3 = new OeColor(20, 18, 167, 255);

        public static OeColor NES_C3_R0 = new OeColor(232, 200, 255, 255);
        public static OeColor NES_C3_R1 = new OeColor(198, 118, 255, 255);
        public static OeColor NES_C3_R2 = new OeColor(117, 39, 254, 255);
        public static OeColor NES_C3_R3 = new OeColor(59, 0, 164, 255);

        public static OeColor NES_C4_R0 = new OeColor(250, 194, 255, 255);
        public static OeColor NES_C4_R1 = new OeColor(242, 106, 255, 255);
        public static OeColor NES_C4_R2 = new OeColor(160, 26, 204, 255);
        public static OeColor NES_C4_R3 = new OeColor(92, 0, 126, 255);

        public static OeColor NES_C5_R0 = new OeColor(255, 196, 234, 255);
        public static OeColor NES_C5_R1 = new OeColor(255, 110, 204, 255);
        public static OeColor NES_C5_R2 = new OeColor(183, 30, 123, 255);
        public static OeColor NES_C5_R3 = new OeColor(110, 0, 64, 255);

        public static OeColor NES_C6_R0 = new OeColor(255, 204, 197, 255);
        public static OeColor NES_C6_R1 = new OeColor(255, 129, 112, 255);
        public static OeColor NES_C6_R2 = new OeColor(181, 49, 32, 255);
        public static OeColor NES_C6_R3 = new OeColor(108, 7, 0, 255);

        public static OeColor NES_C7_R0 = new OeColor(247, 216, 165, 255);
        public static OeColor NES_C7_R1 = new OeColor(234, 158, 34, 255);
        public static OeColor NES_C7_R2 = new OeColor(153, 78, 0, 255);
        public static OeColor NES_C7_R3 = new OeColor(86, 29, 0, 255);

        public static OeColor NES_C8_R0 = new OeColor(228, 229, 148, 255);
        public static OeColor NES_C8_R1 = new OeColor(188, 190, 0, 255);
        public static OeColor NES_C8_R2 = new OeColor(107, 109, 0, 255);
        public static OeColor NES_C8_R3 = new OeColor(51, 53, 0, 255);

        public static OeColor NES_C9_R0 = new OeColor(207, 239, 150, 255);
        public static OeColor NES_C9_R1 = new OeColor(136, 216, 0, 255);
        public static OeColor NES_C9_R2 = new OeColor(56, 135, 0, 255);
        public static OeColor NES_C9_R3 = new OeColor(12, 72, 0, 255);

        public static OeColor NES_C10_R0 = new OeColor(189, 244, 171, 255);
        public static OeColor NES_C10_R1 = new OeColor(92, 228, 48, 255);
        public static OeColor NES_C10_R2 = new OeColor(13, 147, 0, 255);
        public static OeColor NES_C10_R3 = new OeColor(0, 82, 0, 255);

        public static OeColor NES_C11_R0 = new OeColor(179, 243, 204, 255);
        public static OeColor NES_C11_R1 = new OeColor(69, 224, 130, 255);
        public static OeColor NES_C11_R2 = new OeColor(0, 143, 50, 255);
        public static OeColor NES_C11_R3 = new OeColor(0, 79, 8, 255);

        public static OeColor NES_C12_R0 = new OeColor(181, 235, 242, 255);
        public static OeColor NES_C12_R1 = new OeColor(72, 205, 222, 255);
        public static OeColor NES_C12_R2 = new OeColor(0, 124, 141, 255);
        public static OeColor NES_C12_R3 = new OeColor(0, 64, 77, 255);

        public static OeColor NES_C13_R0 = new OeColor(184, 184, 184, 255);
        public static OeColor NES_C13_R1 = new OeColor(79, 79, 79, 255);
        public static OeColor NES_C13_R2 = new OeColor(0, 0, 0, 255);
        /// <summary>
        /// Columns 2 and 3 of row 13 hold the same opaque black value (0, 0, 0, 255).
        /// </summary>
        public static OeColor NES_C13_R3 = NES_C13_R2;

        /// <summary>
        /// Every column of row 14 repeats that same black value.
        /// </summary>
        public static OeColor NES_C14_R0 = NES_C13_R2;
        public static OeColor NES_C14_R1 = NES_C13_R2;
        public static OeColor NES_C14_R2 = NES_C13_R2;
        public static OeColor NES_C14_R3 = NES_C13_R2;

        /// <summary>
        /// Indexed [row, column]; e.g. NES_COLORS[6, 2] is NES_C6_R2. Static field initializers run
        /// in textual order, so this table must stay below the fields it reads; placed above them
        /// it would be filled with default all-zero colors. It holds copies, so later assignments
        /// to the named fields do not change the table.
        /// </summary>
        public static OeColor[,] NES_COLORS = { { NES_C0_R0, NES_C0_R1, NES_C0_R2, NES_C0_R3 },
                                                { NES_C1_R0, NES_C1_R1, NES_C1_R2, NES_C1_R3 },
                                                { NES_C2_R0, NES_C2_R1, NES_C2_R2, NES_C2_R3 },
                                                { NES_C3_R0, NES_C3_R1, NES_C3_R2, NES_C3_R3 },
                                                { NES_C4_R0, NES_C4_R1, NES_C4_R2, NES_C4_R3 },
                                                { NES_C5_R0, NES_C5_R1, NES_C5_R2, NES_C5_R3 },
                                                { NES_C6_R0, NES_C6_R1, NES_C6_R2, NES_C6_R3 },
                                                { NES_C7_R0, NES_C7_R1, NES_C7_R2, NES_C7_R3 },
                                                { NES_C8_R0, NES_C8_R1, NES_C8_R2, NES_C8_R3 },
                                                { NES_C9_R0, NES_C9_R1, NES_C9_R2, NES_C9_R3 },
                                                { NES_C10_R0, NES_C10_R1, NES_C10_R2, NES_C10_R3 },
                                                { NES_C11_R0, NES_C11_R1, NES_C11_R2, NES_C11_R3 },
                                                { NES_C12_R0, NES_C12_R1, NES_C12_R2, NES_C12_R3 },
                                                { NES_C13_R0, NES_C13_R1, NES_C13_R2, NES_C13_R3 },
                                                { NES_C14_R0, NES_C14_R1, NES_C14_R2, NES_C14_R3 }
                                              };

        /// <summary>
        /// A smaller named set; MUTE_DGRAY repeats the values of NES_C0_R3, while the other three
        /// differ by one step in a channel from their nearest table entries.
        /// </summary>
        public static OeColor MUTE_DGRAY = new OeColor(102, 102, 102);
        public static OeColor MUTE_LGRAY = new OeColor(172, 172, 172);
        public static OeColor MUTE_RED = new OeColor(181, 48, 31);
        public static OeColor MUTE_YELLOW = new OeColor(234, 158, 33);

        public static OeColor CYAN = new OeColor(0, 255, 255);
        public static OeColor LIGHT_GRAY = new OeColor(191, 191, 191);
        public static OeColor GRAY = new OeColor(128, 128, 128);
        public static OeColor BLACK = new OeColor(0, 0, 0);
        /// <summary>
        /// Alpha 128 and 64 out of 255 give roughly half and quarter opacity over black.
        /// </summary>
        public static OeColor BLACK_HALF_ALPHA = new OeColor(0, 0, 0, 128);
        public static OeColor BLACK_QUARTER_ALPHA = new OeColor(0, 0, 0, 64);
        public static OeColor YELLOW = new OeColor(255, 255, 0);
        public static OeColor ORANGE = new OeColor(255, 164, 0);
        public static OeColor WHITE = new OeColor(255, 255, 255);
        public static OeColor RED = new OeColor(255, 0, 0);
        public static OeColor GREEN = new OeColor(0, 255, 0);
        public static OeColor MAGENTA = new OeColor(255, 0, 255);
        public static OeColor BLUE = new OeColor(0, 0, 255);
        public static OeColor PINK = new OeColor(255, 191, 202);
        public static OeColor CORNFLOWER_BLUE = new OeColor(99, 148, 237);
        public static OeColor PURPLE = new OeColor(127, 0, 127);
        public static OeColor VIOLET = new OeColor(237, 130, 237);


        /// <summary>
        /// A further named group, all fully opaque through the three-channel constructor.
        /// </summary>
        public static OeColor COMETSTRIKER_BLUE = new OeColor(0, 128, 205);
        public static OeColor COMETSTRIKER_GREEN = new OeColor(18, 148, 0);
        public static OeColor COMETSTRIKER_RED = new OeColor(255, 63, 63);
        public static OeColor COMETSTRIKER_PINK = new OeColor(255, 0, 240);
    }
}
