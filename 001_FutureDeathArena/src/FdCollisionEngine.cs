/*
 * Makes collision codes 2 to 5 act as one-way tiles, which the platform getters name up, right,
 * down and left. BakedCollisionCheck lets a body through a tile by setting mDisableCollision, and
 * flags the body when a one-way tile still blocks it. Pathfinding applies the same direction rules
 * to grid steps, and treats codes 8 and 50 as solid even though bodies pass through them.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.Utils;
namespace FutureDeathArena
{
	internal class FdCollisionEngine : OeCollisionEngine
	{
		public FdCollisionEngine()
			: base(144, 0, false)
		{
		}
		public override int GetPlatformDown()
		{
			return 4;
		}
		public override int GetPlatformLeft()
		{
			return 5;
		}
		public override int GetPlatformRight()
		{
			return 3;
		}
		public override int GetPlatformUp()
		{
			return 2;
		}
		public override void BakedCollisionCheck(float x, float y, int collisionToCheck, OeBody bodyRef, bool vertical, OeCollisionCheckData data)
		{
			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
			if (collisionToCheck == 8)
			{
				data.mDisableCollision = true;
				return;
			}
			if (collisionToCheck == 50)
			{
				data.mDisableCollision = true;
				return;
			}
			// A vertical check ignores codes 3 and 5, and a horizontal check ignores 2 and 4, so
			// each one-way tile acts on one axis only.
			if (collisionToCheck == 2 || collisionToCheck == 3 || collisionToCheck == 4 || collisionToCheck == 5)
			{
				if (vertical)
				{
					if (collisionToCheck == 3 || collisionToCheck == 5)
					{
						data.mDisableCollision = true;
						return;
					}
				}
				else if (collisionToCheck == 2 || collisionToCheck == 4)
				{
					data.mDisableCollision = true;
					return;
				}
				float lastLogicalPositionY = bodyRef.GetLastLogicalPositionY();
				float lastLogicalPositionX = bodyRef.GetLastLogicalPositionX();
				int halfHeight = bodyRef.GetHeight() / 2;
				int halfWidth = bodyRef.GetWidth() / 2;
				float velocityX = bodyRef.GetVelocityX();
				float velocityY = bodyRef.GetVelocityY();
				switch (collisionToCheck)
				{
				case 2:
					// Code 2 blocks only a body with positive Y velocity whose last bottom edge
					// was at or above y. With y 100 and half height 8, a last Y of 90 gives 98 and
					// blocks, while 95 gives 103 and passes.
					if (velocityY <= 0f || lastLogicalPositionY + (float)halfHeight > y || (bodyRef.GetPositionY() > y + 10f && bodyRef.IsPhysicsParticle()))
					{
						data.mDisableCollision = true;
						return;
					}
					break;
				case 3:
					if (velocityX >= 0f || lastLogicalPositionX - (float)halfWidth < x + (float)tileSize)
					{
						data.mDisableCollision = true;
						return;
					}
					break;
				case 4:
					if (velocityY >= 0f || lastLogicalPositionY - (float)halfHeight < y + (float)tileSize)
					{
						data.mDisableCollision = true;
						return;
					}
					break;
				case 5:
					if (velocityX <= 0f || lastLogicalPositionX + (float)halfWidth > x)
					{
						data.mDisableCollision = true;
						return;
					}
					break;
				}
				bodyRef.mWasPushedByOneWayCollision = true;
			}
		}
		public override bool IsCollisionSolidForPathFinding(int collision, int currentX, int currentY, int newX, int newY)
		{
			if (collision == 3)
			{
				// A step to an equal or lower X counts as solid, matching the physics case that
				// blocks only negative X velocity.
				return currentX >= newX;
			}
			if (collision == 5)
			{
				return currentX <= newX;
			}
			if (collision == 2)
			{
				return currentY <= newY;
			}
			if (collision == 4)
			{
				return currentY >= newY;
			}
			return collision == 1 || collision == 50 || collision == 8;
		}
	}
}
