/*
 * Shared alignment codes: LEFT and TOP share 0, CENTER is 1, RIGHT and BOTTOM share 2, and ToAlign
 * maps true to CENTER and false to LEFT.
 */
using OrangeService;

namespace AlreNo.Globals
{
    public static class OeAlign
    {
        public static int LEFT = 0;
        public static int TOP = 0;

        public static int CENTER = 1;

        public static int RIGHT = 2;
        public static int BOTTOM = 2;

        public static int ToAlign(bool value)
        {
            if (value) { return CENTER; }
            return LEFT;
        }
    }
}
