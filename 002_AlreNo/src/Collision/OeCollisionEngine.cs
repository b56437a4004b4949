using System;


using Microsoft.Xna.Framework;


using AlreNo.Core;
using AlreNo.LevelData;

using AlreNo.Collections;
using AlreNo.Utils;
using AlreNo.Globals;

namespace AlreNo.Collision
{
    /// <summary>
    /// The base collision engine.
    /// </summary>
    public abstract class OeCollisionEngine
    {
        /// <summary>
        /// If this number is reached during the collision resolver, the collision engine will stop resolving collisions for the current body.
        /// </summary>
        private const int RESOLUTION_LIMIT = 40;

        /// <summary>
        /// Added to every body's X velocity in HandleBodiesHousekeeping unless the body sets
        /// mIgnoreGravityX; zero means no horizontal gravity.
        /// </summary>
        private int mGravityX = 0;

        private int mGravityY = 0;

        /// <summary>
        /// The size of a grid tile.
        /// </summary>
        protected int _mGridTileSize;

        /// <summary>
        /// The x collision amount.
        /// </summary>
        protected int _mCollisionSizeX;

        /// <summary>
        /// The y collision amount.
        /// </summary>
        protected int _mCollisionSizeY;

        /// <summary>
        /// The _m default body push amount.
        /// </summary>
        private int _mDefaultBodyPushAmount;

        /// <summary>
        /// The _m collision grid.
        /// </summary>
        protected int[,] _mCollisionGrid;


        /// <summary>
        /// The _m is null divide plus.
        /// </summary>
        private bool _mIsNullDividePlus;

        /// <summary>
        /// The _m array bodies.
        /// </summary>
        protected OeList<OeBody> _mArrayBodies;

        /// <summary>
        /// The _m array bodies to draw.
        /// </summary>
        protected OeList<OeBody> _mArrayBodiesToDraw;

        /// <summary>
        /// The mod color active.
        /// </summary>
        private OeColor _mColorActive;

        /// <summary>
        /// The mod color touched.
        /// </summary>
        private OeColor _mColorTouched;

        /// <summary>
        /// The mod color static.
        /// </summary>
        private OeColor _mColorStatic;

        /// <summary>
        /// The grid color.
        /// </summary>
        private OeColor _mGridColor;

        /// <summary>
        /// The mod collision check data.
        /// </summary>
        private OeCollisionCheckData _mCollisionCheckData;

        /// <summary>
        /// The mod quad.
        /// </summary>
        private OeCollisionQuadTree _mQuadTree;

        /// <summary>
        /// The mod temp array.
        /// </summary>
        protected OeList<OeBody> _mTempArray;

        /// <summary>
        /// The mod temp rectangle.
        /// </summary>
        private OeRectangle _mTempRectangle;

        /// <summary>
        /// The _m path nodes.
        /// </summary>
        private OeList<OePathNode> _mTempNodes, _mOpenNodes, _mClosedNodes, _mNodePool;

        /// <summary>
        /// The _m last node.
        /// </summary>
        private OePathNode _mLastNode;

        /// <summary>
        /// The _m corner checks.
        /// </summary>
        private bool[] _mCornerChecks;

        /// <summary>
        /// The rectangles drawn in one batch.
        /// </summary>
        protected OeList<OeDrawRectangle> _mManyRectangles;



        //Directional collision stuff ----------------------------------------------------------------------------

        /// <summary>
        /// Called when a baked collision is checked.
        /// </summary>
        public abstract void BakedCollisionCheck(float x, float y, int collisionToCheck,
                                                    OeBody bodyRef, bool vertical,
                                                    OeCollisionCheckData data);

        //used in the pathfinding
        /// <summary>
        /// Given an x and y, checks if the current and new tile positions are valid.
        /// </summary>
        /// <param name="collisionToCheck">current tile type</param>
        /// <param name="currentX">current tile x</param>
        /// <param name="currentY">current tile y</param>
        /// <param name="newX">next tile x</param>
        /// <param name="newY">next tile y</param>
        /// <returns></returns>
        public abstract bool IsCollisionSolidForPathFinding(int collisionToCheck, int currentX, int currentY, int newX, int newY);

        /// <summary>
        /// Returns the grid number used for the collision directions.
        /// </summary>
        public abstract int GetPlatformUp();

        /// <summary>
        /// The get platform right.
        /// </summary>
        public abstract int GetPlatformRight();

        /// <summary>
        /// The get platform down.
        /// </summary>
        public abstract int GetPlatformDown();

        /// <summary>
        /// The get platform left.
        /// </summary>
        public abstract int GetPlatformLeft();


        /// <summary>
        /// Creates a new instance of OeCollisionEngine
        /// </summary>
        /// <param name="granularity">The granularity.</param>
        public OeCollisionEngine(int granularity, int defaultBodyPushAmount, bool isNullDividePlus)
        {

            // All working lists are made once here and cleared and refilled each frame, so a frame
            // allocates no new lists.
            _mManyRectangles = new OeList<OeDrawRectangle>();
            _mTempArray = new OeList<OeBody>();
            _mIsNullDividePlus = isNullDividePlus;
            _mDefaultBodyPushAmount = defaultBodyPushAmount;
            _mArrayBodies = new OeList<OeBody>();
            _mArrayBodiesToDraw = new OeList<OeBody>();

            // The second argument is the alpha out of 255, so these overlay colours are drawn
            // partly see-through.
            _mColorActive = new OeColor(OeColor.GREEN, 191);
            _mColorTouched = new OeColor(OeColor.PURPLE, 191);
            _mColorStatic = new OeColor(OeColor.GRAY, 127);
            _mGridColor = new OeColor(OeColor.RED, 51);

            _mCollisionCheckData = new OeCollisionCheckData();

            _mTempRectangle = new OeRectangle();

            _mTempNodes = new OeList<OePathNode>();
            _mOpenNodes = new OeList<OePathNode>();
            _mClosedNodes = new OeList<OePathNode>();
            _mNodePool = new OeList<OePathNode>();
            // One flag for each of the eight neighbour directions used in GetBestPathNode;
            // diagonals read the flags of the two straight moves beside them.
            _mCornerChecks = new bool[8];


        }

        /// <summary>
        /// Updates the bodies last seen position and gravity.
        /// </summary>
        /// <param name="bodies">The bodies.</param>
        public void HandleBodiesHousekeeping(OeList<OeBody> bodies)
        {
            // Runs before the steps each frame. It resets the per-frame contact state, so contacts
            // and touch flags cover only the current frame.
            for (int k = 0; k < bodies.Count; k++)
            {
                OeBody body = bodies.mArray[k];
                // mContact is cleared here as well, which lets IsCollisionValid fire
                // mCollideWithBody only once per pair per frame.
                body.mLastCollisionsTouched.Clear();
                body.UpdateLastLogicalPositionToCurrent();


                body.mContact.Clear();
                body.mTouchedBody = false;
                body.mTouchedCollision = false;
                body.mWasPushedByOneWayCollision = false;
                body.mHackTouchedWind = false;
                // Queued moves, such as the push-back queued by HandleNullDividePlusPushing, are
                // applied here. That happens before gravity and before the last direction is
                // recorded.
                body.CommitOnNextUpdateMove();

                //handle gravity
                if (!body.mIgnoreGravityX)
                    body.Move(mGravityX, 0);

                if (!body.mIgnoreGravityY)
                    body.Move(0, mGravityY);

                // This reads the direction after gravity is added, so a body that only falls still
                // reports a downward last direction.
                body.UpdateLastDirection();

                // The rider link was set during the last frame's vertical step. It is used here
                // once and then cleared, so the link must be made again each frame while the body
                // keeps riding.
                if (body.mMovingPlatformBody != null)
                {
                    OeBody mp = body.mMovingPlatformBody;
                    body._mPhysicsVelocity.x += mp._mPhysicsVelocity.x;
                    // This places the rider one unit above where the platform's top will be after
                    // its move. Example: platform y 100, velocity y 2, height 20, rider height 10
                    // gives 100 + 2 - 10 - 5 - 1 = 86.
                    body._mPhysicsPosition.y = mp._mPhysicsPosition.y +
                        mp._mPhysicsVelocity.y - mp._mPhysicsHeight / 2 - body._mPhysicsHeight / 2 - 1;

                    body.mMovingPlatformBody = null;
                }
            }
        }

        /// <summary>
        /// Clears the bodies velocity.
        /// </summary>
        /// <param name="bodies">The bodies.</param>
        public static void ClearBodiesVelocity(OeList<OeBody> bodies)
        {
            // This runs after both steps, so velocity lasts exactly one frame and must be set
            // again each frame.
            for (int k = 0; k < bodies.Count; k++)
            {
                OeBody body = bodies.mArray[k];
                body._mPhysicsVelocity.y = 0;
                body._mPhysicsVelocity.x = 0;
            }
        }

        /// <summary>
        /// The update.
        /// </summary>
        public virtual void Update()
        {
            // Order matters. Housekeeping applies gravity and queued moves, then the vertical step
            // runs, then the horizontal step.
            _mArrayBodiesToDraw.Clear();
            HandleBodiesHousekeeping(_mArrayBodies);

            BeforeStep();
            Step(true);
            // Each axis is moved and resolved on its own. This lets PushBody push out along only
            // one axis at a time.
            Step(false);

            //this code could actually go right up into the Step() calls but for optimization reasons i decided to not add a few branches
            ClearBodiesVelocity(_mArrayBodies);


            // The draw list keeps this frame's bodies, because the body list is cleared just
            // below.
            if (OeGlobals.INGAME_SHOW_COLLISION && !OeGlobals.IS_EDITOR_MODE)
                _mArrayBodiesToDraw.AddAll(_mArrayBodies);

            // The quad tree and the body list are emptied every frame, so every body must be added
            // again through AddBody before the next Update.
            _mQuadTree.Clear();
            _mArrayBodies.Clear();

        }

        /// <summary>
        /// Draws stuff onscreen
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="delta">The delta.</param>
        /// <param name="map">The _m map.</param>
        public void Draw(OeSpriteBatch spriteBatch, double delta, OeMap map)
        {
            // The list is cleared before the early return, so no rectangles from an older frame
            // stay in it.
            _mManyRectangles.Clear();
            if (!OeGlobals.INGAME_SHOW_COLLISION || OeGlobals.IS_EDITOR_MODE)
                return;
            DrawNodes(spriteBatch, delta, map);

            DrawBodies(spriteBatch, delta, map);
            DrawParticles(spriteBatch, delta, map);

            DrawTiles(spriteBatch, delta, map);


            // Every overlay rectangle is drawn in this one batched call, so the order of the Draw
            // calls above only sets the order in the list.
            spriteBatch.DrawManyRectangle(1, _mManyRectangles);
        }
        /// <summary>
        /// Draws the collision tiles.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="delta">The delta.</param>
        /// <param name="map">The _m map.</param>
        protected virtual void DrawTiles(OeSpriteBatch spriteBatch, double delta, OeMap map)
        {
            OeLevel level = map.GetLevelData();
            OeCamera camera = map.GetCamera();

            int xx1 = camera.GetX1();
            // The camera bounds are turned into collision-cell indices here. Each tile holds
            // _mCollisionSizeX by _mCollisionSizeY cells.
            int xx2 = camera.GetX2(level) * _mCollisionSizeX;
            int yy1 = camera.GetY1();
            int yy2 = camera.GetY2(level) * _mCollisionSizeY;


            for (int x = xx1; x < xx2; x++)

                for (int y = yy1; y < yy2; y++)
                {
                    int collisionBit = _mCollisionGrid[x, y];
                    if (collisionBit != 0)
                    {

                        OeColor col = OeGlobals.GetCollisionColor(collisionBit);


                        // Cell pixel size is tile size divided by collision size. Example: tile 32
                        // and collision size 2 give 16-pixel cells, so cell 3 starts at x 48.
                        int edx = x * (_mGridTileSize / _mCollisionSizeX);
                        int edy = y * (_mGridTileSize / _mCollisionSizeY);

                        int ew = _mGridTileSize / _mCollisionSizeX;
                        int eh = _mGridTileSize / _mCollisionSizeY;

                        int hgd = _mGridTileSize / 2;

                        // Up and down one-way platforms are drawn at half height. The down one is
                        // moved by half a tile so it sits on the lower side.
                        if (collisionBit == GetPlatformUp() || collisionBit == GetPlatformDown())
                        {
                            eh /= 2;
                            if (collisionBit == GetPlatformDown())
                            {
                                edy += hgd;
                            }
                        }

                        // Left and right one-way platforms are drawn at half width. The right one
                        // is moved by half a tile.
                        if (collisionBit == GetPlatformLeft() || collisionBit == GetPlatformRight())
                        {
                            ew /= 2;
                            if (collisionBit == GetPlatformRight())
                            {
                                edx += hgd;
                            }
                        }
                        _mManyRectangles.Add(new OeDrawRectangle(col, new Rectangle(edx, edy, ew, eh)));

                    }
                }
        }

        /// <summary>
        /// Draws the particles.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="delta">The delta.</param>
        /// <param name="map">The _m map.</param>
        private void DrawParticles(OeSpriteBatch spriteBatch, double delta, OeMap map)
        {
            OeList<OePhysicsParticle> particles = map.GetPhysicsParticles();
            for (int i = 0; i < particles.Count; i++)
            {
                OePhysicsParticle particle = particles.mArray[i];
                OeBody body = particle.mBody;
                if (!body.mIsDisabled)
                {
                    OeRectangle rect = body.GetRect();

                    // Here a touched particle uses the touched colour. DrawBodies uses the
                    // opposite mapping.
                    _mManyRectangles.Add(new OeDrawRectangle(
                        body.mTouchedBody ? _mColorTouched : _mColorActive,
                        new Rectangle(rect.x, rect.y, rect.width, rect.height)));
                }
            }
        }


        /// <summary>
        /// Draws the bodies.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="delta">The delta.</param>
        /// <param name="map">The _m map.</param>
        public void DrawBodies(OeSpriteBatch spriteBatch, double delta, OeMap map)
        {
            //draw bodies
            for (int i = 0; i < _mArrayBodiesToDraw.Count; i++)
            {
                OeBody body = _mArrayBodiesToDraw.mArray[i];

                OeRectangle rect = body.GetRect();

                _mManyRectangles.Add(new OeDrawRectangle(
                    body.mTouchedBody ? _mColorActive : _mColorTouched,
                    new Rectangle(rect.x, rect.y, rect.width, rect.height)));
            }
        }

        /// <summary>
        /// Draws the nodes.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="delta">The delta.</param>
        /// <param name="map">The _m map.</param>
        private void DrawNodes(OeSpriteBatch spriteBatch, double delta, OeMap map)
        {
            // This shows the open and closed node lists from the last search, in grid tiles.
            for (int i = 0; i < _mClosedNodes.Count; i++)
            {
                OePathNode node = _mClosedNodes.mArray[i];
                _mManyRectangles.Add(new OeDrawRectangle(OeColor.PURPLE,
                new Rectangle(node.mGridX * _mGridTileSize, node.mGridY * _mGridTileSize,
                              _mGridTileSize, _mGridTileSize)));

            }

            for (int i = 0; i < _mOpenNodes.Count; i++)
            {
                OePathNode node = _mOpenNodes.mArray[i];
                _mManyRectangles.Add(new OeDrawRectangle(OeColor.PINK,
                new Rectangle(node.mGridX * _mGridTileSize, node.mGridY * _mGridTileSize,
                              _mGridTileSize, _mGridTileSize)));

            }

            bool finished = false;
            // This walks the parent chain from the last node back to the root. The root, which has
            // no parent, is drawn in a different colour and ends the walk.
            OePathNode current = _mLastNode;

            if (_mLastNode != null)
            {
                while (!finished)
                {
                    if (current.mParent == null)
                    {
                        _mManyRectangles.Add(new OeDrawRectangle(OeColor.MUTE_DGRAY,
                            new Rectangle(current.mGridX * _mGridTileSize,
                            current.mGridY * _mGridTileSize,
                            _mGridTileSize, _mGridTileSize)));
                        finished = true;
                    }
                    else
                    {
                        _mManyRectangles.Add(new OeDrawRectangle(OeColor.CORNFLOWER_BLUE,
                            new Rectangle(current.mGridX * _mGridTileSize,
                                current.mGridY * _mGridTileSize,
                                _mGridTileSize, _mGridTileSize)));

                        current = current.mParent;

                    }
                }
            }
        }

        /// <summary>
        /// Runs one step of the collision engine.
        /// </summary>
        /// <param name="isVertical">The is vertical.</param>
        public void Step(bool isVertical)
        {
            //bodies in high priority are bodies that influence the world
            for (int i = 0; i < _mArrayBodies.Count; i++)
            {
                // First pass: high-priority bodies move and push other bodies before anything else
                // moves. The bodies they push are then resolved from that new state.
                OeBody body = _mArrayBodies.mArray[i];

                if (body.mIsHighPriorityBody)
                {
                    ApplyBodyVelocity(body, isVertical);
                    ResolveWithOtherBodies(body, isVertical);
                }
            }


            for (int i = 0; i < _mArrayBodies.Count; i++)
            {
                OeBody body = _mArrayBodies.mArray[i];


                // High-priority bodies already moved in the first pass. Moving them again here
                // would add their velocity twice on this axis.
                if (!body.mIsHighPriorityBody)//dont calculate the ones we've already done in this vector direct
                {
                    ApplyBodyVelocity(body, isVertical);
                }

                // Every body, high priority or not, is pushed out of the grid after the moves.
                ResolveWithBakedCollision(body, isVertical);
            }


            // This final pass resolves body-against-body contact once every body has moved and
            // been pushed out of the grid.
            for (int i = 0; i < _mArrayBodies.Count; i++)
            {
                ResolveWithOtherBodies(_mArrayBodies.mArray[i], isVertical);
            }

        }

        /// <summary>
        /// Applies the velocity to a body and corrects its place in the quad tree.
        /// </summary>
        /// <param name="body">The body.</param>
        /// <param name="isVertical">The is vertical.</param>
        private void ApplyBodyVelocity(OeBody body, bool isVertical)
        {
            // The counter is reset each time a body moves on an axis, so RESOLUTION_LIMIT applies
            // per axis per step.
            body._mInternalResolverCounter = 0;
            if (isVertical)
            {
                // The quad tree is corrected only when the body really moved, so no work is done
                // for bodies standing still.
                if (body._mPhysicsVelocity.y != 0)
                {
                    body._mPhysicsPosition.y += body._mPhysicsVelocity.y;

                    _mQuadTree.Correct(body);
                }
            }
            else if (body._mPhysicsVelocity.x != 0)
            {
                body._mPhysicsPosition.x += body._mPhysicsVelocity.x;
                _mQuadTree.Correct(body);
            }
        }

        //handles resolution of collision
        /// <summary>
        /// Resolves collision with a given body. This is where most of the physics happens.
        /// </summary>
        /// <param name="isVertical">The is vertical.</param>
        /// <param name="body">The body.</param>
        private void ResolveBody(bool isVertical, OeBody body)
        {
            // This is the recursive re-entry from PushBody. The counter check stops runaway push
            // chains between bodies and tiles.
            if (IsBodyUnderResolveLimit(body))
            {
                ResolveWithBakedCollision(body, isVertical);
                ResolveWithOtherBodies(body, isVertical);
            }
        }

        /// <summary>
        /// Determines whether the given body is under the resolution limit
        /// </summary>
        /// <param name="body">The body.</param>
        /// <returns><c>true</c> if [is body under resolve limit] [the specified body]; otherwise, <c>false</c>.</returns>
        private bool IsBodyUnderResolveLimit(OeBody body)
        {
            // Both resolve methods add one to the counter, so one body gets at most 40 resolve
            // attempts per axis.
            return body._mInternalResolverCounter < RESOLUTION_LIMIT;
        }

        /// <summary>
        /// Resolves collision with baked in collision
        /// </summary>
        /// <param name="body">The body.</param>
        /// <param name="vertical">The vertical.</param>
        public void ResolveWithBakedCollision(OeBody body, bool vertical)
        {
            // Static bodies and filtered bodies never take a tile push. The limit check also ends
            // the recursion from PushBody.
            if (body.mIgnoreAllCollision || body.mIsDisabled
            ||  body.mIgnoreBakedCollision
            ||  body.mCollideWithBulletsOnly || body.mIgnoreEverythingExceptPlayer || body.mIsStatic  || !IsBodyUnderResolveLimit(body))
                return;

            body._mInternalResolverCounter++;

            // Only the direction on the current axis is passed on. The other axis is set to zero,
            // so the tile callbacks see one-axis movement.
            int lastDirectionX = vertical ? 0 : body.GetLastDirectionX();
            int lastDirectionY = vertical ? body.GetLastDirectionY() : 0;
            OeRectangle rect = body.GetRect();
            int top = rect.GetTop();
            int right = rect.GetRight();
            int bottom = rect.GetBottom();
            int left = rect.GetLeft();

            int centerX = rect.GetCenterX();
            int centerY = rect.GetCenterY();

            // Eight probe points are checked clockwise from top centre: the corners and the edge
            // midpoints. The first tile that pushes the body ends the pass. Further overlaps are
            // found again through ResolveBody, which PushBody calls for bodies that push.
            if (CheckPoint(centerX, top, lastDirectionX, lastDirectionY, body, vertical))
                return;
            if (CheckPoint(right, top, lastDirectionX, lastDirectionY, body, vertical))
                return;
            if (CheckPoint(right, centerY, lastDirectionX, lastDirectionY, body, vertical))
                return;
            if (CheckPoint(right, bottom, lastDirectionX, lastDirectionY, body, vertical))
                return;

            if (CheckPoint(centerX, bottom, lastDirectionX, lastDirectionY, body, vertical))
                return;
            if (CheckPoint(left, bottom, lastDirectionX, lastDirectionY, body, vertical))
                return;
            if (CheckPoint(left, centerY, lastDirectionX, lastDirectionY, body, vertical))
                return;
            if (CheckPoint(left, top, lastDirectionX, lastDirectionY, body, vertical))
                return;
        }


        /// <summary>
        /// Given an x and y, sees if it touches a collision grid space and, if so, pushes the body out of it
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="directionX">The direction x.</param>
        /// <param name="directionY">The direction y.</param>
        /// <param name="body">The body.</param>
        /// <param name="isVertical">The is vertical.</param>
        private bool CheckPoint(float checkX, float checkY, int directionX, int directionY, OeBody body, bool isVertical)
        {
            // The probe is turned into cell indices. A point outside the grid is ignored, so
            // bodies may leave the grid without errors.
            int cx = GetCollisionGridPositionX(checkX);
            int cy = GetCollisionGridPositionY(checkY);

            // Tile rectangles are multiplied by 100 before they are compared with GetPhysicsRect.
            // The physics rectangle is in units one hundred times finer than cell pixels.
            int mMax = 100;

            //if it is inside the grid
            if (IsPointSafe(cx, cy))
            {
                //if it is not empty space
                if (_mCollisionGrid[cx, cy] != OeCollisionBit.EMPTY)
                {
                    int sizeX = _mGridTileSize / _mCollisionSizeX;
                    int sizeY = _mGridTileSize / _mCollisionSizeY;
                    int x = cx * sizeX;
                    int y = cy * sizeY;

                    bool shouldTouch = false;
                    // A probe cell may fall outside the physics rectangle, because the probe uses
                    // GetRect. This test makes sure the tile really overlaps the body.
                    shouldTouch = OeRectangle.Intersects(body.GetPhysicsRect(), x * mMax, y * mMax, sizeX * mMax, sizeY * mMax);
                    if (shouldTouch)
                    {
                        //if we intercet this grid square

                        OeCollisionCheckData data = _mCollisionCheckData;
                        data.Reset();

            
                        int collision = _mCollisionGrid[cx, cy];
                        // The tile is recorded as touched before the ignore list is checked, so
                        // ignored tiles still show up in mLastCollisionsTouched.
                        body.mLastCollisionsTouched.Add(collision);
                        
                        if (body.mIgnore.Count != 0 && body.mIgnore.Contains(collision))
                            return false;
                        data.mCollisionToReport = collision;

                        // The subclass may change the reported collision or turn this contact off
                        // through the shared data object. The object is reset before every tile.
                        BakedCollisionCheck(x, y, collision, body, isVertical, data);


                        // The body's own callback has the final say on whether this tile blocks
                        // it. It gets the cell in pixels and the direction on the current axis.
                        if (!data.mDisableCollision &&
                            body.mCollideWithCollision(x, y, sizeX, sizeY,
                                directionX, directionY, data.mCollisionToReport,
                                isVertical))
                        {

                            // The shared temporary rectangle is reused and holds the scaled tile
                            // bounds. It must not be kept after PushBody returns.
                            _mTempRectangle.x = x * mMax;
                            _mTempRectangle.y = y * mMax;
                            _mTempRectangle.width = sizeX * mMax;
                            _mTempRectangle.height = sizeY * mMax;


                            PushBody(true, isVertical, body, _mTempRectangle);

                            body.mTouchedCollision = true;

                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Given a body that touches a platform move it out of it and mark its moving platform body as it to negate rider stutter
        /// </summary>
        /// <param name="body">The body.</param>
        /// <param name="isVertical">The is vertical.</param>
        /// <returns>True if there was an intercetion</returns>
        public bool PushBody(bool isBakedCollision, bool isVertical,
            OeBody body, OeRectangle otherPhysicsRectangle)
        {
            int pushedX = 0;
            int pushedY = 0;

            OeRectangle bodyPhysicsRect = body.GetPhysicsRect();

            // The -1 and +1 leave the body one unit clear of the other rectangle instead of
            // touching its edge. For the left and right cases, the other rectangle is at 1000–1999
            // and the body at 950–1049. toLeft is 1000 - 1049 - 1 = -50 and toRight is 1999 - 950
            // + 1 = 1050, so the body moves left by 50.
            int toLeft = otherPhysicsRectangle.GetLeft() - bodyPhysicsRect.GetRight() - 1;
            int toRight = otherPhysicsRectangle.GetRight() - bodyPhysicsRect.GetLeft() + 1;
            int toTop = otherPhysicsRectangle.GetTop() - bodyPhysicsRect.GetBottom() - 1;
            int toBottom = otherPhysicsRectangle.GetBottom() - bodyPhysicsRect.GetTop() + 1;

            // The shorter way out is chosen. On a tie, the body goes up (toTop) or right
            // (toRight).
            if (OeMath.Abs(toBottom) < OeMath.Abs(toTop))
                pushedY = toBottom;
            else pushedY = toTop;

            if (OeMath.Abs(toLeft) < OeMath.Abs(toRight))
                pushedX = toLeft;
            else pushedX = toRight;

            // Only the current axis is pushed. The other axis is handled in its own step.
            if (isVertical)
                pushedX = 0;
            else
                pushedY = 0;

            body._mPhysicsPosition.x += pushedX;
            body._mPhysicsPosition.y += pushedY;


            bool hasBeenPushed = false;
            //if we did get pushed
            if (pushedX != 0 || pushedY != 0)
            {
                // After a push the position on that axis is cut to a whole number, which drops any
                // fractional part left by velocity.
                if (isVertical)
                {
                    body._mPhysicsPosition.y = (int)body._mPhysicsPosition.y;
                }
                else
                {
                    body._mPhysicsPosition.x = (int)body._mPhysicsPosition.x;
                }


                //stops so many bullet bugs
                if (!body.mUsesBulletCollisionEngine && !body.IsPhysicsParticle())
                {
                    // Bullet-engine bodies and physics particles are moved but never re-inserted
                    // or resolved again here. Other bodies get their quad-tree place corrected
                    // before any further resolve.
                    _mQuadTree.Correct(body);
                    //only bodies that push get resolved again
                    if (body.mPushes)
                    {
                        // Only bodies that push are resolved again, so they can in turn push out
                        // of what they were pushed into. Plain pushed bodies stop here.
                        ResolveBody(isVertical, body);
                    }
                }
                hasBeenPushed = true;
            }

            return hasBeenPushed;
        }

        /// <summary>
        /// Resolves collision with other bodies
        /// </summary>
        /// <param name="bodyOne">The body one.</param>
        /// <param name="isVertical">The is vertical.</param>
        private void ResolveWithOtherBodies(OeBody bodyOne, bool isVertical)
        {
            // The counter check goes first because this method calls itself after every push.
            if (bodyOne.mIgnoreBodies || bodyOne.mIgnoreAllCollision || bodyOne.mIsDisabled || bodyOne.mIsStatic || !IsBodyUnderResolveLimit(bodyOne))
                return;

            bodyOne._mInternalResolverCounter++;

            //the temp array must be cleared before retrieving
            _mTempArray.Clear();

            //will collide with walls...
            OeList<OeBody> moreBodies = _mQuadTree.Retrieve(_mTempArray, bodyOne);

            for (int i = 0; i < moreBodies.Count; i++)
            {
                OeBody bodyTwo = moreBodies.mArray[i];

                if (IsCollisionValid(bodyOne, bodyTwo, isVertical))
                {
                    //call this method where body one resolves for other body and vice versa
                    bool hasPushed = false;
                    // Body one tries to push body two first. Only if it cannot is the reverse
                    // tried, so one contact causes at most one push.
                    if (ResolvePush(bodyOne, bodyTwo, isVertical))
                    {
                        hasPushed = true;
                    }
                    else if (ResolvePush(bodyTwo, bodyOne, isVertical))
                    {
                        hasPushed = true;
                    }


                    if (hasPushed)
                    {
                        // After a push, the nearby bodies are fetched again and the check
                        // restarts, because positions have changed. The resolver counter limits
                        // the depth.
                        ResolveWithOtherBodies(bodyOne, isVertical);
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Resolves the push.
        /// </summary>
        /// <param name="pushingBody">The pushing body.</param>
        /// <param name="pushedBody">The pushed body.</param>
        /// <param name="isVertical">The is vertical.</param>
        /// <returns></returns>
        private bool ResolvePush(OeBody pushingBody, OeBody pushedBody, bool isVertical)
        {
            // The pushing body must have mPushes set. The pushed body must be pushable and not
            // static.
            if (pushingBody.mPushes && !pushedBody.mCannotBePushed && !pushedBody.mIsStatic)
            {
                if (PushBody(false, isVertical, pushedBody, pushingBody.GetPhysicsRect()))
                {
                    // Rider rule: in the vertical step, a moving platform that pushes a body above
                    // it becomes that body's platform. This happens only if the body has no
                    // platform yet and was moving down. The ride is applied in
                    // HandleBodiesHousekeeping next frame.
                    if (pushedBody.GetRect().GetCenterY() < pushingBody.GetRect().GetCenterY() &&
                            pushingBody.mIsMovingPlatform &
                            isVertical)
                    {
                        //bodies should only stick to me when its still
                        //otherwise, they are too fast for me to compete with
                        if (pushedBody.mMovingPlatformBody == null
                            && pushedBody.GetLastDirectionY() > 0)
                            pushedBody.mMovingPlatformBody = pushingBody;
                    }
                    //null divide plus collision engine has an awesome feature called
                    //removal of rider stagger/teleport glitch.
                    //setting mDefaultBodyPushAmount causes this glitch to occur
                    if (_mIsNullDividePlus)
                        HandleNullDividePlusPushing(pushingBody, pushedBody, isVertical);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handles the null divide plus pushing.
        /// </summary>
        /// <param name="pushingBody">The pushing body.</param>
        /// <param name="pushedBody">The pushed body.</param>
        /// <param name="isVertical">The is vertical.</param>
        private void HandleNullDividePlusPushing(OeBody pushingBody, OeBody pushedBody, bool isVertical)
        {
            //is the var even mBodyPushAmount set?
            if (_mDefaultBodyPushAmount != 0)
            {
                int lastDirectionX = pushingBody.GetLastDirectionX();
                int lastDirectionY = pushingBody.GetLastDirectionY();

                //zero out the pushing amount
                if (isVertical)
                    lastDirectionX = 0;
                else
                    lastDirectionY = 0;

                // The pushed body is moved forward in the pusher's direction and the pusher is
                // moved back by the same amount. Example: default 3, pusher moving right gives +3
                // to the pushed body and -3 to the pusher. These queued moves are applied in the
                // next housekeeping pass.
                if (pushingBody.mBodyPushAmount == 0)
                {
                    pushedBody.QueueMove(
                        lastDirectionX * _mDefaultBodyPushAmount,
                        lastDirectionY * _mDefaultBodyPushAmount);

                    pushingBody.QueueMove(
                        -lastDirectionX * _mDefaultBodyPushAmount,
                        -lastDirectionY * _mDefaultBodyPushAmount);
                }
                else
                {

                    // With per-body amounts, each side is moved by the other body's amount, so the
                    // two nudges can differ in size.
                    pushedBody.QueueMove(
                        lastDirectionX * pushingBody.mBodyPushAmount,
                        lastDirectionY * pushingBody.mBodyPushAmount);

                    pushingBody.QueueMove(
                        -lastDirectionX * pushedBody.mBodyPushAmount,
                        -lastDirectionY * pushedBody.mBodyPushAmount);
                }
            }
        }

        /// <summary>
        /// Checks if pre conditions are met for collision
        /// </summary>
        /// <param name="bodyOne">The body one.</param>
        /// <param name="bodyTwo">The body two.</param>
        /// <returns></returns>
        public static bool IsCollisionValid(OeBody bodyOne, OeBody bodyTwo, bool isVertical)
        {
            // Cheap flag checks run before the rectangle intersection test and the callbacks.
            if (bodyOne == bodyTwo)


                return false;

            if (bodyOne.mIsDisabled || bodyTwo.mIsDisabled)
                return false;

            if (bodyOne.mIgnoreBodies || bodyTwo.mIgnoreBodies)
                return false;

            if (bodyOne.mIgnoreAllCollision || bodyTwo.mIgnoreAllCollision)
                return false;

            // Two static bodies never interact, but one static body still blocks a moving one.
            if (bodyOne.mIsStatic && bodyTwo.mIsStatic)
                return false;

            //touchin code
            if (!bodyOne.GetPhysicsRect().Intersects(bodyTwo.GetPhysicsRect()))
            {
                return false;
            }

            //does enemy wants to ignore player, is player?
            if ((bodyOne.mType == OeBodyType.PLAYER && bodyTwo.mIgnorePlayer) ||
                (bodyTwo.mType == OeBodyType.PLAYER && bodyOne.mIgnorePlayer))
            {
                return false;
            }

            // A body flagged mIgnoreEverythingExceptPlayer meets only the player, whichever side
            // of the pair it is on.
            if ((bodyOne.mType != OeBodyType.PLAYER && bodyTwo.mIgnoreEverythingExceptPlayer)
            || (bodyOne.mIgnoreEverythingExceptPlayer && bodyTwo.mType != OeBodyType.PLAYER))
            {
                return false;
            }


            //does enemy want to ignore this generic type, is generic?
            if (bodyOne.mIgnore.Contains(bodyTwo.mType))
            {
                return false;
            }

            //does bullet want to ignore this generic type, is generic?
            if (bodyTwo.mIgnore.Contains(bodyOne.mType))
            {
                return false;
            }

            //if only the bullets should touch and the body isnt a bullet
            if ((bodyOne.mCollideWithBulletsOnly && !bodyTwo.mIsBullet) ||
                (!bodyOne.mIsBullet && bodyTwo.mCollideWithBulletsOnly))
            {
                return false;
            }

            // If either body sets mCollideWithBulletsNoMatterWhat, bullet ignoring is skipped for
            // the whole pair.
            if (!bodyOne.mCollideWithBulletsNoMatterWhat && !bodyTwo.mCollideWithBulletsNoMatterWhat)
            {
                if ((bodyOne.mIgnoreBullets && bodyTwo.mIsBullet) ||
                    (bodyTwo.mIgnoreBullets && bodyOne.mIsBullet))
                {
                    return false;
                }
            }


            // Two moving platforms bypass the one-way rules. Any other pair with a one-way
            // platform collides only in the vertical step, and only when DoPlatformCollision
            // approves it.
            if (!(bodyOne.mIsMovingPlatform && bodyTwo.mIsMovingPlatform))
            {
                //oway check
                if ((bodyOne.mIsOneWayPlatform || bodyTwo.mIsOneWayPlatform))
                {
                    if (isVertical)
                    {
                        bool didPushFlag = false;
                        if (bodyOne.mIsOneWayPlatform)
                        {
                            didPushFlag = DoPlatformCollision(bodyOne, bodyTwo);
                        }
                        else
                        {
                            didPushFlag = DoPlatformCollision(bodyTwo, bodyOne);
                        }


                        if (!didPushFlag)
                        {
                            return false;
                        }
                    }
                    else
                        return false;
                }
            }

            //passed all tests
            //perform body action
            int bodyOneXDirection = isVertical ? 0 : bodyOne.GetLastDirectionX();
            int bodyOneYDirection = isVertical ? bodyOne.GetLastDirectionY() : 0;
            int bodyTwoXDirection = isVertical ? 0 : bodyTwo.GetLastDirectionX();
            int bodyTwoYDirection = isVertical ? bodyTwo.GetLastDirectionY() : 0;

            // Both "before" callbacks always run, even when the first one refuses. Each gets its
            // own directions first and the other body's second.
            bool result = bodyOne.mBeforeCollideWithBody(bodyOne, bodyTwo,
                                              bodyOneXDirection, bodyOneYDirection,
                                              bodyTwoXDirection, bodyTwoYDirection,
                                              isVertical);
            bool result2 = bodyTwo.mBeforeCollideWithBody(bodyTwo, bodyOne,
                                              bodyTwoXDirection, bodyTwoYDirection,
                                              bodyOneXDirection, bodyOneYDirection,
                                              isVertical);


            if (result && result2)
            {
                // The contact lists stop the collide callbacks from firing twice for one pair in
                // one frame, even across both axes and repeated resolves.
                if (!bodyOne.mContact.ContainsReference(bodyTwo) &&
                !bodyTwo.mContact.ContainsReference(bodyOne))
                {

                    bodyOne.mCollideWithBody(bodyOne, bodyTwo,
                        bodyOneXDirection, bodyOneYDirection,
                        bodyTwoXDirection, bodyTwoYDirection,
                        isVertical);

                    bodyOne.mContact.Add(bodyTwo);

                    bodyTwo.mCollideWithBody(bodyTwo, bodyOne,
                        bodyTwoXDirection, bodyTwoYDirection,
                        bodyOneXDirection, bodyOneYDirection,
                        isVertical);




                    bodyTwo.mContact.Add(bodyOne);
                }

                // Touch flags are set on every valid contact, even when the callbacks already ran
                // earlier this frame.
                bodyOne.mTouchedBody = true;
                bodyTwo.mTouchedBody = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the particles.
        /// </summary>
        /// <param name="map">The _m map.</param>
        public void UpdateParticles(OeMap map)
        {
            OeList<OePhysicsParticle> particles = map.GetPhysicsParticles();
            for (int i = 0; i < particles.Count; i++)
            {
                OePhysicsParticle particle = particles.mArray[i];
                OeBody body = particle.mBody;
                // Particles skip the Step passes and use this path instead: baked collision only,
                // with no other bodies.
                body._mInternalResolverCounter = 0;

                if (!body.mIsDisabled)
                {
                    // Particle velocity is applied straight here, without queued moves or gravity
                    // from housekeeping.
                    body.UpdateLastLogicalPositionToCurrent();//its already been 'committed'in collision engine
                    body.UpdateLastDirection();

                    // Vertical goes before horizontal, as in Update.
                    body._mPhysicsPosition.y += body._mPhysicsVelocity.y;

                    ResolveWithBakedCollision(body, true);
                    // The tile callbacks may disable the particle during the vertical resolve.
                    // Then the horizontal move is skipped.
                    if (!body.mIsDisabled)
                    {
                        body._mPhysicsPosition.x += body._mPhysicsVelocity.x;
                        ResolveWithBakedCollision(body, false);
                    }

                    // Velocity is cleared every frame whether or not the particle hit anything.
                    body._mPhysicsVelocity.x = 0;
                    body._mPhysicsVelocity.y = 0;
                }
            }
        }

        /// <summary>
        /// Befores the step.
        /// </summary>
        public virtual void BeforeStep()
        {
        }


        /// <summary>
        /// Adds a body to the collision engine.
        /// </summary>
        /// <param name="body">The body.</param>
        public void AddBody(OeBody body)
        {
            // Disabled bodies are skipped altogether. Bodies that ignore all collision still enter
            // the body list but not the quad tree, so they are never found as neighbours.
            if (!body.mIsDisabled)
            {
                if (!body.mIgnoreAllCollision)
                {
                    // The quad tree is built in SetupBodyGrid, which must have run before any body
                    // is added.
                    _mQuadTree.Insert(body);
                }

                _mArrayBodies.Add(body);
            }
        }

        /// <summary>
        /// Changes the drawing of the collision grid.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="bit">The bit.</param>
        public void Imprint(float x, float y, int width, int height, int bit)
        {
            // The region is given in cells from the cell under (x, y). Indices are not
            // bounds-checked, so the whole region must lie inside the grid.
            int rcx = GetCollisionGridPositionX(x);
            int rcy = GetCollisionGridPositionY(y);

            for (int z = 0; z < width; z++)
                for (int x2 = 0; x2 < height; x2++)
                {
                    _mCollisionGrid[rcx + z, rcy + x2] = bit;
                }
        }

        /// <summary>
        /// Gets the collision bit from the collision grid.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public int GetCollisionBit(float x, float y)
        {
            // No bounds check is done here. Use GetCollisionBitSafe for points that may fall
            // outside the grid.
            int rcx = GetCollisionGridPositionX(x);
            int rcy = GetCollisionGridPositionY(y);


            return _mCollisionGrid[rcx, rcy];
        }

        /// <summary>
        /// Gets the collision bit from the collision grid with array errors properly handled.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="returnValue">The return value.</param>
        /// <returns></returns>
        public int GetCollisionBitSafe(float x, float y, int returnValue)
        {
            int rcx = GetCollisionGridPositionX(x);
            int rcy = GetCollisionGridPositionY(y);

            // For a point outside the grid, the caller's fallback value is returned. Pathfinding
            // passes 1 to GetCollisionBitSafeGrid, and line of sight passes EMPTY.
            if (!IsPointSafe(rcx, rcy))
                return returnValue;

            return _mCollisionGrid[rcx, rcy];
        }


        /// <summary>
        /// Gets the collision bit from the collision grid with array errors properly handled.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="returnValue">The return value.</param>
        /// <returns></returns>
        public int GetCollisionBitSafeGrid(int x, int y, int returnValue)
        {
            if (!IsPointSafe(x, y))
                return returnValue;

            return _mCollisionGrid[x, y];
        }

        /// <summary>
        /// Gets the collision bit from the collision grid.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public int GetCollisionBitGrid(int x, int y)
        {
            return _mCollisionGrid[x, y];
        }

        /// <summary>
        /// initializes the collision grid.
        /// </summary>
        /// <param name="data">The data.</param>
        public void SetupCollisionGrid(OeLevel data)
        {
            // Cell size depends on both settings. ENGINE_TILE_SIZE should divide evenly by
            // ENGINE_COLLISION_SIZE, or integer division drops the remainder in every cell
            // calculation.
            _mGridTileSize = OeConfigFile.ENGINE_TILE_SIZE;
            _mCollisionSizeX = OeConfigFile.ENGINE_COLLISION_SIZE;
            _mCollisionSizeY = OeConfigFile.ENGINE_COLLISION_SIZE;

            OeTile[,] tiles = data.mTileData;
            // Each level tile grows into a block of collision cells. Example: 10 by 8 tiles at
            // collision size 2 gives a 20 by 16 grid.
            int sizeX = tiles.GetLength(0) * _mCollisionSizeX;
            int sizeY = tiles.GetLength(1) * _mCollisionSizeY;
            _mCollisionGrid = new int[sizeX, sizeY];

            for (int x = 0; x < tiles.GetLength(0); x++)
            {
                for (int y = 0; y < tiles.GetLength(1); y++)
                {
                    int[,] collisionsGrid = tiles[x, y].mArrayCollision;
                    for (int gridX = 0; gridX < collisionsGrid.GetLength(0); gridX++)
                    {
                        for (int gridY = 0; gridY < collisionsGrid.GetLength(1); gridY++)
                        {
                            // Tile (x, y) fills cells starting at (x * size, y * size). Each
                            // tile's mArrayCollision must be no larger than the collision size, or
                            // it writes into the next tile's cells.
                            _mCollisionGrid[x * _mCollisionSizeX + gridX, y * _mCollisionSizeY + gridY]
                                = tiles[x, y].mArrayCollision[gridX, gridY];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the body grid.
        /// </summary>
        /// <param name="data">The data.</param>
        public void SetupBodyGrid(OeLevel data)
        {
            // The quad tree covers the level's full real size. It must be set up before AddBody or
            // Update is called.
            _mQuadTree = OeCollisionQuadTree.Obtain(-1, 0, 0, 0, data.GetRealSizeX(), data.GetRealSizeY());

            _mArrayBodies.Clear();
        }

        /// <summary>
        /// Does the platform collision work as well as the built in collision for 1-way platforms
        /// </summary>
        /// <param name="platform">The platform.</param>
        /// <param name="thing">The thing.</param>
        /// <returns>if did app push</returns>
        public static bool DoPlatformCollision(OeBody platform, OeBody thing)
        {
            // This passes only a body moving down whose bottom on the last logical frame was above
            // the platform's top. Rising or side-on bodies go through.
            return (thing.GetVelocityY() > 0) && (thing.GetLastLogicalPositionY() + (thing.GetHeight() / 2) - 1) < platform.GetRect().GetTop();
        }

        /// <summary>
        /// Gets the collision grid position x.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public int GetCollisionGridPositionX(float point)
        {
            // Cell index is position divided by cell size and cut toward zero. Example: cell size
            // 16 turns 40 into 2. Negative inputs above -16 also give 0.
            return (int)(point / (_mGridTileSize / _mCollisionSizeX));
        }

        /// <summary>
        /// Gets the collision grid position y.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public int GetCollisionGridPositionY(float point)
        {
            return (int)(point / (_mGridTileSize / _mCollisionSizeY));
        }

        /// <summary>
        /// Gets the collision grid.
        /// </summary>
        /// <returns></returns>
        public int[,] GetCollisionGrid()
        {
            return _mCollisionGrid;
        }

        /// <summary>
        /// Sets the gravity x.
        /// </summary>
        /// <param name="gravityX">The gravity x.</param>
        public void SetGravityX(int gravityX)
        {
            mGravityX = gravityX;
        }

        /// <summary>
        /// Gets the gravity x.
        /// </summary>
        /// <returns></returns>
        public int GetGravityX()
        {
            return mGravityX;
        }

        /// <summary>
        /// Sets the gravity y.
        /// </summary>
        /// <param name="gravityY">The gravity y.</param>
        public void SetGravityY(int gravityY)
        {
            mGravityY = gravityY;
        }

        /// <summary>
        /// Gets the gravity y.
        /// </summary>
        /// <returns></returns>
        public int GetGravityY()
        {
            return mGravityY;
        }


        /// <summary>
        /// Returns true if they touch something in the grid
        /// </summary>
        /// <param name="bodyX">The body x.</param>
        /// <param name="bodyY">The body y.</param>
        /// <param name="xDirection">The x direction.</param>
        /// <param name="yDirection">The y direction.</param>
        /// <param name="collisionToCheck">The collisions to check. If null, any non-empty collision counts.</param>
        /// <returns></returns>
        public bool CheckSurroundingCollision(int bodyX, int bodyY, int xDirection, int yDirection, byte[] collisionToCheck)
        {
            // The cell next to the point in the given direction is checked, not the cell under the
            // point.
            int cx = GetCollisionGridPositionX(bodyX);
            int cy = GetCollisionGridPositionY(bodyY);

            cx += xDirection;
            cy += yDirection;

            //out of bounds safety
            if (cx < 0 || cy < 0 || cx >= _mCollisionGrid.GetLength(0) || cy >= _mCollisionGrid.GetLength(1))
                return false;

            if (collisionToCheck == null)
            {
                if (_mCollisionGrid[cx, cy] != OeCollisionBit.EMPTY)
                {
                    return true;
                }
            }
            else
            {

                int len = collisionToCheck.Length;
                for (int i = 0; i < len; i++)
                {
                    byte check = collisionToCheck[i];

                    // EMPTY entries in the list are skipped, so EMPTY can never be matched on
                    // purpose.
                    if (check != OeCollisionBit.EMPTY)
                    {
                        if (_mCollisionGrid[cx, cy] == check)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether [is point safe] [the specified x].
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        private bool IsPointSafe(int x, int y)
        {
            // This is true only for indices inside the grid on both axes.
            return !(x < 0 || y < 0 || x >= _mCollisionGrid.GetLength(0) || y >= _mCollisionGrid.GetLength(1));
        }


        /// <summary>
        /// Determines whether [is rect intersects collision] [the specified x].
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public bool IsRectIntersectsCollision(int x, int y, int width, int height)
        {
            // A window of cells around the rectangle's top-left cell is scanned, sized from the
            // rectangle measured in cells plus one cell on each side.
            int collisionHeightOffset = height / (_mGridTileSize / _mCollisionSizeY) + 1;
            int collisionWidthOffset = width / (_mGridTileSize / _mCollisionSizeX) + 1;

            for (int ww = 0; ww < 1 + collisionWidthOffset * 2; ww++)
            {
                for (int hh = 0; hh < 1 + collisionHeightOffset * 2; hh++)
                {

                    int tlCx = GetCollisionGridPositionX(x) - collisionWidthOffset;
                    int tlCy = GetCollisionGridPositionY(y) - collisionHeightOffset;
                    int currentCx = tlCx + ww;
                    int currentCy = tlCy + hh;


                    if (IsPointSafe(currentCx, currentCy))
                    {
                        if (_mCollisionGrid[currentCx, currentCy] != OeCollisionBit.EMPTY)
                        {
                            currentCx *= _mGridTileSize / _mCollisionSizeX;
                            currentCy *= _mGridTileSize / _mCollisionSizeY;

                            if (OeRectangle.Intersects(x, y, width, height,
                                                    currentCx, currentCy, _mGridTileSize / _mCollisionSizeX, _mGridTileSize / _mCollisionSizeY))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the feet collision.
        /// </summary>
        /// <param name="body">The body.</param>
        /// <param name="checkLeft">The check left.</param>
        /// <param name="checkRight">The check right.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="collisionBit">The collision bit.</param>
        /// <returns></returns>
        public bool CheckFeetCollision(OeBody body, bool checkLeft, bool checkRight, int offset, int collisionBit)
        {
            // This samples the cells one unit below the body's bottom edge, pulled in by offset
            // from each side.
            OeRectangle phyRect = body.GetRect();
            int bottomLeft = GetCollisionGridPositionX(phyRect.GetLeft() + offset);
            int blCy = GetCollisionGridPositionY(phyRect.GetBottom() + 1);

            int bottomRight = GetCollisionGridPositionX(phyRect.GetRight() - offset);
            int brCy = GetCollisionGridPositionY(phyRect.GetBottom() + 1);

            // The bounds test covers the left sample; the right sample is checked with IsPointSafe
            // before it is read.
            if (bottomLeft >= 0 && blCy >= 0 && bottomLeft < _mCollisionGrid.GetLength(0) && blCy < _mCollisionGrid.GetLength(1))
            {
                if (collisionBit == OeCollisionBit.ANY)
                {
                    if (checkLeft && _mCollisionGrid[bottomLeft, blCy] != OeCollisionBit.EMPTY)
                        return true;
                    if (checkRight && IsPointSafe(bottomRight, brCy) && _mCollisionGrid[bottomRight, brCy] != OeCollisionBit.EMPTY)
                        return true;
                }
                else
                {
                    if (checkLeft && _mCollisionGrid[bottomLeft, blCy] == collisionBit)
                        return true;
                    if (checkRight && IsPointSafe(bottomRight, brCy) && _mCollisionGrid[bottomRight, brCy] == collisionBit)
                        return true;
                }
            }
            return false;

        }



        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            _mQuadTree.Dispose();
        }

        /// <summary>
        /// Returns true if two lines share no collision
        /// </summary>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="respectOneWays">if set to <c>true</c> [respect one wayys].</param>
        /// <returns></returns>
        public bool HasLineOfSight(float x1, float y1, float x2, float y2, bool respectOneWays)
        {
            // Shortcut without debug drawing.
            return HasLineOfSight(false, null, x1, y1, x2, y2, respectOneWays);
        }



        /// <summary>
        /// Returns true if two lines share no collision
        /// </summary>
        /// <param name="draw">if set to <c>true</c> [draw].</param>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="respectOneWays">if set to <c>true</c> [respect one wayys].</param>
        /// <returns></returns>
        public bool HasLineOfSight(bool draw, OeSpriteBatch spriteBatch, float x1, float y1, float x2, float y2, bool respectOneWays)
        {
            // A zero difference counts as the negative direction. Example: a horizontal line has
            // directionY -1, which makes down-platforms block it.
            int directionX = (((x2 - x1) > 0) ? 1 : -1);
            int directionY = (((y2 - y1) > 0) ? 1 : -1);

            float lineSlope = OeMath.GetSlope(x1, y1, x2, y2);
            float lineIntercept = OeMath.GetIntercept(x1, y1, lineSlope);

            // One sample is taken per unit of distance. The end point itself is never sampled,
            // because the loop stops one sample short.
            int lineIterations = ((int)OeMath.GetLineDistance(x1, y1, x2, y2));
            float xIter = (x2 - x1) / lineIterations;
            for (int i = 0; i < lineIterations; i++)
            {
                float x = x1 + (i * xIter);

                float y = lineSlope * x + lineIntercept;

                // A vertical line has no usable slope, so y is stepped straight from y1 instead.
                if (x1 == x2)
                {
                    x = x1;

                    y = y1 + (((y2 - y1) / (lineIterations)) * i);
                }

                //collision check
                int collision = GetCollisionBitSafe(x, y, OeCollisionBit.EMPTY);

                // With respectOneWays, a one-way platform blocks only lines going against its
                // direction. Example: an up-platform blocks downward lines. Without the flag,
                // every non-empty cell blocks.
                if (collision == GetPlatformUp() & respectOneWays)
                {
                    if (directionY == 1)
                    {
                        return false;
                    }
                }
                else if (collision == GetPlatformRight() & respectOneWays)
                {
                    if (directionX == -1)
                    {
                        return false;
                    }
                }
                else if (collision == GetPlatformDown() & respectOneWays)
                {
                    if (directionY == -1)
                    {
                        return false;
                    }
                }
                else if (collision == GetPlatformLeft() & respectOneWays)
                {
                    if (directionX == 1)
                    {
                        return false;
                    }
                }
                else if (collision != OeCollisionBit.EMPTY)
                {
                    return false;
                }

                if (draw)
                    OeDrawTool.DrawRectangle(spriteBatch, OeColor.RED, 1, (int)x, (int)y, 2, 2, 0, true);
            }

            return true;
        }


        /// <summary>
        /// AIDIRECTION
        /// The search function
        /// </summary>
        /// <param name="point">Returns the direction, nothing other than that.</param>
        /// <param name="disableDiagonals">If true, there will be no diagonal movement.</param>
        /// <param name="currentX">The current x.</param>
        /// <param name="currentY">The current y.</param>
        /// <param name="targetX">The target x.</param>
        /// <param name="targetY">The target y.</param>
        /// <param name="hardLimit">The amount of nodes it allow it to try.</param>
        public void GetBestPathNodeDirection(OePoint point, bool disableDiagonals,
                                        float currentX, float currentY, float targetX, float targetY, int hardLimit)
        {
            // This returns only the first step's direction, written into point.
            GetBestPathNode(null, point, disableDiagonals, currentX, currentY, targetX, targetY, hardLimit);
        }

        /// <summary>
        /// AIDIRECTION
        /// The search function
        /// </summary>
        /// <param name="vec">Returns the position to go to to find the target. .</param>
        /// <param name="disableDiagonals">If true, there will be no diagonal movement.</param>
        /// <param name="currentX">The current x.</param>
        /// <param name="currentY">The current y.</param>
        /// <param name="targetX">The target x.</param>
        /// <param name="targetY">The target y.</param>
        /// <param name="hardLimit">The amount of nodes it allow it to try.</param>
        public void GetBestPathNodePosition(OeVector2 vec, bool disableDiagonals,
                                  float currentX, float currentY, float targetX, float targetY, int hardLimit)
        {
            // This returns the first step's position, written into vec.
            GetBestPathNode(vec, null, disableDiagonals, currentX, currentY, targetX, targetY, hardLimit);
        }

        /// <summary>
        /// The search function
        /// </summary>
        /// <param name="point">Returns the direction, nothing other than that. Only used when vec is null.</param>
        /// <param name="vec">Returns the position to go to to find the target. </param>
        /// <param name="disableDiagonals">If true, there will be no diagonal movement.</param>
        /// <param name="currentX">The current x.</param>
        /// <param name="currentY">The current y.</param>
        /// <param name="targetX">The target x.</param>
        /// <param name="targetY">The target y.</param>
        /// <param name="hardLimit">The amount of nodes it allow it to try.</param>
        public void GetBestPathNode(OeVector2 vec, OePoint point, bool disableDiagonals,
                                float currentX, float currentY, float targetX, float targetY, int hardLimit)
        {
            //current
            int currentPositionX = GetCollisionGridPositionX(currentX);
            int currentPositionY = GetCollisionGridPositionY(currentY);

            int aimPositionX = GetCollisionGridPositionX(targetX);
            int aimPositionY = GetCollisionGridPositionY(targetY);

            OePathNode startNode = OePathNode.Obtain(null, currentPositionX, currentPositionY, aimPositionX, aimPositionY);

            // This is a local variable, not the field. The field _mLastNode is always cleared
            // below, so DrawNodes never walks a path after a search.
            OePathNode mLastNode = null;

            _mOpenNodes.Add(startNode);

            int loops = 0;

            // hardLimit caps how many nodes are expanded. When it runs out, the search counts as
            // no path found.
            while (mLastNode == null && loops <= hardLimit)
            {
                loops++;

                if (_mOpenNodes.Count == 0)
                {
                    break;
                }

                // The open list is fully re-sorted every loop, so the node with the lowest total
                // distance is expanded first.
                SortPathNodes(_mOpenNodes);

                OePathNode currentNode = _mOpenNodes.RemoveAt(0);
                _mClosedNodes.Insert(0, currentNode);

                // Flags are reset for each expanded node, so diagonals are judged only by this
                // node's neighbours.
                for (int x = 0; x < 8; x++)
                {
                    _mCornerChecks[x] = false;
                }

                for (int i = 0; i < 8; i++)
                {
                    int xIter = 0;
                    int yIter = 0;


                    switch (i)
                    {
                        case (0):
                            //up
                            yIter = -1;
                            break;
                        case (1):
                            //right
                            xIter = 1;
                            break;
                        case (2):
                            //down
                            yIter = 1;
                            break;
                        case (3):
                            //left
                            xIter = -1;
                            break;
                            //diagonals:
                        case (4):
                            // A diagonal is tried only when both straight moves beside it were
                            // open. This stops paths from cutting corners between solid cells.
                            if ((!_mCornerChecks[0] || !_mCornerChecks[1]) | (disableDiagonals))
                                continue;
                            xIter = 1;
                            yIter = -1;
                            break;
                        case (5):
                            if ((!_mCornerChecks[1] || !_mCornerChecks[2]) | (disableDiagonals))
                                continue;
                            xIter = 1;
                            yIter = 1;
                            break;
                        case (6):
                            if ((!_mCornerChecks[2] || !_mCornerChecks[3]) | (disableDiagonals))
                                continue;

                            xIter = -1;
                            yIter = 1;
                            break;
                        case (7):
                            if ((!_mCornerChecks[3] || !_mCornerChecks[0]) | (disableDiagonals))
                                continue;

                            xIter = -1;
                            yIter = -1;
                            break;
                    }
                    int cgX = currentNode.mGridX;
                    int cgY = currentNode.mGridY;
                    int cgX2 = (currentNode.mGridX) + xIter;
                    int cgY2 = (currentNode.mGridY) + yIter;

                    // Cells outside the grid read as 1. IsCollisionSolidForPathFinding decides
                    // whether that value blocks.
                    int collisionToCheck = GetCollisionBitSafeGrid(cgX2, cgY2, 1);

                    if (!IsCollisionSolidForPathFinding(collisionToCheck, cgX, cgY, cgX2, cgY2))
                    {
                        _mCornerChecks[i] = true;
                        OePathNode newNode = OePathNode.Obtain(currentNode, currentNode.mGridX + xIter, currentNode.mGridY + yIter, aimPositionX, aimPositionY);

                        if (newNode.mGridX == aimPositionX && newNode.mGridY == aimPositionY)
                        {
                            // The search ends on reaching the target cell. The break stops the
                            // other directions of this node.
                            mLastNode = newNode;
                            _mClosedNodes.Add(newNode);
                            break;
                        }
                        else if (GetIndexOfNode(newNode, _mClosedNodes) != -1)//closed nodes
                        {
                            OePathNode.Free(newNode);
                        }
                        else
                        {
                            int openID = GetIndexOfNode(newNode, _mOpenNodes);
                            //already open node
                            if (openID != -1)
                            {
                                OePathNode tempNode = _mOpenNodes[openID];
                                // An already-open node takes the current node as parent when that
                                // gives a shorter path. The spare new node goes back to the pool.
                                if (tempNode.mPathDistance > tempNode.GetPathDistance(currentNode))
                                {
                                    tempNode.mParent = currentNode;
                                }
                                OePathNode.Free(newNode);
                            }
                            else
                            {
                                _mOpenNodes.Add(newNode);
                            }
                        }
                    }
                }
            }


            if (mLastNode != null)
            {
                // GetRoot gives the node to head for from the start. Its result is written to vec
                // if given, and otherwise to point.
                OePathNode destNode = mLastNode.GetRoot();

                if (vec != null)
                {
                    vec.x = destNode.GetRealX();
                    vec.y = destNode.GetRealY();
                }
                else if (point != null)
                {
                    point.x = destNode.GetDirectionToHereX();
                    point.y = destNode.GetDirectionToHereY();
                }


                this._mLastNode = null;
                CleanupNodes();
            }
            else
            {
                if (vec != null)
                {
                    // With no path, vec is set to (-1, -1) and point to (0, 0).
                    vec.x = -1;
                    vec.y = -1;
                }
                else if (point != null)
                {
                    point.x = 0;
                    point.y = 0;
                }


                this._mLastNode = null;
                // Nodes are returned to the pool on both outcomes, so nothing carries over to the
                // next search.
                CleanupNodes();
            }
        }

        /// <summary>
        /// Sorts the nodes by their distance away from the target.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        public void SortPathNodes(OeList<OePathNode> nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                OePathNode thisNode = nodes.mArray[i];

                int toLocation = _mTempNodes.Count;

                for (int j = 0; j < _mTempNodes.Count; j++)
                {
                    OePathNode otherNode = _mTempNodes[j];
                    //if they are less than or equal, it goes further to the left in the array
                    if (thisNode.mTotalDistance <= otherNode.mTotalDistance)
                    {
                        toLocation = j;
                        break;
                    }
                }
                _mTempNodes.Insert(toLocation, thisNode);
            }

            // The list is refilled in place, so callers keep the same list object.
            nodes.Clear();
            for (int i = 0; i < _mTempNodes.Count; i++)
                nodes.Add(_mTempNodes.mArray[i]);
            _mTempNodes.Clear();
        }

        /// <summary>
        /// Gets the index of the given node in the given list.
        /// </summary>
        /// <param name="givenNode">The given node.</param>
        /// <param name="nodes">The nodes.</param>
        /// <returns></returns>
        public int GetIndexOfNode(OePathNode givenNode, OeList<OePathNode> nodes)
        {
            return OeListTools.GetIndexOfValue(givenNode, nodes);
        }

        /// <summary>
        /// Cleanups the nodes.
        /// </summary>
        public void CleanupNodes()
        {
            for (int x = 0; x < _mOpenNodes.Count; x++)
            {
                // Every node left in either list is freed to the pool, including the start node
                // and the goal node.
                OePathNode.Free(_mOpenNodes.mArray[x]);
            }
            _mOpenNodes.Clear();
            for (int x = 0; x < _mClosedNodes.Count; x++)
            {
                OePathNode.Free(_mClosedNodes.mArray[x]);
            }
            _mClosedNodes.Clear();
        }


        /// <summary>
        /// Gets the grid tile size.
        /// </summary>
        /// <returns></returns>
        public int GetGridTileSize()
        {
            return _mGridTileSize;
        }


        /// <summary>
        /// Gets the collision size x.
        /// </summary>
        /// <returns></returns>
        public int GetCollisionSizeX()
        {
            return _mCollisionSizeX;
        }

        /// <summary>
        /// Gets the collision size y.
        /// </summary>
        /// <returns></returns>
        public int GetCollisionSizeY()
        {
            return _mCollisionSizeY;
        }
    }

}
