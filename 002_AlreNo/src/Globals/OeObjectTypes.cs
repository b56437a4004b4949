/*
 * Constant integer ids for object types, kept in a class not meant to be created directly.
 */
namespace AlreNo.Globals
{
    public class OeObjectTypes
    {
        public const int NOTHING = 0;
        public const int PATH_HELPER = 50;
        public const int PLAYER = -125;
        public const int ALL = -126;
        public const int DEFAULT = -127;
        protected OeObjectTypes()
        {
        }
    }
}
