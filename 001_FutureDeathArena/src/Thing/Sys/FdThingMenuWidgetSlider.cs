/*
 * Draws and drives a menu slider with a label, a filled bar, a knob and a value caption. The value
 * comes from the user config for SFX volume (action 200) or music volume (action 201). For action
 * 109 it is the internal-resolution multiple divided by its maximum, and for action 105 the
 * temporary window-size multiple divided by its maximum. GetTouchRectangle fills mRect, and
 * WidgetAction reads mRect for the mouse math. Left and right input on the controller, or a mouse
 * press, passes a step or a 0..1 fraction to DoAction.
 */
#region

using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;

#endregion

namespace FutureDeathArena.Thing.Sys
{
    internal class FdThingMenuWidgetSlider : FdThingMenuWidgetButton
    {
        public FdThingMenuWidgetSlider ()
        {
            mPermDisableRight = true;
            mPermDisableLeft = true;
        }

        public override void Do_Draw (OeSpriteBatch spriteBatch, double delta)
        {
            string _string = "";
            // Stays at 1 for any other action, which draws a full bar with an empty label.
            float _amount = 1f;
            if (mButtonAction == 200)
            {
                _amount = OeConfigFileUser.USER_VOLUME_SFX;
                _string = "SFX Volume";
            }
            if (mButtonAction == 201)
            {
                _amount = OeConfigFileUser.USER_VOLUME_MUSIC;
                _string = "Music Volume";
            }
            if (mButtonAction == 109)
            {
                // A ratio of current to maximum, so a multiple of 2 with a maximum of 4 gives 0.5
                // and a half-filled bar.
                _amount = (float)OeConfigFileUser.USER_INTERNAL_RESOLUTION_MULTIPLE / (float)GetVideoInternalResolutionMultipleToggleMaxValue();
                _string = "Internal Resolution";
            }
            if (mButtonAction == 105)
            {
                _amount = (float)OeThingMenuWidget._mTempWindowSizeMultiple / (float)GetVideoChangeWindowSizeMultipleMaxValue();
                _string = "Window Size";
            }
            if (IsSelected())
            {
                DrawArrow (spriteBatch, _string);
                DrawLine (spriteBatch);
            }

            // Scales the 0..1 fraction to a pixel width of 0..100, matching the 100-pixel touch
            // rectangle.
            _amount *= 100f;

            int w = (int)_amount;

            float xx = Get_X();
            float yy = Get_Y() + 20;
            spriteBatch.DrawString(GetFont(), _string, GetCurrentColor(), 1f, Get_X(), Get_Y(), OeAlign.ToAlign(mIsCenteredX), OeAlign.ToAlign(mIsCenteredY));
            
            if (OeGlobals.INGAME_SHOW_COLLISION)
            {
                OeDrawTool.DrawRectangle(spriteBatch, OeColor.RED, 1f, GetTouchRectangle(), 0f, false);
            }
            
            // the cell
            OeSheetManager.Instance().GetSheet("audioSliderCell").DrawDestinationRect(spriteBatch, OeColor.WHITE, 1f, false, null, (int)xx - 50, (int)yy - 2, w, 4, 1f, 1f, 0f, false, false, 0f, 0f);
            // the container
            OeSheetManager.Instance().GetSheet("audioSliderContainer").Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null, xx, yy);
            // the knob
            OeSheetManager.Instance().GetSheet("audioSliderKnob").Draw(spriteBatch, OeColor.WHITE, 1f, true, true, null, xx + w - 50, yy);


            string _percent = "";
            OeColor _color = GetCurrentColor();
            float xPercent = xx + 56;
            float yPercent = yy - 3;
            bool is_centered_x = false;
            bool is_centered_y = false;
            // Volume captions show the integer percent to the right of the bar, left-aligned.
            if (mButtonAction == 200 || mButtonAction == 201)
            {
                _percent = w + "%";
            }

            // Resolution and window-size captions are centred under the bar. They are gray unless
            // the slider is selected, in which case the helper text is drawn.
            if (mButtonAction == 109 ||
                mButtonAction == 105)
            {
                if (IsSelected())
                {
                    DrawHelperText(spriteBatch, mHelperString);
                }
                else
                {
                    _color = OeColor.GRAY;
                }
                xPercent = xx;
                yPercent = yy + 12;
                is_centered_x = true;
            }

            if (mButtonAction == 109)
            {
                // _amount is already scaled here, so this is true only when the resolution
                // multiple itself is 0.
                if (IsSelected() && _amount == 0f){
                    _color = OeColor.GREEN;
                }
                _percent = GetInternalResolutionMultipleString();
            }

            if (mButtonAction == 105)
            {
                _percent = GetChangeWindowSizeMultipleString();
            }


            spriteBatch.DrawString(GetFont(), _percent, _color, 1f, xPercent, yPercent, OeAlign.ToAlign(is_centered_x), OeAlign.ToAlign(is_centered_y));
        }

        public override OeRectangle GetTouchRectangle ()
        {
            // A 100x28 box centred on X with its top at Y, so each pixel across maps to 1% of the
            // value.
            mRect.width = 100;
            mRect.height = 28;
            mRect.x = (int)Get_X() - mRect.width / 2;
            mRect.y = (int)Get_Y();
            return mRect;
        }

        public override void WidgetAction ()
        {
            base.WidgetAction();

            if (IsSelected())
            {
                int i = 0;
                // Holding either stick direction arms the controller and disarms the mouse. With
                // neither held, controller arming is cleared.
                if (OeInput.Instance().GetPlayerAction("GAME_LS_LEFT").IsPressed())
                {
                    mIsArmedController = true;
                    mIsArmedMouse = false;
                }
                else if (OeInput.Instance().GetPlayerAction("GAME_LS_RIGHT").IsPressed())
                {
                    mIsArmedController = true;
                    mIsArmedMouse = false;
                }
                else
                {
                    mIsArmedController = false;
                }

                if (OeInput.Instance().GetPlayerAction("GAME_LS_LEFT").IsReleased())
                {
                    i = -1;
                }
                // Checked after left, so if both are released in the same frame the step is +1.
                if (OeInput.Instance().GetPlayerAction("GAME_LS_RIGHT").IsReleased())
                {
                    i = 1;
                }


                if (i != 0)
                {
                    DoAction(i, mButtonAction, mDataOne, mDataTwo);
                }
                else
                {
                    bool is_pressed = OeInput.MOUSE_LEFT_CLICK.IsPressed();
                    float my = Get_AdjustedMouseY();
                    // A press starts inside the widget, or continues a drag already armed by the
                    // mouse while the pointer's Y stays within mRect. The pointer's X may leave
                    // the box because the result is clamped.
                    if (is_pressed && mIsInside || is_pressed && mIsArmedMouse && my >= mRect.GetTop() && my <= mRect.GetBottom())
                    {
                        mIsArmedController = false;
                        mIsArmedMouse = true;
                        mIsInside = true;
                        // Distance from the right edge as a fraction of 100: a pointer 30 pixels
                        // left of the right edge gives 1 - 0.3 = 0.7.
                        float _new_amount = 1f - (mRect.GetRight() - Get_AdjustedMouseX()) / 100f;
                        _new_amount = OeMath.Min(_new_amount, 1f);
                        _new_amount = OeMath.Max(_new_amount, 0f);

                        int a = DoAction(0, mButtonAction, mDataOne, mDataTwo, _new_amount);
                        // The sign of DoAction's result picks the right or left menu sound; a
                        // result of 0 plays none.
                        if (a > 0)
                        {
                            OeThingMenuWidget.PlayMenuSoundRight();
                        }else if (a < 0)
                        {
                            OeThingMenuWidget.PlayMenuSoundLeft();
                        }
                    }
                    else
                    {
                        mIsArmedMouse = false;
                    }
                }

            }
        }

        /// <summary>
        /// Empty override: all of this slider's input handling happens in WidgetAction.
        /// </summary>
        public override void HandleAction ()
        {
        }
    }
}
