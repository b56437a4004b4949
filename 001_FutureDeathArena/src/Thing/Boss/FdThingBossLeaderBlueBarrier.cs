/*
 * Barrier segment that switches on once, either when the player comes within eight tiles
 * horizontally or when a mirror-spawn broadcast names its initial X. A few frames later it passes
 * the trigger on by broadcasting its initial X plus 16, so segments placed 16 apart light up one
 * after another. mIsDone blocks a second activation, while mHasToBroadcast and mBroadcastCounter
 * drive the delayed relay in Do_Action.
 */
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossLeaderBlueBarrier : FdThing
    {
        public const int TYPE_APPEAR_CLOSE = 0;
        public const int TYPE_APPEAR_AFTER_WAIT = 1;

        private const string SETTING_INT_TYPE = "INT_TYPE";

        public int mType;
        public int mBroadcastCounter;
        public bool mIsDone;
        public bool mHasToBroadcast;

        public FdThingBossLeaderBlueBarrier()
        {
            // The setting defaults to 0, so a segment with no type configured behaves as the
            // close-trigger type.
            Do_InitSetting(SETTING_INT_TYPE, "0");
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mType = Get_SettingToInt(SETTING_INT_TYPE);
            mBroadcastCounter = 0;
            mIsDone = false;
            mHasToBroadcast = false;

            Do_SetIgnoringTransitionsJustDraw(true);
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);

            // This path does not check mType, so a segment of either type reacts when packet1
            // equals its truncated initial X.
            if (mIsDone == false)
            {
                int initialX = (int)Get_InitialX();

                if (type == OeThing.BROADCAST_SPAWN_MIRROR)
                {
                    if (packet1 == initialX)
                    {
                        mHasToBroadcast = true;
                        Do_PlaySound("bossLeaderBlueBarrierSpawn");
                        mIsDone = true;
                    }
                }
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();

            if (mHasToBroadcast == true)
            {
                if (mBroadcastCounter == 0)
                {
                    Do_SetImage(IMAGE_NEUTRAL, ANIMATION_SUBSTITUTE_ONE);
                }

                // The counter reads 0, 1, 2, 3 and then 4 on successive frames, so the relay goes
                // out on the fifth Do_Action call after mHasToBroadcast is set.
                if (mBroadcastCounter >= 4)
                {
                    Do_SendBroadcast(OeThing.BROADCAST_SPAWN_MIRROR, (int)Get_InitialX() + 16);
                    mHasToBroadcast = false;
                }
                else
                {
                    mBroadcastCounter++;
                }
            }

            if (mIsDone == true)
            {
                return;
            }

            // The proximity check runs only while mIsDone is still false, so a segment already
            // triggered by a broadcast never fires a second time here.
            if (mType == TYPE_APPEAR_CLOSE)
            {
                if (Get_DistanceToPlayerX() < TILE_WIDTH * 8)
                {
                    Do_PlaySound("bossLeaderBlueBarrierSpawn");

                    Do_SetImage(IMAGE_NEUTRAL, ANIMATION_SUBSTITUTE_ONE);
                    mHasToBroadcast = true;
                    mIsDone = true;
                }
            }
        }
    }
}
