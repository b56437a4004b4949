/*
 * Region quadtree that narrows collision checks. A node stores bodies until it holds more than ten
 * below depth five. It then splits into four pooled children and moves down every body whose
 * rectangle lies wholly inside one quadrant, leaving straddling bodies in place. Retrieve gathers
 * the bodies that could touch a given body, and Correct reinserts a body that has moved. Nodes
 * come from a static pool pre-filled with 500 through Obtain and go back through Dispose, which
 * returns a whole subtree.
 */
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Collision
{
    class OeCollisionQuadTree : OePoolable {
        /// <summary>
        /// Shared by every tree; Obtain takes from the end, Dispose adds to it, and a new node is
        /// built only when the pool is empty.
        /// </summary>
        private static OeList<OeCollisionQuadTree> _mPool;

        const int MAX_BODIES = 10;
        const int MAX_DEPTH = 5;

        int _mCurrentDepth;
        OeList<OeBody> _mBodies;
        OeRectangle _mRegion;
        OeCollisionQuadTree[] _mNodes;


        static OeCollisionQuadTree() {
            _mPool = new OeList<OeCollisionQuadTree>();
            for (int i = 0; i < 500; i++) {
                _mPool.Add(new OeCollisionQuadTree());
            }
        }


        public OeCollisionQuadTree() {
            _mBodies = new OeList<OeBody>(MAX_BODIES + 1);
            _mRegion = new OeRectangle();
            _mNodes = new OeCollisionQuadTree[4];
        }


        public void Setup(int quadrant, int currentDepth, int x, int y, int width, int height) {
            _mCurrentDepth = currentDepth;
            _mRegion.x = x;
            _mRegion.y = y;
            _mRegion.width = width;
            _mRegion.height = height;
        }


        public void Clear() {
            _mBodies.Clear();

            for (int i = 0; i < _mNodes.Length; i++) {
                // Clear empties the bodies at every level but keeps the child nodes attached, so
                // the split structure remains for the next inserts; only Dispose returns nodes to
                // the pool.
                if (HasSplit()) {
                    _mNodes[i].Clear();
                }
            }
        }


        private void Split() {
            // Uses integer halves: a 100 by 60 region at (0,0) gives four 50 by 30 children at
            // (0,0), (50,0), (0,30) and (50,30), in that index order.
            int subWidth = (_mRegion.width / 2);
            int subHeight = (_mRegion.height / 2);
            int x = _mRegion.x;
            int y = _mRegion.y;

            _mNodes[0] = Obtain(0, _mCurrentDepth + 1, x, y, subWidth, subHeight);
            _mNodes[1] = Obtain(1, _mCurrentDepth + 1, x + subWidth, y, subWidth, subHeight);
            _mNodes[2] = Obtain(2, _mCurrentDepth + 1, x, y + subHeight, subWidth, subHeight);
            _mNodes[3] = Obtain(3, _mCurrentDepth + 1, x + subWidth, y + subHeight, subWidth, subHeight);
        }


        public void Reset() {
            _mCurrentDepth = -1;
            _mBodies.Clear();
            _mRegion.Reset();

            for (int i = 0; i < _mNodes.Length; ++i) {
                _mNodes[i] = null;
            }
        }


        public static OeCollisionQuadTree Obtain(int quadrant, int currentDepth, int x, int y, int width, int height) {
            OeCollisionQuadTree tree = null;
            if (_mPool.Count > 0) {
                tree = _mPool.RemoveLast();
            } else {
                tree = new OeCollisionQuadTree();
            }

            tree.Setup(quadrant, currentDepth, x, y, width, height);
            return tree;
        }


        public void Dispose() {
            for (int i = 0; i < _mNodes.Length; i++) {
                if (_mNodes[i] != null) {
                    _mNodes[i].Dispose();
                }
            }
            Reset();
            _mPool.Add(this);
        }


        private int GetIndex(OeBody body) {
            int midpointX = _mRegion.GetCenterX();
            int midpointY = _mRegion.GetCenterY();
            int top = _mRegion.GetTop();
            int bottom = _mRegion.GetBottom();
            int left = _mRegion.GetLeft();
            int right = _mRegion.GetRight();

            OeRectangle figure = body.GetRect();
            // The comparisons are strict: a body counts as inside a half only if it lies fully
            // within it, touching neither the midpoint nor the region's outer edge.
            bool topQuadrant = (figure.GetBottom() < midpointY && figure.GetTop() > top);
            bool bottomQuadrant = (figure.GetTop() > midpointY && figure.GetBottom() < bottom);

            // Indexes match Split: 0 and 2 are on the GetLeft side of the midpoint and 1 and 3 are
            // beyond it; -1 means the body stays in this node.
            if (figure.GetRight() < midpointX && figure.GetLeft() > left) {
                if (topQuadrant) {
                    return 0;
                } else if (bottomQuadrant) {
                    return 2;
                }
            } else if (figure.GetLeft() > midpointX && figure.GetRight() < right) {
                if (topQuadrant) {
                    return 1;
                } else if (bottomQuadrant) {
                    return 3;
                }
            }
            return -1;
        }


        private void RecursiveAddAllBodies(OeList<OeBody> array) {
            array.AddAll(_mBodies);

            if (HasSplit()) {
                _mNodes[0].RecursiveAddAllBodies(array);
                _mNodes[1].RecursiveAddAllBodies(array);
                _mNodes[2].RecursiveAddAllBodies(array);
                _mNodes[3].RecursiveAddAllBodies(array);
            }
        }


        public void Insert(OeBody body) {
            if (HasSplit()) {
                int index = GetIndex(body);
                if (index != -1) {
                    _mNodes[index].Insert(body);
                    return;
                }
            }

            _mBodies.Add(body);

            // Example: the eleventh body at depth 0 splits the node, then each stored body that
            // fits a quadrant moves down; straddling bodies remain, so Count may stay above ten.
            if (_mBodies.Count > MAX_BODIES && _mCurrentDepth < MAX_DEPTH) {
                if (!HasSplit()) {
                    Split();
                }

                int i = 0;
                // i advances only when a body stays, because RemoveAt shifts the next body into
                // slot i.
                while (i < _mBodies.Count) {
                    int index = GetIndex(_mBodies[i]);
                    if (index != -1) {
                        _mNodes[index].Insert(_mBodies.RemoveAt(i));
                    } else {
                        ++i;
                    }
                }
            }
        }


        public void Correct(OeBody body) {
            // Call this on the root after a body moves: Remove searches the whole subtree, then
            // Insert places the body by its new rectangle; a body that is not found is not added.
            if (Remove(body)) {
                Insert(body);
            }
        }


        public bool Remove(OeBody body) {
            // Matches by identity and stops at the first node holding the body, checking children
            // in index order.
            if (_mBodies.RemoveByReference(body)) {
                return true;
            } else {
                if (HasSplit()) {

                    if (_mNodes[0].Remove(body)) {
                        return true;
                    }

                    if (_mNodes[1].Remove(body)) {
                        return true;
                    }

                    if (_mNodes[2].Remove(body)) {
                        return true;
                    }

                    if (_mNodes[3].Remove(body)) {
                        return true;
                    }
                }
                return false;
            }
        }


        public bool HasSplit() {
            // Split fills all four children at once and only Reset clears them, so checking slot 0
            // is enough.
            return _mNodes[0] != null;
        }


        public OeList<OeBody> Retrieve(OeList<OeBody> returnBodies, OeBody body) {
            // Returns this node's bodies plus either the one child path that contains the body or,
            // if the body straddles, every body in all children; bodies in sibling quadrants are
            // left out.
            int index = GetIndex(body);
            if (HasSplit() && index != -1) {
                _mNodes[index].Retrieve(returnBodies, body);
            } else if (HasSplit()) {
                _mNodes[0].RecursiveAddAllBodies(returnBodies);
                _mNodes[1].RecursiveAddAllBodies(returnBodies);
                _mNodes[2].RecursiveAddAllBodies(returnBodies);
                _mNodes[3].RecursiveAddAllBodies(returnBodies);
            }
            returnBodies.AddAll(_mBodies);

            return returnBodies;
        }


        public void Draw(OeSpriteBatch spriteBatch, int counter) {
            string amt = counter + "," + _mBodies.Count;
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE / 2;
            // Debug label showing the depth counter and the body count; each deeper level draws
            // its label half a tile lower.
            spriteBatch.DrawString("game", amt, OeColor.RED, 2, _mRegion.x, _mRegion.y + counter * tileSize);
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.RED, 1.5f, _mRegion.x, _mRegion.y, _mRegion.width, _mRegion.height, 0.0f, false, 2);

            if (HasSplit()) {
                counter++;
                _mNodes[0].Draw(spriteBatch, counter);
                _mNodes[1].Draw(spriteBatch, counter);
                _mNodes[2].Draw(spriteBatch, counter);
                _mNodes[3].Draw(spriteBatch, counter);
            }
        }
    }
}
