// Stand-in for FNA's FNALoggerEXT, which MonoGame lacks. MonoGame never calls these
// delegates; they only hold what OeProgram assigns.
using System;

namespace Microsoft.Xna.Framework
{
    public static class FNALoggerEXT
    {
        public static Action<string> LogInfo;
        public static Action<string> LogWarn;
        public static Action<string> LogError;
    }
}
