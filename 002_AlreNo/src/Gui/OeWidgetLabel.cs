/*
 * Draws a single black text string at the widget's position and draws nothing when mText is null.
 */
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Gui {
  public class OeWidgetLabel : OeWidget {

    public string   mText;

    //---------------------------------------- constructors ---------------------------------------//   
    public OeWidgetLabel(OeWindow window, string key) : base(window, key) { }

    //----------------------------------------- public/abstract -----------------------------------//

    //--------------------------------------------- public ---------------------------------------//

    public override void DrawHud(OeSpriteBatch spriteBatch) {
      if (mText != null) {
        // The depth is 0.01 off the widget's own, the same offset the button and checkbox captions
        // use.
        spriteBatch.DrawString("editor", mText, FixColor(OeColor.BLACK), 
                                  GetDepth() + 0.01f, GetX(), GetY());
      }
    }
    //------------------------------------------- private ----------------------------------------//


  }


}
