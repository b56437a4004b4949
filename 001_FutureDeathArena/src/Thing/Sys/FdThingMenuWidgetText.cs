/*
 * Draws one line of menu text whose content, centring and colour come from string settings. The
 * constructor registers defaults, Do_JustStarted parses them into fields, and Do_Draw reads only
 * those fields. Do_JustStarted must therefore run before the first draw. A nonzero special value
 * replaces the configured text with a sound-test string or a fixed divider.
 */
#region

using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.Utils;

#endregion

namespace FutureDeathArena.Thing.Sys
{
    internal class FdThingMenuWidgetText : FdThingMenuWidget
    {
        protected const string SETTINGS_STR_TEXT = "STR_TEXT";
        public const string SETTINGS_BLN_IS_CENTERED_X = "BLN_IS_CENTERED_X";
        public const string SETTINGS_BLN_IS_CENTERED_Y = "BLN_IS_CENTERED_Y";
        public const string SETTINGS_INT_COLOR_R = "INT_COLOR_R";
        public const string SETTINGS_INT_COLOR_G = "INT_COLOR_G";
        public const string SETTINGS_INT_COLOR_B = "INT_COLOR_B";
        public const string SETTINGS_INT_SPECIAL = "INT_SPECIAL";

        public int mSpecial;
        public bool mIsCenteredX;
        public bool mIsCenteredY;
        public string mText;
        public OeColor mColor;

        public FdThingMenuWidgetText ()
        {
            // Defaults give white, uncentred placeholder text. The booleans are read by character,
            // so "F" means false.
            Do_InitSetting(SETTINGS_STR_TEXT, "SOMETHING");
            Do_InitSetting(SETTINGS_BLN_IS_CENTERED_X, "F");
            Do_InitSetting(SETTINGS_BLN_IS_CENTERED_Y, "F");
            Do_InitSetting(SETTINGS_INT_COLOR_R, "255");
            Do_InitSetting(SETTINGS_INT_COLOR_G, "255");
            Do_InitSetting(SETTINGS_INT_COLOR_B, "255");
            Do_InitSetting(SETTINGS_INT_SPECIAL, "0");
        }

        public override void Do_Draw (OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            OeColor _color = mColor;
            string _text = mText;
            int x_offset = 0;
            int y_offset = 0;
            // Specials 1 and 2 show the current sound-test music or SFX name in gray instead of
            // mText.
            if (mSpecial == 1)
            {
                _text = GetCurrentSoundTestMusic();
                _color = OeColor.GRAY;
            }

            if (mSpecial == 2)
            {
                _text = GetCurrentSoundTestSfx();
                _color = OeColor.GRAY;
            }

            // Special 3 draws a fixed divider string 2 pixels lower, keeping the configured
            // colour.
            if (mSpecial == 3)
            {
                _text = ".._ ___________________ _..";
                y_offset = 2;
            }

            spriteBatch.DrawString(OeConfigFile.ENGINE_DEFAULT_MENU_FONT, _text, _color, 1f, Get_X() + x_offset, Get_Y() + y_offset, OeAlign.ToAlign(mIsCenteredX), OeAlign.ToAlign(mIsCenteredY));
        }

        public override void Do_JustStarted ()
        {
            base.Do_JustStarted();
            mSpecial = Get_SettingToInt(SETTINGS_INT_SPECIAL);
            mIsCenteredX = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_CENTERED_X);
            mIsCenteredY = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_CENTERED_Y);
            mText = Get_Setting(SETTINGS_STR_TEXT);

            int _r = Get_SettingToInt(SETTINGS_INT_COLOR_R);
            int _g = Get_SettingToInt(SETTINGS_INT_COLOR_G);
            int _b = Get_SettingToInt(SETTINGS_INT_COLOR_B);
            // In C#'s default unchecked context, a component outside 0..255 wraps instead of
            // clamping, so a setting of 256 becomes 0.
            mColor = new OeColor((byte)_r, (byte)_g, (byte)_b);
        }
    }
}
