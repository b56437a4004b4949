/*
 * Builds the thing-settings editor window each time CreateThingEditor runs, and lets the user
 * pick, edit and save OeThingSettings. A list on the left chooses which settings object is edited.
 * Group boxes then bind their widgets straight to that object's mData fields: AI, collision, misc,
 * preview options, and a nested map of draw state to phase to image list. Combo boxes and lists
 * are registered under string keys and read back through the accessor methods, so their selections
 * persist from one call to the next. The nested OePreviewImageData holds render copies of the
 * chosen phase's images, advances their animations and draws them scaled by the editor's chosen
 * scale. ResetAnimation runs only after all setup calls, so it reads the state and phase
 * selections after SetupDraw has set up those widgets.
 */
using SDL2;
using System;
using System.Collections.Generic;
using System.Linq;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Gui
{
	/// <summary>
	/// Keeps only the edited settings, the preview and the scale state itself; every other widget
	/// selection lives in OeGui under the keys below.
	/// </summary>
	public class OeWindowThingEditor
	{
		private
            OePreviewImageData
            _mPreview;
		/// <summary>
		/// Widgets edit this object in place, and it changes only through the left list or Create
		/// New, so unsaved edits are lost when another entry is picked.
		/// </summary>
		private
			OeThingSettings
			_mSettings;
		private
			OeList<OeFloat>
			_mFloats;
		/// <summary>
		/// Zoom applied to both image scale and collision size in the preview.
		/// </summary>
		private
			float
			_mScale;

		/// <summary>
		/// Each key must match the one passed when its widget is created, because the accessors
		/// below fetch the same widget by this string.
		/// </summary>
		private static
			string
			_mCmbCurrentStateStr = "_mCmbCurrentState",
			_mCmbCurrentPhaseStr = "_mCmbCurrentPhase",
			_mLstDrawsStr = "_mLstDraws",
			_mCmbScaleStr = "_mCmbScale",
			_mCmbSheetsStr = "_mCmbSheets",
			_mCmbAddStateStr = "_mCmbAddState",
			_mCmbAddPhaseStr = "_mCmbAddPhase";

		private
			OeWidgetList
			_mCmbCurrentState()
		{
			return OeGui.GetContextList(_mCmbCurrentStateStr);
		}

		private
			OeWidgetList
			_mCmbCurrentPhase()
		{
			return OeGui.GetContextList(_mCmbCurrentPhaseStr);
		}
		
		private
			OeWidgetList
			_mLstDraws()
		{
			return OeGui.GetContextList(_mLstDrawsStr);
		}
		
		private
			OeWidgetList
			_mCmbScale()
		{
			return OeGui.GetContextList(_mCmbScaleStr);
		}

		private
			OeWidgetList
			_mCmbSheets()
		{
			return OeGui.GetContextList(_mCmbSheetsStr);
		}

		private
			OeWidgetList
			_mCmbAddState()
		{
			return OeGui.GetContextList(_mCmbAddStateStr);
		}

		private
			OeWidgetList
			_mCmbAddPhase()
		{
			return OeGui.GetContextList(_mCmbAddPhaseStr);
		}

		public
			static
			string
			KEY_WINDOW_THING_EDITOR = "Thing Editor";

		public
			OeWindowThingEditor()
		{
			_mSettings= new OeThingSettings();
			_mPreview = new OePreviewImageData(this);
			_mFloats = new OeList<OeFloat>();
			// Index 7 holds 4.0, which SetupThingPreview passes as the default item, so reordering
			// this list changes the default scale.
			_mFloats.Add(new OeFloat(0.25f));
			_mFloats.Add(new OeFloat(0.5f));
			_mFloats.Add(new OeFloat(0.75f));
			_mFloats.Add(new OeFloat(1.0f));
			_mFloats.Add(new OeFloat(1.5f));
			_mFloats.Add(new OeFloat(2.0f));
			_mFloats.Add(new OeFloat(3.0f));
			_mFloats.Add(new OeFloat(4.0f));
			_mFloats.Add(new OeFloat(5.0f));
			// Matches the default item _mFloats[7], so the preview scale agrees with the shown
			// choice before any selection is made.
			_mScale = 4.0f;
		}

		public
			void
			CreateThingEditor()
		{
			// When StartWindow returns true, nothing is built and EndWindow is not reached.
			if (OeGui.StartWindow(KEY_WINDOW_THING_EDITOR, 1600, 900))
			{ return; }

			// Set by the list callback and acted on after every setup call, so the preview reloads
			// from the new settings once the draw widgets have run.
			bool reset= false;

			// Picking an entry swaps the edited settings, drops unused widgets and empties the
			// preview, whose renders were built from the previous settings.
			OeGui.List(
                OeThingSettingsManager.Instance().GetArray(),
                0, 0, 400, 900,
                null, null,
                (list) =>
				{
					_mSettings = ((OeThingSettings)list.GetSelectedObject());
					reset = true;

					OeGui.GetCurrentWindow().ClearUnusedWidgets();

					ClearPreview();
				});

			SetupAi();
			SetupCollision();
			SetupThingMisc();
			SetupThingPreview();
			SetupDraw();

			if (reset) { ResetAnimation(); }

			OeWindow _window = OeGui.GetCurrentWindow();
			// The preview is placed right of the Draw box (400 + 700 = 1100) and under the
			// 220-tall top row, filling 500 x 680. It is updated and drawn only while the window
			// is focused, so animations advance only then.
			if (_window.IsFocused())
			{
				_mPreview.depth = _window.GetDepth();

				_mPreview.x = _window.mBounds.x + 1100;
				_mPreview.y = _window.mBounds.y + 220;
				_mPreview.width = 500;
				_mPreview.height = 680;

				_mPreview.Update();
				OeGui.AddDraw(_mPreview);
			}

			OeGui.EndWindow();
		}

		public
			string
			GetImageState()
		{
			// A null selection passes through the cast as null.
			return ((string)(_mCmbCurrentState().GetSelectedObject()));
		}

		private
			void
			ShowImage(OeSheet sheet)
		{
			// Only when SDL reports Windows does this open Explorer with the sheet's texture file
			// selected; on other platforms it does nothing.
			if(SDL.SDL_GetPlatform().Equals("Windows"))
			{
				System.Diagnostics.Process.Start("explorer.exe", "/select, " + sheet.GetTextureWrapper().GetPath());
			}
		}

		private
			void
			SetupAi()
		{
			int _x = 400;
			int _y = 0;

			OeGui.GroupBox("Ai", _x, _y, 550, 100);

			OeGui.CheckBox("Has Ai?", _x + 20, _y + 20, ref _mSettings.mData.mHasAI);
			// Unchecking hides the routine combo, but the stored id is kept.
			if(!_mSettings.mData.mHasAI){ return; }

			Object _select = null;

			int index = _mSettings.mData.mRoutineId;
			OeList<string> _a = OeMapExtension.GetArray();
            // An id outside the array, such as -1 or one past a shrunken list, leaves no
            // preselected item.
            if (index >= 0 && index < _a.Count)
            {
                _select = _a[index];
            }

			OeGui.ComboBox(
                OeMapExtension.GetArray(),
                _x + 10, _y + 60, 530, 25,
                null, _select != null ? _select.ToString() : null,
                (list) =>
				{
					// Stores a position in OeMapExtension.GetArray(), so the saved id depends on
					// that array's order.
					_mSettings.mData.mRoutineId = list.GetSelectedIndex();
				});
		}

		private
			void
			SetupCollision()
		{
			int _x = 950;
			int _y = 0;

			OeGui.GroupBox("Collision", _x, _y, 250, 220);

			OeGui.CheckBox("Has Collision?", _x + 20, _y + 30, ref _mSettings.mData.mHasCollision);

			// The values below feed the preview's collision box; a width of 16 at scale 4 draws 64
			// pixels wide.
			if (!_mSettings.mData.mHasCollision) { return; }

			OeGui.Label("Width", _x + 20, _y + 70);
			OeGui.TextBox(
				_x + 20, _y + 90, 200, 25,
                OeUtils.ToString(_mSettings.mData.mCollisionWidth),
				(text) => {_mSettings.mData.mCollisionWidth= OeUtils.TryParseInt(text); });

			OeGui.Label("Height", _x + 20, _y + 130);
			OeGui.TextBox(_x + 20, _y + 150, 200, 25,
                OeUtils.ToString(_mSettings.mData.mCollisionHeight),
				(text) => { _mSettings.mData.mCollisionHeight = OeUtils.TryParseInt(text); });
		}

		private
			void
			ThingEditorSave()
		{
			// Does nothing unless the current window has focus.
			if (OeGui.IsCurrentWindowFocused())
			{
				_mSettings.Save();
				
				// A settings object whose file name is not yet known to the manager is added to
				// its array, so newly created settings appear in the left list after saving.
				if(OeThingSettingsManager.Instance().
					GetSetting(_mSettings.GetFileName()) == null)
				{
					OeThingSettingsManager.Instance().GetArray().Add(_mSettings);
				}
				
				OeAudioManager.Instance().PlaySound("editorSave", 1.0f);
			}
		}

		private
			void
			SetupThingMisc()
		{
			int _x = 1200;
			int _y = 0;
			
			OeGui.GroupBox("Misc.", _x, _y, 400, 220);

			// No change callback is passed, so the id is only displayed.
			OeGui.TextBox(_x + 60, _y, 100, 25, _mSettings.mData.mId.ToString(), null);

			OeGui.Label("Editor Texture", _x + 20, _y + 30);
			// The sheet is preselected by looking up the stored name, and a null selection leaves
			// the stored name unchanged.
			OeGui.ComboBox(
                OeSheetManager.Instance().GetArray(),
                _x + 20, _y + 60, 370, 25,
                null, OeSheetManager.Instance().GetSheet(_mSettings.mData.mPreviewSheet),
				(comboBox) => { if (comboBox.GetSelectedObject() != null)
				{ _mSettings.mData.mPreviewSheet = (((OeSheet) comboBox.GetSelectedObject()).GetName()); } });

			OeGui.Label("Name", _x + 20, _y + 100);
			OeGui.TextBox(
                _x + 20, _y + 120, 370, 25,
                _mSettings.GetFileName(),
                (text) => { _mSettings.SetFileName(text); });

			if (OeGui.Button("Save (Ctrl-S)", _x + 20, _y + 180, 100, 25))
			{ ThingEditorSave(); }

			if(OeGui.Button("Create New", _x + 220, _y + 180, 100, 25))
			{
				// Fresh settings are not in the manager until saved.
				_mSettings = new OeThingSettings();
				ClearPreview();
			}
			
			if(OeGui.Button("NULL", _x + 340, _y + 25, 50, 25))
			{ _mSettings.mData.mPreviewSheet = "NOT_SET"; }
		}

		public
			void
			ClearPreview()
		{
			// Called whenever the source data changes, so no renders built from removed or
			// replaced data stay on screen.
			_mPreview.Clear();
		}

		public
			float
			GetScale()
		{
			return _mScale;
		}
		
		public
			OeThingSettings
			GetSettings()
		{
			return _mSettings;
		}
		
		private
			void
			ResetAnimation()
		{
			// Loads the selected phase of the selected state into the preview only when both are
			// chosen. The preview is keyed by state, so renders loaded earlier for another state
			// stay drawn until ClearPreview.
			if(_mCmbCurrentState() != null)
			{
				string _state = ((string)_mCmbCurrentState().GetSelectedObject());

				if(_state != null)
				{
					string _phase= ((string)_mCmbCurrentPhase().GetSelectedObject());

					if(_phase != null)
					{
						_mPreview.LoadArray(_state,_mSettings.mData.mMapGraphicsData[_state][_phase]);
					}
				}
			}
		}
		
		private
			void
			SetupThingPreview()
		{
			int _x = 400;
			int _y = 100;

			OeGui.GroupBox("Preview Options", _x, _y, 550, 120);

			if(OeGui.Button("Reset Animation", _x + 220, _y + 80, 150, 25))
			{ ResetAnimation(); }

			OeGui.Label("Scale", _x + 10, _y + 20);
            OeGui.ComboBox(
                _mCmbScaleStr, _mFloats,
                _x + 10, _y + 40, 150, 25,
                _mFloats[7], null,
                (list) => { _mScale = ((OeFloat) list.GetSelectedObject()).mValue; });

            // Bound to the preview, not the settings, so this option survives a change of
            // settings.
            OeGui.CheckBox("Show Collision?", _x + 10, _y + 80, ref _mPreview.mShowCollision);
		}

		private
			void
			SetupDraw()
		{
			int _x = 400;
			int _y = 220;

			OeGui.GroupBox("Draw", _x, _y, 700, 680);

			// When CheckBox returns true, the preview is cleared.
			if (OeGui.CheckBox("Has Draw?", _x + 20, _y + 20, ref _mSettings.mData.mHasDrawing))
			{ ClearPreview(); }

			// From here on, each early return hides everything after it: no drawing, no state, no
			// phase, no selected image, no animation.
			if (!_mSettings.mData.mHasDrawing) { return; }

			OeGui.CheckBox("Do Not Dispose?", _x + 520, _y + 5, ref _mSettings.mData.mDoNotDispose);

			if (OeGui.Button("Clear Preview", _x + 300, _y + 5, 125, 25)){ ClearPreview(); }

			OeGui.Label("State", _x + 230, _y + 30);
			OeGui.Label("Phase", _x + 400, _y + 30);

			OeGui.Label("Default",_x + 30,_y + 55);
			// The defaults are chosen from the full state and phase arrays, whether or not those
			// entries exist in the map.
			OeGui.ComboBox(
				OeDrawState.DRAW_STATE_ARRAY, _x + 100, _y + 50, 250, 25,
                null, _mSettings.mData.mDefaultState,
				(list) => {
					_mSettings.mData.mDefaultState = (string)list.GetSelectedObject(); });
			OeGui.ComboBox(
				OeDrawPhase.DRAW_PHASE_ARRAY, _x + 350, _y + 50, 340, 25,
                null, _mSettings.mData.mDefaultPhase,
				(list) => {
					_mSettings.mData.mDefaultPhase = (string)list.GetSelectedObject(); });

			OeGui.Label("Add", _x + 30, _y + 85);
			OeGui.ComboBox(
                _mCmbAddStateStr,
                OeDrawState.DRAW_STATE_ARRAY, _x + 100, _y + 80, 250, 25);

			if (OeGui.Button("Add S", _x + 100, _y + 115, 100, 25))
			{
				string _addState = ((string)_mCmbAddState().GetSelectedObject());

				// A state that already exists keeps its phases; only a missing one gets an empty
				// phase dictionary.
				if (_addState != null)
				{ if (!_mSettings.mData.mMapGraphicsData.ContainsKey(_addState))
					{ _mSettings.mData.mMapGraphicsData[_addState] = 
						new OeDictionaryStringObject<OeList<OeImageData>>(); } }
			}

			if(OeGui.Button("Remove S", _x + 210, _y + 115, 100, 25))
			{
				string _currentState = ((string)_mCmbCurrentState().GetSelectedObject());

				if(_currentState != null)
				{
					if(_mSettings.mData.mMapGraphicsData.ContainsKey(_currentState))
					{
						// The selection is cleared and the preview emptied, since both referred to
						// the removed state.
						_mSettings.mData.mMapGraphicsData.Remove(_currentState);

						_mCmbCurrentState().SetSelectedObject(null);

						ClearPreview();
					}
				}
			}

			OeGui.Label("Current", _x + 30, _y + 150);

			string _cs = null;
            
			// The first key is passed as the combo's default item; an empty map passes null.
			if (_mSettings.mData.mMapGraphicsData.Count() != 0)
			{
                _cs = _mSettings.mData.mMapGraphicsData.Keys[0];
            }

            OeGui.ComboBox(
                _mCmbCurrentStateStr,
                _mSettings.mData.mMapGraphicsData.Keys,
				_x + 100, _y + 150, 250, 25,
                _cs, null,
                (list) => { if (_mCmbCurrentPhase() != null)
					{ _mCmbCurrentPhase().SetSelectedObject(null); } });

			if(_mCmbCurrentState().GetSelectedObject() == null){ return; }

			OeGui.ComboBox(
                _mCmbAddPhaseStr,
				OeDrawPhase.DRAW_PHASE_ARRAY, _x + 350, _y + 80, 340, 25);

			if (OeGui.Button("Add P", _x + 350, _y + 115, 100, 25))
			{
				string _currentState = ((string)_mCmbCurrentState().GetSelectedObject());
				string _phaseToAdd = ((string)_mCmbAddPhase().GetSelectedObject());

				if(_currentState != null && _phaseToAdd != null)
				{
					OeDictionaryStringObject<OeList<OeImageData>> _phases=
						_mSettings.mData.mMapGraphicsData[_currentState];

					// Adding a phase that already exists leaves its image list untouched.
					if(!_phases.ContainsKey(_phaseToAdd))
					{
						_phases[_phaseToAdd] = new OeList<OeImageData>();
					}
				}
			}

			if (OeGui.Button("Remove P", _x + 460, _y + 115, 100, 25))
			{
				string _currentState = ((string)_mCmbCurrentState().GetSelectedObject());
				string _phaseToRemove = ((string)_mCmbCurrentPhase().GetSelectedObject());

				if (_currentState != null && _phaseToRemove != null)
				{
					OeDictionaryStringObject<OeList<OeImageData>> _phases =
						_mSettings.mData.mMapGraphicsData[_currentState];

					if (_phases.ContainsKey(_phaseToRemove))
					{
						_phases.Remove(_phaseToRemove);

						_mCmbCurrentPhase().SetSelectedObject(null);

						ClearPreview();
					}
				}
			}

			// Despite its name, _currentPhase holds the selected state key and indexes the outer
			// map below.
			string _currentPhase= ((string)_mCmbCurrentState().GetSelectedObject());

			string _cp = null;
            
			if (_mSettings.mData.mMapGraphicsData[_currentPhase].Count() != 0)
			{
                _cp = _mSettings.mData.mMapGraphicsData[_currentPhase].Keys[0];
            }

            OeGui.ComboBox(
                _mCmbCurrentPhaseStr,
                _mSettings.mData.mMapGraphicsData[_currentPhase].Keys,
				_x + 350, _y + 150, 340, 25,
                _cp, null,
                (list) => { ResetAnimation(); });

			if(_mCmbCurrentPhase().GetSelectedObject() == null){ return; }

			string _activePhase = (string)_mCmbCurrentPhase().GetSelectedObject();

			// This is the live list inside the settings, so adding or removing images edits the
			// settings directly.
			OeList<OeImageData> _drawsList= _mSettings.mData.mMapGraphicsData[_currentPhase][_activePhase];

			OeGui.ComboBox(
				_mCmbSheetsStr,
				OeSheetManager.Instance().GetArray(),
				_x + 120, _y + 210, 425, 25);

			if(OeGui.Button("Add Image", _x + 10, _y + 210, 100, 25))
			{
				if (_mCmbSheets().GetSelectedObject() != null)
				{
					OeImageData _draw = new OeImageData();
					// The image is stored by sheet name, and the preview reloads to show it.
					_draw.mImage = ((OeSheet)(_mCmbSheets().GetSelectedObject())).GetName();

					_drawsList.Add(_draw);

					ResetAnimation();
				}
			}

			OeGui.List(
				_mLstDrawsStr, _mSettings.mData.mMapGraphicsData[_currentPhase][_activePhase],
				_x + 10, _y + 250, 675, 250,
				null, null,
				null);

			// The selected element is edited in place by the field callbacks below.
			OeImageData imageData = (OeImageData)_mLstDraws().GetSelectedObject();

			if (imageData == null) { return; }

			if (OeGui.Button("Remove Image", _x + 560, _y + 210, 120, 25))
			{
				// Removal goes by selected index, then clears the selection so no stale index is
				// used on the next call.
				_drawsList.RemoveAt(_mLstDraws().GetSelectedIndex());
				_mLstDraws().SetSelectedObject(null);
				ResetAnimation();
			}

			if (OeGui.Button("Show Image", _x + 560, _y + 180, 120, 25))
			{
				string _imageString= _drawsList[_mLstDraws().GetSelectedIndex()].mImage;
				// A name with no sheet does nothing.
				OeSheet _imageSheet = OeSheetManager.Instance().GetSheet(_imageString);
				if (_imageSheet != null)
				{ ShowImage(_imageSheet); }
			}

            {
                int _xStart = _x + 20;
                // Seven text boxes are spaced 80 pixels apart; Scaler sits at _x + 20 + 480.
                int _xi = 80;

                OeGui.Label("Offset X", _xStart, _y + 510);
                OeGui.TextBox(
                    _xStart, _y + 535, 50, 25,
                    OeUtils.ToString(imageData.mOffsetX),
                    (text) => { imageData.mOffsetX = OeUtils.TryParseInt(text); });

                OeGui.Label("Offset Y", _xStart + _xi, _y + 510);
                OeGui.TextBox(
                    _xStart + _xi, _y + 535, 50, 25,
                    OeUtils.ToString(imageData.mOffsetY),
                    (text) => { imageData.mOffsetY = OeUtils.TryParseInt(text); });

                OeGui.Label("Origin X", _xStart + _xi * 2, _y + 510);
                OeGui.TextBox(
                    _xStart + _xi * 2, _y + 535, 50, 25,
                    OeUtils.ToString(imageData.mOriginX),
                    (text) => { imageData.mOriginX = OeUtils.TryParseFloat(text); });

                OeGui.Label("Origin Y", _xStart + _xi * 3, _y + 510);
                OeGui.TextBox(
                    _xStart + _xi * 3, _y + 535, 50, 25,
                    OeUtils.ToString(imageData.mOriginY),
                    (text) => { imageData.mOriginY = OeUtils.TryParseFloat(text); });

                OeGui.Label("Depth", _xStart + _xi * 4, _y + 510);
                OeGui.TextBox(
                    _xStart + _xi * 4, _y + 535, 50, 25,
                    OeUtils.ToString(imageData.mDepth),
                    (text) => { imageData.mDepth = OeUtils.TryParseFloat(text); });

                OeGui.Label("Rotation", _xStart + _xi * 5, _y + 510);
                OeGui.TextBox(
                    _xStart + _xi * 5, _y + 535, 50, 25,
                    OeUtils.ToString(imageData.mInitialRotation),
                    (text) => { imageData.mInitialRotation = OeUtils.TryParseFloat(text); });

                OeGui.Label("Scaler", _xStart + _xi * 6, _y + 510);
                OeGui.TextBox(
                    _xStart + _xi * 6, _y + 535, 50, 25,
                    OeUtils.ToString(imageData.mScaler),
                    (text) =>
                    {
                        imageData.mScaler = OeUtils.TryParseInt(text);
                        // Parsed values of zero or below become 1; "-3" is stored as 1.
                        if (imageData.mScaler <= 0){ imageData.mScaler = 1; }
                    });

                if(OeGui.CheckBox("Is Additive", _xStart + _xi * 7, _y + 535, ref imageData.mIsAdditive))
                    ResetAnimation();
            }

			int _x2 = _x;
			// The Animation box sits below the per-image fields, 580 under the Draw box top.
			int _y2 = _y + 580;

			OeGui.GroupBox("Animation", _x2, _y2, 700, 100 );

			if (OeGui.CheckBox("Is Animation?", _x2 + 20, _y2 + 40, ref imageData.mCanAnimate))
			{ ResetAnimation(); }

			if(!imageData.mCanAnimate){ return; }

			OeGui.Label("Flip Speed (Frames)",_x2 + 175, _y2 + 20);
			OeGui.TextBox(_x2 + 175, _y2 + 50, 100, 25,
                OeUtils.ToString(imageData.mFlipSpeed),
				(text) => { imageData.mFlipSpeed= OeUtils.TryParseInt(text); ResetAnimation(); });
			OeGui.Label("Loop Point", _x2 + 350, _y2 + 20);
			OeGui.TextBox(_x2 + 350, _y2 + 50, 100, 25,
                OeUtils.ToString(imageData.mAnimationLoopPoint),
				(text) => { imageData.mAnimationLoopPoint = OeUtils.TryParseInt(text); ResetAnimation(); });
			if (OeGui.CheckBox("Animation Blanks?", _x2 + 500, _y2 + 20, ref imageData.mAnimationBlanks))
			{ ResetAnimation(); }
			if (OeGui.CheckBox("Animation Stop?", _x2 + 500, _y2 + 60, ref imageData.mAnimationStops))
			{ ResetAnimation(); }
		}

		/// <summary>
		/// Draws the editor's preview panel: render copies per draw state, centred and scaled by
		/// the parent editor.
		/// </summary>
		public
		class
			OePreviewImageData : OeDrawHud
		{
			private
				OeWindowThingEditor
				_mParent;
			/// <summary>
			/// Maps a state key to renders built from whichever phase was last loaded for it.
			/// </summary>
			private
				OeDictionaryStringObject<OeList<OeImageDataRender>>
				_mImages;
			/// <summary>
			/// Red at alpha 127 for the collision box.
			/// </summary>
			private
				OeColor
				_mColor;

			public
				bool
				mShowCollision;

			/// <summary>
			/// Set by the editor on every focused call before Update and drawing.
			/// </summary>
			public
				float
				depth;
			public
				int
				x,y,width,height;

			public
			OePreviewImageData(OeWindowThingEditor parent)
			{
				_mImages = new OeDictionaryStringObject<OeList<OeImageDataRender>>();

				_mParent = parent;

				_mColor = new OeColor(OeColor.RED, (byte)127);
            }
			
			public
				void
				Update()
			{
				for (int i = 0; i < _mImages.Values.Count; i++)
				{
					OeList<OeImageDataRender> images = _mImages.Values[i];

					for (int j = 0; j < images.Count; j++)
					{
						OeImageDataRender drawData = images[j];

						if (drawData.mData.mCanAnimate)
						{ drawData.mAnimation.Update(); }
					}
				}
			}

			public
				void
				Clear()
			{
				_mImages.Clear();
            }
			
			public
				void
				LoadArray(string state, OeList<OeImageData> images)
			{
				// First every existing animated render is restarted, then this state's renders are
				// rebuilt from the given images; other states' renders are kept.
				for (int i = 0; i < _mImages.Values.Count; i++)
				{
					OeList<OeImageDataRender> imagesCheck = _mImages.Values[i];

					for (int j = 0; j < imagesCheck.Count; j++)
					{
						OeImageDataRender drawData = imagesCheck[j];

						if (drawData.mData.mCanAnimate)
						{ if (drawData.mAnimation != null)
							{ drawData.mAnimation.ResetAnimation(); } }
					}
				}

				if(!_mImages.ContainsKey(state))
				{ _mImages.Add(state, new OeList<OeImageDataRender>()); }
				_mImages[state].Clear();

				for(int i = 0; i < images.Count; i++)
				{ _mImages[state].Add(new OeImageDataRender(images[i])); }
			}
			
			public
				void
				DrawHud(OeSpriteBatch spriteBatch)
			{
				// Panel background. A 500 x 680 panel puts every render's centre at x + 250, y +
				// 340.
				OeDrawTool.DrawRectangle(
					spriteBatch, OeColor.CORNFLOWER_BLUE, depth, x, y, width, height, 0.0f, false);
				
				for (int i = 0; i < _mImages.Values.Count; i++)
				{
					OeList<OeImageDataRender> images = _mImages.Values[i];

					for (int j = 0; j < images.Count; j++)
					{
						OeImageDataRender drawData = images[j];
						
						int posX = x + width / 2;
						int posY = y + height / 2;

						if (mShowCollision)
						{
							float widthZoom= _mParent.GetSettings().mData.mCollisionWidth *
								_mParent.GetScale();

							float heightZoom= _mParent.GetSettings().mData.mCollisionHeight *
								_mParent.GetScale();

							int wZ= (int)widthZoom;
							int hZ= (int)heightZoom;

							// Drawn at float.MaxValue depth, sized by collision times scale and
							// truncated: 16 x 24 at scale 4 gives 64 x 96. It is drawn once per
							// render.
							OeDrawTool.DrawRectangle(
								spriteBatch, _mColor, float.MaxValue,
								posX, posY,
								wZ, hZ,
								0.0f, true);
						}

						drawData.Draw(
							spriteBatch,
							0.0,
							OeColor.WHITE,
							true,
							(OeShaderProgram)null,
							posX,
							posY,
							_mParent.GetScale(),
							_mParent.GetScale(),
							0.0f,
							false,
							false,
							(drawData.mData.mDepth) + depth + 0.01f);
					}
				}
			}
		}

	}
}
