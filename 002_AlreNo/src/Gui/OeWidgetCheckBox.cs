/*
 * Draws a square toggle box with an optional caption to its right, and flips a caller-owned bool
 * on each left-click tap over it. Update changes only the ref argument while DrawHud reads mValue,
 * so the caller must copy the result into mValue for the box to show it.
 */
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Gui {
  public class OeWidgetCheckBox : OeWidget {

    public const int BOX_SIZE   = 25;      
    
    public string   mText;
    public bool     mValue;

    //---------------------------------------- constructors ---------------------------------------//   
    public OeWidgetCheckBox(OeWindow window, string key) : base(window, key) { }

    //----------------------------------------- public/abstract -----------------------------------//

    //--------------------------------------------- public ---------------------------------------//
    public bool Update(ref bool value) {
      bool changed = false;
      if (IsMouseInWidget() && IsEligible()) {
        AddHighlight();
        // Unlike the button, a single tap toggles at once, with no release step and no armed
        // state.
        if (IsLeftClickTapped()) {
          changed = true;
          value   = !value;
        }
      }
      return changed;
    }

    public override void DrawHud(OeSpriteBatch spriteBatch) {

      if (mText != null) {
          // The caption starts 5 pixels past the box's right edge; the +12 offset sits about half
          // of the 25-pixel box height down, so it lines up with the box centre.
          spriteBatch.DrawString("editor", mText, FixColor(OeColor.BLACK), 
                                    GetDepth() + 0.01f, GetX() + BOX_SIZE + 5, GetY() + 12, 
                                    OeAlign.LEFT, OeAlign.CENTER);
      }

      // Filled black when checked, white when unchecked.
      OeDrawTool.DrawRectangle(spriteBatch, mValue? FixColor(OeColor.BLACK) : FixColor(OeColor.WHITE), 
                               GetDepth(), 
                               GetX(), GetY() , 
                               BOX_SIZE, BOX_SIZE, 0f, false);
    }
    //------------------------------------------- private ----------------------------------------//
  }

}
