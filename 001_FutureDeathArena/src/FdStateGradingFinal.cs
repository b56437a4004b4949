/*
 * Runs the end-of-game grading screen, which reveals one icon per recorded mission rank, then the
 * overall rank with final time, score and difficulty. Update fixes the reveal limit on its first
 * call as the rank count plus one. It advances _mGraderCounter on each timer tick or skip and
 * keeps the map's things updating. DrawHud reads the same counter to decide what to show. Update
 * reports completion only on a skip input after every step is revealed.
 */
using System;//Math
using Microsoft.Xna.Framework;//Color
using Microsoft.Xna.Framework.Graphics;//GraphicsDevice
using AlreNo.Globals;//drawtool
using AlreNo.Resources;//audiomanager
using AlreNo.Utils;//configfilezzz
using AlreNo.Input;//oeinput
using AlreNo.Collections;//OeList

using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena
{
	#region Classes
	//##################################################################//
	//						FdStateGradingFinal								//
	//##################################################################//
	class FdStateGradingFinal
	{
		#region Variables
		private OeFrameTimer _mTimerGrader;//Incremeneter for the grade display
		/// <summary>
		/// DrawHud shows mission icon i once this exceeds i, and the overall block once it exceeds
		/// the rank count.
		/// </summary>
		private int _mGraderCounter;//Total counter for the grade display
		private float _mIdleOffsetY;
		private int _mIdleDegree;
		/// <summary>
		/// Mission rank count plus one extra step for the overall rank. It is fixed on the first
		/// Update and not recomputed, since _mIsSetup is only cleared in the constructor.
		/// </summary>
		private int _mGraderLimit;
		private bool _mIsSetup;

		private FdMapExtension _mExtension;

		private OeAnimation _mAnimation;
		#endregion
		
		//===========//
		// Statics   //
		//===========//
		#region Statics
		#endregion

		//===========//
		// Construct //
		//===========//
		#region Constructors
		/// <summary>
		/// FdStateGradingFinal constructor, requires some initialization before anything
		/// </summary>
		public FdStateGradingFinal(FdMapExtension extension)
		{
			_mIsSetup = false;
			_mExtension = extension;
			_mTimerGrader = new OeFrameTimer(45);


			_mAnimation = new OeAnimation("menuGradingGameComplete_00", 12);
			_mAnimation.SetIsLoopingDisabled(true);
		}
		#endregion

		//===========//
		// Functions //
		//===========//
		#region Functions
		/// <summary>
		/// Update the FdStateGradingFinal FSM
		/// Returns TRUE when the FSM is completed
		/// Should not be called again after returning TRUE until new setup()
		/// </summary>
		/// <returns>Returns TRUE when FSM is completed.</returns>
		public bool Update()
		{
			_mIdleOffsetY += FdGlobals.GetMenuTextIdleOffsetY(_mIdleDegree);
			_mIdleDegree += FdGlobals.GetMenuTextIdleDegree();

			if(_mIsSetup == false)
			{
				// Example: with 3 recorded ranks the limit is 4. Ticks at counter 0, 1 and 2
				// reveal the mission icons with genGradeNormal, and the tick at 3 plays the
				// overall-rank sound and reaches 4.
				_mGraderLimit = FdGameStatus.Current().AmountOfRanks() + 1;//Try Again
				_mIsSetup = true;
			}

			// Things keep updating behind the screen on every frame, including while the reveal
			// runs.
			_mExtension.GetMap().UpdateThings();

			_mAnimation.Update();

			bool isSkip = false;

			//Check for input
			bool isStart = OeInput.KEY_ESCAPE.IsTapped() ||
						   OeInput.Instance().GetPlayerAction("GAME_START").IsTapped();
			OeInputPlayer player = OeInput.Instance().GetPlayer(0);
			if(isStart || player.GetAction("GAME_MENU_SELECT").IsReleased())
			{
				isSkip = true;
			}

			//Upon finishing grader display
			if(_mGraderCounter < _mGraderLimit)
			{
				// There is no first-sound countdown here, unlike FdStateGrading; the first icon
				// waits on the timer like the rest.
				if(_mTimerGrader.Update() == true || isSkip)
				{
					if(isSkip == true)
					{
						// Skip moves straight to the limit, so the overall-rank sound still plays
						// once and the counter ends at limit + 1.
						_mGraderCounter = _mGraderLimit;
					}

					//Play the sound as usual
					if(_mGraderCounter < _mGraderLimit - 1)
					{
						OeAudioManager.Instance().PlaySound("genGradeNormal");
					}
					else
					{
						//+1 so you cant skip
						switch(FdGameStatus.Current().GetCurrentRank())
						{
						case 0:
							OeAudioManager.Instance().PlaySound("genGradeD");
							break;
						case 1:
							OeAudioManager.Instance().PlaySound("genGradeC");
							break;
						case 2:
							OeAudioManager.Instance().PlaySound("genGradeB");
							break;
						case 3:
							OeAudioManager.Instance().PlaySound("genGradeA");
							break;
						case 4:
							OeAudioManager.Instance().PlaySound("genGradeS");
							break;
						}
					}
					_mGraderCounter++;//After all setnrences are up, increment once more
					//to stop increasing so no more sounds play
				}
			}
			//Check for button press
			else//Ending
			{
				// Completion needs a new skip input after the last step; there is no
				// DEBUG_IS_ROBOT bypass here.
				if(isSkip)
				{
					return true;
				}
			}
			
			
			return false;
		}


		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			OeListInt ranks = FdGameStatus.Current().GetRanks();
			int w = OeConfigFile.ENGINE_INTERNAL_WIDTH;
			int h = OeConfigFile.ENGINE_INTERNAL_HEIGHT;

			//Cool main title
			float x = OeConfigFile.ENGINE_INTERNAL_WIDTH / 2;
			float y = 32;
			_mAnimation.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 1, true, true, null, x, y);

			//Guy continue
			OeSheet sheet = FdGameStatus.GetPlayerContinueSheet();
			// Here the continue sheets sit symmetrically, 128 to either side of the centred title.
			sheet.Draw(spriteBatch, OeColor.WHITE, 1, true, true, null, x + 128, y);
			sheet.Draw(spriteBatch, OeColor.WHITE, 1, true, true, null, x - 128, y);



			float bogusTextXPos = (w / 2) - 48;
			string font = "motorwerk";
			int yo = -12;
			// _mGraderCounter starts at 0 and only grows, so the header is drawn from the first
			// frame.
			if(_mGraderCounter >= 0)
			{
				//missions ranks
				spriteBatch.DrawString(font, "MISSION RANKS :", OeColor.GRAY, 1, bogusTextXPos, 64 + yo, OeAlign.CENTER, OeAlign.CENTER);
			}
			//Draw stuff after that
			if(_mGraderCounter > ranks.Count)//ask count for ranks, not ranks!
			{
				// The overall block appears only after the final step. Its layout runs down from y
				// 128, and yo shifts all of its text up by 12.
				float hPos = 128f;

				//overall rank
				spriteBatch.DrawString(font, "OVERALL RANK :", OeColor.GRAY, 1, bogusTextXPos, hPos + yo, OeAlign.CENTER, OeAlign.CENTER);
				FdStateGrading.GetRankSheet(FdGameStatus.Current().GetCurrentRank(), true).Draw(spriteBatch, OeColor.WHITE, 1, false, false,
					null, w/2 + 64 + 8, hPos - 32 + yo);//overshoot star image hack adding 8
				

				//Total time
				float step = 20f;
				// Rows below the overall rank: time at 192, score at 212 and difficulty at 232,
				// before the -12 offset.
				hPos += 64;
				spriteBatch.DrawString(font, "FINAL TIME :", OeColor.GRAY, 1, bogusTextXPos - 24f, hPos+yo, OeAlign.CENTER, OeAlign.CENTER);
				// The value turns yellow on NEW_BEST_TIME; unlike FdStateGrading, there is no
				// arcade-mode check here.
				spriteBatch.DrawString(font,
									   FdGameStatus.Current().GetTimerString(),
									   FdGlobals.NEW_BEST_TIME ? OeColor.YELLOW : OeColor.WHITE,
									   1, bogusTextXPos + 96f - 24f, hPos + yo, OeAlign.LEFT, OeAlign.CENTER);//96 max text size after 12[:]42[.]69 ( 1.6 * 12 + 3.2 + 1.6 * 2 + 3.2 + 1.6 + 3.2 + 1.6 * 2 )
				//----------
				//Total score
				hPos += step;
				spriteBatch.DrawString(font, "FINAL SCORE :", OeColor.GRAY, 1, bogusTextXPos - 24f + 3f - 12f, hPos+yo, OeAlign.CENTER, OeAlign.CENTER);
				spriteBatch.DrawString(font,
									   FdGameStatus.Current().GetScoreString(true),
									   FdGlobals.NEW_HIGH_SCORE ? OeColor.YELLOW : OeColor.WHITE,
									   1, bogusTextXPos - 4f - 24f + 4f + 96f, hPos+yo, OeAlign.LEFT, OeAlign.CENTER);
				//----------
				//Difficulty
				hPos += step;
				int difficulty = OeTuningManager.DIFFICULTY;
				string difficultyString = "?";
				switch(difficulty)
				{
				case 0:
					difficultyString = "EASY";
					break;
				case 1:
					difficultyString = "NORMAL";
					break;
				case 2:
					difficultyString = "HARD";
					break;
				case 3:
					difficultyString = "VERY HARD";
					break;
				}
				spriteBatch.DrawString(font, "DIFFICULTY :", OeColor.GRAY, 1, bogusTextXPos - 16f + 7f -12f, hPos+yo, OeAlign.CENTER, OeAlign.CENTER);
				spriteBatch.DrawString(font,
									   difficultyString,
									   OeColor.GRAY,
									   1, bogusTextXPos - 4f - 24f + 4f + 96f, hPos+yo, OeAlign.LEFT, OeAlign.CENTER);
				//----------
				FdGlobals.DrawStringsAndGlyph(spriteBatch, OeColor.WHITE, w/2, h-30 + _mIdleOffsetY, "6x6", "<PRESS ", "GAME_MENU_SELECT", " TO RETURN TO MAIN MENU>");


				// The record notices share the prompt's row, h-28, at w/12*2 - 8 and w/12*10 + 4,
				// about one sixth and five sixths across.
				int shittyY = h-30 + 2;
				if(FdGlobals.NEW_BEST_TIME)
				{
					spriteBatch.DrawString("6x6", "NEW BEST TIME!", OeColor.YELLOW, 1, w/12*2 - 8, shittyY, OeAlign.CENTER, OeAlign.CENTER);
				}
				if(FdGlobals.NEW_HIGH_SCORE)
				{
					spriteBatch.DrawString("6x6", "NEW HIGH SCORE!", OeColor.YELLOW, 1, w/12*10 + 4, shittyY, OeAlign.CENTER, OeAlign.CENTER);
				}
			}

			//Ranks
			for(int i = 0; i < _mGraderLimit; i++)
			{
				if(_mGraderCounter > i)
				{
					// The loop runs up to the limit but stops at the rank count, so the extra
					// overall-rank step draws no icon.
					if(i >= ranks.Count)
					{
						break;
					}
					int size = 30;
					int total = size * ranks.Count;
					// Icons are 30 apart and centred as a group. With 5 ranks the total is 150, so
					// icon 0 starts at w/2 - 75 and icon 4 at w/2 + 45.
					int sx = OeConfigFile.ENGINE_INTERNAL_WIDTH / 2 - (total / 2) + (size * i);
					int sy = 80;

					FdStateGrading.GetRankSheet(ranks[i], false).Draw(spriteBatch, OeColor.WHITE, 1, false, false,
						null, sx, sy + yo);
				}

			}
		}//DrawHud
		#endregion

		#region Helpers
		#endregion

		//===========//
		// Accessors //
		//===========//
		#region Accessors
		#endregion

		//===========//
		// Mutators  //
		//===========//
		#region Mutators
		#endregion

	}
	//##################################################################//
	//					End FdStateGradingFinal								//
	//##################################################################//
	#endregion
}
