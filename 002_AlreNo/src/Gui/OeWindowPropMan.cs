/*
 * Provides an editor window for props. A list of all props from OePropManager selects which OeProp
 * to edit, and the right-hand panel edits its data through text boxes, checkboxes and a texture
 * combo. Each call lays out the widgets again from _mProp. Most visual edits call LoadDrawing so
 * the prop's drawing reflects the change, and saving registers a new prop with the manager by file
 * name.
 */
using System;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.LevelData;

namespace AlreNo.Gui{
	public class OeWindowPropMan
	{
		public static string KEY_WINDOW_PROP_DUDE = "Prop Man";
		private OeProp _mProp;

		public OeWindowPropMan()
		{
			_mProp = new OeProp();
		}
		
		public void CreatePropDudeWindow()
		{
			if(OeGui.StartWindow(KEY_WINDOW_PROP_DUDE, 1000, 720)){
				return;
			}
			
			OeGui.GroupBox("Props", 0, 100, 500, 620);
			OeGui.List<OeProp>(
				OePropManager.Instance().GetPropArray(), 
			    25, 120, 450, 575, 
			    null, null, 
			    delegate(OeWidgetList list){
					// Selecting a prop swaps the edited object and then clears the window's unused
					// widgets.
					_mProp = (OeProp)list.GetSelectedObject();
					OeGui.GetCurrentWindow().ClearUnusedWidgets();
				}
			);
			
			OeGui.GroupBox("", 0, 0, 500, 100);
			
			if(OeGui.Button("Save (Ctrl-S)", 10, 20, 100, 25)){
				PropDudeSave();
			}
			if(OeGui.Button("Create New", 10, 55, 100, 25)){
				_mProp = new OeProp();
			}
			
			OeGui.Label("Name", 140, 0);
			OeGui.TextBox(140, 20, 300, 25, _mProp.GetFileName(), delegate(string text){
				// Renaming works on a clone from CreateSaverClone, reloads its drawing and then
				// sets the name unchanged, so the listed prop keeps its old name.
				_mProp = (OeProp)_mProp.CreateSaverClone();
				_mProp.LoadDrawing();
				_mProp.SetFileName(text);
			});
			
			// Rows in the data panel sit at multiples of 30 pixels: 30, 60, 90 and so on down to
			// 300.
			int offY = 30;
			
			OeGui.GroupBox("Prop Data", 500, 0, 500, 720);
			
			OeGui.Label("Flip Speed", 500 + 25, offY);
			OeGui.TextBox(500 + 25, offY * 2, 250, 25, OeUtils.ToString(_mProp.mData.mFlipSpeed), delegate(string text){
				_mProp.mData.mFlipSpeed = OeUtils.TryParseInt(text);
				_mProp.LoadDrawing();
			});
			
			if(OeGui.CheckBox("Is Animation?", 500 + 25, offY * 3, ref _mProp.mData.mIsAnimation)){
				_mProp.LoadDrawing();
			}
			
			OeGui.Label("Texture", 500 + 25, offY * 4);
			OeGui.ComboBox<OeSheet>(OeSheetManager.Instance().GetArray(), 500 + 25, offY * 5, 300, 25, null, OeSheetManager.Instance().GetSheet(_mProp.mData.mTextureName), 
			    delegate(OeWidgetList list){
					// The texture name is taken from the selected object's ToString and the
					// drawing is reloaded.
					_mProp.mData.mTextureName = list.GetSelectedObject().ToString();
					_mProp.LoadDrawing();
				}
			);
			
			OeGui.Label("Scaler", 500 + 25, offY * 8);
			OeGui.TextBox(500 + 25, offY * 9, 250, 25, OeUtils.ToString(_mProp.mData.mScaler), delegate(string text){
				_mProp.mData.mScaler = OeUtils.TryParseInt(text);
				
				// A scaler of zero or below is stored as 1. Unlike the other edits, this one does
				// not reload the drawing.
				if(_mProp.mData.mScaler <= 0){
					_mProp.mData.mScaler = 1;
				}
			});
			
			if(OeGui.CheckBox("Is Additive?", 500 + 25, offY * 10, ref _mProp.mData.mIsAdditive)){
				_mProp.LoadDrawing();
			}
			
			OeGui.EndWindow();
		}
		
		private void PropDudeSave()
		{
			if(OeGui.IsCurrentWindowFocused()){
				// Nothing is saved while the file name is still the placeholder "NOT_SET".
				// Otherwise the prop is saved, added to the manager only if no prop has that file
				// name, and the save sound plays.
				if(!_mProp.GetFileName().Equals("NOT_SET")){
					_mProp.Save();

					if(OePropManager.Instance().GetProp(_mProp.GetFileName()) == null){
						OePropManager.Instance().GetPropArray().Add(_mProp);
					}

					OeAudioManager.Instance().PlaySound("editorSave");
				}
			}
		}
	}
}
