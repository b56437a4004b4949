/*
 * Keeps engine-wide settings in mutable static fields, writes them to data/misc/engineconfig.ini
 * and reads them back at startup. Save writes an Engine section, an Editor section of numbered
 * slot names and a User section that OeConfigFileUser fills, then ends and closes the file. Load
 * reads the same keys by name. For each key it passes the field's current value as the fallback,
 * or the slot's own number for editor names. It builds the per-platform save directory from the
 * save name before reading the remaining keys. If no user config exists in that directory, Load
 * hands the same reader to OeConfigFileUser, writes a default user file and returns false. Three
 * lookup methods map an index to one of the private editor name fields.
 */
using System;
using System.IO;
using AlreNo.Globals;
using SDL2;

namespace AlreNo.Utils{
    public static class OeConfigFile{
        /// <summary>
        /// Each ENGINE_ field below serves as the built-in default, as the value Save writes and as
        /// the fallback Load passes to the reader. A key missing from the file therefore leaves the
        /// field at whatever it held before Load ran.
        /// </summary>
        public static string ENGINE_NAME = "DEFAULT";
        public static string ENGINE_VERSION = "0.0.0.0";
        public static string ENGINE_DATE = "SET A DATE";
        /// <summary>
        /// Load uses this as the last folder name of the per-user save directory through
        /// GetSaveDirectory, so changing it in the file moves where settings, bindings and
        /// recordings are kept.
        /// </summary>
        public static string ENGINE_SAVE_NAME = "DEFAULT";
        public static bool ENGINE_FORCE_LOAD_ALL_TEXTURE = false;
        public static int ENGINE_TILE_SIZE = 24;
        public static int ENGINE_COLLISION_SIZE = 1;
        public static int ENGINE_INTERNAL_WIDTH = 640;
        public static int ENGINE_INTERNAL_HEIGHT = 360;
        /// <summary>
        /// Static initializers run in textual order, so this copies the 640 and 360 set just above
        /// when the type initializes. Later changes to the internal size do not flow into the
        /// render size by themselves.
        /// </summary>
        public static int ENGINE_INTERNAL_RENDER_WIDTH = ENGINE_INTERNAL_WIDTH;
        public static int ENGINE_INTERNAL_RENDER_HEIGHT = ENGINE_INTERNAL_HEIGHT;
        public static int ENGINE_SAVE_SLOTS = 1;
        public static bool ENGINE_USE_SAVE_SETTINGS = false;
        public static bool ENGINE_DISABLE_POST_PROCESSING = false;
        public static int ENGINE_SAVE_ICON_FLIP_SPEED = 6;
        public static int ENGINE_SAVE_ICON_TIME = 120;
        public static bool ENGINE_INIT_DEFAULT_PLAYER = true;
        public static int ENGINE_PLAYER_AMOUNT = 1;
        /// <summary>
        /// Load copies this value into the process environment variable FNA_GAMEPAD_NUM_GAMEPADS
        /// right after reading it.
        /// </summary>
        public static int ENGINE_MAX_CONTROLLERS = 4;
        public static int ENGINE_AUTO_HIDE_MOUSE_TIME = 180;
        public static int ENGINE_PROP_DISTANCE = 3;
        public static string ENGINE_DEFAULT_MENU_FONT = "game";
        public static string ENGINE_DEFAULT_MENU_SELECT_SOUND = "NOT_SET";
        public static string ENGINE_DEFAULT_MENU_DENY_SOUND = "NOT_SET";
        public static string ENGINE_DEFAULT_MENU_UP_SOUND = "NOT_SET";
        public static string ENGINE_DEFAULT_MENU_RIGHT_SOUND = "NOT_SET";
        public static string ENGINE_DEFAULT_MENU_DOWN_SOUND = "NOT_SET";
        public static string ENGINE_DEFAULT_MENU_LEFT_SOUND = "NOT_SET";
        public static string ENGINE_PAUSE_MENU_MAP = "PAUSEMENU";
        public static string ENGINE_PAUSE_MENU_ANCHOR = "DEFAULT_PAUSE";
        public static bool ENGINE_DISABLE_SERVICE_ACHIEVEMENTS = true;
        public static bool ENGINE_DISABLE_NETWORKING = true;
        public const int ENGINE_NUM3 = 3;
        /// <summary>
        /// These are const copies of the OeThing direction constants, so their values are compiled
        /// into any code that uses them.
        /// </summary>
        public const int DIRECTION_UP = Thing.OeThing.THING_DIRECTION_UP;
        public const int DIRECTION_RIGHT = Thing.OeThing.THING_DIRECTION_RIGHT;
        public const int DIRECTION_DOWN = Thing.OeThing.THING_DIRECTION_DOWN;
        public const int DIRECTION_LEFT = Thing.OeThing.THING_DIRECTION_LEFT;

        /// <summary>
        /// Values of OeConfigFileUser.USER_DRAW_MODE.
        /// </summary>
        public enum DrawMode
        {
            /// <summary>
            /// Each member takes its integer from an OeConfigFileUser constant, so casting a stored
            /// draw mode integer to DrawMode gives the member with the same value.
            /// </summary>
            Retro = OeConfigFileUser.DISPLAY_ASPECT_RATIO,
            Perfect = OeConfigFileUser.DISPLAY_PERFECT,
            Stretch = OeConfigFileUser.DISPLAY_STRETCH
        }
        
        /// <summary>
        /// Editor collision slot names default to their own digit. They are declared 1 through 9
        /// then 0, but Save, Load and GetCollisionName all address them by the number in the name.
        /// </summary>
        private static string EDITOR_COLLISION_NAME_1 = "1";
        private static string EDITOR_COLLISION_NAME_2 = "2";
        private static string EDITOR_COLLISION_NAME_3 = "3";
        private static string EDITOR_COLLISION_NAME_4 = "4";
        private static string EDITOR_COLLISION_NAME_5 = "5";
        private static string EDITOR_COLLISION_NAME_6 = "6";
        private static string EDITOR_COLLISION_NAME_7 = "7";
        private static string EDITOR_COLLISION_NAME_8 = "8";
        private static string EDITOR_COLLISION_NAME_9 = "9";
        private static string EDITOR_COLLISION_NAME_0 = "0";
        
        /// <summary>
        /// Twenty editor data slot names, indexes 0 to 19, each defaulting to its own index as
        /// text; GetEditorDataName returns them.
        /// </summary>
        private static string EDITOR_DATA_NAME_0 = "0";
        private static string EDITOR_DATA_NAME_1 = "1";
        private static string EDITOR_DATA_NAME_2 = "2";
        private static string EDITOR_DATA_NAME_3 = "3";
        private static string EDITOR_DATA_NAME_4 = "4";
        private static string EDITOR_DATA_NAME_5 = "5";
        private static string EDITOR_DATA_NAME_6 = "6";
        private static string EDITOR_DATA_NAME_7 = "7";
        private static string EDITOR_DATA_NAME_8 = "8";
        private static string EDITOR_DATA_NAME_9 = "9";
        private static string EDITOR_DATA_NAME_10 = "10";
        private static string EDITOR_DATA_NAME_11 = "11";
        private static string EDITOR_DATA_NAME_12 = "12";
        private static string EDITOR_DATA_NAME_13 = "13";
        private static string EDITOR_DATA_NAME_14 = "14";
        private static string EDITOR_DATA_NAME_15 = "15";
        private static string EDITOR_DATA_NAME_16 = "16";
        private static string EDITOR_DATA_NAME_17 = "17";
        private static string EDITOR_DATA_NAME_18 = "18";
        private static string EDITOR_DATA_NAME_19 = "19";
        
        /// <summary>
        /// Ten editor camera slot names, indexes 0 to 9, each defaulting to its own index as text;
        /// GetEditorCameraData returns them.
        /// </summary>
        private static string EDITOR_CAMERA_DATA_NAME_0 = "0";
        private static string EDITOR_CAMERA_DATA_NAME_1 = "1";
        private static string EDITOR_CAMERA_DATA_NAME_2 = "2";
        private static string EDITOR_CAMERA_DATA_NAME_3 = "3";
        private static string EDITOR_CAMERA_DATA_NAME_4 = "4";
        private static string EDITOR_CAMERA_DATA_NAME_5 = "5";
        private static string EDITOR_CAMERA_DATA_NAME_6 = "6";
        private static string EDITOR_CAMERA_DATA_NAME_7 = "7";
        private static string EDITOR_CAMERA_DATA_NAME_8 = "8";
        private static string EDITOR_CAMERA_DATA_NAME_9 = "9";
        
        /// <summary>
        /// Overwrites the engine config with every current field value. Load passes only key names
        /// to the reader and never a section name, so in the shown code the section headers written
        /// here play no part in finding values. Each key string must match the one Load reads;
        /// otherwise Load silently keeps the field's fallback.
        /// </summary>
        public static void Save(){
            OeIniWriter writer =
                new OeIniWriter(
                    OeGlobals.CreateFileHandle("data/misc/engineconfig.ini"));

            // Engine keys use the same names as the ENGINE_ fields, in lowercase with the prefix
            // removed.
            writer.WriteSection("Engine");
            
            writer.WriteString("name",ENGINE_NAME);
            writer.WriteString("version",ENGINE_VERSION);
            writer.WriteString("date",ENGINE_DATE);
            writer.WriteString("save_name",ENGINE_SAVE_NAME);
            writer.WriteBoolean("force_load_all_texture", ENGINE_FORCE_LOAD_ALL_TEXTURE);
            writer.WriteInt("tile_size",ENGINE_TILE_SIZE);
            writer.WriteInt("collision_size",ENGINE_COLLISION_SIZE);
            writer.WriteInt("internal_width",ENGINE_INTERNAL_WIDTH);
            writer.WriteInt("internal_height",ENGINE_INTERNAL_HEIGHT);
            writer.WriteInt("internal_render_width",ENGINE_INTERNAL_RENDER_WIDTH);
            writer.WriteInt("internal_render_height",ENGINE_INTERNAL_RENDER_HEIGHT);
            writer.WriteInt("save_slots", ENGINE_SAVE_SLOTS);
            writer.WriteBoolean("use_save_settings", ENGINE_USE_SAVE_SETTINGS);
            writer.WriteBoolean("disable_post_processing", ENGINE_DISABLE_POST_PROCESSING);
            writer.WriteInt("save_icon_flip_speed", ENGINE_SAVE_ICON_FLIP_SPEED);
            writer.WriteInt("save_icon_time", ENGINE_SAVE_ICON_TIME);
            writer.WriteBoolean("init_default_player", ENGINE_INIT_DEFAULT_PLAYER);
            writer.WriteInt("player_amount", ENGINE_PLAYER_AMOUNT);
            writer.WriteInt("max_controllers", ENGINE_MAX_CONTROLLERS);
            writer.WriteInt("auto_hide_mouse_time", ENGINE_AUTO_HIDE_MOUSE_TIME);
            writer.WriteInt("prop_distance", ENGINE_PROP_DISTANCE);
            writer.WriteString("default_menu_font", ENGINE_DEFAULT_MENU_FONT);
            writer.WriteString("default_menu_select_sound",ENGINE_DEFAULT_MENU_SELECT_SOUND);
            writer.WriteString("default_menu_deny_sound",ENGINE_DEFAULT_MENU_DENY_SOUND);
            writer.WriteString("default_menu_up_sound",ENGINE_DEFAULT_MENU_UP_SOUND);
            writer.WriteString("default_menu_right_sound",ENGINE_DEFAULT_MENU_RIGHT_SOUND);
            writer.WriteString("default_menu_down_sound",ENGINE_DEFAULT_MENU_DOWN_SOUND);
            writer.WriteString("default_menu_left_sound",ENGINE_DEFAULT_MENU_LEFT_SOUND);
            writer.WriteString("pause_menu_map", ENGINE_PAUSE_MENU_MAP);
            writer.WriteString("pause_menu_anchor", ENGINE_PAUSE_MENU_ANCHOR);
            writer.WriteBoolean("disable_service_achievements", ENGINE_DISABLE_SERVICE_ACHIEVEMENTS);
            writer.WriteBoolean("disable_networking", ENGINE_DISABLE_NETWORKING);

            // Editor slot names are written under numbered keys, and the suffix is the index the
            // lookup methods accept.
            writer.WriteSection("Editor");
            
            writer.WriteString("collision_name_0", EDITOR_COLLISION_NAME_0);
            writer.WriteString("collision_name_1", EDITOR_COLLISION_NAME_1);
            writer.WriteString("collision_name_2", EDITOR_COLLISION_NAME_2);
            writer.WriteString("collision_name_3", EDITOR_COLLISION_NAME_3);
            writer.WriteString("collision_name_4", EDITOR_COLLISION_NAME_4);
            writer.WriteString("collision_name_5", EDITOR_COLLISION_NAME_5);
            writer.WriteString("collision_name_6", EDITOR_COLLISION_NAME_6);
            writer.WriteString("collision_name_7", EDITOR_COLLISION_NAME_7);
            writer.WriteString("collision_name_8", EDITOR_COLLISION_NAME_8);
            writer.WriteString("collision_name_9", EDITOR_COLLISION_NAME_9);
            
            writer.WriteString("data_name_0", EDITOR_DATA_NAME_0);
            writer.WriteString("data_name_1", EDITOR_DATA_NAME_1);
            writer.WriteString("data_name_2", EDITOR_DATA_NAME_2);
            writer.WriteString("data_name_3", EDITOR_DATA_NAME_3);
            writer.WriteString("data_name_4", EDITOR_DATA_NAME_4);
            writer.WriteString("data_name_5", EDITOR_DATA_NAME_5);
            writer.WriteString("data_name_6", EDITOR_DATA_NAME_6);
            writer.WriteString("data_name_7", EDITOR_DATA_NAME_7);
            writer.WriteString("data_name_8", EDITOR_DATA_NAME_8);
            writer.WriteString("data_name_9", EDITOR_DATA_NAME_9);
            writer.WriteString("data_name_10", EDITOR_DATA_NAME_10);
            writer.WriteString("data_name_11", EDITOR_DATA_NAME_11);
            writer.WriteString("data_name_12", EDITOR_DATA_NAME_12);
            writer.WriteString("data_name_13", EDITOR_DATA_NAME_13);
            writer.WriteString("data_name_14", EDITOR_DATA_NAME_14);
            writer.WriteString("data_name_15", EDITOR_DATA_NAME_15);
            writer.WriteString("data_name_16", EDITOR_DATA_NAME_16);
            writer.WriteString("data_name_17", EDITOR_DATA_NAME_17);
            writer.WriteString("data_name_18", EDITOR_DATA_NAME_18);
            writer.WriteString("data_name_19", EDITOR_DATA_NAME_19);
            
            writer.WriteString("camera_data_name_0", EDITOR_CAMERA_DATA_NAME_0);
            writer.WriteString("camera_data_name_1", EDITOR_CAMERA_DATA_NAME_1);
            writer.WriteString("camera_data_name_2", EDITOR_CAMERA_DATA_NAME_2);
            writer.WriteString("camera_data_name_3", EDITOR_CAMERA_DATA_NAME_3);
            writer.WriteString("camera_data_name_4", EDITOR_CAMERA_DATA_NAME_4);
            writer.WriteString("camera_data_name_5", EDITOR_CAMERA_DATA_NAME_5);
            writer.WriteString("camera_data_name_6", EDITOR_CAMERA_DATA_NAME_6);
            writer.WriteString("camera_data_name_7", EDITOR_CAMERA_DATA_NAME_7);
            writer.WriteString("camera_data_name_8", EDITOR_CAMERA_DATA_NAME_8);
            writer.WriteString("camera_data_name_9", EDITOR_CAMERA_DATA_NAME_9);
            
            // The user settings share this writer, so their keys are placed after this header and
            // before the end marker below.
            writer.WriteSection("User");
            
            // SaveHelper receives the open writer and must not close it, because WriteEOF and
            // Close still follow.
            OeConfigFileUser.SaveHelper(writer);

            // The end marker is written before Close so it is the last thing in the file. If any
            // earlier write throws, Close, JustSaved and the log message below are all skipped.
            writer.WriteEOF();
            writer.Close();
            
            // OeGlobals is notified only after the file has been closed.
            OeGlobals.JustSaved();
            OeConsole.LogMessage("Engine config file saved");
        }

        /// <summary>
        /// returns false if there is no engine config file or no user config file
        /// </summary>
        public static bool Load(){
            // If the engine file is absent, Load returns false before touching any field or the
            // save directory. All settings then keep their built-in defaults and SAVE_DIRECTORY is
            // left as it was.
            FileInfo x =
                OeGlobals.CreateFileHandle(
                    "data/misc/engineconfig.ini");
            if (!x.Exists) {
                OeConsole.LogMessage("No engine config file found");
                return false;
            }

            // The single reader serves every key below and is also passed to OeConfigFileUser on
            // the first-load path.
            OeIniReader reader = new OeIniReader(x);
            
            // Name, version, date and save name are read first because the save name is needed to
            // build SAVE_DIRECTORY before the user config check at the end.
            ENGINE_NAME = reader.ReadString("name",ENGINE_NAME);
            ENGINE_VERSION = reader.ReadString("version",ENGINE_VERSION);
            ENGINE_DATE = reader.ReadString("date", ENGINE_DATE);
            ENGINE_SAVE_NAME = reader.ReadString("save_name", ENGINE_SAVE_NAME);

            // The slash is appended so later code can join file and folder names by plain
            // concatenation. For example, on Linux with XDG_DATA_HOME unset, HOME set to /home/u
            // and save name DEFAULT, the result is /home/u/.local/share/DEFAULT/. If
            // GetSaveDirectory returns ".", the result is "./". On an unhandled platform the
            // exception leaves Load at this point, after only the first four keys have been read.
            OeGlobals.SAVE_DIRECTORY = GetSaveDirectory(ENGINE_SAVE_NAME) + "/";
            // Runs as soon as SAVE_DIRECTORY is known, so the save folder and its bindings and
            // recordings subfolders exist before the user config check uses that folder.
            CreateSaveDirectories();
            
            ENGINE_FORCE_LOAD_ALL_TEXTURE =
                reader.ReadBoolean("force_load_all_texture", ENGINE_FORCE_LOAD_ALL_TEXTURE);
            ENGINE_TILE_SIZE = reader.ReadInt("tile_size",ENGINE_TILE_SIZE);
            ENGINE_COLLISION_SIZE = reader.ReadInt("collision_size",ENGINE_COLLISION_SIZE);
            ENGINE_INTERNAL_WIDTH = reader.ReadInt("internal_width", ENGINE_INTERNAL_WIDTH);
            ENGINE_INTERNAL_HEIGHT = reader.ReadInt("internal_height", ENGINE_INTERNAL_HEIGHT);
            // The fallbacks here are the internal sizes just read, not the current render sizes.
            // For example, a file with internal_width=320 and no internal_render_width key sets
            // the render width to 320.
            ENGINE_INTERNAL_RENDER_WIDTH = reader.ReadInt("internal_render_width", ENGINE_INTERNAL_WIDTH);
            ENGINE_INTERNAL_RENDER_HEIGHT = reader.ReadInt("internal_render_height", ENGINE_INTERNAL_HEIGHT);
            ENGINE_SAVE_SLOTS = reader.ReadInt("save_slots", ENGINE_SAVE_SLOTS);
            ENGINE_USE_SAVE_SETTINGS = reader.ReadBoolean("use_save_settings", ENGINE_USE_SAVE_SETTINGS);
            ENGINE_DISABLE_POST_PROCESSING = reader.ReadBoolean("disable_post_processing", ENGINE_DISABLE_POST_PROCESSING);
            ENGINE_SAVE_ICON_FLIP_SPEED = reader.ReadInt("save_icon_flip_speed", ENGINE_SAVE_ICON_FLIP_SPEED);
            ENGINE_SAVE_ICON_TIME = reader.ReadInt("save_icon_time",ENGINE_SAVE_ICON_TIME);
            ENGINE_INIT_DEFAULT_PLAYER = reader.ReadBoolean("init_default_player", ENGINE_INIT_DEFAULT_PLAYER);
            ENGINE_PLAYER_AMOUNT = reader.ReadInt("player_amount", ENGINE_PLAYER_AMOUNT);
            ENGINE_MAX_CONTROLLERS = reader.ReadInt("max_controllers", ENGINE_MAX_CONTROLLERS);
            // Runs on every load that gets this far, whether or not the key was present, so the
            // variable always holds the final count, "4" by default.
            System.Environment.SetEnvironmentVariable("FNA_GAMEPAD_NUM_GAMEPADS", ENGINE_MAX_CONTROLLERS.ToString());
            ENGINE_AUTO_HIDE_MOUSE_TIME = reader.ReadInt("auto_hide_mouse_time", ENGINE_AUTO_HIDE_MOUSE_TIME);
            ENGINE_PROP_DISTANCE = reader.ReadInt("prop_distance", ENGINE_PROP_DISTANCE);
            ENGINE_DEFAULT_MENU_FONT = reader.ReadString("default_menu_font", ENGINE_DEFAULT_MENU_FONT);
            ENGINE_DEFAULT_MENU_SELECT_SOUND = reader.ReadString("default_menu_select_sound",ENGINE_DEFAULT_MENU_SELECT_SOUND);
            ENGINE_DEFAULT_MENU_DENY_SOUND = reader.ReadString("default_menu_deny_sound",ENGINE_DEFAULT_MENU_DENY_SOUND);
            ENGINE_DEFAULT_MENU_UP_SOUND = reader.ReadString("default_menu_up_sound",ENGINE_DEFAULT_MENU_UP_SOUND);
            ENGINE_DEFAULT_MENU_RIGHT_SOUND = reader.ReadString("default_menu_right_sound",ENGINE_DEFAULT_MENU_RIGHT_SOUND);
            ENGINE_DEFAULT_MENU_DOWN_SOUND = reader.ReadString("default_menu_down_sound",ENGINE_DEFAULT_MENU_DOWN_SOUND);
            ENGINE_DEFAULT_MENU_LEFT_SOUND = reader.ReadString("default_menu_left_sound",ENGINE_DEFAULT_MENU_LEFT_SOUND);
            ENGINE_PAUSE_MENU_MAP = reader.ReadString("pause_menu_map", ENGINE_PAUSE_MENU_MAP);
            ENGINE_PAUSE_MENU_ANCHOR = reader.ReadString("pause_menu_anchor", ENGINE_PAUSE_MENU_ANCHOR);
            ENGINE_DISABLE_SERVICE_ACHIEVEMENTS =
                reader.ReadBoolean("disable_service_achievements", ENGINE_DISABLE_SERVICE_ACHIEVEMENTS);
            ENGINE_DISABLE_NETWORKING = reader.ReadBoolean("disable_networking", ENGINE_DISABLE_NETWORKING);
            
            // Unlike the engine keys, editor names fall back to their fixed index text rather than
            // the field's current value. A name changed at runtime is therefore reset to its digit
            // when its key is missing from the file.
            EDITOR_COLLISION_NAME_0 = reader.ReadString("collision_name_0","0");
            EDITOR_COLLISION_NAME_1 = reader.ReadString("collision_name_1","1");
            EDITOR_COLLISION_NAME_2 = reader.ReadString("collision_name_2","2");
            EDITOR_COLLISION_NAME_3 = reader.ReadString("collision_name_3","3");
            EDITOR_COLLISION_NAME_4 = reader.ReadString("collision_name_4","4");
            EDITOR_COLLISION_NAME_5 = reader.ReadString("collision_name_5","5");
            EDITOR_COLLISION_NAME_6 = reader.ReadString("collision_name_6","6");
            EDITOR_COLLISION_NAME_7 = reader.ReadString("collision_name_7","7");
            EDITOR_COLLISION_NAME_8 = reader.ReadString("collision_name_8","8");
            EDITOR_COLLISION_NAME_9 = reader.ReadString("collision_name_9","9");
            
            EDITOR_DATA_NAME_0 = reader.ReadString("data_name_0","0");
            EDITOR_DATA_NAME_1 = reader.ReadString("data_name_1","1");
            EDITOR_DATA_NAME_2 = reader.ReadString("data_name_2","2");
            EDITOR_DATA_NAME_3 = reader.ReadString("data_name_3","3");
            EDITOR_DATA_NAME_4 = reader.ReadString("data_name_4","4");
            EDITOR_DATA_NAME_5 = reader.ReadString("data_name_5","5");
            EDITOR_DATA_NAME_6 = reader.ReadString("data_name_6","6");
            EDITOR_DATA_NAME_7 = reader.ReadString("data_name_7","7");
            EDITOR_DATA_NAME_8 = reader.ReadString("data_name_8","8");
            EDITOR_DATA_NAME_9 = reader.ReadString("data_name_9","9");
            EDITOR_DATA_NAME_10 = reader.ReadString("data_name_10","10");
            EDITOR_DATA_NAME_11 = reader.ReadString("data_name_11","11");
            EDITOR_DATA_NAME_12 = reader.ReadString("data_name_12","12");
            EDITOR_DATA_NAME_13 = reader.ReadString("data_name_13","13");
            EDITOR_DATA_NAME_14 = reader.ReadString("data_name_14","14");
            EDITOR_DATA_NAME_15 = reader.ReadString("data_name_15","15");
            EDITOR_DATA_NAME_16 = reader.ReadString("data_name_16","16");
            EDITOR_DATA_NAME_17 = reader.ReadString("data_name_17","17");
            EDITOR_DATA_NAME_18 = reader.ReadString("data_name_18","18");
            EDITOR_DATA_NAME_19 = reader.ReadString("data_name_19","19");
            
            EDITOR_CAMERA_DATA_NAME_0 = reader.ReadString("camera_data_name_0", "0");
            EDITOR_CAMERA_DATA_NAME_1 = reader.ReadString("camera_data_name_1", "1");
            EDITOR_CAMERA_DATA_NAME_2 = reader.ReadString("camera_data_name_2", "2");
            EDITOR_CAMERA_DATA_NAME_3 = reader.ReadString("camera_data_name_3", "3");
            EDITOR_CAMERA_DATA_NAME_4 = reader.ReadString("camera_data_name_4", "4");
            EDITOR_CAMERA_DATA_NAME_5 = reader.ReadString("camera_data_name_5", "5");
            EDITOR_CAMERA_DATA_NAME_6 = reader.ReadString("camera_data_name_6", "6");
            EDITOR_CAMERA_DATA_NAME_7 = reader.ReadString("camera_data_name_7", "7");
            EDITOR_CAMERA_DATA_NAME_8 = reader.ReadString("camera_data_name_8", "8");
            EDITOR_CAMERA_DATA_NAME_9 = reader.ReadString("camera_data_name_9", "9");
            
            OeConsole.LogMessage("Version " + ENGINE_VERSION);
            OeConsole.LogMessage("Engine config file loaded");

            // The user config lives in the per-user save directory, not beside the engine config,
            // and its name is joined by concatenation, which relies on the trailing slash added
            // above.
            FileInfo y= OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "userconfig.ini");
            // First run for this save directory: defaults are loaded and written at once, so the
            // next Load finds the file and returns true. The false result here means the engine
            // config was loaded even though no user file existed. Callers can tell this case apart
            // from a missing engine file only through IS_FIRST_LOAD and the now-set
            // SAVE_DIRECTORY.
            if (!y.Exists) {
                OeGlobals.IS_FIRST_LOAD = true;
                OeConsole.LogMessage("No user config file found, loading defaults");
                // LoadHelper gets the engine config reader, since no user file exists to read
                // from.
                OeConfigFileUser.LoadHelper(reader);
                OeConsole.LogMessage("Saving default user config file");
                // The false argument is passed through to OeConfigFileUser.Save, whose meaning is
                // defined there.
                OeConfigFileUser.Save(false);
                return false;
            }

            // True only when both files exist. On this path the method does not call
            // OeConfigFileUser.LoadHelper.
            return true;
        }
        
        /// <summary>
        /// Relies on SAVE_DIRECTORY ending in a slash, which Load guarantees before calling this.
        /// </summary>
        private static void CreateSaveDirectories() {
            OeGlobals.CreateDirectory(OeGlobals.SAVE_DIRECTORY);
            OeGlobals.CreateDirectory(OeGlobals.SAVE_DIRECTORY + "bindings/");
            OeGlobals.CreateDirectory(OeGlobals.SAVE_DIRECTORY + "recordings/");
        }

        /// <summary>
        /// Any index outside 0 to 9, such as -1 or 10, matches no case and returns null rather than
        /// throwing.
        /// </summary>
        public static string GetEditorCameraData(int index) {
            string x = null;
            switch (index) {
                case 0:
                    x = EDITOR_CAMERA_DATA_NAME_0;
                    break;
                case 1:
                    x = EDITOR_CAMERA_DATA_NAME_1;
                    break;
                case 2:
                    x = EDITOR_CAMERA_DATA_NAME_2;
                    break;
                case 3:
                    x = EDITOR_CAMERA_DATA_NAME_3;
                    break;
                case 4:
                    x = EDITOR_CAMERA_DATA_NAME_4;
                    break;
                case 5:
                    x = EDITOR_CAMERA_DATA_NAME_5;
                    break;
                case 6:
                    x = EDITOR_CAMERA_DATA_NAME_6;
                    break;
                case 7:
                    x = EDITOR_CAMERA_DATA_NAME_7;
                    break;
                case 8:
                    x = EDITOR_CAMERA_DATA_NAME_8;
                    break;
                case 9:
                    x = EDITOR_CAMERA_DATA_NAME_9;
                    break;
            }

            return x;
        }

        /// <summary>
        /// Covers indexes 0 to 19. Any other value, including 20, returns null.
        /// </summary>
        public static string GetEditorDataName(int index) {
            string x = null;

            switch (index) {
                case 0:
                    x = EDITOR_DATA_NAME_0;
                    break;
                case 1:
                    x = EDITOR_DATA_NAME_1;
                    break;
                case 2:
                    x = EDITOR_DATA_NAME_2;
                    break;
                case 3:
                    x = EDITOR_DATA_NAME_3;
                    break;
                case 4:
                    x = EDITOR_DATA_NAME_4;
                    break;
                case 5:
                    x = EDITOR_DATA_NAME_5;
                    break;
                case 6:
                    x = EDITOR_DATA_NAME_6;
                    break;
                case 7:
                    x = EDITOR_DATA_NAME_7;
                    break;
                case 8:
                    x = EDITOR_DATA_NAME_8;
                    break;
                case 9:
                    x = EDITOR_DATA_NAME_9;
                    break;
                case 10:
                    x = EDITOR_DATA_NAME_10;
                    break;
                case 11:
                    x = EDITOR_DATA_NAME_11;
                    break;
                case 12:
                    x = EDITOR_DATA_NAME_12;
                    break;
                case 13:
                    x = EDITOR_DATA_NAME_13;
                    break;
                case 14:
                    x = EDITOR_DATA_NAME_14;
                    break;
                case 15:
                    x = EDITOR_DATA_NAME_15;
                    break;
                case 16:
                    x = EDITOR_DATA_NAME_16;
                    break;
                case 17:
                    x = EDITOR_DATA_NAME_17;
                    break;
                case 18:
                    x = EDITOR_DATA_NAME_18;
                    break;
                case 19:
                    x = EDITOR_DATA_NAME_19;
                    break;

            }
            return x;
        }

        /// <summary>
        /// Covers indexes 0 to 9. Any other value returns null, so callers must check for null
        /// before using the result.
        /// </summary>
        public static string GetCollisionName(int index)
        {
            string x = null;
            switch (index)
            {
                case 0:
                    x = EDITOR_COLLISION_NAME_0;
                    break;
                case 1:
                    x = EDITOR_COLLISION_NAME_1;
                    break;
                case 2:
                    x = EDITOR_COLLISION_NAME_2;
                    break;
                case 3:
                    x = EDITOR_COLLISION_NAME_3;
                    break;
                case 4:
                    x = EDITOR_COLLISION_NAME_4;
                    break;
                case 5:
                    x = EDITOR_COLLISION_NAME_5;
                    break;
                case 6:
                    x = EDITOR_COLLISION_NAME_6;
                    break;
                case 7:
                    x = EDITOR_COLLISION_NAME_7;
                    break;
                case 8:
                    x = EDITOR_COLLISION_NAME_8;
                    break;
                case 9:
                    x = EDITOR_COLLISION_NAME_9;
                    break;
            }
            return x;
        }
        
        
        /// <summary>
        /// Picks a base folder from the SDL platform string and appends gameName. The Windows
        /// result is the Personal folder plus SavedGames, macOS uses HOME plus Library/Application
        /// Support, and Linux uses XDG_DATA_HOME or else HOME plus .local/share. When the needed
        /// home variable is empty, it returns "." without gameName, so every game shares the
        /// working directory. Any other platform throws.
        /// </summary>
        private static string GetSaveDirectory(string gameName)
        {
            string result;
            // The comparisons below are exact, case-sensitive string matches, so a platform string
            // spelled any other way falls into the throwing branch.
            String platform = SDL.SDL_GetPlatform();

            if (platform.Equals("Windows"))
            {
                result = Path.Combine(
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.Personal
                    ),
                    "SavedGames",
                    gameName
                );
            }
            else if (platform.Equals("Mac OS X"))
            {
                // An unset or empty HOME makes the method return the working directory at once,
                // skipping both the macOS subpath and gameName.
                result = Environment.GetEnvironmentVariable("HOME");
                if (string.IsNullOrEmpty(result))
                {
                    return ".";
                }

                // This is plain concatenation, so a HOME value that ends in a slash produces a
                // doubled separator.
                result +=
                    "/Library/Application Support";

                result = Path.Combine(
                    result,
                    gameName
                );
            }
            else if (platform.Equals("Linux"))
            {
                // When XDG_DATA_HOME is set and non-empty it is used as-is, and HOME is not
                // consulted. For example, XDG_DATA_HOME=/data with name DEFAULT gives
                // /data/DEFAULT.
                result =
                    Environment.GetEnvironmentVariable("XDG_DATA_HOME");

                if (string.IsNullOrEmpty(result))
                {
                    result =
                        Environment.GetEnvironmentVariable("HOME");

                    // Reached only when XDG_DATA_HOME is empty. An empty HOME as well gives the
                    // working directory, the same as on macOS.
                    if (string.IsNullOrEmpty(result))
                    {
                        return ".";
                    }

                    result += "/.local/share";
                }

                result = Path.Combine(
                    result,
                    gameName
                );
            }
            else
            {
                // The exception is not caught in Load, so it propagates to Load's caller after
                // only the first four keys have been read.
                throw new Exception("SDL platform unhandled: " + platform);
            }
            
            return result;
        } // GetSaveDirectory
    }
}
