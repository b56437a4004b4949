/*
 * Draws a clickable button and reports a click only when the left button is pressed and then
 * released while the pointer stays over it. mIsReady carries this armed state from one Update call
 * to the next and also darkens the face drawn by DrawHud.
 */
using AlreNo.Globals;
using AlreNo.Utils;


namespace AlreNo.Gui {
  public class OeWidgetButton : OeWidget {

    public string   mText;
    public bool     mIsReady;

    //---------------------------------------- constructors ---------------------------------------//   
    public OeWidgetButton(OeWindow window, string key) : base(window, key) { }

    //----------------------------------------- public/abstract -----------------------------------//

    //--------------------------------------------- public ---------------------------------------//
    public bool Update() {
      // When the pointer is outside or the widget is not eligible, control falls through and
      // clears mIsReady, so pressing inside, dragging out and releasing never counts as a click.
      if (IsMouseInWidget() && IsEligible()) {
        AddHighlight();
        // Release is tested before tap, so a press that armed the button on an earlier call is
        // consumed here and yields true only once.
        if (IsLeftClickReleased() && mIsReady) {
          mIsReady = false;
          return true;
        }
        if (IsLeftClickTapped()) {
          mIsReady = true;
          return false;
        }
        return false;
      }
      mIsReady = false; 
      return false;
    }

    public override void DrawHud(OeSpriteBatch spriteBatch) {
      int delta = 1;

      OeColor c = OeColor.LIGHT_GRAY;

      // While armed (held down over the button), the face is GRAY instead of LIGHT_GRAY.
      if (mIsReady) {
        c = OeColor.GRAY;
      }

      OeDrawTool.DrawRectangle(spriteBatch, FixColor(c), 
                               GetDepth(), GetX(), GetY(), mWidth, mHeight, 0f, false);
      
      // A one-pixel black border is drawn over the filled face at the same depth and bounds.
      OeDrawTool.DrawRectangleHollow(spriteBatch, FixColor(OeColor.BLACK), 
                               GetDepth(), GetX(), GetY(), mWidth, mHeight, 0f, false, delta);


      if (mText != null) {
        // The caption is centred on the box midpoint, with its depth 0.01 off the box so it does
        // not share a layer with it.
        spriteBatch.DrawString("editor", mText, FixColor(OeColor.BLACK), 
                                 GetDepth() + 0.01f, GetX() + mWidth/2, GetY() + mHeight/2, 
                                 OeAlign.CENTER, OeAlign.CENTER );
      }
    }
    //------------------------------------------- private ----------------------------------------//


  }
}
