/*
 * Drives a melee hit body that follows its master thing. Its damage, size, offset, timer limit,
 * image and sound switch between normal and super values, depending on HAS_POWER_UP_GUN in the
 * current game status. Enable turns the body on and sets facing, image, sound, attack tag and hurt
 * values all at once. Disable only flags a pending shutdown. While the melee is active, Do_Action
 * refreshes the tag and sound each time the animation comes back to frame 0. It turns the body off
 * only on the animation's final tick, and only if a disable was requested or the facing no longer
 * matches the master.
 */
using Microsoft.Xna.Framework;
using AlreNo;
using AlreNo.Thing;
using AlreNo.Utils;
using AlreNo.ThingKit;

namespace FutureDeathArena.Thing.Sys
{
    class FdThingPlayerNinjaMelee : FdThing
    {

        /// <summary>
        /// Its frame limit comes from tuning in UpdateHurt. UpdateHurt advances it once per call,
        /// and it is reset on deactivation.
        /// </summary>
        public OeFrameTimer mTimer;
        /// <summary>
        /// Makes the sound play once per pass through animation frame 0. Any other frame clears it.
        /// </summary>
        public bool mHasPlayedSound;
        /// <summary>
        /// A pending disable request, honoured only at the end of the animation.
        /// </summary>
        public bool mIsDisabling;
        public bool mIsActive;

        public FdThingPlayerNinjaMelee()
        {
            mTimer = new OeFrameTimer();
        }

        public override void Do_JustStarted()
        {
            mHasPlayedSound = false;
            mIsDisabling = false;
            mIsActive = false;

            // Puts the timer, body flags and image back to their starting state so a restarted
            // thing begins inactive.
            Do_ResetFrameTimer(mTimer, 0);
            Do_SetResetDisabled(true);
            Get_Body().mIsHighPriorityBody = true;
            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mIsBullet = true;
            // FdThingPlayerOrbital also uses -125 as its body type and adds it to mIgnore.
            Get_Body().mType = -125;
            Get_Body().mIgnore.Add(-125);
            // The body stays disabled until Enable turns it on.
            Get_Body().mIsDisabled = true;
            Do_SetImage(0, int.MinValue);
        }

        public void Disable()
        {
            // When inactive there is nothing to finish, so no request is stored.
            if (mIsActive)
            {
                mIsDisabling = true;
            }
        }

        public void Enable()
        {
            mIsDisabling = false;
            if (!mIsActive)
            {
                // Facing is copied only here; a later mismatch with the master ends the melee at
                // the end of the animation.
                Do_SetFlipX(Get_Master().Is_FlipX());
                mIsActive = true;
                Get_Body().mIsDisabled = false;
                UpdateImage();
                PlayMeleeSound();
                // Stops Do_Action from repeating the sound if the animation is already on frame 0.
                mHasPlayedSound = true;
                UpdateTag();
                UpdateHurt();
            }
        }

        public void UpdateTag()
        {
            Get_Body().mIntTag = Get_AttackId();
        }

        public void UpdateImage()
        {
            if (FdGameStatus.Current().HAS_POWER_UP_GUN)
            {
                Do_SetImage(0, 1);
            }
            else
            {
                Do_SetImage(0, 0);
            }
        }

        public void UpdateHurt()
        {
            bool isSuper = FdGameStatus.Current().HAS_POWER_UP_GUN;

            // These values are re-read on every call, so a power-up change takes effect on the
            // next update rather than waiting for the next Enable.
            Get_Body().mDamage = isSuper ? Get_GlobalTuningAsInt("DAMAGE_SUPER") : Get_GlobalTuningAsInt("DAMAGE");
            mTimer.mFrameLimit = isSuper ? Get_GlobalTuningAsInt("FRAMES_TILL_HURT_SUPER") : Get_GlobalTuningAsInt("FRAMES_TILL_HURT");

            Get_Body().SetWidth(isSuper ? Get_GlobalTuningAsInt("WIDTH_SUPER") : Get_GlobalTuningAsInt("WIDTH"));
            Get_Body().SetHeight(isSuper ? Get_GlobalTuningAsInt("HEIGHT_SUPER") : Get_GlobalTuningAsInt("HEIGHT"));

            mTimer.Update();

            int facingDirection = Get_FacingDirection();
            int offset = isSuper ? Get_GlobalTuningAsInt("OFFSET_SUPER") : Get_GlobalTuningAsInt("OFFSET");
            OeThing master = Get_Master();
            if (master != null)
            {
                // For example, with a facing value of -1 and an offset of 16, a master at x=100
                // puts the body at x=84, level with the master's y.
                Get_Body().ForcePosition(master.Get_X() + (float)(facingDirection * offset), master.Get_Y());
            }
        }

        public void PlayMeleeSound()
        {
            if (FdGameStatus.Current().HAS_POWER_UP_GUN)
            {
                Do_PlaySound("playerNinjaMeleeSuper");
            }
            else
            {
                Do_PlaySound("playerNinjaMeleeNormal");
            }
        }

        public override void Do_Action()
        {
            if (mIsActive)
            {
                OeAnimation currentAnimation = Get_CurrentAnimation(0);
                if (currentAnimation.GetCurrentFrame() == 0)
                {
                    // The body's tag is renewed on each loop of the animation, which starts a
                    // fresh attack id for the next swing.
                    if (!mHasPlayedSound)
                    {
                        UpdateTag();
                        PlayMeleeSound();
                        UpdateImage();
                        mHasPlayedSound = true;
                    }
                }
                else
                {
                    mHasPlayedSound = false;
                }
                bool forceFacingDirection = Is_FlipX() != Get_Master().Is_FlipX();
                // This is true only on the last frame's last time tick; for example, with a frame
                // limit of 4 and a time limit of 3, that is frame 3 at time 2.
                bool isAnimationEnd = currentAnimation.GetCurrentFrame() == currentAnimation.GetFrameLimit() - 1 && currentAnimation.GetCurrentTime() == currentAnimation.GetTimeLimit() - 1;
                if ((mIsDisabling || forceFacingDirection) && isAnimationEnd)
                {
                    mIsActive = false;
                    Get_Body().mIsDisabled = true;
                    Do_SetImage(0, int.MinValue);
                    // The timer starts from zero again on the next Enable.
                    mTimer.Reset();
                    mIsDisabling = false;
                }
                else
                {
                    // Runs on every other active tick, so the body keeps following the master's
                    // position.
                    UpdateHurt();
                }
            }
        }
    }
}
