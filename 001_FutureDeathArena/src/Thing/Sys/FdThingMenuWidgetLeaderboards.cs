/*
 * Pages through online leaderboard entries ten ranks at a time. The query state lives in static
 * fields on FdThingMenuWidget: mode, score type, character, difficulty, scope, position and the
 * queue flag. Do_Action queues a search on the update when the widget comes on screen, and clears
 * the service's entries while it is off screen. Each WidgetAction first handles left/right paging,
 * which shifts LEADERBOARD_POSITION and sets the queue flag. HandleLeaderboardRetrieval then turns
 * that flag into one service request whose session id is built from the static fields. Drawing
 * shows a top panel and a bottom panel holding a character portrait and either the entries, an
 * empty-result message or a status message.
 */
namespace FutureDeathArena.Thing.Sys
{
    internal class FdThingMenuWidgetLeaderboards : FdThingMenuWidget
    {
        /// <summary>
        /// Whether the widget was on screen during the previous Do_Action. It lets the update on
        /// which the widget appears be detected.
        /// </summary>
        private bool _mWasOnScreen;

        /// <summary>
        /// Page size. A request spans LEADERBOARD_POSITION to LEADERBOARD_POSITION + 10, and at
        /// most ten rows are drawn.
        /// </summary>
        public const int ENTRY_AMOUNT = 10;

        public FdThingMenuWidgetLeaderboards() : base()
        {
        }

        public override void Do_Action()
        {
            base.Do_Action();
            if (Is_OnScreen())
            {
                // A search is queued only on the change from off screen to on screen, not on every
                // update while visible.
                if (_mWasOnScreen == false)
                {
                    FdThingMenuWidget.LEADERBOARD_QUEUE_SEARCH = true;
                }

                _mWasOnScreen = true;
            }
            else
            {
                // Entries are dropped on every update while the widget is hidden. The next
                // appearance queues a fresh search, and while that flag is set the bottom panel
                // shows status text.
                AlreNo.OeGame.PlatformService.NullLeaderboardEntries();
                _mWasOnScreen = false;
            }
        }

        public override void WidgetAction()
        {
            base.WidgetAction();
            // Navigation runs before retrieval, so a page change made in this update is requested
            // in the same update.
            HandleNavigation();
            HandleLeaderboardRetrieval();
        }

        private void HandleNavigation()
        {
            // Paging is ignored while a request is running, while no result is ready, and for any
            // scope other than 0.
            if (GetService().IsLeaderboardRetrievalInProgress())
            {
                return;
            }

            if (GetService().IsLeaderboardReady() == false)
            {
                return;
            }

            if (FdThingMenuWidget.LEADERBOARD_SCOPE != 0)
            {
                return;
            }

            int direction = 0;

            if (AlreNo.Input.OeInput.Instance().GetPlayerAction("GAME_LS_LEFT").IsTapped())
            {
                direction = -1;
            }
            else if (AlreNo.Input.OeInput.Instance().GetPlayerAction("GAME_LS_RIGHT").IsTapped())
            {
                direction = 1;
            }

            if (direction != 0)
            {
                // Paging left starts from the first returned rank. From 25 it moves -10. From 6,
                // -10 would reach -4, so amt becomes 1-6 = -5 and the page lands on rank 1. From
                // rank 1 nothing moves. Paging right happens only when the current result holds
                // more than ENTRY_AMOUNT entries.
                int first = GetFirstLoc();
                int amt = 0;

                if (direction == -1)
                {
                    if (first > 1)
                    {
                        amt = -ENTRY_AMOUNT;

                        if ((first + amt) < 1)
                        {
                            amt = 1 - first;
                        }
                    }
                }
                else
                {
                    if (GetService().GetLeaderboardEntryCount() > ENTRY_AMOUNT)
                    {
                        amt = ENTRY_AMOUNT;
                    }
                }

                if (amt != 0)
                {
                    FdThingMenuWidget.LEADERBOARD_POSITION += amt;
                    FdThingMenuWidget.LEADERBOARD_QUEUE_SEARCH = true;
                }
            }
        }

        private void HandleLeaderboardRetrieval()
        {
            if (GetService().IsLeaderboardRetrievalInProgress())
            {
                return;
            }

            if (FdThingMenuWidget.LEADERBOARD_QUEUE_SEARCH == false)
            {
                return;
            }

            // Old entries are cleared before each request, so stale rows are never drawn under the
            // new query.
            GetService().NullLeaderboardEntries();

            string mode = null;

            // Mode index maps to the session-id prefix. Unknown indices fall back to the same
            // prefix as 0.
            switch (FdThingMenuWidget.LEADERBOARD_MODE)
            {
                case 0:
                    mode = "ARCADE";
                    break;
                case 1:
                    mode = "BOSSRUSH0MINI";
                    break;
                case 2:
                    mode = "BOSSRUSH1";
                    break;
                case 3:
                    mode = "BOSSRUSH2PLUS";
                    break;
                case 4:
                    mode = "SP0AQUARIO";
                    break;
                case 5:
                    mode = "SP1FLOREAU";
                    break;
                case 6:
                    mode = "SP2BASSOR";
                    break;
                case 7:
                    mode = "SP3ARIS";
                    break;
                case 8:
                    mode = "SP4BIOSTATION";
                    break;
                default:
                    mode = "ARCADE";
                    break;
            }

            string sessionType = FdThingMenuWidget.LEADERBOARD_SCORE_TYPE == 0 ? "_SCORE_" : "_TIME_";
            string difficulty = FdThingMenuWidget.LEADERBOARD_CHARACTER + "_" + FdThingMenuWidget.LEADERBOARD_DIFFICULTY;
            // Example: mode 2, score type 1, character 0 and difficulty 3 give
            // "BOSSRUSH1_TIME_0_3". Any score type other than 0 gives "_TIME_".
            string sessionId = mode + sessionType + difficulty;

            GetService().RetrieveLeaderboardEntries(sessionId, FdThingMenuWidget.LEADERBOARD_SCOPE, FdThingMenuWidget.LEADERBOARD_POSITION, FdThingMenuWidget.LEADERBOARD_POSITION + ENTRY_AMOUNT);

            // Cleared only after the request is issued, so each queued search produces exactly one
            // request.
            FdThingMenuWidget.LEADERBOARD_QUEUE_SEARCH = false;
        }

        private OrangeService.OeService GetService()
        {
            return AlreNo.OeGame.PlatformService;
        }

        /// <summary>
        /// Rank of the first returned entry. Returns 1 when no result is ready or the result is
        /// empty.
        /// </summary>
        private int GetFirstLoc()
        {
            if (GetService().IsLeaderboardReady())
            {
                if (GetService().GetLeaderboardEntryCount() > 0)
                {
                    return GetService().GetLeaderboardEntry(0).mGlobalRank;
                }
                else
                {
                    return 1;
                }
            }

            return 1;
        }

        public override void Do_Draw(AlreNo.Utils.OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);
            DrawTop(spriteBatch);
            DrawBottom(spriteBatch);
        }

        public void DrawTop(AlreNo.Utils.OeSpriteBatch spriteBatch)
        {
            int screenWidth = AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH;

            int x = Get_Camera().GetLeft();
            int y = Get_Camera().GetTop();

            int cx = screenWidth / 2;

            int panelHeight = 112;
            int panelWidth = 288;

            // The panel is centred horizontally. Its centre is 56 + 8 below the camera top, so its
            // 112-pixel height starts 8 pixels down.
            FdGlobals.DrawBorder(spriteBatch, 1f, (x + cx), y + (panelHeight / 2) + 8, panelWidth, panelHeight);
        }

        public void DrawBottom(AlreNo.Utils.OeSpriteBatch spriteBatch)
        {
            int screenWidth = AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH;
            int screenHeight = AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT;

            int x = Get_Camera().GetLeft();
            int y = Get_Camera().GetTop();

            int cx = x + (screenWidth / 2);
            // The bottom panel's centre sits 72 pixels above the bottom of the render height.
            int cy = y + ((screenHeight - 80) + 8);

            int panelWidth = (int)(screenWidth * 0.75f);
            int panelHeight = 124;

            FdGlobals.DrawBorder(spriteBatch, 1f, cx, cy, panelWidth, panelHeight);

            {
                bool show = true;

                // Character 1's portrait appears only after HasBeatenLeaderWithStriker returns
                // true.
                if (FdThingMenuWidget.LEADERBOARD_CHARACTER == 1 && GetFdExtension().HasBeatenLeaderWithStriker() == false)
                {
                    show = false;
                }

                if (show)
                {
                    AlreNo.Utils.OeSheet sheet = FdGameStatus.GetPlayerContinueSheet(FdThingMenuWidget.LEADERBOARD_CHARACTER);

                    int ii = 379;
                    int jj = 115;
                    sheet.Draw(spriteBatch, AlreNo.Utils.OeColor.WHITE, 1f, true, true, null, x + ii, y + jj);
                }
            }

            // Rows are drawn only when the service is ready and no search is queued. Otherwise the
            // else branch shows status text.
            if (GetService().IsLeaderboardReady() && FdThingMenuWidget.LEADERBOARD_QUEUE_SEARCH == false)
            {
                if (GetService().GetLeaderboardEntryCount() == 0)
                {
                    string strZero = "EMPTY!";

                    // The empty-result text depends on scope: 1 means the player is absent from
                    // the board, and 2 means no friends are on it.
                    if (FdThingMenuWidget.LEADERBOARD_SCOPE == 1)
                    {
                        strZero = "YOU ARE NOT IN THIS LEADERBOARD!";
                    }
                    else if (FdThingMenuWidget.LEADERBOARD_SCOPE == 2)
                    {
                        strZero = "FRIENDS NOT FOUND IN THIS LEADERBOARD!";
                    }

                    spriteBatch.DrawString("6x6", strZero, AlreNo.Utils.OeColor.WHITE, 1f, cx, cy, AlreNo.Globals.OeAlign.CENTER, AlreNo.Globals.OeAlign.CENTER);
                    return;
                }

                // For scope 0 a rank range is printed, from the first rank to the lesser of the
                // last rank and first + 9. "<" marks earlier ranks and ">" marks more than ten
                // results. Example: ranks 11 to 21 give "<11 - 20>".
                if (FdThingMenuWidget.LEADERBOARD_SCOPE == 0)
                {
                    int firstLoc = GetService().GetLeaderboardEntry(0).mGlobalRank;
                    int lastIndex = GetService().GetLeaderboardEntryCount() - 1;
                    int endLoc = GetService().GetLeaderboardEntry(lastIndex).mGlobalRank;

                    int breakpoint = firstLoc + 9;

                    bool overload = false;

                    if (endLoc > breakpoint)
                    {
                        endLoc = breakpoint;
                        overload = true;
                    }

                    string range = firstLoc + " - " + endLoc;

                    if (firstLoc > 1)
                    {
                        range = "<" + range;
                    }

                    if (overload)
                    {
                        range = range + ">";
                    }

                    int xx = 96;
                    int yy = 112;

                    spriteBatch.DrawString("6x6", range, AlreNo.Utils.OeColor.WHITE, 1f, x + xx, y + yy);
                }

                for (int i = 0; i < GetService().GetLeaderboardEntryCount(); i++)
                {
                    // Entries past the tenth are never drawn; they only feed the "more than
                    // ENTRY_AMOUNT" check in HandleNavigation.
                    if (i >= ENTRY_AMOUNT)
                    {
                        continue;
                    }

                    OrangeService.OeLeaderboardEntry entry = GetService().GetLeaderboardEntries()[i];
                    int versusScore = entry.mScore;

                    string FirstStr = entry.mGlobalRank.ToString() + ".";
                    string SecondStr = entry.mName;
                    string ThirdStr = null;

                    if (FdThingMenuWidget.LEADERBOARD_SCORE_TYPE == 1)
                    {
                        // Time scores are milliseconds. Example: 3723456 gives hours 1, minutes 2,
                        // seconds 3 and hundredths 45 (456 / 10). Hours wrap at 24.
                        int MILLIS = versusScore % 1000;
                        int SECONDS = (versusScore / 1000) % 60;
                        int MINUTES = (versusScore / 60000) % 60;
                        int HOURS = (versusScore / 3600000) % 24;

                        ThirdStr = AlreNo.Utils.OeUtils.GetStringFromNumberWithZerosTens(HOURS) + ":" + AlreNo.Utils.OeUtils.GetStringFromNumberWithZerosTens(MINUTES) + ":" + AlreNo.Utils.OeUtils.GetStringFromNumberWithZerosTens(SECONDS) + ":" + AlreNo.Utils.OeUtils.GetStringFromNumberWithZerosTens(MILLIS / 10);
                    }
                    else
                    {
                        ThirdStr = versusScore.ToString();
                    }

                    int vx = x + 60;
                    // Rows start 4 pixels below the bottom panel's top edge and step down 12
                    // pixels each.
                    int vy = ((((cy - (panelHeight / 2))) + 4) + (12 * i));
                    int ty = vx + 50;

                    // The current user's own row is drawn in yellow.
                    AlreNo.Utils.OeColor color = entry.mIsCurrentUser ? AlreNo.Utils.OeColor.YELLOW : AlreNo.Utils.OeColor.WHITE;

                    spriteBatch.DrawString("6x6", FirstStr, color, 1f, ty - 2, vy, AlreNo.Globals.OeAlign.RIGHT, AlreNo.Globals.OeAlign.TOP);
                    spriteBatch.DrawString("6x6", SecondStr, color, 1f, ty, vy);
                    spriteBatch.DrawString("6x6", ThirdStr, color, 1f, vx + 360, vy, AlreNo.Globals.OeAlign.RIGHT, AlreNo.Globals.OeAlign.TOP);

                    // A gray divider is drawn centred 8 pixels under each row.
                    spriteBatch.DrawString("6x6", ". . _ __________________________________________________ _ . .", AlreNo.Utils.OeColor.GRAY, 1f, cx, vy + 8, AlreNo.Globals.OeAlign.CENTER, AlreNo.Globals.OeAlign.CENTER);
                }
            }
            else
            {
                string text = "RETRIEVING...";

                // Until the service has initialised, the connection-failure text replaces
                // "RETRIEVING...".
                if (GetService().HasServiceInit() == false)
                {
                    text = "CANNOT CONNECT! UNABLE TO RETRIEVE SCORES!";
                }

                spriteBatch.DrawString("6x6", text, AlreNo.Utils.OeColor.WHITE, 1f, cx, cy, AlreNo.Globals.OeAlign.CENTER, AlreNo.Globals.OeAlign.CENTER);
            }
        }
    }
}
