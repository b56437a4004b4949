/*
 * A floating key that is collected when it touches the player or receives broadcast 29. Collecting
 * it plays a sound from a rising sequence, adds a particle and completes the key.
 */
using System;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectKey : FdThing
	{
		/// <summary>
		/// Shared by all keys to pick the pickup sound. Each key's Do_JustStarted resets it to 0,
		/// so the count runs from the last key that started.
		/// </summary>
		public static int KEY_SOUND_COUNTER = 0;

		public FdThingObjectKey()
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
			// Counter values 0 through 6 play sounds A through G, and 7 or above keeps playing H.
			switch (KEY_SOUND_COUNTER)
			{
				default:
					Do_PlaySound("genKeyGetH");
					break;
				case 0:
					Do_PlaySound("genKeyGetA");
					break;
				case 1:
					Do_PlaySound("genKeyGetB");
					break;
				case 2:
					Do_PlaySound("genKeyGetC");
					break;
				case 3:
					Do_PlaySound("genKeyGetD");
					break;
				case 4:
					Do_PlaySound("genKeyGetE");
					break;
				case 5:
					Do_PlaySound("genKeyGetF");
					break;
				case 6:
					Do_PlaySound("genKeyGetG");
					break;
			}
			Do_AddParticle("GENKEYGET", Get_X(), Get_Y());
			KEY_SOUND_COUNTER++;
			Do_SetComplete();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			KEY_SOUND_COUNTER = 0;
			Get_Body().mIgnoreEverythingExceptPlayer = true;
			Get_Body().mCannotBePushed = true;
			Get_Body().mIgnoreBullets = true;
			Get_Body().mIsBullet = true;
			Get_Body().mCollideWithBody = CollidedWithBody;
			// Sets tag index 1. The red, green and blue keys set tag indices 2, 3 and 4.
			Do_SetTagByIndex(1, 1);
		}

		public override void Do_Action()
		{
			if (Is_LevelFrameCountModulo(5, 0) == true)
			{
				Do_AddParticle("GENKEYSPARKLE", Get_X(), Get_Y());
			}
			Do_IdleCircle(0.03f, false, true, 5);
		}
	}
}
