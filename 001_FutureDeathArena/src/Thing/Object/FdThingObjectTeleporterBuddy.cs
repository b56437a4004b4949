/*
 * A short-lived helper is summoned by the teleporter at the landing spot. At frame 20 of its
 * 30-frame timer it plays the beam sound and particle at the player. When the timer expires it
 * turns the player's drawing and actions back on, clears mDoNotDrawStuff, and completes.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectTeleporterBuddy : FdThing
	{
		public OeFrameTimer mTimerWarp;

		public FdThingObjectTeleporterBuddy()
		{
			this.mTimerWarp = new OeFrameTimer();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.Do_ResetFrameTimer(this.mTimerWarp, 30);
		}

		public override void Do_Action()
		{
			if (this.mTimerWarp.mCurrentFrame == 20)
			{
				this.Do_PlaySound("genBeamed");
				this.Do_AddParticle("HUMANBEAMEDUP", this.Get_PlayerX(), this.Get_PlayerY());
			}
			if (this.mTimerWarp.Update())
			{
				this.Get_Player().Do_SetDrawDisabled(false);
				this.Get_FdPlayer().mDoNotDrawStuff = 0;
				this.Get_Player().Do_SetActionDisabled(false);
				this.Do_SetComplete();
			}
		}
	}
}
