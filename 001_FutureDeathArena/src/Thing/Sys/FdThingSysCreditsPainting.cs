/*
 * Shows a framed image beside the credits and cross-fades between pictures on broadcasts.
 * Broadcast 34 loads "credImage_" plus a number into the second sheet and fades it in over the
 * shared 120-frame timer; when the fade ends, that sheet replaces the first. Broadcast 35 fades
 * both sheets out once and marks the painting done. The border is loaded on start and drawn every
 * frame, even after done, and all three sheets are disposed on completion.
 */
using FutureDeathArena;
using FutureDeathArena.Thing;
using FutureDeathArena.Thing.Boss;
using FutureDeathArena.Thing.Enemy;
using FutureDeathArena.Thing.Object;
using FutureDeathArena.Thing.Sys;
using AlreNo;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Collections;
using AlreNo.Utils;
using Microsoft.Xna.Framework.Graphics;

namespace FutureDeathArena.Thing.Sys
{
    internal class FdThingSysCreditsPainting : FdThing
    {
        public bool mIsFadingIn;
        public bool mIsFadingOut;
        public bool mIsDone;
        /// <summary>
        /// A single timer serves both the fade-in and the fade-out.
        /// </summary>
        public OeFrameTimer mTimer;
        public OeSheet mSheetOne;
        public OeSheet mSheetTwo;
        public OeSheet mSheetBorder;
        public OeColor mColorOne;
        public OeColor mColorTwo;
        // ----------------------------------------------------
        // Construction
        // ----------------------------------------------------
        public FdThingSysCreditsPainting() : base()
        {
            this.mTimer = new OeFrameTimer();
            this.mColorOne = new OeColor(OeColor.WHITE);
            this.mColorTwo = new OeColor(OeColor.WHITE);
        }
        // ----------------------------------------------------
        // Basics
        // ----------------------------------------------------
        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
            // Once done, every broadcast is ignored, so no image returns after the fade-out.
            if (mIsDone) { return; }
            if (type == 34)
            {
                // Image numbers are capped by difficulty: up to 9 at difficulty 0, 10 at
                // difficulty 1 and 12 at difficulty 2. Difficulty 3 accepts numbers above 12 only
                // with at least 7 ranks, and any other value has no cap.
                if (OeTuningManager.DIFFICULTY == 0 && packet1 > 9) { return; }
                if (OeTuningManager.DIFFICULTY == 1 && packet1 > 10) { return; }
                if (OeTuningManager.DIFFICULTY == 2 && packet1 > 12) { return; }
                if (OeTuningManager.DIFFICULTY == 3 && packet1 > 12 && FdGameStatus.Current().AmountOfRanks() < 7) { return; }
                string nextName = "credImage_" + OeUtils.GetStringFromNumberWithZerosTens(packet1);
                // A new image arriving mid-fade disposes the pending second sheet before loading
                // the new one.
                DisposeSheet(mSheetTwo);
                mSheetTwo = InjectSheet(nextName);
                mIsFadingIn = true;
            }
            if (type == 35)
            {
                // A repeated broadcast 35 does not restart the fade-out.
                if (!mIsFadingOut)
                {
                    mIsFadingOut = true;
                    mTimer.Reset();
                }
            }
        }
        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            if (mSheetBorder != null)
            {
                mSheetBorder.Draw(spriteBatch, OeColor.WHITE, 0f, true, true, null, 104f, (float)Get_Camera().GetCenterY());
            }
            if (mIsDone) { return; }
            if (mIsFadingIn || mIsFadingOut)
            {
                // Cross-fade example: at 0.5, sheet two gets alpha 127 (127.5 truncated) and sheet
                // one gets 128, so the two always sum to 255.
                mColorTwo.a = (byte)(mTimer.GetPercentage() * 255f);
                mColorOne.a = (byte)(255 - mColorTwo.a);
            }
            else
            {
                mColorTwo.a = 255;
                mColorOne.a = 255;
            }
            if (mSheetOne != null)
            {
                mSheetOne.Draw(spriteBatch, mColorOne, 0f, true, true, null, 104f, (float)Get_Camera().GetCenterY());
            }
            if (mSheetTwo != null)
            {
                // Sheet two is drawn after sheet one, so it layers on top. Both are centred at x
                // 104 and the camera's centre y.
                mSheetTwo.Draw(spriteBatch, mColorTwo, 0f, true, true, null, 104f, (float)Get_Camera().GetCenterY());
            }
        }
        public override void Do_JustCompleted()
        {
            base.Do_JustCompleted();
            DisposeSheet(mSheetOne);
            DisposeSheet(mSheetTwo);
            DisposeSheet(mSheetBorder);
            mSheetOne = null;
            mSheetTwo = null;
            mSheetBorder = null;
        }
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            this.mIsFadingIn = false;
            this.mIsFadingOut = false;
            this.mIsDone = false;
            // Arms the 120-frame timer used by both fades.
            this.Do_ResetFrameTimer(mTimer, 120);

            DisposeSheet(mSheetBorder);
            mSheetBorder = InjectSheet("credFrame");
            DisposeSheet(mSheetOne);
            mSheetOne = null;
            DisposeSheet(mSheetTwo);
            mSheetTwo = null;
        }
        public OeSheet InjectSheet(string name)
        {
            string toInject = "data/gfx/special/credits/" + name + ".png";
            return new OeSheet(OeTextureManager.Instance().GetTexture(toInject));
        }
        public void DisposeSheet(OeSheet sheet)
        {
            if (sheet != null) { sheet.Dispose(); }
        }
        public override void Do_Action()
        {
            base.Do_Action();
            if (mIsFadingIn)
            {
                // When the fade-in finishes, the new image becomes sheet one, the old one is
                // disposed, and sheet two is emptied for the next broadcast.
                if (mTimer.Update())
                {
                    OeSheet temp = mSheetOne;
                    mSheetOne = mSheetTwo;
                    mSheetTwo = null;
                    DisposeSheet(temp);
                    mIsFadingIn = false;
                }
            }
            if (mIsFadingOut)
            {
                // When the fade-out finishes, both images are released and mIsDone stops further
                // drawing of them and further broadcasts. The border keeps drawing.
                if (mTimer.Update())
                {
                    DisposeSheet(mSheetOne);
                    DisposeSheet(mSheetTwo);
                    mSheetOne = null;
                    mSheetTwo = null;
                    mIsFadingOut = false;
                    mIsDone = true;
                }
            }
        }
    }
}
