/*
 * Moves a bullet-like body toward mSpot at a speed that builds each frame; on arrival it plays a
 * windup sound once, then sets body type 70 and image (0,1).
 */
using AlreNo;
using AlreNo.Utils;
using AlreNo.Input;
using Microsoft.Xna.Framework.Input;

namespace FutureDeathArena.Thing.Boss
{
	internal class FdThingBossChampionSucker:FdThing
	{
		public float mCurrentSpeed;
		public bool mIsFirstFrame;
		public OeVector2 mSpot;

		public FdThingBossChampionSucker()
		{
			this.mSpot = new OeVector2();
		}//end func

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mCurrentSpeed = 0f;
			this.mIsFirstFrame = true;
			this.mSpot.Reset();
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
			var tmax = 8f;
			var tspd = 0.25f;
			// Speed grows by 0.25 per frame up to 8, so from zero it reaches the cap after 32
			// frames.
			this.mCurrentSpeed = OeMath.Min(this.mCurrentSpeed + tspd,tmax);
			if(base.Do_MoveSomewhere(this.mSpot.x,this.mSpot.y,this.mCurrentSpeed) == true){
				// The flag clears on the first arrival frame, so the sound plays only once per
				// start.
				if(this.mIsFirstFrame == true){
					base.Do_PlaySound("bossChampVortexWindup");
					this.mIsFirstFrame = false;
				}
				base.Get_Body().mType = 70;
				base.Do_SetImage(0,1);
			}
		}//end func
	}//end class
}//end namespace
