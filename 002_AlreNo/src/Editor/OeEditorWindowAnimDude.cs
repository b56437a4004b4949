/*
 * Two editor windows for animated tiles. OeEditorWindowAnimDude edits one OeAnimTile through a
 * form: each field's first callback copies a value from the current tile into the control, and its
 * second callback writes the control's value back, usually followed by LoadAnimation. A list on
 * the left shows the tiles held by OeAnimTileManager, narrowed by a tileset filter and rebuilt on
 * every Update. Saving appends a tile to that manager's array when no tile with its file name is
 * found there. OeEditorWindowAnimTilePicker draws the same manager array as a grid and maps the
 * clicked cell back to an array index.
 */
using Microsoft.Xna.Framework.Input;

using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    class OeEditorWindowAnimDude : OeEditorWindow
    {
        /// <summary>
        /// The tile every form callback reads and writes. It is replaced when a list entry is
        /// selected, when Create New is pressed or when the name is edited.
        /// </summary>
        private OeAnimTile _mAnimTile;
        /// <summary>
        /// Rebuilt by UpdateFiltered, which clears and refills this same instance rather than
        /// assigning a new one; this is the object handed to AddList in Setup.
        /// </summary>
        private OeList<OeAnimTile> _mArrayFiltered;

        /// <summary>
        /// "NOT_SET" first, then one entry per tileset name. Both filter combo boxes use this list.
        /// </summary>
        private OeList<string> _mFilters;
        /// <summary>
        /// The top filter combo, kept so UpdateFiltered can read its selection each frame.
        /// </summary>
        private OeEditorWindowComponentComboBox<string> _mComboFilter;

        public OeEditorWindowAnimDude(OeEditor editor) : base("ANIM_DUDE", editor, 1000, 720)
        {
            _mFilters = new OeList<string>();
            _mFilters.Add("NOT_SET");
            for (int i = 0; i < OeGlobals.NAMES_TILESETS.Count; i++)
            {
                _mFilters.Add(OeGlobals.NAMES_TILESETS[i]);
            }

            _mArrayFiltered = new OeList<OeAnimTile>();
            _mAnimTile = new OeAnimTile();
            // The form is built here, after _mAnimTile and the list exist, because the callbacks
            // in Setup read both.
            ResetStuff();
        }

        public void ResetStuff()
        {
            // Clearing first means a repeated ResetStuff replaces the form instead of adding a
            // second copy of every control.
            _mComponents.Clear();
            Setup();
        }

        public void Setup()
        {
            AddGroupBox("Tiles", 0, 100, 500, 620);
            AddList(_mArrayFiltered, 25, 120, 450, 575, null, (caller) =>
            {
                // The selected object comes from _mArrayFiltered, which holds the manager's own
                // tile objects, so later field edits act on that stored tile.
                _mAnimTile = ((OeEditorWindowComponentList<OeAnimTile>)caller).GetSelectedObject();
            }
            );

            AddGroupBox("", 0, 0, 500, 100);

            AddButton("Save (Ctrl-S)", 10, 20, 100, 25, null, (caller) =>
            {
                Save();
            }
            );
            AddButton("Create New", 10, 65, 100, 25, null, (caller) =>
            {
                // A fresh tile is not in the manager until Save finds no tile with its name and
                // appends it.
                _mAnimTile = new OeAnimTile();
            }
            );

            AddLabel("Name", 140, 0);
            AddTextBox(140, 20, 300, 25, (caller) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(_mAnimTile.GetFileName());
            }, (caller) =>
            {
                // Renaming works on the object returned by CreateSaverClone, reloads its
                // animation, then sets the new name. On Save, if no tile with that name is in the
                // manager, this object is appended.
                _mAnimTile = (OeAnimTile)_mAnimTile.CreateSaverClone();
                _mAnimTile.LoadAnimation();
                _mAnimTile.SetFileName(((OeEditorWindowComponentTextBox)caller).GetString());
            }
            );

            AddLabel("Filter", 140, 50);
            _mComboFilter = AddComboBox(_mFilters, 140, 70, 300, 25, null, null);
            // "NOT_SET" is the value UpdateFiltered treats as "show every tile".
            _mComboFilter.SetSelectedObject("NOT_SET");


            // Vertical step for the right-hand column: label n sits at margin * n and its box at
            // the next multiple, e.g. the Rotation label at 90 and its box at 120.
            int margin = 30;

            AddGroupBox("Anim Tile Data", 500, 0, 500, 720);

            AddLabel("Flip Speed", 525, margin);
            AddTextBox(525, margin * 2, 250, 25, (caller) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(_mAnimTile.mData.mFlipSpeed));
            }, (caller) =>
            {
                _mAnimTile.mData.mFlipSpeed = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                // Each field change is followed by LoadAnimation so the tile reflects the new
                // value.
                _mAnimTile.LoadAnimation();
            }
            );

            AddLabel("Rotation", 525, margin * 3);
            AddTextBox(525, margin * 4, 250, 25, (caller) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(_mAnimTile.mData.mRotation));
            }, (caller) =>
            {
                _mAnimTile.mData.mRotation = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                _mAnimTile.LoadAnimation();
            }
            );

            AddCheckbox("Flip X?", 525, margin * 5, (caller) =>
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(_mAnimTile.mData.mIsFlipX);
            }, (caller) =>
            {
                _mAnimTile.mData.mIsFlipX = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                _mAnimTile.LoadAnimation();
            }
            );

            AddCheckbox("Flip Y?", 525, margin * 6, (caller) =>
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(_mAnimTile.mData.mIsFlipY);
            }, (caller) =>
            {
                _mAnimTile.mData.mIsFlipY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                _mAnimTile.LoadAnimation();
            }
            );

            AddLabel("Texture", 525, margin * 7);
            AddComboBox(OeSheetManager.Instance().GetArray(), 525, margin * 8, 300, 25, (caller) =>
            {
                ((OeEditorWindowComponentList<OeSheet>)caller).SetSelectedObject(OeSheetManager.Instance().GetSheet(_mAnimTile.mData.mTextureName));
            },
            (caller) =>
            {
                // The sheet's ToString result is stored as the texture name. The pre-update
                // callback maps it back through GetSheet.
                _mAnimTile.mData.mTextureName = ((OeEditorWindowComponentList<OeSheet>)caller).GetSelectedObject().ToString();
                _mAnimTile.LoadAnimation();
            }
            );

            AddLabel("Tileset Filter", 525, margin * 9);
            AddComboBox(_mFilters, 525, margin * 10, 300, 25, (caller) =>
            {
                ((OeEditorWindowComponentList<string>)caller).SetSelectedObject(_mAnimTile.mData.mTilesetFilter);
            },
            (caller) =>
            {
                _mAnimTile.mData.mTilesetFilter = ((OeEditorWindowComponentList<string>)caller).GetSelectedObject();
            }
            );

            AddLabel("Scaler", 525, margin * 11);
            AddTextBox(525, margin * 12, 250, 25, (caller) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(_mAnimTile.mData.mScaler));
            }, (caller) =>
            {
                _mAnimTile.mData.mScaler = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());

                // Zero or negative input, e.g. "-2", is stored as 1.
                if (_mAnimTile.mData.mScaler <= 0)
                {
                    _mAnimTile.mData.mScaler = 1;
                }

            }
            );

            AddCheckbox("Is Wrap?", 525, margin * 13, (caller) =>
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(_mAnimTile.mData.mIsWrap);
            }, (caller) =>
            {
                _mAnimTile.mData.mIsWrap = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                _mAnimTile.LoadAnimation();
            }
            );

            AddLabel("Wrap Texture", 525, margin * 14);
            // Choices come from OeGlobals.NAMES_SPECIAL_ANIM; the Reload button below calls
            // OeGlobals.ReloadSpecialAnimFolder.
            AddComboBox(OeGlobals.NAMES_SPECIAL_ANIM, 525, margin * 15, 300, 25, (caller) =>
            {
                ((OeEditorWindowComponentList<string>)caller).SetSelectedObject(_mAnimTile.mData.mWrapTextureName);
            },
            (caller) =>
            {
                _mAnimTile.mData.mWrapTextureName = ((OeEditorWindowComponentList<string>)caller).GetSelectedObject().ToString();
                _mAnimTile.LoadAnimation();
            }
            );

            AddCheckbox("Is Wrap X?", 525, margin * 16, (caller) =>
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(_mAnimTile.mData.mIsWrapX);
            }, (caller) =>
            {
                _mAnimTile.mData.mIsWrapX = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                _mAnimTile.LoadAnimation();
            }
            );

            AddLabel("Wrap Speed X", 525, margin * 17);
            AddTextBox(525, margin * 18, 250, 25, (caller) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString((float)_mAnimTile.mData.mWrapSpeedX));
            }, (caller) =>
            {
                _mAnimTile.mData.mWrapSpeedX = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                _mAnimTile.LoadAnimation();
            }
            );

            AddCheckbox("Is Wrap Y?", 525, margin * 19, (caller) =>
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(_mAnimTile.mData.mIsWrapY);
            }, (caller) =>
            {
                _mAnimTile.mData.mIsWrapY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                _mAnimTile.LoadAnimation();
            }
            );

            AddLabel("Wrap Speed Y", 525, margin * 20);
            AddTextBox(525, margin * 21, 250, 25, (caller) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString((float)_mAnimTile.mData.mWrapSpeedY));
            }, (caller) =>
            {
                _mAnimTile.mData.mWrapSpeedY = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                _mAnimTile.LoadAnimation();
            }
            );

            AddLabel("Wrap Speed Delay", 525, margin * 22);
            AddTextBox(525, margin * 23, 250, 25, (caller) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString((float)_mAnimTile.mData.mWrapSpeedDelay));
            }, (caller) =>
            {
                _mAnimTile.mData.mWrapSpeedDelay = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                _mAnimTile.LoadAnimation();
            }
            );
            AddButton("Reload", 825, margin * 23, 100, 25, null, (caller) =>
            {
                OeGlobals.ReloadSpecialAnimFolder();
            }
            );

            // Sits at x 825 on the first row, beside the Flip Speed field.
            AddCheckbox("Is Additive?", 825, margin, (caller) =>
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(_mAnimTile.mData.mIsAdditive);
            }, (caller) =>
            {
                _mAnimTile.mData.mIsAdditive = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                _mAnimTile.LoadAnimation();
            }
            );
        }

        public override void Update()
        {
            // Ctrl-S is handled before base.Update. Save itself checks focus, so other windows are
            // not affected.
            if (IsCtrlSTapped())
            {
                Save();
            }

            base.Update();

            // The filtered list is rebuilt every frame. Tiles just saved, or filter changes, show
            // up without any extra call.
            UpdateFiltered();
        }

        private void Save()
        {
            // Saving needs this window to have focus and a name other than the placeholder
            // "NOT_SET". Both the button and Ctrl-S go through this check.
            if (IsInFocus() && !_mAnimTile.GetFileName().Equals("NOT_SET"))
            {
                _mAnimTile.Save();

                // The lookup is by file name, so saving an existing tile again does not add a
                // second entry to the manager.
                if (OeAnimTileManager.Instance().GetAnimatedTile(_mAnimTile.GetFileName()) == null)
                {
                    OeAnimTileManager.Instance().GetArray().Add(_mAnimTile);
                }

                OeAudioManager.Instance().PlaySound("editorSave", 1f);
            }
        }

        public void UpdateFiltered()
        {
            _mArrayFiltered.Clear();

            OeList<OeAnimTile> animatedTiles = OeAnimTileManager.Instance().GetArray();
            for (int i = 0; i < animatedTiles.Count; i++)
            {
                OeAnimTile savedTile = animatedTiles[i];

                // "NOT_SET" lets every tile through. Any other selection keeps only tiles whose
                // mTilesetFilter is an exact string match.
                if (_mComboFilter.GetSelectedObject().Equals("NOT_SET") || savedTile.mData.mTilesetFilter.Equals(_mComboFilter.GetSelectedObject()))
                {
                    _mArrayFiltered.Add(savedTile);
                }
            }
        }

        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);
        }

        public override int GetMinimizeOrderNumber()
        {
            return 1;
        }
    }

    /// <summary>
    /// A grid of every animated tile in OeAnimTileManager. A left click selects a cell, and
    /// GetAnimTile returns the tile at that cell or null.
    /// </summary>
    class OeEditorWindowAnimTilePicker : OeEditorWindow
    {
        public const string NAME = "ANIM_TILE_PICKER";

        /// <summary>
        /// Selected cell as column (x) and row (y), not pixels.
        /// </summary>
        private OePoint _mPoint;

        public OeEditorWindowAnimTilePicker(OeEditor editor, int width, int height) : base("ANIM_TILE_PICKER", editor, width, height)
        {
            // Anchored at the centre, with transparency disabled.
            _mBoundPart = OeBoundParts.CENTER;
            _mDisableTransparency = true;

            _mPoint = new OePoint();
        }

        public override void Update()
        {
            base.Update();

            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            // The size is recomputed every frame from the current tile count. Width is one row of
            // cells.
            _mNormalRectangleWidth = tileSize * GetRowAmount();
            // Rows equal count / rowAmount + 1 in integer division. For example, with tile size 16
            // there are 30 per row, so 45 tiles give 2 rows (height 32), and 60 tiles give 3 rows
            // with the last one empty.
            _mNormalRectangleHeight = tileSize * (OeAnimTileManager.Instance().GetArray().Count / GetRowAmount() + 1);

            // Converts the pixel size back to cell counts for the hit test.
            int xMax = _mNormalRectangleWidth / tileSize;
            int yMax = _mNormalRectangleHeight / tileSize;
            if (OeInput.MOUSE_LEFT_CLICK.IsPressed())
            {
                for (int i = 0; i < xMax; i++)
                {
                    for (int j = 0; j < yMax; j++)
                    {
                        // Each cell's pixel box is tested against the mouse position relative to
                        // the window. No selection happens while the window is being dragged.
                        if (OeRectangle.Contains(i * tileSize, j * tileSize, tileSize, tileSize, GetRelativeMouseX(), GetRelativeMouseY()) && !_mIsDragging)
                        {
                            _mPoint.x = i;
                            _mPoint.y = j;
                        }
                    }
                }
            }
            else
            {
                // Releasing the button ends any drag, so the next click can select again.
                _mIsDragging = false;
            }
        }

        public int GetRowAmount()
        {
            // Cells per row for a 480-pixel-wide grid, using integer division: size 32 gives 15,
            // size 50 gives 9.
            return 480 / OeConfigFile.ENGINE_TILE_SIZE;
        }

        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);

            if (IsMinimized())
            {
                // A minimized window draws only what base.DrawHud draws.
                return;
            }

            float depth = GetMyDepth();
            OeList<OeAnimTile> animatedTiles = OeAnimTileManager.Instance().GetArray();
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            int x = 0;
            int y = 0;
            for (int i = 0; i < animatedTiles.Count; i++)
            {
                animatedTiles[i].Draw(spriteBatch, OeColor.WHITE, depth, GetX() + (x * tileSize), GetY() + (y * tileSize), 0f, false, false);

                x++;
                // Tiles are laid out row by row, wrapping after GetRowAmount columns. This is the
                // same order GetAnimTile uses to turn a cell into an index.
                if (x >= GetRowAmount())
                {
                    x = 0;
                    y++;
                }
            }

            // The selection outline is drawn at depth + 0.01 over the selected cell.
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, depth + 0.01f, _mScaledRectangle.x + (_mPoint.x * tileSize), _mScaledRectangle.y + (_mPoint.y * tileSize), tileSize, tileSize, 0f, false, 1);
        }

        public OeAnimTile GetAnimTile()
        {
           // Row-major index: with 30 per row, cell (4, 1) gives 1 * 30 + 4 = 34.
           int id = _mPoint.y * GetRowAmount() + _mPoint.x;

            OeList<OeAnimTile> animatedTiles = OeAnimTileManager.Instance().GetArray();
            // Cells past the last tile, such as the empty trailing row, return null.
            if (id < animatedTiles.Count)
            {
                return animatedTiles[id];
            }

            return null;
        }

        public override int GetMinimizeOrderNumber()
        {
            return 7;
        }
    }
}
