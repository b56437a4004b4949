/*
 * Drives a boss projectile that flies in a straight line toward where the player stood when it
 * spawned, dropping stationary bullets behind it at a tuned interval. It explodes on touching
 * level collision and ends itself once off screen. Do_JustStarted sets the heading, the drop timer
 * and the body flags, and hooks the collision handler that Do_Action relies on.
 */
using System;
using FutureDeathArena.Thing.Object;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
	internal class FdThingBossSkullEye : FdThing
	{
		public FdThingBossSkullEye()
		{
			this.mTimerDropper = new OeFrameTimer();
		}

		/// <summary>
		/// Runs when the body touches collision, through the body delegate hooked in
		/// Do_JustStarted. It ignores all its arguments and always explodes and returns true.
		/// </summary>
		public bool ColliderCollision(int x, int y, int width, int height, int myDirectionX, int myDirectionY, int collisionBit, bool isVertical)
		{
			this.Do_Explode();
			return true;
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			// The heading is read once, so later player movement never steers the eye;
			// mAngleOffset stays zero in this class.
			this.mAngle = base.Get_AngleToPlayer();
			this.mAngleOffset = 0.0;
			this.mIsDropWait = true;
			base.Do_ResetFrameTimer(this.mTimerDropper, base.Get_TuningAsInt("FRAMES_DROP_TIME"));
			this.mTimerDropper.SetToFourFourths();
			OeBody body = base.Get_Body();
			body.mCollideWithCollision = (OeBody.ColliderCollision)Delegate.Combine(body.mCollideWithCollision, new OeBody.ColliderCollision(this.ColliderCollision));
			base.Get_Body().mType = 70;
			base.Get_Body().mCannotBePushed = true;
			base.Get_Body().mIgnoreBullets = true;
		}

		public override void Do_Action()
		{
			base.Do_Action();
			// Going off screen ends the eye before it can drop or move again this frame.
			if(!base.Is_OnScreen())
			{
				base.Do_SetComplete();
				return;
			}
			if(this.mTimerDropper.Update())
			{
				OeThing oeThing = base.Do_BuildSummon(base.Get_X(), base.Get_Y(), true, null, "OBJECT_BULLET_BOSS_SKULL_EYE");
				// The cast needs the summon named here to build an FdThingObjectBullet, or it
				// throws InvalidCastException.
				FdThingObjectBullet fdThingObjectBullet = (FdThingObjectBullet)oeThing;
				fdThingObjectBullet.SetType(70);
				fdThingObjectBullet.mEnemyBulletTimeLife = base.Get_TuningAsInt("BULLET_EXIST_TIME");
				fdThingObjectBullet.Get_Body().mIgnoreEverythingExceptPlayer = true;
				// Static and hitting only the player, each bullet acts as a mine left on the eye's
				// path for BULLET_EXIST_TIME frames.
				fdThingObjectBullet.Get_Body().mIsStatic = true;
				fdThingObjectBullet.Get_Body().mIgnoreBakedCollision = true;
				fdThingObjectBullet.Get_Body().mUsesBulletCollisionEngine = true;
				base.Do_AddSummon(oeThing);
			}
			base.Do_MoveAtRadianAngle(this.mAngle + this.mAngleOffset, base.Get_TuningAsFloat("SPEED"));
		}

		public double mAngle;

		public double mAngleOffset;

		public bool mIsDropWait;

		public OeFrameTimer mTimerDropper;
	}
}
