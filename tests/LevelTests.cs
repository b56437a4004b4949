/*
 * Saves a level built in memory and loads it back, then runs a three-line movie script until it
 * completes. xUnit builds a new instance for each test, so the constructor and Dispose wrap every
 * test: the constructor records the working directory and the collision size, makes a fresh folder
 * with data/lvl inside, and moves into it, and Dispose undoes all three. Files read or written by
 * relative path, such as "intro.txt", land in that folder. The "cwd" collection keeps these tests
 * from running in parallel with the other classes that change the process-wide working directory.
 */
using System;
using System.IO;
using AlreNo.LevelData;
using AlreNo.Movie;
using AlreNo.Utils;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class LevelTests : IDisposable
    {
        /// <summary>
        /// Values from before the test; Dispose puts them back.
        /// </summary>
        private readonly string _mOldDirectory;
        private readonly string _mDirectory;
        private readonly int _mOldCollisionSize;

        public LevelTests()
        {
            _mOldDirectory = Directory.GetCurrentDirectory();
            // ENGINE_COLLISION_SIZE is static and the level test sets it to 2, so it is captured
            // here for Dispose to restore.
            _mOldCollisionSize = OeConfigFile.ENGINE_COLLISION_SIZE;
            // The "N" format gives 32 hex digits with no hyphens, so every test instance gets a
            // new, unique folder name.
            _mDirectory = Path.Combine(Path.GetTempPath(), "LevelTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_mDirectory, "data", "lvl"));
            Directory.SetCurrentDirectory(_mDirectory);
        }

        /// <summary>
        /// Going back to the old directory comes before the delete, because Windows cannot delete a
        /// process's current directory.
        /// </summary>
        public void Dispose()
        {
            Directory.SetCurrentDirectory(_mOldDirectory);
            OeConfigFile.ENGINE_COLLISION_SIZE = _mOldCollisionSize;
            Directory.Delete(_mDirectory, true);
        }

        [Fact]
        public void SavedLevelLoadsBackWithTheSameCellsAndInstances()
        {
            // Set before any tile exists; the collision indices used below stay at 0 and 1.
            OeConfigFile.ENGINE_COLLISION_SIZE = 2;
            OeLevel level = new OeLevel();
            level.SetFileName("ROUNDTRIP");

            OeTile tile = new OeTile();
            tile.mArrayDrawTiles[0].LoadSheet(24, 48);
            tile.mArrayDrawTiles[0].mFlipX = true;
            tile.mArrayDrawTiles[3].LoadAnimation("water");
            tile.mArrayDrawTiles[3].mRotation = 90;
            tile.mArrayCollision[0, 1] = 2;
            tile.mArrayCollision[1, 1] = 1;
            OePropInstance prop = new OePropInstance();
            prop.mName = "tree";
            prop.mOffsetX = 3.5f;
            prop.mDepth = 0.4f;
            tile.mArrayProps.Add(prop);
            OeThingInstance thing = new OeThingInstance(true, level.mTileData);
            thing.mName = "ENEMY_WALKER";
            thing.mOffsetX = 12;
            thing.mOffsetY = 6.5f;
            thing.mArrayNodePositions.Add(new OePoint(36, 60));
            thing.mArrayNodePositions.Add(new OePoint(84, 60));
            thing.mArraySettingsData.Add(new OeStringPair("STR_NAME", "two words"));
            thing.mArraySettingsData.Add(new OeStringPair("BLN_DIFFICULTY_EASY", "F"));
            tile.mArrayInstanceData.Add(thing);
            // Equal cells are saved once and shared by index, so the same content goes in twice.
            level.SetTile(1, 2, tile);
            // The clone at (7, 3) is the cell checked field by field after loading.
            level.SetTile(7, 3, tile.GetClone(false, null));
            // Cell (5, 5) differs from the empty cells by one collision value only, so it must be
            // stored as its own saved tile.
            level.mTileData[5, 5].mArrayCollision[1, 0] = 3;

            OeLevelCameraData camera = new OeLevelCameraData(level.mData.mCameraData);
            camera.mVolumeTrigger.mPointOne.x = 24;
            camera.mVolumeTrigger.mPointTwo.y = 240;
            camera.mVolumeBounds.mPointTwo.x = 480;
            camera.mStringData[0] = "ROOM ONE";
            level.mData.mCameraData.Add(camera);

            level.Save();
            OeLevel loaded = new OeLevel();
            loaded.SetFileName("ROUNDTRIP");
            loaded.Load(true);

            Assert.Equal(level.GetGridSizeX(), loaded.GetGridSizeX());
            Assert.Equal(level.GetGridSizeY(), loaded.GetGridSizeY());
            for (int x = 0; x < level.GetGridSizeX(); x++)
            {
                for (int y = 0; y < level.GetGridSizeY(); y++)
                {
                    // Each cell's coordinates go into the failure message, so a mismatch names the
                    // cell.
                    Assert.True(level.mTileData[x, y].IsEqualTo(loaded.mTileData[x, y]), "cell " + x + "," + y);
                }
            }
            // The empty cell, the two equal cells and cell (5, 5).
            Assert.Equal(3, loaded.mData.mSaveTiles.Count);
            OeTile cell = loaded.GetTile(7, 3);
            // The sheet point given to LoadSheet(24, 48) comes back with x = 24.
            Assert.Equal(24, cell.mArrayDrawTiles[0].GetPoint().x);
            Assert.True(cell.mArrayDrawTiles[0].mFlipX);
            Assert.True(cell.mArrayDrawTiles[3].IsAnimation());
            Assert.Equal(2, cell.mArrayCollision[0, 1]);
            // The clone keeps 0 here even though cell (5, 5) holds 3 at the same index, so the two
            // cells did not load as one shared entry.
            Assert.Equal(0, cell.mArrayCollision[1, 0]);
            Assert.Equal(3, loaded.GetTile(5, 5).mArrayCollision[1, 0]);
            Assert.Equal("tree", cell.mArrayProps[0].mName);
            Assert.Equal(0.4f, cell.mArrayProps[0].mDepth);
            OeThingInstance loadedThing = cell.mArrayInstanceData[0];
            Assert.Equal("ENEMY_WALKER", loadedThing.GetName());
            Assert.Equal(0, loadedThing.mId);
            Assert.Equal(6.5f, loadedThing.mOffsetY);
            Assert.Equal(84, loadedThing.mArrayNodePositions[1].x);
            Assert.Equal("two words", loadedThing.GetSetting("STR_NAME").mValue);
            Assert.Equal("F", loadedThing.GetSetting("BLN_DIFFICULTY_EASY").mValue);
            // A setting that was never added comes back as null, not as an empty value.
            Assert.Null(loadedThing.GetSetting("STR_DATA"));
            Assert.Equal(1, loaded.mData.mCameraData.Count);
            OeLevelCameraData loadedCamera = loaded.mData.mCameraData[0];
            Assert.Equal(24, loadedCamera.mVolumeTrigger.mPointOne.x);
            Assert.Equal(240, loadedCamera.mVolumeTrigger.mPointTwo.y);
            Assert.Equal(480, loadedCamera.mVolumeBounds.mPointTwo.x);
            Assert.Equal("ROOM ONE", loadedCamera.mStringData[0]);
        }

        [Fact]
        public void MovieOfTextAndWaitOperationsRunsToItsEnd()
        {
            // Three operations, one per line, each with fields split by '|'.
            File.WriteAllText("intro.txt",
                "TEXT|Hi{pause=2}!|game|10|20|1|1|3|WHITE\n" +
                "WAIT|10\n" +
                "TEXT|Yo|game|0|0|1|2|1|MUTE_RED\n");
            OeMovie movie = new OeMovie(new FileInfo("intro.txt"), null);

            // The first text types for 5 updates (with a 2 frame pause) and holds for 3, ending on
            // update 8 while the wait runs beside it. The wait holds the second text back until
            // update 11; that text shows both letters at once, holds 1 and ends on update 12.
            int updates = 0;
            // The cap of 100 updates ends the loop if the movie never completes, and the assert
            // then fails with 100.
            while (!movie.IsComplete() && updates < 100)
            {
                movie.Update();
                updates++;
            }
            Assert.Equal(12, updates);
        }
    }
}
