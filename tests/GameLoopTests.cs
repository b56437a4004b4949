/*
 * Starts the built program as its own dotnet process in a temporary copy of the shipped data,
 * collects its standard output line by line and steers it with xdotool key presses: space until
 * the title gives way to the main menu, then Up and Return until the process ends. The end is
 * checked twice, by the exit within 30 seconds and by the last line of the log file. Output
 * arrives on another thread while the test thread polls, so every use of the line list is under
 * its lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the real program on the shipped data, on the display that xvfb-run provides, and
    /// drives it with key presses sent by xdotool.
    /// </summary>
    public class GameLoopTests
    {
        /// <summary>
        /// Every output line so far, filled from the output event and read by HasLine and the
        /// failure messages.
        /// </summary>
        private readonly List<string> _mLines = new List<string>();

        [Fact]
        public void TitleLeadsToMainMenuAndExitEndsTheGame()
        {
            string root = TempFolder.GetRepositoryRoot();
            string dir = Directory.CreateTempSubdirectory().FullName;
            CopyFolder(Path.Combine(root, "001_FutureDeathArena", "data"), Path.Combine(dir, "data"));

            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "FutureDeathArena.dll"));
            info.WorkingDirectory = dir;
            info.RedirectStandardOutput = true;
            // XDG_DATA_HOME points at the temporary folder, which is where the log is later read
            // from, under FutureDeathArena/log.txt.
            info.Environment["XDG_DATA_HOME"] = dir;
            using (Process game = Process.Start(info))
            {
                // A null line marks the end of the output stream and is not stored.
                game.OutputDataReceived += (sender, e) => { lock (_mLines) { if (e.Data != null) _mLines.Add(e.Data); } };
                game.BeginOutputReadLine();
                try
                {
                    WaitForLine("Map loaded 777");
                    WaitForLine("Loading complete");
                    // The title takes keys only once its fade is over, and the menu only after
                    // its wipe, so each press is repeated until the program answers.
                    for (int i = 0; i < 20 && !HasLine("Map loaded MAINMENU"); i++)
                    {
                        Press("space");
                        Thread.Sleep(1000);
                    }
                    WaitForLine("Map loaded MAINMENU");
                    // At most five tries, stopping as soon as the process has ended.
                    for (int i = 0; i < 5 && !game.HasExited; i++)
                    {
                        Thread.Sleep(2000);
                        // The selection wraps, so one step up from START lands on EXIT, the
                        // last entry.
                        Press("Up");
                        Press("Return");
                    }
                    Assert.True(game.WaitForExit(30000), "the exit entry did not end the game:\n" + string.Join("\n", _mLines));
                    string log = File.ReadAllText(Path.Combine(dir, "FutureDeathArena", "log.txt"));
                    Assert.EndsWith("Game has exited", log.TrimEnd());
                }
                finally
                {
                    // The process tree is killed and the folder removed whether or not the test
                    // passed.
                    if (!game.HasExited)
                    {
                        game.Kill(true);
                    }
                    Directory.Delete(dir, true);
                }
            }
        }

        private bool HasLine(string text)
        {
            lock (_mLines)
            {
                // A line counts if it contains the text anywhere.
                return _mLines.Exists(line => line.Contains(text));
            }
        }

        /// <summary>
        /// Polls every 100 ms for up to 60 seconds, then fails with the whole output collected so
        /// far.
        /// </summary>
        private void WaitForLine(string text)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < 60)
            {
                if (HasLine(text))
                {
                    return;
                }
                Thread.Sleep(100);
            }
            lock (_mLines)
            {
                Assert.Fail("no \"" + text + "\" in the log:\n" + string.Join("\n", _mLines));
            }
        }

        private static void Press(string key)
        {
            // Key down, then key up, each waiting for xdotool to finish and then 150 ms, so one
            // press takes at least 300 ms.
            foreach (string step in new[] { "keydown", "keyup" })
            {
                using (Process xdotool = Process.Start("xdotool", step + " " + key))
                {
                    xdotool.WaitForExit();
                }
                Thread.Sleep(150);
            }
        }

        private static void CopyFolder(string from, string to)
        {
            // Copies every file under the folder, creating each target folder first; folders that
            // hold no files are not recreated.
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
