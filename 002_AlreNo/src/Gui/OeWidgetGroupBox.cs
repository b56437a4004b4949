/*
 * Draws a gray one-pixel outline around an area with an optional black title. It handles no input
 * and only draws.
 */
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Gui {
  
  public class OeWidgetGroupBox : OeWidget {

    public string mText;

    //---------------------------------------- constructors ---------------------------------------//   
    public OeWidgetGroupBox(OeWindow window, string key) : base(window, key) { }

    //----------------------------------------- public/abstract -----------------------------------//

    public override void DrawHud(OeSpriteBatch spriteBatch) {


      OeDrawTool.DrawRectangleHollow(spriteBatch, FixColor(OeColor.GRAY), 
                               GetDepth(), GetX(), GetY(), mWidth, mHeight, 0f , false, 1);


      if (mText != null) {
        // The title uses the outline's own depth and top-left corner, and this call passes no
        // alignment arguments.
        spriteBatch.DrawString("editor", mText, FixColor(OeColor.BLACK), 
                                  GetDepth(), GetX(), GetY());
      }
    }
    //--------------------------------------------- public ---------------------------------------//


    //------------------------------------------- private ----------------------------------------//


  }
}
