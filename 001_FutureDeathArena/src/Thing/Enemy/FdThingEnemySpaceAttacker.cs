/*
 * An enemy that drives a summoned ENEMY_SPACE_DEFENDER instead of moving and shooting itself.
 * Do_JustStarted builds the defender, outside the credits, with gravity, bullets, baked and all
 * other collision ignored, and with pushing disabled. Once the idle routine switches to the attack
 * step, every frame moves the defender toward the player and faces it there. The defender's image
 * is set by its horizontal speed, and each time mTimerShoot expires the defender fires a shotgun
 * spread. When this enemy dies, its death callback makes the defender explode.
 */
using AlreNo.Utils;
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySpaceAttacker : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_ATTACK = 1;
        public int mStep;
        public OeFrameTimer mTimerShoot;

        public FdThingEnemySpaceAttacker()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            // Registered here so the linked defender explodes along with this enemy.
            Get_Kit().mCallbackOnDeath = Callback;

            mTimerShoot = new OeFrameTimer();
        }

        public void Callback(object o)
        {
            OeThing thing = Get_SummonByName("ENEMY_SPACE_DEFENDER");
            // The defender may not exist, for example during the credits when none is built, so
            // the lookup is checked before use.
            if (thing != null)
            {
                ((FdThing)thing).Do_Explode();
            }
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = STEP_IDLE;
            
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_TIMER_SHOOT"));
            mTimerShoot.SetToTwoFourths();

            if (!Is_CreditsSequence())
            {
                FdThing summon = (FdThing)Do_BuildSummon(Get_X(), Get_Y(), true, null, "ENEMY_SPACE_DEFENDER");
                summon.Get_Body().mIgnoreGravityY = true;
                summon.Get_Body().mIgnoreBullets = true;
                summon.Get_Body().mIgnoreBakedCollision = true;
                summon.Get_Body().mIgnoreAllCollision = true;
                summon.Get_Body().mCannotBePushed = true;

                Do_AddSummon(summon);
            }

            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // Sent on every frame before the credits check, so it is sent during the credits
            // sequence as well.
            Do_SendCreditsBroadcast(10);

            if (Is_CreditsSequence())
            {
                // During the credits it skips the state machine and Do_UpdateKit.
                return;
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_ATTACK, Get_Kit());
                    break;

                case STEP_ATTACK:
                    OeThing thing = Get_SummonByName("ENEMY_SPACE_DEFENDER");
                    // Without a live defender the attack step does nothing.
                    if (thing != null)
                    {
                        FdThing defenderThing = (FdThing)thing;

                        if (mTimerShoot.Update())
                        {
                            float speed = Get_TuningAsFloat("BULLET_SPEED");
                            float offset = Get_TuningAsFloat("ANGLE_OFFSET");

                            Do_PlaySound("genEnemyShotWeak");
                            defenderThing.Do_AddParticle("GENENEMYMGUNFLASH", defenderThing.Get_X() + (defenderThing.Get_FacingDirection() * 8), defenderThing.Get_Y());
                            // The muzzle flash is placed 8 units in front of the defender, and the
                            // spread uses the tuned ANGLE_OFFSET and BULLET_SPEED.
                            defenderThing.Do_ShotgunShot(offset, speed);
                        }

                        defenderThing.Do_MoveToPlayer(0.75f);
                        defenderThing.Do_FacePlayer();

                        // A horizontal speed of at least 0.25 shows the moving image; anything
                        // slower shows the standing one.
                        if (OeMath.Abs(defenderThing.Get_Body().GetVelocityX()) >= 0.25f)
                        {
                            defenderThing.Do_SetImage(0, 1);
                        }
                        else
                        {
                            defenderThing.Do_SetImage(0, 0);
                        }
                    }
                    break;
            }

            Do_UpdateKit();
        }
    }
}
