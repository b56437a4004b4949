/*
 * An orbital body that uses a hit-flash kit and soaks up enemy bullets until it runs out of bullet
 * health. Do_JustStarted registers BeforeColliderBody as the body's pre-collision hook. That hook
 * takes one health per hit from a thing named STR_DEFAULT_ENEMY_BULLET, then either flashes or
 * destroys the orbital at zero. ActivateOrbital refills health and sets the active flag, and
 * DestroyOrbital clears it. While inactive, Do_Action parks the body at (-999, -999).
 */
using Microsoft.Xna.Framework;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.Utils;
using AlreNo.ThingKit;

namespace FutureDeathArena.Thing.Sys
{
    class FdThingPlayerOrbital : FdThing
    {

        // Fields
        public int mBulletHealth;
        public int mNumber;
        private bool _mIsActive;
        public OeThingKitHitFlash _mFlashKit;

        // Tunings
        public int GetDiff()
        {
            // Uses integer division: an amount of 3 gives 120, and 7 gives 51. An amount of 0
            // throws DivideByZeroException.
            return 360 / GetOrbitalAmount();
        }

        public int GetRadiusAmount()
        {
            return Get_TuningAsInt("ORBITAL_RADIUS");
        }

        public int GetOrbitalAmount()
        {
            return Get_TuningAsInt("ORBITAL_AMOUNT");
        }

        public FdThingPlayerOrbital()
        {
            _mFlashKit = new OeThingKitHitFlash(this);
            _mFlashKit.SetupKit(4);
        }

        public bool BeforeColliderBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
        {
            if (otherBody.mIsBullet)
            {
                OeThing thing = otherBody.GetThing();
                if (thing != null)
                {
                    if (thing.Get_Name().Equals(STR_DEFAULT_ENEMY_BULLET))
                    {
                        // Each matching bullet costs one health, so with BULLET_HEALTH 3 the third
                        // hit destroys the orbital.
                        mBulletHealth--;
                        if (mBulletHealth <= 0)
                        {
                            DestroyOrbital();
                        }
                        else
                        {
                            _mFlashKit.Activate();
                        }
                        return true;
                    }
                    else
                    {
                        // Bullets from any other named thing return false. Non-bullets and bullets
                        // with no thing fall through and return true.
                        return false;
                    }
                }
            }
            return true;
        }

        public void ActivateOrbital()
        {
            _mIsActive = true;
            _mFlashKit.Reset();
            // Health is refilled from tuning on every activation, not only at start.
            mBulletHealth = Get_TuningAsInt("BULLET_HEALTH");
            Get_Drawer().SetShaderProgram(null);
        }

        public void DestroyOrbital()
        {
            _mIsActive = false;
            _mFlashKit.Reset();
            Do_AddParticle("GENMEDEXPLOSIONSMOKE");
            Get_Drawer().SetShaderProgram(null);
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            // Health stays 0 until ActivateOrbital runs.
            mBulletHealth = 0;
            mNumber = 0;
            _mIsActive = false;
            _mFlashKit.Reset();
            Get_Body().mCollideWithBulletsNoMatterWhat = true;
            Get_Body().mIsBullet = true;
            
            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mType = -125;
            Get_Body().mIgnore.Add(-125);
            Get_Body().mDamage = Get_TuningAsInt("ORBITAL_BODY_DAMAGE");
            Get_Body().mBeforeCollideWithBody = BeforeColliderBody;
            Do_SetIgnoringTransitions(true);
        }

        public override void Do_Action()
        {
            base.Do_Action();
            bool isTriggering = false;
            if (_mIsActive)
            {
                if (isTriggering)
                {
                    Get_Body().mIntTag = Get_AttackId();
                }
            }
            else
            {
                Get_Body().ForcePosition(-999f, -999f);
            }
            // The flash kit is updated on every action, whether the orbital is active or not.
            _mFlashKit.UpdateHitFlashKit();
        }

        public int GetLocation(int i)
        {
            // Wraps an index onto the orbital slots; for example, with 4 orbitals, i=6 gives 2.
            return i % GetOrbitalAmount();
        }

        public float GetTargetX(int i, FdThingPlayer player)
        {
            return 0f;
        }

        public float GetTargetY(int i, FdThingPlayer player)
        {
            return 0f;
        }
    }
}
