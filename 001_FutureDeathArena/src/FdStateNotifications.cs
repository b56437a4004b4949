/*
 * Shows a queue of unlock notices one at a time over the map's HUD, advancing on each tap of the
 * menu-select action. Callers queue notice codes with AddNotification; Update returns true once
 * the counter has passed every queued code, and DrawHud draws the notice at the counter. Tapping
 * past the last notice saves the game's save data and plays a different sound than earlier taps.
 */
using Microsoft.Xna.Framework;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo.Utils;
using System;
using System.Linq;

namespace FutureDeathArena {
    /// <summary>
    /// This is the state when it notifes the player of any new unlocks.
    /// </summary>
    class FdStateNotifications {

        /// <summary>
        /// Notice codes 0 to 10; DrawHud maps each to a display name, a colour and two description
        /// lines, with codes 0 to 4 sharing the character-select description.
        /// </summary>
        public const int NOTIFICATION_0_UNLOCKED_THE_NINJA = 0;
        public const int NOTIFICATION_1_UNLOCKED_CPT_BONE = 1;
        public const int NOTIFICATION_2_UNLOCKED_MINI_CHAMP = 2;
        public const int NOTIFICATION_3_UNLOCKED_PARASITE = 3;
        public const int NOTIFICATION_4_UNLOCKED_NO_ARMOR = 4;
        public const int NOTIFICATION_5_SINGLE_PLANET = 5;
        public const int NOTIFICATION_6_MINIBOSS_RUSH = 6;
        public const int NOTIFICATION_7_BOSS_RUSH = 7;
        public const int NOTIFICATION_8_BOSS_RUSH_PLUS = 8;
        public const int NOTIFICATION_9_SOUND_TEST = 9;
        public const int NOTIFICATION_10_MODIFIERS = 10;

        /// <summary>
        /// Filled by the static constructor with each entry equal to its index, so it holds 0
        /// through 10 in order.
        /// </summary>
        public static int[] NOTIFICATIONS;

        private FdMapExtension _mExtension;
        /// <summary>
        /// Queued codes in order of addition; _mCounter indexes the one being shown and only
        /// increases.
        /// </summary>
        private OeListInt _mNotifications;
        /// <summary>
        /// Not set in the constructor, so it starts at the int default of 0.
        /// </summary>
        private int _mCounter;

        static FdStateNotifications () {
            NOTIFICATIONS = new int[11];
            for (int i = 0; i < NOTIFICATIONS.Length; ++i) {
                NOTIFICATIONS[i] = i;
            }
        }

        public FdStateNotifications (FdMapExtension extension) {
            _mExtension = extension;
            _mNotifications = new OeListInt();
        }

        public void AddNotification (int number) {
            _mNotifications.Add(number);
        }

        public bool Update () {
            // With nothing queued this is true on the first call, so no input is read and no save
            // happens.
            if (_mCounter >= _mNotifications.Count) {
                return true;
            }
            OeInput input = OeInput.Instance();
            if (input.GetPlayerAction("GAME_MENU_SELECT").IsTapped()) {
                _mCounter ++;
                // Reaching the count means the last notice was just dismissed: with two queued,
                // the second tap moves the counter to 2, saves, and plays the final sound.
                if (_mCounter >= _mNotifications.Count) {
                    _mExtension.GetFdSaveData().Save();
                    OeAudioManager.Instance().PlaySound("genGradeS");
                }
                else {
                    OeAudioManager.Instance().PlaySound("genGradeNormal");
                }
            }
            return false;
        }

        public void DrawHud (OeSpriteBatch spriteBatch) {
            _mExtension.GetMap().DrawThingsHud(spriteBatch);
            int width = OeConfigFile.ENGINE_INTERNAL_WIDTH;
            int height = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
            // The panel is drawn 16 pixels below the screen centre; the text lines below are
            // placed at offsets from the centre.
            OeSheetManager.Instance().GetSheet("mainMenuPanelAudio").Draw(spriteBatch, OeColor.WHITE, 1.0f, true, true, null, (width / 2), (height / 2) + 16);
            int x = width / 2;
            int y = height / 2;

            // Once every notice has been dismissed, only the map HUD and the panel are drawn.
            if (_mCounter < _mNotifications.Count) {
                int notif = _mNotifications[_mCounter];
                OeColor color = OeColor.WHITE;
                string name = "";
                string desc0 = "";
                string desc1 = "";
                // Codes 0 to 4 get their shared description first; the switch then sets only name
                // and colour for them, while later codes overwrite both description lines.
                if (notif == NOTIFICATION_0_UNLOCKED_THE_NINJA || notif == NOTIFICATION_1_UNLOCKED_CPT_BONE || notif == NOTIFICATION_2_UNLOCKED_MINI_CHAMP || notif == NOTIFICATION_3_UNLOCKED_PARASITE || notif == NOTIFICATION_4_UNLOCKED_NO_ARMOR) {
                    desc0 = "TRY HIM IN THE";
                    desc1 = "CHARACTER SELECT MENU";
                }
                // A code with no matching case keeps white and empty strings, so only the header
                // and the prompt show text.
                switch (notif) {
                    case NOTIFICATION_0_UNLOCKED_THE_NINJA:
                        name = "THE NINJA";
                        color = OeColor.RED;
                        break;
                    case NOTIFICATION_1_UNLOCKED_CPT_BONE:
                        name = "CPT. BONE";
                        color = OeColor.BLUE;
                        break;
                    case NOTIFICATION_2_UNLOCKED_MINI_CHAMP:
                        name = "MINI CHAMP";
                        color = OeColor.YELLOW;
                        break;
                    case NOTIFICATION_3_UNLOCKED_PARASITE:
                        name = "PARASITE";
                        color = OeColor.PINK;
                        break;
                    case NOTIFICATION_4_UNLOCKED_NO_ARMOR:
                        name = "NO ARMOR STRIKER";
                        color = OeColor.GREEN;
                        break;
                    case NOTIFICATION_5_SINGLE_PLANET:
                        name = "SINGLE PLANET MODE";
                        desc0 = "IN THIS MODE YOU CAN PLAY LEVELS";
                        desc1 = "YOU HAVE REACHED FOR HIGH SCORE";
                        color = OeColor.ORANGE;
                        break;
                    case NOTIFICATION_6_MINIBOSS_RUSH:
                        name = "MINIBOSS RUSH MODE";
                        desc0 = "IN THIS MODE YOU CAN";
                        desc1 = "FIGHT ALL THE MINIBOSSES!";
                        color = OeColor.PURPLE;
                        break;
                    case NOTIFICATION_7_BOSS_RUSH:
                        name = "BOSS RUSH MODE";
                        desc0 = "IN THIS MODE YOU CAN";
                        desc1 = "FIGHT ALL THE BOSSES!";
                        color = OeColor.CYAN;
                        break;
                    case NOTIFICATION_8_BOSS_RUSH_PLUS:
                        name = "BOSS RUSH+ MODE";
                        desc0 = "IN THIS MODE YOU CAN";
                        desc1 = "FIGHT EVERY BOSS AND MINIBOSS!";
                        color = OeColor.CORNFLOWER_BLUE;
                        break;
                    case NOTIFICATION_9_SOUND_TEST:
                        name = "SOUND TEST";
                        desc0 = "LISTEN TO ALL THE SFX AND MUSIC!";
                        desc1 = "TRY IT IN THE EXTRAS MENU!";
                        color = OeColor.VIOLET;
                        break;
                    case NOTIFICATION_10_MODIFIERS:
                        name = "MODIFIERS";
                        desc0 = "TRY VARIOUS GAMEPLAY TWEAKS!";
                        desc1 = "CHECK IT OUT IN THE GAME MODE MENU!";
                        color = OeColor.COMETSTRIKER_PINK;
                        break;
                }
                // Lines are stacked around the centre: header 24 above, name at centre,
                // descriptions 24 and 32 below, and the continue prompt with the select-button
                // glyph 48 below.
                spriteBatch.DrawString(OeConfigFile.ENGINE_DEFAULT_MENU_FONT, "YOU HAVE UNLOCKED", OeColor.WHITE, 1.0f, x, y - 24, OeAlign.CENTER, OeAlign.CENTER);
                spriteBatch.DrawString(OeConfigFile.ENGINE_DEFAULT_MENU_FONT, name, color, 1.0f, x, y, OeAlign.CENTER, OeAlign.CENTER);
                spriteBatch.DrawString(OeConfigFile.ENGINE_DEFAULT_MENU_FONT, desc0, OeColor.GRAY, 1.0f, x, y + 24, OeAlign.CENTER, OeAlign.CENTER);
                spriteBatch.DrawString(OeConfigFile.ENGINE_DEFAULT_MENU_FONT, desc1, OeColor.GRAY, 1.0f, x, y + 32, OeAlign.CENTER, OeAlign.CENTER);
                FdGlobals.DrawStringsAndGlyph(spriteBatch, OeColor.GRAY, x, y + 48, "6x6", "PRESS ", "GAME_MENU_SELECT", " TO CONTINUE");
            }
        }
       
    }
}
