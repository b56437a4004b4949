/*
 * Shared flags and helpers: submitting the best score and best time to the platform service,
 * values for the menu idle bob, and drawing a line of text with an input glyph in the middle.
 * DrawStringsAndGlyph measures both strings and the current glyph for an action, centers the
 * combined width on x, and can draw a box behind the line through DrawBorder.
 */
using AlreNo.Globals;
using AlreNo.Utils;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo;
using AlreNo.Thing;

namespace FutureDeathArena
{
    public class FdGlobals
    {
        public static bool HACK_TO_FORCE_MUSIC_RESTART = false;

        public static bool DEBUG_UNLOCK_STUFF_EARLY = false;
        public static bool DEBUG_IS_BETA = false;

        public static string FIRST_MAP_IN_SESSION = null;

        public static bool NEW_HIGH_SCORE = false;
        public static bool NEW_BEST_TIME = false;
        public const int GUN_STRONG_Y = 8;

        /// <summary>
        /// Skipped in debug builds. Each key combines the map name, SCORE or TIME, the player type
        /// and the difficulty (for example name_SCORE_2_ followed by the difficulty), and the time
        /// is sent in milliseconds converted from frames.
        /// </summary>
        public static void UpdateScoreKeepBest(string name)
        {
            if (OeGlobals.IS_DEBUG)
            {
                return;
            }
            string difficulty = FdGameStatus.CURRENT_PLAYER_TYPE + "_" + OeTuningManager.DIFFICULTY;
            OeGame.PlatformService.UpdateScoreKeepBest(name + "_SCORE_" + difficulty, FdGameStatus.Current().SCORE, false, false);
            OeGame.PlatformService.UpdateScoreKeepBest(name + "_TIME_" + difficulty, OeUtils.ConvertFramesToMilliseconds(FdGameStatus.Current().TIME), true, true);
        }

        public static float GetMenuTextIdleOffsetY(int idleDegree)
        {
            return (float)OeThing.GetCurrentCircleY(idleDegree, 0f, 0.075f);
        }

        public static int GetMenuTextIdleDegree()
        {
            return 2;
        }

        public static void DrawStringsAndGlyph(OeSpriteBatch spriteBatch, OeColor colorText, float x, float y, string font, string string1, string action, string string2)
        {
            DrawStringsAndGlyph(spriteBatch, colorText, x, y, font, string1, action, string2, false);
        }


        /// <summary>
        /// Paints four filled rectangles in order, each over the ones before: a white box and a
        /// black box shifted 2 pixels down, then a white box and a black box at y, giving white
        /// edges around black. For width 100 and height 20 the sizes are 110×30, 108×28, 106×22 and
        /// 104×20.
        /// </summary>
        public static void DrawBorder(OeSpriteBatch spriteBatch, float depth, int x, int y, int width, int height)
        {
            int borderWidth = 4; // Multiply by 2 for both sides
            int borderHeight = 2;
            int borderGradientWidth = 4;
            int borderGradientHeight = 8;
            int offset = 2;
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.WHITE, depth, x, y + offset, borderWidth + width + borderHeight + borderGradientWidth, borderHeight + height + borderGradientHeight, 0, true);
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLACK, depth, x, y + offset, borderWidth + width + borderGradientWidth, height + borderGradientHeight, 0, true);
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.WHITE, depth, x, y, borderWidth + width + borderHeight, borderHeight + height, 0, true);
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLACK, depth, x, y, borderWidth + width, height, 0, true);
        }

        public static void DrawStringsAndGlyph(OeSpriteBatch spriteBatch, OeColor colorText, float x, float y, string font, string string1, string action, string string2, bool drawBorder)
        {
            Microsoft.Xna.Framework.Rectangle size1 = OeDrawTool.GetBounds(string1, font);
            OeInput input = OeInput.Instance();
            OePlayerActionState pAction = input.GetPlayerAction(action);
            Microsoft.Xna.Framework.Rectangle sizeGlyph = pAction.GetCurrentGlyphRectangle(font);
            Microsoft.Xna.Framework.Rectangle size2 = OeDrawTool.GetBounds(string2, font);
            // Centers the whole line on x: widths 40, 12 and 30 give a total of 82 and an offset
            // of 41, so string1 starts at x−41, the glyph at x−1 and string2 at x+11. The border
            // height is fixed at 20.
            int totalWidth = size1.Width + sizeGlyph.Width + size2.Width;
            int offset = totalWidth / 2;
            if (drawBorder)
            {
                DrawBorder(spriteBatch, 1, (int)x - offset, (int)y, totalWidth, 20);
            }

            spriteBatch.DrawString(font, string1, colorText, 1, x - offset, y, OeAlign.LEFT, OeAlign.CENTER, false);

            pAction.DrawCurrentGlyph(spriteBatch, 1, font, OeColor.WHITE, false, true, OeAlign.LEFT, OeAlign.CENTER, x + size1.Width - offset, y);

            spriteBatch.DrawString(font, string2, colorText, 1, x + size1.Width + sizeGlyph.Width - offset, y, OeAlign.LEFT, OeAlign.CENTER, false);
        }
    }
}
