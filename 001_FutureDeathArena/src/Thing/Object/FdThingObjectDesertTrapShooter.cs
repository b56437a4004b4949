/*
 * A wall shooter set off by a trap trigger. A type-2 broadcast whose first packet equals this
 * shooter's instance id arms it. After FRAMES_SHOOT timer frames it fires one boulder in the
 * four-way direction from settings and disarms.
 */
using System;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectDesertTrapShooter : FdThing
	{
        private string SETTING_INT_DIRECTION = "INT_DIRECTION";

        public OePoint mPoint;
        public OeFrameTimer mTimerShoot;

		public FdThingObjectDesertTrapShooter() : base()
		{
            this.mPoint = new OePoint();
            this.mTimerShoot = new OeFrameTimer();
            // Direction 3 is the default. SetDirectionFromFourWayInt turns the number into a unit
            // step in mPoint.
            this.Do_InitSetting(this.SETTING_INT_DIRECTION, "3");
        }

        public override void Do_JustStarted()
		{
			base.Do_JustStarted();
            this.mPoint.Reset();
            this.mPoint.SetDirectionFromFourWayInt(this.Get_SettingToInt(this.SETTING_INT_DIRECTION));
            this.Do_ResetFrameTimer(this.mTimerShoot, this.Get_TuningAsInt("FRAMES_SHOOT"));
        }

        public override void Do_Action()
		{
			base.Do_Action();

            // Counts down only while armed, so an idle shooter never fires.
            if (this.mTimerShoot.mBool == true)
            {
                if (this.mTimerShoot.Update())
                {
                    this.Do_ShootAccel(FdThingData.OBJECT_BULLET_BOULDER, this.mPoint.x, this.mPoint.y, false);
                    // Disarming after the shot means each matching broadcast fires at most one
                    // boulder.
                    this.mTimerShoot.mBool = false;
                }
            }
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
            if (type == 2 && packet1 == this.Get_InstanceId())
            { 
                this.mTimerShoot.mBool = true;
            }
        }
    }
}
