/*
 * Draws a background picture, either a fixed sheet or an animation, placed against the camera with
 * per-axis locking, offsets, parallax factors and a steady drift, and optionally tiled across the
 * visible area. The constructor registers settings, and Do_JustReset copies them into fields and
 * picks the sheet or animation, so it has to run before anything can be drawn. Each tick,
 * Base_UpdateAction advances the drift and the animation. Do_UpdateLastRenderPosition keeps the
 * previous drift, so Do_Draw can interpolate between the two and then hand the position to a
 * single draw or to the tiling helpers. When OeGlobals.IS_DEBUG is set, each instance can show an
 * editing window, numbered by a static counter. A broadcast of type 9000 whose first packet equals
 * this painting's number completes it.
 */
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Gui;

namespace AlreNo.Thing
{
    public class OeThingObjectPainting : OeThing
    {
        /// <summary>
        /// Setting keys; the prefix of a key's name (BLN, FLT, INT, STR) matches the reader
        /// Do_JustReset uses for it.
        /// </summary>
        protected const string SETTINGS_BLN_IS_LOCKED_X = "BLN_IS_LOCKED_X";
        protected const string SETTINGS_BLN_IS_LOCKED_Y = "BLN_IS_LOCKED_Y";
        protected const string SETTINGS_FLT_DEPTH = "FLT_DEPTH";
        protected const string SETTINGS_INT_OFFSET_X = "INT_OFFSET_X";
        protected const string SETTINGS_INT_OFFSET_Y = "INT_OFFSET_Y";
        protected const string SETTINGS_INT_NUMBER = "INT_NUMBER";

        protected const string SETTINGS_BLN_IS_ANIMATED = "BLN_IS_ANIMATED";
        protected const string SETTINGS_INT_FLIP_SPEED = "INT_FLIP_SPEED";
        protected const string SETTINGS_STR_PAINTING = "STR_PAINTING";

        protected const string SETTINGS_FLT_SPEED_X = "FLT_SPEED_X";
        protected const string SETTINGS_FLT_SPEED_Y = "FLT_SPEED_Y";
        protected const string SETTINGS_FLT_VELOCITY_X = "FLT_VELOCITY_X";
        protected const string SETTINGS_FLT_VELOCITY_Y = "FLT_VELOCITY_Y";

        protected const string SETTINGS_BLN_IS_REPEAT_X = "BLN_IS_REPEAT_X";
        protected const string SETTINGS_BLN_IS_REPEAT_Y = "BLN_IS_REPEAT_Y";

        protected const string SETTINGS_BLN_IS_SPECIAL = "BLN_IS_SPECIAL";
        protected const string SETTINGS_BLN_CAN_SHOW_TOOL = "BLN_CAN_SHOW_TOOL";


        /// <summary>
        /// Working copies of the settings, filled by Do_JustReset; edits made in Tool change only
        /// these fields, not the stored settings.
        /// </summary>
        public bool mIsLockedX;
        public bool mIsLockedY;
        public float mDepth;
        public int mOffsetX;
        public int mOffsetY;
        public int mNumber;
        public string mPaintingName;

        /// <summary>
        /// Do_JustReset sets at most one: mAnimation when animated, otherwise mSheet from the sheet
        /// manager, which Do_Draw still checks for null.
        /// </summary>
        public OeSheet mSheet;
        public OeAnimation mAnimation;


        /// <summary>
        /// Parallax factors that scale the camera's travel away from the initial position in
        /// Do_Draw.
        /// </summary>
        public float mSpeedX;
        public float mSpeedY;

        /// <summary>
        /// Per-tick drift added to mCurrentX/Y in Base_UpdateAction, independent of the camera.
        /// </summary>
        public float mVelocityX;
        public float mVelocityY;

        /// <summary>
        /// Accumulated drift for the previous and the current tick; Do_Draw interpolates between
        /// them by delta, and every reset sets both back to zero.
        /// </summary>
        public float mLastX;
        public float mLastY;
        public float mCurrentX;
        public float mCurrentY;

        public bool mIsRepeatX;
        public bool mIsRepeatY;

        public bool mCanShowTool;

        /// <summary>
        /// Static, so one toggle shows or hides the tool windows of every painting whose
        /// mCanShowTool is set.
        /// </summary>
        public static bool IS_SHOWING_TOOL;
        public int mMyToolNumber;
        /// <summary>
        /// Shared by all instances; each one takes the next value in Do_JustStarted, and Tool uses
        /// it for a distinct window name and a horizontal slot.
        /// </summary>
        public static int TOOL_COUNTER;

        /// <summary>
        /// Defaults use "T"/"F" for booleans: only Y is locked, the picture is a static sheet named
        /// "Z", nothing moves or repeats, and the number is -1.
        /// </summary>
        public OeThingObjectPainting()
        {

            Do_InitSetting(SETTINGS_BLN_IS_LOCKED_X, "F");
            Do_InitSetting(SETTINGS_BLN_IS_LOCKED_Y, "T");
            Do_InitSetting(SETTINGS_FLT_DEPTH, ".5");
            Do_InitSetting(SETTINGS_INT_OFFSET_X, "0");
            Do_InitSetting(SETTINGS_INT_OFFSET_Y, "0");
            Do_InitSetting(SETTINGS_INT_NUMBER, "-1");

            Do_InitSetting(SETTINGS_BLN_IS_ANIMATED, "F");
            Do_InitSetting(SETTINGS_INT_FLIP_SPEED, "0");
            Do_InitSetting(SETTINGS_STR_PAINTING, "Z");

            Do_InitSetting(SETTINGS_FLT_SPEED_X, "0");
            Do_InitSetting(SETTINGS_FLT_SPEED_Y, "0");
            Do_InitSetting(SETTINGS_FLT_VELOCITY_X, "0");
            Do_InitSetting(SETTINGS_FLT_VELOCITY_Y, "0");

            Do_InitSetting(SETTINGS_BLN_IS_REPEAT_X, "F");
            Do_InitSetting(SETTINGS_BLN_IS_REPEAT_Y, "F");

            Do_InitSetting(SETTINGS_BLN_IS_SPECIAL, "F");
            Do_InitSetting(SETTINGS_BLN_CAN_SHOW_TOOL, "F");


        }

        public override void Do_JustStarted()
        {
            Do_SetIgnoringTransitions(true);
            Do_SetDrawForced(true);

            // The number is taken before the duplicate check, so a duplicate that gets destroyed
            // still uses up a counter value and leaves an empty window slot.
            mMyToolNumber = TOOL_COUNTER;
            TOOL_COUNTER++;

            Do_DestroyIfDuplicate();
        }

        public override void Do_JustReset()
        {
            // Both are cleared first, so a reset that switches between animated and static leaves
            // no old source behind, because Do_Draw checks mSheet before mAnimation.
            this.mSheet = null;
            this.mAnimation = null;

            this.mIsLockedX = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_LOCKED_X);
            this.mIsLockedY = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_LOCKED_Y);
            this.mDepth = Get_SettingToFloat(SETTINGS_FLT_DEPTH);
            this.mOffsetX = Get_SettingToInt(SETTINGS_INT_OFFSET_X);
            this.mOffsetY = Get_SettingToInt(SETTINGS_INT_OFFSET_Y);
            this.mNumber = Get_SettingToInt(SETTINGS_INT_NUMBER);
            this.mPaintingName = Get_Setting(SETTINGS_STR_PAINTING);


            // One STR_PAINTING value names either the animation or the sheet, depending on this
            // flag.
            if (Get_SettingToBooleanByChar(SETTINGS_BLN_IS_ANIMATED))
            {
                int maxLoops = Get_SettingToInt(SETTINGS_INT_FLIP_SPEED);

                this.mAnimation = new OeAnimation(this.mPaintingName, maxLoops);
            }
            else
            {
                this.mSheet = OeSheetManager.Instance().GetSheet(this.mPaintingName);
            }

            this.mSpeedX = Get_SettingToFloat(SETTINGS_FLT_SPEED_X);
            this.mSpeedY = Get_SettingToFloat(SETTINGS_FLT_SPEED_Y);
            this.mVelocityX = Get_SettingToFloat(SETTINGS_FLT_VELOCITY_X);
            this.mVelocityY = Get_SettingToFloat(SETTINGS_FLT_VELOCITY_Y);

            // Drift starts again from zero on every reset, so no velocity motion carries over
            // across a reset.
            this.mLastX = 0;
            this.mLastY = 0;
            this.mCurrentX = 0;
            this.mCurrentY = 0;


            this.mIsRepeatX = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_REPEAT_X);
            this.mIsRepeatY = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_REPEAT_Y);

            this.mCanShowTool = Get_SettingToBooleanByChar(SETTINGS_BLN_CAN_SHOW_TOOL);
        }

        public override void Base_UpdateAction()
        {
            base.Base_UpdateAction();

            // The editor is built only when debug mode, this painting's permission and the global
            // toggle all hold.
            if (OeGlobals.IS_DEBUG && mCanShowTool && IS_SHOWING_TOOL)
            {
                Tool();
            }

            // Drift grows with no bound or wrap; with velocity 2 it reads 2, 4, 6 on successive
            // ticks.
            this.mCurrentX += this.mVelocityX;
            this.mCurrentY += this.mVelocityY;

            if (this.mAnimation != null)
            {
                this.mAnimation.Update();
            }

        }

        /// <summary>
        /// Builds the debug editor; if OeGui.StartWindow returns true, no controls are laid out.
        /// </summary>
        public void Tool()
        {
            int xTitle = 4;
            int w = 120;
            int h = 480;

            // Windows sit side by side: tool number 3 with width 120 opens at x = 360.
            float ww = mMyToolNumber * 1.0f;


            // The window id joins the number and the painting name, for example "painting2Z".
            if (OeGui.StartWindow("painting" + mMyToolNumber + mPaintingName, w, h, true, true, (int)(ww * w), 0))
            {
                return;
            }

            int szw = 100;
            int szh = 25;
            // Label row n sits at n*26 and its text box directly below at (n+1)*26.
            int my = 26;

            OeGui.CheckBox("LockedX", xTitle, 0 * my, ref mIsLockedX);
            OeGui.CheckBox("LockedY", xTitle, 1 * my, ref mIsLockedY);

            OeGui.Label("Depth", xTitle, my * 2);
            // Each box shows the field's current value, and the callback writes the parsed text
            // back, so Do_Draw uses the edit on the next frame until a later Do_JustReset restores
            // the stored setting.
            OeGui.TextBox(xTitle, my * 3, szw, szh, OeUtils.ToString(mDepth), (string text) =>
            {
                mDepth = OeUtils.TryParseFloat(text);
            });

            OeGui.Label("Offset X", xTitle, my * 4);
            OeGui.TextBox(xTitle, my * 5, szw, szh, OeUtils.ToString(mOffsetX), (string text) =>
            {
                mOffsetX = OeUtils.TryParseInt(text);
            });

            OeGui.Label("Offset Y", xTitle, my * 6);
            OeGui.TextBox(xTitle, my * 7, szw, szh, OeUtils.ToString(mOffsetY), (string text) =>
            {
                mOffsetY = OeUtils.TryParseInt(text);
            });

            OeGui.Label("Speed X", xTitle, my * 8);
            OeGui.TextBox(xTitle, my * 9, szw, szh, OeUtils.ToString(mSpeedX), (string text) =>
            {
                mSpeedX = OeUtils.TryParseFloat(text);
            });

            OeGui.Label("Speed Y", xTitle, my * 10);
            OeGui.TextBox(xTitle, my * 11, szw, szh, OeUtils.ToString(mSpeedY), (string text) =>
            {
                mSpeedY = OeUtils.TryParseFloat(text);
            });

            OeGui.Label("Velocity X", xTitle, my * 12);
            OeGui.TextBox(xTitle, my * 13, szw, szh, OeUtils.ToString(mVelocityX), (string text) =>
            {
                mVelocityX = OeUtils.TryParseFloat(text);
            });

            OeGui.Label("Velocity Y", xTitle, my * 14);
            OeGui.TextBox(xTitle, my * 15, szw, szh, OeUtils.ToString(mVelocityY), (string text) =>
            {
                mVelocityY = OeUtils.TryParseFloat(text);
            });


            // Ticking both boxes sends drawing down the grid path in DrawRepeatX.
            OeGui.CheckBox("RepeatX", xTitle, my * 16, ref mIsRepeatX);
            OeGui.CheckBox("RepeatY", xTitle, my * 17, ref mIsRepeatY);
        }

        /// <summary>
        /// Stores the previous drift next to the base class's own last position, giving Do_Draw
        /// both ends of the interpolation.
        /// </summary>
        public override void Do_UpdateLastRenderPosition()
        {
            base.Do_UpdateLastRenderPosition();
            this.mLastX = this.mCurrentX;
            this.mLastY = this.mCurrentY;
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {

            // mSheet wins; an animation supplies whichever sheet is current for this frame.
            OeSheet sheet = null;

            if (this.mSheet != null)
                sheet = this.mSheet;
            else if (this.mAnimation != null)
                sheet = this.mAnimation.GetCurrentSheet();

            // Nothing is drawn when neither source yields a sheet.
            if (sheet == null)
                return;

            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

            float initialX = Get_InitialX();
            float initialY = Get_InitialY();

            float renderedX = Get_Camera().GetRenderedInterpolatedX(delta);
            float renderedY = Get_Camera().GetRenderedInterpolatedY(delta);

            // A locked axis starts at the initial position minus half a tile (integer division, so
            // an odd tile size rounds down): initial 100 with tile 32 gives 84. An unlocked axis
            // starts at the view's left or top edge: camera 300 with width 640 gives -20.
            float x = mIsLockedX ? Get_InitialX() - tileSize / 2 : renderedX - Get_Camera().GetWidthFloat() / 2;
            float y = mIsLockedY ? Get_InitialY() - tileSize / 2 : renderedY - Get_Camera().GetHeightFloat() / 2;


            x += this.mOffsetX;
            y += this.mOffsetY;

            // Camera travel scaled by speed: initial 100, camera 300 and speed 0.5 add 100. On an
            // unlocked axis, speed -1 cancels the camera term and leaves initialX - width/2, which
            // holds the picture still in the world.
            x += (renderedX - initialX) * mSpeedX;
            y += (renderedY - initialY) * mSpeedY;


            
            x += (float)OeGlobals.GetInterpolated(delta, this.mCurrentX, this.mLastX);
            y += (float)OeGlobals.GetInterpolated(delta, this.mCurrentY, this.mLastY);

            // With both flags set, the X path runs and tiles every column in Y as well; Y alone
            // tiles a single column.
            if (!mIsRepeatX && !mIsRepeatY)
            {
                Draw(spriteBatch, sheet, x, y);
            }
            else
            {

                if (mIsRepeatX)
                {
                    DrawRepeatX(spriteBatch, sheet, x, y);

                }
                else
                {
                    DrawRepeatY(spriteBatch, sheet, x, y);
                }


            }

        }

        /// <summary>
        /// Tiles horizontally across the camera view plus one sheet width of margin on each side.
        /// </summary>
        private void DrawRepeatX(OeSpriteBatch spriteBatch, OeSheet sheet, float x, float y)
        {

            float sheetWidth = sheet.GetRectangle().width;

            float leftWidth = Get_Camera().GetLeftFloat() - sheetWidth;
            float rightWidth = Get_Camera().GetRightFloat() + sheetWidth;


            float xx = x;



            // Shifts the start by whole sheet widths until it lies inside the margins, which keeps
            // the tiling phase. Example: width 100 with view 0 to 640 gives margins -100 and 740,
            // and x = -350 steps to -250, -150, then -50.
            while (xx <= leftWidth || xx + sheetWidth >= rightWidth)
            {
                if (xx <= leftWidth)
                {
                    xx += sheetWidth;
                }
                else
                {
                    xx -= sheetWidth;
                }
            }

            Draw(spriteBatch, sheet, xx, y);

            // Each drawn column is tiled vertically, so together they form a grid.
            if (mIsRepeatY)
            {
                DrawRepeatY(spriteBatch, sheet, xx, y);
            }

            // Steps left, and the copy that reaches the left margin is still drawn; from -50 that
            // is a single copy at -150.
            float a = xx;


            while (true)
            {
                a -= sheetWidth;

                Draw(spriteBatch, sheet, a, y);
                if (mIsRepeatY)
                {
                    DrawRepeatY(spriteBatch, sheet, a, y);
                }

                if (a <= leftWidth)
                    break;

            }



            // Steps right until a copy's right edge reaches the right margin: 50, 150 and so on up
            // to 650 in the example, so copies span -150 to 650.
            float b = xx;

            while (true)
            {
                b += sheetWidth;

                Draw(spriteBatch, sheet, b, y);
                if (mIsRepeatY)
                {
                    DrawRepeatY(spriteBatch, sheet, b, y);
                }

                if (b + sheetWidth >= rightWidth)
                    break;
            }

        }


        /// <summary>
        /// Vertical counterpart of DrawRepeatX, using the view's top and bottom with one sheet
        /// height of margin, and drawing only at the given x.
        /// </summary>
        private void DrawRepeatY(OeSpriteBatch spriteBatch, OeSheet sheet, float x, float y)
        {

            float sheetHeight = sheet.GetRectangle().height;

            float topHeight = Get_Camera().GetTopFloat() - sheetHeight;
            float bottomHeight = Get_Camera().GetBottomFloat() + sheetHeight;


            float yy = y;



            // Moves the start row into the margins in whole sheet heights before tiling upward and
            // then downward.
            while (yy <= topHeight || yy + sheetHeight >= bottomHeight)
            {
                if (yy <= topHeight)
                {
                    yy += sheetHeight;
                }
                else
                {
                    yy -= sheetHeight;
                }
            }

            Draw(spriteBatch, sheet, x, yy);

            float a = yy;


            while (true)
            {
                a -= sheetHeight;

                Draw(spriteBatch, sheet, x, a);

                if (a <= topHeight)
                    break;

            }



            float b = yy;

            while (true)
            {
                b += sheetHeight;

                Draw(spriteBatch, sheet, x, b);

                if (b + sheetHeight >= bottomHeight)
                    break;
            }
        }

        /// <summary>
        /// Every copy passes through here, so a depth edit from Tool applies to all tiles at once.
        /// </summary>
        private void Draw(OeSpriteBatch spriteBatch, OeSheet sheet, float x, float y)
        {
            sheet.Draw(spriteBatch, OeColor.WHITE,mDepth, false, false, null, x, y);
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {


            // Any other type or number is ignored. With the default number of -1, a packet1 of -1
            // completes every painting still at that default.
            if (type == 9000)
            {
                if (packet1 == this.mNumber)
                {
                    Do_SetComplete();
                }

            }

        }


    }
}
