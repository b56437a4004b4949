/*
 * A floating enemy that drifts horizontally along a circular bob, turning back when it touches a
 * wall on its moving side. It fires a shotgun spread at the player while it has line of sight. Two
 * extra 48×16 bodies of the same type as the main body are moved 16 units above and below it every
 * frame through ExtraBodyStuff. Losing sight clears the shake and resets the shoot timer, whose
 * starting position is set by SetToTwoFourths.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyBoxRobot : FdThing
    {
        public int mDirection;
        public float mDegree;
        public OeFrameTimer mTimerShoot;

        public FdThingEnemyBoxRobot()
        {
            // Both extras share the main body's type 70, ignore baked collision and cannot be
            // pushed.
            for (int i = 0; i < 2; i++)
            {
                OeBody extra = Do_ExtraBodyAdd(48, 16);
                extra.mType = 70;
                extra.mCannotBePushed = true;
                extra.mIgnoreBakedCollision = true;
            }

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;
            Get_Kit().mPermEnemyType = 1;
            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;

            mTimerShoot = new OeFrameTimer();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mDirection = Get_FacingDirection();
            mDegree = 0;

            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT_TIME"));
            mTimerShoot.SetToTwoFourths();

            Get_Body().mType = 70;
            Do_SetAsEnemy();

            
        }

        public void ExtraBodyStuff()
        {
            // All extras are snapped onto the main body first, then the first is moved up 16 and
            // the second down 16.
            Do_ExtraBodiesForceToMyPosition(0, 0, true);
            Get_ExtraBody(0).Move(0, -16);
            Get_ExtraBody(1).Move(0, 16);
            Do_ExtraBodiesUpdate();
        }

        

        public override void Do_Action()
        {
            base.Do_Action();

            // While the kit's death loop is running, no movement, shooting or extra-body update
            // happens.
            if(Get_Kit().DeathLoop()) return;

            if (Is_CreditsSequence())
            {
                ExtraBodyStuff();
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            // The shoot timer only advances while the player is visible.
            if (Is_InLineOfSightWithPlayer())
            {
                if (mTimerShoot.Update())
                {
                    Do_PlaySound("genEnemyShotWeak");
                    float speed = Get_TuningAsFloat("BULLET_SPEED");
                    float angleOffset = Get_TuningAsFloat("ANGLE_OFFSET");
                    Do_ShotgunShot(angleOffset, speed);
                }
            }
            else
            {
                Do_ClearShake(0);
                mTimerShoot.Reset();
            }

       

            // The bob follows angle mDegree on a circle of tuned radius, and the angle advances by
            // the tuned DEGREE each frame.
            Do_MoveCircle(this, mDegree, 0, Get_TuningAsFloat("RADIUS"), false, true);
            mDegree += Get_TuningAsFloat("DEGREE");

            Do_Move(mDirection * Get_TuningAsFloat("SPEED"), 0);

            // Only a touch on the side it is moving toward reverses it, so contact on the trailing
            // side does not cause a flip back.
            if (((Get_Kit().mWasTouchedLeft && mDirection == -1) ||
                (Get_Kit().mWasTouchedRight && mDirection == 1)))
            {
                mDirection = -mDirection;
            }

            ExtraBodyStuff();

            Do_UpdateKit();
        }
    }
}
