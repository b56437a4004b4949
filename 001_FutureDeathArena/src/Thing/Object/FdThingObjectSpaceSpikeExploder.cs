/*
 * Runs a floating spike mine that circles in place. When the player is near and in sight, or when
 * it is hit, it sounds an alarm and counts down to an explosion. The idle step waits a random
 * delay before circling. The explode step keeps circling, may fire an aggro bullet ring at its
 * start, then fires the final bullet ring and explodes. During the credits it shows a fixed
 * flipped frame and skips the kit update.
 */
using AlreNo.Collision;
using static FutureDeathArena.Thing.FdThing;
using AlreNo.Thing;
using AlreNo.LevelData;
using AlreNo.Globals;
using AlreNo.Collections;
using FutureDeathArena.Thing.Sys;
using AlreNo.ThingKit;
using System.Linq.Expressions;
using AlreNo.Utils;
using FutureDeathArena.Thing.Enemy;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectSpaceSpikeExploder : FdThing
	{
		// TUNING

		public const int STEP_IDLE = 0;
		public const int STEP_EXPLODE = 1;

		// END OF TUNING

		public int mStep;
		public int mDelay;
		public int mDelayCounter;
		public float mDegree;
		public float mDegreeAdd;
		public float mRadius;
		public OeFrameTimer mTimerExplode;

		public FdThingObjectSpaceSpikeExploder() : base()
		{
			mTimerExplode = new OeFrameTimer();

			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
			Get_Kit().mPermIsPushingDisabled = true;
			Get_Kit().mCallbackOnHit = CallbackOnHit;
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			if (mStep == STEP_IDLE)
			{
				Do_DrawLineOfSight(spriteBatch, 0f, 0f, false, 0);
			}
		}

		/// <summary>
		/// The alarm image and sound play only on the first switch to exploding, so repeated hits
		/// neither replay them nor reset the timer.
		/// </summary>
		public void CallbackOnHit(object o)
		{
			if (mStep != STEP_EXPLODE)
			{
				Do_SetImage(0, 1);
				Do_PlaySound(STR_OBJECT_SPIKE_EXPLODER_ALARM);
			}

			mStep = STEP_EXPLODE;
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			mStep = STEP_IDLE;

			mDelay = Get_SeededRandom().NextInt(10);
			mDelayCounter = 0;

			mDegree = 180f;
			mDegreeAdd = Get_TuningAsFloat("DEGREE");
			mRadius = Get_TuningAsFloat("RADIUS");

			Do_ResetFrameTimer(mTimerExplode, Get_TuningAsInt("FRAMES_TIME_TO_EXPLODE"));

			Get_Body().mIgnoreBakedCollision = true;
			Get_Body().mType = COLLISION_BIT_ENEMY_SHOOT;
			Get_Body().mCannotBePushed = true;
			Do_SetIgnoringTransitionsJustDraw(true);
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

			switch (mStep)
			{
				case STEP_IDLE:
					// The counter only counts up to mDelay; after that the spike circles from 180
					// degrees at RADIUS, adding DEGREE each frame.
					if (mDelayCounter >= mDelay)
					{
						Do_MoveCircle(this, mDegree, 0f, mRadius);
						mDegree += mDegreeAdd;
					}
					else
                    {
						mDelayCounter++;
					}

					if (Get_DistanceToPlayer() < Get_TuningAsInt("DETONATION_DISTANCE") &&
						Is_InLineOfSightWithPlayer())
					{
						Do_SetImage(0, 1);
						Do_PlaySound(STR_OBJECT_SPIKE_EXPLODER_ALARM);

						mStep = STEP_EXPLODE;
					}
					break;
				case STEP_EXPLODE:
					Do_MoveCircle(this, mDegree, 0f, mRadius);
					mDegree += mDegreeAdd;

					// This is checked before mTimerExplode.Update in the same frame; the aggro
					// ring is skipped during the escape sequence.
					if (mTimerExplode.mCurrentFrame == 0 && Get_TuningAsInt("SHOOTS_AGGRO_BULLETS") == 1
						&& Get_FdExtension().IsEscapeSequence() == false)
					{
						Do_PlaySound(STR_GEN_ENEMY_SHOT_WEAK);
						Do_AddParticle(STR_PARTICLE_GENERAL_ENEMY_MGUN_FLASH, Get_X(), Get_Y());
						Do_Shoot360(Get_TuningAsInt("NUMBER_OF_AGGRO_BULLETS"), Get_TuningAsFloat("SPEED_AGGRO_BULLETS"), 0f);
					}

					if (mTimerExplode.Update())
					{
						Do_PlaySound(STR_GEN_EXPLOSION_MINOR);
						Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
						bool isAggro = false;
						// During the escape sequence only this final ring fires, and its bullets
						// are aggro.
						if(Get_FdExtension().IsEscapeSequence() == true)
                        {
							isAggro = true;
						}
						Do_Shoot360(STR_DEFAULT_ENEMY_BULLET, Get_TuningAsInt("NUMBER_OF_BULLETS"), Get_TuningAsFloat("SPEED_BULLET"), 0, 0, 0, false, isAggro);
						Do_Explode();
					}

					break;
			}

			// Runs the kit set up in the constructor, which ignores gravity and pushing and routes
			// hits to CallbackOnHit.
			Do_UpdateKit();
		}
	}
}
