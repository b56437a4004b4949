/*
 * A floor trigger that arms shooters and passes its trip along to neighbouring triggers. On player
 * contact it trips itself and sends a type-3 broadcast one ENGINE_TILE_SIZE away in each of the
 * four directions, coded 0 up, 1 right, 2 down, 3 left. A trigger whose truncated position matches
 * those coordinates trips and sends the signal on in that same direction only, so a straight row
 * of triggers lights up in turn. Each trip sends a type-2 broadcast carrying mNumber, and shooters
 * compare that number with their instance id.
 */
using System;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectDesertTrapActivator : FdThing
	{
        private string SETTING_INT_NUMBER = "INT_NUMBER";

        public int mNumber;
        public OeFrameTimer mTimerTripped;

        public FdThingObjectDesertTrapActivator() : base()
		{
            this.mTimerTripped = new OeFrameTimer();

            // The default is −1, so an unset trigger broadcasts −1 and arms no shooter with that
            // id.
            this.Do_InitSetting(this.SETTING_INT_NUMBER, "-1");
        }

        public void CollidedWithBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
        {
            if (otherBody == this.Get_Player().Get_Body())
            {
                this.Trip();
                this.SendUp();
                this.SendRight();
                this.SendDown();
                this.SendLeft();
            }
        }

        public void SendUp()
        {
            // Neighbours must sit exactly one tile away, since the receiver checks its truncated
            // coordinates for an exact match.
            int dist = OeConfigFile.ENGINE_TILE_SIZE;
            this.Do_SendBroadcast(3, (int)this.Get_X(), (int)this.Get_Y() - dist, 0);
        }
        public void SendRight()
        {
            int dist = OeConfigFile.ENGINE_TILE_SIZE;
            this.Do_SendBroadcast(3, (int)this.Get_X() + dist, (int)this.Get_Y(), 1);
        }
        public void SendDown()
        {
            int dist = OeConfigFile.ENGINE_TILE_SIZE;
            this.Do_SendBroadcast(3, (int)this.Get_X(), (int)this.Get_Y() + dist, 2);
        }
        public void SendLeft()
        {
            int dist = OeConfigFile.ENGINE_TILE_SIZE;
            this.Do_SendBroadcast(3, (int)this.Get_X() - dist, (int)this.Get_Y(), 3);
        }

        public void Trip()
        {
            // mBool marks the red-tint phase and Reset restarts its FRAMES_WAIT countdown, so a
            // second trip extends the tint.
            this.mTimerTripped.mBool = true;
            this.mTimerTripped.Reset();
            this.Do_SendBroadcast(2, this.mNumber);
        }

        public override void Do_JustStarted()
		{
			base.Do_JustStarted();
            this.mNumber = this.Get_SettingToInt(this.SETTING_INT_NUMBER);
            this.Do_ResetFrameTimer(this.mTimerTripped, this.Get_TuningAsInt("FRAMES_WAIT"));
            this.Get_Body().mIsStatic = true;
            this.Get_Body().mType = 0;
            this.Get_Body().mCollideWithBody = this.CollidedWithBody;
            this.Get_Body().mIsBullet = true;
        }

        public override void Do_Action()
		{
			base.Do_Action();
            if (this.mTimerTripped.mBool == true)
            {
                // Stays red while the tripped timer runs, then returns to white and stops
                // checking.
                this.Do_SetColor(OeColor.RED);
                if (this.mTimerTripped.Update())
                {
                    this.Do_SetColor(OeColor.WHITE);
                    this.mTimerTripped.mBool = false;
                }
            }
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
            // Forwarding only in packet3's direction stops the signal from bouncing back to the
            // trigger that sent it.
            if (type == 3 && packet1 == (int)this.Get_X() && packet2 == (int)this.Get_Y())
            {
                this.Trip();
                if (packet3 == 0)
                {
                    this.SendUp();
                }
                if (packet3 == 1)
                {
                    this.SendRight();
                }
                if (packet3 == 2)
                {
                    this.SendDown();
                }
                if (packet3 == 3)
                {
                    this.SendLeft();
                }
            }
        }
    }
}
