using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using AlreNo;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;
using FutureDeathArena;
using OrangeService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's own game (OeGame with FdGameHelper and the dummy service) on a copy of the
    /// shipped data, stepped frame by frame. GpuThread starts it; tests use it through Run.
    /// </summary>
    static class GameRunner
    {
        private static readonly FieldInfo STATE = typeof(FdMapExtension).GetField("_mGameState", BindingFlags.NonPublic | BindingFlags.Instance);

        private static string _mDirectory;
        private static string _mOldDirectory;

        public static OeGame mGame;

        /// <summary>
        /// Starts the game as OeProgram.Run does and steps it until the first map is up.
        /// </summary>
        public static void Start()
        {
            string root = TempFolder.GetRepositoryRoot();
            string data = Path.Combine(root, "001_FutureDeathArena", "data");
            _mDirectory = Directory.CreateTempSubdirectory().FullName;
            foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(_mDirectory, "data", Path.GetRelativePath(data, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            string oldDirectory = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(_mDirectory);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _mDirectory);
            OeService.LogMessage = OeConsole.LogMessage;
            if (OeConfigFile.Load())
            {
                OeConfigFileUser.Load();
            }
            // One update per frame, as fast as the machine goes, whether or not the window has
            // focus.
            OeConfigFileUser.USER_IS_FULLSCREEN = false;
            OeConfigFileUser.USER_IS_VSYNC = false;
            OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED = false;
            OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS = false;
            mGame = new OeGame(new FdGameHelper(), OeService.CreateService(true, true, false));
            StepUntil(() => GetMap() != null, 60);
            OeGame.ToggleDebugAutoSpeed();
            Directory.SetCurrentDirectory(oldDirectory);
        }

        /// <summary>
        /// Runs the action on the GPU thread in the game's data folder. A fault in the game fails
        /// the test instead of opening the fatal-exception box.
        /// </summary>
        public static void Run(Action action)
        {
            GpuThread.Run(() =>
            {
                Use();
                OeGlobals.IS_EXCEPTION_UNSAFE = true;
                try
                {
                    action();
                }
                finally
                {
                    OeGlobals.IS_EXCEPTION_UNSAFE = false;
                    Directory.SetCurrentDirectory(_mOldDirectory);
                }
            });
        }

        /// <summary>
        /// Goes back to the game's data folder and sets the resource managers up again from it,
        /// as the loader does, since other tests set them up on their own folders.
        /// </summary>
        private static void Use()
        {
            _mOldDirectory = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(_mDirectory);
            OeGlobals.SAVE_DIRECTORY = Path.Combine(_mDirectory, "FutureDeathArena") + "/";
            OeGlobals.SetupFileListArrays();
            OeTuningManager.ChangeDifficulty(OeGlobals.DEFAULT_DIFFICULTY);
            OeTextureManager.Instance().DisposeAllTextures(true);
            OeSheetManager.Instance().Setup(false);
            OeThingSettingsManager.Instance().Setup(false);
            OeAnimTileManager.Instance().Setup(false);
            OeFontManager.Instance().Setup(false);
            OeParticleManager.Instance().Setup(false);
            OePropManager.Instance().Setup(false);
            OeShaderManager.Instance().Setup(false);
        }

        public static OeMap GetMap()
        {
            return mGame.GetMapManager() == null ? null : mGame.GetMapManager().GetCurrentMap();
        }

        /// <summary>
        /// The current map's things that the test wants, in the map's order.
        /// </summary>
        public static List<OeThing> GetThings(Func<OeThing, bool> isWanted)
        {
            List<OeThing> found = new List<OeThing>();
            OeList<OeThing> things = GetMap().GetThings();
            for (int i = 0; i < things.Count; i++)
            {
                if (isWanted(things[i]))
                {
                    found.Add(things[i]);
                }
            }
            return found;
        }

        public static FdMapExtension GetExtension()
        {
            return (FdMapExtension)GetMap().GetExtension();
        }

        public static string GetMapName()
        {
            return GetMap().GetLevelData().GetFileName();
        }

        public static int GetState()
        {
            return (int)STATE.GetValue(GetExtension());
        }

        /// <summary>
        /// Loads a map through the map manager and steps until the new map is the current one,
        /// also when it has the same name as the map before.
        /// </summary>
        public static void LoadMap(string name)
        {
            OeMap old = GetMap();
            mGame.GetMapManager().SetupLoadMap(name);
            StepUntil(() => GetMap() != old && GetMapName() == name, 30);
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                mGame.RunOneFrame();
            }
        }

        public static void StepUntil(Func<bool> isDone, double seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!isDone())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out at map " + (GetMap() == null ? "none" : GetMapName() + " in state " + GetState()));
                mGame.RunOneFrame();
            }
        }
    }
}
