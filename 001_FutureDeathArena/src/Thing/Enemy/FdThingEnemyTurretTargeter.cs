/*
 * Runs a turret that, while it can see the player, keeps its vertical distance and fires in
 * bursts. Each burst is BULLET_LIMIT shots paced by mTimerShoot, followed by a cooldown on
 * mTimerCooldown. Losing sight clears the cooldown and resets both timers, so the next sighting
 * starts a new burst from a full delay.
 */
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyTurretTargeter : FdThing
    {
        /// <summary>
        /// Shots fired in the current burst, cleared when the burst limit is hit.
        /// </summary>
        public int mBulletCounter;

        public bool mIsCooldown;

        public OeFrameTimer mTimerShoot;
        public OeFrameTimer mTimerCooldown;

        public FdThingEnemyTurretTargeter()
        {
            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;

            mTimerCooldown = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            
            this.mBulletCounter = 0;
            this.mIsCooldown = false;
            Do_ResetFrameTimer(mTimerCooldown, Get_TuningAsInt("FRAMES_COOL_DOWN"));
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT_DELAY_LENGTH"));
            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();
            
            if (Is_InLineOfSightWithPlayer())
            {
                // When closer than the tuned vertical distance, it moves opposite to the player's
                // y direction. Example: direction 1 and speed 2 give a move of -2 in y.
                if (Get_DistanceToPlayerY() < Get_TuningAsInt("DISTANCE_FROM_PLAYER"))
                {
                    float moveSpeed = Get_TuningAsFloat("SPEED_MOVE");
                    Do_Move(0, -Get_DirectionToPlayerY() * moveSpeed);
                }

                if (!this.mIsCooldown)
                {
                    if (mTimerShoot.Update())
                    {
                        float shootSpeed = Get_TuningAsFloat("SHOOT_SPEED");
                        Do_ShootBullet(true, 0, shootSpeed);
                        this.mBulletCounter++;
                        // Example: with a limit of 3, the third shot clears the counter and starts
                        // the cooldown. mTimerShoot is not reset here.
                        if (mBulletCounter >= Get_TuningAsInt("BULLET_LIMIT"))
                        {
                            this.mBulletCounter = 0;
                            this.mIsCooldown = true;
                        }
                    }
                }
                else
                {
                    if (mTimerCooldown.Update())
                    {
                        this.mIsCooldown = false;
                    }
                }
            }
            else
            {
                // Out of sight, the turret neither moves nor fires, and the burst state is reset.
                this.mIsCooldown = false;
                mTimerShoot.Reset();
                mTimerCooldown.Reset();
            }
            
            Do_UpdateKit();
        }
    }
}
