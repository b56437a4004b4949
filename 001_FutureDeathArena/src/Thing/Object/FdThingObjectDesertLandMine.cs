/*
 * A land mine that arms when the player touches it. CollidedWithBody sets mIsTripped. Do_Action
 * then shows the trip image and waits FRAMES_WAIT frames. When the wait ends it plays a sound,
 * shakes the camera, summons a minor explosion and shows the boom image. mIsDone makes the
 * explosion happen once only.
 */
using System;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectDesertLandMine : FdThing
	{
        public bool mIsTripped;
        public bool mIsDone;
        public OeFrameTimer mTimerWait;

		public FdThingObjectDesertLandMine() : base()
		{
            this.mTimerWait = new OeFrameTimer();
		}

        public void CollidedWithBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
        {
            // After the first trip, later contacts change nothing, so the wait timer runs out
            // without being reset.
            if (this.mIsTripped == false)
            {
                if (otherBody == this.Get_Player().Get_Body())
                {
                    this.mIsTripped = true;
                }
            }
        }

        public override void Do_JustStarted()
		{
			base.Do_JustStarted();
            this.mIsTripped = false;
            this.mIsDone = false;
            this.Do_ResetFrameTimer(this.mTimerWait, this.Get_TuningAsInt("FRAMES_WAIT"));

            this.Get_Body().mType = 0;
            this.Get_Body().mCollideWithBody = this.CollidedWithBody;
            // A static, bullet-type body lets the mine detect the player through CollidedWithBody.
            this.Get_Body().mIsStatic = true;
            this.Get_Body().mIsBullet = true;

            this.Do_SetImage(FdSpriteObjectDesertLandMine.LAYER_BASIC, FdSpriteObjectDesertLandMine.IMAGE_SAFE);
            this.Do_SetIgnoringTransitionsJustDraw(true);
        }

        public override void Do_Action()
		{
			base.Do_Action();

            // While the wait runs the trip image is set on every frame. After mIsDone, this block
            // stops and the boom image stays.
            if (this.mIsDone == false && this.mIsTripped == true)
            {
                this.Do_SetImage(FdSpriteObjectDesertLandMine.LAYER_BASIC, FdSpriteObjectDesertLandMine.IMAGE_TRIP);
                if (this.mTimerWait.Update())
                {
                    this.Do_PlaySound("genExplosionMinor");
                    this.Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1);
                    OeThing exp = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, FdThingData.OBJECT_EXPLOSION_MINOR);
                    this.Do_AddSummon(exp);

                    this.Do_SetImage(FdSpriteObjectDesertLandMine.LAYER_BASIC, FdSpriteObjectDesertLandMine.IMAGE_BOOM);
                    this.mIsDone = true;
                }
            }
        }
	}
}
