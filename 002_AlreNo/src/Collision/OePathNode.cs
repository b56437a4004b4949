/*
 * Pooled node for grid path search that stores a cell, a target cell and three costs. The path
 * cost adds 10 for a straight step or 14 for a diagonal step to the parent's cost. The target cost
 * is the Manhattan distance to the target times ten, and the total is their sum. Setup links the
 * parent's mChild back to the new node, so a chain can be walked forward by index or Count and
 * backward with GetRoot. Nodes come from a static pool of 200 through Obtain and return through
 * Free, which clears every field.
 */
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Collision
{
    public class OePathNode : OePoolable, OeEqual {

        private static OeList<OePathNode> _mPool;

        public OePathNode mParent, mChild;
        public int mTargetX, mTargetY, mGridX, mGridY;
        public int mPathDistance;
        public int mTargetDistance;
        public int mTotalDistance;


        static OePathNode() {
            _mPool = new OeList<OePathNode>();
            for (int i = 0; i < 200; i++) {
                _mPool.Add(new OePathNode());
            }
        }


        public OePathNode() {
            mParent = null;
            mGridX = 0;
            mGridY = 0;
            mTargetX = 0;
            mTargetY = 0;
            mPathDistance = 0;
            mTargetDistance = 0;
            mTotalDistance = 0;
        }


        public void Setup(OePathNode givenParent, int gridX, int gridY, int targetX, int targetY) {
            //we don't want to overwrite parent
            if (givenParent != null) {
                mParent = givenParent;
                // Each new child overwrites the parent's mChild, so a parent points forward only
                // to the last node set up from it.
                mParent.mChild = this;
            }

            mGridX = gridX;
            mGridY = gridY;
            mTargetX = targetX;
            mTargetY = targetY;
            if (givenParent != null) {
                mPathDistance = GetPathDistance(givenParent);
            } else {
                mPathDistance = 0;
            }
            int localPosX = OeMath.Abs(targetX - mGridX);
            int localPosY = OeMath.Abs(targetY - mGridY);
            // Example: a node at (3,4) aiming for (6,4) gets (3 + 0) * 10 = 30; after a diagonal
            // step from a parent whose path cost is 10, its path cost is 24 and its total 54.
            mTargetDistance = (localPosX + localPosY) * 10;
            mTotalDistance = mPathDistance + mTargetDistance;
        }


        public float GetRealX() {
            return (mGridX * OeConfigFile.ENGINE_TILE_SIZE);
        }


        public float GetRealY() {
            return (mGridY * OeConfigFile.ENGINE_TILE_SIZE);
        }


        public int GetDirectionToHereX() {
            // Needs a parent; gives the step taken into this cell, such as +1 after a move to a
            // larger x.
            return mGridX - mParent.mGridX;
        }


        public int GetDirectionToHereY() {
            return mGridY - mParent.mGridY;
        }


        /// <summary>
        /// For diagnal moves give a bit extra
        /// </summary>
        public int GetPathDistance(OePathNode parent) {
            int thisDistance = 0;
            // A shared row or column costs 10 and anything else costs 14, added to the parent's
            // running total.
            if (parent.mGridX == mGridX || parent.mGridY == mGridY) {
                thisDistance = 10;
            } else {
                thisDistance = 14;
            }

            return thisDistance + parent.mPathDistance;
        }


        public OePathNode this[int index] {
            get {
                OePathNode current = this;
                // Index 0 is this node; the walk follows mChild, so an index equal to Count yields
                // null and a larger index throws on the null link.
                for (int i = 0; i < index; i++) {
                    current = current.mChild;
                }
                return current;
            }
        }


        public bool IsEqualTo(object o) {
            OePathNode spot = (OePathNode)o;

            // Equality is by grid cell only, so nodes reached by different routes compare equal;
            // an argument that is not a node throws on the cast.
            if (spot.mGridX == mGridX && spot.mGridY == mGridY) {
                return true;
            } else {
                return false;
            }
        }


        public void Reset() {
            mParent = null;
            mChild = null;
            mGridX = 0;
            mGridY = 0;
            mTargetX = 0;
            mTargetY = 0;
            mPathDistance = 0;
            mTargetDistance = 0;
            mTotalDistance = 0;
        }


        public int Count {
            get {
                int total = 0;
                OePathNode current = this;
                while (current != null) {
                    current = current.mChild;
                    ++total;
                }
                return total;
            }
        }


        /// <summary>
        /// Gets the node that directly follows the root of the given linked list
        /// </summary>
        public OePathNode GetRoot() {
            OePathNode parent = null;
            OePathNode ourParent = this;
            // The loop exits only through a return: in a chain A, B, C, starting at C moves to B,
            // whose parent A has no parent, so B is returned; a node without a parent returns
            // itself.
            while (parent == null) {
                if (ourParent.mParent == null) {
                    return ourParent;
                } else {
                    if (ourParent.mParent.mParent == null) {
                        return ourParent;
                    } else {
                        ourParent = ourParent.mParent;
                    }
                }
            }
            return null;
        }


        public static void Free(OePathNode node) {
            node.Reset();
            _mPool.Add(node);
        }


        public static OePathNode Obtain(OePathNode givenParent, int gridX, int gridY, int targetX, int targetY) {
            OePathNode node = null;
            // Setup overwrites the position and costs; mParent and mChild stay null from the last
            // Reset or from construction unless a parent is given.
            if (_mPool.Count > 0) {
                node = _mPool.RemoveLast();
            } else {
                node = new OePathNode();
            }

            node.Setup(givenParent, gridX, gridY, targetX, targetY);
            return node;
        }


        public static int GetPoolSize() {
            return _mPool.Count;
        }
    }
}
