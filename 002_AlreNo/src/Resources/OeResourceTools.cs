using System;
using System.IO;
using System.Threading.Tasks;
using AlreNo.Collections;
using AlreNo.Globals;

namespace AlreNo.Resources
{
    /// <summary>
    /// Loading steps the resource managers share.
    /// </summary>
    internal static class OeResourceTools
    {
        /// <summary>
        /// Loads up to amount savers named from names[next] on into array; true once every name
        /// is loaded.
        /// </summary>
        public static bool LoadSavers<T>(OeList<string> names, ref int next, int amount, OeList<T> array) where T : OeSaver, new()
        {
            for (int i = 0; i < amount && next < names.Count; i++)
            {
                T saver = new T();
                saver.SetFileName(names[next]);
                saver.Load();
                array.Add(saver);
                next++;
            }
            return next >= names.Count;
        }

        /// <summary>
        /// Null when no saver has the name.
        /// </summary>
        public static T GetSaver<T>(OeList<T> array, string name) where T : OeSaver
        {
            for (int i = 0; i < array.Count; i++)
            {
                if (array[i].GetFileName().Equals(name))
                {
                    return array[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Files matching the pattern, sorted by file name; a missing folder gives none.
        /// </summary>
        public static FileInfo[] GetFiles(string directory, string pattern)
        {
            DirectoryInfo dir = OeGlobals.CreateDirectoryHandle(directory);
            if (!dir.Exists)
            {
                return new FileInfo[0];
            }
            FileInfo[] files = dir.GetFiles(pattern);
            Array.Sort(files, (a, b) => string.CompareOrdinal(a.Name, b.Name));
            return files;
        }

        /// <summary>
        /// Async runs load on a worker task kept in task for IsDone; otherwise load runs now and
        /// task stays null.
        /// </summary>
        public static void Run(bool isAsync, Action load, ref Task task)
        {
            task = null;
            if (isAsync)
            {
                task = Task.Run(load);
            }
            else
            {
                load();
            }
        }

        /// <summary>
        /// True once the task is done, or when there is none; a done task is cleared and an
        /// error from it is thrown here.
        /// </summary>
        public static bool IsDone(ref Task task)
        {
            if (task == null)
            {
                return true;
            }
            if (!task.IsCompleted)
            {
                return false;
            }
            Task done = task;
            task = null;
            done.GetAwaiter().GetResult();
            return true;
        }
    }
}
