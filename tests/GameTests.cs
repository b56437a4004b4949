/*
 * Checks game rules that need no running frames: the save file round trip, recordings written and
 * read by the recording handler, the two-byte network form of an input frame, lives and credits,
 * and score with its extends. Tests that change static state, the save folder, the save slot or
 * the game mode, keep the old value and put it back in a finally block; the save and recording
 * tests also delete their temporary folders there.
 */
using System;
using System.IO;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Utils;
using FutureDeathArena;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class GameTests
    {
        [Fact]
        public void SaveDataWrittenAndLoadedKeepsUnlocksAchievementsNotesAndBests()
        {
            string oldDirectory = OeGlobals.SAVE_DIRECTORY;
            int oldSlot = OeGameSaveManager.CurrentSaveSlot;
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                OeGlobals.SAVE_DIRECTORY = dir + "/";
                // Init makes the slot's save data through this delegate, so the current save data
                // casts to FdGameSaveData.
                OeGameSaveManager.CreateGameSave create = () => new FdGameSaveData();
                OeGameSaveManager.CurrentSaveSlot = 7;
                OeGameSaveManager.Init(create);
                FdGameSaveData data = (FdGameSaveData)OeGameSaveManager.GetCurrentSaveData();
                data.mIsStuffUnlockedEarly = true;
                data.mIsModDoomTimerOn = true;
                // Achievements 0 and 99 and notifications 4 and 0 are set so that values and order
                // can be compared after loading.
                data.SetAchievement(0);
                data.SetAchievement(99);
                data.mNotifications.Add(4);
                data.mNotifications.Add(0);
                // A score record is looked up by mode name and three numbers; the same arguments
                // must find the same record after loading.
                FdScoreSaveData arcade = data.GetScoreData("ARCADE", 2, 0, 3);
                arcade.SCORE = 1234567;
                arcade.RANK = 4;
                arcade.TIME = 90000;
                data.GetScoreData("BOSSRUSH", 0, 3, 1).SCORE = 500;
                // Save writes the slot 7 file into the temporary save folder.
                data.Save();

                // A map built on another slot and then back on this one reads the file again.
                OeGameSaveManager.CurrentSaveSlot = 8;
                // Slot 8 has no file in the new folder, so its data holds no score records.
                OeGameSaveManager.Init(create);
                Assert.Equal(0, ((FdGameSaveData)OeGameSaveManager.GetCurrentSaveData()).mScoreData.Count);
                OeGameSaveManager.CurrentSaveSlot = 7;
                OeGameSaveManager.Init(create);
                FdGameSaveData loaded = (FdGameSaveData)OeGameSaveManager.GetCurrentSaveData();

                // The loaded data is a new object, so every match below was read back rather than
                // shared.
                Assert.NotSame(data, loaded);
                Assert.True(loaded.mIsStuffUnlockedEarly);
                Assert.True(loaded.mIsModDoomTimerOn);
                // A flag never set stays false after the round trip.
                Assert.False(loaded.mIsModNoHealingOn);
                Assert.Equal(data.mAchievements, loaded.mAchievements);
                Assert.Equal(new[] { 4, 0 }, new[] { loaded.mNotifications[0], loaded.mNotifications[1] });
                FdScoreSaveData best = loaded.GetScoreData("ARCADE", 2, 0, 3);
                Assert.Equal(1234567, best.SCORE);
                Assert.Equal(4, best.RANK);
                Assert.Equal(90000, best.TIME);
                FdScoreSaveData rush = loaded.GetScoreData("BOSSRUSH", 0, 3, 1);
                Assert.Equal(500, rush.SCORE);
                // Values never set stay unrecorded, which the menus show as N/A.
                Assert.Equal(-1, rush.RANK);
                Assert.Equal(-1, rush.TIME);
                // Both lookups found a loaded record instead of adding a new one.
                Assert.Equal(2, loaded.mScoreData.Count);
            }
            finally
            {
                OeGlobals.SAVE_DIRECTORY = oldDirectory;
                OeGameSaveManager.CurrentSaveSlot = oldSlot;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RecordingWrittenByHandlerReadsBackSameFrames()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                FdRecordingFrame[] frames = new FdRecordingFrame[6];
                for (int i = 0; i < frames.Length; i++)
                {
                    frames[i] = new FdRecordingFrame();
                    // The last two frames hold no input yet and are left out of the file.
                    frames[i].mIsWrittenTo = i < 4;
                }
                frames[1].mIsShootingPressed = true;
                // Full tilt on the stick is 1,000,000,000, as the network test shows; frame 1 is
                // full left and frame 2 half tilt on y.
                frames[1].mLeftAxis.x = -1000000000;
                frames[2].mIsBoostPressed = true;
                frames[2].mIsMenuSelectTapped = true;
                frames[2].mLeftAxis.y = 500000000;
                frames[3].mIsUpTapped = true;
                frames[3].mIsDownTapped = true;
                frames[3].mIsShootingTwoPressed = true;

                // Same layout as OeMapManager.SaveRecording: difficulty, seed, then the handler.
                FileInfo file = new FileInfo(Path.Combine(dir, "[x]{1}(LEVEL).txt"));
                OeTextWriter writer = new OeTextWriter(file);
                // Difficulty 2 and seed 12345 go first and are read back in the same order before
                // the handler reads the frames.
                writer.WriteInt(2);
                writer.WriteInt(12345);
                new FdRecordingHandler().Write(writer, frames);
                writer.WriteEOF();
                writer.Close();

                OeTextReader reader = new OeTextReader(file);
                Assert.Equal(2, reader.ReadInt());
                Assert.Equal(12345, reader.ReadInt());
                OeRecordingFrame[] read = new FdRecordingHandler().Read(reader);

                for (int i = 0; i < 4; i++)
                {
                    FdRecordingFrame frame = Assert.IsType<FdRecordingFrame>(read[i]);
                    Assert.True(frame.mIsWrittenTo);
                    // Frames are compared through GetFirstBit, the packed value also sent as the
                    // first network byte, and through both stick axes.
                    Assert.Equal(frames[i].GetFirstBit(), frame.GetFirstBit());
                    Assert.Equal(frames[i].mLeftAxis.x, frame.mLeftAxis.x);
                    Assert.Equal(frames[i].mLeftAxis.y, frame.mLeftAxis.y);
                }
                // Playback reads past the recording, so the next slot holds an empty frame.
                FdRecordingFrame after = Assert.IsType<FdRecordingFrame>(read[4]);
                Assert.False(after.mIsWrittenTo);
                Assert.Equal(0, after.GetFirstBit());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FrameSentOverTheNetworkKeepsButtonsAndStick()
        {
            FdRecordingFrame sent = new FdRecordingFrame();
            sent.mIsBoostPressed = true;
            sent.mIsShootingTwoPressed = true;
            sent.mLeftAxis.x = 1000000000;
            sent.mLeftAxis.y = -400000000;

            // OeMapManager packs each frame into two bytes and unpacks them into another frame.
            FdRecordingFrame received = new FdRecordingFrame();
            // Each packed value is cast to a byte, as in a two-byte network packet; the receiving
            // frame starts empty.
            received.ReadFirstBit((byte)sent.GetFirstBit());
            received.ReadSecondBit((byte)sent.GetSecondBit());

            Assert.True(received.mIsBoostPressed);
            Assert.True(received.mIsShootingTwoPressed);
            Assert.False(received.mIsShootingPressed);
            Assert.False(received.mIsMenuSelectTapped);
            // The stick travels in steps of a seventh, so a full tilt arrives whole.
            Assert.Equal(1000000000, received.mLeftAxis.x);
            // A seventh of full tilt is about 142,857,143, so the range allows half a step,
            // 1,000,000,000 / 14 or about 71,428,571, either side of the sent value; the step
            // -3/7, about -428,571,429, lies about 28.6 million away and inside it.
            Assert.InRange(received.mLeftAxis.y, -400000000 - 1000000000 / 14, -400000000 + 1000000000 / 14);
        }

        [Fact]
        public void LivesAndCreditsDecideBetweenContinueAndGameOver()
        {
            // A new status with one life and one credit; these defaults are what Reset restores
            // later.
            FdGameStatus status = new FdGameStatus();
            status.SetDefaultLives(1);
            status.SetDefaultCredits(1);

            // The death state goes to the continue prompt only once lives drop below zero.
            status.DecrementLives();
            Assert.Equal(0, status.GetCurrentLives());
            status.DecrementLives();
            Assert.True(status.GetCurrentLives() < 0);
            // Losing both lives left the credit untouched.
            Assert.Equal(1, status.GetCredits());

            // Continuing spends a credit and refills the lives.
            status.DecrementCredits();
            status.ResetLivesToDefault();
            Assert.Equal(1, status.GetCurrentLives());
            Assert.Equal(0, status.GetCredits());
            Assert.Equal(1, status.CREDITS_USED);

            // A new run gives the credits back and forgets the ones used.
            status.Reset();
            // Both values come back from the defaults set at the start, not from their values
            // before Reset.
            Assert.Equal(1, status.GetCredits());
            Assert.Equal(1, status.GetCurrentLives());
            Assert.Equal(0, status.CREDITS_USED);
        }

        [Fact]
        public void ScoreUsesTheMultiplierAndEarnsExtendsOnlyOutsideBossRush()
        {
            // CURRENT_GAME_MODE is static, so it is kept here and restored in finally for the
            // tests that run after.
            int oldMode = FdGameStatus.CURRENT_GAME_MODE;
            try
            {
                FdGameStatus.CURRENT_GAME_MODE = FdGameStatus.GAME_MODE_ARCADE;
                FdGameStatus status = new FdGameStatus();
                status.SetDefaultLives(2);
                status.MULTIPLIER = 3;
                // Time bonus: 5 seconds x 100 x multiplier 3.
                status.AddScore(5, true, false);
                Assert.Equal(1500, status.SCORE);
                // The grading bonus is added as is.
                status.AddScore(48500, false, false);
                Assert.Equal(50000, status.SCORE);

                // With 50,000 points Update adds one life, 2 to 3, and ShowExtend reports it once
                // and then false.
                status.Update();
                Assert.Equal(3, status.GetCurrentLives());
                Assert.True(status.ShowExtend());
                Assert.False(status.ShowExtend());
                // The next extend needs 850,000.
                status.Update();
                Assert.Equal(3, status.GetCurrentLives());

                FdGameStatus.CURRENT_GAME_MODE = FdGameStatus.GAME_MODE_BOSS_RUSH;
                FdGameStatus rush = new FdGameStatus();
                // In boss rush 60,000 points, more than earned the arcade extend, leave the lives
                // at 0 after Update.
                rush.SetDefaultLives(0);
                rush.AddScore(60000, false, false);
                rush.Update();
                Assert.Equal(0, rush.GetCurrentLives());
            }
            finally
            {
                FdGameStatus.CURRENT_GAME_MODE = oldMode;
            }
        }
    }
}
