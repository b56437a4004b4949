/*
 * Bomb placed by the ant on its grid. It is static, has no collider type and hooks a body
 * callback, so the player touching it trips it. After FRAMES_WAIT frames it summons a minor
 * explosion, completes, and clears its cell in the master's mBombs.
 */
using AlreNo.Thing;
using AlreNo.Utils;
using AlreNo.ThingKit;
using AlreNo.Collision;
namespace FutureDeathArena.Thing.Mini
{
    class FdThingMiniAntBomb : FdThing
    {
        // Update.
        public int mLocX;
        public int mLocY;
        public bool mIsTripped;
        public bool mIsDone;
        public OeFrameTimer mTimerWait;

        public FdThingMiniAntBomb()
            : base()
        {
            this.mTimerWait = new OeFrameTimer();
        }

        /// <summary>
        /// Only contact with the player's body trips the bomb, and only the first such contact
        /// matters.
        /// </summary>
        public void CollidedWithBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
        {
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
            // Cell indices start as NONE, and the ant assigns the real cell after building the
            // summon.
            this.mLocX = OeConstants.NONE;
            this.mLocY = OeConstants.NONE;
            this.mIsTripped = false;
            this.mIsDone = false;
            this.Do_ResetFrameTimer(this.mTimerWait, this.Get_TuningAsInt("FRAMES_WAIT"));
            this.Get_Body().mType = OeConstants.COLLIDER_TYPE_NONE;
            this.Get_Body().mCollideWithBody = new OeBody.ColliderBody(this.CollidedWithBody);
            this.Get_Body().mIsStatic = true;
            this.Get_Body().mIsBullet = true;
            this.Get_Body().mUsesSmallerHurtbox = true;

            this.Do_SetImage(0,2);
            this.Do_PlaySound("miniAntBombSpawned");
        }

        public override void Do_Action()
        {
            base.Do_Action();
            // mIsDone stops the explosion from running a second time after completion.
            if (!this.mIsDone && this.mIsTripped)
            {
                this.Do_SetImage(0,1);
                if (this.mTimerWait.Update())
                {
                    this.Do_PlaySound("genExplosionMinor");
                    this.Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
                    OeThing a = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, "OBJECT_EXPLOSION_MINOR");
                    this.Do_AddSummon(a);

                    this.Do_SetImage(0,2);
                    this.mIsDone = true;
                    this.Do_SetComplete();
                    OeThing b = this.Get_Master();
                    // With a master present, the cell is cleared so that the ant's next SpawnBombs
                    // can place a bomb there again.
                    if (b != null)
                    {
                        ((FdThingMiniAnt)b).mBombs[this.mLocX,this.mLocY] = false;
                    }
                }
            }
        }
    }
}
