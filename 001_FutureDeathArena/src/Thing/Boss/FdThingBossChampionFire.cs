/*
 * Spawns a short-lived fire body that throws a spark particle every tenth level frame and marks
 * itself complete when a tuned despawn timer runs out.
 */
using AlreNo;
using AlreNo.Utils;
using AlreNo.Input;
using Microsoft.Xna.Framework.Input;

namespace FutureDeathArena.Thing.Boss
{
	internal class FdThingBossChampionFire:FdThing
	{
		public OeFrameTimer mTimerDespawn;

		public FdThingBossChampionFire()
		{
			this.mTimerDespawn = new OeFrameTimer();
		}//end func

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			// Restarting the timer here ties the countdown to each start, lasting
			// FRAMES_TIME_DESPAWN frames from tuning.
			base.Do_ResetFrameTimer(this.mTimerDespawn,base.Get_TuningAsInt("FRAMES_TIME_DESPAWN"));
			base.Get_Body().mType = 70;
			base.Get_Body().mIgnoreBakedCollision = true;
			base.Get_Body().mCannotBePushed = true;
			base.Get_Body().mIgnoreBullets = true;
			base.Get_Body().mIsBullet = true;
			base.Get_Body().mUsesSmallerHurtbox = true;
			base.Do_SetImage(0,0);
		}//end func

		public override void Do_Action()
		{
			base.Do_Action();
			if(base.Is_LevelFrameCountModulo(10,0) == true){
				base.Do_AddParticle("FIRESPARK");
			}
			// Update advances the timer; once it reports expiry, the thing completes.
			if(this.mTimerDespawn.Update() == true){
				base.Do_SetComplete();
			}
		}//end func
	}//end class
}//end namespace
