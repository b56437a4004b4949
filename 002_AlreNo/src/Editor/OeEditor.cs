/*
 * Runs the level editor each frame. It holds back input, reacts to newly loaded maps, runs
 * autosave and tileset reloads, and rebuilds every GUI window and menu. It then passes input to
 * the game map, the selected editor part and the editor camera. One OeEditorPart per mode sits in
 * _mEditorParts, and only the one indexed by _mCurrentPart is updated and drawn; switching goes
 * through SetPart so the new part is told. Keyboard chords in DebugToggles and the menu bar route
 * to the same actions, and windows in the static _mWindows list get updates, HUD drawing and saved
 * positions.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.IO;
using Microsoft.Xna.Framework.Input;
using AlreNo.Resources;
using AlreNo.Collections;
using AlreNo.Input;
using AlreNo.Utils;
using AlreNo.Core;
using AlreNo.LevelData;
using AlreNo.Globals;
using AlreNo.Gui;
using System.Diagnostics;

namespace AlreNo.Editor
{

    /// <summary>
    /// Every Update, Draw and DrawHud call works on whichever map _mManager has loaded at that
    /// moment, fetched again through GetMap on each call, so a map swap needs no rewiring in this
    /// class.
    /// </summary>
    public class OeEditor
    {

        /// <summary>
        /// Indices into _mEditorParts; the constructor fills slots 0 to 6 using these values, so a
        /// new mode needs a new constant, a larger array and a constructor slot together.
        /// </summary>
        public const int PART_COLLISION = 0;
        public const int PART_TILE_PICKER = 1;
        public const int PART_THING = 2;
        public const int PART_PROP = 3;
        public const int PART_ANIM_TILE = 4;
        public const int PART_CAMERA = 5;
        public const int PART_DRAW = 6;

        /// <summary>
        /// Frames still to skip in Update. OnWindowFocus sets it to 15 and each skipped Update call
        /// lowers it by one, so input handling resumes on the 16th call after the mouse comes back
        /// inside.
        /// </summary>
        private int _mIgnoreInputHackCounter;
        
        /// <summary>
        /// Source of the loaded map; GetMap and GetLevelData go through it on every call instead of
        /// caching the map.
        /// </summary>
        public OeMapManager _mManager;

        /// <summary>
        /// Index of the active mode, one of the PART_ constants; assigning it directly skips the
        /// JustChangedToThisPart call that SetPart makes.
        /// </summary>
        public int _mCurrentPart;
        public OeEditorPart[] _mEditorParts;
        
        /// <summary>
        /// The editor's own view, separate from the loaded map's camera; Draw uses the map camera
        /// for tiles only when EDITOR_USE_GAME_CAMERA is set.
        /// </summary>
        private OeCamera _mCamera;

        /// <summary>
        /// Built with 120; its Update is only called while tileset refresh is enabled and the
        /// tileset is not hot, because the &amp;&amp; chain in Update stops before it otherwise, so
        /// it does not advance in that time.
        /// </summary>
        private OeFrameTimer _mTimerRefreshTileset;
        /// <summary>
        /// Built with 60 * 60 * 5 = 18000; Update only calls its Update while EDITOR_AUTO_SAVE is
        /// on, so the countdown pauses whenever autosave is off.
        /// </summary>
        private OeFrameTimer _mTimerSave;

        /// <summary>
        /// Static, so it is shared by every OeEditor instance; each constructor run appends a color
        /// picker to it, and GetWindow, DrawHud, Update and UpdateConfigFileWithPositions all walk
        /// this same list.
        /// </summary>
        private static OeList<OeEditorWindow> _mWindows = new OeList<OeEditorWindow>();

        /// <summary>
        /// These strings are both the OeGui window keys and the labels shown in the Windows menu,
        /// so renaming one changes the menu text and the key that StartWindow and GetContextWindow
        /// look up.
        /// </summary>
        private static String KEY_WINDOW_SETTINGS = "Settings";
        private static String KEY_WINDOW_TOGGLES = "Toggles";
        private static String KEY_WINDOW_TOGGLES_MINI = "Mini Toggles";

        /// <summary>
        /// Keys naming combo boxes in the settings window; the same key is passed to OeGui.ComboBox
        /// when the box is built and to OeGui.GetContextList when its selection is read.
        /// </summary>
        private static String KEY_SETTINGS_CB_LAYER_SELECT = "KEY_SETTINGS_CB_LAYER_SELECT";
        private static String KEY_SETTINGS_CB_FILE_NAMES = "KEY_SETTINGS_CB_FILE_NAMES";
        private static String KEY_SETTINGS_CB_RECORDING_NAMES = "KEY_SETTINGS_CB_RECORDING_NAMES";

        /// <summary>
        /// Tool windows rebuilt on every Update through their own Create methods; each is opened
        /// and closed through its own KEY_ constant from the Windows menu or a Ctrl chord.
        /// </summary>
        private OeWindowPropMan _mPropMan;
        private OeWindowParticleKing _mParticleKing;
        private OeWindowThingEditor _mThingEditor;
        private OeWindowSoundGuy _mSoundGuy;
        private OeWindowAnimDude _mAnimDude;
        private OeWindowInputBuddy _mInputBuddy;

        /// <summary>
        /// File name of the level at the end of the last Update that ran to completion. It is
        /// compared after a map load so the camera resets only when a different file was loaded;
        /// frames that leave Update early do not refresh it.
        /// </summary>
        private String _mLastFileName;

        /// <summary>
        /// Loads the editor config before anything else, so the OeConfigFileEditor fields read by
        /// Update and the windows hold loaded values. Each part receives this editor so it can call
        /// back into it, and the camera starts sized to the window client area.
        /// </summary>
        public OeEditor(OeMapManager manager)
        {

            _mManager = manager;

            OeConfigFileEditor.Load();

            _mTimerRefreshTileset = new OeFrameTimer(120);
            _mCamera = new OeCamera(false);
            _mCamera.Resize(OeGame.WindowClientBoundsWidth, OeGame.WindowClientBoundsHeight);
            // Seven slots, one per PART_ constant; each slot is filled by its constant's index, so
            // constants and slots must stay aligned.
            _mEditorParts = new OeEditorPart[7];
            _mEditorParts[PART_COLLISION] = new OeEditorPartCollision(this);
            _mEditorParts[PART_TILE_PICKER] = new OeEditorPartTile(this);
            _mEditorParts[PART_THING] = new OeEditorPartThing(this);
            _mEditorParts[PART_PROP] = new OeEditorPartProp(this);
            _mEditorParts[PART_ANIM_TILE] = new OeEditorPartAnimTile(this);
            _mEditorParts[PART_CAMERA] = new OeEditorPartCamera(this);
            _mEditorParts[PART_DRAW] = new OeEditorPartDraw(this);
            // Starts in collision mode without going through SetPart, so this first part never
            // receives JustChangedToThisPart.
            _mCurrentPart = PART_COLLISION;
            _mTimerSave = new OeFrameTimer(60 * 60 * 5);

            // Tool windows are created once here; Update calls their Create methods every frame to
            // rebuild their GUI.
            _mAnimDude = new OeWindowAnimDude();
            _mPropMan = new OeWindowPropMan();
            _mParticleKing = new OeWindowParticleKing();
            _mThingEditor = new OeWindowThingEditor();
            _mSoundGuy = new OeWindowSoundGuy();
            _mInputBuddy = new OeWindowInputBuddy();
            // The Draw part finds its picker here by name.
            _mWindows.Add(new OeEditorWindowColorPicker(this));

        }

        /// <summary>
        /// Called on focus changes and on every Update while the mouse is outside the window.
        /// Because the counter is set back to 15 each time, the countdown only starts once the
        /// mouse stays inside.
        /// </summary>
        public void OnWindowFocus()
        {

            _mIgnoreInputHackCounter = 15;

        }

        /// <summary>
        /// Returns the editor camera, not the map's own camera; Draw and the snapshot methods all
        /// act on this one.
        /// </summary>
        public OeCamera GetCamera()
        {

            return _mCamera;

        }

        /// <summary>
        /// Per-frame editor step. The order matters: the mouse-out and countdown exits come first,
        /// then load handling, autosave and tileset reload, then every GUI window is rebuilt. Only
        /// if no GUI blocks, drags or is under the mouse does the frame reach the game map, the
        /// active part and the camera.
        /// </summary>
        public void Update()
        {
            
            // The cursor is re-enabled at the start of every editor frame, before any early return
            // can happen.
            OeGame.SetIsCursorDisabled(false);
            // With the mouse outside the client area the countdown restarts and everything else is
            // skipped, including building the GUI.
            if (!OeUtils.IsMouseInWindowBounds())
            {
                OnWindowFocus();
                return;              
            }

            // Skipped frames also skip GUI building, so the windows and the menu bar are not
            // rebuilt until the countdown reaches zero.
            if (_mIgnoreInputHackCounter > 0)
            {
                _mIgnoreInputHackCounter--;
                return;
            }

            //------- Updaters ------- //
            
            if (_mManager.JustLoadedMapNotifyEditor())
            {

                // Only focus if filename is different
                if (_mLastFileName == null || !GetLevelData().GetFileName().Equals(_mLastFileName))
                {

                    // -1 resets the camera to default and resizes it to the window, as in
                    // UseCameraSnapshot; reloading the same file keeps the current view.
                    UseCameraSnapshot( -1);
                    
                }

                // Every part, active or not, receives JustLoadedMap.
                for (int i = 0; i < _mEditorParts.Length; i++)
                {
                    _mEditorParts[i].JustLoadedMap();
                }

            }

            if (OeConfigFileEditor.EDITOR_AUTO_SAVE && _mTimerSave.Update())
            {

                // Saves whatever level is loaded through the manager when the timer fires.
                GetLevelData().Save();

            }

            if (!OeConfigFileEditor.EDITOR_DISABLE_TILESET_REFRESH && !GetLevelData().IsTilesetHot() && _mTimerRefreshTileset.Update())
            {

                // The same wrapper object is disposed and then loaded again with
                // LoadTexture(false), so code holding the wrapper keeps using it after the reload.
                OeTextureWrapper tileset = GetLevelData().GetTilesetTexture();

                tileset.Dispose();
                tileset.LoadTexture(false);

            }

            // Only the active part builds its windows, and it does so before the editor's own menu
            // and windows each frame.
            _mEditorParts[_mCurrentPart].CreateWindows();
            
            // CreateMenuBar runs DebugToggles first, so keyboard chords take effect before the
            // windows below are built in this frame.
            CreateMenuBar();
            _mSoundGuy.CreateSoundGuyWindow();
            CreateSettingsWindow();
            CreateTogglesWindow();
            CreateTogglesMiniWindow();
            _mInputBuddy.CreateInputBuddyWindow();
            _mAnimDude.CreateAnimDudeWindow();
            _mPropMan.CreatePropDudeWindow();
            _mParticleKing.CreateParticleKing();
            _mThingEditor.CreateThingEditor();

            // While OeGui reports blocking or dragging, the editor windows, game, part and camera
            // are not updated this frame; the GUI has still been built above.
            if (OeGui.IsBlocking())
            {

                return;

            }

            if (OeGui.IsDragging())
            {

                return;

            }

            // First pass: every active window refreshes its details and only a focused,
            // non-minimized one gets Update; inactive windows are unselected.
            for (int i = 0; i < _mWindows.Count; i++)
            {

                OeEditorWindow window = _mWindows[i];

                if (window.IsActive())
                {

                    window.UpdateWindowDetails();                    

                    if (window.IsInFocus() && !window.IsMinimized())
                    {

                        window.Update();

                    }

                }
                else
                {

                    window.Unselect();

                }

            }

            // Second pass: if the mouse is over any active window the frame stops here, so clicks
            // on a window never reach the map or the active part.
            for (int i = 0; i < _mWindows.Count; i++)
            {

                OeEditorWindow window = _mWindows[i];

                if (window.IsMouseInWindow() && window.IsActive())
                {

                    return;

                }

            }

            // Game logic runs under the editor unless suspended; the part and the camera still
            // update while it is suspended.
            if (!OeConfigFileEditor.EDITOR_SUSPEND_GAME)
            {

                _mManager.Update();

            }

            // The part updates after the game step, so it works on the map state produced by this
            // frame's update.
            _mEditorParts[_mCurrentPart].Update();

            GetCamera().Update();

            // Recorded only on frames that reach this point; every earlier return keeps the
            // previous name.
            _mLastFileName = GetLevelData().GetFileName();
            
        }

        /// <summary>
        /// Builds the menu bar every frame, after handling keyboard chords. Each StartMenu is
        /// followed by an EndMenu outside its if, so EndMenu runs whether or not the menu opened;
        /// keep that pairing when adding menus. MenuItem gets a label, a shortcut text and a
        /// checked state, and the shortcut text is only shown.
        /// </summary>
        public void CreateMenuBar()
        {

            DebugToggles();

            OeGui.StartMenuBar();
            if (OeGui.StartMenu("Windows"))
            {

                // Each Windows entry shows a check from the window's IsOpen state and flips the
                // window through MenuItemClose.
                if (OeGui.MenuItem(KEY_WINDOW_SETTINGS, "Ctrl+L", OeGui.GetContextWindow(KEY_WINDOW_SETTINGS).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(KEY_WINDOW_SETTINGS), true);
                }

                if (OeGui.MenuItem(KEY_WINDOW_TOGGLES, "Ctrl+T", OeGui.GetContextWindow(KEY_WINDOW_TOGGLES).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(KEY_WINDOW_TOGGLES), true);
                }

                if (OeGui.MenuItem(KEY_WINDOW_TOGGLES_MINI, "Ctrl+M", OeGui.GetContextWindow(KEY_WINDOW_TOGGLES_MINI).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(KEY_WINDOW_TOGGLES_MINI), true);
                }

                if (OeGui.MenuItem(OeWindowSoundGuy.KEY_WINDOW_SOUND_GUY, "Ctrl+K", OeGui.GetContextWindow(OeWindowSoundGuy.KEY_WINDOW_SOUND_GUY).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(OeWindowSoundGuy.KEY_WINDOW_SOUND_GUY), true);
                }

                if (OeGui.MenuItem(OeWindowInputBuddy.KEY_WINDOW_INPUT_BUDDY, "Ctrl+I", OeGui.GetContextWindow(OeWindowInputBuddy.KEY_WINDOW_INPUT_BUDDY).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(OeWindowInputBuddy.KEY_WINDOW_INPUT_BUDDY), true);
                }

                if (OeGui.MenuItem(OeWindowAnimDude.KEY_WINDOW_ANIM_DUDE, "Ctrl+P", OeGui.GetContextWindow(OeWindowAnimDude.KEY_WINDOW_ANIM_DUDE).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(OeWindowAnimDude.KEY_WINDOW_ANIM_DUDE), true);
                }

                if (OeGui.MenuItem(OeWindowPropMan.KEY_WINDOW_PROP_DUDE, "Ctrl+U", OeGui.GetContextWindow(OeWindowPropMan.KEY_WINDOW_PROP_DUDE).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(OeWindowPropMan.KEY_WINDOW_PROP_DUDE), true);
                }

                if (OeGui.MenuItem(OeWindowParticleKing.KEY_WINDOW_PARTICLE_KING, "Ctrl+Y", OeGui.GetContextWindow(OeWindowParticleKing.KEY_WINDOW_PARTICLE_KING).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(OeWindowParticleKing.KEY_WINDOW_PARTICLE_KING), true);
                }

                if (OeGui.MenuItem(OeWindowThingEditor.KEY_WINDOW_THING_EDITOR, "Ctrl+N", OeGui.GetContextWindow(OeWindowThingEditor.KEY_WINDOW_THING_EDITOR).IsOpen(), true))
                {
                    MenuItemClose(OeGui.GetContextWindow(OeWindowThingEditor.KEY_WINDOW_THING_EDITOR), true);
                }

            }
            OeGui.EndMenu();
            // The Mode entries match F1 to F7 in DebugToggles, and both switch modes through
            // SetPart.
            if (OeGui.StartMenu("Mode"))
            {
                if (OeGui.MenuItem("Collision", "F1", _mCurrentPart == PART_COLLISION, true))
                {
                    SetPart(PART_COLLISION);
                }
                if (OeGui.MenuItem("Tile Picker", "F2", _mCurrentPart == PART_TILE_PICKER, true))
                {
                    SetPart(PART_TILE_PICKER);
                }
                if (OeGui.MenuItem("Thing", "F3", _mCurrentPart == PART_THING, true))
                {
                    SetPart(PART_THING);
                }
                if (OeGui.MenuItem("Prop", "F4", _mCurrentPart == PART_PROP, true))
                {
                    SetPart(PART_PROP);
                }
                if (OeGui.MenuItem("Anim Tile", "F5", _mCurrentPart == PART_ANIM_TILE, true))
                {
                    SetPart(PART_ANIM_TILE);
                }
                if (OeGui.MenuItem("Camera", "F6", _mCurrentPart == PART_CAMERA, true))
                {
                    SetPart(PART_CAMERA);
                }

                if (OeGui.MenuItem("Draw", "F7", _mCurrentPart == PART_DRAW, true))
                {
                    SetPart(PART_DRAW);
                }
                
            }
            OeGui.EndMenu();

            if (OeGui.StartMenu("Options"))
            {

                // A display-only item; the label is rebuilt each frame, so it always shows the
                // current speed.
                OeGui.MenuItem("Game Speed = " + OeGlobals.DEBUG_GAME_LOGIC_SPEED, "", false, false);

                // Of the shortcut texts in this menu, DebugToggles polls only Ctrl+Numpad5 to
                // Ctrl+Numpad9 and the arrow chords; this class polls none of the others.
                if (OeGui.MenuItem("Vsync", "", OeConfigFileUser.USER_IS_VSYNC, false))
                {
                    OeUtils.ToggleVsyncButton();
                }

                if (OeGui.MenuItem("Fullscreen", "Alt+Enter", OeConfigFileUser.USER_IS_FULLSCREEN, true))
                {

                    OeUtils.ToggleFullscreenButton();

                }

                if (OeGui.MenuItem("Reload Map", "F8", false, true))
                {
                    OeGame.DebugReloadMap();
                }

                if (OeGui.MenuItem("Save Map", "F9", false, true))
                {
                    OeGame.SaveMap();
                }

                if (OeGui.MenuItem("Fast Reset", "F10", false, true))
                {
                    OeGame.FastReset();
                }

                if (OeGui.MenuItem("Fast Reset + Move", "F11", false, true))
                {
                    OeGame.FastResetPlusMove();
                }

                if (OeGui.MenuItem("Toggle Editor", "F12", false, true))
                {
                    OeGame.ToggleEditor();
                }

                if (OeGui.MenuItem("God Mode", "Numpad0", OeGlobals.DEBUG_IS_GOD_MODE, false))
                {
                    OeGlobals.DEBUG_IS_GOD_MODE = !OeGlobals.DEBUG_IS_GOD_MODE;
                }

                if (OeGui.MenuItem("Lower Game Speed", "Numpad1", false, false))
                {
                    // Lowered in steps of 0.1 with a floor of 0.1: from 0.15 the subtraction gives
                    // 0.05 and Max raises it back to 0.1.
                    OeGlobals.DEBUG_GAME_LOGIC_SPEED -= 0.1;
                    OeGlobals.DEBUG_GAME_LOGIC_SPEED = OeMath.Max(OeGlobals.DEBUG_GAME_LOGIC_SPEED, 0.1);
                }

                if (OeGui.MenuItem("Increase Game Speed", "Numpad2", false, false))
                {
                    // No upper limit is applied when raising the speed.
                    OeGlobals.DEBUG_GAME_LOGIC_SPEED += 0.1;
                }

                if (OeGui.MenuItem("Pause", "Numpad3", OeGlobals.DEBUG_IS_PAUSED, false))
                {
                    OeGlobals.DEBUG_IS_PAUSED = !OeGlobals.DEBUG_IS_PAUSED;
                }

                if (OeGui.MenuItem("Step", "Numpad4", OeGlobals.DEBUG_IS_STEP, false))
                {
                    OeGlobals.DEBUG_IS_STEP = !OeGlobals.DEBUG_IS_STEP;

                }

                if (OeGui.MenuItem("Show Props", "Numpad5", OeConfigFileEditor.EDITOR_SHOW_PROPS, false))
                {
                    OeConfigFileEditor.EDITOR_SHOW_PROPS = !OeConfigFileEditor.EDITOR_SHOW_PROPS;
                }

                if (OeGui.MenuItem("Show Things", "Numpad6", OeConfigFileEditor.EDITOR_SHOW_THINGS, false))
                {
                    OeConfigFileEditor.EDITOR_SHOW_THINGS = !OeConfigFileEditor.EDITOR_SHOW_THINGS;
                }

                if (OeGui.MenuItem("Show Tiles", "Numpad7", OeConfigFileEditor.EDITOR_SHOW_TILES, false))
                {
                    OeConfigFileEditor.EDITOR_SHOW_TILES = !OeConfigFileEditor.EDITOR_SHOW_TILES;
                }

                if (OeGui.MenuItem("Show Collision", "Numpad8", OeConfigFileEditor.EDITOR_SHOW_COLLISION, false))
                {
                    OeConfigFileEditor.EDITOR_SHOW_COLLISION = !OeConfigFileEditor.EDITOR_SHOW_COLLISION;
                }

                if (OeGui.MenuItem("Show Hud", "Numpad9", OeGlobals.DEBUG_SHOW_HUD, false))
                {
                    OeGlobals.DEBUG_SHOW_HUD = !OeGlobals.DEBUG_SHOW_HUD;
                }

                if (OeGui.MenuItem("Show Debug Info", "Ctrl+Numpad0", OeGlobals.DEBUG_SHOW_INFO, false))
                {
                    OeGlobals.DEBUG_SHOW_INFO = !OeGlobals.DEBUG_SHOW_INFO;
                }
                
                if (OeGui.MenuItem("Set Game Speed To 1", "Ctrl+Numpad1", false, false))
                {
                    OeGlobals.DEBUG_GAME_LOGIC_SPEED = 1;
                }

                if (OeGui.MenuItem("Toggle Auto Speed" , "Ctrl+Numpad2", OeGame.IsDebugAutoSpeedOn(), false))
                {
                    OeGame.ToggleDebugAutoSpeed();
                }

                if (OeGui.MenuItem("Reload Audio", "Ctrl+Numpad3", false, true))
                {
                    OeAudioManager.Instance().Setup(false);
                }

                if (OeGui.MenuItem("Reload Assets", "Ctrl+Numpad4", false, true))
                {
                    OeGame.DebugReloadAssets();
                }

                if (OeGui.MenuItem("Show Game", "Ctrl+Numpad5", OeConfigFileEditor.EDITOR_SHOW_GAME, false))
                {
                    OeConfigFileEditor.EDITOR_SHOW_GAME = !OeConfigFileEditor.EDITOR_SHOW_GAME;
                }

                if (OeGui.MenuItem("Suspend Game", "Ctrl+Numpad6", OeConfigFileEditor.EDITOR_SUSPEND_GAME, false))
                {
                    OeConfigFileEditor.EDITOR_SUSPEND_GAME = !OeConfigFileEditor.EDITOR_SUSPEND_GAME;
                }

                if (OeGui.MenuItem("Show Grid" , "Ctrl+Numpad7", OeConfigFileEditor.EDITOR_SHOW_GRID, false))
                {
                    OeConfigFileEditor.EDITOR_SHOW_GRID = !OeConfigFileEditor.EDITOR_SHOW_GRID;
                }

                if (OeGui.MenuItem("Use Game Camera" , "Ctrl+Numpad8", OeConfigFileEditor.EDITOR_USE_GAME_CAMERA, false))
                {
                    OeConfigFileEditor.EDITOR_USE_GAME_CAMERA = !OeConfigFileEditor.EDITOR_USE_GAME_CAMERA;
                }

                // The label shows the current tiler value; each click moves it one step through
                // the -1, 9, 16 cycle in ToggleAutoTile.
                if (OeGui.MenuItem("Toggle Auto Tile (" + OeConfigFileEditor.EDITOR_AUTO_TILER + ")" , "Ctrl+Numpad9", false, false))
                {
                    ToggleAutoTile();
                }

                // Up resets, and Right, Down and Left recall snapshots 0, 1 and 2, as the plain
                // arrow keys do in DebugToggles; the Set items match the Ctrl+arrow chords.
                if (OeGui.MenuItem("Reset Camera To Default" , "ArrowUp", false, true))
                {
                    UseCameraSnapshot(-1);
                }

                if (OeGui.MenuItem("Use Camera Snapshot (0)" , "ArrowRight", false, true))
                {
                    UseCameraSnapshot(0);
                }

                if (OeGui.MenuItem("Use Camera Snapshot (1)" , "ArrowDown", false, true))
                {
                    UseCameraSnapshot(1);
                }

                if (OeGui.MenuItem("Use Camera Snapshot (2)" , "ArrowLeft", false, true))
                {
                    UseCameraSnapshot(2);
                }

                if (OeGui.MenuItem("Set Camera Snapshot (0)" , "Ctrl+ArrowRight", false, true))
                {
                    GetCamera().SetCameraSnapshot(0);
                }

                if (OeGui.MenuItem("Set Camera Snapshot (1)" , "Ctrl+ArrowDown", false, true))
                {
                    GetCamera().SetCameraSnapshot(1);
                }

                if (OeGui.MenuItem("Set Camera Snapshot (2)" , "Ctrl+ArrowLeft", false, true))
                {
                    GetCamera().SetCameraSnapshot(2);
                }

            }
            OeGui.EndMenu();

            if (OeGui.StartMenu("Difficulty"))
            {

                // Ten difficulty levels, 0 to 9; the current one is checked by comparing with
                // OeTuningManager.DIFFICULTY.
                for (int i = 0; i < 10; i++)
                {
                    if (OeGui.MenuItem("" + i, "", OeTuningManager.DIFFICULTY == i, true))
                    {
                        OeTuningManager.ChangeDifficulty(i);
                    }
                }
                

            }
            OeGui.EndMenu();
            

        }

        /// <summary>
        /// Handler shared by every Windows entry; it flips the window with ToggleClose, the same
        /// call the Ctrl chords in DebugToggles make.
        /// </summary>
        public void MenuItemClose(OeWindow window, bool closeMenu)
        {

            window.ToggleClose();

            

        }

        /// <summary>
        /// Rebuilds the settings window each frame. A true result from StartWindow ends the method
        /// without EndWindow, so EndWindow is only called for a window whose contents were built.
        /// Each Button returns true on the frame it is clicked, and its action runs at once inside
        /// this call.
        /// </summary>
        public void CreateSettingsWindow()
        {

            if (OeGui.StartWindow( KEY_WINDOW_SETTINGS, 850, 800))
            {

                return;

            }


            // Saves through the manager's loaded map, which is the same level object GetLevelData
            // returns.
            if (OeGui.Button("Save (F9)", 10, 10, 100, 25))
            {

                GetManager().GetLoadedMap().GetLevelData().Save();
                
            }

            int spacing = 125;

            // The Button call comes before the PlatformService check, so the button is always
            // drawn and the check only gates the packer launch.
            if (OeGui.Button("Gen Both", 10 + spacing, 10, 100, 25) && OeGame.PlatformService != null)
            {
                RunTexturePacker("-packboth");
            }

            if (OeGui.Button("Gen Things", 10 + spacing * 2, 10, 100, 25) && OeGame.PlatformService != null)
            {
                RunTexturePacker("-packthings");
            }

            if (OeGui.Button("Gen Tilesets", 10 + spacing * 3, 10, 100, 25) && OeGame.PlatformService != null)
            {
                RunTexturePacker("-packtilesets");
            }

            // Window positions are copied from _mWindows into the config before the editor config
            // file is written.
            if (OeGui.Button("Save Config", 10 + spacing * 4, 10, 100, 25))
            {

                UpdateConfigFileWithPositions();
                OeConfigFileEditor.Save();

            }

            // Each of these buttons saves every entry its manager holds, one Save call per item in
            // list order.
            if (OeGui.Button("AllThings", 10 + spacing * 4, 50, 100, 25))
            {

                OeList<OeThingSettings> list = OeThingSettingsManager.Instance().GetArray();

                for (int i = 0; i < list.Count; i++)
                {

                    list[i].Save();

                }

            }

            if (OeGui.Button("AllParticle", 10 + spacing * 4, 90, 100, 25))
            {

                OeList<OeParticle> list = OeParticleManager.Instance().GetArray();

                for (int i = 0; i < list.Count; i++)
                {

                    list[i].Save();

                }

            }

            if (OeGui.Button("AllAnimTile", 10 + spacing * 4, 130, 100, 25))
            {

                OeList<OeAnimTile> list = OeAnimTileManager.Instance().GetArray();

                for (int i = 0; i < list.Count; i++)
                {

                    list[i].Save();

                }

            }

            if (OeGui.Button("AllProp", 10 + spacing * 4, 170, 100, 25))
            {

                OeList<OeProp> list = OePropManager.Instance().GetPropArray();

                for (int i = 0; i < list.Count; i++)
                {

                    list[i].Save();

                }

            }

            // Loads each listed level into a fresh OeLevel and saves it back; the level being
            // edited is a separate object and is not changed.
            if (OeGui.Button("AllLevel", 10 + spacing * 4, 210, 100, 25))
            {

                OeList<String> files = OeGlobals.NAMES_LEVELS;

                for (int i = 0; i < files.Count; i++)
                {

                    String fileName = files[i];

                    OeLevel level = new OeLevel();
                    level.SetFileName(fileName);
                    level.Load( true);
                    level.Save();

                }

            }

            // Saves the engine and user config files; the editor config has its own Save Config
            // button above.
            if (OeGui.Button("AllSetting", 10 + spacing * 4, 250, 100, 25))
            {

                OeConfigFile.Save();

                OeConfigFileUser.Save();

            }

            // Reads only the header of the level chosen in the file-name combo, takes its tileset
            // name and layer data, and reloads the tileset texture; with nothing selected nothing
            // happens.
            if (OeGui.Button("Copy Layer/Set", 10 + spacing * 5, 10, 125, 25))
            {

                String name = (String) OeGui.GetContextList(KEY_SETTINGS_CB_FILE_NAMES).GetSelectedObject();

                if (name != null)
                {

                    OeLevel another = new OeLevel();
                    another.SetFileName(name);
                    another.LoadReadHeader();

                    GetLevelData().mData.mTilesetName =  another.mData.mTilesetName;
                    GetLevelData().mData.mLayerData = another.mData.mLayerData;
                    GetMap().GetLevelData().ReloadTilesetTexture();

                }

            }

            // Combo of level file names; Copy Layer/Set and the Load button next to it both read
            // its selection by key.
            OeGui.ComboBox(KEY_SETTINGS_CB_FILE_NAMES, OeGlobals.NAMES_LEVELS, 10, 60, 325, 25, null, null);
            OeGui.Button("Export", 10 + spacing * 5, 50, 125, 25);
            OeGui.Button("Import", 10 + spacing * 5, 90, 125, 25);
            OeGui.Button("Compress", 10 + spacing * 5, 130, 125, 25);
            OeGui.Button("Extract", 10 + spacing * 5, 170, 125, 25);
            OeGui.Button("Import Tileset", 10 + spacing * 5, 210, 125, 25);

            // true renders the whole map into one image; false, in the next button, renders it as
            // four quarters.
            if (OeGui.Button("Print Map", 10 + spacing * 5, 250, 125, 25))
            {

                OeLevel map = GetLevelData();

                PrintMap(true, OeGlobals.CreateFileHandle("importer/" + map.GetFileName() + ".png"));

            }

            if (OeGui.Button("Print Map 4/4", 10 + spacing * 5, 290, 125, 25))
            {
                OeLevel map = GetLevelData();

                PrintMap(false, OeGlobals.CreateFileHandle("importer/" + map.GetFileName() + ".png"));
            }

            // Walks every cell of the two-dimensional tile grid, dimension 0 then dimension 1, and
            // calls DeleteTiles on each one.
            if (OeGui.Button("DelAllTileLayer", 10 + spacing * 5, 330, 125, 25))
            {

                OeLevel map = GetLevelData();

                for (int i = 0; i < map.mTileData.GetLength(0); i++)
                {
                    for (int q = 0; q < map.mTileData.GetLength(1); q++)
                    {
                        map.mTileData[i, q].DeleteTiles();
                    }
                }

            }

            // Two passes over the grid: every thing instance id is set to -1 first, so when
            // GenerateNewId later receives the whole grid, no instance in it still carries an old
            // id.
            if (OeGui.Button("FixThingInstID", 10 + spacing * 5, 370, 125, 25))
            {

                OeLevel map = GetLevelData();

                for (int i = 0; i < map.mTileData.GetLength(0); i++)
                {
                    for (int q = 0; q < map.mTileData.GetLength(1); q++)
                    {
                        OeList<OeThingInstance> things = map.mTileData[i, q].mArrayInstanceData;

                        for (int z = 0; z < things.Count; z++)
                        {
                            things[z].mId = -1;
                            
                        }

                    }
                }

                for (int i = 0; i < map.mTileData.GetLength(0); i++)
                {
                    for (int q = 0; q < map.mTileData.GetLength(1); q++)
                    {
                        OeList<OeThingInstance> things = map.mTileData[i, q].mArrayInstanceData;

                        for (int z = 0; z < things.Count; z++)
                        {
                            things[z].GenerateNewId(map.mTileData);
                        }

                    }
                }
            }

            // Renumbers camera ids to 0, 1, 2 and so on in list order and rewrites the transition
            // references to match; -1 marks no id or no reference and is never changed.
            if (OeGui.Button("FixCameraID", 10 + spacing * 5, 410, 125, 25))
            {
                OeLevel map = GetLevelData();
                OeList<OeLevelCameraData> array = map.mData.mCameraData;

                // All ids and references are first shifted by 100000 so that old values cannot
                // equal the new small ids. Example: cameras A with id 1 and B with id 0. Without
                // the shift, A becomes 0 and references to 1 become 0, then B becomes 1 and turns
                // every 0, A's new references included, into 1.
                int addAmount = 100000;

                for (int z = 0; z < array.Count; z++)
                {
                    
                    OeLevelCameraData data = array[z];

                    if (data.mId != -1)
                    {
                        data.mId += addAmount;
                    }

                    if (data.mNumberTransitionFrom != -1)
                    {
                        data.mNumberTransitionFrom += addAmount;
                    }

                    if (data.mNumberTransitionTo != -1)
                    {
                        data.mNumberTransitionTo += addAmount;
                    }

                }

                // The counter only advances for cameras that have an id, so cameras marked -1 take
                // no number.
                int counter = 0;

                for (int z = 0; z < array.Count; z++)
                {

                    OeLevelCameraData data = array[z];

                    int oldID = data.mId;

                    if (oldID != -1)
                    {
                        int newId = counter;
                        counter++;

                        data.mId = newId;

                        // Every camera, this one included, has its from and to references remapped
                        // from the old id to the new one.
                        for (int d = 0; d < array.Count; d++)
                        {

                            OeLevelCameraData data2 = array[d];

                            if (data2.mNumberTransitionFrom != -1)
                            {

                                if (data2.mNumberTransitionFrom == oldID)
                                {

                                    data2.mNumberTransitionFrom = newId;

                                }

                            }

                            if (data2.mNumberTransitionTo != -1)
                            {

                                if (data2.mNumberTransitionTo == oldID)
                                {

                                    data2.mNumberTransitionTo = newId;

                                }

                            }


                        }

                    }

                }

            }

            // For each non-transition camera with bounds, the bounds points are copied into the
            // trigger volume and the bounds are then set to -1.
            if (OeGui.Button("FixFDACamera", 10 + spacing * 5, 450, 125, 25))
            {
                OeLevel map = GetLevelData();
                OeList<OeLevelCameraData> array = map.mData.mCameraData;

                for (int z = 0; z < array.Count; z++)
                {

                    OeLevelCameraData data = array[z];

                    if (!data.mIsTransition)
                    {

                        if (data.HasBounds())
                        {

                            data.mVolumeTrigger.mPointOne.CopyFrom(data.mVolumeBounds.mPointOne);
                            data.mVolumeTrigger.mPointTwo.CopyFrom(data.mVolumeBounds.mPointTwo);
                            data.mVolumeBounds.SetToNegativeOne();

                        }

                    }

                }

            }

            // Loads the level chosen in the file-name combo through the manager at once; with
            // nothing selected nothing happens.
            if (OeGui.Button("Load", 390, 60, 100, 25))
            {

                String name = (String) OeGui.GetContextList(KEY_SETTINGS_CB_FILE_NAMES).GetSelectedObject();


                if (name != null)
                {
                    GetManager().DebugForceLoadMapNow(name, null);
                }

            }

            OeGui.Label( "Tileset Name", 10, 230);

                  


            // Tileset combo without a key, preselected with the level's current tileset; the
            // delegate runs on a new choice, writes the name and reloads the texture.
            OeGui.ComboBox(OeGlobals.NAMES_TILESETS, 10, 260, 325, 25, null, GetLevelData().mData.mTilesetName, delegate (OeWidgetList list)
            {

                GetMap().GetLevelData().mData.mTilesetName = (String)list.GetSelectedObject();
                GetMap().GetLevelData().ReloadTilesetTexture();

            });

            OeGui.Label("Recording", 10, 300);

            OeGui.ComboBox(KEY_SETTINGS_CB_RECORDING_NAMES, OeGlobals.NAMES_RECORDINGS, 10, 320, 325, 25, null, null);

            // Starts a map load with the chosen recording and then turns the global editor-mode
            // flag off.
            if (OeGui.Button("Load", 390, 320, 100, 25))
            {

                String name = (String)OeGui.GetContextList(KEY_SETTINGS_CB_RECORDING_NAMES).GetSelectedObject();

                if (name != null)
                {

                    GetManager().SetupLoadMapWithRecording( name);
                    OeGlobals.IS_EDITOR_MODE = false;

                }

            }

            OeGui.Label("Level Name", 10, 110);
            // Text boxes write back through their delegates. The file name goes through
            // SetFileName, which changes the name Update compares against after the next load.
            OeGui.TextBox(10, 130, 400, 25, GetLevelData().mData.mLevelName, delegate (String text)
            {
                GetLevelData().mData.mLevelName = text;
            });

            OeGui.Label("File Name", 10, 170);
            OeGui.TextBox(10, 190, 400, 25, GetLevelData().GetFileName(), delegate (String text)
            {

                GetLevelData().SetFileName(text);

            });


            // Layer choices 0 to 9 as strings; GetSelectedLayer parses the selected string back to
            // an int, and the combo starts on "0".
            OeList<String> numList = new OeList<String>();

            numList.Add("0");
            numList.Add("1");
            numList.Add("2");
            numList.Add("3");
            numList.Add("4");
            numList.Add("5");
            numList.Add("6");
            numList.Add("7");
            numList.Add("8");
            numList.Add("9");

            OeGui.Label("Layer Data", 10, 360);

            OeGui.ComboBox(KEY_SETTINGS_CB_LAYER_SELECT, numList, 10, 390, 300, 25, "0", null);

            OeGui.Label("Depth", 10, 430);
            // Each layer field reads and writes mLayerData at GetSelectedLayer(), which is looked
            // up again inside the delegate, so an edit goes to whichever layer is selected when
            // the delegate runs.
            OeGui.TextBox(100, 430, 200, 25, OeUtils.ToString(GetLevelData().mData.mLayerData[GetSelectedLayer()].mDepth), delegate (String textbox)
            {

                GetLevelData().mData.mLayerData[GetSelectedLayer()].mDepth = OeUtils.TryParseFloat(textbox);

            });

            OeGui.Label("Speed X", 10, 460);
            OeGui.TextBox(100, 460, 200, 25, OeUtils.ToString(GetLevelData().mData.mLayerData[GetSelectedLayer()].mSpeedX), delegate (String textbox)
            {

                GetLevelData().mData.mLayerData[GetSelectedLayer()].mSpeedX = OeUtils.TryParseFloat(textbox);

            });

            OeGui.Label("Speed Y", 10, 490);
            OeGui.TextBox(100, 490, 200, 25, OeUtils.ToString(GetLevelData().mData.mLayerData[GetSelectedLayer()].mSpeedY), delegate (String textbox)
            {

                GetLevelData().mData.mLayerData[GetSelectedLayer()].mSpeedY = OeUtils.TryParseFloat(textbox);

            });

            OeGui.Label("Data", 10, 520);

            // One labeled text box per custom data entry, laid out by CreateThing starting at y =
            // 560.
            for (int i = 0; i < GetLevelData().mData.mCustomData.Length; i++)
            {

                CreateThing(i, 560);

            }

            OeGui.EndWindow();

        }

        /// <summary>
        /// Starts java.exe on TexturePacker.jar with the pack type and the engine tile size, and
        /// returns without waiting for it. Example: "-packthings" with a tile size of 16 gives the
        /// arguments -jar TexturePacker.jar -packthings -tilesize 16.
        /// </summary>
        public void RunTexturePacker(string argumentPackType)
        {
            System.Diagnostics.Process.Start("java.exe", "-jar TexturePacker.jar " + argumentPackType  + " -tilesize " + OeConfigFile.ENGINE_TILE_SIZE);
        }

        /// <summary>
        /// Places custom data entry i in columns of five that are 210 pixels apart, at 50 pixels
        /// per row. Entries 0 to 4 go in column 0, 5 to 9 in column 1, 10 to 14 in column 2, and 15
        /// onward in column 3, which grows downward. Example: i = 7 gives xOff 210 and row 2, so
        /// the box is at (220, 660) and its label at (220, 640).
        /// </summary>
        private void CreateThing( int i, int y)
        {

            int xOff = 0;
            int iTemp = i;

            int max = 4;
            if (i > max)
            {
                xOff = 210;
                iTemp = i - max - 1;
            }

            max = 9;
            if (i > max)
            {
                xOff += 210;
                iTemp = i - max - 1;
            }

            max = 14;
            if (i > max)
            {
                xOff += 210;
                iTemp = i - max - 1;
            }

            

            int xPos = 10 + xOff;
            int yPos = y + 50 * iTemp;

            

            String extra = OeConfigFile.GetEditorDataName(i);

            OeGui.Label( i + " : " + extra, xPos, yPos - 20);

            OeGui.TextBox( xPos, yPos, 200, 25, GetLevelData().mData.mCustomData[i], delegate (String text)
            {

                // The lambda captures this call's parameter i, so each box writes to its own
                // entry.
                GetLevelData().mData.mCustomData[i] = text;

            });

        }

        /// <summary>
        /// Parses the layer combo's selected string; with the options "0" to "9" the result is 0 to
        /// 9.
        /// </summary>
        public int GetSelectedLayer()
        {

            return OeUtils.TryParseInt((String)OeGui.GetContextList(KEY_SETTINGS_CB_LAYER_SELECT).GetSelectedObject());

        }

        /// <summary>
        /// Renders the level's tiles offscreen and saves them as PNG. Sizes come from the tile grid
        /// times ENGINE_TILE_SIZE. full writes one map.png; otherwise it writes map0.png to
        /// map3.png, each drawn by its own camera centered on its quarter. One SpriteBatch serves
        /// every image and is disposed at the end.
        /// </summary>
        public void PrintMap( bool full, FileInfo destinationFile )
        {

            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            // Wraps a new SpriteBatch on the game device; both Commit calls below go through this
            // wrapper.
            SpriteBatch spriteBatchUs = new SpriteBatch(OeGame.GameGraphicsDevice);
            OeSpriteBatch spriteBatch = new OeSpriteBatch(spriteBatchUs);

            OeLevel level = GetLevelData();

            int levelTilesX = level.mTileData.GetLength(0);
            int levelTilesY = level.mTileData.GetLength(1);

            // Example: a 100 by 60 tile grid at 16 pixels per tile gives 1600 by 960 pixels.
            int mapTotalWidth = levelTilesX * tileSize;
            int mapTotalHeight = levelTilesY * tileSize;

            // Two quarters per axis, so the loop below runs 2 * 2 = 4 times.
            int quadrantSize = 2;
            
            if ( !full )
            {

                // multiple images
                for (int i = 0; i < quadrantSize * quadrantSize; i++)
                {

                    // Integer division: in the 1600 by 960 example each quarter is 800 by 480, and
                    // an odd total leaves its last pixel column or row out of the four images.
                    int width = mapTotalWidth / quadrantSize;
                    int height = mapTotalHeight / quadrantSize;

                    int xStart = 0;
                    int yStart = 0;

                    // i = 1 and 3 take the right half and i = 2 and 3 the bottom half, so 0 is top
                    // left and 3 bottom right; in the example, i = 3 starts at (800, 480) and
                    // centers on (1200, 720).
                    if (i == 1 || i == 3)
                    {

                        xStart = width;

                    }

                    if (i == 2 || i == 3)
                    {

                        yStart = height;

                    }

                    // A fresh camera sized to the quarter and centered on it; Update and
                    // UpdateLastRenderPosition both run before DrawTiles uses it.
                    OeCamera camera = new OeCamera(false);
                    camera.Resize(width, height);

                    camera.SetPosition(xStart + width / 2, yStart + height / 2);
                    camera.Update();
                    camera.UpdateLastRenderPosition();

                    // The target has the quarter's size, matching the camera.
                    RenderTarget2D target2d = OeGame.GetNewRenderTarget(width, height);

                    // Clearing to transparent leaves undrawn areas transparent in the saved PNG.
                    OeGame.GameGraphicsDevice.SetRenderTarget(target2d);
                    OeGame.GameGraphicsDevice.Clear(Color.Transparent);

                    level.DrawTiles(spriteBatch, camera);
                    
                    // Commit receives the translation for the same center and size as the camera.
                    spriteBatch.Commit(OeCamera.GetTranslation(xStart + width / 2, yStart + height / 2, 0, 1, width, height));

                    // The render target is unbound before its contents are saved.
                    OeGame.GameGraphicsDevice.SetRenderTarget(null);
                    // Each quarter writes map plus its index plus .png; the stream is closed and
                    // the target disposed before the next quarter starts.
                    FileStream writeme = OeGlobals.CreateFileHandle("map" + i + ".png").OpenWrite();
                    target2d.SaveAsPng(writeme, target2d.Width, target2d.Height);
                    writeme.Close();

                    target2d.Dispose();

                }

                
            }
            else
            {

                // single full image
                OeCamera camera = new OeCamera(false);
                camera.Resize(mapTotalWidth, mapTotalHeight);
                camera.SetPosition(mapTotalWidth / 2, mapTotalHeight / 2);
                camera.Update();
                camera.UpdateLastRenderPosition();

                RenderTarget2D target2d = OeGame.GetNewRenderTarget(mapTotalWidth, mapTotalHeight);

                OeGame.GameGraphicsDevice.SetRenderTarget(target2d);
                OeGame.GameGraphicsDevice.Clear(Color.Transparent);

                level.DrawTiles(spriteBatch, camera);

                spriteBatch.Commit(OeCamera.GetTranslation(mapTotalWidth / 2, mapTotalHeight / 2, 0, 1, mapTotalWidth, mapTotalHeight));

                OeGame.GameGraphicsDevice.SetRenderTarget(null);
                FileStream writeme = OeGlobals.CreateFileHandle("map" + ".png").OpenWrite();
                // The whole-map image is saved at mapTotalWidth by mapTotalHeight, the size the
                // target was created with.
                target2d.SaveAsPng(writeme, mapTotalWidth, mapTotalHeight);
                writeme.Close();

                target2d.Dispose();





            }

            spriteBatchUs.Dispose();

        }

        /// <summary>
        /// Check boxes here bind by ref straight to OeConfigFileEditor fields, so a click changes
        /// the config value itself. The window uses the same StartWindow and EndWindow pairing as
        /// the settings window.
        /// </summary>
        public void CreateTogglesWindow()
        {

            if (OeGui.StartWindow(KEY_WINDOW_TOGGLES, 560, 700))
            {

                return;

            }

            int type1X = 10;
            int type1Y = 10;

            // Copy Toggles

            OeGui.CheckBox("Copy Collision?", type1X, type1Y + 0 * 30, ref OeConfigFileEditor.EDITOR_COPY_COLLISION);
            OeGui.CheckBox("Copy Tiles?", type1X, type1Y + 1 * 30, ref OeConfigFileEditor.EDITOR_COPY_TILES);
            OeGui.CheckBox("Copy Layer Only?", type1X, type1Y + 2 * 30, ref OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY);
            OeGui.CheckBox("Copy Things?", type1X, type1Y + 3 * 30, ref OeConfigFileEditor.EDITOR_COPY_THINGS);
            OeGui.CheckBox("Copy Props?", type1X, type1Y + 4 * 30, ref OeConfigFileEditor.EDITOR_COPY_PROPS);
            OeGui.CheckBox("Copy Cameras?", type1X, type1Y + 5 * 30, ref OeConfigFileEditor.EDITOR_COPY_CAMERAS);

            // Other Toggles

            OeGui.CheckBox("Show Collision? (Num8)", type1X, type1Y + 6 * 30, ref OeConfigFileEditor.EDITOR_SHOW_COLLISION);
            OeGui.CheckBox("Show Tiles? (Num7)", type1X, type1Y + 7 * 30, ref OeConfigFileEditor.EDITOR_SHOW_TILES);
            OeGui.CheckBox("Show Things? (Num6)", type1X, type1Y + 8 * 30, ref OeConfigFileEditor.EDITOR_SHOW_THINGS);
            OeGui.CheckBox("Show Props? (Num5)", type1X, type1Y + 9 * 30, ref OeConfigFileEditor.EDITOR_SHOW_PROPS);

            // Sets every entry of EDITOR_SHOW_LAYER, however many there are, while the layer check
            // boxes below cover only 0 to 9.
            if ( OeGui.Button("Show All", type1X, 650, 100, 25))
            {
                for (int i = 0; i < OeConfigFileEditor.EDITOR_SHOW_LAYER.Length; i++)
                {
                    OeConfigFileEditor.EDITOR_SHOW_LAYER[i] = true;
                }
            }

            int type2X = 300;
            int type2Y = 10;
            int type2Height = 30;

            OeGui.CheckBox("Show Game? (Ctrl+Num5)", type2X, type2Y + 0 * type2Height, ref OeConfigFileEditor.EDITOR_SHOW_GAME);
            OeGui.CheckBox("Suspend Game? (Ctrl+Num6)", type2X, type2Y + 1 * type2Height, ref OeConfigFileEditor.EDITOR_SUSPEND_GAME);
            OeGui.CheckBox("Show Grid? (Ctrl+Num7)", type2X, type2Y + 2 * type2Height, ref OeConfigFileEditor.EDITOR_SHOW_GRID);
            OeGui.CheckBox("Use Game Cam? (Ctrl+Num8)" , type2X, type2Y + 3 * type2Height, ref OeConfigFileEditor.EDITOR_USE_GAME_CAMERA);
            OeGui.CheckBox("Editor Autosave?", type2X, type2Y + 4 * type2Height, ref OeConfigFileEditor.EDITOR_AUTO_SAVE);
            OeGui.CheckBox("Delete Collision?", type2X, type2Y + 5 * type2Height, ref OeConfigFileEditor.EDITOR_DELETE_COLLISION);
            OeGui.CheckBox("Delete Tiles?", type2X, type2Y + 6 * type2Height, ref OeConfigFileEditor.EDITOR_DELETE_TILES);
            OeGui.CheckBox("Delete Things?", type2X, type2Y + 7 * type2Height, ref OeConfigFileEditor.EDITOR_DELETE_THINGS);
            OeGui.CheckBox("Delete Props?", type2X, type2Y + 8 * type2Height, ref OeConfigFileEditor.EDITOR_DELETE_PROPS);
            // Feeds the check in Update that stops the periodic tileset reload.
            OeGui.CheckBox("Disable Tileset Refresh?", type2X, type2Y + 9 * type2Height, ref OeConfigFileEditor.EDITOR_DISABLE_TILESET_REFRESH);
            
            OeGui.CheckBox("Magenta?" , 100, 420, ref OeConfigFileEditor.EDITOR_USE_MAGENTA);
            OeGui.CheckBox("Strict Camera?" , 100, 460, ref OeConfigFileEditor.EDITOR_STRICT_CAMERA);
            OeGui.CheckBox("Show Tile Info?", 100, 500, ref OeConfigFileEditor.EDITOR_SHOW_TILE_INFO);
            OeGui.CheckBox("Show Camera?", 100, 540, ref OeConfigFileEditor.EDITOR_SHOW_CAMERA);

            // Ten layer check boxes spaced 30 pixels apart from y = 340, so layer 9 sits at y =
            // 610, above the Show All button at 650.
            for (int i = 0; i <= 9; i++)
            {

                AddLayerToggle(i);

            }
            
            OeGui.EndWindow();

        }

        /// <summary>
        /// EDITOR_SHOW_LAYER needs at least i + 1 entries; the ref binds the check box to that
        /// element.
        /// </summary>
        public void AddLayerToggle(int i)
        {

            OeGui.CheckBox("Layer " + i, 10, 340 + 30 * i, ref OeConfigFileEditor.EDITOR_SHOW_LAYER[i]);

        }

        /// <summary>
        /// Smaller window with the copy toggles and Tile Info, bound to the same config fields as
        /// the full toggles window, so both always show the same values.
        /// </summary>
        public void CreateTogglesMiniWindow()
        {

            if (OeGui.StartWindow(KEY_WINDOW_TOGGLES_MINI, 200, 220))
            {

                return;

            }

            int type1X = 10;
            int type1Y = 10;

            // Copy Toggles

            OeGui.CheckBox("Copy Collision?", type1X, type1Y + 0 * 30, ref OeConfigFileEditor.EDITOR_COPY_COLLISION);
            OeGui.CheckBox("Copy Tiles?", type1X, type1Y + 1 * 30, ref OeConfigFileEditor.EDITOR_COPY_TILES);
            OeGui.CheckBox("Copy Layer Only?", type1X, type1Y + 2 * 30, ref OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY);
            OeGui.CheckBox("Copy Things?", type1X, type1Y + 3 * 30, ref OeConfigFileEditor.EDITOR_COPY_THINGS);
            OeGui.CheckBox("Copy Props?", type1X, type1Y + 4 * 30, ref OeConfigFileEditor.EDITOR_COPY_PROPS);
            OeGui.CheckBox("Copy Cameras?", type1X, type1Y + 5 * 30, ref OeConfigFileEditor.EDITOR_COPY_CAMERAS);
            OeGui.CheckBox("Tile Info?", type1X, type1Y + 6 * 30, ref OeConfigFileEditor.EDITOR_SHOW_TILE_INFO);
            
            OeGui.EndWindow();

        }

        /// <summary>
        /// Draws the active part first, then the level. Only DrawTiles switches to the map's camera
        /// when EDITOR_USE_GAME_CAMERA is on, and it also receives the part's preferred layer;
        /// props, collision and things always use the editor camera.
        /// </summary>
        public void Draw(OeSpriteBatch spriteBatch, double delta)
        {

            _mEditorParts[_mCurrentPart].Draw(spriteBatch, delta);

            _mManager.GetLoadedMap().GetLevelData().DrawTiles(spriteBatch, OeConfigFileEditor.EDITOR_USE_GAME_CAMERA ? _mManager.GetLoadedMap().GetCamera() : GetCamera() , _mEditorParts[_mCurrentPart].GetPreferredLayer());
            
            GetLevelData().DrawProps(spriteBatch, GetCamera());
            GetLevelData().DrawCollision(spriteBatch, GetCamera(), GetMap().GetCollision());
            GetLevelData().DrawThings(spriteBatch, GetCamera());
            // DrawCamera is the only level draw here that gets no camera argument.
            GetLevelData().DrawCamera(spriteBatch);

            // Live game things and particles are drawn as well only while EDITOR_SHOW_GAME is on.
            if (OeConfigFileEditor.EDITOR_SHOW_GAME)
            {

                GetMap().DrawThings(spriteBatch, delta);
                GetMap().DrawParticles(spriteBatch, delta);

            }

        }
        
        /// <summary>
        /// Fetched from the manager on every call, so it always reflects the map loaded at that
        /// moment.
        /// </summary>
        public OeMap GetMap()
        {

            return _mManager.GetLoadedMap();

        }

        public OeLevel GetLevelData()
        {

            return GetMap().GetLevelData();

        }

        /// <summary>
        /// Polls keyboard chords once per frame from CreateMenuBar. Nothing is read while OeInput
        /// is polling text, so typing into a text box never fires a chord. With Ctrl held, chords
        /// toggle windows and options and store camera snapshots. Without Ctrl, Shift or Alt, F1 to
        /// F7 switch modes and the arrows recall snapshots, so storing and recalling never happen
        /// in the same frame.
        /// </summary>
        public void DebugToggles()
        {

            if (OeInput.Instance().IsPollingText())
            {

                return;

            }

            if (OeInput.Instance().IsCtrlPressed())
            {

                if (OeInput.KEY_L.IsTapped())
                {

                    OeGui.GetContextWindow(KEY_WINDOW_SETTINGS).ToggleClose();

                }

                if (OeInput.KEY_T.IsTapped())
                {

                    OeGui.GetContextWindow(KEY_WINDOW_TOGGLES).ToggleClose();

                }

                if (OeInput.KEY_M.IsTapped())
                {

                    OeGui.GetContextWindow(KEY_WINDOW_TOGGLES_MINI).ToggleClose();

                }

                if (OeInput.KEY_K.IsTapped())
                {

                    OeGui.GetContextWindow(OeWindowSoundGuy.KEY_WINDOW_SOUND_GUY).ToggleClose();

                }

                if (OeInput.KEY_I.IsTapped())
                {

                    OeGui.GetContextWindow(OeWindowInputBuddy.KEY_WINDOW_INPUT_BUDDY).ToggleClose();

                }
                if (OeInput.KEY_P.IsTapped())
                {

                    OeGui.GetContextWindow(OeWindowAnimDude.KEY_WINDOW_ANIM_DUDE).ToggleClose();

                }

                if (OeInput.KEY_U.IsTapped())
                {

                    OeGui.GetContextWindow(OeWindowPropMan.KEY_WINDOW_PROP_DUDE).ToggleClose();

                }

                if (OeInput.KEY_Y.IsTapped())
                {

                    OeGui.GetContextWindow(OeWindowParticleKing.KEY_WINDOW_PARTICLE_KING).ToggleClose();

                }

                if (OeInput.KEY_N.IsTapped())
                {

                    OeGui.GetContextWindow(OeWindowThingEditor.KEY_WINDOW_THING_EDITOR).ToggleClose();

                }

                // Ctrl+Num9 down to Ctrl+Num5 match the Ctrl+Numpad entries in the Options menu.
                if (OeInput.KEY_NUM_NINE.IsTapped())
                {
                    ToggleAutoTile();
                }

                if (OeInput.KEY_NUM_EIGHT.IsTapped())
                {

                    OeConfigFileEditor.EDITOR_USE_GAME_CAMERA = !OeConfigFileEditor.EDITOR_USE_GAME_CAMERA;

                }

                if (OeInput.KEY_NUM_SEVEN.IsTapped())
                {
                    
                    OeConfigFileEditor.EDITOR_SHOW_GRID = !OeConfigFileEditor.EDITOR_SHOW_GRID;
                    
                }

                if (OeInput.KEY_NUM_SIX.IsTapped())
                {

                    OeConfigFileEditor.EDITOR_SUSPEND_GAME = !OeConfigFileEditor.EDITOR_SUSPEND_GAME;

                }

                if (OeInput.KEY_NUM_FIVE.IsTapped())
                {

                    OeConfigFileEditor.EDITOR_SHOW_GAME = !OeConfigFileEditor.EDITOR_SHOW_GAME;

                }

                // Ctrl+Right, Ctrl+Down and Ctrl+Left store snapshots 0, 1 and 2 of the editor
                // camera.
                if (OeInput.KEY_RIGHT.IsTapped())
                {

                    GetCamera().SetCameraSnapshot( 0);

                }

                if (OeInput.KEY_DOWN.IsTapped())
                {

                    GetCamera().SetCameraSnapshot(1);

                }

                if (OeInput.KEY_LEFT.IsTapped())
                {

                    GetCamera().SetCameraSnapshot(2);

                }

               


            }
            else if (!OeInput.Instance().IsShiftPressed() && !OeInput.Instance().IsAltPressed())
            {

                // Each key is checked on its own, so if two F keys are tapped in one frame, both
                // SetPart calls run and the later check wins.
                if (OeInput.KEY_F1.IsTapped())
                {

                    SetPart(PART_COLLISION);

                }

                if (OeInput.KEY_F2.IsTapped())
                {

                    SetPart(PART_TILE_PICKER);

                }

                if (OeInput.KEY_F3.IsTapped())
                {

                    SetPart(PART_THING);

                }

                if (OeInput.KEY_F4.IsTapped())
                {

                    SetPart(PART_PROP);

                }

                if (OeInput.KEY_F5.IsTapped())
                {

                    SetPart(PART_ANIM_TILE);

                }
                
                if (OeInput.KEY_F6.IsTapped())
                {

                    SetPart(PART_CAMERA);

                }

                if (OeInput.KEY_F7.IsTapped())
                {

                    SetPart(PART_DRAW);

                }

                // Use camera

                if (OeInput.KEY_UP.IsTapped())
                {

                    // Reset Camera to Default

                    UseCameraSnapshot(-1);

                }

                // Right, Down and Left recall the snapshots stored by the matching Ctrl chords.
                if (OeInput.KEY_RIGHT.IsTapped())
                {

                    UseCameraSnapshot(0);

                }

                if (OeInput.KEY_DOWN.IsTapped())
                {

                    UseCameraSnapshot(1);

                }

                if (OeInput.KEY_LEFT.IsTapped())
                {

                    UseCameraSnapshot(2);

                }

            }

        }

        /// <summary>
        /// Only the newly selected part is notified; the previous part gets no call. part must be 0
        /// to 6, or the array access throws IndexOutOfRangeException.
        /// </summary>
        public void SetPart(int part )
        {

            _mCurrentPart = part;
            _mEditorParts[_mCurrentPart].JustChangedToThisPart();

        }

        /// <summary>
        /// -1 resets the editor camera to default and 0 to 2 restore a stored snapshot. Every case
        /// then resizes the camera to the window client size; any other value does nothing.
        /// </summary>
        public void UseCameraSnapshot(int value)
        {

            int quadX = OeGame.WindowClientBoundsWidth;
            int quadY = OeGame.WindowClientBoundsHeight;

            if (value == -1)
            {

                // Reset Camera to Default

                GetCamera().ResetToDefault();
                // The resize follows the reset or restore, so the camera matches the current
                // window size.
                GetCamera().Resize(quadX, quadY);

            }

            if (value == 0)
            {

                GetCamera().UseCameraSnapshot(0);
                GetCamera().Resize(quadX, quadY);

            }

            if (value == 1)
            {

                GetCamera().UseCameraSnapshot(1);
                GetCamera().Resize(quadX, quadY);

            }

            if (value == 2)
            {

                GetCamera().UseCameraSnapshot(2);
                GetCamera().Resize(quadX, quadY);

            }

        }

        /// <summary>
        /// Cycles EDITOR_AUTO_TILER through -1, 9, 16 and back to -1; a value outside these three
        /// is left as it is.
        /// </summary>
        public void ToggleAutoTile()
        {

            // Auto Tile

            if (OeConfigFileEditor.EDITOR_AUTO_TILER == -1)
            {

                OeConfigFileEditor.EDITOR_AUTO_TILER = 9;

            }
            else if (OeConfigFileEditor.EDITOR_AUTO_TILER == 9)
            {

                OeConfigFileEditor.EDITOR_AUTO_TILER = 16;

            }
            else if (OeConfigFileEditor.EDITOR_AUTO_TILER == 16)
            {

                OeConfigFileEditor.EDITOR_AUTO_TILER = -1;

            }

        }

        /// <summary>
        /// Draws the part's HUD first, then each active window's HUD, then red warnings: one while
        /// the mouse is outside the window, and a countdown while input is still being ignored
        /// after the mouse returns.
        /// </summary>
        public void DrawHud(OeSpriteBatch spriteBatch)
        {
      
            _mEditorParts[_mCurrentPart].DrawHud(spriteBatch);

            for (int i = 0; i < _mWindows.Count; i++)
            {

                OeEditorWindow window = _mWindows[i];

                if (window.IsActive())
                {

                    window.DrawHud(spriteBatch);

                }

            }

            if (!OeUtils.IsMouseInWindowBounds())
            {
                spriteBatch.DrawString("editor", "MOUSE OUT OF WINDOW", OeColor.RED, 1, 0, 16);
            }

            // Shows the frames left before Update handles input again.
            if (_mIgnoreInputHackCounter > 0)
            {
                spriteBatch.DrawString("editor", "WAITING " + _mIgnoreInputHackCounter, OeColor.RED, 1, 0, 0 + 0);
            }
        }

        public OeMapManager GetManager()
        {

            return _mManager;

        }

        public int GetCurrentPartNumber()
        {
            return _mCurrentPart;
        }

        /// <summary>
        /// No range check: part must be one of the PART_ constants.
        /// </summary>
        public OeEditorPart GetEditorPart(int part)
        {

            return _mEditorParts[part];

        }

        /// <summary>
        /// Returns the shared static list itself, so a caller that changes it also changes what
        /// Update and DrawHud walk.
        /// </summary>
        public static OeList<OeEditorWindow> GetAllWindows()
        {

            return _mWindows;

        }

        /// <summary>
        /// Calls Save on every part in index order, whether active or not.
        /// </summary>
        public void Save()
        {
            for (int i = 0; i < _mEditorParts.Length; i++)
            {
                _mEditorParts[i].Save();
            }
        }

        /// <summary>
        /// Linear search that returns the first window whose GetName equals name, or null when none
        /// matches.
        /// </summary>
        public static OeEditorWindow GetWindow(String name)
        {

            for (int i = 0; i < GetAllWindows().Count; i++)
            {

                OeEditorWindow window = GetAllWindows()[i];

                if (window.GetName().Equals(name))
                {

                    return window;

                }

            }

            return null;

        }

        /// <summary>
        /// Replaces the config's window list: the list is cleared, then one entry per window in
        /// _mWindows is added with its position, minimized position, scale and minimized flag, in
        /// list order.
        /// </summary>
        public static void UpdateConfigFileWithPositions()
        {

            OeList<OeEditorWindowData> list = OeConfigFileEditor.EDITOR_WINDOW_DATA;
            list.Clear();

            for (int i = 0; i < _mWindows.Count; i++)
            {

                OeEditorWindow window = _mWindows[i];

                OeEditorWindowData data = new OeEditorWindowData();
                data.mName = window.GetName();
                data.mPositionX = window.GetX();
                data.mPositionY = window.GetY();
                data.mMinimizeSavedX = window.GetMinimizedSavedX();
                data.mMinimizeSavedY = window.GetMinimizedSavedY();
                data.mWindowScale = window.GetWindowScale();
                data.mIsMinimized = window.IsMinimized();

                list.Add(data);

            }

        }

    }

}
