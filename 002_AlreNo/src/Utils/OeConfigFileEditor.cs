/*
 * Holds the level editor's settings as static fields that any code can read or change, gives them
 * starting values in the static constructor, and moves them to and from editorconfig.ini in the
 * save directory. Save writes each setting as a key, then one flag per layer, then a window count
 * followed by one block of keys per stored editor window, and ends with WriteEOF and Close. Load
 * reads the same keys back, using a fallback literal at each call when a key is absent. It returns
 * early with a console message if the file does not exist. Both methods build key names from the
 * same prefixes, so a renamed key in one must be renamed in the other.
 */
namespace AlreNo.Utils
{
    using System.IO;
    using AlreNo.Editor;
    using AlreNo.Globals;

    public static class OeConfigFileEditor
    {
        /// <summary>
        /// Not set by the static constructor, so it keeps the C# default of false until Load
        /// assigns it.
        /// </summary>
        public static bool EDITOR_USE_MAGENTA;
        public static bool EDITOR_STRICT_CAMERA;
        public static bool EDITOR_COPY_COLLISION;
        public static bool EDITOR_COPY_TILES;
        public static bool EDITOR_COPY_LAYER_ONLY;
        public static bool EDITOR_COPY_THINGS;
        public static bool EDITOR_COPY_PROPS;
        public static bool EDITOR_COPY_CAMERAS;
        public static bool EDITOR_SHOW_COLLISION;
        public static bool EDITOR_SHOW_TILES;
        public static bool EDITOR_SHOW_THINGS;
        public static bool EDITOR_SHOW_PROPS;
        /// <summary>
        /// One visibility flag per layer. The static constructor sizes it to ten, and Save and Load
        /// both loop over its Length, so the keys editor_show_layer_0 through editor_show_layer_9
        /// follow the array size.
        /// </summary>
        public static bool[] EDITOR_SHOW_LAYER;
        public static bool EDITOR_SHOW_TILE_INFO;
        public static bool EDITOR_SHOW_CAMERA;
        public static bool EDITOR_SHOW_GAME;
        public static bool EDITOR_SUSPEND_GAME;
        public static bool EDITOR_SHOW_GRID;
        public static bool EDITOR_USE_GAME_CAMERA;
        public static bool EDITOR_AUTO_SAVE;
        public static bool EDITOR_DELETE_COLLISION;
        public static bool EDITOR_DELETE_TILES;
        public static bool EDITOR_DELETE_THINGS;
        public static bool EDITOR_DELETE_PROPS;
        public static bool EDITOR_DISABLE_TILESET_REFRESH;
        public static int EDITOR_AUTO_TILER;
        public static bool EDITOR_DRAW_SHOW_GRID;
        public static bool EDITOR_DRAW_GRID_BLACK;
        public static bool EDITOR_DRAW_SHOW_SELECT_RECTANGLE;
        public static int EDITOR_DRAW_OPERATION;
        public static int EDITOR_DRAW_BRUSH_SIZE;
        public static int EDITOR_DRAW_MOVE_SPEED;
        public static bool EDITOR_DRAW_STAY_IN_TILE;
        public static bool EDITOR_DRAW_COPY_FLIP_X;
        public static bool EDITOR_DRAW_COPY_FLIP_Y;
        public static int EDITOR_DRAW_COPY_ROTATE;
        /// <summary>
        /// Saved editor window layouts in list order. Save writes entry i under the prefix
        /// editor_window_i_, and Load adds one new entry per stored index.
        /// </summary>
        public static Collections.OeList<OeEditorWindowData> EDITOR_WINDOW_DATA;

        /// <summary>
        /// True only when collision, tiles, things and props are all copied and layer-only copying
        /// is off; EDITOR_COPY_CAMERAS is not consulted. With the constructor defaults this returns
        /// true, and setting EDITOR_COPY_LAYER_ONLY to true on its own makes it false.
        /// </summary>
        public static bool IsCopyingEverything()
        {
            return EDITOR_COPY_COLLISION && EDITOR_COPY_TILES && !EDITOR_COPY_LAYER_ONLY && EDITOR_COPY_THINGS && EDITOR_COPY_PROPS;
        }

        /// <summary>
        /// Starting values that apply until Load runs, and that stay in place for every setting
        /// when the config file is missing.
        /// </summary>
        static OeConfigFileEditor()
        {
            EDITOR_STRICT_CAMERA = false;
            EDITOR_COPY_COLLISION = true;
            EDITOR_COPY_TILES = true;
            EDITOR_COPY_LAYER_ONLY = false;
            EDITOR_COPY_THINGS = true;
            EDITOR_COPY_PROPS = true;
            EDITOR_COPY_CAMERAS = false;
            EDITOR_SHOW_COLLISION = false;
            EDITOR_SHOW_TILES = true;
            EDITOR_SHOW_THINGS = true;
            EDITOR_SHOW_PROPS = true;
            // Ten layers, all shown at start.
            EDITOR_SHOW_LAYER = new bool[10];
            for (int i = 0; i < EDITOR_SHOW_LAYER.Length; ++i)
            {
                EDITOR_SHOW_LAYER[i] = true;
            }
            EDITOR_SHOW_TILE_INFO = false;
            EDITOR_SHOW_CAMERA = true;
            EDITOR_SHOW_GAME = false;
            EDITOR_SUSPEND_GAME = true;
            EDITOR_SHOW_GRID = true;
            EDITOR_USE_GAME_CAMERA = false;
            EDITOR_AUTO_SAVE = false;
            EDITOR_DELETE_COLLISION = true;
            EDITOR_DELETE_TILES = true;
            EDITOR_DELETE_THINGS = true;
            EDITOR_DELETE_PROPS = true;
            EDITOR_DISABLE_TILESET_REFRESH = false;
            EDITOR_AUTO_TILER = -1;
            EDITOR_DRAW_SHOW_GRID = false;
            EDITOR_DRAW_GRID_BLACK = false;
            EDITOR_DRAW_SHOW_SELECT_RECTANGLE = true;
            EDITOR_DRAW_OPERATION = 0;
            EDITOR_DRAW_BRUSH_SIZE = 1;
            EDITOR_DRAW_MOVE_SPEED = 10;
            EDITOR_DRAW_STAY_IN_TILE = true;
            EDITOR_DRAW_COPY_FLIP_X = false;
            EDITOR_DRAW_COPY_FLIP_Y = false;
            EDITOR_DRAW_COPY_ROTATE = 0;
            // Starts empty; of the code here, only Load adds entries.
            EDITOR_WINDOW_DATA = new Collections.OeList<OeEditorWindowData>();
        }

        public static void Save()
        {
            // The writer targets the same path that Load reads from, so the two methods are paired
            // by this file name.
            OeIniWriter writer = new OeIniWriter(OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "editorconfig.ini"));
            writer.WriteBoolean("editor_use_magenta", EDITOR_USE_MAGENTA);
            writer.WriteBoolean("editor_strict_camera", EDITOR_STRICT_CAMERA);
            writer.WriteBoolean("editor_copy_collision", EDITOR_COPY_COLLISION);
            writer.WriteBoolean("editor_copy_tiles", EDITOR_COPY_TILES);
            writer.WriteBoolean("editor_copy_layer_only", EDITOR_COPY_LAYER_ONLY);
            writer.WriteBoolean("editor_copy_things", EDITOR_COPY_THINGS);
            writer.WriteBoolean("editor_copy_props", EDITOR_COPY_PROPS);
            writer.WriteBoolean("editor_copy_cameras", EDITOR_COPY_CAMERAS);
            writer.WriteBoolean("editor_show_collision", EDITOR_SHOW_COLLISION);
            writer.WriteBoolean("editor_show_tiles", EDITOR_SHOW_TILES);
            writer.WriteBoolean("editor_show_things", EDITOR_SHOW_THINGS);
            writer.WriteBoolean("editor_show_props", EDITOR_SHOW_PROPS);
            // The key suffix is the layer index; for example, index 3 gives editor_show_layer_3.
            for (int i = 0; i < EDITOR_SHOW_LAYER.Length; ++i)
            {
                writer.WriteBoolean("editor_show_layer_" + i, EDITOR_SHOW_LAYER[i]);
            }
            writer.WriteBoolean("editor_show_tile_info", EDITOR_SHOW_TILE_INFO);
            writer.WriteBoolean("editor_show_camera", EDITOR_SHOW_CAMERA);
            writer.WriteBoolean("editor_show_game", EDITOR_SHOW_GAME);
            writer.WriteBoolean("editor_suspend_game", EDITOR_SUSPEND_GAME);
            writer.WriteBoolean("editor_show_grid", EDITOR_SHOW_GRID);
            writer.WriteBoolean("editor_use_game_camera", EDITOR_USE_GAME_CAMERA);
            writer.WriteBoolean("editor_auto_save", EDITOR_AUTO_SAVE);
            writer.WriteBoolean("editor_delete_collision", EDITOR_DELETE_COLLISION);
            writer.WriteBoolean("editor_delete_tiles", EDITOR_DELETE_TILES);
            writer.WriteBoolean("editor_delete_things", EDITOR_DELETE_THINGS);
            writer.WriteBoolean("editor_delete_props", EDITOR_DELETE_PROPS);
            writer.WriteBoolean("editor_disable_tileset_refresh", EDITOR_DISABLE_TILESET_REFRESH);
            writer.WriteInt("editor_auto_tiler", EDITOR_AUTO_TILER);
            writer.WriteBoolean("editor_draw_show_grid", EDITOR_DRAW_SHOW_GRID);
            writer.WriteBoolean("editor_draw_grid_black", EDITOR_DRAW_GRID_BLACK);
            writer.WriteBoolean("editor_draw_show_select_rectangle", EDITOR_DRAW_SHOW_SELECT_RECTANGLE);
            writer.WriteInt("editor_draw_operation", EDITOR_DRAW_OPERATION);
            writer.WriteInt("editor_draw_brush_size", EDITOR_DRAW_BRUSH_SIZE);
            writer.WriteInt("editor_draw_move_speed", EDITOR_DRAW_MOVE_SPEED);
            writer.WriteBoolean("editor_draw_stay_in_tile", EDITOR_DRAW_STAY_IN_TILE);
            writer.WriteBoolean("editor_draw_copy_flip_x", EDITOR_DRAW_COPY_FLIP_X);
            writer.WriteBoolean("editor_draw_copy_flip_y", EDITOR_DRAW_COPY_FLIP_Y);
            writer.WriteInt("editor_draw_copy_rotate", EDITOR_DRAW_COPY_ROTATE);
            // The count is written before the window blocks so that Load knows how many indexed
            // prefixes to read back.
            int count = EDITOR_WINDOW_DATA.Count;
            writer.WriteInt("editor_window_count", count);
            for (int i = 0; i < count; ++i)
            {
                OeEditorWindowData windowData = EDITOR_WINDOW_DATA[i];
                // For the third window (i = 2) the keys come out as editor_window_2_name,
                // editor_window_2_position_x, editor_window_2_scale and so on.
                string idHead = "editor_window_" + i + "_";
                writer.WriteString(idHead + "name", windowData.mName);
                writer.WriteInt(idHead + "position_x", windowData.mPositionX);
                writer.WriteInt(idHead + "position_y", windowData.mPositionY);
                writer.WriteInt(idHead + "minimized_x", windowData.mMinimizeSavedX);
                writer.WriteInt(idHead + "minimized_y", windowData.mMinimizeSavedY);
                writer.WriteFloat(idHead + "scale", windowData.mWindowScale);
                writer.WriteBoolean(idHead + "is_minimized", windowData.mIsMinimized);
            }
            // The end marker goes first and the close second, after every key has been written.
            writer.WriteEOF();
            writer.Close();
        }

        public static void Load()
        {
            FileInfo loadFile = OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "editorconfig.ini");
            // When the file is missing, every field keeps its current value, which is the static
            // constructor's value unless other code changed it.
            if (!loadFile.Exists)
            {
                OeConsole.LogMessage("Editor config file not found.");
                return;
            }
            // Each Read call below takes a fallback for an absent key. These fallbacks are
            // literals rather than the fields' current values, so they need not match the
            // constructor: editor_show_collision falls back to true here but starts false, and
            // editor_draw_move_speed falls back to 1 here but starts at 10.
            OeIniReader reader = new OeIniReader(loadFile);
            EDITOR_USE_MAGENTA = reader.ReadBoolean("editor_use_magenta", false);
            EDITOR_STRICT_CAMERA = reader.ReadBoolean("editor_strict_camera", false);
            EDITOR_COPY_COLLISION = reader.ReadBoolean("editor_copy_collision", true);
            EDITOR_COPY_TILES = reader.ReadBoolean("editor_copy_tiles", true);
            EDITOR_COPY_LAYER_ONLY = reader.ReadBoolean("editor_copy_layer_only", false);
            EDITOR_COPY_THINGS = reader.ReadBoolean("editor_copy_things", true);
            EDITOR_COPY_PROPS = reader.ReadBoolean("editor_copy_props", true);
            EDITOR_COPY_CAMERAS = reader.ReadBoolean("editor_copy_cameras", false);
            EDITOR_SHOW_COLLISION = reader.ReadBoolean("editor_show_collision", true);
            EDITOR_SHOW_TILES = reader.ReadBoolean("editor_show_tiles", true);
            EDITOR_SHOW_THINGS = reader.ReadBoolean("editor_show_things", true);
            EDITOR_SHOW_PROPS = reader.ReadBoolean("editor_show_props", true);
            // Reads only as many layer keys as the array holds; any higher-numbered layer keys in
            // the file are not read.
            for (int i = 0; i < EDITOR_SHOW_LAYER.Length; ++i)
            {
                EDITOR_SHOW_LAYER[i] = reader.ReadBoolean("editor_show_layer_" + i, true);
            }
            EDITOR_SHOW_TILE_INFO = reader.ReadBoolean("editor_show_tile_info", false);
            EDITOR_SHOW_CAMERA = reader.ReadBoolean("editor_show_camera", true);
            EDITOR_SHOW_GAME = reader.ReadBoolean("editor_show_game", true);
            EDITOR_SUSPEND_GAME = reader.ReadBoolean("editor_suspend_game", true);
            EDITOR_SHOW_GRID = reader.ReadBoolean("editor_show_grid", true);
            EDITOR_USE_GAME_CAMERA = reader.ReadBoolean("editor_use_game_camera", false);
            EDITOR_AUTO_SAVE = reader.ReadBoolean("editor_auto_save", false);
            EDITOR_DELETE_COLLISION = reader.ReadBoolean("editor_delete_collision", true);
            EDITOR_DELETE_TILES = reader.ReadBoolean("editor_delete_tiles", true);
            EDITOR_DELETE_THINGS = reader.ReadBoolean("editor_delete_things", true);
            EDITOR_DELETE_PROPS = reader.ReadBoolean("editor_delete_props", true);
            EDITOR_DISABLE_TILESET_REFRESH = reader.ReadBoolean("editor_disable_tileset_refresh", false);
            EDITOR_AUTO_TILER = reader.ReadInt("editor_auto_tiler", 0);
            EDITOR_DRAW_SHOW_GRID = reader.ReadBoolean("editor_draw_show_grid", true);
            EDITOR_DRAW_GRID_BLACK = reader.ReadBoolean("editor_draw_grid_black", false);
            EDITOR_DRAW_SHOW_SELECT_RECTANGLE = reader.ReadBoolean("editor_draw_show_select_rectangle", true);
            EDITOR_DRAW_OPERATION = reader.ReadInt("editor_draw_operation", 0);
            EDITOR_DRAW_BRUSH_SIZE = reader.ReadInt("editor_draw_brush_size", 1);
            EDITOR_DRAW_MOVE_SPEED = reader.ReadInt("editor_draw_move_speed", 1);
            EDITOR_DRAW_STAY_IN_TILE = reader.ReadBoolean("editor_draw_stay_in_tile", true);
            EDITOR_DRAW_COPY_FLIP_X = reader.ReadBoolean("editor_draw_copy_flip_x", false);
            EDITOR_DRAW_COPY_FLIP_Y = reader.ReadBoolean("editor_draw_copy_flip_y", false);
            EDITOR_DRAW_COPY_ROTATE = reader.ReadInt("editor_draw_copy_rotate", 0);
            {
                // Read without a fallback argument, unlike the settings above.
                int count = reader.ReadInt("editor_window_count");
                // Rebuilds one window entry per stored index, reading the same key suffixes that
                // Save wrote under editor_window_i_.
                for (int i = 0; i < count; ++i)
                {
                    OeEditorWindowData windowData = new OeEditorWindowData();
                    string idHead = "editor_window_" + i + "_";
                    windowData.mName = reader.ReadString(idHead + "name");
                    windowData.mPositionX = reader.ReadInt(idHead + "position_x");
                    windowData.mPositionY = reader.ReadInt(idHead + "position_y");
                    windowData.mMinimizeSavedX = reader.ReadInt(idHead + "minimized_x");
                    windowData.mMinimizeSavedY = reader.ReadInt(idHead + "minimized_y");
                    windowData.mWindowScale = reader.ReadFloat(idHead + "scale");
                    windowData.mIsMinimized = reader.ReadBoolean(idHead + "is_minimized");
                    // Entries are added in index order, which matches the order in which Save
                    // wrote them.
                    EDITOR_WINDOW_DATA.Add(windowData);
                }
            }
        }
    }
}
