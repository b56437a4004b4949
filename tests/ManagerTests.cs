/*
 * Drives the engine's resource managers against files written in the test folder: tunings for two
 * difficulties, a thing-settings file saved and then read back through its manager, and every
 * manager's Setup and ProcessAsync pair on empty data folders in both sync and async modes.
 * CreateDirectories reaches the program's private start-up method by reflection, so the folder
 * tree matches what the game builds. Process stands in for the loader's frame loop: it calls one
 * ProcessAsync delegate until it returns true and fails the test after 30 seconds instead of
 * hanging.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using AlreNo;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The resource managers as OeGameLoader drives them, each test in its own working folder.
    /// </summary>
    [Collection("cwd")]
    public class ManagerTests
    {
        /// <summary>
        /// The data tree as the program creates it at start-up.
        /// </summary>
        private static void CreateDirectories()
        {
            // GetMethod returns null if the name or the flags stop matching, and Invoke then
            // throws; an exception raised inside the method reaches the test wrapped in a
            // TargetInvocationException.
            typeof(OeProgram).GetMethod("CreateDirectories", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// Polls like the loader does, once per frame, until ProcessAsync reports true.
        /// </summary>
        private static void Process(Func<bool> processAsync)
        {
            // Worked bound: 30 s at about 16 ms per poll allows at most about 1875 polls before
            // the assert fails.
            Stopwatch watch = Stopwatch.StartNew();
            while (!processAsync())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 30, "ProcessAsync never returned true");
                // 16 ms is about one frame at 60 frames per second.
                Thread.Sleep(16);
            }
        }

        [Fact]
        public void ChangeDifficultyGivesEachDifficultyItsOwnTunings()
        {
            TempFolder.Run(() =>
            {
                // Each difficulty gets its own numbered folder, while 777.ini sits at the tunings
                // root.
                Directory.CreateDirectory("data/tunings/0");
                Directory.CreateDirectory("data/tunings/1");
                File.WriteAllText("data/tunings/777.ini", "[INT][WIPE_SPEED]=8\n");
                File.WriteAllText("data/tunings/0/ENEMY_CRAB.ini", "[INT][HEALTH]=4\n[FLT][SPEED]=1.25\n");
                // The two difficulties use different numbers, so reading from the wrong folder
                // would fail the asserts.
                File.WriteAllText("data/tunings/1/ENEMY_CRAB.ini", "[INT][HEALTH]=9\n[FLT][SPEED]=2.5\n");

                OeTuningManager.ChangeDifficulty(0);
                Assert.Equal(4, OeTuningManager.GetHealth("ENEMY_CRAB"));
                Assert.Equal(1.25f, OeTuningManager.GetTuning("ENEMY_CRAB", "[FLT][SPEED]"));
                // GetGlobal777TuningAsInt reads the root 777.ini file, not the difficulty folder.
                Assert.Equal(8, OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_SPEED]"));

                OeTuningManager.ChangeDifficulty(1);
                // DIFFICULTY follows the most recent ChangeDifficulty call.
                Assert.Equal(1, OeTuningManager.DIFFICULTY);
                Assert.Equal(9, OeTuningManager.GetHealth("ENEMY_CRAB"));
                Assert.Equal(2.5f, OeTuningManager.GetTuning("ENEMY_CRAB", "[FLT][SPEED]"));
                // The root value is still 8 after switching, so the switch only changes the
                // per-difficulty files.
                Assert.Equal(8, OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_SPEED]"));
            });
        }

        [Fact]
        public void ThingSettingsSavedAndLoadedBackKeepTheirData()
        {
            TempFolder.Run(() =>
            {
                // Builds the program's folder tree first, because Save writes into it.
                CreateDirectories();
                OeThingSettings settings = new OeThingSettings();
                settings.SetFileName("PLAYER");
                OeThingSettingsData data = settings.mData;
                data.mHasAI = true;
                data.mRoutineId = 22;
                data.mHasCollision = true;
                data.mCollisionWidth = 12;
                data.mCollisionHeight = 20;
                data.mHasDrawing = true;
                data.mDefaultState = "STEP1";
                data.mDefaultPhase = "STEP3";
                // Two images that differ in every flag checked below; the second leaves
                // mCanAnimate at false so the load cannot just copy the first image's flags.
                OeList<OeImageData> spawn = new OeList<OeImageData>();
                spawn.Add(new OeImageData { mImage = "playerSpawn_00", mCanAnimate = true, mAnimationStops = true, mFlipSpeed = 4 });
                spawn.Add(new OeImageData { mImage = "playerGlow", mOffsetX = -3, mDepth = 0.5f });
                OeDictionaryStringObject<OeList<OeImageData>> phases = new OeDictionaryStringObject<OeList<OeImageData>>();
                // An empty phase list is included to check that it survives the round trip as a
                // list of zero images.
                phases.Add("DEATH", new OeList<OeImageData>());
                phases.Add("STEP3", spawn);
                OeDictionaryStringObject<OeList<OeImageData>> defaultPhases = new OeDictionaryStringObject<OeList<OeImageData>>();
                OeList<OeImageData> body = new OeList<OeImageData>();
                body.Add(new OeImageData { mImage = "playerBody" });
                defaultPhases.Add("DEFAULT", body);
                // Two states: DEFAULT with one phase holding one image, and STEP1 with the empty
                // DEATH phase and the two-image STEP3 phase.
                data.mMapGraphicsData.Add("DEFAULT", defaultPhases);
                data.mMapGraphicsData.Add("STEP1", phases);
                settings.Save();

                // Even with Setup(false), the loader's pattern of polling ProcessAsync until it
                // returns true is followed.
                OeThingSettingsManager.Instance().Setup(false);
                Process(OeThingSettingsManager.Instance().ProcessAsync);
                // The setting is looked up by the same name given to SetFileName.
                OeThingSettingsData loaded = OeThingSettingsManager.Instance().GetSetting("PLAYER").mData;

                Assert.True(loaded.mHasAI);
                Assert.Equal(22, loaded.mRoutineId);
                Assert.True(loaded.mHasCollision);
                Assert.Equal(12, loaded.mCollisionWidth);
                Assert.Equal(20, loaded.mCollisionHeight);
                Assert.True(loaded.mHasDrawing);
                Assert.Equal("STEP1", loaded.mDefaultState);
                Assert.Equal("STEP3", loaded.mDefaultPhase);
                // Count() counts states, not phases: DEFAULT and STEP1.
                Assert.Equal(2, loaded.mMapGraphicsData.Count());
                Assert.Equal("playerBody", loaded.mMapGraphicsData["DEFAULT"]["DEFAULT"][0].mImage);
                Assert.Equal(0, loaded.mMapGraphicsData["STEP1"]["DEATH"].Count);
                OeList<OeImageData> images = loaded.mMapGraphicsData["STEP1"]["STEP3"];
                Assert.Equal(2, images.Count);
                Assert.Equal("playerSpawn_00", images[0].mImage);
                Assert.True(images[0].mCanAnimate);
                Assert.True(images[0].mAnimationStops);
                Assert.Equal(4, images[0].mFlipSpeed);
                Assert.Equal("playerGlow", images[1].mImage);
                Assert.False(images[1].mCanAnimate);
                Assert.Equal(-3, images[1].mOffsetX);
                Assert.Equal(0.5f, images[1].mDepth);
            });
        }

        /// <summary>
        /// The managers' Setup and ProcessAsync pairs in OeGameLoader's job order. The loader
        /// itself cannot be run here: it is internal, IS_ASYNC is a static readonly constant, and
        /// its first and last jobs need the OeGame (game helper, sprite batch, map).
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LoadingFinishesOnEmptyDataFolders(bool isAsync)
        {
            // The theory runs twice, once with isAsync false and once with true, so both modes
            // must finish on empty folders.
            TempFolder.Run(() =>
            {
                CreateDirectories();
                // Difficulty comes first, as in the loader, so the later managers start from the
                // default tunings.
                OeTuningManager.ChangeDifficulty(OeGlobals.DEFAULT_DIFFICULTY);
                OeSheetManager.Instance().Setup(isAsync);
                Process(OeSheetManager.Instance().ProcessAsync);
                OeThingSettingsManager.Instance().Setup(isAsync);
                Process(OeThingSettingsManager.Instance().ProcessAsync);
                // The audio manager is the only one here that needs Init before its Setup.
                OeAudioManager.Instance().Init();
                OeAudioManager.Instance().Setup(isAsync);
                Process(OeAudioManager.Instance().ProcessAsync);
                OeAnimTileManager.Instance().Setup(isAsync);
                Process(OeAnimTileManager.Instance().ProcessAsync);
                OeFontManager.Instance().Setup(isAsync);
                Process(OeFontManager.Instance().ProcessAsync);
                OeParticleManager.Instance().Setup(isAsync);
                Process(OeParticleManager.Instance().ProcessAsync);
                OePropManager.Instance().Setup(isAsync);
                Process(OePropManager.Instance().ProcessAsync);
                OeShaderManager.Instance().Setup(isAsync);
                Process(OeShaderManager.Instance().ProcessAsync);

                // With no data files, both lists must be empty instead of holding leftovers or
                // placeholders.
                Assert.Equal(0, OeThingSettingsManager.Instance().GetArray().Count);
                Assert.Equal(0, OeAudioManager.Instance().GetSoundsNames().Count);
            });
        }
    }
}
