/*
 * Builds a fixed-layout editor window for OeThingSettings: a list of every setting held by
 * OeThingSettingsManager on the left, with AI, collision, misc, preview and draw panels beside it.
 * Most controls are registered with two callbacks: the first copies a value from the edited
 * settings or the selected OeImageData into the control, and the second writes the control's value
 * back. Drawing data is nested as state key, then phase key, then a list of OeImageData. The
 * current-state and current-phase combo boxes walk that nesting and hand the chosen list to both
 * the draw list and the preview. Save writes the settings and adds them to the manager's array
 * when no entry with their file name is found.
 */
using System;
using SDL2;
using Microsoft.Xna.Framework.Input;
using AlreNo.Resources;
using AlreNo.LevelData;
using AlreNo.Collections;
using AlreNo.Utils;
using AlreNo.Resources;
using AlreNo.Core;
using AlreNo.Globals;
using System.Diagnostics;

namespace AlreNo.Editor
{
	/// <summary>
	/// Edits one OeThingSettings at a time. Selecting an entry in the left list or pressing Create
	/// New replaces the edited object, and every callback then reads and writes the new one.
	/// </summary>
	internal class OeEditorWindowThingEditor : OeEditorWindow
	{
		/// <summary>
		/// The object every control callback reads from and writes to. It is reassigned rather than
		/// copied into, so edits land in whatever object it currently references.
		/// </summary>
		private OeThingSettings _mSettings;
		/// <summary>
		/// Its items are the keys of the edited settings' mMapGraphicsData, so it lists only the
		/// states that object has.
		/// </summary>
		private OeEditorWindowComponentComboBox<string> _mCmbCurrentState;
		/// <summary>
		/// Its items are the phase keys of the dictionary stored under the selected state. It is
		/// emptied whenever the state context changes.
		/// </summary>
		private OeEditorWindowComponentComboBox<string> _mCmbCurrentPhase;
		/// <summary>
		/// Shows the OeImageData list for the chosen state and phase. The per-image text boxes and
		/// checkboxes edit its selected entry.
		/// </summary>
		private OeEditorWindowComponentList<OeImageData> _mLstDraws;
		/// <summary>
		/// Created at the end of Setup. The callbacks refer to it through the field, so they use
		/// whatever instance is assigned when they run.
		/// </summary>
		private OeEditorWindowComponentPreviewImageData _mPreviewImageData;

		/// <summary>
		/// Preview zoom choices. GetScale reads the selected value from here.
		/// </summary>
		private OeEditorWindowComponentComboBox<OeFloat> _mCmbScale;
		/// <summary>
		/// Sheet that the Add Image button turns into a new OeImageData.
		/// </summary>
		private OeEditorWindowComponentComboBox<OeSheet> _mCmbSheets;

		/// <summary>
		/// Picks the state key that Add S inserts. Its choices come from
		/// OeDrawState.DRAW_STATE_ARRAY, not from the settings.
		/// </summary>
		private OeEditorWindowComponentComboBox<string> _mCmbAddState;
		/// <summary>
		/// Picks the phase key that Add P inserts under the current state.
		/// </summary>
		private OeEditorWindowComponentComboBox<string> _mCmbAddPhase;

		/// <summary>
		/// Starts with a fresh, empty settings object so the callbacks have data to bind to before
		/// anything is selected in the list.
		/// </summary>
		public OeEditorWindowThingEditor(OeEditor editor) : base("THING_EDITOR", editor, 1600, 900)
		{
			_mSettings = new OeThingSettings();
			ResetStuff();
		}

		/// <summary>
		/// Clears the existing components first, because Setup only adds components and would
		/// otherwise stack a second copy of every control on top of the old ones.
		/// </summary>
		private void ResetStuff()
		{
			_mComponents.Clear();
			Setup();
		}

		public override void Update()
		{
			// Ctrl-S saves. Save itself checks focus, so the shortcut does nothing while another
			// window has focus.
			if (IsCtrlSTapped())
			{
				Save();
			}

			base.Update();
		}

		/// <summary>
		/// Passes a new empty list rather than clearing the current one. The current one may be the
		/// Keys collection of a dictionary inside the settings.
		/// </summary>
		public void ResetCmbPhase()
		{
			_mCmbCurrentPhase.SetArray(new OeList<string>());
		}

		/// <summary>
		/// Passes a new empty list instead of clearing the shown list. The shown list can be the
		/// very list stored in the settings' graphics map (see the phase callback), and clearing it
		/// would erase those images.
		/// </summary>
		public void ResetLstDraws()
		{
			_mLstDraws.SetArray(new OeList<OeImageData>());
		}

		public void ClearPreview()
		{
			_mPreviewImageData.Clear();
		}

		/// <summary>
		/// Saves only when this window has focus. The manager lookup uses the current file name, so
		/// an object whose name is not found is appended to the manager's array.
		/// </summary>
		private void Save()
		{
			if (IsInFocus())
			{
				_mSettings.Save();

				if (OeThingSettingsManager.Instance().GetSetting(_mSettings.GetFileName()) == null)
				{
					OeThingSettingsManager.Instance().GetArray().Add(_mSettings);
				}

				// The save sound plays only after the settings are written and registered.
				OeAudioManager.Instance().PlaySound("editorSave", 1.0f);
			}
		}

		/// <summary>
		/// Adds nothing of its own and simply draws the base HUD.
		/// </summary>
		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			base.DrawHud(spriteBatch);
		}

		/// <summary>
		/// Reads the float inside the selected OeFloat. SetupPreview preselects 4.0, so before the
		/// user changes it this returns 4.0.
		/// </summary>
		public float GetScale()
		{
			return _mCmbScale.GetSelectedObject().mValue;
		}

		public OeThingSettings GetSettings()
		{
			return _mSettings;
		}

		/// <summary>
		/// Layout: the settings list fills x 0 to 400. The AI and preview panels sit at x 400,
		/// collision at 950, misc at 1200, and the draw group at 400 to 1100. The preview component
		/// therefore starts at x 1100, y 220, and its 500 by 680 size reaches the 1600 by 900
		/// window edge.
		/// </summary>
		private void Setup()
		{
			AddList<OeThingSettings>(
				OeThingSettingsManager.Instance().GetArray(),
				0,
				0,
				400,
				900,
				null,
				(OeEditorWindowComponent caller) =>
				{
					// Switches the edited object to the clicked setting, then refills the state
					// choices from its graphics map. The phase choices, draw list and preview are
					// cleared because they belong to the previous object.
					var cList = caller as OeEditorWindowComponentList<OeThingSettings>;
					_mSettings = cList.GetSelectedObject();
					_mCmbCurrentState.SetArray(_mSettings.mData.mMapGraphicsData.Keys);
					ResetCmbPhase();
					ResetLstDraws();
					ClearPreview();
				}
			);

			SetupAi();
			SetupCollision();
			SetupMisc();
			SetupPreview();
			SetupDraw();

			_mPreviewImageData = new OeEditorWindowComponentPreviewImageData(
				this,
				1100,
				220,
				500,
				680
			);

			AddComponent(_mPreviewImageData);
		}

		public string GetImageState()
		{
			return _mCmbCurrentState.GetSelectedObject();
		}

		/// <summary>
		/// Works only on Windows. It asks Explorer to open the folder holding the sheet's texture
		/// file with that file selected. On other platforms nothing happens.
		/// </summary>
		private void ShowImage(OeSheet sheet)
		{
			if (SDL.SDL_GetPlatform().Equals("Windows"))
			{
				Process.Start("explorer.exe", "/select, " + sheet.GetTextureWrapper().GetPath());
			}
		}

		/// <summary>
		/// AI panel: a has-AI flag and a routine picker, at x 400 with size 550 by 100.
		/// </summary>
		private void SetupAi()
		{
			var originX = 400;
			var originY = 0;

			AddGroupBox("Ai", originX, originY, 550, 100);
			AddCheckbox(
				"Has Ai?",
				originX + 20,
				originY + 20,
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					cCheckbox.SetIsPressed(_mSettings.mData.mHasAI);
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					_mSettings.mData.mHasAI = cCheckbox.IsPressed();
				}
			);

			AddComboBox<string>(
				OeMapExtension.GetArray(),
				originX + 10,
				originY + 60,
				530,
				25,
				(OeEditorWindowComponent caller) =>
				{
					// mRoutineId is an index into OeMapExtension.GetArray(). An out-of-range value
					// leaves the combo's selection as it was. For example, id 3 against a
					// two-entry array selects nothing new.
					var selectedIndex = _mSettings.mData.mRoutineId;
					var cCmb = caller as OeEditorWindowComponentComboBox<string>;
					var array = cCmb.GetArray();

					if (selectedIndex >= 0 && selectedIndex < array.Count)
					{
						cCmb.SetSelectedObject(cCmb.GetArray()[selectedIndex]);
					}
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCmb = caller as OeEditorWindowComponentComboBox<string>;
					// Stores the position of the chosen entry, not its text, so the routine id
					// depends on the array's order.
					_mSettings.mData.mRoutineId = cCmb.GetSelectedIndex();
				}
			);
		}

		/// <summary>
		/// Collision panel: a collision flag plus integer width and height, at x 950 with size 250
		/// by 220.
		/// </summary>
		private void SetupCollision()
		{
			var originX = 950;
			var originY = 0;

			AddGroupBox("Collision", originX, originY, 250, 220);
			AddCheckbox(
				"Has Collision?",
				originX + 20,
				originY + 30,
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					cCheckbox.SetIsPressed(_mSettings.mData.mHasCollision);
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					_mSettings.mData.mHasCollision = cCheckbox.IsPressed();
				}
			);

			AddLabel("Width", originX + 20, originY + 70);
			AddTextBox(
				originX + 20,
				originY + 90,
				200,
				25,
				(OeEditorWindowComponent caller) =>
				{
					var cTextBox = caller as OeEditorWindowComponentTextBox;
					cTextBox.SetString(OeUtils.ToString(_mSettings.mData.mCollisionWidth));
				},
				(OeEditorWindowComponent caller) =>
				{
					var cTextBox = caller as OeEditorWindowComponentTextBox;
					// The typed text is parsed back through OeUtils.TryParseInt on every write.
					_mSettings.mData.mCollisionWidth = OeUtils.TryParseInt(cTextBox.GetString());
				}
			);

			AddLabel("Height", originX + 20, originY + 130);
			AddTextBox(
				originX + 20,
				originY + 150,
				200,
				25,
				(OeEditorWindowComponent caller) =>
				{
					var cTextBox = caller as OeEditorWindowComponentTextBox;
					cTextBox.SetString(OeUtils.ToString(_mSettings.mData.mCollisionHeight));
				},
				(OeEditorWindowComponent caller) =>
				{
					var cTextBox = caller as OeEditorWindowComponentTextBox;
					_mSettings.mData.mCollisionHeight = OeUtils.TryParseInt(cTextBox.GetString());
				}
			);
		}

		/// <summary>
		/// Misc panel: the id, editor preview texture, file name and the Save, Create New and NULL
		/// buttons.
		/// </summary>
		private void SetupMisc()
		{
			var originX = 1200;
			var originY = 0;

			AddGroupBox("Misc.", originX, originY, 400, 220);

			// Has no write callback, so it only displays mId and edits here are never stored.
			AddTextBox(
				originX + 60,
				originY,
				100,
				25,
				(OeEditorWindowComponent caller) =>
				{
					var cTextBox = caller as OeEditorWindowComponentTextBox;
					cTextBox.SetString(_mSettings.mData.mId.ToString());
				},
				null
			);

			AddLabel("Editor Texture", originX + 20, originY + 30);
			AddComboBox<OeSheet>(
				OeSheetManager.Instance().GetArray(),
				originX + 20,
				originY + 60,
				370,
				25,
				(OeEditorWindowComponent caller) =>
				{
					var cCmb = caller as OeEditorWindowComponentComboBox<OeSheet>;
					// mPreviewSheet holds a sheet's text key. It is looked up with GetSheet to
					// show the matching sheet.
					cCmb.SetSelectedObject(OeSheetManager.Instance().GetSheet(_mSettings.mData.mPreviewSheet));
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCmb = caller as OeEditorWindowComponentComboBox<OeSheet>;
					// Stores the chosen sheet's ToString text as the key read back above.
					_mSettings.mData.mPreviewSheet = cCmb.GetSelectedObject().ToString();
				}
			);

			AddLabel("Name", originX + 20, originY + 100);
			AddTextBox(
				originX + 20,
				originY + 120,
				370,
				25,
				(OeEditorWindowComponent caller) =>
				{
					var cTextBox = caller as OeEditorWindowComponentTextBox;
					cTextBox.SetString(_mSettings.GetFileName());
				},
				(OeEditorWindowComponent caller) =>
				{
					var cTextBox = caller as OeEditorWindowComponentTextBox;
					// The file name is also the key Save uses to decide whether the object is
					// already registered.
					_mSettings.SetFileName(cTextBox.GetString());
				}
			);

			AddButton(
				"Save (Ctrl-S)",
				originX + 20,
				originY + 180,
				100,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					Save();
				}
			);

			AddButton(
				"Create New",
				originX + 220,
				originY + 180,
				100,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					// The new object is only added to the manager's array when Save runs. It also
					// clears the views that belonged to the previous object.
					_mSettings = new OeThingSettings();
					_mCmbCurrentState.SetArray(_mSettings.mData.mMapGraphicsData.Keys);
					ResetCmbPhase();
					ResetLstDraws();
					ClearPreview();
				}
			);

			AddButton(
				"NULL",
				originX + 340,
				originY + 25,
				50,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					// Writes the literal "NOT_SET" into the preview sheet key instead of picking a
					// sheet.
					this._mSettings.mData.mPreviewSheet = "NOT_SET";
				}
			);
		}

		/// <summary>
		/// Reloads the preview from the current state name and whatever list the draw list is
		/// showing. The image-editing callbacks call it so the preview follows their changes.
		/// </summary>
		private void ResetAnimation()
		{
			_mPreviewImageData.LoadArray(GetImageState(), _mLstDraws.GetArray());
		}

		private void SetupPreview()
		{
			// Nine zoom steps from 0.25 to 5.0.
			var array = new OeList<OeFloat>();
			array.Add(new OeFloat(0.25f));
			array.Add(new OeFloat(0.5f));
			array.Add(new OeFloat(0.75f));
			array.Add(new OeFloat(1.0f));
			array.Add(new OeFloat(1.5f));
			array.Add(new OeFloat(2.0f));
			array.Add(new OeFloat(3.0f));
			// This instance is kept so the exact object placed in the array can be selected
			// afterwards.
			var selectedScale = new OeFloat(4.0f);
			array.Add(selectedScale);
			array.Add(new OeFloat(5.0f));

			var originX = 400;
			var originY = 100;

			AddGroupBox("Preview Options", originX, originY, 550, 120);

			AddButton(
				"Reset Animation",
				originX + 220,
				originY + 80,
				150,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					ResetAnimation();
				}
			);

			AddLabel("Scale", originX + 10, originY + 20);
			_mCmbScale = AddComboBox<OeFloat>(
				array,
				originX + 10,
				originY + 40,
				150,
				25,
				null,
				null
			);
			// Selects the kept 4.0 instance, which makes it the default preview scale.
			_mCmbScale.SetSelectedObject(selectedScale);

			AddCheckbox(
				"Show Collision?",
				originX + 10,
				originY + 80,
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					// This flag lives on the preview component, not in the settings, so it is
					// never saved.
					cCheckbox.SetIsPressed(_mPreviewImageData.IsShowCollision());
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					_mPreviewImageData.SetShowCollision(cCheckbox.IsPressed());
				}
			);
		}

		public OeImageData GetSelectedImageData()
		{
			return _mLstDraws.GetSelectedObject();
		}

		/// <summary>
		/// True only when the draw list has a selection. Every per-image callback checks this
		/// first, so those controls do nothing without a selected image.
		/// </summary>
		public bool HasSelectedImageData()
		{
			return (_mLstDraws.GetSelectedObject() != null);
		}

		/// <summary>
		/// Draw group at x 400, y 220, size 700 by 680. It holds the default and add pickers, the
		/// state and phase management, the image list, per-image fields and the animation panel.
		/// </summary>
		private void SetupDraw()
		{
			var originY = 220;
			var originX = 400;

			AddGroupBox("Draw", originX, originY, 700, 680);

			AddCheckbox(
				"Do Not Dispose?",
				originX + 540,
				originY + 20,
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					cCheckbox.SetIsPressed(_mSettings.mData.mDoNotDispose);
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					_mSettings.mData.mDoNotDispose = cCheckbox.IsPressed();
				}
			);

			AddButton(
				"Clear Preview",
				originX + 300,
				originY + 5,
				125,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					ClearPreview();
				}
			);

			AddCheckbox(
				"Has Draw?",
				originX + 20,
				originY + 20,
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					cCheckbox.SetIsPressed(_mSettings.mData.mHasDrawing);
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCheckbox = caller as OeEditorWindowComponentCheckbox;
					_mSettings.mData.mHasDrawing = cCheckbox.IsPressed();
				}
			);

			AddLabel("State", originX + 230, originY + 30);
			AddLabel("Phase", originX + 400, originY + 30);

			AddLabel("Default", originX + 30, originY + 55);
			AddComboBox<string>(
				OeDrawState.DRAW_STATE_ARRAY,
				originX + 100,
				originY + 50,
				250,
				25,
				(OeEditorWindowComponent caller) =>
				{
					var cCmb = caller as OeEditorWindowComponentComboBox<string>;
					// The default state and phase are stored as plain strings chosen from the
					// global draw arrays.
					cCmb.SetSelectedObject(_mSettings.mData.mDefaultState);
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCmb = caller as OeEditorWindowComponentComboBox<string>;
					_mSettings.mData.mDefaultState = cCmb.GetSelectedObject();
				}
			);

			AddComboBox<string>(
				OeDrawPhase.DRAW_PHASE_ARRAY,
				originX + 350,
				originY + 50,
				340,
				25,
				(OeEditorWindowComponent caller) =>
				{
					var cCmb = caller as OeEditorWindowComponentComboBox<string>;
					cCmb.SetSelectedObject(_mSettings.mData.mDefaultPhase);
				},
				(OeEditorWindowComponent caller) =>
				{
					var cCmb = caller as OeEditorWindowComponentComboBox<string>;
					_mSettings.mData.mDefaultPhase = cCmb.GetSelectedObject();
				}
			);

			AddLabel("Add", originX + 30, originY + 85);
			// These two pickers have no callbacks and are read only when Add S or Add P is
			// pressed.
			_mCmbAddState = AddComboBox<string>(
				OeDrawState.DRAW_STATE_ARRAY,
				originX + 100,
				originY + 80,
				250,
				25,
				null,
				null
			);

			_mCmbAddPhase = AddComboBox<string>(
				OeDrawPhase.DRAW_PHASE_ARRAY,
				originX + 350,
				originY + 80,
				340,
				25,
				null,
				null
			);

			// Starts empty and is given the settings' list when a phase is chosen.
			_mLstDraws = AddList<OeImageData>(
				new OeList<OeImageData>(),
				originX + 10,
				originY + 250,
				675,
				250,
				null,
				null
			);

			AddButton(
				"Add S",
				originX + 100,
				originY + 115,
				100,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					var state  = _mCmbAddState.GetSelectedObject();

					// Inserts an empty phase dictionary only when the key is missing, so an
					// existing state's phases and images are never overwritten.
					if (state != null && !_mSettings.mData.mMapGraphicsData.ContainsKey(state))
					{
						_mSettings.mData.mMapGraphicsData[state] = new OeDictionaryStringObject<OeList<OeImageData>>();
					}
				}
			);

			AddButton(
				"Remove S",
				originX + 210,
				originY + 115,
				100,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					// Removes the state picked in the Current combo, not the one in the Add
					// picker. It then clears the selection and the views that depended on it.
					var state = _mCmbCurrentState.GetSelectedObject();

					if (state != null && _mSettings.mData.mMapGraphicsData.ContainsKey(state))
					{
						_mSettings.mData.mMapGraphicsData.Remove(state);
						_mCmbCurrentState.SetSelectedObject(null);
						ResetCmbPhase();
						ResetLstDraws();
						ClearPreview();
					}
				}
			);

			AddButton(
				"Add P",
				originX + 350,
				originY + 115,
				100,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					// The phase is added under the current state, not the Add-state picker.
					// Nothing happens unless both a current state and an add phase are chosen.
					var state = _mCmbCurrentState.GetSelectedObject();
					var phase = _mCmbAddPhase.GetSelectedObject();

					if (state != null && phase != null)
					{
						var dict = _mSettings.mData.mMapGraphicsData[state];
						// An existing phase keeps its image list, because a new empty list is only
						// created for a missing key.
						if (!dict.ContainsKey(phase))
						{
							dict[phase] = new OeList<OeImageData>();
						}

					}
				}
			);
			AddButton(
					"Remove P",
					originX + 460,
					originY + 115,
					100,
					25,
					null,
					(OeEditorWindowComponent caller) =>
					{
						// Removes the phase picked in the Current phase combo under the current
						// state, then clears its image list and preview.
						var state = _mCmbCurrentState.GetSelectedObject();
						var phase = _mCmbCurrentPhase.GetSelectedObject();

						if (state != null && phase != null)
						{
							var dict = _mSettings.mData.mMapGraphicsData[state];
							if (dict.ContainsKey(phase))
							{
								dict.Remove(phase);
								_mCmbCurrentPhase.SetSelectedObject(null);
								ResetLstDraws();
								ClearPreview();
							}
						}
					}
				);

			_mCmbSheets = AddComboBox<OeSheet>(
				OeSheetManager.Instance().GetArray(),
				originX + 120,
				originY + 210,
				425,
				25,
				null,
				null
			);

			AddButton(
				"Add Image",
				originX + 10,
				originY + 210,
				100,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					if (_mCmbSheets.GetSelectedObject() != null)
					{
						// The new image refers to the sheet by the sheet's GetName. It is appended
						// to the shown list, which may be the settings' own list for that state
						// and phase.
						var data = new OeImageData();
						data.mImage = _mCmbSheets.GetSelectedObject().GetName();
						_mLstDraws.GetArray().Add(data);
						ResetAnimation();
					}
				}
			);

			AddButton(
				"Remove Image",
				originX + 560,
				originY + 210,
				120,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					if (_mLstDraws.GetSelectedObject() != null)
					{
						// Removes by the selected index, then clears the selection so no field
						// keeps pointing at the removed entry.
						_mLstDraws.GetArray().RemoveAt(_mLstDraws.GetSelectedIndex());
						_mLstDraws.SetSelectedObject(null);
						ResetAnimation();
					}
				}
			);

			AddButton(
				"Show Image",
				originX + 560,
				originY + 180,
				120,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					if (_mLstDraws.GetSelectedObject() != null)
					{
						var image = _mLstDraws.GetArray()[_mLstDraws.GetSelectedIndex()].mImage;
						// Looks the sheet up by the image's stored name. An unknown name makes
						// GetSheet's result null, and then nothing is opened.
						var sheet = OeSheetManager.Instance().GetSheet(image);

						if (sheet != null)
						{
							ShowImage(sheet);
						}
					}
				}
			);

			AddLabel("Current", originX + 30, originY + 150);

			// The initial items come from the settings that exist when Setup runs. Later, other
			// settings' keys are supplied through SetArray.
			_mCmbCurrentState = AddComboBox<string>(
				_mSettings.mData.mMapGraphicsData.Keys,
				originX + 100,
				originY + 150,
				250,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					// Indexes the graphics map with the selected state, loads that state's phase
					// keys, and empties the draw list until a phase is chosen.
					_mCmbCurrentPhase.SetArray(_mSettings.mData.mMapGraphicsData[_mCmbCurrentState.GetSelectedObject()].Keys);
					ResetLstDraws();
				}
			);

			_mCmbCurrentPhase = AddComboBox<string>(
				new OeList<string>(),
				originX + 350,
				originY + 150,
				340,
				25,
				null,
				(OeEditorWindowComponent caller) =>
				{
					// Fetches the image list for the selected state and phase. The same list
					// object is given to the preview and to the draw list, so adding or removing
					// images edits the stored settings.
					var array = _mSettings.mData.mMapGraphicsData[_mCmbCurrentState.GetSelectedObject()][_mCmbCurrentPhase.GetSelectedObject()];
					_mPreviewImageData.LoadArray(GetImageState(), array);
					_mLstDraws.SetArray(array);
				}
			);



				// One row of per-image fields starting at x 420, y 730, spaced 80 pixels apart.
				// Field i sits at 420 + 80 × i, so Scaler (i = 6) is at 900 and Is Additive (i =
				// 7) at 980.
				var localX = originX + 20;
				var localY = originY + 510;
				var jumpDistance = 80;

				AddLabel("Offset X", localX, localY);
				AddTextBox(
					(localX + jumpDistance * 0),
					localY + 25,
					50,
					25,
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mOffsetX));
						}
					},
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							// Offsets are parsed as integers, while origin, depth and rotation
							// below are parsed as floats.
							GetSelectedImageData().mOffsetX = OeUtils.TryParseInt(cTextBox.GetString());
						}
					}
				);

				AddLabel("Offset Y", localX + (jumpDistance * 1), localY);
				AddTextBox(
					(localX + jumpDistance * 1),
					localY + 25,
					50,
					25,
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mOffsetY));
						}
					},
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							GetSelectedImageData().mOffsetY = OeUtils.TryParseInt(cTextBox.GetString());
						}
					}
				);

				AddLabel("Origin X", localX + (jumpDistance * 2), localY);
				AddTextBox(
					(localX + jumpDistance * 2),
					localY + 25,
					50,
					25,
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mOriginX));
						}
					},
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							GetSelectedImageData().mOriginX = OeUtils.TryParseFloat(cTextBox.GetString());
						}
					}
				);
				AddLabel("Origin Y", localX + (jumpDistance * 3), localY);
				AddTextBox(
					(localX + jumpDistance * 3),
					localY + 25,
					50,
					25,
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mOriginY));
						}
					},
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							GetSelectedImageData().mOriginY = OeUtils.TryParseFloat(cTextBox.GetString());
						}
					}
				);
				AddLabel("Depth", localX + (jumpDistance * 4), localY);
				AddTextBox(
					(localX + jumpDistance * 4),
					localY + 25,
					50,
					25,
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mDepth));
						}
					},
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							GetSelectedImageData().mDepth = OeUtils.TryParseFloat(cTextBox.GetString());
						}
					}
				);

				AddLabel("Rotation", localX + (jumpDistance * 5), localY);
				AddTextBox(
					(localX + jumpDistance * 5),
					localY + 25,
					50,
					25,
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mInitialRotation));
						}
					},
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							GetSelectedImageData().mInitialRotation = OeUtils.TryParseFloat(cTextBox.GetString());
						}
					}
				);

				AddLabel("Scaler", localX + (jumpDistance * 6), localY);
				AddTextBox(
					(localX + jumpDistance * 6),
					localY + 25,
					50,
					25,
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mScaler));
						}
					},
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cTextBox = caller as OeEditorWindowComponentTextBox;
							// A scaler that parses to zero or a negative number is forced to 1.
							// For example, typing "0" or "-3" stores 1.
							GetSelectedImageData().mScaler = OeUtils.TryParseInt(cTextBox.GetString());

							if (GetSelectedImageData().mScaler <= 0)
							{
								GetSelectedImageData().mScaler = 1;
							}
						}
					}
				);

				AddCheckbox(
					"Is Additive",
					localX + (jumpDistance * 7),
					localY + 25,
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cCheckbox = caller as OeEditorWindowComponentCheckbox;
							cCheckbox.SetIsPressed(GetSelectedImageData().mIsAdditive);
						}
					},
					(OeEditorWindowComponent caller) =>
					{
						if (HasSelectedImageData())
						{
							var cCheckbox = caller as OeEditorWindowComponentCheckbox;
							GetSelectedImageData().mIsAdditive = cCheckbox.IsPressed();
							// Resets the preview so it redraws with the new additive setting.
							ResetAnimation();
						}
					}
				);

			// Places the animation panel inside the draw group, relative to its origin.
			SetupAnimation(
				originX,
				originY
			);
		}

		/// <summary>
		/// Animation panel at drawY + 580. With the draw group at y 220 that is y 800, and its
		/// height of 100 ends at the window's 900-pixel bottom.
		/// </summary>
		public void SetupAnimation(
			int drawX,
			int drawY
		)
		{
			var originX = drawX;
			var originY = drawY + 580;

			AddGroupBox("Animation", originX, originY, 700, 100);
			AddCheckbox(
				"Is Animation?",
				originX + 20,
				originY + 40,
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cCheckbox = caller as OeEditorWindowComponentCheckbox;
						cCheckbox.SetIsPressed(GetSelectedImageData().mCanAnimate);
					}
				},
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cCheckbox = caller as OeEditorWindowComponentCheckbox;
						GetSelectedImageData().mCanAnimate = cCheckbox.IsPressed();
						ResetAnimation();
					}
				}
			);

			AddLabel("Flip Speed (Frames)", originX + 175, originY + 20);
			AddTextBox(
				originX + 175,
				originY + 50,
				100,
				25,
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cTextBox = caller as OeEditorWindowComponentTextBox;
						cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mFlipSpeed));
					}
				},
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cTextBox = caller as OeEditorWindowComponentTextBox;
						// Flip speed is a whole number of frames. The preview is reset so its
						// timing follows the new value.
						GetSelectedImageData().mFlipSpeed = OeUtils.TryParseInt(cTextBox.GetString());
						ResetAnimation();
					}
				}
			);

			AddLabel("Loop Point", originX + 350, originY + 20);
			AddTextBox(
				originX + 350,
				originY + 50,
				100,
				25,
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cTextBox = caller as OeEditorWindowComponentTextBox;
						cTextBox.SetString(OeUtils.ToString(GetSelectedImageData().mAnimationLoopPoint));
					}
				},
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cTextBox = caller as OeEditorWindowComponentTextBox;
						// The loop point is stored as an integer, and the preview is reset so it
						// uses the new loop point.
						GetSelectedImageData().mAnimationLoopPoint = OeUtils.TryParseInt(cTextBox.GetString());
						ResetAnimation();
					}
				}
			);

			AddCheckbox(
				"Animation Blanks?",
				originX + 500,
				originY + 20,
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cCheckbox = caller as OeEditorWindowComponentCheckbox;
						cCheckbox.SetIsPressed(GetSelectedImageData().mAnimationBlanks);
					}
				},
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cCheckbox = caller as OeEditorWindowComponentCheckbox;
						GetSelectedImageData().mAnimationBlanks = cCheckbox.IsPressed();
						ResetAnimation();
					}
				}
			);

			AddCheckbox(
				"Animation Stop?",
				originX + 500,
				originY + 60,
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cCheckbox = caller as OeEditorWindowComponentCheckbox;
						cCheckbox.SetIsPressed(GetSelectedImageData().mAnimationStops);
					}
				},
				(OeEditorWindowComponent caller) =>
				{
					if (HasSelectedImageData())
					{
						var cCheckbox = caller as OeEditorWindowComponentCheckbox;
						GetSelectedImageData().mAnimationStops = cCheckbox.IsPressed();
						ResetAnimation();
					}
				}
			);
		}

		/// <summary>
		/// Fixed ordering value for this window when minimized.
		/// </summary>
		public override int GetMinimizeOrderNumber()
		{
			return 6;
		}
	}
}
