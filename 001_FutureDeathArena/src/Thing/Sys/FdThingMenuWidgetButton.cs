/*
 * A selectable menu button whose behaviour comes from string settings: the constructor registers
 * defaults and Do_JustStarted parses them into fields. On each WidgetAction the button updates its
 * lock state and drops any pending press when off screen. On the character-select action it spawns
 * a preview, then HandleStatus selects it on mouse hover and HandleAction arms it on a tap.
 * DoAction fires on release. Do_Draw and Do_DrawHud draw the label or key glyph, padlocks when
 * locked, and extra panels when selected (character notes, difficulty text, ranking info). mRect
 * is one shared rectangle that GetTouchRectangle refills on every call.
 */
namespace FutureDeathArena.Thing.Sys
{
	using Microsoft.Xna.Framework;
	using AlreNo.Collections;
	using AlreNo.Globals;
	using AlreNo.Input;
	using AlreNo.LevelData;
	using AlreNo.Resources;
	using AlreNo.Thing;
	using AlreNo.Utils;

	/// <summary>
	/// Button base class. Please override and extend this super class
	/// to make your widget! It is easy to pass information
	/// into this class through the settings variable!
	/// </summary>
	internal class FdThingMenuWidgetButton : FdThingMenuWidget
	{
		/// <summary>
		/// Setting keys are plain strings; the INT, STR and BLN prefixes match the parser
		/// Do_JustStarted applies (Get_SettingToInt, Get_Setting, Get_SettingToBooleanByChar).
		/// </summary>
		public const string SETTINGS_INT_BUTTON_ACTION = "INT_BUTTON_ACTION";

		public const string SETTINGS_STR_DATA = "STR_DATA";

		public const string SETTINGS_STR_DATA_2 = "STR_DATA_2";

		public const string SETTINGS_STR_DISPLAY_STRING = "STR_DISPLAY_STRING";

		public const string SETTINGS_BLN_IS_CENTERED_X = "BLN_IS_CENTERED_X";

		public const string SETTINGS_BLN_IS_CENTERED_Y = "BLN_IS_CENTERED_Y";

		public const string SETTINGS_STR_HELPER_STRING = "STR_HELPER_STRING";

		public const string SETTINGS_INT_LOCK_CONDITION = "INT_LOCK_CONDITION";

		public const string SETTINGS_INT_BUTTON_DIRECTION = "INT_BUTTON_DIRECTION";

		/// <summary>
		/// -1 for left, 1 for right.
		/// </summary>
		public int mButtonDirection;

		/// <summary>
		/// Unlock condition. -1 if unlocked.
		/// </summary>
		public int mLockCondition;

		/// <summary>
		/// What action the buttob will perform.
		/// </summary>
		public int mButtonAction;

		/// <summary>
		/// Pointer in button.
		/// </summary>
		public bool mIsInside;

		/// <summary>
		/// Left mouse select. Will only do 'mButtonAction'
		/// when armed if TRUE and you let go inside the button!
		/// </summary>
		public bool mIsArmedMouse;

		/// <summary>
		/// Right select. Will only do 'mButtonAction' when
		/// armed if TRUE. DOES NOT HAVE TO BE SELECTED!
		/// </summary>
		public bool mIsArmedController;

		/// <summary>
		/// TRUE if centered horizontally.
		/// </summary>
		public bool mIsCenteredX;

		/// <summary>
		/// TRUE if centered vertically.
		/// </summary>
		public bool mIsCenteredY;

		/// <summary>
		/// Used for drawing and checking bounds. 
		/// </summary>
		public OeRectangle mRect;

		/// <summary>
		/// Its meaning depends on mButtonAction: a difficulty or character index parsed as an int,
		/// or, for action 304, a player action name whose glyph is drawn.
		/// </summary>
		public string mDataOne;

		/// <summary>
		/// For action 304 this is parsed with ParseInt as the glyph index passed to
		/// GetGlyphRectangle; other actions here only forward it to DoAction.
		/// </summary>
		public string mDataTwo;

		/// <summary>
		/// What the text of the button says.
		/// </summary>
		public string mDisplayString;

		/// <summary>
		/// Drawn at the bottom of the screen while selected, unless it still holds the "NOT_SET"
		/// default or the button has the start-game action.
		/// </summary>
		public string mHelperString;

		public FdThingMenuWidgetButton() : base()
		{
			// A lock condition of "-1" falls to the default case of IsThisLocked, so a button is
			// unlocked unless a settings entry gives a value from 0 to 9.
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_INT_BUTTON_ACTION, "-1");
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_STR_DATA, "A");
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_STR_DATA_2, "B");
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_STR_DISPLAY_STRING, "NOT_SET");
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_BLN_IS_CENTERED_X, "F");
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_BLN_IS_CENTERED_Y, "F");
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_STR_HELPER_STRING, "NOT_SET");
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_INT_LOCK_CONDITION, "-1");
			base.Do_InitSetting(FdThingMenuWidgetButton.SETTINGS_INT_BUTTON_DIRECTION, "0");
			// Allocated once; GetTouchRectangle overwrites its fields in place instead of creating
			// a new rectangle.
			this.mRect = new OeRectangle();
			base.SetAsSelectable();
		}

		/// <summary>
		/// All fields are re-read from settings here, so values set on the thing after construction
		/// take effect only when it starts; arm and hover flags also start cleared.
		/// </summary>
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mButtonDirection = base.Get_SettingToInt(FdThingMenuWidgetButton.SETTINGS_INT_BUTTON_DIRECTION);
			this.mLockCondition = base.Get_SettingToInt(FdThingMenuWidgetButton.SETTINGS_INT_LOCK_CONDITION);
			this.mButtonAction = base.Get_SettingToInt(FdThingMenuWidgetButton.SETTINGS_INT_BUTTON_ACTION);
			this.mIsInside = false;
			this.mIsArmedMouse = false;
			this.mIsArmedController = false;
			this.mIsCenteredX = base.Get_SettingToBooleanByChar(FdThingMenuWidgetButton.SETTINGS_BLN_IS_CENTERED_X);
			this.mIsCenteredY = base.Get_SettingToBooleanByChar(FdThingMenuWidgetButton.SETTINGS_BLN_IS_CENTERED_Y);
			this.mRect.Reset();
			this.mDataOne = base.Get_Setting(FdThingMenuWidgetButton.SETTINGS_STR_DATA);
			this.mDataTwo = base.Get_Setting(FdThingMenuWidgetButton.SETTINGS_STR_DATA_2);
			this.mDisplayString = base.Get_Setting(FdThingMenuWidgetButton.SETTINGS_STR_DISPLAY_STRING);
			this.mHelperString = base.Get_Setting(FdThingMenuWidgetButton.SETTINGS_STR_HELPER_STRING);
			// Must run after mLockCondition is read above, because UpdateLock decides
			// selectability from it.
			this.UpdateLock();
		}

		/// <summary>
		/// Draws the arrow that shows what button is selected.
		/// </summary>
		public void DrawArrow(OeSpriteBatch spriteBatch, string text)
		{
			// The arrow is skipped while the map's current anchor is "SOUNDTEST".
			if (base.Get_Map().GetCurrentAnchor().Equals("SOUNDTEST"))
			{
				return;
			}
			OeSheet arrowSheet = OeSheetManager.Instance().GetSheet("menuHighlightArrow_00");
			// For action 304 the arrow is placed from the glyph width, not the text width.
			// Example: a glyph 16 wide gives 16 / 2 = 8, so the arrow sits at X - 18 and 5 pixels
			// above Y.
			if (this.mButtonAction == 304)
			{
				string playerActionName = this.mDataOne;
				int index = OeUtils.ParseInt(this.mDataTwo);
				int glyphWidth = (int)OeInput.Instance().GetPlayerAction(playerActionName).GetGlyphRectangle(index, OeConfigFile.ENGINE_DEFAULT_MENU_FONT).Width;
				arrowSheet.Draw(spriteBatch, OeColor.WHITE, 1f, false, false, null, base.Get_X() - (float)(glyphWidth / 2) - 10f, base.Get_Y() - 5f);
				return;
			}
			// Width is halved with integer division before the float cast, so 41 becomes 20. A
			// text width of 40 puts the arrow at X - 20 - 12 = X - 32.
			int width = OeDrawTool.GetBounds(text, OeConfigFile.ENGINE_DEFAULT_MENU_FONT).Width;
			arrowSheet.Draw(spriteBatch, OeColor.WHITE, 1f, false, false, null, base.Get_X() - (float)(width / 2) - 12f, base.Get_Y());
		}

		public void DrawLine(OeSpriteBatch spriteBatch)
		{
			// The underline is skipped on both the "CONTROLS_BINDING" and "SOUNDTEST" anchors; the
			// arrow is skipped only on the latter.
			if (base.Get_Map().GetCurrentAnchor().Equals("CONTROLS_BINDING") || base.Get_Map().GetCurrentAnchor().Equals("SOUNDTEST"))
			{
				return;
			}
			OeSheetManager sheetManager = OeSheetManager.Instance();
			OeSheet lineSheet = sheetManager.GetSheet("menuHighlightLine_00");
			lineSheet.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null, base.Get_X(), base.Get_Y() + 10f);
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
		}

		/// <summary>
		/// The ranking panel is drawn on the HUD pass, separate from the difficulty text in
		/// Do_Draw. Both appear only while a start-game button is selected.
		/// </summary>
		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);
			if (base.IsSelected())
			{
				if (this.mButtonAction == FdThingMenuWidgetButton.FDA_START_GAME)
				{
					this.DrawRankingInfo(spriteBatch);
				}
			}
		}

		/// <summary>
		/// Reads the stored best rank, score and time for the difficulty held in mDataOne. Any
		/// missing value is drawn as "N/A".
		/// </summary>
		public void DrawRankingInfo(OeSpriteBatch spriteBatch)
		{
			// Figure out what difficulty is
			int difficulty = OeUtils.TryParseInt(mDataOne);

			string whatMode = null;
			// The score lookup key is "ARCADE" in arcade mode, otherwise the first map of the
			// session. It is combined with the current player type, game mode and difficulty.
			if (FdGameStatus.IsArcadeMode())
			{
				whatMode = "ARCADE";
			}
			else
			{
				whatMode = FdGlobals.FIRST_MAP_IN_SESSION;
			}

			FdScoreSaveData dataDifficulty = GetFdExtension().GetFdSaveData().GetScoreData(whatMode, FdGameStatus.CURRENT_PLAYER_TYPE, FdGameStatus.CURRENT_GAME_MODE, difficulty);

			// These stay -1 when GetScoreData returns null, which makes every value below show
			// "N/A".
			int rank = -1;
			int score = -1;
			int time = -1;
			if (dataDifficulty != null)
			{
				rank = dataDifficulty.RANK;
				score = dataDifficulty.SCORE;
				time = dataDifficulty.TIME;
			}

			string font = OeConfigFile.ENGINE_DEFAULT_MENU_FONT;
			// Panel origin is (224, 112). Labels step down 16 at a time from there.
			int x = 32 * 7;
			int y = 16 * 7;

			spriteBatch.DrawString(font, "TOP SCORE :", OeColor.GRAY, 1f, (float)x, (float)y);
			string hold = "N/A";
			if (score >= 0)
			{
				hold = FdGameStatus.GetMissionScoreString(score);
			}

			// Pulls each value line up under its label. Example: the score value is drawn at y +
			// 16 - 6 = 122.
			int offsetWithTimeString = -6;

			spriteBatch.DrawString(font, hold, OeColor.WHITE, 1f, (float)x, (float)(y + 16) + offsetWithTimeString);
			spriteBatch.DrawString(font, "BEST TIME :", OeColor.GRAY, 1f, (float)x, (float)(y + 32));
			hold = "N/A";
			if (time >= 0)
			{
				hold = FdGameStatus.GetMissionTimeString(time);
			}
			spriteBatch.DrawString(font, hold, OeColor.WHITE, 1f, (float)x, (float)(y + 48) + offsetWithTimeString);

			spriteBatch.DrawString(font, "BEST RANK :", OeColor.GRAY, 1f, (float)x, (float)(y + 64));
			// A stored rank draws its rank sheet at (x + 64, y - 8) = (288, 104), higher than the
			// "N/A" text placed at y + 64.
			if (rank < 0)
			{
				spriteBatch.DrawString(font, "N/A", OeColor.WHITE, 1f, (float)(x + 64), (float)(y + 64));
			}
			else
			{
				FdStateGrading.GetRankSheet(rank, true).Draw(spriteBatch, OeColor.WHITE, 1f, false, false, null, (float)(x + 64), (float)(y - 8));
			}

			// Single-planet mode maps the session's first map "0" to "4" to a name. Other values
			// leave modeString null, and the header below is then skipped.
			string modeString = null;
			if (FdGameStatus.IsArcadeMode())
			{
				modeString = "ARCADE";
			}
			else if(FdGameStatus.IsSinglePlanetMode())
			{
				if (FdGlobals.FIRST_MAP_IN_SESSION.Equals("0"))
				{
					modeString = "AQUARIO";
				}
				else if (FdGlobals.FIRST_MAP_IN_SESSION.Equals("1"))
				{
					modeString = "FLOREAU";
				}
				else if (FdGlobals.FIRST_MAP_IN_SESSION.Equals("2"))
				{
					modeString = "BASSOR";
				}
				else if (FdGlobals.FIRST_MAP_IN_SESSION.Equals("3"))
				{
					modeString = "ARIS";
				}
				else if (FdGlobals.FIRST_MAP_IN_SESSION.Equals("4"))
				{
					modeString = "BIOSTATION";
				}
			}
			else if (FdGameStatus.IsMinibossRushMode())
			{
				modeString = "MINIBOSS RUSH";
			}
			else if (FdGameStatus.IsBossRushMode())
			{
				modeString = "BOSS RUSH";
			}
			else if (FdGameStatus.IsBossRushPlusMode())
			{
				modeString = "BOSS RUSH+";
			}


			if (modeString != null)
			{
				// With x = 224 the header centre is 304. charWidth is -6, which moves the centred
				// caption 6 pixels left of the divider string drawn under it.
				int xOffset = x + 80;
				int charWidth = -(12 / 2);
				string restOfString = modeString + " BEST WITH ";
				spriteBatch.DrawString(font, restOfString, OeColor.WHITE, 1f, (float)(xOffset + charWidth), (float)(y - 24), OeAlign.CENTER, OeAlign.TOP);
				spriteBatch.DrawString(font, ".._ ___________________ _..", OeColor.WHITE, 1f, (float)(xOffset), (float)(y - 20), OeAlign.CENTER, OeAlign.TOP);

				OeSheet playerSheet = FdGameStatus.GetPlayerContinueSheet();
				int widthOfRestOfString = OeDrawTool.GetBounds(restOfString, font).Width;
				// The player sheet goes just past the right edge of the centred caption. Example:
				// a 120-wide caption gives 304 + 60 + 6 - 6 = 364.
				playerSheet.Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null, (float)(xOffset + widthOfRestOfString / 2 + 6 + charWidth), (float)(y - 21));
			}
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);
			// Action 304 draws a key glyph from mDataOne and mDataTwo in place of text, so it
			// never draws padlocks.
			if (this.mButtonAction == 304)
			{
				base.DrawGlyph(spriteBatch, this.mDataOne, this.mDataTwo, this.mIsCenteredX, this.mIsCenteredY, this.GetCurrentColor());
			}
			else
			{
				if (this.IsThisLocked())
				{
					// Two padlock sprites sit 28 pixels either side of the position, raised 4
					// pixels, using the same centring flags as the text.
					int lockOffset = 28;
					OeSheet sheet = OeSheetManager.Instance().GetSheet("menuButtonLocked_00");
					sheet.Draw(spriteBatch, OeColor.WHITE, 1f, this.mIsCenteredX, this.mIsCenteredY, null, base.Get_X() - (float)lockOffset, base.Get_Y() - 4f);
					sheet.Draw(spriteBatch, OeColor.WHITE, 1f, this.mIsCenteredX, this.mIsCenteredY, null, base.Get_X() + (float)lockOffset, base.Get_Y() - 4f);
				}
				spriteBatch.DrawString(this.GetFont(), this.GetCurrentText(), this.GetCurrentColor(), 1f, base.Get_X(), base.Get_Y(), OeAlign.ToAlign(this.mIsCenteredX), OeAlign.ToAlign(this.mIsCenteredY));
			}
			// When the collision debug flag is on, the hit area from GetTouchRectangle is outlined
			// in red.
			if (OeGlobals.INGAME_SHOW_COLLISION)
			{
				OeDrawTool.DrawRectangle(spriteBatch, OeColor.RED, 1f, this.GetTouchRectangle(), 0f, false);
			}
			if (base.IsSelected())
			{
				// The character panel is placed relative to the camera's top-left. Any character
				// number without its own case gets the default text.
				if (this.mButtonAction == FdThingMenuWidgetButton.FDA_SELECT_CHARACTER)
				{
					int left = base.Get_Camera().GetLeft();
					int top = base.Get_Camera().GetTop();
					string font = OeConfigFile.ENGINE_DEFAULT_MENU_FONT;
					int characterType = OeUtils.TryParseInt(this.mDataOne);
					string notes = null;
					string stats = null;


					switch (characterType)
					{
						case 4:
							notes = "EVEN DEATH CANNOT\nSTOP THIS\nCAPTAIN. ATTACKS\nWITH HIS LAST\nAVAILABLE WEAPON\nFROM THE GRAVE.";
							stats = "HEALTH:          4\nSHOT DMG:      LOW\nSHOT RATE:   HIGH\nBOOSTS:          1~3\nBOOST DMG:   LOW\nMOVEMENT:    MED";
							break;

						case 2:
							notes = "A NINJA FROM\nANOTHER UNIVERSE.\nFIGHTS FOR ALL\nTHOSE HE LOST.\nHE WILL NEVER\nGIVE UP.";
							stats = "HEALTH:          2\nSHOT DMG:      HIGH\nSHOT RATE:   HIGH\nBOOSTS:          2~3\nBOOST DMG:   LOW\nMOVEMENT:    HIGH";
							break;

						case 3:
							notes = "ONCE A BOSS.\nNOW A FRIEND.\nTRADED IN HIS OLD\nSUIT FOR A\nSMALLER VARIANT.\nREADY TO FIGHT.";
							stats = "HEALTH:          3\nSHOT DMG:      HIGH\nSHOT RATE:   LOW\nBOOSTS:          2~3\nBOOST DMG:   HIGH\nMOVEMENT:    MED";
							break;

						case 5:
							notes = "ANCIENT\nTECHNOLOGY\nSTOLEN FROM THE\nENEMY. SOON TO\nBE USED\nAGAINST THEM.";
							stats = "HEALTH:          3\nSHOT DMG:      LOW\nSHOT RATE:   HIGH\nBOOSTS:          3~6\nBOOST DMG:   LOW\nMOVEMENT:    MED";
							break;

						case 1:
							notes = "THIS MAY BE HIS\nFINAL MISSION.\nMAY AS WELL GO\nALL OR NOTHING.\nGOOD LUCK,\nLT. STRIKER!";
							stats = "HEALTH:          1\nSHOT DMG:      HIGH\nSHOT RATE:   HIGH\nBOOSTS:          1~3\nBOOST DMG:   MED\nMOVEMENT:    HIGH";
							break;

						default:
							notes = "AN AVERAGE GUY.\nA REAL RELIABLE,\nALL AROUND\nCHARACTER. HAS\nTHE WILL TO TAKE\nON ANY MISSION.";
							stats = "HEALTH:          4\nSHOT DMG:      MED\nSHOT RATE:   MED\nBOOSTS:          1~3\nBOOST DMG:   LOW\nMOVEMENT:    MED";
							break;
					}

					// Notes start at left + 302 and stats at left + 214, both at top + 134, each
					// body 8 pixels below its heading.
					spriteBatch.DrawString(font, "NOTES:", OeColor.WHITE, 1f, (float)(left + 302), (float)(top + 134));
					spriteBatch.DrawString(font, notes, OeColor.GRAY, 1f, (float)(left + 302), (float)(top + 134 + 8));

					spriteBatch.DrawString(font, "STATS:", OeColor.WHITE, 1f, (float)(left + 214), (float)(top + 134));
					spriteBatch.DrawString(font, stats, OeColor.GRAY, 1f, (float)(left + 214), (float)(top + 134 + 8));

				}
				// mDataOne "0" to "3" choose the description, lead-in and colour. Any other string
				// leaves the description empty and the colour gray.
				if (this.mButtonAction == FdThingMenuWidgetButton.FDA_START_GAME)
				{
					string description = "";
					string details = "";
					var color = OeColor.GRAY;
					if (this.mDataOne.Equals("0"))
					{
						description = "For players who want to chill out.";
						details = "Start fully powered up. ";

						color = OeColor.COMETSTRIKER_BLUE;
					}
					else if (this.mDataOne.Equals("1"))
					{
						description = "For new players.";
						details = "Less enemies and obstacles. ";

						color = OeColor.COMETSTRIKER_GREEN;
					}
					else if (this.mDataOne.Equals("2"))
					{
						description = "For players who want a challenge.";

						color = OeColor.COMETSTRIKER_RED;
					}
					else if (this.mDataOne.Equals("3"))
					{
						description = "For expert players.";

						details = "More enemies and obstacles. ";

						color = OeColor.COMETSTRIKER_PINK;
					}
					else if (this.mDataOne.Equals("4"))
					{
						description = "For those who hacked the game";
						details = "this difficulty does not exist. ";
					}
					// Lives and credits are always appended. Example for "0": "Start fully powered
					// up. " then the lives count, " Lives ", the credits count and " Credits".
					details = details + GetLives(this.mDataOne) + " Lives " + GetCredits(this.mDataOne) + " Credits";
					int centerX = base.Get_Camera().GetCenterX();
					// Description is centred 36 pixels above the camera bottom and details 28
					// above it.
					int textY = base.Get_Camera().GetBottom() - 36;
					string font = OeConfigFile.ENGINE_DEFAULT_MENU_FONT;
					spriteBatch.DrawString(font, description, color, 1f, (float)centerX, (float)textY, OeAlign.CENTER, OeAlign.CENTER);
					spriteBatch.DrawString(font, details, OeColor.GRAY, 1f, (float)centerX, (float)(textY + 8), OeAlign.CENTER, OeAlign.CENTER);
				}
				else if (this.mHelperString != null && !"NOT_SET".Equals(this.mHelperString))
				{
					// Drawn 32 pixels above the camera bottom, between the two difficulty lines'
					// positions; only one of the two kinds appears for a button.
					this.DrawHelperText(spriteBatch, this.mHelperString);
				}
				// Drawn after the panels for every selected button; each method returns early on
				// its excluded anchors.
				this.DrawArrow(spriteBatch, this.GetCurrentText());
				this.DrawLine(spriteBatch);
			}
		}

		/// <summary>
		/// Gets the current string.
		/// </summary>
		public string GetCurrentText()
		{
			// A locked button always reads "LOCKED". Otherwise actions 204 and 205 show only the
			// display string, and others append a space plus base.GetText. With the "NOT_SET"
			// default the result begins with that space.
			if (this.IsThisLocked())
			{
				return "LOCKED";
			}
			string text = "";
			if (!this.mDisplayString.Equals("NOT_SET"))
			{
				text = this.mDisplayString;
			}
			if (this.mButtonAction == 204 || this.mButtonAction == 205)
			{
				return text;
			}
			text = text + " " + base.GetText(this.mButtonAction, this.mDataOne, null);
			return text;
		}

		/// <summary>
		/// Priority is locked gray, then pressed, then selected, then not selected. A mouse press
		/// counts as pressed only while the pointer is still inside.
		/// </summary>
		public OeColor GetCurrentColor()
		{
			if (this.IsThisLocked())
			{
				return OeColor.GRAY;
			}
			if (base.IsSelected())
			{
				if (this.mIsArmedController || (this.mIsArmedMouse && this.mIsInside))
				{
					return this.GetPressedColor();
				}
				return this.GetSelectedColor();
			}
			else
			{
				return this.GetNotSelectedColor();
			}
		}

		/// <summary>
		/// Virtual so subclasses can recolour states; GetCurrentColor is the only caller shown.
		/// </summary>
		public virtual OeColor GetSelectedColor()
		{
			return OeColor.COMETSTRIKER_PINK;
		}

		public virtual OeColor GetNotSelectedColor()
		{
			return OeColor.WHITE;
		}

		public virtual OeColor GetPressedColor()
		{
			return OeColor.YELLOW;
		}

		/// <summary>
		/// Checks the unlock flags to see if the widget
		/// should get locked!
		/// </summary>
		private void UpdateLock()
		{
			// Runs on start and at every WidgetAction, so a condition met while the menu is open
			// makes the button selectable on the next update.
			if (this.IsThisLocked())
			{
				base.SetAsNotSelectable();
				return;
			}
			base.SetAsSelectable();
		}

		/// <summary>
		/// Order matters: lock state first, then off-screen disarm, character preview, hover via
		/// HandleStatus, and last press or release via HandleAction.
		/// </summary>
		public override void WidgetAction()
		{
			this.UpdateLock();
			// Clearing both arms off screen means a release that happens later cannot fire the
			// action.
			if (!base.Is_OnScreen())
			{
				this.mIsArmedMouse = false;
				this.mIsArmedController = false;
				return;
			}
			// The preview is spawned only when no thing on the map has the selected character's
			// name. It stays after the first spawn and is replaced when another character is
			// selected.
			if (base.IsSelected() && this.mButtonAction == FdThingMenuWidgetButton.FDA_SELECT_CHARACTER)
			{
				int characterType = OeUtils.TryParseInt(this.mDataOne);
				string thingName = FdGameStatus.GetPlayerThingName(characterType);
				bool needsSpawn = true;
				OeList<OeThing> things = base.Get_Map().GetThings();
				for (int i = 0; i < things.Count; i++)
				{
					if (things[i].Get_Name().Equals(thingName))
					{
						needsSpawn = false;
					}
				}
				if (needsSpawn)
				{
					this.WipeCharacterSelectStuff();
					float centerX = (float)base.Get_Camera().GetCenterX();
					// Spawn row is 106 pixels below the camera top; the player appears 10 pixels
					// left of centre and walkers to its right.
					float spawnY = (float)(base.Get_Camera().GetTop() + 96 + 10);
					base.Do_AddSummon(base.Do_BuildSummon(centerX - 10f, spawnY, true, null, thingName));
					// Character 5 gets four walkers in a staggered line. Characters 2 and 3 get a
					// 4 by 3 grid from +96 to +144. Everyone else gets a single row of four.
					if (characterType == 5)
					{
						this.SpawnWalker(centerX + 96f, spawnY - 16f);
						this.SpawnWalker(centerX + 112f, spawnY + 16f);
						this.SpawnWalker(centerX + 128f, spawnY - 16f);
						this.SpawnWalker(centerX + 144f, spawnY + 16f);
					}
					else if (characterType == 3 || characterType == 2)
					{
						this.SpawnWalker(centerX + 96f, spawnY - 0f);
						this.SpawnWalker(centerX + 96f, spawnY + 16f);
						this.SpawnWalker(centerX + 96f, spawnY - 16f);
						this.SpawnWalker(centerX + 112f, spawnY - 0f);
						this.SpawnWalker(centerX + 112f, spawnY + 16f);
						this.SpawnWalker(centerX + 112f, spawnY - 16f);
						this.SpawnWalker(centerX + 128f, spawnY - 0f);
						this.SpawnWalker(centerX + 128f, spawnY + 16f);
						this.SpawnWalker(centerX + 128f, spawnY - 16f);
						this.SpawnWalker(centerX + 144f, spawnY + 0f);
						this.SpawnWalker(centerX + 144f, spawnY + 16f);
						this.SpawnWalker(centerX + 144f, spawnY - 16f);
					}
					else
					{
						this.SpawnWalker(centerX + 144f, spawnY + 0f);
						this.SpawnWalker(centerX + 128f, spawnY + 0f);
						this.SpawnWalker(centerX + 112f, spawnY + 0f);
						this.SpawnWalker(centerX + 96f, spawnY + 0f);
					}
				}
			}
			this.HandleStatus();
			this.HandleAction();
		}

		private void SpawnWalker(float x, float y)
		{
			// Each walker is mirrored on X before it is added.
			OeThing walker = base.Do_BuildSummon(x, y, true, null, "ENEMY_WALKER");
			walker.Do_SetFlipX(true);
			base.Do_AddSummon(walker);
		}

		public override void ActionGoBack()
		{
			// Removes the preview before the base class handles going back.
			WipeCharacterSelectStuff();

			base.ActionGoBack();
		}

		/// <summary>
		/// A mouse tap arms only when the pointer is inside; otherwise a "GAME_MENU_SELECT" tap
		/// arms. Arming one clears the other. The action fires on release, and only if still
		/// selected.
		/// </summary>
		public virtual void HandleAction()
		{
			if (base.IsSelected())
			{
				if (OeInput.MOUSE_LEFT_CLICK.IsTapped() && this.mIsInside)
				{
					this.mIsArmedMouse = true;
					this.mIsArmedController = false;
				}
				else if (OeInput.Instance().GetPlayerAction("GAME_MENU_SELECT").IsTapped())
				{
					this.mIsArmedController = true;
					this.mIsArmedMouse = false;
				}
			}
			if (this.mIsArmedMouse || this.mIsArmedController)
			{
				if (this.mIsArmedController)
				{
					if (!OeInput.Instance().GetPlayerAction("GAME_MENU_SELECT").IsPressed())
					{
						if (base.IsSelected())
						{
							base.DoAction(this.mButtonDirection, this.mButtonAction, this.mDataOne, this.mDataTwo);
						}
						// Cleared whether or not the action fired, so a press that loses selection
						// before release is dropped.
						this.mIsArmedController = false;
						return;
					}
				}
				else if (!OeInput.MOUSE_LEFT_CLICK.IsPressed())
				{
					// Releasing the mouse outside the button disarms it without acting.
					if (this.mIsInside && base.IsSelected())
					{
						base.DoAction(this.mButtonDirection, this.mButtonAction, this.mDataOne, this.mDataTwo);
					}
					this.mIsArmedMouse = false;
				}
			}
		}

		/// <summary>
		/// Picks image frame 2 when pressed, 1 when selected and 0 otherwise, using the same
		/// pressed test as GetCurrentColor.
		/// </summary>
		public void UpdateImageState()
		{
			if ((base.IsSelected() && this.mIsArmedMouse && this.mIsInside) || (base.IsSelected() && this.mIsArmedController))
			{
				base.Do_SetImage(0, 2);
				return;
			}
			if (base.IsSelected())
			{
				base.Do_SetImage(0, 1);
				return;
			}
			base.Do_SetImage(0, 0);
		}

		/// <summary>
		/// Checks the unlock flags to determine if this is locked
		/// </summary>
		public bool IsThisLocked()
		{
			// The debug god-mode flag unlocks every button regardless of progress.
			if (OeGlobals.DEBUG_IS_GOD_MODE)
			{
				return false;
			}

			// Each value 0 to 9 maps to one progress check from the extension. Any other value,
			// including the default -1, is unlocked.
			switch (this.mLockCondition) {
				// Beat ARCADE_MODE_EASY
				case 0:
					return !GetFdExtension().HasBeatenArcadeModeEasy();

				// Beat Crab planet
				case 1:
					return !GetFdExtension().HasBeatenCrab();

				// Beat Beetle planet
				case 2:
					return !GetFdExtension().HasBeatenBeetle();

				// Beat Warlock planet
				case 3:
					return !GetFdExtension().HasBeatenSkull();

				// Beat Champ's planet
				case 4:
					return !GetFdExtension().HasBeatenChamp();

				// Beat ARCADE_MODE_HARD
				case 5:
					return !GetFdExtension().HasBeatenArcadeModeHard();

				// Beat Mr. Leader with Striker
				case 6:
					return !GetFdExtension().HasBeatenLeaderWithStriker();

				// Beat ARCADE_MODE_NORMAL
				case 7:
					return !GetFdExtension().HasBeatenArcadeModeNormal();

				// Beat ARCADE_MODE_VERY_HARD
				case 8:
					return !GetFdExtension().HasBeatenArcadeModeVeryHard();

				// Beat Mr. Leader with any character
				case 9:
					return !GetFdExtension().HasBeatenLeaderWithAnyone();

				// No condition set
				default:
					return false;
			}
		}

		/// <summary>
		/// Gets the font.
		/// </summary>
		public string GetFont()
		{
			return OeConfigFile.ENGINE_DEFAULT_MENU_FONT;
		}

		/// <summary>
		/// Gets the touch rectangle. Default rectangle will just grab the
		/// text rect. Override this to make your own touch rectangle! :)
		/// </summary>
		public virtual OeRectangle GetTouchRectangle()
		{
			// Measures the current text, or the fixed string "BINDING777" for action 304. That
			// gives binding buttons a constant hit area whatever glyph is shown.
			string currentText = this.GetCurrentText();
			string font = this.GetFont();
			if (this.mButtonAction == 304)
			{
				currentText = "BINDING777";
			}
			Rectangle bounds = OeDrawTool.GetBounds(currentText, font);
			this.mRect.width = bounds.Width;
			this.mRect.height = bounds.Height;
			this.mRect.x = (int)base.Get_X();
			if (this.mIsCenteredX)
			{
				// Centring moves the origin back by half the size. Example: text 40 wide at X 100
				// starts at 80.
				this.mRect.x -= (int)((float)this.mRect.width / 2f);
			}
			this.mRect.y = (int)base.Get_Y();
			if (this.mIsCenteredY)
			{
				this.mRect.y -= (int)((float)this.mRect.height / 2f);
			}
			// The measured box is then scaled by 1.5 through Mul. The shared mRect is returned, so
			// a later call overwrites what an earlier caller holds.
			this.mRect.Mul(1.5f, false, true, true);
			return this.mRect;
		}

		/// <summary>
		/// Checks to see if the button is highlighted.
		/// </summary>
		public void HandleStatus()
		{
			// Hover is checked only when the mouse has moved. A still pointer does not take
			// selection back from keyboard or controller navigation, and mIsInside keeps its old
			// value until the next move.
			OeRectangle touchRectangle = this.GetTouchRectangle();
			if (OeInput.Instance().MouseHasChangedPosition())
			{
				if (OeRectangle.Contains(touchRectangle, (int)base.Get_AdjustedMouseX(), (int)base.Get_AdjustedMouseY()))
				{
					base.Select();
					this.mIsInside = true;
					return;
				}
				this.mIsInside = false;
			}
		}

		public void DrawHelperText(OeSpriteBatch spriteBatch, string text)
		{
			int centerX = base.Get_Camera().GetCenterX();
			int textY = base.Get_Camera().GetBottom() - 32;
			string font = OeConfigFile.ENGINE_DEFAULT_MENU_FONT;
			spriteBatch.DrawString(font, text, OeColor.GRAY, 1f, (float)centerX, (float)textY, OeAlign.CENTER, OeAlign.CENTER);
		}
	}
}
