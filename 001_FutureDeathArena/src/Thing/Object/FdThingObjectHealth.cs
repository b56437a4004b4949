/*
 * A falling pickup that heals the player, grants a life, or grants a powerup that cycles through
 * the types the player lacks. Do_Action accelerates it downward to a tuned top speed, blinks it
 * late in its despawn timer and removes it when the timer ends. Touching the player applies the
 * effect, makes the player invincible for 90 frames and completes the pickup. SetAsPowerup and
 * SetAsOneUp choose the mode after Do_JustStarted has cleared both flags.
 */
using System;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Utils;
namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectHealth : FdThing
	{
		public const int POWERUP_GUN = 0;
		public const int POWERUP_BOOST = 1;
		public const int POWERUP_SHIELD = 2;

		public float mAccel;
		public float mCurrentSpeed;
		public float mMaxSpeed;
		public int mCurrentPowerup;
		public bool mIsPowerup;
		public bool mIsOneUp;

		public OeFrameTimer mTimerPowerupSwitch;
		public OeFrameTimer mTimerDespawn;
		public OeFrameTimer mTimerChime;

		public FdThingObjectHealth()
			: base()
		{
			mTimerPowerupSwitch = new OeFrameTimer();
			mTimerDespawn = new OeFrameTimer();
			mTimerChime = new OeFrameTimer();
		}

		public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			if (body2 == Get_Player().Get_Body())
			{
				Get_FdPlayer().GoInvincible(90);
				// The one-up flag wins over the powerup flag. With neither set, the pickup heals
				// by the tuned HEALTH_RESTORE amount, with its own sound for OBJECT_HEALTH_BIG.
				if (mIsOneUp == true)
				{
					FdGameStatus.Current().IncrementLives();
					Do_AddParticle("NOTIFICATION1UPGET", Get_PlayerX(), Get_PlayerY() - 12);
					Do_PlaySound("genLifeGet");
				}
				else
				{
					if (mIsPowerup == true)
					{
						// Plays the max-power sound when the player already holds two powers
						// before this one is applied.
						if (FdGameStatus.Current().NumberOfPowers() == 2)
						{
							Do_PlaySound("playerMaxPower");
						}
						else
						{
							Do_PlaySound("playerWeaponGet");
						}
						switch (mCurrentPowerup)
						{
							default:
								break;
							case POWERUP_BOOST:
								Get_FdPlayer().GetPowerUpBoost();
								break;
							case POWERUP_GUN:
								Get_FdPlayer().GetPowerUpGun();
								break;
							case POWERUP_SHIELD:
								Get_FdPlayer().GetPowerUpShield();
								break;
						}
					}
					else
					{
						if (Get_Name().Equals("OBJECT_HEALTH_BIG") == true)
						{
							Do_PlaySound("playerFullHeal");
						}
						else
						{
							Do_PlaySound("playerHeal");
						}
						Get_FdPlayer().RestoreHealth(Get_TuningAsInt("HEALTH_RESTORE"));
					}
				}
				Do_SetComplete();
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			mCurrentPowerup = Get_SeededRandom().NextInt(3);
			mAccel = Get_TuningAsFloat("SPEED_ACCEL");
			mCurrentSpeed = 0;
			mMaxSpeed = Get_TuningAsFloat("SPEED_MAX");
			mIsPowerup = false;
			mIsOneUp = false;
			Do_ResetFrameTimer(mTimerPowerupSwitch, Get_TuningAsInt("FRAMES_POWERUP_SWITCH"));
			Do_ResetFrameTimer(mTimerDespawn, Get_TuningAsInt("FRAMES_DESPAWN"));
			Do_ResetFrameTimer(mTimerChime, 60);
			Get_Body().mType = 0;
			Get_Body().mIgnoreBullets = true;
			Get_Body().mIsBullet = true;
			Get_Body().mCollideWithBody = CollidedWithBody;
		}

		public void SetAsPowerup(OeRandom random)
		{
			mCurrentPowerup = random.NextInt(3);
			mIsPowerup = true;
			HandlePowerup();
		}

		public void SetAsOneUp()
		{
			mIsOneUp = true;
		}

		public void UpdatePowerupGraphic()
		{
			switch (mCurrentPowerup)
			{
				default:
					break;
				case POWERUP_GUN:
					Do_SetImage(0, 0);
					break;
				case POWERUP_BOOST:
					Do_SetImage(0, 1);
					break;
				case POWERUP_SHIELD:
					Do_SetImage(0, 2);
					break;
			}
		}

		/// <summary>
		/// Advances the type when the switch timer fires, then skips past every type the player
		/// already has. If all three are held, it spawns a score and completes instead. That branch
		/// also guarantees a free type exists, so the skip loop ends.
		/// </summary>
		public void HandlePowerup()
		{
			if (mTimerPowerupSwitch.Update() == true)
			{
				IncrementPowerup();
			}
			bool gun;
			bool shield;
			bool boost;
			gun = FdGameStatus.Current().HAS_POWER_UP_GUN;
			shield = FdGameStatus.Current().HAS_POWER_UP_SHIELD;
			boost = FdGameStatus.Current().HAS_POWER_UP_BOOST;
			if (gun == true & shield == true & boost == true)
			{
				SpawnScore(false, 0, 0, 0, 0, 0, 0, 0, 0, 1);
				Do_SetComplete();
			}
			else
			{
				// Example: BOOST, with boost and shield already held, steps to SHIELD, then wraps
				// to GUN and stops.
				while ((mCurrentPowerup == POWERUP_BOOST && boost == true) ||
					(mCurrentPowerup == POWERUP_GUN && gun == true) ||
					(mCurrentPowerup == POWERUP_SHIELD && shield == true))
				{
					IncrementPowerup();
				}
				UpdatePowerupGraphic();
			}
		}

		private void IncrementPowerup()
		{
			mCurrentPowerup++;
			if (mCurrentPowerup > POWERUP_SHIELD)
			{
				mCurrentPowerup = POWERUP_GUN;
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();
			if (mIsPowerup == true)
			{
				HandlePowerup();
			}
			if (Is_LevelFrameCountModulo(5, 0) == true)
			{
				Do_AddParticle("GENKEYSPARKLE", Get_X(), Get_Y());
			}
			mTimerChime.Update();
			// Speed grows by mAccel each frame and is clamped at mMaxSpeed. For example, accel 0.3
			// and max 1 gives 0.3, 0.6, 0.9, then 1.
			if (mCurrentSpeed + mAccel <= mMaxSpeed)
			{
				mCurrentSpeed += mAccel;
			}
			else
			{
				mCurrentSpeed = mMaxSpeed;
			}
			Do_Move(0, mCurrentSpeed);

			// Between 50% and 80% of the despawn time, drawing is toggled by modulo 15. Above 80%
			// it is toggled by modulo 5.
			if (mTimerDespawn.GetPercentage() > 0.5f && mTimerDespawn.GetPercentage() < 0.8f)
			{
				Do_SetDrawDisabledByModuloOverHalf(15);
			}
			if (mTimerDespawn.GetPercentage() > 0.8f)
			{
				Do_SetDrawDisabledByModuloOverHalf(5);
			}
			if (mTimerDespawn.Update() == true)
			{
				Do_SetComplete();
			}
		}
	}
}
