/*
 * Checks the engine's resource managers against small data folders built in a temporary working
 * folder: sheets and animations read from PNG files, the shipped shaders drawn into a render
 * target and read back, and fonts measured from an ini file. Each test works inside
 * TempFolder.Run, and every step that creates, draws or reads a texture is wrapped in
 * GpuThread.Run. The class is in the "cwd" collection, so xUnit runs its tests one at a time with
 * the other classes of that collection.
 */
using System;
using System.IO;
using AlreNo;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class AssetManagerTests
    {
        /// <summary>
        /// Writes a PNG of the given size made from a new texture; the tests use only its width and
        /// height, not its pixels.
        /// </summary>
        private static void WritePng(string path, int width, int height)
        {
            GpuThread.Run(() =>
            {
                using (Texture2D texture = OeGame.CreateTexture(width, height))
                using (FileStream stream = File.Create(path))
                {
                    texture.SaveAsPng(stream, width, height);
                }
            });
        }

        [Fact]
        public void SheetsComeFromTheFolderWithAnimationsAndUnknownNamesGiveTheDebugSheet()
        {
            TempFolder.Run(() =>
            {
                Directory.CreateDirectory("data/gfx/game");
                WritePng("data/gfx/game/run_00.png", 3, 2);
                WritePng("data/gfx/game/run_01.png", 3, 2);
                WritePng("data/gfx/game/run_02.png", 3, 2);
                WritePng("data/gfx/game/panel.png", 5, 4);
                OeSheetManager sheets = OeSheetManager.Instance();
                sheets.Setup(true);
                // ProcessAsync is polled until it reports true; the loop body is empty, so loading
                // advances only through these calls.
                while (!sheets.ProcessAsync())
                {
                }

                // The size comes from the file before any texture is read.
                Assert.Equal(5, sheets.GetSheet("panel").GetRectangle().width);
                Assert.Equal(4, sheets.GetSheet("panel").GetRectangle().height);
                // The animation finds run_00, run_01 and run_02 and no run_03, so it holds three
                // frames, and each frame is the manager's own sheet object.
                OeSheet[] frames = new OeAnimation("run_00", 4).GetSheetArray();
                Assert.Equal(3, frames.Length);
                Assert.Same(sheets.GetSheet("run_02"), frames[2]);

                // Textures are read only on the GPU thread: an unknown name gets the shared debug
                // sheet, which still has a texture, and panel's texture is 5 pixels wide like its
                // file.
                GpuThread.Run(() =>
                {
                    OeSheet unknown = sheets.GetSheet("noSuchSheet");
                    Assert.Same(sheets.GetDebugSheet(), unknown);
                    Assert.NotNull(unknown.GetTextureWrapper().GetTexture());
                    Assert.Equal(5, sheets.GetSheet("panel").GetTextureWrapper().GetTexture().Width);
                });
            });
        }

        [Fact]
        public void ShippedEffectsDrawWhiteFlashAndReplaceOnlyTheTargetColours()
        {
            string root = TempFolder.GetRepositoryRoot();
            TempFolder.Run(() =>
            {
                Directory.CreateDirectory("data/shaders");
                foreach (string file in Directory.GetFiles(Path.Combine(root, "001_FutureDeathArena", "data", "shaders")))
                {
                    File.Copy(file, "data/shaders/" + Path.GetFileName(file));
                }
                GpuThread.Run(() =>
                {
                    OeShaderManager shaders = OeShaderManager.Instance();
                    shaders.Setup(false);
                    OeShaderProgram multi = shaders.CreateShader("MULTI_COLOR_REPLACE");
                    // Two colour slots are active: white becomes red and black becomes blue.
                    OeThing.Do_SetupShaderMultiColorLength(multi, 2);
                    OeThing.Do_SetupShaderMultiColor(multi, 0, 1f, 1f, 1f, 1f, 0f, 0f);
                    OeThing.Do_SetupShaderMultiColor(multi, 1, 0f, 0f, 0f, 0f, 0f, 1f);
                    // Slot 2 is past ColorLength, so its target stays as it is.
                    OeThing.Do_SetupShaderMultiColor(multi, 2, 100 / 255f, 150 / 255f, 200 / 255f, 0f, 1f, 0f);
                    Color other = new Color(100, 150, 200);
                    using (Texture2D texture = OeGame.CreateTexture(4, 1))
                    using (RenderTarget2D target = OeGame.GetNewRenderTarget(4, 2))
                    using (SpriteBatch batch = new SpriteBatch(OeGame.GameGraphicsDevice))
                    {
                        texture.SetData(new[] { Color.White, Color.Black, other, Color.Transparent });
                        OeSpriteBatch sprites = new OeSpriteBatch(batch);
                        // Both draws use the 4x1 texture, the colour-replace one on row 0 and the
                        // white flash on row 1 of the 4x2 target; nothing reaches the target until
                        // Commit, so the target is set and cleared in between.
                        sprites.Draw(new OeTextureWrapper(texture), OeColor.WHITE, 0.5f, false, false, multi, 0, 0);
                        sprites.Draw(new OeTextureWrapper(texture), OeColor.WHITE, 0.5f, false, false, shaders.GetShaderWhiteHitFlash(), 0, 1);
                        OeGame.GameGraphicsDevice.SetRenderTarget(target);
                        OeGame.GameGraphicsDevice.Clear(Color.Transparent);
                        sprites.Commit(Matrix.Identity);
                        OeGame.GameGraphicsDevice.SetRenderTarget(null);
                        Color[] pixels = new Color[8];
                        target.GetData(pixels);
                        // Row 0 holds the two replaced colours, the untouched third colour and the
                        // transparent pixel; in row 1 every opaque pixel is white and the
                        // transparent one stays transparent.
                        Assert.Equal(new[] { new Color(255, 0, 0), new Color(0, 0, 255), other, Color.Transparent,
                            Color.White, Color.White, Color.White, Color.Transparent }, pixels);
                    }
                });
            });
        }

        [Fact]
        public void FontsMeasureTextFromTheirIni()
        {
            TempFolder.Run(() =>
            {
                Directory.CreateDirectory("data/fonts");
                // Glyphs are 6 by 6 with 8-pixel lines, so "AB\nA" is two glyphs wide, 12, and two
                // lines tall, 16.
                File.WriteAllText("data/fonts/small.ini", "glyph_width=6\nglyph_height=6\nline_height=8\ncharacters=AB\n");
                OeFontManager.Instance().Setup(false);

                Assert.Equal(new Rectangle(0, 0, 12, 16), OeDrawTool.GetBounds("AB\nA", "small"));
                Assert.Equal(8, OeFontManager.Instance().GetFont("small").GetLineHeight());
            });
        }
    }
}
