/*
 * A scripted ship placed 96 px left of the camera that moves toward a point 96 px past the
 * camera's right edge and completes on arrival. It only runs on difficulty 3 or higher when no
 * credits were used. Once its health falls below 5750, it flags the true final boss, turns
 * invincible and stops colliding. It then shakes, spawns explosions and flashes white while it
 * keeps moving off screen.
 */
using AlreNo.Resources;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySpaceFinalShip : FdThing
    {
		public const int STEP_GO_RIGHT = 0;
        public const int STEP_SHOOT = 1;
        public const int STEP_WAIT = 2;
        /// <summary>
        /// Reset once to 9999 frames and used as a running frame counter for the wait step's
        /// effects.
        /// </summary>
        public OeFrameTimer mTimer;

        public int mStep;
        public float mCameraOffset;
        /// <summary>
        /// Tracks which shader is active so each 5-frame tick swaps between the white flash and the
        /// normal shader.
        /// </summary>
        public bool mIsWhite;

        public FdThingEnemySpaceFinalShip()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            mTimer = new OeFrameTimer();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			// mStep 0 is STEP_GO_RIGHT.
			if(mStep == 0)
				Do_DrawLineOfSight(spriteBatch, 0, 0, false);
		}

        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);

            // A full-screen white flash while the wait timer's current frame is 5 or less.
            if(mStep == STEP_WAIT && mTimer.mCurrentFrame <= 5)
            	Do_DrawScreenFlash(spriteBatch, OeColor.WHITE);
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            // Hidden on reset; Do_JustStarted shows it again after moving it to its start
            // position.
            Do_SetDrawDisabled(true);
        }

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			mStep = 0;
			mCameraOffset = 0;
            mIsWhite = false;
			
			Do_ResetFrameTimer(mTimer, 9999);

            // Ignores baked level collision so it can travel across the level.
            Get_Body().mIgnoreBakedCollision = true;
            
            Do_SetAsEnemy();

            Get_Body().ForcePosition(Get_Camera().GetLeft() - 96, Get_InitialY());
            Do_SetDrawDisabled(false);

            // Completes right away below difficulty 3 or when any credits were used.
            if (OeTuningManager.DIFFICULTY < 3 || FdGameStatus.Current().CREDITS_USED > 0)
                Do_SetComplete();
		}

        /// <summary>
        /// Picks a random point inside the body rectangle, with left and top taken as center minus
        /// half the size. The particle gets a constant X speed equal to the scrolling speed so it
        /// drifts with the scroll.
        /// </summary>
        public void SpawnDeathParticle(string particle)
        {
            OeRectangle rect = Get_Body().GetRect();

            float w = rect.width;
            float h = rect.height;

            float centerX = rect.GetCenterX();
            float centerY = rect.GetCenterY();

            float left = centerX - (w / 2);
            float top  = centerY - (h / 2);

            float xx = left + (Get_SeededRandom().NextFloat() * w);
            float yy = top  + (Get_SeededRandom().NextFloat() * h);

            Do_AddParticle(particle, xx, yy).mConstant.x = Get_FdExtension().GetScrollingSpeed();
        }

		public override void Do_Action()
		{
            base.Do_Action();

            switch (mStep)
            {
                case STEP_GO_RIGHT:
                    Do_IdleCircle(0.1f, false, true, 2);

                    if (Get_Kit().mCurrentHealth < 5750)
                    {
                        Get_FdExtension().SetAsReachedTrueFinalBoss();

                        // Guard so the break sounds play once, on the first frame below the
                        // threshold.
                        if (!Get_Body().mIgnoreAllCollision)
                        {
                            Get_Body().mIgnoreAllCollision = true;
                            Do_PlaySound("miscEscapeShipBreak");
                            Do_PlaySound("genShatter");
                        }

                        Get_Kit().mIsInvincible = true;
                        Do_SetImage(0, 1);

                        mStep = STEP_WAIT;
                    }
                    else
                    {
                        mCameraOffset = Get_X() - Get_Camera().GetLeft();
                    }

                    break;

                case STEP_WAIT:
                    Do_IdleCircle(2, false, true, 4);

                    Do_RandomShake(2);

                    // Two explosions every 4th timer frame.
                    if (mTimer.mCurrentFrame % 4 == 0)
                    {
                        for (int i = 0; i < 2; i++)
                            SpawnDeathParticle("MEDFIREEXPLOSION");
                    }

                    // flash between white and original sprite at 5 frame intervals
                    if (mTimer.mCurrentFrame % 5 == 0)
                    {
                        if (!mIsWhite)
                        {
                            Do_SetShaderAsWhiteFlash();
                            mIsWhite = true;
                        }
                        else
                        {
                            Do_SetShader(null);
                            mIsWhite = false;
                        }
                    }

                    // Advanced after the effects read mCurrentFrame.
                    mTimer.Update();
                    break;
            }

            // move off the right side of the screen
            if (Do_MoveSomewhere(Get_Camera().GetRight() + 96, Get_InitialY(), Get_FdExtension().GetScrollingSpeed() + 1))
            {
                // This runs in every step at scrolling speed plus 1, so the ship gains on the
                // scroll by 1 per frame until it reaches its target.
                Do_SetComplete();
            }

            Do_UpdateKit();
        }
    }
}
