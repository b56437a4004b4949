/*
 * Builds the editor's settings window: a fixed grid of buttons, combo boxes, labels and text
 * boxes, each wired to a lambda that acts on the editor's current level, the global managers or
 * the config files. The constructor empties the component list and calls Setup once, so the window
 * holds only what Setup adds. Text boxes and the tileset combo box use a pre-update callback to
 * pull their value from the level and an action callback to write edits back, so the fields track
 * whichever level is loaded. Three combo-box fields are shared between Setup's lambdas and
 * GetSelectedLayer. PrintMap renders the level's tiles into off-screen render targets and saves
 * them as PNG files.
 */
using AlreNo.Core;
using System.Diagnostics;
using System.IO;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Utils;
using AlreNo.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Collections;

namespace AlreNo.Editor
{
    /// <summary>
    /// Handles general editor events.
    /// </summary>
    class OeEditorWindowSettings : OeEditorWindow
    {
        /// <summary>
        /// Name of this editor window.
        /// </summary>
        public const string NAME = "SETTINGS";

        /// <summary>
        /// Level file names. The "Copy Layer/Set" and "Load" buttons read the selection from this
        /// box when they are clicked.
        /// </summary>
        private OeEditorWindowComponentComboBox<string> _mComboBoxFileNames;
        /// <summary>
        /// Recording names. Only the recording "Load" button reads it, to choose which recording to
        /// start.
        /// </summary>
        private OeEditorWindowComponentComboBox<string> _mComboBoxRecordingNames;
        /// <summary>
        /// Holds the layer indices "0" to "9". GetSelectedLayer parses its selection, and the Depth
        /// and Speed boxes use that index into mLayerData.
        /// </summary>
        private OeEditorWindowComponentComboBox<string> _mComboBoxLayerSelect;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="editor"></param>
        public OeEditorWindowSettings(OeEditor editor)
            : base(NAME, editor, 850, 800)
        {
            // Empties the list before Setup runs, so the window holds only the components added
            // there.
            _mComponents.Clear();
            Setup();
        }

        /// <summary>
        /// Update.
        /// </summary>
        public override void Update()
        {
            // No extra per-frame work here. The components' pre-update callbacks keep the fields
            // in step with the level.
            base.Update();
        }

        /// <summary>
        /// Draw hud items.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public override void DrawHud( OeSpriteBatch spriteBatch )
        {
            // Draws only what the base window draws.
            base.DrawHud( spriteBatch );
        }

        /// <summary>
        /// Launches the TexturePacker jar through java.exe with a pack mode and the engine tile
        /// size. For example, "-packboth" with a tile size of 32 gives "-jar TexturePacker.jar
        /// -packboth -tilesize 32".
        /// </summary>
        public void RunTexturePacker(string argumentPackType)
        {
            // Process.Start returns once the process is launched and does not wait for packing to
            // finish. The jar is resolved against the working directory.
            Process.Start(
                "java.exe",
                "-jar TexturePacker.jar "+ argumentPackType +" -tilesize " + OeConfigFile.ENGINE_TILE_SIZE
                );
        }

        /// <summary>
        /// Setup the ui components.
        /// </summary>
        public void Setup()
        {
            //SAVE:
            {
                // Button positions are absolute pixels inside the window. Most buttons are 100 by
                // 25.
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Save (F9)",
                    10, 10, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    // Saves the level data of the map that the manager has loaded. The "Save (F9)"
                    // label suggests a shortcut that this code does not bind.
                    _mEditor.GetManager().GetLoadedMap().GetLevelData().Save();
                } );
                AddComponent( btn );
            }

            // Spaces the button columns 125 px apart, giving column x positions of 10, 135, 260,
            // 385, 510 and 635. Column 4 (x 510) stacks the batch-save buttons and column 5 (x
            // 635) stacks the level tools, each 40 px apart.
            int gap = 125;
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Gen Both",
                    10 + gap * 1, 10, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    // Packing runs only when a platform service is set. With no service the click
                    // does nothing.
                    if ( OeGame.PlatformService != null )
                    {
                        RunTexturePacker( "-packboth" );
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Gen Things",
                    10 + gap * 2, 10, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    if ( OeGame.PlatformService != null )
                    {
                        RunTexturePacker( "-packthings" );
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Gen Tilesets",
                    10 + gap * 3, 10, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    if ( OeGame.PlatformService != null )
                    {
                        RunTexturePacker("-packtilesets" );
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Save Config",
                    10 + gap * 4, 10, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    // The editor window positions must be written into the config before saving,
                    // or the saved file would miss the current layout.
                    OeEditor.UpdateConfigFileWithPositions();
                    OeConfigFileEditor.Save();
                } );
                AddComponent( btn );
            }


            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "AllThings",
                    10 + gap * 4, 50, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    // Saves each registered thing setting in turn. The save buttons below this one
                    // loop the same way over the particle, anim-tile and prop managers.
                    OeList<OeThingSettings> array = OeThingSettingsManager.Instance().GetArray();
                    for ( int i = 0; i < array.Count; i++ )
                    {
                        array[i].Save();
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "AllParticle",
                    10 + gap * 4, 90, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeList<OeParticle> array = OeParticleManager.Instance().GetArray();
                    for ( int i = 0; i < array.Count; i++ )
                    {
                        array[i].Save();
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "AllAnimTile",
                    10 + gap * 4, 130, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeList<OeAnimTile> array = OeAnimTileManager.Instance().GetArray();
                    for ( int i = 0; i < array.Count; i++ )
                    {
                        array[i].Save();
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "AllProp",
                    10 + gap * 4, 170, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeList<OeProp> array = OePropManager.Instance().GetPropArray();
                    for ( int i = 0; i < array.Count; i++ )
                    {
                        array[i].Save();
                    }
                } );
                AddComponent( btn );
            }

            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "AllLevel",
                    10 + gap * 4, 210, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    // Re-saves every level listed in NAMES_LEVELS. Each level is loaded into a
                    // fresh OeLevel and saved straight back, so the level open in the editor is
                    // not touched.
                    OeList<string> list = OeGlobals.NAMES_LEVELS;
                    for ( int i = 0; i < list.Count; i++ )
                    {
                        string file = list[i];
                        OeLevel level = new OeLevel();
                        level.SetFileName( file );
                        level.Load(true);
                        level.Save();
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "AllSetting",
                    10 + gap * 4, 250, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                        // Saves both the engine config and the user config. The editor config is
                        // saved by "Save Config" instead.
                        OeConfigFile.Save();
                        OeConfigFileUser.Save();
                } );
                AddComponent( btn );
            }


            //COPY ALL LAYER STUFF FROM THIS FILE.
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Copy Layer/Set",
                    10 + gap * 5, 10, 125, 25);
                // The lambda reads _mComboBoxFileNames when clicked, and the field is assigned
                // just below. This works because the combo box exists by the time any click
                // happens.
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    string fileName = _mComboBoxFileNames.GetSelectedObject();
                    if ( fileName != null )
                    {
                        OeLevel level = new OeLevel();
                        level.SetFileName( fileName );
                        // Reads only the header of the chosen level. That is enough for the
                        // tileset name and layer data copied next, and the rest of that file is
                        // never loaded.
                        level.LoadReadHeader();

                        _mEditor.GetLevelData().mData.mTilesetName = level.mData.mTilesetName;
                        // Assigns the loaded level's layer data object to the current level. The
                        // temporary level is dropped right after, so the current level keeps that
                        // object.
                        _mEditor.GetLevelData().mData.mLayerData = level.mData.mLayerData;
                        // Reloads the texture so the copied tileset name takes effect on screen.
                        _mEditor.GetMap().GetLevelData().ReloadTilesetTexture();
                    }
                } );
                AddComponent( btn );
            }

            // Its list is the same NAMES_LEVELS collection that "AllLevel" iterates.
            _mComboBoxFileNames = new OeEditorWindowComponentComboBox<string>( this, OeGlobals.NAMES_LEVELS ,
                10, 60, 325, 25);
            AddComponent( _mComboBoxFileNames );

            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Export",
                    10 + gap * 5, 50, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    ExportTiles();
                } );
                AddComponent( btn );
            }

            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Import",
                    10 + gap * 5, 90, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    ImportTiles(false);
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Compress",
                    10 + gap * 5, 130, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    Compress();
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Extract",
                    10 + gap * 5, 170, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    Extract();
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Import Tileset",
                    10 + gap * 5, 210, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    ImportTiles(true);
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Print Map",
                    10 + gap * 5, 250, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeLevel level = _mEditor.GetLevelData();
                    // The full-size print. The output path is built from the level's file name
                    // under "importer/".
                    PrintMap(true, OeGlobals.CreateFileHandle("importer/"+level.GetFileName()+".png"));
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Print Map 4/4",
                    10 + gap * 5, 290, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeLevel level = _mEditor.GetLevelData();
                    // The four-quadrant print, which writes map0.png to map3.png.
                    PrintMap(false, OeGlobals.CreateFileHandle("importer/" + level.GetFileName() + ".png"));
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "DelAllTileLayer",
                    10 + gap * 5, 330, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeLevel level = _mEditor.GetLevelData();
                    // Walks the whole tile grid, dimension 0 as x and dimension 1 as y, and clears
                    // the tiles of each cell.
                    for ( int x = 0; x < level.mTileData.GetLength( 0 ); x++ )
                    {
                        for ( int y = 0; y < level.mTileData.GetLength( 1 ); y++ )
                        {
                            level.mTileData[x, y].DeleteTiles();
                        }
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "FixThingInstID",
                    10 + gap * 5, 370, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeLevel level = _mEditor.GetLevelData();
                    // First pass: sets every thing instance id in the grid to -1. This way the
                    // second pass generates ids from a grid in which no instance still carries an
                    // old id.
                    for ( int x = 0; x < level.mTileData.GetLength( 0 ); x++ )
                    {
                        for ( int y = 0; y < level.mTileData.GetLength( 1 ); y++ )
                        {
                            OeList<OeThingInstance> array = level.mTileData[x, y].mArrayInstanceData;
                            for ( int i = 0; i < array.Count; i++ )
                            {
                                array[i].mId = -1;
                            }
                        }
                    }
                    for ( int x = 0; x < level.mTileData.GetLength( 0 ); x++ )
                    {
                        for ( int y = 0; y < level.mTileData.GetLength( 1 ); y++ )
                        {
                            OeList<OeThingInstance> array = level.mTileData[x, y].mArrayInstanceData;
                            for ( int i = 0; i < array.Count; i++ )
                            {
                                // Second pass: each instance gets a new id, with the whole grid
                                // passed in for the generation.
                                array[i].GenerateNewId( level.mTileData );
                            }
                        }
                    }
                } );
                AddComponent( btn );
            }
            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "FixCameraID",
                    10 + gap * 5, 410, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeLevel level = _mEditor.GetLevelData();
                    // Renumbers camera ids to 0, 1, 2… in list order, in two passes. Each
                    // transition reference (mNumberTransitionFrom and mNumberTransitionTo) is
                    // remapped to match, and -1 always means "none" and is left alone.
                    OeList<OeLevelCameraData> array = level.mData.mCameraData;
                    
                    // The shift moves every old id out of the range of the new ids. A reference
                    // that has already been remapped to a new id can then never equal a later
                    // camera's old id.
                    const int OFFSET = 100000;
                    {
                        int toIndex = 0;
                        // Example: cameras with ids 5 and 0, where camera 0 transitions to 5.
                        // After the shift these are 100005 and 100000, and the reference is
                        // 100005. Without the shift, 5 would become 0, and then the old 0 would
                        // become 1, which would also catch the reference that was just remapped.
                        for ( int c = 0; c < array.Count; c++ )
                        {
                            //Set to copy.
                            OeLevelCameraData data = array[c];
                            if ( data.mId != -1 )
                            {
                                data.mId += OFFSET;
                            }
                            if ( data.mNumberTransitionFrom != -1  )
                            {
                                data.mNumberTransitionFrom += OFFSET;
                            }
                            if ( data.mNumberTransitionTo != -1  )
                            {
                                data.mNumberTransitionTo += OFFSET;
                            }
                        }

                        for ( int c = 0; c < array.Count; c++ )
                        {
                            //Now readjust for originals.
                            OeLevelCameraData data = array[c];
                            // cid is the shifted old id. References are matched against it, not
                            // against the new id.
                            int cid = data.mId;
                            if ( cid != -1 )
                            {
                                // Each camera with an id takes the next counter value, so ids come
                                // out dense and in list order. Cameras with id -1 are skipped and
                                // do not use up a number.
                                int prev = toIndex;
                                toIndex++;
                                int finalId = prev;

                                data.mId = finalId;
                                //Find ID from and adjust.
                                for ( int aht = 0; aht < array.Count; aht++ )
                                {
                                    // Every camera is scanned, including this one, so a
                                    // self-reference is remapped too. If two cameras shared an old
                                    // id, the first one remaps all matching references, so they
                                    // end up pointing to the first camera. A reference to an id
                                    // that no camera holds keeps its shifted value.
                                    OeLevelCameraData dataAttached = array[aht];
                                    if ( dataAttached.mNumberTransitionFrom != -1 )
                                    {
                                        if ( dataAttached.mNumberTransitionFrom == cid )
                                        {
                                            dataAttached.mNumberTransitionFrom = finalId;
                                        }
                                    }
                                    if ( dataAttached.mNumberTransitionTo != -1 )
                                    {
                                        if ( dataAttached.mNumberTransitionTo == cid )
                                        {
                                            dataAttached.mNumberTransitionTo = finalId;
                                        }
                                    }
                                }
                            }
                        }
                    }
                } );
                AddComponent( btn );
            }

            {
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "FixFDACamera",
                    10 + gap * 5, 450, 125, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    OeLevel level = _mEditor.GetLevelData();
                    OeList<OeLevelCameraData> array = level.mData.mCameraData;
                    for ( int c = 0; c < array.Count; c++ )
                    {
                        OeLevelCameraData data = array[c];

                        // Applies only to non-transition cameras that have bounds.
                        if ( data.mIsTransition == false && data.HasBounds())
                        {
                            // The trigger volume takes the bounds' corner points before the bounds
                            // are reset. Swapping these steps would copy the reset values instead.
                            data.mVolumeTrigger.mPointOne.CopyFrom( data.mVolumeBounds.mPointOne);
                            data.mVolumeTrigger.mPointTwo.CopyFrom( data.mVolumeBounds.mPointTwo );
                            data.mVolumeBounds.SetToNegativeOne();
                        }
                    }
                } );
                AddComponent( btn );
            }

            {
                //Load the file.
                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Load",
                    390, 60, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    string fileName = _mComboBoxFileNames.GetSelectedObject();
                    if ( fileName != null )
                    {
                        // Loads the selected level right away. The second argument is passed as
                        // null.
                        _mEditor.GetManager().DebugForceLoadMapNow( fileName, null );
                    }
                } );
                AddComponent( btn );
            }

            //Tileset Dropdown.
            {
                AddComponent(
                    new OeEditorWindowComponentLabel( this , "Tileset Name", 10, 230 )
                    );
                OeEditorWindowComponentComboBox<string> comboTileset = new OeEditorWindowComponentComboBox<string>(
                    this, OeGlobals.NAMES_TILESETS,
                    10, 260, 325, 25 );
                // Runs on each update, so the combo box always shows the tileset of the level now
                // being edited.
                comboTileset.SetPreUpdate( ( OeEditorWindowComponent caller ) =>
                {
                    ((OeEditorWindowComponentComboBox<string>)caller).SetSelectedObject( _mEditor.GetLevelData().mData.mTilesetName );
                } );
                comboTileset.SetActionPerformed( ( OeEditorWindowComponent caller ) =>
                {
                    // Writes the chosen tileset into the level, then reloads the texture so the
                    // change shows.
                    _mEditor.GetMap().GetLevelData().mData.mTilesetName = ((OeEditorWindowComponentComboBox<string>)caller).GetSelectedObject();
                    _mEditor.GetMap().GetLevelData().ReloadTilesetTexture();
                } );
                AddComponent( comboTileset );
            }
            //Recording Dropdown.
            {
                AddComponent(
                    new OeEditorWindowComponentLabel( this, "Recording", 10, 300 )
                    );
                _mComboBoxRecordingNames =  new OeEditorWindowComponentComboBox<string>(
                    this, OeGlobals.NAMES_RECORDINGS,
                    10, 320, 325, 25 );
                AddComponent( _mComboBoxRecordingNames );

                OeEditorWindowComponentButton btn = new OeEditorWindowComponentButton(
                    this, "Load",
                    390, 320, 100, 25);
                btn.SetActionPerformed(( OeEditorWindowComponent caller ) =>
                {
                    string fileName = _mComboBoxRecordingNames.GetSelectedObject();
                    if ( fileName != null )
                    {
                        // Sets up the map load with the chosen recording. It then leaves editor
                        // mode by clearing the global flag.
                        _mEditor.GetManager().SetupLoadMapWithRecording( fileName );
                        OeGlobals.IS_EDITOR_MODE = false;
                    }
                } );
                AddComponent( btn );

            }


            //Level Name text edit.
            {
                AddComponent(
                    new OeEditorWindowComponentLabel( this, "Level Name", 10, 110 )
                    );
                OeEditorWindowComponentTextBox tb = new OeEditorWindowComponentTextBox(
                    this, 10, 130, 400, 25);
                // Refreshes the box from the level name on every update. The action callback
                // writes the typed text back into mLevelName.
                tb.SetPreUpdate( ( OeEditorWindowComponent caller ) =>
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString( _mEditor.GetLevelData().mData.mLevelName );
                } );
                tb.SetActionPerformed( ( OeEditorWindowComponent caller ) =>
                {
                    _mEditor.GetLevelData().mData.mLevelName = ((OeEditorWindowComponentTextBox)caller).GetString();
                } );
                AddComponent( tb );
            }

            //File Name text edit.
            {
                AddComponent(
                    new OeEditorWindowComponentLabel( this, "File Name", 10, 170 )
                    );
                OeEditorWindowComponentTextBox tb = new OeEditorWindowComponentTextBox(
                    this, 10, 190, 400, 25);
                // Reflects the level's file name. Editing the box renames the file that later
                // saves use, through SetFileName.
                tb.SetPreUpdate( ( OeEditorWindowComponent caller ) =>
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString( _mEditor.GetLevelData().GetFileName() );
                } );
                tb.SetActionPerformed( ( OeEditorWindowComponent caller ) =>
                {
                    _mEditor.GetLevelData().SetFileName( ((OeEditorWindowComponentTextBox)caller).GetString() );
                } );
                AddComponent( tb );
            }




            //Layer Select.
            {
                // Ten fixed entries, "0" to "9". GetSelectedLayer parses the chosen one into an
                // index into mLayerData.
                OeList<string> listLayers = new OeList<string>();
                listLayers.Add( "0" );
                listLayers.Add( "1" );
                listLayers.Add( "2" );
                listLayers.Add( "3" );
                listLayers.Add( "4" );
                listLayers.Add( "5" );
                listLayers.Add( "6" );
                listLayers.Add( "7" );
                listLayers.Add( "8" );
                listLayers.Add( "9" );
                AddComponent(
                    new OeEditorWindowComponentLabel( this, "Layer Data", 10, 360 )
                    );
                _mComboBoxLayerSelect = new OeEditorWindowComponentComboBox<string>(
                    this, listLayers,
                    10, 390, 300, 25);
                // Selects "0" at start, so GetSelectedLayer has a valid selection before the user
                // picks one.
                _mComboBoxLayerSelect.SetSelectedObject( "0" );

                AddComponent( _mComboBoxLayerSelect );

                //DEPTH.
                {
                    AddComponent(
                        new OeEditorWindowComponentLabel( this, "Depth", 10, 430 )
                        );
                    OeEditorWindowComponentTextBox tb = new OeEditorWindowComponentTextBox(
                        this, 100, 430, 200, 25);
                    // Shows the depth of the layer selected in the layer combo box. Changing the
                    // layer selection changes which layer this box reads and writes.
                    tb.SetPreUpdate( ( OeEditorWindowComponent caller ) =>
                    {
                        ((OeEditorWindowComponentTextBox)caller).SetString( OeUtils.ToString( _mEditor.GetLevelData().mData.mLayerData[GetSelectedLayer()].mDepth ) );
                    } );
                    tb.SetActionPerformed( ( OeEditorWindowComponent caller ) =>
                    {
                        // The typed text is parsed with TryParseFloat and stored as the selected
                        // layer's depth.
                        _mEditor.GetLevelData().mData.mLayerData[GetSelectedLayer()].mDepth = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                    } );
                    AddComponent( tb );
                    
                }

                //SPEED X.
                {
                    AddComponent(
                        new OeEditorWindowComponentLabel( this, "Speed X", 10, 460 )
                        );
                    OeEditorWindowComponentTextBox tb = new OeEditorWindowComponentTextBox(
                        this, 100, 460, 200, 25);
                    // Same pattern as Depth, for the selected layer's horizontal speed.
                    tb.SetPreUpdate( ( OeEditorWindowComponent caller ) =>
                    {
                        ((OeEditorWindowComponentTextBox)caller).SetString( OeUtils.ToString( _mEditor.GetLevelData().mData.mLayerData[GetSelectedLayer()].mSpeedX ) );
                    } );
                    tb.SetActionPerformed( ( OeEditorWindowComponent caller ) =>
                    {
                        _mEditor.GetLevelData().mData.mLayerData[GetSelectedLayer()].mSpeedX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                    } );
                    AddComponent( tb );

                    //SPEED Y.
                    {
                        AddComponent(
                            new OeEditorWindowComponentLabel( this, "Speed Y", 10, 490 )
                            );
                        OeEditorWindowComponentTextBox tbb = new OeEditorWindowComponentTextBox(
                            this, 100, 490, 200, 25);
                        // Same pattern again, for the selected layer's vertical speed.
                        tbb.SetPreUpdate( ( OeEditorWindowComponent caller ) =>
                        {
                            ((OeEditorWindowComponentTextBox)caller).SetString( OeUtils.ToString( _mEditor.GetLevelData().mData.mLayerData[GetSelectedLayer()].mSpeedY ) );
                        } );
                        tbb.SetActionPerformed( ( OeEditorWindowComponent caller ) =>
                        {
                            _mEditor.GetLevelData().mData.mLayerData[GetSelectedLayer()].mSpeedY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                        } );
                        AddComponent( tbb );
                    }
                }
            }

            //Data
            {
                AddComponent(
                    new OeEditorWindowComponentLabel( this, "Data", 10, 520 )
                    );
            }

            // One label and text box per custom data slot, laid out by CreateThing starting at y
            // 560.
            for ( int i = 0; i < _mEditor.GetLevelData().mData.mCustomData.Length; i++ )
            {
                CreateThing( i, 560 );
            }
        }


        public void ImportTiles(bool onlyImportTileset)
        {
        }

        public void Extract()
        {
        }

        public void Compress()
        {
        }

        public void ExportTiles()
        {
        }

        /// <summary>
        /// Renders the level's tiles into a PNG. With full set it draws one image of the whole map.
        /// Otherwise it draws a 2 by 2 grid of quarter images.
        /// </summary>
        public void PrintMap(bool full, FileInfo destinationFile)
        {
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            // A SpriteBatch made just for this print on the game's graphics device. It is disposed
            // at the end.
            SpriteBatch batch = new SpriteBatch( OeGame.GameGraphicsDevice );
            OeSpriteBatch spriteBatch = new OeSpriteBatch( batch );

            OeLevel level = _mEditor.GetLevelData();
            int tilesTotalWidth = level.mTileData.GetLength( 0 ); 
            int tilesTotalHeight = level.mTileData.GetLength( 1 ); 

            // Map size in pixels. For example, a grid of 100 by 60 cells at a tile size of 16
            // gives 1600 by 960.
            int mapWidth = tilesTotalWidth * tileSize;
            int mapHeight = tilesTotalHeight * tileSize;

            int gridAmount = 2;

            if ( !full )
            {
                // Four passes, one per quadrant: i 0 is top left, 1 top right, 2 bottom left and 3
                // bottom right.
                int max = gridAmount * gridAmount;
                for ( int i = 0; i < max; i++ )
                {
                    // Integer division, so an odd pixel width or height drops its last column or
                    // row from the quadrants.
                    int halfMapWidth = mapWidth / gridAmount;
                    int halfMapHeight = mapHeight / gridAmount;

                    int offsetX = 0;
                    int offsetY = 0;

                    // Quadrants 1 and 3 are shifted right by half the map width.
                    if ( i == 1 || i == 3 )
                    {
                        offsetX = halfMapWidth;
                    }
                    // Quadrants 2 and 3 are shifted down by half the map height.
                    if ( i == 2 || i == 3 )
                    {
                        offsetY = halfMapHeight;
                    }

                    OeCamera cam = new OeCamera( false );
                    cam.Resize( halfMapWidth, halfMapHeight );
                    // Centres the camera on the quadrant. In the 1600 by 960 example, quadrant 3
                    // is 800 by 480 and centred at (1200, 720).
                    cam.SetPosition( offsetX + halfMapWidth / 2, offsetY + halfMapHeight / 2 );

                    // The camera is updated and its render position recorded before DrawTiles uses
                    // it.
                    cam.Update();
                    cam.UpdateLastRenderPosition();

                    // A target the size of one quadrant, cleared to transparent so empty cells
                    // stay see-through in the PNG.
                    RenderTarget2D renderTarget = OeGame.GetNewRenderTarget( halfMapWidth, halfMapHeight );
                    OeGame.GameGraphicsDevice.SetRenderTarget( renderTarget );
                    OeGame.GameGraphicsDevice.Clear( Color.Transparent );

                    level.DrawTiles( spriteBatch, cam );

                    // Flushes the batched tiles with a translation for the same centre and size as
                    // the camera. If the two disagree, the tiles land out of frame.
                    spriteBatch.Commit( OeCamera.GetTranslation( offsetX + halfMapWidth / 2, offsetY + halfMapHeight / 2, 0, 1, halfMapWidth, halfMapHeight ) );
                    // Unbinds the target before saving. Drawing goes back to the default target,
                    // and the finished image is read afterwards.
                    OeGame.GameGraphicsDevice.SetRenderTarget( null );

                    // Each quadrant is written to its own file, map0.png to map3.png. The stream
                    // is closed and the target disposed on every pass.
                    FileStream stream1 = OeGlobals.CreateFileHandle( "map" + i + ".png" ).OpenWrite();
                    renderTarget.SaveAsPng( stream1, renderTarget.Width, renderTarget.Height );
                    stream1.Close();
                    renderTarget.Dispose();
                }
            }
            else
            {
                // Full mode: one camera and one target the size of the whole map, using the same
                // steps as each quadrant.
                OeCamera cam = new OeCamera( false );
                cam.Resize( mapWidth, mapHeight );
                cam.SetPosition( mapWidth / 2, mapHeight / 2 );

                cam.Update();
                cam.UpdateLastRenderPosition();

                RenderTarget2D renderTarget = OeGame.GetNewRenderTarget( mapWidth, mapHeight );
                OeGame.GameGraphicsDevice.SetRenderTarget( renderTarget );
                OeGame.GameGraphicsDevice.Clear( Color.Transparent );

                level.DrawTiles( spriteBatch, cam );

                spriteBatch.Commit( OeCamera.GetTranslation( mapWidth / 2, mapHeight / 2, 0, 1, mapWidth, mapHeight ) );
                OeGame.GameGraphicsDevice.SetRenderTarget( null );

                // The whole-map image is written to map.png.
                FileStream stream1 = OeGlobals.CreateFileHandle( "map.png" ).OpenWrite();
                renderTarget.SaveAsPng( stream1, mapWidth, mapHeight );
                stream1.Close();
                renderTarget.Dispose();
            }

            batch.Dispose();
        }

        public void Sleep()
        {
        }

        public int GetSelectedLayer()
        {
            // Parses the selected text ("0" to "9") to an int. Callers use it directly as an index
            // into mLayerData.
            return OeUtils.TryParseInt(_mComboBoxLayerSelect.GetSelectedObject());
        }


        /// <summary>
        /// Places the label and text box for custom data slot i. The slots go in columns of five,
        /// 210 px apart, and each row is 50 px below the last, starting at y.
        /// </summary>
        private void CreateThing(int i, int y)
        {
            int OFFSET = 0;
            int iThing = i;
            int CHECK_1 = 4;
            int CHECK_2 = 9;
            int CHECK_3 = 14;
            // Slots 0–4 stay in column 0. Slots 5–9 move 210 px right and restart their row count
            // at 0.
            if ( i > CHECK_1 )
            {
                OFFSET = 210;
                iThing = i - CHECK_1 - 1;
            }
            // Slots 10–14 go to the third column at offset 420. Any slot from 15 on goes to offset
            // 630, with no further wrap.
            if ( i > CHECK_2 )
            {
                OFFSET += 210;
                iThing = i - CHECK_2 - 1;
            }
            if ( i > CHECK_3 )
            {
                OFFSET += 210;
                iThing = i - CHECK_3 - 1;
            }

            int x = 10 + OFFSET;
            // Example: slot 7 gives an offset of 210 and row 2. That puts the box at x 220, y 660,
            // with its label 20 px above at y 640.
            int Y = y + (50*iThing);

            string name = OeConfigFile.GetEditorDataName( i );

            AddComponent(
                new OeEditorWindowComponentLabel( this, i + " : " +  name , x, Y - 20 )
                );
            OeEditorWindowComponentTextBox tb = new OeEditorWindowComponentTextBox(
                this, x, Y, 200, 25);
            tb.SetPreUpdate( ( OeEditorWindowComponent caller ) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString( _mEditor.GetLevelData().mData.mCustomData[i] );
            } );
            tb.SetActionPerformed( ( OeEditorWindowComponent caller ) =>
            {
                _mEditor.GetLevelData().mData.mCustomData[i] = ((OeEditorWindowComponentTextBox)caller).GetString();
            } );
            AddComponent( tb );
        }

        public override int GetMinimizeOrderNumber()
        {
            // Returns the fixed value 4 for this window.
            return 4;
        }
    }
}
