/*
 * Roller bar that idles until the ant's broadcast 16 or 18. It then enters a delay: it flips
 * direction, decides whether to shoot, and flashes white. After that it rolls along y at a speed
 * that rises by ACCEL each frame, firing rows of five bullets while shooting, until hitting level
 * collision sends it back to waiting.
 */
using AlreNo.Utils;
using AlreNo.ThingKit;
using AlreNo.Thing;
using AlreNo.Collision;
namespace FutureDeathArena.Thing.Mini
{
    class FdThingMiniAntRoller : FdThing
    {
        public const int STEP_WAITING = 0;
        public const int STEP_DELAY = 1;
        public const int STEP_ROLLING = 2;

        private const string SETTING_BLN_IS_VERTICAL = "BLN_IS_VERTICAL";

        // Update.
        public int mStep;
        /// <summary>
        /// Flipped at the start of each delay, so successive rolls alternate direction.
        /// </summary>
        public int mOrientation;
        public int mCounter;
        public float mVelocity;
        public bool mIsShooting;
        public bool mIsWhite;
        public OeFrameTimer mTimerDelay;

        public FdThingMiniAntRoller()
            : base()
        {
            this.mTimerDelay = new OeFrameTimer();

            Do_InitSetting(SETTING_BLN_IS_VERTICAL, "F");
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
            // Both broadcasts produce the same response, and they move the roller to the delay
            // step from any step, including while rolling.
            if (type == 16 || type == 18)
            {
                this.mStep = STEP_DELAY;
            }
        }

        /// <summary>
        /// Any hit on level collision shakes the camera, plays a thud and returns the roller to
        /// waiting. It stays there until the next broadcast.
        /// </summary>
        public bool ColliderCollision(int x, int y, int width, int height, int myDirectionX, int myDirectionY, int collisionBit, bool isVertical)
        {
            this.Do_AddCameraShake(6, 2, 2, 2, 2);
            this.Do_PlaySound("genThudBig");
            // Get back.
            this.mStep = STEP_WAITING;
            return true;
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            this.mStep = STEP_WAITING;
            this.mOrientation = OeConstants.POSITIVE;
            this.mCounter = 0;
            this.ResetVelocity();
            this.mIsShooting = false;
            this.mIsWhite = false;
            this.Do_ResetFrameTimer(this.mTimerDelay, this.Get_TuningAsInt("FRAMES_DELAY"));
            this.Do_SetImage(0, 0);
            // The body is 2 pixels smaller than 80 by 16 on each axis, giving 78 by 14.
            int diff = 2;
            this.Get_Body().SetWidth(80 - diff);
            this.Get_Body().SetHeight(16 - diff);
            this.Get_Body().mCollideWithCollision = new OeBody.ColliderCollision(ColliderCollision);
            this.Get_Body().mType = 70;
            this.Get_Body().mIgnoreBullets = true;

            this.Do_SetIgnoringTransitionsJustDraw(true);
        }

        public void ResetVelocity()
        {
            this.mVelocity = Get_TuningAsFloat("INITIAL_SPEED");
        }

        public override void Do_Action()
        {
            base.Do_Action();
            int bullet_frequency = Get_TuningAsInt("BULLET_FREQUENCY");
            switch (this.mStep)
            {
                default: break;
                case STEP_WAITING:
                    this.Do_SetImage(0, 0);
                    break;
                case STEP_DELAY:
                    // On the first delay frame the roller flips direction and shoots only if it is
                    // on the same side of the screen as the player and the bullet frequency is
                    // nonzero. The image is 4 or 2 when shooting and 3 or 1 when not, by
                    // direction.
                    if (this.mTimerDelay.mCurrentFrame == 0)
                    {
                        this.mOrientation = -this.mOrientation;
                        int offset = this.Get_Player().Is_OnRightSideOfScreen() ? 1 : -1;
                        if ((offset == -1 && !this.Is_OnRightSideOfScreen() && bullet_frequency != 0) || (offset == 1 && this.Is_OnRightSideOfScreen() && bullet_frequency != 0))
                        {
                            this.mIsShooting = true;
                            if (this.mOrientation == OeConstants.POSITIVE)
                            {
                                this.Do_SetImage(0, 4);
                            }
                            else
                            {
                                this.Do_SetImage(0, 2);
                            }
                        }
                        else
                        {
                            this.mIsShooting = false;
                            if (this.mOrientation == OeConstants.POSITIVE)
                            {
                                this.Do_SetImage(0, 3);
                            }
                            else
                            {
                                this.Do_SetImage(0, 1);
                            }
                        }
                    }

                    // While shooting, the white flash toggles on every even delay frame below 60:
                    // on at 0, off at 2, on at 4, and so on.
                    if (this.mIsShooting && this.mTimerDelay.mCurrentFrame < 60 && this.mTimerDelay.mCurrentFrame % 2 == 0)
                    {
                        if (!this.mIsWhite)
                        {
                            this.Do_SetShaderAsWhiteFlash();
                            this.mIsWhite = true;
                        }
                        else
                        {
                            this.Do_SetShader(null);
                            this.mIsWhite = false;
                        }
                    }

                    // Clears any flash still on at frame 60, so the roll starts unflashed.
                    if (this.mTimerDelay.mCurrentFrame == 60 && this.mIsWhite)
                    {
                        this.Do_SetShader(null);
                        this.mIsWhite = false;
                    }

                    if (this.mTimerDelay.Update())
                    {
                        // Speed and counter restart at 0, so the roll starts at rest and fires on
                        // its first frame, since 0 divided by any frequency leaves no remainder.
                        this.mVelocity = 0;
                        this.mCounter = 0;
                        this.mStep = STEP_ROLLING;
                    }
                    break;
                case STEP_ROLLING:
                    // The move uses the speed before this frame's increase. With ACCEL 0.5, the
                    // steps are 0, 0.5, 1.0 and so on.
                    this.Do_Move(0, this.mOrientation, mVelocity);

                    this.Do_SetShader(null);
                    this.mIsWhite = false;

                    // The check for a frequency above 0 keeps a zero or negative frequency from
                    // ever firing and avoids a modulo by zero.
                    if (bullet_frequency > 0 && this.mCounter % bullet_frequency == 0)
                    {
                        float speed = Get_TuningAsFloat("BULLET_SPEED");

                        // Five bullets spaced 16 pixels across the roller. With x at 40, the
                        // offsets are -32, -16, 0, 16 and 32, plus 2 on the right side or -3 on
                        // the left.
                        int x = this.Get_Width() / 2;

                        for (int multi = 0; multi < 5; multi++)
                        {
                            if (this.mIsShooting)
                            {
                                int offsetX = 0;

                                if (this.Is_OnRightSideOfScreen())
                                {
                                    offsetX = 2;
                                }
                                else
                                {
                                    offsetX = -3;
                                }

                                // The direction arguments are the reverse of the Do_Move
                                // direction, so bullets head opposite to the roll.
                                this.Do_ShootBullet(0, -this.mOrientation, speed, -(x) + 8 + 16 * multi + offsetX, 0);
                            }
                        }
                    }

                    this.mCounter++;
                    this.mVelocity += this.Get_TuningAsFloat("ACCEL");
                    break;
            }
        }
    }
}
