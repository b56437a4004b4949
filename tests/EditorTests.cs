using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using AlreNo;
using AlreNo.Editor;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The level editor: its parts on level 0 of the shipped data, fed one input tick at a time,
    /// and what its windows write into the data folder.
    /// </summary>
    [Collection("cwd")]
    public class EditorTests
    {
        /// <summary>
        /// One input tick with the mouse at level pixel (x, y) of the editor camera, then one
        /// update of the part.
        /// </summary>
        private static void Tick(OeEditor editor, OeEditorPart part, int x, int y, bool isPressed, params Keys[] keys)
        {
            ButtonState left = isPressed ? ButtonState.Pressed : ButtonState.Released;
            int mouseX = x - (int)editor.GetCamera().GetLeftFloat();
            int mouseY = y - (int)editor.GetCamera().GetTopFloat();
            OeInput.Instance().Update(new KeyboardState(keys), new MouseState(mouseX, mouseY, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            part.Update();
        }

        private static void OnLevelZero(Action<OeEditor> action)
        {
            GameRunner.Run(() =>
            {
                GameRunner.LoadMap("0");
                OeEditor editor = new OeEditor(GameRunner.mGame.GetMapManager());
                action(editor);
                OeInput.Instance().Update(new KeyboardState(), new MouseState());
            });
        }

        /// <summary>
        /// F7 on the wall tile at the top left: the brush paints the tileset pixel under the
        /// mouse, Ctrl+Z and Ctrl+Y take it back and forth, and saving writes it to the PNG.
        /// </summary>
        [Fact]
        public void DrawStrokeIsUndoneRedoneAndSavedIntoTheTileset()
        {
            OnLevelZero(editor =>
            {
                OeEditorPartDraw draw = (OeEditorPartDraw)editor.GetEditorPart(OeEditor.PART_DRAW);
                ((OeEditorWindowColorPicker)OeEditor.GetWindow(OeEditorWindowColorPicker.NAME)).SetColor(Color.Red);
                OeConfigFileEditor.EDITOR_DRAW_OPERATION = OeEditorPartDraw.OPERATION_BRUSH;
                OeConfigFileEditor.EDITOR_DRAW_BRUSH_SIZE = 1;
                Tick(editor, draw, 5, 7, false);
                OePoint pixel = draw.CreatePixmapPoint(5, 7);
                Color before = draw.GetColorFromPixmap(pixel.x, pixel.y);

                Tick(editor, draw, 5, 7, true);
                Assert.Equal(Color.Red, draw.GetColorFromPixmap(pixel.x, pixel.y));
                Tick(editor, draw, 5, 7, false);
                Tick(editor, draw, 5, 7, false, Keys.LeftControl, Keys.Z);
                Assert.Equal(before, draw.GetColorFromPixmap(pixel.x, pixel.y));
                Tick(editor, draw, 5, 7, false, Keys.LeftControl, Keys.Y);
                Assert.Equal(Color.Red, draw.GetColorFromPixmap(pixel.x, pixel.y));

                draw.Save();
                using (Texture2D saved = Texture2D.FromFile(OeGame.GameGraphicsDevice, "data/gfx/tilesets/aquario.png"))
                {
                    Assert.Equal(Color.Red, new OePixmap(saved).GetPixel(pixel.x, pixel.y));
                }
            });
        }

        /// <summary>
        /// Shift held: the first tick anchors the selection and the next spans it to the mouse.
        /// Letting go of Shift clears it.
        /// </summary>
        [Fact]
        public void ShiftDragSelectsFromTheAnchorToTheMouse()
        {
            OnLevelZero(editor =>
            {
                OeEditorPart part = editor.GetEditorPart(OeEditor.PART_COLLISION);
                Tick(editor, part, 20, 20, false, Keys.LeftShift);
                Tick(editor, part, 70, 52, false, Keys.LeftShift);
                Assert.True(part.IsSelecting());
                Assert.True(new OeRectangle(20, 20, 50, 32).AreEqual(part.GetSelectionRectangle()));
                Tick(editor, part, 70, 52, false);
                Assert.False(part.IsSelecting());
            });
        }

        /// <summary>
        /// The shipped data folder lacks the props, animtile and particles folders until the
        /// program starts; what Prop Man, Anim Dude and Particle King save there loads back.
        /// </summary>
        [Fact]
        public void PropAnimTileAndParticleSaveIntoAnExistingDataFolderAndLoadBack()
        {
            GpuThread.Run(() => TempFolder.Run(() =>
            {
                Directory.CreateDirectory("data/lvl");
                typeof(OeProgram).GetMethod("CreateDirectories", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                new OeProp("ROCK").Save();
                OeAnimTile tile = new OeAnimTile();
                tile.SetFileName("WATER");
                tile.Save();
                OeParticle particle = new OeParticle();
                particle.SetFileName("SPARK");
                particle.mData.mTextureName = "health";
                particle.Save();

                OePropManager.Instance().Setup(false);
                OeAnimTileManager.Instance().Setup(false);
                OeParticleManager.Instance().Setup(false);
                Assert.NotNull(OePropManager.Instance().GetProp("ROCK"));
                Assert.NotNull(OeAnimTileManager.Instance().GetAnimatedTile("WATER"));
                Assert.Equal("health", OeParticleManager.Instance().GetParticleData("SPARK").mData.mTextureName);
            }));
        }

        /// <summary>
        /// Gen Tilesets starts the packer from the game's working folder, which holds java.exe as
        /// 001_FutureDeathArena does; a level loaded without -debug then takes each tile's place in
        /// the generated tileset from the offsets file.
        /// </summary>
        [Fact]
        public void GenTilesetsWritesTheGeneratedTilesetThatALevelReadsWithoutDebug()
        {
            string root = TempFolder.GetRepositoryRoot();
            int oldTileSize = OeConfigFile.ENGINE_TILE_SIZE;
            TempFolder.Run(() =>
            {
                OeConfigFile.ENGINE_TILE_SIZE = 16;
                Directory.CreateDirectory("data/lvl");
                Directory.CreateDirectory("data/gfx/tilesets");
                // A red 32x16 PNG: two tiles.
                File.WriteAllBytes("data/gfx/tilesets/PACKED.png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACAAAAAQCAYAAAB3AH1ZAAAAJklEQVRIx+3OQQEAAAyCQLb+nTWGHyjAXSAM++VcgAABAgQIEABQlOUCHvSR2hsAAAAASUVORK5CYII="));
                File.CreateSymbolicLink("java.exe", Path.Combine(root, "001_FutureDeathArena", "java.exe"));
                OeLevel level = new OeLevel();
                level.SetFileName("PACKED");
                level.mData.mTilesetName = "PACKED";
                level.mTileData[0, 0].mArrayDrawTiles[0].LoadSheet(16, 0);
                level.Save();

                // RunTexturePacker uses no editor state.
                ((OeEditor)RuntimeHelpers.GetUninitializedObject(typeof(OeEditor))).RunTexturePacker("-packtilesets");
                foreach (Process packer in Process.GetProcessesByName("java.exe"))
                {
                    Assert.True(packer.WaitForExit(10000));
                }
                Assert.True(File.Exists("data/gfx/generated_tilesets/PACKED.png"));
                OeLevel loaded = new OeLevel();
                loaded.SetFileName("PACKED");
                loaded.Load(true);
                OePoint offset = (OePoint)typeof(OeDrawTile).GetField("_mOffsetPoint", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loaded.GetTile(0, 0).mArrayDrawTiles[0]);
                Assert.Equal(16, offset.x);
                Assert.Equal(0, offset.y);
            });
            OeConfigFile.ENGINE_TILE_SIZE = oldTileSize;
        }
    }
}
