/*
 * A floor hazard that loops through four timed steps: off, warming up, on and cooling down, each
 * lasting a tuned number of frames. Its static body is enabled only in the on and cooling steps.
 */
using System;
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectElectricPlate : FdThing
	{
		public const int STEP_OFF = 0;
		public const int STEP_GOING_ON = 1;
		public const int STEP_ON = 2;
		public const int STEP_GOING_OFF = 3;

		public int mStep;
		/// <summary>
		/// Frames to wait before the cycle runs. While it counts down to zero, the step and its
		/// timers stay frozen.
		/// </summary>
		public int mDelay;

		public OeFrameTimer mTimerOff;
		public OeFrameTimer mTimerGoingOn;
		public OeFrameTimer mTimerOn;
		public OeFrameTimer mTimerGoingOff;

		public FdThingObjectElectricPlate()
			: base()
		{
			mTimerOff = new OeFrameTimer();
			mTimerGoingOn = new OeFrameTimer();
			mTimerOn = new OeFrameTimer();
			mTimerGoingOff = new OeFrameTimer();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			mStep = STEP_OFF;
			mDelay = 0;
			Do_ResetFrameTimer(mTimerOff, Get_TuningAsInt("FRAMES_OFF"));
			Do_ResetFrameTimer(mTimerGoingOn, Get_TuningAsInt("FRAMES_GOING_ON"));
			Do_ResetFrameTimer(mTimerOn, Get_TuningAsInt("FRAMES_ON"));
			Do_ResetFrameTimer(mTimerGoingOff, Get_TuningAsInt("FRAMES_GOING_OFF"));
			Get_Body().mType = 70;
			Get_Body().mIsDisabled = true;
			Get_Body().mIgnoreBullets = true;
			// The body ignores everything except the player, so the damage of 1 only ever reaches
			// the player.
			Get_Body().mIgnoreEverythingExceptPlayer = true;
			Get_Body().mIgnoreBakedCollision = true;
			Get_Body().mDamage = 1;
			Get_Body().mIsStatic = true;
			Do_SetBlendStateAdditive();
			Do_SetIgnoringTransitionsJustDraw(true);
		}

		public override void Do_Action()
		{
			base.Do_Action();
			if (mDelay > 0)
			{
				mDelay--;
			}
			else
			{
				switch (mStep)
				{
					default:
						break;
					case STEP_OFF:
						Get_Body().mIsDisabled = true;
						Do_SetImage(0, 0);
						if (mTimerOff.Update() == true)
						{
							mStep = STEP_GOING_ON;
						}
						break;
					case STEP_GOING_ON:
						Get_Body().mIsDisabled = true;
						Do_SetImage(0, 1);
						if (mTimerGoingOn.Update() == true)
						{
							mStep = STEP_ON;
						}
						break;
					case STEP_ON:
						// A spark particle appears every third level frame while on, and every
						// fifteenth level frame while cooling down.
						if (Is_LevelFrameCountModulo(3, 0) == true)
						{
							Do_AddParticle("ELECTRICPLATESPARK");
						}
						Get_Body().mIsDisabled = false;
						Do_SetImage(0, 2);
						if (mTimerOn.Update() == true)
						{
							mStep = STEP_GOING_OFF;
						}
						break;
					// No image is set here, so the on image stays up while the body is still
					// enabled.
					case STEP_GOING_OFF:
						if (Is_LevelFrameCountModulo(15, 0) == true)
						{
							Do_AddParticle("ELECTRICPLATESPARK");
						}
						Get_Body().mIsDisabled = false;
						if (mTimerGoingOff.Update() == true)
						{
							mStep = STEP_OFF;
						}
						break;
				}
			}
		}
	}
}
