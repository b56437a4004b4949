/*
 * Owns one level: its header and data record, the 2D grid of tiles, and the tileset textures used
 * to draw them. Loading runs in stages driven by Load: reading an ini header, then a data file,
 * then preparing tile offsets or instance settings, and finally expanding a compacted tile list
 * into the grid through an index map. Save reverses the last step, collapsing equal tiles into one
 * list plus a map, then writes both files. The draw methods walk only the camera's visible cell
 * range. The grid edit methods resize the grid and shift positioned objects so they stay with
 * their cells.
 */
using System;
using System.IO;
using System.Linq;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Collision;

namespace AlreNo.LevelData
{
    public class OeLevel
    {
        // Sometimes it's a pain to sift through all those numbers.
        private const int LOAD_STATE_READ_HEADER = 0;
        private const int LOAD_STATE_READ_DATA = 1;
        private const int LOAD_STATE_SETUP_OFFSETS = 2;
        private const int LOAD_STATE_SETUP_TILE_DATA = 3;
        private const int LOAD_STATE_IS_COMPLETE = 4;
        /// <summary>
        /// Current stage of Load; it only moves forward, one stage per successful step, from
        /// reading the header to complete.
        /// </summary>
        private int _mLoadState;

        /// <summary>
        /// Base name for both level files; GetFileIni and GetFileData add the data/lvl/ folder and
        /// the .ini or .dat extension.
        /// </summary>
        private String _mFileName;

        public OeLevelData mData;
        /// <summary>
        /// Grid indexed [x, y], with x along the first dimension; its dimensions are the level size
        /// in tiles.
        /// </summary>
        public OeTile[,] mTileData;

        /// <summary>
        /// A hot tileset texture, when set, takes priority over the normal one in
        /// GetTilesetTexture.
        /// </summary>
        private OeTextureWrapper _mHotTilesetTexture;
        private OeTextureWrapper _mNormalTilesetTexture;
        private OeTextureWrapper _mGeneratedTilesetTexture;
        /// <summary>
        /// One list shared by every level; DrawCollision clears and refills it on each call to
        /// batch all collision rectangles into a single draw.
        /// </summary>
        private static OeList<OeDrawRectangle> _mManyRectangles;
        static OeLevel()
        {
            _mManyRectangles = new OeList<OeDrawRectangle>();
        }

        /// <summary>
        /// Starts with a 25 by 25 grid of fresh tiles so the level can be drawn and edited before
        /// anything is loaded. LoadSetupTileData replaces this grid with one sized from the saved
        /// map.
        /// </summary>
        public OeLevel()
        {
            _mLoadState = LOAD_STATE_READ_HEADER;
            _mFileName = "NOT_SET";
            mData = new OeLevelData();
            int BOUNDARY = 25;
            mTileData = new OeTile[BOUNDARY, BOUNDARY];
            for (int x = 0; x < BOUNDARY; x++)
            {
                for (int y = 0; y < BOUNDARY; y++)
                {
                    mTileData[x, y] = new OeTile();
                }
            }
        }

        /// <summary>
        /// Inits every saved tile's textures, then loads the same tileset texture DrawTiles would
        /// use: the normal one in debug or when forced, otherwise the generated one. Loading is
        /// skipped when the image file does not exist.
        /// </summary>
        public void InitTextures()
        {
            for (int i = 0; i < mData.mSaveTiles.Count; i++)
            {
                mData.mSaveTiles[i].InitTextures();
            }
            OeTextureWrapper texture = null;
            if (OeGlobals.IS_DEBUG || OeGlobals.FORCE_USE_OF_NORMAL_TILESET)
            {
                texture = GetTilesetTexture();
            }
            else
            {
                texture = GetGeneratedTilesetTexture();
            }
            if (texture.DoesImageExist() == true)
            {
                texture.LoadTexture();
            }
        }

        /// <summary>
        /// Replaces the cached normal texture with the one the texture manager returns for the
        /// current tileset name, so call it after changing the name.
        /// </summary>
        public void ReloadTilesetTexture()
        {
            _mNormalTilesetTexture = OeTextureManager.Instance().GetTexture("data/gfx/tilesets/" + mData.mTilesetName + ".png");
        }

        /// <summary>
        /// Order of preference is the hot texture first, then the normal texture, which is fetched
        /// on first use.
        /// </summary>
        public OeTextureWrapper GetTilesetTexture()
        {
            if (_mHotTilesetTexture != null)
            {
                return _mHotTilesetTexture;
            }

            if (_mNormalTilesetTexture == null)
            {
                ReloadTilesetTexture();
            }
            return _mNormalTilesetTexture;
        }

        public bool IsTilesetHot()
        {
            if (_mHotTilesetTexture != null)
            {
                return true;
            }
            return false;
        }

        public void SetHotTilesetTexture(OeTextureWrapper hot)
        {
            _mHotTilesetTexture = hot;
        }

        /// <summary>
        /// Same pattern as the normal tileset but from the generated_tilesets folder; used outside
        /// debug unless the normal tileset is forced.
        /// </summary>
        private void ReloadGeneratedTilesetTexture()
        {
            _mGeneratedTilesetTexture = OeTextureManager.Instance().GetTexture("data/gfx/generated_tilesets/" + mData.mTilesetName + ".png");
        }

        private OeTextureWrapper GetGeneratedTilesetTexture()
        {
            if (_mGeneratedTilesetTexture == null)
            {
                ReloadGeneratedTilesetTexture();
            }
            return _mGeneratedTilesetTexture;
        }

        public void SetFileName(String value)
        {
            _mFileName = value;
        }

        public String GetFileName()
        {
            return _mFileName;
        }

        private FileInfo GetFileIni()
        {
            String name = GetFileName();
            return OeGlobals.CreateFileHandle("data/lvl/" + name + ".ini");
        }

        private FileInfo GetFileData()
        {
            String name = GetFileName();
            return OeGlobals.CreateFileHandle("data/lvl/" + name + ".dat");
        }

        /// <summary>
        /// Stage one of Load. Returns false only when the .ini file is missing, and in that case
        /// leaves mData untouched.
        /// </summary>
        public bool LoadReadHeader()
        {
            FileInfo info = GetFileIni();
            if (info.Exists == false)
            {
                return false;
            }
            OeIniReader reader = new OeIniReader(info);
            mData.ReadIni(reader);

            if (OeGlobals.IS_DEBUG == true)
            {
                // In debug, custom data shorter than 20 entries is padded to 20, keeping existing
                // values in order and filling the rest with "NOT_SET". For example, 3 entries
                // become those 3 followed by 17 placeholders.
                if (mData.mCustomData.Length < 20)
                {
                    OeConsole.LogMessage("Correcting custom data amount...");
                    String[] corrected = new string[20];
                    for (int i = 0; i < corrected.Length; i++)
                    {
                        corrected[i] = "NOT_SET";
                    }
                    for (int i = 0; i < mData.mCustomData.Length; i++)
                    {
                        corrected[i] = mData.mCustomData[i];
                    }
                    mData.mCustomData = corrected;
                }
            }
            else if (mData.mTilesetName != null)
            {
                // Outside debug, draw-tile offsets for the tileset are loaded here, before the
                // tiles that use them are read; this is skipped when the header names no tileset.
                OeDrawTile.LoadDrawTileOffsets(mData.mTilesetName);
            }
            // A missing level name is replaced so later code can rely on a non-null string.
            if (mData.mLevelName == null)
            {
                mData.mLevelName = "NOT_SET";
            }
            return true;
        }

        /// <summary>
        /// Stage two reads the .dat file into mData, filling the compacted tile list and the tile
        /// map used by the later stages.
        /// </summary>
        private bool LoadReadData()
        {
            FileInfo info = GetFileData();
            if (info.Exists == false)
            {
                return false;
            }
            OeTextReader reader = new OeTextReader(info);
            mData.ReadData(reader);
            return true;
        }

        /// <summary>
        /// Stage three works on the compacted list, so each shared tile is processed once rather
        /// than once per cell. In debug, every thing instance sets up its settings; otherwise each
        /// draw tile loads its offset point from the tileset.
        /// </summary>
        private bool LoadSetupOffsets()
        {
            FileInfo info = GetFileData();
            if (info.Exists == false)
            {
                return false;
            }

            OeList<OeTile> tiles = mData.mSaveTiles;
            for (int i = 0; i < tiles.Count; i++)
            {
                OeTile tile = tiles[i];
                if (OeGlobals.IS_DEBUG == true)
                {
                    // We only want to actually load these settings
                    // when we are in the editor processing the level.
                    // Why load all those settings if we don't even need them?
                    for (int u = 0; u < tile.mArrayInstanceData.Count; u++)
                    {
                        tile.mArrayInstanceData[u].SetupSettings();
                    }
                }
                else
                {
                    for (int j = 0; j < tile.mArrayDrawTiles.Length; j++)
                    {
                        tile.mArrayDrawTiles[j].LoadOffsetPoint(mData.mTilesetName);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Stage four expands the saved map into the grid. Each map entry is an index into the
        /// compacted list, so a map of [[0, 0], [1, 0]] puts list tile 0 in three cells and list
        /// tile 1 in one.
        /// </summary>
        private bool LoadSetupTileData()
        {
            FileInfo info = GetFileData();
            if (info.Exists == false)
            {
                return false;
            }

            OeList<OeTile> tiles = mData.mSaveTiles;
            int[,] tileMap = mData.mSaveTileMap;

            mTileData = new OeTile[tileMap.GetLength(0), tileMap.GetLength(1)];
            for (int i = 0; i < mTileData.GetLength(0); i++)
            {
                for (int j = 0; j < mTileData.GetLength(1); j++)
                {
                    if (OeGlobals.IS_DEBUG == true)
                    {
                        // In the editor, we need to clone every tile we setup because
                        // this tile could be edited and that would ruin EVERYTHING if
                        // it wasn't cloned. EVERYTHING being the entire level render.
                        mTileData[i, j] = tiles[tileMap[i, j]].GetClone(false, null);
                    }
                    else
                    {
                        // Outside debug, cells with the same index share one tile object, so a
                        // change to it shows in all of those cells.
                        mTileData[i, j] = tiles[tileMap[i, j]];
                    }
                }
            }            

            return true;
        }

        /// <summary>
        /// Advances one stage per call and returns false while stages remain; with loadNow true it
        /// recurses until the level is complete. A fresh level with loadNow false needs five calls:
        /// four that each finish a stage and return false, then one that returns true. A stage
        /// whose file is missing returns true without advancing, so a later call retries that same
        /// stage.
        /// </summary>
        public bool Load(bool loadNow)
        {
            switch (_mLoadState)
            {
                case LOAD_STATE_READ_HEADER:
                    {
                        bool result = LoadReadHeader();
                        if (result == false)
                        {
                            return true;
                        }
                        _mLoadState = LOAD_STATE_READ_DATA;
                    }
                    break;
                case LOAD_STATE_READ_DATA:
                    {
                        bool result = LoadReadData();
                        if (result == false)
                        {
                            return true;
                        }
                        _mLoadState = LOAD_STATE_SETUP_OFFSETS;
                    }
                    break;
                case LOAD_STATE_SETUP_OFFSETS:
                    {
                        bool result = LoadSetupOffsets();
                        if (result == false)
                        {
                            return true;
                        }
                        _mLoadState = LOAD_STATE_SETUP_TILE_DATA;
                    }
                    break;
                case LOAD_STATE_SETUP_TILE_DATA:
                    {
                        bool result = LoadSetupTileData();
                        if (result == false)
                        {
                            return true;
                        }
                        _mLoadState = LOAD_STATE_IS_COMPLETE;
                    }
                    break;
                case LOAD_STATE_IS_COMPLETE:
                    return true;
            }
            // Reached only after a stage succeeds.
            return loadNow && Load(loadNow);
        }

        public void Save()
        {
            // We have to do a -few- things to check against all these wasted
            // tiles in the level (at least, it's kind of a wasted space thing)
            mData.mSaveTileMap = new int[mTileData.GetLength(0), mTileData.GetLength(1)];
            // The compacted list is rebuilt from scratch, so tiles that no longer appear anywhere
            // in the grid are dropped.
            mData.mSaveTiles = new OeList<OeTile>();
            
            // Pass One: Convert mTileData -> mSaveTileData (all tiles at 2d locations)
            // AND hook each at a specific location to an index that is cached. The 2d
            // array hooks the compacted tile lists to the 2d array locations. Why?
            // We need this feature to save memory. 
            for (int u = 0; u < mTileData.GetLength(0); u++)
            {
                for (int h = 0; h < mTileData.GetLength(1); h++)
                {
                    int resultFind = -1;
                    // Linear search with IsEqualTo, where the first equal tile found wins. For
                    // cells A, B, C where C equals A, the list becomes [A, B] and the map gets 0,
                    // 1, 0. The cost grows with the number of cells times the number of distinct
                    // tiles.
                    for (int i = mData.mSaveTiles.Count, j = 0; j < i; j++)
                    {
                        if (mData.mSaveTiles[j].IsEqualTo(mTileData[u, h]) == true)
                        {
                            resultFind = j;
                            break;
                        }
                    }
                    if (resultFind == -1)
                    {
                        // We've never seen this tile. Tell it to hook the 2d load map to
                        // the region, and to copy it into the save tile list.
                        mData.mSaveTileMap[u, h] = mData.mSaveTiles.Count;
                        mData.mSaveTiles.Add(mTileData[u, h]);
                    }
                    else
                    {
                        // We've seen it, just hook it to the region.
                        mData.mSaveTileMap[u, h] = resultFind;
                    }
                }
            }

            // The header file is written and closed before the data file is opened.
            OeIniWriter writer = new OeIniWriter(GetFileIni());
            mData.WriteIni(writer);
            writer.Close();

            OeTextWriter writer2 = new OeTextWriter(GetFileData());
            mData.WriteData(writer2);
            writer2.Close();
            OeAudioManager.Instance().PlaySound("editorSave");
        }

        /// <summary>
        /// Draws every camera region, with no culling, when the editor's camera toggle is on.
        /// </summary>
        public void DrawCamera(OeSpriteBatch spriteBatch)
        {
            if (OeConfigFileEditor.EDITOR_SHOW_CAMERA == false)
            {
                return;
            }
            OeList<OeLevelCameraData> list = mData.mCameraData;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Draw(spriteBatch, false, true);
            }
        }

        /// <summary>
        /// Visits cells from the camera's start index up to, but not including, its end index, so
        /// off-screen tiles are skipped.
        /// </summary>
        public void DrawThings(OeSpriteBatch spriteBatch, OeCamera camera)
        {
            if (OeConfigFileEditor.EDITOR_SHOW_THINGS == false)
            {
                return;
            }
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            int startX = camera.GetX1();
            int endX = camera.GetX2(this);
            int startY = camera.GetY1();
            int endY = camera.GetY2(this);
            for (int x = startX; x < endX; x++)
            {
                for (int y = startY; y < endY; y++)
                {
                    mTileData[x, y].DrawThings(spriteBatch, tileSize,
                        camera, x, y, false);
                }
            }
        }

        public void DrawCollision(OeSpriteBatch spriteBatch, OeCamera camera, OeCollisionEngine collisionEngine)
        {
            // The shared list is cleared before the early return, so rectangles from an earlier
            // call never linger.
            _mManyRectangles.Clear();
            if (OeConfigFileEditor.EDITOR_SHOW_COLLISION == false || OeGlobals.IS_EDITOR_MODE == false)
            {
                return;
            }
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            int startX = camera.GetX1();
            int endX = camera.GetX2(this);
            int startY = camera.GetY1();
            int endY = camera.GetY2(this);
            for (int x = startX; x < endX; x++)
            {
                for (int y = startY; y < endY; y++)
                {
                    mTileData[x, y].DrawCollision(spriteBatch, tileSize,
                        camera, x, y, false, _mManyRectangles, collisionEngine);
                }
            }
            // All rectangles gathered from the visible tiles go out in one batched call.
            spriteBatch.DrawManyRectangle(200, _mManyRectangles);
        }

        public void DrawProps(OeSpriteBatch spriteBatch, OeCamera camera)
        {
            DrawProps(spriteBatch, camera, false);
        }

        public void DrawProps(OeSpriteBatch spriteBatch, OeCamera camera, bool drawInfo)
        {
            if (OeConfigFileEditor.EDITOR_SHOW_PROPS == false)
            {
                return;
            }
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            int propDistance = OeConfigFile.ENGINE_PROP_DISTANCE;
            // The visible range is widened by the prop distance, so props whose cells are just off
            // screen can still be drawn.
            int startX = camera.GetX1(propDistance);
            int endX = camera.GetX2(this, propDistance);
            int startY = camera.GetY1(propDistance);
            int endY = camera.GetY2(this, propDistance);
            for (int x = startX; x < endX; x++)
            {
                for (int y = startY; y < endY; y++)
                {
                    mTileData[x, y].DrawProps(spriteBatch, tileSize,
                        camera, x, y, false, drawInfo);
                }
            }
        }

        /// <summary>
        /// A preferred layer of -1 means none, so every layer draws normally.
        /// </summary>
        public void DrawTiles(OeSpriteBatch spriteBatch, OeCamera camera)
        {
            DrawTiles(spriteBatch, camera, -1);
        }

        public void DrawTiles(OeSpriteBatch spriteBatch, OeCamera camera, int preferredLayer)
        {
            DrawTiles(spriteBatch, camera, preferredLayer, 1.0f);
        }

        public void DrawTiles(OeSpriteBatch spriteBatch, OeCamera camera, int preferredLayer, float mul)
        {
            if (OeConfigFileEditor.EDITOR_SHOW_TILES == false)
            {
                return;
            }
            OeTextureWrapper texture = null;
            if (OeGlobals.IS_DEBUG || OeGlobals.FORCE_USE_OF_NORMAL_TILESET)
            {
                texture = GetTilesetTexture();
            }
            else
            {
                texture = GetGeneratedTilesetTexture();
            }
            // Both checks run after the texture is fetched; with no tileset name or no loaded
            // texture, nothing is drawn.
            if (mData.IsTilesetNameSet() == false)
            {
                return;
            }

            if (texture.GetTexture() == null)
            {
                return;
            }

            // The multiplier is passed to the camera range queries; the three-argument overload
            // uses 1.0.
            int startX = camera.GetX1(mul);
            int endX = camera.GetX2(this, mul);
            int startY = camera.GetY1(mul);
            int endY = camera.GetY2(this, mul);

            for (int L = 0; L < mData.mLayerData.Length; L++)
            {
                OeColor drawColor = OeColor.WHITE;
                float drawDepth = mData.mLayerData[L].mDepth;
                // With a preferred layer, that layer draws at depth 100 in white and the others
                // draw in gray at their own depths. With -1, every layer uses white and its stored
                // depth.
                if (preferredLayer != -1)
                {
                    if (preferredLayer == L)
                    {
                        drawDepth = 100;
                    }
                    else
                    {
                        drawColor = OeColor.GRAY;
                    }
                }
                // Each layer also has its own editor visibility toggle, indexed by layer number.
                if (OeConfigFileEditor.EDITOR_SHOW_LAYER[L] == true)
                {
                    spriteBatch.DrawLayer(texture, drawColor, mTileData, drawDepth, L, startX, endX, startY, endY);
                }
            }

            // Only cells on the preferred layer get labels, so with -1 nothing is labelled.
            if (OeConfigFileEditor.EDITOR_SHOW_TILE_INFO)
            {
                int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
                for (int L = 0; L < mData.mLayerData.Length; L++)
                {
                    if (L == preferredLayer)
                    {
                        for (int x = startX; x < endX; x++)
                        {
                            for (int y = startY; y < endY; y++)
                            {
                                OeDrawTile drawTile = mTileData[x, y].mArrayDrawTiles[L];
                                if (drawTile.IsSheet())
                                {
                                    // Labels give the tile's index in the tileset, counted row by
                                    // row. With a tile size of 16 and a 128-pixel-wide texture
                                    // there are 8 tiles per row, so a source point of (32, 48) is
                                    // column 2, row 3, index 26. The width comes from
                                    // GetTilesetTexture, not from the generated texture.
                                    int widthTiles = (GetTilesetTexture().GetWidth() / tileSize);
                                    OePoint p = drawTile.GetPoint();
                                    int xLoc = p.x / tileSize;
                                    int yLoc = p.y / tileSize;
                                    String message = OeUtils.ToString(xLoc + (yLoc * widthTiles));
                                    spriteBatch.DrawString("editorSmall", message, OeColor.MAGENTA, float.MaxValue, x * tileSize, y * tileSize);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for any coordinate outside the grid rather than throwing.
        /// </summary>
        public OeTile GetTile(int x, int y)
        {
            if (IsSafe(x, y) == false)
            {
                return null;
            }
            return mTileData[x, y];
        }

        /// <summary>
        /// No bounds check here: an index outside the grid throws IndexOutOfRangeException, and the
        /// tile is stored as given.
        /// </summary>
        public void SetTile(int x, int y, OeTile tile)
        {
            mTileData[x, y] = tile;
        }

        /// <summary>
        /// True when both indices lie inside the grid's current dimensions.
        /// </summary>
        private bool IsSafe(int x, int y)
        {
            if (x < 0 || y < 0 ||
                x >= mTileData.GetLength(0) || y >= mTileData.GetLength(1))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Size in pixels; with a tile size of 16, a 25-column grid is 400 wide.
        /// </summary>
        public int GetRealSizeX()
        {
            return GetGridSizeX() * OeConfigFile.ENGINE_TILE_SIZE;
        }

        public int GetRealSizeY()
        {
            return GetGridSizeY() * OeConfigFile.ENGINE_TILE_SIZE;
        }

        public int GetGridSizeX()
        {
            return mTileData.GetLength(0);
        }

        public int GetGridSizeY()
        {
            return mTileData.GetLength(1);
        }

        /// <summary>
        /// Keeps positioned objects attached to their cells after a row or column is inserted or
        /// removed. Positions are in pixels, so the boundary is target times the tile size. With
        /// tile size 16, target 3 and direction 1, anything at x 48 or more moves by 16, while x 47
        /// stays.
        /// </summary>
        private void OffsetStuff(bool isColumn, int target, int direction)
        {
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

            // We are modifying the values of things on the level.
            for (int x = 0; x < mTileData.GetLength(0); x++)
            {
                for (int y = 0; y < mTileData.GetLength(1); y++)
                {
                    OeList<OeThingInstance> instances = mTileData[x, y].mArrayInstanceData;
                    for (int i = 0; i < instances.Count; i++)
                    {
                        // Node positions of every thing instance in every cell are checked, not
                        // only those near the changed line.
                        OeList<OePoint> nodePositions = instances[i].mArrayNodePositions;
                        for (int j = 0; j < nodePositions.Count; j++)
                        {
                            OePoint point = nodePositions[j];
                            if (isColumn)
                            {
                                if (point.x >= target * tileSize)
                                {
                                    point.x += direction * tileSize;
                                }
                            }
                            else
                            {
                                if (point.y >= target * tileSize)
                                {
                                    point.y += direction * tileSize;
                                }
                            }
                        }
                    }
                }
            }

            // Both corners of each camera's trigger and bounds volumes follow the same rule.
            OeList<OeLevelCameraData> cameras = mData.mCameraData;
            for (int i = 0; i < cameras.Count; i++)
            {
                OeLevelCameraData cam = cameras[i];
                OffsetCamera(cam.mVolumeTrigger.mPointOne, tileSize, isColumn, target, direction);
                OffsetCamera(cam.mVolumeTrigger.mPointTwo, tileSize, isColumn, target, direction);
                OffsetCamera(cam.mVolumeBounds.mPointOne, tileSize, isColumn, target, direction);
                OffsetCamera(cam.mVolumeBounds.mPointTwo, tileSize, isColumn, target, direction);
            }

            // The player start position follows the same rule.
            OeVector2 playerPosition = mData.mPlayerPosition;
            if (isColumn)
            {
                if (playerPosition.x >= target * tileSize)
                {
                    playerPosition.x += direction * tileSize;
                }
            }
            else
            {
                if (playerPosition.y >= target * tileSize)
                {
                    playerPosition.y += direction * tileSize;
                }
            }
        }

        /// <summary>
        /// Moves one point by direction tiles, along x for a column or y for a row, when it lies at
        /// or past the target line.
        /// </summary>
        public void OffsetCamera(OePoint point, int tileSize, bool isColumn, int target, int direction)
        {
            if (isColumn)
            {
                if (point.x >= target * tileSize)
                {
                    point.x += direction * tileSize;
                }
            }
            else
            {
                if (point.y >= target * tileSize)
                {
                    point.y += direction * tileSize;
                }
            }
        }

        /// <summary>
        /// Inserts a blank column at loc and shifts later columns right; loc must be between 0 and
        /// the current width, and loc equal to the width appends. For width 3 and loc 1, the new
        /// columns are old 0, new, old 1, old 2.
        /// </summary>
        public void AddColumn(int loc)
        {
            OeTile[,] temp = new OeTile[mTileData.GetLength(0) + 1, mTileData.GetLength(1)];
            for (int x = 0; x < temp.GetLength(0); x++)
            {
                for (int y = 0; y < temp.GetLength(1); y++)
                {
                    if (x < loc)
                    {
                        temp[x, y] = mTileData[x, y];
                    }
                    else if (x > loc)
                    {
                        temp[x, y] = mTileData[x - 1, y];
                    }
                    else
                    {
                        temp[x, y] = new OeTile();
                    }
                }
            }
            mTileData = temp;

            // Runs after the grid swap, so it walks the resized grid.
            OffsetStuff(true, loc, 1);
        }

        /// <summary>
        /// Same as AddColumn, along the second dimension.
        /// </summary>
        public void AddRow(int loc)
        {
            OeTile[,] temp = new OeTile[mTileData.GetLength(0), mTileData.GetLength(1) + 1];
            for (int x = 0; x < temp.GetLength(0); x++)
            {
                for (int y = 0; y < temp.GetLength(1); y++)
                {
                    if (y < loc)
                    {
                        temp[x, y] = mTileData[x, y];
                    }
                    else if (y > loc)
                    {
                        temp[x, y] = mTileData[x, y - 1];
                    }
                    else
                    {
                        temp[x, y] = new OeTile();
                    }
                }
            }
            mTileData = temp;

            OffsetStuff(false, loc, 1);
        }

        /// <summary>
        /// Removes column loc and shifts later columns left; loc must be below the current width.
        /// For width 4 and loc 1, the result is old 0, old 2, old 3.
        /// </summary>
        public void DeleteColumn(int loc)
        {
            OeTile[,] temp = new OeTile[mTileData.GetLength(0) - 1, mTileData.GetLength(1)];
            for (int x = 0; x < temp.GetLength(0); x++)
            {
                for (int y = 0; y < temp.GetLength(1); y++)
                {
                    if (x < loc)
                    {
                        temp[x, y] = mTileData[x, y];
                    }
                    else if (x >= loc)
                    {
                        temp[x, y] = mTileData[x + 1, y];
                    }
                }
            }
            mTileData = temp;

            // Points at or past loc times the tile size move back one tile, including points that
            // lay inside the removed column.
            OffsetStuff(true, loc, -1);
        }

        /// <summary>
        /// Same as DeleteColumn, along the second dimension.
        /// </summary>
        public void DeleteRow(int loc)
        {
            OeTile[,] temp = new OeTile[mTileData.GetLength(0), mTileData.GetLength(1) - 1];
            for (int x = 0; x < temp.GetLength(0); x++)
            {
                for (int y = 0; y < temp.GetLength(1); y++)
                {
                    if (y < loc)
                    {
                        temp[x, y] = mTileData[x, y];
                    }
                    else if (y >= loc)
                    {
                        temp[x, y] = mTileData[x, y + 1];
                    }
                }
            }
            mTileData = temp;

            OffsetStuff(false, loc, -1);
        }
    }
}
