/*
 * Picks a sprite for a placed tile from its same-layer neighbours on a tileset block that starts
 * at the selected sheet rectangle. A 4-bit mask is built from which neighbours already show a
 * sprite from that block, and the cell holding that mask in a 3x3 or 4x4 lookup table gives the
 * sprite's offset within the block. The constructor fills both tables, and AutoTile then reads one
 * of them, rewrites the tile's sheet position and, one level deep, redoes the neighbours it
 * counted.
 */
using System;
using AlreNo.Utils;
using AlreNo.LevelData;

namespace AlreNo.Editor
{
    class OeEditorAutoTiler
    {
        public const int TILER_NINE = 9;
        public const int TILER_SIXTEEN = 16;

        /// <summary>
        /// Each cell gets top=1, right=2, bottom=4, left=8 for every neighbour it has inside the
        /// 3x3 grid, so the centre is 15 and corner [0,0] is 2+4=6. Masks such as 1 or 3 appear
        /// nowhere in this table.
        /// </summary>
        private int[,] _mNineTileMap;
        /// <summary>
        /// Filled so that cell [x, y] holds y*4+x, which covers every mask from 0 to 15 exactly
        /// once.
        /// </summary>
        private int[,] _mSixteenTileMap;
		
		/// <summary>
		/// 	AutoTiler takes a single tile, uses it as a reference to find other matching tiles on the same layer that that tile was placed on.
		/// 	Simply replace that tile with the matching tile on each corner of tile. This is a way to quickly lay tile out. 
		/// </summary>
        public OeEditorAutoTiler()
        {
            const int M_SIZE = 3;
            _mNineTileMap = new int[M_SIZE, M_SIZE];

            for (int y = 0; y < M_SIZE; y++)
            {
                for (int x = 0; x < M_SIZE; x++)
                {
                    int valueOfTile = 0;
                    // The first index (y here) sets right/left and the second (x) sets top/bottom,
                    // so AutoTile's [xx, yy] reads xx as the horizontal offset in the block.
                    if (x - 1 > -1) {valueOfTile += 1;} // Top
                    if (y + 1 < M_SIZE) {valueOfTile += 2;} // Right
                    if (x + 1 < M_SIZE) {valueOfTile += 4;} // Bottom
                    if (y - 1 > -1) {valueOfTile += 8;} // Left

                    _mNineTileMap[y, x] = valueOfTile;
                }
            }

            int mask = 0;
            const int S_SIZE = 4;
            _mSixteenTileMap = new int[S_SIZE, S_SIZE];

            for (int y = 0; y < S_SIZE; y++)
            {
                for (int x = 0; x < S_SIZE; x++)
                {
                    _mSixteenTileMap[x, y] = mask;
                    mask++;
                }
            }

        }

        // Auto terrain tiles tileData in place.
        public void AutoTile(int tilerType, OeTile[,] tileData, string tilesetName, int tileSize, int x, int y, int layer, OeRectangle selectedRectangle, bool stopHere, bool setThisTile)
        {
            // Converts Sprite source into it's single pixel meaning and 
            // Using the Sprite source finds it's spot on the Tileset to find the Array index it starts @.

            OePoint array = RectToPoint(selectedRectangle, tileSize);

            // tilerType must be TILER_NINE or TILER_SIXTEEN for a table to be chosen.
            int[,] tileTypeMap = null;

            if (tilerType == TILER_NINE) { tileTypeMap = _mNineTileMap; }
            else if (tilerType == TILER_SIXTEEN) { tileTypeMap = _mSixteenTileMap; }

            int topY = y - 1;
            int bottomY = y + 1;
            int rightX = x + 1;
            int leftX = x - 1;

            // Pixel rectangles of every sheet tile in the block, such as a 3x3 block at sheet tile
            // (array.x, array.y) for the nine tiler.
            OeRectangle[,] rectMap = GetRectMap(array.x, array.y, tileTypeMap, tileSize);
            OeTile tile = tileData[x, y];

            bool top = false;
            // Each neighbour is read only if it lies inside tileData, and a neighbour off the grid
            // counts as not matching.
            if ((y - 1) >= 0) {top = IsValid(tileData, layer, rectMap, x, topY);}

            bool right = false;
            if ((x + 1) < tileData.GetLength(0)) { right = IsValid(tileData, layer, rectMap, rightX, y); }

            bool bottom = false;
            if ((y + 1) < tileData.GetLength(1)) { bottom = IsValid(tileData, layer, rectMap, x, bottomY); }

            bool left = false;
            if ((x - 1) >= 0) { left = IsValid(tileData, layer, rectMap, leftX, y); }

            // Same bit weights as the tables, so with neighbours on the right and below the mask
            // is 6.
            int lookUpNum = 0;
            if (top) {lookUpNum += 1;}
            if (right) { lookUpNum += 2; }
            if (bottom) { lookUpNum += 4; }
            if (left) { lookUpNum += 8; }
            
            bool foundTile = false;
            // With the sixteen table and mask 5 (top+bottom), the match is [1,1], so the sprite is
            // sheet tile (array.x+1, array.y+1). The nine table has no cell for mask 1, so
            // foundTile stays false.
            for (int xx = 0; xx < tileTypeMap.GetLength(0); xx++)
            {
                for (int yy = 0; yy < tileTypeMap.GetLength(1); yy++)
                {
                    if (tileTypeMap[xx, yy] == lookUpNum)
                    {
                        if (setThisTile)
                        {
                            OeRectangle mapPointRect = PointToRect((array.x + xx), (array.y + yy), tileSize);
                            tile.mArrayDrawTiles[layer].LoadSheet((int)mapPointRect.x, (int)mapPointRect.y);
                        }                        
                        foundTile = true;
                        break;
                    }
                }
                if (foundTile) { break; }
            }

            // Neighbours are redone with stopHere=true, so the recursion goes only one ring deep.
            // They are reached after this tile's sprite has been set, so they count it as
            // matching.
            if (!stopHere)
            {
                if (top) { AutoTile(tilerType, tileData, tilesetName, tileSize, x, topY, layer, selectedRectangle, true, true); }//Top
                if (right) { AutoTile(tilerType, tileData, tilesetName, tileSize, rightX, y, layer, selectedRectangle, true, true); }//Right
                if (bottom) { AutoTile(tilerType, tileData, tilesetName, tileSize, x, bottomY, layer, selectedRectangle, true, true); }//Bottom
                if (left) { AutoTile(tilerType, tileData, tilesetName, tileSize, leftX, y, layer, selectedRectangle, true, true); }//Left

                // A corner is reached only when both orthogonal sides matched, which also proves
                // its x and y are inside the grid before IsValid indexes it.
                if ((top == true) && (right == true) && (IsValid(tileData, layer, rectMap, rightX, topY))) { AutoTile(tilerType, tileData, tilesetName, tileSize, rightX, topY, layer, selectedRectangle, true, true); }//Top - Right
                if ((bottom == true) && (right == true) && (IsValid(tileData, layer, rectMap, rightX, bottomY))) { AutoTile(tilerType, tileData, tilesetName, tileSize, rightX, bottomY, layer, selectedRectangle, true, true); }//Bottom - Right
                if ((top == true) && (left == true) && (IsValid(tileData, layer, rectMap, leftX, topY))) { AutoTile(tilerType, tileData, tilesetName, tileSize, leftX, topY, layer, selectedRectangle, true, true); }//Top - Left
                if ((bottom == true) && (left == true) && (IsValid(tileData, layer, rectMap, leftX, bottomY))) { AutoTile(tilerType, tileData, tilesetName, tileSize, leftX, bottomY, layer, selectedRectangle, true, true); }//Bottom - Left
            }

            // With no table cell for the mask, the tile takes the selected rectangle itself. This
            // happens after the neighbour pass, so neighbours judged this tile by its earlier
            // sprite.
            if (!foundTile)
            {   
                if (setThisTile)
                {
                    tile.mArrayDrawTiles[layer].LoadSheet((int)selectedRectangle.x, (int)selectedRectangle.y);
                }
            }

        } 

        private bool IsValid(OeTile[,] tileData, int layer, OeRectangle[,] rectMap, int x, int y)
        {
            // The layer's current sheet point becomes a rectangle sized by the engine-wide tile
            // size and not by AutoTile's tileSize argument. It matches only if it equals one of
            // the block's rectangles.
            OePoint pPoint = tileData[x, y].mArrayDrawTiles[layer].GetPoint();
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            OeRectangle pRect = new OeRectangle(pPoint.x, pPoint.y, tileSize, tileSize);
            if (pRect != null)
            {
                return IsRectValid(rectMap, pRect);
            }
            else
            {
                return false;
            }
        }

        private bool IsRectValid(OeRectangle[,] rectMap, OeRectangle rect)
        {
            for (int yy = 0; yy < rectMap.GetLength(0); yy++)
            {
                for (int xx = 0; xx < rectMap.GetLength(1); xx++)
                {
                    // The first equal rectangle ends the search, so which cell matched does not
                    // matter, only that one did.
                    if (rectMap[xx, yy].AreEqual(rect))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public OePoint RectToPoint(OeRectangle rect, int tileSize)
        {
            // Integer division truncates, so with tileSize 32 a rectangle at x=100 gives sheet
            // column 3.
            int x = (int)rect.x / tileSize;
            int y = (int)rect.y / tileSize;
            return new OePoint(x, y);
        }

        public OeRectangle[,] GetRectMap(int x, int y, int[,] map, int tileSize)
        {
            OeRectangle[,] rects = new OeRectangle[map.GetLength(0), map.GetLength(1)];
            for (int yy = 0; yy < rects.GetLength(0); yy++)
            {
                for (int xx = 0; xx < rects.GetLength(1); xx++)
                {
                    // Converts sheet tile coordinates back to pixels, so tile (3,2) with tileSize
                    // 32 becomes the rectangle at (96,64).
                    rects[xx, yy] = PointToRect((x + xx), (y + yy), tileSize);
                }
            }
            return rects;
        }

        public OeRectangle PointToRect(int x, int y, int tileSize)
        {
            return new OeRectangle((x * tileSize), (y * tileSize), tileSize, tileSize);
        }


    }
}
