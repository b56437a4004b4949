/*
 * Measures damage per second on a target that ignores gravity and baked collision and cannot be
 * pushed. At each sample, Do_Action takes the health lost since the last sample, refills health
 * and stores the figure in a ten-slot ring. Do_Draw shows the latest figure and the ring's mean
 * above the player.
 */
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyTester : FdThing
    {
        public int mCounter;
        public int mDPSCounter;
        public float mDPS;
        /// <summary>
        /// mDPSLog holds the last ten samples as a ring. mDPSCounter is the slot the next sample
        /// goes into.
        /// </summary>
        public float[] mDPSLog;

        public FdThingEnemyTester()
        {
            this.mDPSLog = new float[10];
            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.RED, 1.0f, Get_Body().GetRect(), 0, false);
            spriteBatch.DrawString("game", "DPS: " + this.mDPS, OeColor.WHITE, 1.0f, Get_PlayerX(), Get_PlayerY() - 30);
            float totalDPS = 0;
            for (int i = 0; i < mDPSLog.Length; i++)
            {
                totalDPS += mDPSLog[i];
            }
            // Divides by all ten slots, so slots not yet filled count as zero. Example: after
            // three samples of 30, it shows 9.
            float averageDPS = totalDPS / mDPSLog.Length;
            spriteBatch.DrawString("game", "10 Second Average: " + averageDPS, OeColor.WHITE, 1.0f, Get_PlayerX(), Get_PlayerY() - 46);
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            this.mCounter = 0;
            this.mDPSCounter = 0;
            this.mDPS = 0;
            OeUtils.ResetFloatArray(this.mDPSLog, 0);
            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // mCounter climbs to 60 and the next call takes the sample, so one sample is taken
            // every 61 Do_Action calls.
            if (this.mCounter >= 60)
            {
                FdThingKitBasicEnemy kit = Get_Kit();
                // Damage is read as the gap from max health. Refilling health makes each window
                // start from full.
                int damage = kit.mMaxHealth - kit.mCurrentHealth;
                kit.mCurrentHealth = kit.mMaxHealth;
                this.mDPS = damage;
                this.mCounter = 0;
                this.mDPSLog[this.mDPSCounter] = this.mDPS;
                this.mDPSCounter++;
                // Wraps to slot 0 after slot 9, overwriting the oldest sample.
                if (this.mDPSCounter > this.mDPSLog.Length - 1)
                {
                    this.mDPSCounter = 0;
                }
            }
            else
            {
                this.mCounter++;
            }

            Do_UpdateKit();
        }
    }
}
