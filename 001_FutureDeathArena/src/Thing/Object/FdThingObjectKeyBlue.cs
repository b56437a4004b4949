/*
 * A blue key collected when it touches the player or receives broadcast 29. It plays one fixed
 * pickup sound and completes, with no particle and no sound sequence.
 */
using System;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectKeyBlue : FdThing
	{
		public FdThingObjectKeyBlue()
			: base()
		{
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			if (type == 29)
			{
				GotKey();
			}
		}

		public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			if (body2 == Get_Player().Get_Body())
			{
				GotKey();
			}
		}

		public void GotKey()
		{
			Do_PlaySound("genKeyGetA");
			Do_SetComplete();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			Get_Body().mIgnoreEverythingExceptPlayer = true;
			Get_Body().mCannotBePushed = true;
			Get_Body().mIgnoreBullets = true;
			Get_Body().mIsBullet = true;
			Get_Body().mCollideWithBody = CollidedWithBody;
			// Sets tag index 4. The red and green keys use indices 2 and 3, and the plain key uses
			// 1.
			Do_SetTagByIndex(4, 1);
		}
	}
}
