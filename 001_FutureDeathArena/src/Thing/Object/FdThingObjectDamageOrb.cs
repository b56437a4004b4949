/*
 * A damage orb that plays its forming animation, then idles, then breaks, and finally removes
 * itself after FRAMES_TIME_DESPAWN frames. For example, with a limit of 120, the broken image and
 * body type 0 take over at frame 90. The orb is complete when the timer fires.
 */
using System;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectDamageOrb : FdThing
	{
        public OeFrameTimer mTimerDespawn;

        public FdThingObjectDamageOrb() : base()
        {
            this.mTimerDespawn = new OeFrameTimer();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            this.Do_ResetFrameTimer(this.mTimerDespawn, this.Get_TuningAsInt("FRAMES_TIME_DESPAWN"));
            // While the orb is intact its body type is 70. Do_Action sets it to 0 in the orb's
            // last 30 frames.
            this.Get_Body().mType = 70;
            this.Get_Body().mIgnoreBakedCollision = true;
            this.Get_Body().mCannotBePushed = true;
            this.Get_Body().mIgnoreBullets = true;
            this.Get_Body().mIsBullet = true;
            this.Get_Body().mUsesSmallerHurtbox = true;
            this.Do_SetImage(FdSpriteObjectDamageOrb.LAYER_BASIC, FdSpriteObjectDamageOrb.IMAGE_FORM);
        }

        public override void Do_Action()
		{
			base.Do_Action();

            // Switches to the idle loop as soon as the forming animation finishes.
            if(this.Is_AnimationComplete(FdSpriteObjectDamageOrb.LAYER_BASIC, FdSpriteObjectDamageOrb.IMAGE_FORM))
            {
                this.Do_SetImage(FdSpriteObjectDamageOrb.LAYER_BASIC, FdSpriteObjectDamageOrb.IMAGE_IDLE);
            }

            // This checks for exact equality, so it runs on one frame only, 30 frames before the
            // limit. A limit under 30 never matches.
            if(this.mTimerDespawn.mCurrentFrame == this.mTimerDespawn.mFrameLimit - 30)
            {
                this.Do_SetImage(FdSpriteObjectDamageOrb.LAYER_BASIC, FdSpriteObjectDamageOrb.IMAGE_BROKE);
                this.Get_Body().mType = 0;

            }
            if (this.mTimerDespawn.Update())
            {
                this.Do_SetComplete();
            }
        }
	}
}
