/*
 * Records a checkpoint: the room camera data, a position, and the Current score captured when the
 * object is constructed.
 */
using AlreNo.LevelData;
using AlreNo.Utils;

namespace FutureDeathArena
{
    public class FdLastPosition
    {
        public OeLevelCameraData mRoomData;
        public OeVector2 mPosition;
        public int mScore;

        public FdLastPosition(OeLevelCameraData data, float x, float y)
        {
            mRoomData = data;
            mPosition = new OeVector2();
            mPosition.x = x;
            mPosition.y = y;
            mScore = FdGameStatus.Current().SCORE;
        }
    }
}
