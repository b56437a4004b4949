using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs an action with a new empty temp folder as the working folder, then restores the old
    /// one and deletes the temp folder; and finds the repository the tests run from.
    /// </summary>
    static class TempFolder
    {
        /// <summary>
        /// The folder that holds FutureDeathArena.slnx, above the test binaries.
        /// </summary>
        public static string GetRepositoryRoot()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "FutureDeathArena.slnx")))
            {
                root = Path.GetDirectoryName(root);
            }
            return root;
        }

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
