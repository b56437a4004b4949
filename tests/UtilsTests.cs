/*
 * Tests engine utilities. User config must survive a save and load, and an ini key must match only
 * its own line. Level tiles and camera data written into one text stream must read back in the
 * same order. Rectangle, camera and point tests pin down whether shared edges count. The config
 * test changes static globals, so it snapshots them first and restores them in finally.
 */
using System.IO;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Utils;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class UtilsTests
    {
        [Fact]
        public void UserConfigSavedAndLoadedKeepsEveryValue()
        {
            string oldDirectory = OeGlobals.SAVE_DIRECTORY;
            // SaveHelper copies the current static config into an in-memory writer, so finally can
            // restore it and later tests see their usual values.
            OeIniWriter snapshot = new OeIniWriter();
            OeConfigFileUser.SaveHelper(snapshot);
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                // SAVE_DIRECTORY is redirected to the temp folder before saving, and the trailing
                // slash keeps the path joined.
                OeGlobals.SAVE_DIRECTORY = dir + "/";
                OeConfigFileUser.USER_WINDOW_SIZE_WIDTH = 1280;
                OeConfigFileUser.USER_WINDOW_SIZE_MULTIPLE = 3;
                // The values cover a negative int, both bool states and fractions such as 1/3.
                // Assert.Equal compares floats exactly, so the saved text must keep the full float
                // value.
                OeConfigFileUser.USER_BORDER_TYPE = -1;
                OeConfigFileUser.USER_IS_FULLSCREEN = false;
                OeConfigFileUser.USER_IS_SHOWING_FPS = true;
                OeConfigFileUser.USER_CONTROLLER_TRIGGER_DEADZONE = 0.15f;
                OeConfigFileUser.USER_VOLUME_MUSIC = 1f / 3f;
                OeConfigFileUser.Save(false);

                // Each field is overwritten with a different value, so the test only passes if
                // Load really reads them back.
                OeConfigFileUser.USER_WINDOW_SIZE_WIDTH = 5;
                OeConfigFileUser.USER_WINDOW_SIZE_MULTIPLE = 5;
                OeConfigFileUser.USER_BORDER_TYPE = 5;
                OeConfigFileUser.USER_IS_FULLSCREEN = true;
                OeConfigFileUser.USER_IS_SHOWING_FPS = false;
                OeConfigFileUser.USER_CONTROLLER_TRIGGER_DEADZONE = 0.9f;
                OeConfigFileUser.USER_VOLUME_MUSIC = 0.9f;
                OeConfigFileUser.Load();

                Assert.Equal(1280, OeConfigFileUser.USER_WINDOW_SIZE_WIDTH);
                Assert.Equal(3, OeConfigFileUser.USER_WINDOW_SIZE_MULTIPLE);
                Assert.Equal(-1, OeConfigFileUser.USER_BORDER_TYPE);
                Assert.False(OeConfigFileUser.USER_IS_FULLSCREEN);
                Assert.True(OeConfigFileUser.USER_IS_SHOWING_FPS);
                Assert.Equal(0.15f, OeConfigFileUser.USER_CONTROLLER_TRIGGER_DEADZONE);
                Assert.Equal(1f / 3f, OeConfigFileUser.USER_VOLUME_MUSIC);
            }
            finally
            {
                OeGlobals.SAVE_DIRECTORY = oldDirectory;
                // The snapshot is read back into the statics, undoing both the test values and the
                // 5/0.9 overwrites.
                OeConfigFileUser.LoadHelper(new OeIniReader(snapshot.GetWriterString()));
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// A key is read from its own line, not from the end of a longer key written before it,
        /// as the engine config holds camera_data_name_0 and data_name_0.
        /// </summary>
        [Fact]
        public void KeyIsNotReadFromTheEndOfALongerKey()
        {
            OeIniReader reader = new OeIniReader("camera_data_name_0=CAMERA\ndata_name_0=DATA\n");
            Assert.Equal("DATA", reader.ReadString("data_name_0"));
            Assert.Equal("CAMERA", reader.ReadString("camera_data_name_0"));
        }

        [Fact]
        public void LevelPiecesWrittenAndReadBackInOneStreamAreUnchanged()
        {
            OeDrawTile sheetTile = new OeDrawTile();
            sheetTile.LoadSheet(48, 96);
            sheetTile.mFlipX = true;
            sheetTile.mRotation = 1f / 3f;
            OeDrawTile animatedTile = new OeDrawTile();
            animatedTile.LoadAnimation("water fall");
            animatedTile.mFlipY = true;

            OeLevelCameraData camera = new OeLevelCameraData(null);
            camera.mVolumeTrigger.mPointOne.Set(48, 96);
            camera.mVolumeTrigger.mPointTwo.Set(528, 368);
            camera.mDirectionX = -1;
            camera.mIsDualY = true;
            camera.mIsLeftFrozen = true;
            camera.mScript = "go to the left room";
            camera.mId = 7;
            camera.mIsTransition = true;
            camera.mNumberTransitionTo = 3;
            camera.mStringData[0] = "ROOM ONE";
            camera.mStringData[1] = "45";

            // The three pieces share one stream. Each Read must consume exactly what its Write
            // produced, or the next piece would read misaligned data.
            OeTextWriter writer = new OeTextWriter();
            sheetTile.Write(writer);
            camera.Write(writer);
            animatedTile.Write(writer);

            OeTextReader reader = new OeTextReader(writer.GetWriterString());
            OeDrawTile sheetRead = new OeDrawTile();
            sheetRead.Read(reader);
            OeLevelCameraData cameraRead = new OeLevelCameraData(null);
            cameraRead.Read(4, reader);
            OeDrawTile animatedRead = new OeDrawTile();
            animatedRead.Read(reader);

            Assert.True(sheetRead.IsEqualTo(sheetTile));
            Assert.True(animatedRead.IsEqualTo(animatedTile));
            Assert.True(cameraRead.mVolumeTrigger.mPointTwo.IsEqualTo(camera.mVolumeTrigger.mPointTwo));
            // The trigger points are set, yet the test expects HasBounds to be false, so bounds
            // are kept apart from the trigger volume.
            Assert.False(cameraRead.HasBounds());
            Assert.Equal(-1, cameraRead.mDirectionX);
            Assert.True(cameraRead.mIsDualY);
            // Fields never set must read back as defaults: mIsDualX false, mNumberTransitionFrom
            // -1 and unused string slots "NOT_SET".
            Assert.False(cameraRead.mIsDualX);
            Assert.True(cameraRead.mIsLeftFrozen);
            Assert.Equal("go to the left room", cameraRead.mScript);
            Assert.Equal(7, cameraRead.mId);
            Assert.True(cameraRead.mIsTransition);
            Assert.Equal(3, cameraRead.mNumberTransitionTo);
            Assert.Equal(-1, cameraRead.mNumberTransitionFrom);
            Assert.Equal("ROOM ONE", cameraRead.mStringData[0]);
            Assert.Equal("NOT_SET", cameraRead.mStringData[9]);
        }

        [Fact]
        public void RectanglesThatOnlyTouchDoNotIntersect()
        {
            // The tile spans 16 to 32 on both axes.
            OeRectangle tile = new OeRectangle(16, 16, 16, 16);
            // A body pushed out of a tile ends beside it and must not count as inside it.
            Assert.False(new OeRectangle(0, 16, 16, 16).Intersects(tile));
            // This box spans y 32 to 48, so it only meets the tile's bottom edge.
            Assert.False(new OeRectangle(16, 32, 16, 16).Intersects(tile));
            // The 8x8 box at 32,32 touches only the tile's lower right corner.
            Assert.False(OeRectangle.Intersects(tile, 32, 32, 8, 8));
            // Moved one pixel right, the box overlaps x 16 to 17, which counts.
            Assert.True(new OeRectangle(1, 16, 16, 16).Intersects(tile));
            Assert.True(OeRectangle.Intersects(tile, 31, 31, 8, 8));

            // The camera covers 0 to 320 by 0 to 180.
            OeCamera camera = new OeCamera(false);
            // With size 320x180 centered at 160,90, the view covers 0 to 320 by 0 to 180.
            camera.Resize(320, 180);
            camera.SetPosition(160, 90);
            // A box starting at 320, or ending at 0 as the one at -8 does, only touches the view.
            Assert.False(camera.IntersectsCamera(new OeRectangle(320, 40, 8, 8), 1f));
            Assert.False(camera.IntersectsCamera(new OeRectangle(-8, 40, 8, 8), 1f));
            // At 319, or from -7 to 1, one pixel lies inside.
            Assert.True(camera.IntersectsCamera(new OeRectangle(319, 40, 8, 8), 1f));
            Assert.True(camera.IntersectsCamera(new OeRectangle(-7, 40, 8, 8), 1f));
        }

        [Fact]
        public void PointsOnAnEdgeAreOutsideUnlessTheUpperLeftIsInclusive()
        {
            // The rectangle spans 16 to 48 on both axes.
            OeRectangle rect = new OeRectangle(16, 16, 32, 32);
            // Points on the left edge (16) or bottom edge (48) are outside, while 17,47 is just
            // inside.
            Assert.False(rect.Contains(16, 30));
            Assert.False(rect.Contains(30, 48));
            Assert.True(OeRectangle.Contains(rect, 17, 47));
            // The inclusive form accepts the corner 16,16, but x 48 on the right edge stays
            // outside.
            Assert.True(OeRectangle.ContainsInclusiveUpperLeft(16, 16, 32, 32, 16, 16));
            Assert.False(OeRectangle.ContainsInclusiveUpperLeft(16, 16, 32, 32, 48, 30));
        }
    }
}
