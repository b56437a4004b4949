/*
 * Ends the level when the player touches it. Do_JustStarted makes the body ignore everything
 * except the player and hooks up CollidedWithBody, which loads the next level when the other body
 * is the player's.
 */
using AlreNo.Collision;
using static FutureDeathArena.Thing.FdThing;
using AlreNo.Thing;
using AlreNo.LevelData;
using AlreNo.Globals;
using AlreNo.Collections;
using FutureDeathArena.Thing.Sys;
using AlreNo.ThingKit;
using System.Linq.Expressions;
using AlreNo.Utils;
using FutureDeathArena.Thing.Enemy;

namespace FutureDeathArena.Thing.Object
{
	/// <summary>
	/// Level end trigger object.
	/// </summary>
	class FdThingObjectLevelEnd : FdThing
	{
		public FdThingObjectLevelEnd() : base()
		{

		}

		public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			if (body2 == Get_Player().Get_Body())
			{
				Get_FdExtension().LoadNextLevel();
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			Get_Body().mIgnoreEverythingExceptPlayer = true;
			Get_Body().mCannotBePushed = true;
			Get_Body().mIgnoreBullets = true;
			Get_Body().mIsBullet = true;
			Get_Body().mCollideWithBody = CollidedWithBody;
		}

		/// <summary>
		/// Empty and does not call base.Do_Action, so nothing runs per frame.
		/// </summary>
		public override void Do_Action()
		{

		}
	}
}
