/*
 * A fixed missile launcher. Its direction is set on reset through Do_LauncherSetup. While fewer
 * than MAX_MISSILES summons exist, it counts down a wait timer. When the timer fires, it plays a
 * launch animation, fires one missile one tile out along its direction, and returns to waiting.
 * The fired missile receives the same direction through Setup and is tracked as a summon, so it
 * counts toward the cap.
 */
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyMissileLauncher : FdThing
    {
        public const int STEP_WAIT = 0;
        public const int STEP_ATTACK = 1;

        public int mStep;
        /// <summary>
        /// Frame count within the attack animation; launch and return to waiting are tied to
        /// particular values.
        /// </summary>
        public int mCounter;
        /// <summary>
        /// Launch direction filled by Do_LauncherSetup. It is both the spawn offset and the
        /// missile's start direction.
        /// </summary>
        public OePoint mDirection;
        public OeFrameTimer mTimerWait;

        public FdThingEnemyMissileLauncher()
        {
            mDirection = new OePoint();
            mTimerWait = new OeFrameTimer();

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
        }

        #region statemachine
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mStep = STEP_WAIT;
            mCounter = 0;
            Do_ResetFrameTimer(mTimerWait, Get_TuningAsInt("FRAMES_WAIT"));
            // This must follow the reset; otherwise the reset would undo the adjusted start of the
            // wait timer.
            mTimerWait.SetToThreeFourths();
            Get_Body().mIgnoreBakedCollision = true;
            Do_SetAsEnemy();
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            mDirection.Reset();
            // In the credits mDirection stays at its reset value.
            if (!Get_FdExtension().IsCreditsSequence())
            {
               Do_LauncherSetup(mDirection);
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }
            if (mStep == STEP_WAIT)
            {
                // While the cap is reached the wait timer is not updated, so it pauses rather than
                // restarts.
                if (Get_AmountOfSummons() < Get_TuningAsInt("MAX_MISSILES"))
                {
                    if (mTimerWait.Update())
                    {
                        Do_SetImageForced(0, 1);
                        mStep = STEP_ATTACK;
                    }
                }
            }
            else if (mStep == STEP_ATTACK)
            {
                // The launch happens on the attack frame where the counter equals 45. mCounter
                // starts at 0, so on the first attack that is the 46th frame.
                if (mCounter == 45)
                {
                    Do_PlaySound("enemyMissileLauncherLaunch");
                    int offset = OeConfigFile.ENGINE_TILE_SIZE;
                    // The missile spawns one tile along mDirection. The cast below needs the
                    // ENEMY_MISSILE summon to be an FdThingEnemyMissile.
                    AlreNo.Thing.OeThing thing = Do_BuildSummon(Get_X() + mDirection.x * offset, Get_Y() + mDirection.y * offset, true, null, "ENEMY_MISSILE");
                    ((FdThingEnemyMissile)thing).Setup(mDirection.x, mDirection.y);
                    Do_AddSummon(thing);
                }
                if(mCounter > 60)
                {
                    Do_SetImageForced(0, 0);
                    // The increment below still runs after this reset, so the next attack starts
                    // its count at 1 and launches one frame sooner.
                    mCounter = 0;
                    mStep = STEP_WAIT;
                }
                mCounter++;
            }

            Do_UpdateKit();
        }

        #endregion
    }
}
