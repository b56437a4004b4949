/*
 * Checks four behaviours through the program's own code: args.txt read by the private
 * HandleArgsFile, the key-binding prompt in OeUtils.UpdateBinding, the strings file against the
 * debug strings, and the shipped game's sound list. UseGameHelper swaps OeGame's private static
 * game helper by reflection, so FdGameHelper can serve the code under test without a running game,
 * and each test puts the old helper back in a finally block. Static flags and paths that a test
 * changes are read before it starts and restored in finally, since later tests in the process see
 * the same statics.
 */
using System;
using System.IO;
using System.Reflection;
using AlreNo;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Input.Checks;
using AlreNo.Resources;
using AlreNo.Utils;
using FutureDeathArena;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Mends found by use: args.txt, the binding prompt, the string flags and the shipped
    /// sounds, each through the code that the program runs.
    /// </summary>
    [Collection("cwd")]
    public class MendTests
    {
        /// <summary>
        /// Puts in the game helper that OeGame would hold and returns the one it replaced.
        /// </summary>
        private static OeGameHelper UseGameHelper(OeGameHelper helper)
        {
            // GetField returns null if the field is renamed, and the next line would then throw.
            FieldInfo field = typeof(OeGame).GetField("_mGameHelper", BindingFlags.NonPublic | BindingFlags.Static);
            // The old helper, which may be null, is returned so the caller can put it back
            // unchanged.
            OeGameHelper old = (OeGameHelper)field.GetValue(null);
            field.SetValue(null, helper);
            return old;
        }

        [Fact]
        public void ArgsFileOnSeveralLinesAppliesEveryFlag()
        {
            // Read outside TempFolder.Run so the finally block can restore them whatever happens
            // inside.
            bool oldVsync = OeConfigFileUser.USER_IS_VSYNC;
            bool oldFps = OeConfigFileUser.USER_IS_SHOWING_FPS;
            TempFolder.Run(() =>
            {
                try
                {
                    // As echo and editors write it: a newline after the last value.
                    File.WriteAllText("args.txt", "-vsync 0\n-show_fps  1\n");
                    // Each flag is set to the opposite of what the file asks for, so the asserts
                    // show that the file changed both.
                    OeConfigFileUser.USER_IS_VSYNC = true;
                    OeConfigFileUser.USER_IS_SHOWING_FPS = false;
                    // Static and without parameters, hence Invoke(null, null).
                    typeof(OeProgram).GetMethod("HandleArgsFile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    Assert.False(OeConfigFileUser.USER_IS_VSYNC);
                    Assert.True(OeConfigFileUser.USER_IS_SHOWING_FPS);
                }
                finally
                {
                    OeConfigFileUser.USER_IS_VSYNC = oldVsync;
                    OeConfigFileUser.USER_IS_SHOWING_FPS = oldFps;
                }
            });
        }

        private static bool Bind(params Keys[] keys)
        {
            // One input tick with exactly the given keys held and the mouse at rest, then one call
            // to the prompt for player 0, slot 0, action GAME_A.
            OeInput.Instance().Update(new KeyboardState(keys), new MouseState());
            return OeUtils.UpdateBinding(0, 0, "GAME_A");
        }

        /// <summary>
        /// The slot as bindings/player0.ini holds it.
        /// </summary>
        private static OeInputCheckSomething SavedSlot()
        {
            // A new OeInputPlayer is used instead of the live one, so the check reflects what was
            // saved.
            return new OeInputPlayer(0).GetData("GAME_A").GetCheck(0);
        }

        [Fact]
        public void BindingPromptTakesAKeyLeavesOnEscapeAndClearsOnDelete()
        {
            string oldDirectory = OeGlobals.SAVE_DIRECTORY;
            OeGameHelper oldHelper = UseGameHelper(new FdGameHelper());
            TempFolder.Run(() =>
            {
                try
                {
                    // Points saves at the test folder, so the prompt writes its binding file there
                    // and the real one is left alone.
                    OeGlobals.SAVE_DIRECTORY = Directory.GetCurrentDirectory() + "/";
                    Directory.CreateDirectory("bindings");
                    // With no key held the prompt does not finish, so it returns false.
                    Assert.False(Bind());
                    Assert.True(Bind(Keys.J));
                    Assert.Equal("J", SavedSlot().GetGlyphString());

                    // Each answer closes the prompt, and the next one waits for a release.
                    Assert.False(Bind());
                    // Escape finishes the prompt but keeps the earlier binding, J.
                    Assert.True(Bind(Keys.Escape));
                    Assert.Equal("J", SavedSlot().GetGlyphString());

                    Assert.False(Bind());
                    // Delete finishes the prompt and leaves a dummy check in the slot.
                    Assert.True(Bind(Keys.Delete));
                    Assert.True(SavedSlot().IsDummy());
                }
                finally
                {
                    OeGlobals.SAVE_DIRECTORY = oldDirectory;
                    UseGameHelper(oldHelper);
                }
            });
        }

        [Fact]
        public void WriteStringsSavesEveryKeyAndDebugStringsShowTheKeys()
        {
            OeGameHelper oldHelper = UseGameHelper(new FdGameHelper());
            TempFolder.Run(() =>
            {
                try
                {
                    // Setup fills the string table before Save writes it out.
                    OeStrings.Setup();
                    Directory.CreateDirectory("data/misc");
                    OeStrings.Save();
                    string[] lines = File.ReadAllLines("data/misc/strings.ini");

                    // With this flag on, the debug strings use each key as its own value, as the
                    // inner assert checks.
                    OeGlobals.OVERRIDE_FORCE_DEBUG_STRINGS = true;
                    OeDictionaryStringObject<string> debug = new OeDictionaryStringObject<string>();
                    OeGame.GameHelper.AddStrings(debug);
                    // One line per key, in the same order as the debug keys, so lines can be
                    // compared by index.
                    Assert.Equal(debug.Count(), lines.Length);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Each line has the form KEY=value, with the value that OeStrings.Get
                        // returns.
                        Assert.Equal(debug.Keys[i] + "=" + OeStrings.Get(debug.Keys[i]), lines[i]);
                        Assert.Equal(debug.Keys[i], debug.Values[i]);
                    }
                }
                finally
                {
                    OeGlobals.OVERRIDE_FORCE_DEBUG_STRINGS = false;
                    UseGameHelper(oldHelper);
                }
            });
        }

        /// <summary>
        /// Needs an audio device; with no sound card, ALSOFT_DRIVERS=null gives OpenAL a silent one.
        /// </summary>
        [Fact]
        public void SoundTestFindsEveryEffectAndPlaysAndStopsEveryTrack()
        {
            // TempFolder.Run is not used here, so the working directory is saved and restored by
            // hand.
            string old = Directory.GetCurrentDirectory();
            string root = TempFolder.GetRepositoryRoot();
            OeList<OeStringPair> music = new OeList<OeStringPair>();
            OeList<OeStringPair> sfx = new OeList<OeStringPair>();
            // The game's own helper supplies the lists; each pair's mValue is the name the audio
            // manager is asked for.
            new FdGameHelper().SetupMusicAndSfxList(music, sfx);
            OeAudioManager audio = OeAudioManager.Instance();
            try
            {
                // The test runs against the real game folder under the repository root, so it
                // checks the sounds that ship.
                Directory.SetCurrentDirectory(Path.Combine(root, "001_FutureDeathArena"));
                audio.Init();
                audio.Setup(false);
                for (int i = 0; i < sfx.Count; i++)
                {
                    // The missing effect's name is the failure message.
                    Assert.True(audio.GetSoundsNames().ContainsValue(sfx[i].mValue), sfx[i].mValue);
                }
                for (int i = 0; i < music.Count; i++)
                {
                    audio.PlayMusic(music[i].mValue, true, true);
                    Assert.Equal(MediaState.Playing, MediaPlayer.State);
                    audio.StopMusic();
                    // Each track must both start playing and stop, one at a time, before the next.
                    Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                }
            }
            finally
            {
                // Disposed in finally so the audio device is released even when an assert fails.
                audio.Dispose();
                Directory.SetCurrentDirectory(old);
            }
        }
    }
}
