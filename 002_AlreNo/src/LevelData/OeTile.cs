using AlreNo.Collections;
using AlreNo.Collision;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Utils;
using Microsoft.Xna.Framework;

namespace AlreNo.LevelData
{
    /// <summary>
    /// One grid cell of a level: a draw tile per layer, a grid of collision bits, and the props
    /// and thing instances placed in it.
    /// </summary>
    public class OeTile
    {
        /// <summary>
        /// Depth of a block held by the editor, above the backing it draws at depth 100.
        /// </summary>
        public const float DEPTH_HELD = 101f;

        private const int LAYER_AMOUNT = 10;
        private const float DEPTH_COLLISION = 200f;

        public OeDrawTile[] mArrayDrawTiles;
        /// <summary>
        /// ENGINE_COLLISION_SIZE square; 0 is empty and any other value collides.
        /// </summary>
        public int[,] mArrayCollision;
        public OeList<OePropInstance> mArrayProps;
        public OeList<OeThingInstance> mArrayInstanceData;

        public OeTile()
        {
            mArrayDrawTiles = new OeDrawTile[LAYER_AMOUNT];
            for (int i = 0; i < mArrayDrawTiles.Length; i++)
            {
                mArrayDrawTiles[i] = new OeDrawTile();
            }
            int size = OeConfigFile.ENGINE_COLLISION_SIZE;
            mArrayCollision = new int[size, size];
            mArrayProps = new OeList<OePropInstance>();
            mArrayInstanceData = new OeList<OeThingInstance>();
        }

        /// <summary>
        /// Field order must match Read: draw tiles, collision, props, then things.
        /// </summary>
        public void Write(OeTextWriter writer)
        {
            for (int i = 0; i < mArrayDrawTiles.Length; i++)
            {
                mArrayDrawTiles[i].Write(writer);
            }
            writer.WriteIntArray2D(mArrayCollision);
            writer.WriteInt(mArrayProps.Count);
            for (int i = 0; i < mArrayProps.Count; i++)
            {
                mArrayProps[i].Write(writer);
            }
            writer.WriteInt(mArrayInstanceData.Count);
            for (int i = 0; i < mArrayInstanceData.Count; i++)
            {
                mArrayInstanceData[i].Write(writer);
            }
        }

        /// <summary>
        /// Every level version stores tiles the same way.
        /// </summary>
        public void Read(int version, OeTextReader reader)
        {
            for (int i = 0; i < mArrayDrawTiles.Length; i++)
            {
                mArrayDrawTiles[i].Read(reader);
            }
            mArrayCollision = reader.ReadIntArray2D();
            int propCount = reader.ReadInt();
            for (int i = 0; i < propCount; i++)
            {
                OePropInstance prop = new OePropInstance();
                prop.Read(reader);
                mArrayProps.Add(prop);
            }
            int thingCount = reader.ReadInt();
            for (int i = 0; i < thingCount; i++)
            {
                OeThingInstance instance = new OeThingInstance();
                instance.Read(reader);
                mArrayInstanceData.Add(instance);
            }
        }

        public OeTile GetClone(bool generateNewIds, OeTile[,] tileData)
        {
            return GetClone(generateNewIds, tileData, false);
        }

        /// <summary>
        /// A deep copy. With generateNewIds the things get ids above every id in tileData. With
        /// shareInstances the copy holds the same thing instances, as when the editor lifts a block
        /// out of the level.
        /// </summary>
        public OeTile GetClone(bool generateNewIds, OeTile[,] tileData, bool shareInstances)
        {
            OeTile tile = new OeTile();
            for (int i = 0; i < mArrayDrawTiles.Length; i++)
            {
                tile.mArrayDrawTiles[i].CopyFrom(mArrayDrawTiles[i]);
            }
            tile.mArrayCollision = (int[,])mArrayCollision.Clone();
            for (int i = 0; i < mArrayProps.Count; i++)
            {
                tile.mArrayProps.Add(mArrayProps[i].getClone());
            }
            for (int i = 0; i < mArrayInstanceData.Count; i++)
            {
                OeThingInstance instance = shareInstances ? mArrayInstanceData[i] : mArrayInstanceData[i].GetClone();
                if (generateNewIds)
                {
                    // The copies are not in the grid yet, so each one counts on from the first.
                    instance.GenerateNewId(tileData);
                    instance.mId += i;
                }
                tile.mArrayInstanceData.Add(instance);
            }
            return tile;
        }

        public bool IsEqualTo(OeTile tile)
        {
            for (int i = 0; i < mArrayDrawTiles.Length; i++)
            {
                if (!mArrayDrawTiles[i].IsEqualTo(tile.mArrayDrawTiles[i]))
                {
                    return false;
                }
            }
            if (mArrayCollision.GetLength(0) != tile.mArrayCollision.GetLength(0)
                || mArrayCollision.GetLength(1) != tile.mArrayCollision.GetLength(1))
            {
                return false;
            }
            for (int x = 0; x < mArrayCollision.GetLength(0); x++)
            {
                for (int y = 0; y < mArrayCollision.GetLength(1); y++)
                {
                    if (mArrayCollision[x, y] != tile.mArrayCollision[x, y])
                    {
                        return false;
                    }
                }
            }
            if (mArrayProps.Count != tile.mArrayProps.Count || mArrayInstanceData.Count != tile.mArrayInstanceData.Count)
            {
                return false;
            }
            for (int i = 0; i < mArrayProps.Count; i++)
            {
                if (!mArrayProps[i].IsEqualTo(tile.mArrayProps[i]))
                {
                    return false;
                }
            }
            for (int i = 0; i < mArrayInstanceData.Count; i++)
            {
                if (!mArrayInstanceData[i].IsEqualTo(tile.mArrayInstanceData[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public void DeleteTiles()
        {
            for (int i = 0; i < mArrayDrawTiles.Length; i++)
            {
                mArrayDrawTiles[i].Reset();
            }
        }

        public void DeleteTiles(int layer)
        {
            mArrayDrawTiles[layer].Reset();
        }

        public void DeleteCollision()
        {
            System.Array.Clear(mArrayCollision, 0, mArrayCollision.Length);
        }

        public void DeleteThings()
        {
            mArrayInstanceData.Clear();
        }

        public void DeleteProps()
        {
            mArrayProps.Clear();
        }

        public void InitTextures()
        {
            for (int i = 0; i < mArrayDrawTiles.Length; i++)
            {
                mArrayDrawTiles[i].InitTextures();
            }
            for (int i = 0; i < mArrayProps.Count; i++)
            {
                mArrayProps[i].InitTextures();
            }
        }

        /// <summary>
        /// x and y are grid cells. Held things draw on top and show their nodes.
        /// </summary>
        public void DrawThings(OeSpriteBatch spriteBatch, int tileSize, OeCamera camera, int x, int y, bool isHeld)
        {
            for (int i = 0; i < mArrayInstanceData.Count; i++)
            {
                mArrayInstanceData[i].Draw(spriteBatch, OeColor.WHITE, x * tileSize, y * tileSize, isHeld);
            }
        }

        public void DrawProps(OeSpriteBatch spriteBatch, int tileSize, OeCamera camera, int x, int y, bool isHeld, bool drawInfo)
        {
            for (int i = 0; i < mArrayProps.Count; i++)
            {
                OePropInstance prop = mArrayProps[i];
                prop.Draw(spriteBatch, isHeld ? DEPTH_HELD : prop.mDepth, x * tileSize, y * tileSize);
                if (drawInfo)
                {
                    prop.DrawInfo(spriteBatch, x * tileSize + prop.mOffsetX, y * tileSize + prop.mOffsetY);
                }
            }
        }

        /// <summary>
        /// Adds one rectangle per set collision bit to rectangles. One-way platforms up and down
        /// take the upper or lower half of their cell, as the collision engine draws them.
        /// </summary>
        public void DrawCollision(OeSpriteBatch spriteBatch, int tileSize, OeCamera camera, int x, int y, bool isHeld,
            OeList<OeDrawRectangle> rectangles, OeCollisionEngine collisionEngine)
        {
            int cellsX = mArrayCollision.GetLength(0);
            int cellsY = mArrayCollision.GetLength(1);
            int width = tileSize / cellsX;
            int height = tileSize / cellsY;
            for (int cx = 0; cx < cellsX; cx++)
            {
                for (int cy = 0; cy < cellsY; cy++)
                {
                    int bit = mArrayCollision[cx, cy];
                    if (bit == OeCollisionBit.EMPTY)
                    {
                        continue;
                    }
                    int left = x * tileSize + cx * width;
                    int top = y * tileSize + cy * height;
                    int cellHeight = height;
                    if (bit == collisionEngine.GetPlatformUp() || bit == collisionEngine.GetPlatformDown())
                    {
                        cellHeight /= 2;
                        if (bit == collisionEngine.GetPlatformDown())
                        {
                            top += cellHeight;
                        }
                    }
                    rectangles.Add(new OeDrawRectangle(OeGlobals.GetCollisionColor(bit), new Rectangle(left, top, width, cellHeight)));
                }
            }
        }

        /// <summary>
        /// Draws the whole cell at grid cell (x, y): layers, things, props and collision. The
        /// editor uses it for blocks that are not in the level grid.
        /// </summary>
        public void DrawThis(OeSpriteBatch spriteBatch, OeCamera camera, int x, int y, OeLevel level, bool isHeld,
            OeTextureWrapper tileset, OeCollisionEngine collisionEngine)
        {
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            if (tileset.GetTexture() != null)
            {
                for (int i = 0; i < mArrayDrawTiles.Length; i++)
                {
                    float depth = isHeld ? DEPTH_HELD : level.mData.mLayerData[i].mDepth;
                    mArrayDrawTiles[i].Draw(spriteBatch, tileset, OeColor.WHITE, depth, x * tileSize, y * tileSize);
                }
            }
            DrawThings(spriteBatch, tileSize, camera, x, y, isHeld);
            DrawProps(spriteBatch, tileSize, camera, x, y, isHeld, false);
            // The batch keeps the list until it draws, so each call needs its own.
            OeList<OeDrawRectangle> rectangles = new OeList<OeDrawRectangle>();
            DrawCollision(spriteBatch, tileSize, camera, x, y, isHeld, rectangles, collisionEngine);
            spriteBatch.DrawManyRectangle(DEPTH_COLLISION, rectangles);
        }
    }
}
