/*
 * Keeps an inert husk where the Core died. Its own body is disabled and its image slot 0 is set to
 * int.MinValue, while the same pair of 48×80 shield bodies is held 64 pixels above and below it
 * every frame.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Mini
{
	internal class FdThingMiniCoreBlank : FdThing
	{
		public FdThingMiniCoreBlank()
		{
			OeBody bodyExtraA = Do_ExtraBodyAdd(48, 80);
			bodyExtraA.mType = 1;
			bodyExtraA.mPushes = true;
			bodyExtraA.mCannotBePushed = true;
			bodyExtraA.mIgnoreBakedCollision = true;
			// mIgnore here holds 1, the same value as these bodies' mType, whereas the core's
			// shields list 70.
			bodyExtraA.mIgnore.Add(1);

			OeBody bodyExtraB = Do_ExtraBodyAdd(48, 80);
			bodyExtraB.mType = 1;
			bodyExtraB.mPushes = true;
			bodyExtraB.mCannotBePushed = true;
			bodyExtraB.mIgnoreBakedCollision = true;
			bodyExtraB.mIgnore.Add(1);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			Get_Body().mIsDisabled = true;
			Do_SetImage(0, int.MinValue);
			Do_SetImage(8, 1);
		}

		public override void Do_Action()
		{
			base.Do_Action();

			ShieldHandler();
		}

		private void ShieldHandler()
		{
			Get_ExtraBody(0).ForcePosition(Get_X(), Get_Y() - 64f);
			Get_ExtraBody(1).ForcePosition(Get_X(), Get_Y() + 64f);

			Do_ExtraBodiesUpdate();
		}
	}
}
