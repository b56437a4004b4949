/*
 * Editor window for creating and editing props. The left pane lists the props held by the prop
 * manager, narrowed by a tileset filter combo, and the right pane edits the fields of one prop.
 * Every widget works on the shared field _mProp. Each data widget gets a pair of delegates: the
 * first copies a value from _mProp into the widget, and the second writes the widget's value back,
 * usually followed by LoadDrawing. Update saves on Ctrl-S, runs the base update, then rebuilds the
 * filtered list. Saving writes the prop and adds it to the prop manager when no prop with its file
 * name is registered yet.
 */
using System;
using System.Text;
using AlreNo.LevelData;
using AlreNo.Utils;
using AlreNo.Editor;
using AlreNo.Collections;
using AlreNo.Resources;
using AlreNo.Globals;

namespace AlreNo.Editor
{
    class OeEditorWindowPropDude : OeEditorWindow
    {
        /// <summary>
        /// The prop every data widget reads from and writes to. It is replaced when a list entry is
        /// picked, when Create New is pressed, or when a name is committed.
        /// </summary>
        OeProp _mProp;

        /// <summary>
        /// Cleared and refilled by UpdateFiltered rather than reassigned, so it stays the same list
        /// object that Setup hands to the list widget.
        /// </summary>
        OeList<OeProp> _mArrayFiltered;
        /// <summary>
        /// Holds "NOT_SET" first, then each tileset name in order. Both combos draw from it, and
        /// "NOT_SET" in the filter combo means show every prop.
        /// </summary>
        OeList<string> _mFilters;

        OeEditorWindowComponentComboBox<string> _mComboFilter;
	
	    public OeEditorWindowPropDude(OeEditor editor) : base ("PROP_DUDE", editor, 1000, 720)
	    {
            _mFilters = new OeList<string>();

            _mFilters.Add("NOT_SET");

            for (int i=0; i<OeGlobals.NAMES_TILESETS.Count; i++)
            {
                _mFilters.Add(OeGlobals.NAMES_TILESETS[i]);
            }

            _mArrayFiltered = new OeList<OeProp>();

		    _mProp = new OeProp();

		    // ResetStuff clears the components and runs Setup, so _mFilters and _mArrayFiltered
		    // must already exist here. Setup also assigns _mComboFilter, which UpdateFiltered
		    // dereferences on every Update.
		    ResetStuff();
	    }

        public void Setup()
        {
            AddGroupBox("Props", 0, 100, 500, 620);
            // The list has no refresh delegate. Selecting a row only swaps _mProp, and the right
            // pane's refresh delegates then show the new prop's values.
            AddList<OeProp>(_mArrayFiltered, 25, 120, 450, 575, null, delegate(OeEditorWindowComponent caller)
                                                    {
                                                        _mProp = ((OeEditorWindowComponentList<OeProp>)caller).GetSelectedObject();
                                                    });


            AddGroupBox("", 0, 0, 500, 100);

            AddButton("Save (Ctrl-S)", 10, 20, 100, 25, null, delegate(OeEditorWindowComponent caller)
                                                    {
                                                        Save();
                                                    });

            AddButton("Create New", 10, 55, 100, 25, null, delegate(OeEditorWindowComponent caller)
                                                    {
                                                        _mProp = new OeProp();
                                                    });

            AddLabel("Name", 140, 0);
            // Committing a name replaces _mProp with the object CreateSaverClone returns, reloads
            // its drawing, and only then sets the typed file name on that returned object.
            AddTextBox(140, 20, 300, 25, delegate(OeEditorWindowComponent caller)
                                                    {
                                                        ((OeEditorWindowComponentTextBox)caller).SetString(_mProp.GetFileName());
                                                    },
                                                    delegate(OeEditorWindowComponent caller)
                                                    {
                                                        _mProp = (OeProp)_mProp.CreateSaverClone();
                                                        _mProp.LoadDrawing();

                                                        _mProp.SetFileName(((OeEditorWindowComponentTextBox)caller).GetString());
                                                    });

            AddLabel("Filter", 140, 50);
            _mComboFilter = AddComboBox<string>(_mFilters, 140, 70, 300, 25, null, null);
            // The filter starts on "NOT_SET", which UpdateFiltered treats as match-all, so the
            // list opens showing every prop.
            _mComboFilter.SetSelectedObject("NOT_SET");

            // ey is the row pitch of the right pane, and row n sits at ey * n. For example, the
            // Texture combo sits at 30 * 5 = 150.
            int ey = 30;

            AddGroupBox("Prop Data", 500, 0, 500, 720);

            AddLabel("Flip Speed", 525, ey);
            AddTextBox(525, ey * 2, 250, 25, delegate(OeEditorWindowComponent caller)
                                        {
                                            ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(_mProp.mData.mFlipSpeed));
                                        },
                                        delegate(OeEditorWindowComponent caller)
                                        {
                                            // The text goes through OeUtils.TryParseInt, and the
                                            // drawing is rebuilt so the new speed is used.
                                            _mProp.mData.mFlipSpeed = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                                            _mProp.LoadDrawing();
                                        });

            AddCheckbox("Is Animation?", 525, ey * 3, delegate(OeEditorWindowComponent caller)
                                            {
                                                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(_mProp.mData.mIsAnimation);
                                            },
                                            delegate(OeEditorWindowComponent caller)
                                            {
                                                _mProp.mData.mIsAnimation = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                                                _mProp.LoadDrawing();
                                            });


            AddLabel("Texture", 525, ey * 4);
            AddComboBox<OeSheet>(OeSheetManager.Instance().GetArray(), 525, ey * 5, 300, 25, delegate(OeEditorWindowComponent caller)
                                                                {
                                                                    ((OeEditorWindowComponentList<OeSheet>)caller).SetSelectedObject(OeSheetManager.Instance().GetSheet(_mProp.mData.mTextureName));
                                                                },
                                                                delegate(OeEditorWindowComponent caller)
                                                                {
                                                                    // Stores the sheet's ToString() as the texture name.
                                                                    // The refresh delegate above looks the sheet up
                                                                    // again by that name with GetSheet, so the two must
                                                                    // agree for the combo to show the stored texture.
                                                                    _mProp.mData.mTextureName = ((OeEditorWindowComponentList<OeSheet>)caller).GetSelectedObject().ToString();
                                                                    _mProp.LoadDrawing();
                                                                });



            AddLabel("Tileset Filter", 525, ey * 6);
            AddComboBox<string>(_mFilters, 525, ey * 7, 300, 25, delegate(OeEditorWindowComponent caller)
                                                            {
                                                                ((OeEditorWindowComponentList<string>)caller).SetSelectedObject(_mProp.mData.mTilesetFilter);
                                                            },
                                                            delegate(OeEditorWindowComponent caller)
                                                            {
                                                                // This value is what UpdateFiltered compares against
                                                                // the filter combo. A prop set to "NOT_SET" only
                                                                // appears while the filter combo is also on
                                                                // "NOT_SET", because that setting shows everything.
                                                                _mProp.mData.mTilesetFilter = ((OeEditorWindowComponentList<string>)caller).GetSelectedObject();
                                                            });


            AddLabel("Scaler", 525, ey * 8);
            AddTextBox(525, ey*9, 250, 25, delegate(OeEditorWindowComponent caller)
                                        {
                                            ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(_mProp.mData.mScaler));
                                        },
                                        delegate(OeEditorWindowComponent caller)
                                        {
                                            _mProp.mData.mScaler = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                                            // Values of zero or below are forced to 1, so typing 0
                                            // or -3 stores 1. Unlike the other fields, no
                                            // LoadDrawing follows this change.
                                            if (_mProp.mData.mScaler <= 0) { _mProp.mData.mScaler = 1; }
                                            
                                        });

            AddCheckbox("Is Additive?", 525, ey * 10, delegate(OeEditorWindowComponent caller)
                                            {
                                                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(_mProp.mData.mIsAdditive);
                                            },
                                            delegate(OeEditorWindowComponent caller)
                                            {
                                                _mProp.mData.mIsAdditive = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                                                _mProp.LoadDrawing();
                                            });

	    }

        public void ResetStuff()
        {
            // Clearing first keeps repeated calls from stacking a second copy of every widget.
            // Setup also reassigns _mComboFilter to the new combo.
            _mComponents.Clear();
            Setup();
	    }

        public override void Update()
        {
            // Ctrl-S and the Save button go through the same Save, which does nothing unless this
            // window is in focus.
            if (IsCtrlSTapped() == true)
            {
                Save();
            }

            base.Update();

            // The filtered list is rebuilt after base.Update on every call. A new filter choice or
            // a newly registered prop therefore shows up without any explicit refresh.
            UpdateFiltered();

        }

        void Save()
        {
            if (IsInFocus() == true)
            {
                // A prop whose file name is the string "NOT_SET" is skipped entirely, with no
                // write and no sound.
                if (_mProp.GetFileName().Equals("NOT_SET") == false)
                {
                    _mProp.Save();

                    // The prop is added only when the manager finds no prop by that file name. If
                    // another object with the same name is already registered, that object stays
                    // in the array and this one is not added.
                    if (OePropManager.Instance().GetProp(_mProp.GetFileName()) == null) 
                    {
                        OePropManager.Instance().GetPropArray().Add(_mProp);
                    }

                    OeAudioManager.Instance().PlaySound("editorSave", 1f);
                }
            }
        }

        public void UpdateFiltered()
        {
            _mArrayFiltered.Clear();

            OeList<OeProp> array = OePropManager.Instance().GetPropArray();
            for (int i=0; i<array.Count; i++)
            {
                OeProp pro = array[i];

                // The filter combo on "NOT_SET" keeps every prop. Any other choice keeps only
                // props whose mTilesetFilter equals the selected string exactly.
                if (_mComboFilter.GetSelectedObject().Equals("NOT_SET") == true || pro.mData.mTilesetFilter.Equals(_mComboFilter.GetSelectedObject()) == true)
                {
                    _mArrayFiltered.Add(pro);
                }
            }
        }

        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);  
        }

        public override int GetMinimizeOrderNumber()
        {
            return 3;
        }
    }
}
