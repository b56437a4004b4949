/*
 * Runs the end-of-mission grading screen. Setup turns the mission's damage and missed-par counters
 * into ranks from 0 (D) to 4 (S), adds a bonus score based on rank, and fills parallel label and
 * value lists with eight rows. It also records the rank, grants achievements and saves. Update
 * then reveals those rows one timer tick at a time, playing a sound for each, and reports
 * completion once all are shown and the player presses a proceed input. DrawHud reads the same
 * counter to draw only the revealed rows over a dimmed screen. Setup must run before each grading,
 * since it resets the counter and rebuilds the lists that Update and DrawHud both index.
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
	//						FdStateGrading								//
	//##################################################################//
	class FdStateGrading
	{
		#region Variables
		/// <summary>
		/// Row labels, kept index-aligned with _mListGraderStringsResults: Setup appends to both in
		/// the same order, so row i's label and value share an index.
		/// </summary>
		private OeList<string> _mListGraderStringsTypes;
		private OeList<string> _mListGraderStringsResults;
		private OeFrameTimer _mTimerGrader;//Incremeneter for the grade display
		private OeFrameTimer _mTimerGraderGoAway;//timer before player can go away from the grade after it finishes
		/// <summary>
		/// DrawHud shows row i only when this exceeds i. It jumps to 99 and then 100 once the
		/// total-rank row is reached or skipped, which puts it past every row.
		/// </summary>
		private int _mGraderCounter;//Total counter for the grade display

		/// <summary>
		/// Shared overlay colour for the full-screen rectangle that DrawHud draws before any text.
		/// </summary>
		private static OeColor _mDimColor = new OeColor(OeColor.BLACK, 200);

		/// <summary>
		/// Each entry runs from 0 (D) to 4 (S); index 2 is the truncated average of the other two.
		/// </summary>
		private int[] _mGraderRanks;//The ranks for damage, missed par, and totalres
		private FdMapExtension _mExtension;
		private bool _mIsFirstSound;
		/// <summary>
		/// Count of updates to wait before the first row appears. Setup restores neither this nor
		/// _mIsFirstSound, so the 60-update wait applies only to this object's first grading; later
		/// gradings pace every row on _mTimerGrader.
		/// </summary>
		private int _mFirstSoundDelay;
		/// <summary>
		/// Accumulated vertical bob for the proceed prompt, advanced every Update from
		/// _mIdleDegree.
		/// </summary>
		private float _mIdleOffsetY;
		private int _mIdleDegree;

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
		/// FdStateGrading constructor, requires some initialization before anything
		/// </summary>
		public FdStateGrading(FdMapExtension extension)
		{
			_mExtension = extension;
			_mGraderRanks = new int[3];
			// Reveal pace: Update shows one more row each time this timer reports true.
			_mTimerGrader = new OeFrameTimer(45);
			_mTimerGraderGoAway = new OeFrameTimer(300);
			_mListGraderStringsTypes = new OeList<string>();
			_mListGraderStringsResults = new OeList<string>();

			_mAnimation = new OeAnimation("menuGradingMissionComplete_00", 12);
			_mAnimation.SetIsLoopingDisabled(true);

			_mIsFirstSound = true;
			_mFirstSoundDelay = 60;
		}
		#endregion

		//===========//
		// Functions //
		//===========//
		#region Functions
		/// <summary>
		/// Update the FdStateGrading FSM
		/// Returns TRUE when the FSM is completed
		/// Should not be called again after returning TRUE until new setup()
		/// </summary>
		/// <returns>Returns TRUE when FSM is completed.</returns>
		public bool Update()
		{
			_mIdleOffsetY += FdGlobals.GetMenuTextIdleOffsetY(_mIdleDegree);
			_mIdleDegree += FdGlobals.GetMenuTextIdleDegree();

			_mAnimation.Update();

			bool isSkip = false;

			//Check for input
			bool isStart = OeInput.KEY_ESCAPE.IsTapped() ||
						   OeInput.Instance().GetPlayerAction("GAME_START").IsTapped();
			OeInputPlayer player = OeInput.Instance().GetPlayer(0);
			// Skip is any of these: Escape tapped, GAME_START tapped, or player 0 releasing
			// GAME_MENU_SELECT. It fast-forwards the reveal and, once everything is shown,
			// finishes the state.
			if(isStart || player.GetAction("GAME_MENU_SELECT").IsReleased())
			{
				isSkip = true;
			}


			//#############################//
			// Upon finishing grader display
			if(_mGraderCounter < _mListGraderStringsTypes.Count)
			{
				bool isDoTimer = false;
				// The first reveal waits on the countdown instead of the timer; the update on
				// which the countdown is already zero reveals row 0 at once.
				if(_mIsFirstSound)
				{
					if(_mFirstSoundDelay <= 0)
					{
						_mIsFirstSound = false;
						isDoTimer = true;
					}
					else
					{
						_mFirstSoundDelay--;
					}
				}
				else if(_mTimerGrader.Update() == true)
				{
					isDoTimer = true;
				}
				
				if(isDoTimer || isSkip)
				{
					// Reaching row 2 (the total-rank row), or skipping, jumps the counter so the
					// final increment leaves it at 100 and every remaining row appears at once.
					// Trace: tick 1 plays genGradeNormal and gives 1, tick 2 the same and gives 2,
					// tick 3 sets 99, plays the total-rank sound and leaves 100.
					if(_mGraderCounter == 2 || isSkip)//Skipped
					{
						_mGraderCounter = 99;
					}
					if(_mGraderCounter < 2)
					{
						OeAudioManager.Instance().PlaySound("genGradeNormal");
					}
					else
					{
						// A skip at any point also lands here, so the total-rank sound still plays
						// exactly once; a rank outside 0..4 plays nothing.
						if(_mGraderRanks[2] == 0)
						{
							OeAudioManager.Instance().PlaySound("genGradeD");
						}
						else if(_mGraderRanks[2] == 1)
						{
							OeAudioManager.Instance().PlaySound("genGradeC");
						}
						else if(_mGraderRanks[2] == 2)
						{
							OeAudioManager.Instance().PlaySound("genGradeB");
						}
						else if(_mGraderRanks[2] == 3)
						{
							OeAudioManager.Instance().PlaySound("genGradeA");
						}
						else if(_mGraderRanks[2] == 4)
						{
							OeAudioManager.Instance().PlaySound("genGradeS");
						}
					}
					_mGraderCounter++;//After all setnrences are up, increment once more
					//to stop increasing so no more sounds play
				}
			}
			//#######################//
			// Check for button press
			else//Ending
			{
				// The update that finishes the reveal returns false from the branch above, so
				// completion needs a later skip input or FdThingPlayer.DEBUG_IS_ROBOT set.
				if(isSkip || FdThingPlayer.DEBUG_IS_ROBOT == true)
				{
					return true;
				}
			}
			
			
			return false;
		}

		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			int w = OeConfigFile.ENGINE_INTERNAL_WIDTH;
			int h = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
			// Dims the whole internal resolution before the title and rows are drawn on top.
			OeDrawTool.DrawRectangle(spriteBatch, _mDimColor, 1, 0, 0, w, h, 0, false);			

			//Cool main title
			float x = OeConfigFile.ENGINE_INTERNAL_WIDTH / 2 + 28;
			float y = 24;
			_mAnimation.GetCurrentSheet().Draw(spriteBatch, OeColor.WHITE, 1, true, true, null, x, y);

			//Guy continue
			OeSheet sheet = FdGameStatus.GetPlayerContinueSheet();
			// The continue sheet flanks the title: the right copy at title x + 124, the left at
			// title x - 169.
			sheet.Draw(spriteBatch, OeColor.WHITE, 1, true, true, null, x + 128 - 4, y);
			sheet.Draw(spriteBatch, OeColor.WHITE, 1, true, true, null, x - 128 - 41, y);

			int y2 = 64;
			int sep = 24;
			for(int i = 0; i < _mListGraderStringsTypes.Count; i++)
			{
				// Only revealed rows are drawn. Rows stack 24 apart from y 64, so row 3 (Mission
				// Time) sits at 64 + 3*24 = 136.
				if(_mGraderCounter > i)
				{
					int tempY = y2 + i * sep;

					string strType = _mListGraderStringsTypes[i];
					spriteBatch.DrawString("game", strType, OeColor.WHITE, 1, w/8, tempY);
					spriteBatch.DrawString("game", ":", OeColor.WHITE, 1, w/2, tempY);

					OeColor drawColor = OeColor.WHITE;
					if(!FdGameStatus.IsArcadeMode())
					{
						// In Setup's order, index 4 is Total Time and 6 is Total Score. Outside
						// arcade mode they turn yellow on a new best time or high score. && binds
						// tighter than ||, so each flag pairs with its own row.
						if(i == 4 && FdGlobals.NEW_BEST_TIME ||
						   i == 6 && FdGlobals.NEW_HIGH_SCORE)
						{
							drawColor = OeColor.YELLOW;
						}
					}
					
					string str = _mListGraderStringsResults[i];
					spriteBatch.DrawString("game", str, drawColor, 1, w/2 + 16, tempY);

					// Only the three graded rows get a rank sheet at 3w/4: small for damage and
					// missed par, big for the total rank.
					if(i < 2)
					{
						GetRankSheet(_mGraderRanks[i], false).Draw(spriteBatch, OeColor.WHITE, 1, false, false,
							null, w/2 + w/4, tempY);
					}
					else if(i == 2)
					{
						GetRankSheet(_mGraderRanks[i], true).Draw(spriteBatch, OeColor.WHITE, 1, false, false,
							null, w/2 + w/4, tempY);
					}
					
				}
			}

			// Once every row is revealed, the new-record notices use the y of rows 6 and 7 (64 +
			// 24*6 = 208 and 64 + 24*7 = 232) at x 3w/4.
			if(_mGraderCounter >= _mListGraderStringsTypes.Count)
			{
				if(!FdGameStatus.IsArcadeMode())
				{
					if(FdGlobals.NEW_BEST_TIME)
					{
						spriteBatch.DrawString("game", "NEW BEST TIME!", OeColor.YELLOW, 1, w/4*3, y2 + sep*6);
					}
					if(FdGlobals.NEW_HIGH_SCORE)
					{
						spriteBatch.DrawString("game", "NEW HIGH SCORE!", OeColor.YELLOW, 1, w/4*3, y2 + sep*7);
					}
				}

				// Prompt sits 16 above the bottom edge and bobs by _mIdleOffsetY.
				FdGlobals.DrawStringsAndGlyph(spriteBatch, OeColor.WHITE, w/2, h-16 + _mIdleOffsetY, "6x6", "<PRESS ", "GAME_MENU_SELECT", " TO PROCEED>");
			}
		}//DrawHud
		#endregion

		#region Helpers
		/// <summary>
		/// Grants per-map achievements only for a total rank of 4. Level file names "0" to "4" each
		/// select a group of four. Difficulty d sets the first d+1 of the C, B, A and S entries, so
		/// difficulty 2 on map "3" sets DTYRANT C, B and A, and difficulty 3 or more sets all four.
		/// Any other file name sets nothing.
		/// </summary>
		public void HandleAchievements(int totalRank, int difficulty)
		{
			if(totalRank < 4)//Only an S rank earns achievements
			{
				return;
			}

			FdGameSaveData fdSave = _mExtension.GetFdSaveData();
			string mapName = _mExtension.GetMap().GetLevelData().GetFileName();
			if(mapName.Equals("0"))
			{
				fdSave.SetAchievement(ACHIEVEMENTS.DSTRIKE_C_RANK);
				if(difficulty > 0)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DSTRIKE_B_RANK);
				}
				if(difficulty > 1)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DSTRIKE_A_RANK);
				}
				if(difficulty > 2)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DSTRIKE_S_RANK);
				}
			}
			if(mapName.Equals("1"))
			{
				fdSave.SetAchievement(ACHIEVEMENTS.DINFERNO_C_RANK);
				if(difficulty > 0)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DINFERNO_B_RANK);
				}
				if(difficulty > 1)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DINFERNO_A_RANK);
				}
				if(difficulty > 2)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DINFERNO_S_RANK);
				}
			}
			if(mapName.Equals("2"))
			{
				fdSave.SetAchievement(ACHIEVEMENTS.DCITADEL_C_RANK);
				if(difficulty > 0)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DCITADEL_B_RANK);
				}
				if(difficulty > 1)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DCITADEL_A_RANK);
				}
				if(difficulty > 2)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DCITADEL_S_RANK);
				}
			}
			if(mapName.Equals("3"))
			{
				fdSave.SetAchievement(ACHIEVEMENTS.DTYRANT_C_RANK);
				if(difficulty > 0)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DTYRANT_B_RANK);
				}
				if(difficulty > 1)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DTYRANT_A_RANK);
				}
				if(difficulty > 2)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DTYRANT_S_RANK);
				}
			}
			if(mapName.Equals("4"))
			{
				fdSave.SetAchievement(ACHIEVEMENTS.DPLUNDER_C_RANK);
				if(difficulty > 0)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DPLUNDER_B_RANK);
				}
				if(difficulty > 1)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DPLUNDER_A_RANK);
				}
				if(difficulty > 2)
				{
					fdSave.SetAchievement(ACHIEVEMENTS.DPLUNDER_S_RANK);
				}
			}
		}


		#endregion

		//===========//
		// Accessors //
		//===========//
		#region Accessors
		public static OeSheet GetRankSheet(int rank, bool big)
		{
			// Maps rank 0..4 to the D, C, B, A and S sheet names, with big choosing the large
			// variant; a rank outside 0..4 leaves str null when it reaches GetSheet.
			// FdStateGradingFinal also calls this.
			string str = null;
			if(big)
			{
				switch(rank)
				{
				case 0:
					str = "menuGradingBigRankD";
					break;
				case 1:
					str = "menuGradingBigRankC";
					break;
				case 2:
					str = "menuGradingBigRankB";
					break;
				case 3:
					str = "menuGradingBigRankA";
					break;
				case 4:
					str = "menuGradingBigRankS";
					break;
				}
			}
			else
			{
				switch(rank)
				{
				case 0:
					str = "menuGradingRankD";
					break;
				case 1:
					str = "menuGradingRankC";
					break;
				case 2:
					str = "menuGradingRankB";
					break;
				case 3:
					str = "menuGradingRankA";
					break;
				case 4:
					str = "menuGradingRankS";
					break;
				}
			}
			return OeSheetManager.Instance().GetSheet(str);
		}
		#endregion

		//===========//
		// Mutators  //
		//===========//
		#region Mutators

		/// <summary>
		/// This should be called once prior to running this FSM again.
		/// </summary>
		public void Setup()
		{
			_mTimerGraderGoAway.Reset();
			_mTimerGrader.Reset();
			// With the counter at 0, every row stays hidden until Update ticks.
			_mGraderCounter = 0;//Start counting the grader counter back up


			// Each counter is read, capped at 99, then zeroed in the shared game status, so a
			// second Setup for the same mission would read 0 here.
			int damageTaken = FdGameStatus.Current().DAMAGE_TAKEN;
			damageTaken = OeMath.Min(damageTaken, 99);
			FdGameStatus.Current().DAMAGE_TAKEN = 0;//Since we are done with it...
			int parTimesMissed = FdGameStatus.Current().PAR_TIMES_MISSED;
			parTimesMissed = OeMath.Min(parTimesMissed, 99);
			FdGameStatus.Current().PAR_TIMES_MISSED = 0;
			int totalRank;
			int damageRank = -1;
			int timeRank = -1;
			// Damage bands: 0 gives 4, 1-4 gives 3, 5-12 gives 2, 13-24 gives 1, and 25 or more
			// gives 0.
			if(damageTaken == 0)
			{
				damageRank = 4;
			}
			else if(damageTaken <= 4)
			{
				damageRank = 3;
			}
			else if(damageTaken <= 12)
			{
				damageRank = 2;
			}
			else if(damageTaken <= 24)
			{
				damageRank = 1;
			}
			else
			{
				damageRank = 0;
			}

			// Par bands are tighter: 1-3 misses give 3, 4-6 give 2, and 7-12 give 1.
			if(parTimesMissed == 0)
			{
				timeRank = 4;
			}
			else if(parTimesMissed <= 3)
			{
				timeRank = 3;
			}
			else if(parTimesMissed <= 6)
			{
				timeRank = 2;
			}
			else if(parTimesMissed <= 12)
			{
				timeRank = 1;
			}
			else
			{
				timeRank = 0;
			}

			// Integer division truncates, so an overall S needs S in both. Example: 3 damage (rank
			// 3) with no missed par (rank 4) gives (3 + 4) / 2 = 3, an A.
			totalRank = (damageRank + timeRank) / 2;//Take avg

			_mGraderRanks[0] = damageRank;
			_mGraderRanks[1] = timeRank;
			_mGraderRanks[2] = totalRank;

			//Give score bonus for rank individually, if you get D -> nothing, S -> reward
			//for S being 1000000
			int bonusScore = -1;
			switch(totalRank)
			{
			case 0:
				bonusScore = 0;
				break;
			case 1:
				bonusScore = 100000;
				break;
			case 2:
				bonusScore = 200000;
				break;
			case 3:
				bonusScore = 500000;
				break;
			case 4:
				bonusScore = 1000000;
				break;
			}
			FdGameStatus status = FdGameStatus.Current();
			// The bonus is added before SCORE and LAST_SCORE are read below, so it counts in both
			// the Mission Score and Total Score rows.
			status.AddScore(bonusScore, false, false);
			


			//Damage, missed}par, overall rank, playtime, total time, mission score, total score
			_mListGraderStringsTypes.Clear();
			_mListGraderStringsResults.Clear();
			_mListGraderStringsTypes.Add("Damage Taken");
			_mListGraderStringsResults.Add(OeUtils.GetStringFromNumberWithZerosTens(damageTaken));

			_mListGraderStringsTypes.Add("Missed Par Times");
			_mListGraderStringsResults.Add(OeUtils.GetStringFromNumberWithZerosTens(parTimesMissed));

			_mListGraderStringsTypes.Add("Final Rank Bonus");
			_mListGraderStringsResults.Add("+" + bonusScore);

			int time = status.TIME;
			// Mission values are differences from the LAST_ snapshot, which then moves forward.
			// Example: TIME 5400 with LAST_TIME 3000 shows 2400 and leaves LAST_TIME at 5400.
			int lastTime = FdGameStatus.Current().LAST_TIME;
			FdGameStatus.Current().LAST_TIME = time;
			int missionTime = time - lastTime;
			_mListGraderStringsTypes.Add("Mission Time");
			_mListGraderStringsResults.Add(FdGameStatus.GetMissionTimeString(missionTime));

			_mListGraderStringsTypes.Add("Total Time");
			_mListGraderStringsResults.Add(FdGameStatus.Current().GetTimerString());

			int score = status.SCORE;
			int lastScore = FdGameStatus.Current().LAST_SCORE;
			FdGameStatus.Current().LAST_SCORE = score;
			int missionScore = score - lastScore;
			_mListGraderStringsTypes.Add("Mission Score");
			_mListGraderStringsResults.Add(FdGameStatus.GetMissionScoreString(missionScore));

			_mListGraderStringsTypes.Add("Total Score");
			_mListGraderStringsResults.Add(FdGameStatus.Current().GetScoreString(true));

			// Difficulties 0..3 get a label and anything else stays "?"; the raw value also sets
			// the achievement tiers in HandleAchievements.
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
			_mListGraderStringsTypes.Add("Difficulty");
			_mListGraderStringsResults.Add(difficultyString);



			// Records the total rank in the shared game status, after the bonus and rows are
			// built.
			FdGameStatus.Current().AddRank(totalRank);


			HandleAchievements(totalRank, difficulty);

			_mExtension.SaveScore();
		}//Setup
		#endregion

	}
	//##################################################################//
	//					End FdStateGrading								//
	//##################################################################//
	#endregion
}
