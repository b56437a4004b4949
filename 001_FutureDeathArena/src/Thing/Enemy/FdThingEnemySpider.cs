/*
 * Hanging enemy that moves up and down on a drawn thread and shoots on a timer. Do_JustStarted
 * starts the shot timer at half its limit. Do_Action reverses vertical direction on a Y collision,
 * fires NUMBER_OF_SHOTS bullets through Do_Shoot360 when the timer fires, and moves by MOVE_SPEED
 * along mDirectionY.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySpider : FdThing
	{
		public const int STEP_HANG       = 0;

		/// <summary>
		/// One colour shared by every spider for the thread, built once in the static constructor.
		/// </summary>
		public static OeColor mColor;

		static FdThingEnemySpider()
		{
			mColor = new OeColor(OeColor.WHITE, 128);
		}
		public int mStep;
		public int mDirectionX;
		public int mDirectionY;
		public float mAccel;
		public bool mIsHitching;

		public OeFrameTimer mTimer;

		public FdThingEnemySpider()
		{
			Do_InitKit();

			this.Get_Kit().mPermIsIgnoringGravity = true;

			this.mTimer = new OeFrameTimer();
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			if (this.mStep == STEP_HANG)
			{
				// The thread runs from 20 less than the start Y to the current Y. Initial Y 100
				// and Y 160 give height 80 and yi 120, the midpoint of the two.
				float height = this.Get_Y() - this.Get_InitialY() + 20;
				float xi = this.Get_X();
				float yi = this.Get_Y() - (height / 2);

				OeDrawTool.DrawRectangle(spriteBatch, mColor, 0.38f, (int)xi, (int)yi, 1, (int)height, 0f, true);
				this.Do_DrawLineOfSight(spriteBatch);
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			this.mStep           = STEP_HANG;

			this.mDirectionX     = this.Get_DirectionToPlayerX();
			this.mDirectionY     = 1;

			this.mAccel          = 0f;

			this.mIsHitching     = false;

			Do_ResetFrameTimer(this.mTimer, this.Get_TuningAsInt("FRAMES_SHOT_TIMER"));
			// Timer starts from half of FRAMES_SHOT_TIMER, for example frame 60 of a 120 limit.
			this.mTimer.mCurrentFrame = this.mTimer.mFrameLimit / 2;

			//.....//
			this.Do_SetAsEnemy();
		}

		public override void Do_Action()
		{
			base.Do_Action();

			this.Do_SendCreditsBroadcast(2);

			if (Is_CreditsSequence())
			{
				Do_SetFlipX(true);
 				this.Do_SetImage(0, 0);
 				return;
			}

			// Checked before moving, so a spider that touches a floor or ceiling heads the other
			// way on the same frame.
			if (this.Get_Kit().HasTouchedCollisionY())
				this.mDirectionY = -this.mDirectionY;

			//======================================================//
			switch (this.mStep)
			{
	 			//======================================================//
				case STEP_HANG:
 					//=======================//
					if (this.mTimer.Update(60))
					{
						this.Do_PlaySound("genEnemyShotWeak");

						//.. shoot some bullets
						float speed = this.Get_TuningAsFloat("SHOT_SPEED");
						Do_Shoot360(this.Get_TuningAsInt("NUMBER_OF_SHOTS"), speed, 45);
					}

					this.Do_Move(0f, this.mDirectionY * this.Get_TuningAsFloat("MOVE_SPEED"));
 					//=======================//
					break;
			}
			//======================================================//

			this.Do_UpdateKit();
		}
	}
}
