/*
 * Shows a vertically scrolling list of achievements inside a menu widget. WidgetAction runs each
 * update and turns stick, scroll wheel or mouse-drag input into a change of the pixel offset
 * _mAmount. It keeps that offset between -_mMax and 0, and recomputes _mMax from the current
 * achievement count. Do_DrawHud reads the same offset to place every row and the scroller thumb,
 * then prints the completion percentage. Do_JustStarted resets both fields, so the list reopens at
 * the top.
 */
using AlreNo;
using AlreNo.Utils;
using FutureDeathArena;
using AlreNo.Resources;
using AlreNo.Globals;
using AlreNo.Achievement;
using AlreNo.Input;
using OrangeService;

namespace FutureDeathArena.Thing.Sys
{
    internal class FdThingMenuWidgetAchievement : FdThingMenuWidget
    {
        public const string STR_WARNING_TEXT_1 = "ACHIEVEMENTS ARE ONLY OBTAINABLE WITH";
        public const string STR_WARNING_TEXT_2 = "DEFAULT CHARACTER UNLESS NOTED OTHERWISE";

        private OeSheet _mSheetBlankPanel;
        private OeSheet _mSheetMenuBacking;
        private OeSheet _mSheetLockedIcon;
        private OeSheet _mSheetIconComplete;
        private OeSheet _mSheetIconNotComplete;
        private OeSheet _mSheetScrollBarScroller;

        /// <summary>
        /// Scroll offset in pixels. At 0 the first row sits at GetStart(); negative values move
        /// every row upward.
        /// </summary>
        private float _mAmount;
        /// <summary>
        /// Furthest the list may scroll, rebuilt every WidgetAction. Do_DrawHud divides the offset
        /// by it to place the scroller.
        /// </summary>
        private int _mMax;

        public FdThingMenuWidgetAchievement() : base()
        {
            _mSheetBlankPanel = OeSheetManager.Instance().GetSheet("achievementsPanel", true);
            _mSheetIconComplete = OeSheetManager.Instance().GetSheet("achievementIconComplete", true);
            _mSheetIconNotComplete = OeSheetManager.Instance().GetSheet("achievementIconIncomplete", true);
            _mSheetLockedIcon = OeSheetManager.Instance().GetSheet("achLocked", true);
            _mSheetMenuBacking = OeSheetManager.Instance().GetSheet("achievementsDescriptionPanel", true);
            _mSheetScrollBarScroller = AlreNo.Resources.OeSheetManager.Instance().GetSheet("achievementsScrollBarScroller", true);
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            _mAmount = 0;
            _mMax = 0;
        }

        /// <summary>
        /// Row pitch in pixels. It is used both as one scroll step and as the spacing between rows,
        /// so one step moves the list exactly one row.
        /// </summary>
        public int GetIncrement()
        {
            return 32;
        }

        /// <summary>
        /// Y of the first row while _mAmount is 0.
        /// </summary>
        public int GetStart()
        {
            return 49;
        }

        public override void WidgetAction()
        {
            base.WidgetAction();
            FdAchievementHandler achHandler = GetFdExtension().GetAchievementHandler();
                
            achHandler.InitTextures();

            int achievementsCount = achHandler.GetAmountOfAchievements();
            // Example: 10 achievements give 10*32-160 = 160, so the list can scroll 160 pixels,
            // which is five rows of 32.
            _mMax = (achievementsCount * GetIncrement()) - 160;

            float change = 0;
            int moveDir = 0;
            int handleTimer = 15;

            // The first matching check wins, so up inputs override down ones. A held stick beyond
            // handleTimer counts like a tap, which moves one row on every update while it stays
            // held.
            if (OeInput.Instance().GetPlayerAction("GAME_LS_UP").GetTimeHeld() > handleTimer)
            {
                moveDir = 1;
            }
            else if (OeInput.Instance().GetPlayerAction("GAME_LS_UP").IsTapped())
            {
                moveDir = 1;
            }
            else if (OeInput.Instance().JustScrolledUp())
            {
                moveDir = 1;
            }
            else if (OeInput.Instance().GetPlayerAction("GAME_LS_DOWN").GetTimeHeld() > handleTimer)
            {
                moveDir = -1;
            }
            else if (OeInput.Instance().GetPlayerAction("GAME_LS_DOWN").IsTapped())
            {
                moveDir = -1;
            }
            else if (OeInput.Instance().JustScrolledDown())
            {
                moveDir = -1;
            }

            bool requiresFlag = false;

            if (moveDir != 0)
            {
                if (requiresFlag)
                {
                    change = GetIncrement() * 5 * moveDir;
                }
                else
                {
                    change = GetIncrement() * moveDir;
                }
            }
            else
            {
                // Mouse dragging is read only when no stick or wheel input was found. The mouse
                // difference is multiplied by 0.6% of _mMax, and the sign is inverted. With _mMax
                // = 160, a scaled difference of 10 changes the offset by -9.6.
                if (OeInput.MOUSE_LEFT_CLICK.IsPressed())
                {
                    float diffMouseY = OeInput.Instance().GetDifferenceMouseY() * OeGame.RETRO_SCREEN_SCALE_Y;

                    float disSc = (_mMax) * 0.006f;

                    if (diffMouseY != 0)
                    {
                        change = -(diffMouseY * disSc);
                    }
                }
            }

            _mAmount += change;

            // Clamps the top to 0 first, then the bottom to -_mMax.
            if (_mAmount > 0)
            {
                _mAmount = 0;
            }

            if (_mAmount < -_mMax)
            {
                _mAmount = -_mMax;
            }
        }

        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);

            int screenWidth = AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_WIDTH;
            int screenHeight = AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_HEIGHT;

            OeColor grayColor = new OeColor(96, 96, 96);

            AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, AlreNo.Utils.OeColor.BLACK, 0.0f, 48, 32, 384, 192, 0f, false);
            _mSheetBlankPanel.Draw(spriteBatch, AlreNo.Utils.OeColor.WHITE, 0.5f, true, true, null, screenWidth / 2, screenHeight / 2);

            string msg = "6x6";

            FdAchievementHandler achHandler = GetFdExtension().GetAchievementHandler();

            for (int i = 0; i < achHandler.GetAmountOfAchievements(); i++)
            {
                OeAchievement ach = achHandler.GetAchievement(i);

                OeSheet iconSheet = (ach.IsUnlocked()) ? _mSheetIconComplete : _mSheetIconNotComplete;
                // Unlocked achievements show their own sheet; locked ones share the locked icon.
                OeSheet lockedSheet = (ach.IsUnlocked() == true) ? ach.GetSheet() : _mSheetLockedIcon;

                float increment = GetIncrement();

                float xx = screenWidth * 0.20f;
                // Example: row 3 with _mAmount = -64 gives 32*3 + 49 - 64 = 81.
                float yy = increment * i + GetStart() + _mAmount;

                // Rows below 75% of the screen height are skipped. Rows scrolled above the top are
                // still drawn.
                if (yy > screenHeight * 0.75f)
                {
                    continue;
                }

                lockedSheet.Draw(spriteBatch, AlreNo.Utils.OeColor.WHITE, 0.35f, false, false, null, xx, yy);

                _mSheetMenuBacking.Draw(spriteBatch, AlreNo.Utils.OeColor.WHITE, 0.30F, false, false, null, screenWidth * 0.30f, yy);

                // A hidden achievement shows "???" for both its name and its description until it
                // is unlocked.
                spriteBatch.DrawString(msg, ((ach.IsHidden() && ach.IsUnlocked() == false) ? "???" : ach.GetName()), AlreNo.Utils.OeColor.WHITE, 0.35f, screenWidth * 0.31f, yy + increment / 4, AlreNo.Globals.OeAlign.LEFT, AlreNo.Globals.OeAlign.CENTER);
                spriteBatch.DrawString(msg, ((ach.IsHidden() && ach.IsUnlocked() == false) ? "???" : ach.GetDescription()), AlreNo.Utils.OeColor.GRAY, 0.35f, screenWidth * 0.31f, yy + 12);

                iconSheet.Draw(spriteBatch, AlreNo.Utils.OeColor.WHITE, 0.35f, false, false, null, screenWidth * 0.767f, yy);
            }

            // scale runs from 0 at the top to -1 at the bottom. The thumb's y therefore moves from
            // 0.165 to 0.755 of the screen height.
            float scale = _mAmount / _mMax;
            float m = screenHeight * 0.59f;

            _mSheetScrollBarScroller.Draw(spriteBatch, AlreNo.Utils.OeColor.WHITE, 1, false, false, null, screenWidth * 0.1075f, -(scale * m) + screenHeight * 0.165f);

            int achCompare = achHandler.GetIntegerPercentage();
            spriteBatch.DrawString(msg, "Percentage: " + achCompare + "%", AlreNo.Utils.OeColor.WHITE, 1, screenWidth / 2, 219, AlreNo.Globals.OeAlign.CENTER, AlreNo.Globals.OeAlign.CENTER);
        }
    }
}
