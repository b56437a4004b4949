using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs an action with a new empty temp folder as the working folder, then restores the old
    /// one and deletes the temp folder.
    /// </summary>
    static class TempFolder
    {
        public static void Run(Action action)
        {
            string old = Directory.GetCurrentDirectory();
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                Directory.SetCurrentDirectory(dir);
                action();
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
                Directory.Delete(dir, true);
            }
        }
    }
}
