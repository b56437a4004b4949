/*
 * A collectible core that spawns blinking, starts idling and pulsing, and ends the stage when the
 * player touches it. Do_JustStarted resets state, arms three frame timers and sets the body to
 * ignore all collision. Do_Action then drives everything from those timers: the blink phase ends
 * and the core opens, the chime timer builds up to a repeating heartbeat, and the uncollectable
 * timer finally turns collision on. Only after that can CollidedWithBody see the player, hide the
 * sprite, mark the core collected and send the extension to its clear state.
 */
using System;
using Microsoft.Xna.Framework;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectCore : FdThing
	{
		public const int STEP_IDLE = 0;
		public const int STEP_COLLECTED = 1;

		public int mStep;
		public int mWhichCore;
        public int mChimeCount;
        public bool mIsDoneSpawnBlinking;
		public bool mIsCollected;
        public bool mCanChime;
        public OeFrameTimer mTimerChime;
        public OeFrameTimer mTimerSpawnBlinkingPhase;
        public OeFrameTimer mTimerUncollectable;

        /// <summary>
        /// Settings key for the core's look; it defaults to "0".
        /// </summary>
        protected string SETTINGS_INT_WHICH_CORE = "INT_WHICH_CORE";

		public FdThingObjectCore() : base()
		{
			// The kit must exist before Get_Kit is used on the next line; gravity is turned off so
			// the core hovers in place.
			this.Do_InitKit();
			this.Get_Kit().mPermIsIgnoringGravity = true;


            this.mTimerChime = new OeFrameTimer();
            this.mTimerSpawnBlinkingPhase = new OeFrameTimer();
            this.mTimerUncollectable = new OeFrameTimer();

            // Registers the default here so Get_SettingToInt in Do_JustStarted always finds a
            // value for this key.
            this.Do_InitSetting(this.SETTINGS_INT_WHICH_CORE, "0");
        }

        public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical)
        {
            // Guards against a second pickup: once the step is STEP_COLLECTED, later contacts do
            // nothing, so the particles and GoToClearState run once.
            if (this.mStep != FdThingObjectCore.STEP_COLLECTED)
            {
                // Only the player's own body collects the core; any other body touching it is
                // ignored.
                if (body2 == this.Get_Player().Get_Body())
                {
                    this.Do_SetDrawDisabled(true);
                    this.mStep = FdThingObjectCore.STEP_COLLECTED;
                    this.Do_AddParticles("GENCOREGETSPARKLES", 400);
                    this.Get_FdExtension().GoToClearState();
                }
            }
        }

        public override void Do_JustStarted()
		{
			base.Do_JustStarted();

            this.mStep = FdThingObjectCore.STEP_IDLE;
            this.mWhichCore = this.Get_SettingToInt(this.SETTINGS_INT_WHICH_CORE);
            this.mChimeCount = 0;
            this.mIsDoneSpawnBlinking = false;
            this.mIsCollected = false;
            this.mCanChime = false;

            // Chime fires after 120 frames, the blink phase ends at 180, and collision turns on at
            // 240, so the core cannot be grabbed until after it has opened.
            this.Do_ResetFrameTimer(this.mTimerChime, 120);
            this.Do_ResetFrameTimer(this.mTimerSpawnBlinkingPhase, 180);
            this.Do_ResetFrameTimer(this.mTimerUncollectable, 240);

            // The body acts as a non-pushable bullet-type trigger that bullets pass through; the
            // contact handler is wired here.
            this.Get_Body().mType = 0;
            this.Get_Body().mCannotBePushed = true;
            this.Get_Body().mIgnoreBullets = true;
            this.Get_Body().mIsBullet = true;
            this.Get_Body().mUsesSmallerHurtbox = true;
            this.Get_Body().mCollideWithBody = this.CollidedWithBody;
            // Starts with collision off; Do_Action clears this flag when mTimerUncollectable
            // fires, and only then can CollidedWithBody run.
            this.Get_Body().mIgnoreAllCollision = true;
            // Applies the look read from settings above, so the image is set before the first
            // Do_Action.
            this.WhichCore();
        }

        public void WhichCore()
        {
         // Maps the setting value to the matching image phase on the basic layer; a value that
         // matches no case leaves the current image unchanged.
         switch(this.mWhichCore)
            {
                case FdSpriteObjectCore.IMAGE_BIG: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_BIG); break;
                case FdSpriteObjectCore.IMAGE_GREEN: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_GREEN); break;
                case FdSpriteObjectCore.IMAGE_RED: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_RED); break;
                case FdSpriteObjectCore.IMAGE_TEAL: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_TEAL); break;
                case FdSpriteObjectCore.IMAGE_PURPLE: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_PURPLE); break;
                case FdSpriteObjectCore.IMAGE_GOLD: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_GOLD); break;
                case FdSpriteObjectCore.IMAGE_KEY: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_KEY); break;
                case FdSpriteObjectCore.IMAGE_SKULL: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_SKULL); break;
                case FdSpriteObjectCore.IMAGE_TIME: this.Do_SetImage(FdSpriteObjectCore.LAYER_BASIC, FdSpriteObjectCore.IMAGE_TIME); break;
            }
        }

        public override void Do_Action()
		{
			base.Do_Action();

            switch (this.mStep)
            {
                case FdThingObjectCore.STEP_IDLE:

                    // All idle behaviour lives under STEP_IDLE; after collection no case matches,
                    // so only base.Do_Action runs.
                    this.Do_IdleCircle(0.1f, false, true, 2);

                    // While the blink timer still reads frame 0, the spawn animation speed and
                    // sound are set at the start of the spawn.
                    if (this.mTimerSpawnBlinkingPhase.mCurrentFrame == 0 && !this.mIsDoneSpawnBlinking)
                    {
                        this.Do_SetAnimationTimeLimit(FdSpriteObjectCore.LAYER_BASIC,
                        this.Get_CurrentImagePhase(FdSpriteObjectCore.LAYER_BASIC), 15);
                        this.Do_PlaySound("objectCoreSpawn");
                    }

                    if (!this.mIsDoneSpawnBlinking)
                    {
                        // Toggles visibility by a modulo of 5 for the whole blink phase.
                        this.Do_SetDrawDisabledByModuloOverHalf(5);
                    }

                    // Sparkles start only after the blink phase, once every 5 level frames.
                    if (this.Is_LevelFrameCountModulo(5, 0) && this.mIsDoneSpawnBlinking)
                    {
                        this.Do_AddParticle("GENKEYSPARKLE", this.Get_X(), this.Get_Y() - 10);
                    }
                    if (this.mTimerSpawnBlinkingPhase.Update())
                    {
                        this.Do_SetDrawDisabled(false);
                        // Every core plays the open sound except the skull, time and key images;
                        // the mIsDoneSpawnBlinking check keeps it from playing again.
                        if (this.mIsDoneSpawnBlinking == false && this.Get_CurrentImagePhase(FdSpriteObjectCore.LAYER_BASIC) != FdSpriteObjectCore.IMAGE_SKULL &&
                          this.Get_CurrentImagePhase(FdSpriteObjectCore.LAYER_BASIC) != FdSpriteObjectCore.IMAGE_TIME &&
                          this.Get_CurrentImagePhase(FdSpriteObjectCore.LAYER_BASIC) != FdSpriteObjectCore.IMAGE_KEY)
                        { this.Do_PlaySound("objectCoreOpen"); }
                        this.mIsDoneSpawnBlinking = true;
                        // After opening, the animation time limit drops from 15 to 4.
                        this.Do_SetAnimationTimeLimit(FdSpriteObjectCore.LAYER_BASIC,
                        this.Get_CurrentImagePhase(FdSpriteObjectCore.LAYER_BASIC), 4);

                    }

                    // Once the heartbeat is active, a camera shake lands at frame 15 of the chime
                    // timer, adding to the one played when the timer fires.
                    if (this.mTimerChime.mCurrentFrame == 15 && this.mCanChime)
                    {
                        this.Do_AddCameraShake(10, 0, 1, 0, 1);
                    }
                    if (this.mTimerChime.Update())
                    {
                        // The count only rises while chiming is off. The first three firings count
                        // 1, 2 and 3, and the third sets mCanChime. After that the count stays at
                        // 3.
                        if(!this.mCanChime)
                        {
                            this.mChimeCount++;
                        }
                        if(this.mChimeCount == 3)
                        {
                            this.mCanChime = true;
                        }


                        // Because mCanChime is set earlier in the same block, the third firing
                        // already shakes the camera and plays the heartbeat.
                        if (this.mCanChime == true)
                        {
                            this.Do_AddCameraShake(10, 0, 1, 0, 1);
                            this.Do_PlaySound("objectCoreHeartBeat");
                        }
                    }
                    if(this.mTimerUncollectable.Update())
                    {
                        // Turns contact on so CollidedWithBody can start to receive the player.
                        this.Get_Body().mIgnoreAllCollision = false;
                    }
                    break;
            }

		}

	}
}
