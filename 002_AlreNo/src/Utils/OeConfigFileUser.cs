/*
 * Keeps the player's display, input, audio and other options as static fields, seeds them in the
 * static constructor, and stores them in userconfig.ini in the save directory. Save opens a
 * writer, has SaveHelper write the sections Display, Input, Audio and Other, then ends and closes
 * the file and can trigger the save indicator. Load checks that the file exists and passes a
 * reader to LoadHelper. LoadHelper uses each field's current value as the fallback for a missing
 * key, except for the three controller deadzones. The window size getters turn the stored width,
 * height and multiple into a concrete window size.
 */
namespace AlreNo.Utils
{
    using System.IO;
    using Microsoft.Xna.Framework.Input;
    using AlreNo.Globals;

    public static class OeConfigFileUser
    {
        /// <summary>
        /// Values for USER_CONTROLLER_TYPE, which GetGlyphType turns into glyph names.
        /// </summary>
        public const int CONTROLLER_XONE = 0;
        public const int CONTROLLER_PS4 = 1;
        public const int DISPLAY_ASPECT_RATIO = 0;
        public const int DISPLAY_PERFECT = 1;
        public const int DISPLAY_STRETCH = 2;

        private const string CONFIG_LOCATION_DEFAULT = "data/misc/defaultuserconfig.json";

        /// <summary>
        /// Set to -1 by the constructor. If this or the height is not above zero, the size getters
        /// fall back to the multiple.
        /// </summary>
        public static int USER_WINDOW_SIZE_WIDTH;
        public static int USER_WINDOW_SIZE_HEIGHT;
        /// <summary>
        /// Scale applied to the internal render size when no explicit size is set; LoadHelper
        /// raises any value below 1 to 1.
        /// </summary>
        public static int USER_WINDOW_SIZE_MULTIPLE;
        public static bool USER_IS_FULLSCREEN;
        public static bool USER_IS_VSYNC;
        public static bool USER_IS_LINEAR_FILTER_ALLOWED;
        public static bool USER_IS_BORDER_FRAME_ON;
        public static int USER_BORDER_TYPE;
        public static int USER_DRAW_MODE;
        public static bool USER_IS_FIXED_TIMESTEP_ENABLED;
        public static int USER_INTERNAL_RESOLUTION_MULTIPLE;
        public static float USER_CONTROLLER_TRIGGER_DEADZONE;
        public static float USER_CONTROLLER_AXIAL_DEADZONE;
        public static float USER_CONTROLLER_RADIAL_DEADZONE;
        public static int USER_CONTROLLER_TYPE;
        public static bool USER_IS_RUMBLE_DISABLED;
        public static bool USER_IS_AUTO_HIDE_MOUSE;
        public static float USER_VOLUME_MUSIC;
        public static float USER_VOLUME_SFX;
        public static bool USER_IS_MUTE_ON_FOCUS_LOSS;
        public static bool USER_IS_WINDOW_RESIZABLE;
        public static bool USER_IS_PAUSE_ON_FOCUS_LOSS;
        public static bool USER_IS_SHOWING_FPS;
        public static bool USER_IS_SHOWING_IN_GAME_TIMER;
        public static bool USER_IS_SCREENSHAKE_DISABLED;
        public static bool USER_IS_DEVELOPER_CONSOLE_ALLOWED;

        /// <summary>
        /// Logs whether fixed time step is on or off. LoadHelper calls it right after reading the
        /// flag, so the log shows the loaded value.
        /// </summary>
        public static void ReportIsFixedTimeStep()
        {
            OeConsole.LogMessage("Fixed time step is " + (USER_IS_FIXED_TIMESTEP_ENABLED ? "on" : "off"));
        }

        /// <summary>
        /// Starting values that remain in effect for every key LoadHelper cannot find, because it
        /// passes the current field value as the fallback.
        /// </summary>
        static OeConfigFileUser()
        {
            USER_WINDOW_SIZE_WIDTH = -1;
            USER_WINDOW_SIZE_HEIGHT = -1;
            USER_WINDOW_SIZE_MULTIPLE = 2;
            USER_IS_FULLSCREEN = true;
            USER_IS_VSYNC = true;
            USER_IS_LINEAR_FILTER_ALLOWED = true;
            USER_IS_BORDER_FRAME_ON = true;
            USER_BORDER_TYPE = -1;
            USER_DRAW_MODE = 0;
            USER_IS_FIXED_TIMESTEP_ENABLED = true;
            USER_INTERNAL_RESOLUTION_MULTIPLE = DISPLAY_ASPECT_RATIO;
            // These zeros hold only until LoadHelper runs. Its deadzone fallbacks are 0.3, 0.35
            // and 0.5, which replace them even when the keys are missing.
            USER_CONTROLLER_TRIGGER_DEADZONE = 0f;
            USER_CONTROLLER_AXIAL_DEADZONE = 0f;
            USER_CONTROLLER_RADIAL_DEADZONE = 0f;
            USER_CONTROLLER_TYPE = CONTROLLER_XONE;
            USER_IS_RUMBLE_DISABLED = false;
            USER_IS_AUTO_HIDE_MOUSE = true;
            USER_VOLUME_MUSIC = 0.5f;
            USER_VOLUME_SFX = 0.5f;
            USER_IS_MUTE_ON_FOCUS_LOSS = true;
            USER_IS_WINDOW_RESIZABLE = true;
            USER_IS_PAUSE_ON_FOCUS_LOSS = true;
            USER_IS_SHOWING_FPS = false;
            USER_IS_SHOWING_IN_GAME_TIMER = false;
            USER_IS_SCREENSHAKE_DISABLED = false;
            USER_IS_DEVELOPER_CONSOLE_ALLOWED = false;
        }

        /// <summary>
        /// An explicit size is used only when width and height are both positive; otherwise the
        /// result is the multiple times the engine's internal render width. With the defaults (-1,
        /// -1, multiple 2) and a render width of 320, this returns 640.
        /// </summary>
        public static int GetWindowSizeWidth()
        {
            if (USER_WINDOW_SIZE_WIDTH > 0 && USER_WINDOW_SIZE_HEIGHT > 0)
            {
                return USER_WINDOW_SIZE_WIDTH;
            }
            else
            {
                return USER_WINDOW_SIZE_MULTIPLE * OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH;
            }
        }

        /// <summary>
        /// Applies the same test to both fields as GetWindowSizeWidth, so width and height always
        /// come from the same source.
        /// </summary>
        public static int GetWindowSizeHeight()
        {
            if (USER_WINDOW_SIZE_WIDTH > 0 && USER_WINDOW_SIZE_HEIGHT > 0)
            {
                return USER_WINDOW_SIZE_HEIGHT;
            }
            else
            {
                return USER_WINDOW_SIZE_MULTIPLE * OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT;
            }
        }

        /// <summary>
        /// Any controller type other than the two constants returns "?".
        /// </summary>
        public static string GetGlyphType()
        {
            switch (USER_CONTROLLER_TYPE)
            {
                case CONTROLLER_XONE:
                {
                    return "XONE";
                }
                case CONTROLLER_PS4:
                {
                    return "PS4";
                }
                default:
                {
                    return "?";
                }
            }
        }

        /// <summary>
        /// Shows the saving indicator by default.
        /// </summary>
        public static void Save()
        {
            Save(true);
        }

        /// <summary>
        /// The file is ended and closed before JustSaved is called, so the indicator is triggered
        /// after the write has finished.
        /// </summary>
        public static void Save(bool showSavingAnimation)
        {
            OeIniWriter writer = new OeIniWriter(OeGlobals.CreateFileHandle(
                OeGlobals.SAVE_DIRECTORY + "userconfig.ini"));
            SaveHelper(writer);
            writer.WriteEOF();
            writer.Close();
            if (showSavingAnimation)
            {
                OeGlobals.JustSaved();
            }
            OeConsole.LogMessage("User config file saved");
        }

        /// <summary>
        /// Public so that a caller can write these settings into a writer it holds. It neither
        /// writes an end marker nor closes the writer, which leaves both steps to the caller, as
        /// Save does.
        /// </summary>
        public static void SaveHelper(OeIniWriter writer)
        {
            writer.WriteSection("Display");
            writer.WriteInt("window_size_width", USER_WINDOW_SIZE_WIDTH);
            writer.WriteInt("window_size_height", USER_WINDOW_SIZE_HEIGHT);
            writer.WriteInt("window_size_multiple", USER_WINDOW_SIZE_MULTIPLE);
            writer.WriteBoolean("is_fullscreen", USER_IS_FULLSCREEN);
            writer.WriteBoolean("is_vsync", USER_IS_VSYNC);
            writer.WriteBoolean("is_linear_filter_allowed", USER_IS_LINEAR_FILTER_ALLOWED);
            writer.WriteBoolean("is_border_frame_on", USER_IS_BORDER_FRAME_ON);
            writer.WriteInt("draw_mode", USER_DRAW_MODE);
            writer.WriteInt("border_type", USER_BORDER_TYPE);
            writer.WriteBoolean("is_fixed_timestep_enabled", USER_IS_FIXED_TIMESTEP_ENABLED);
            writer.WriteInt("internal_resolution_multiple", USER_INTERNAL_RESOLUTION_MULTIPLE);
            writer.WriteSection("Input");
            writer.WriteFloat("controller_trigger_deadzone", USER_CONTROLLER_TRIGGER_DEADZONE);
            writer.WriteFloat("controller_radial_deadzone", USER_CONTROLLER_RADIAL_DEADZONE);
            writer.WriteFloat("controller_axial_deadzone", USER_CONTROLLER_AXIAL_DEADZONE);
            writer.WriteInt("controller_type", USER_CONTROLLER_TYPE);
            writer.WriteBoolean("is_rumble_disabled", USER_IS_RUMBLE_DISABLED);
            writer.WriteBoolean("is_auto_hide_mouse", USER_IS_AUTO_HIDE_MOUSE);
            writer.WriteSection("Audio");
            writer.WriteFloat("volume_music", USER_VOLUME_MUSIC);
            writer.WriteFloat("volume_sfx", USER_VOLUME_SFX);
            writer.WriteBoolean("is_mute_on_focus_loss", USER_IS_MUTE_ON_FOCUS_LOSS);
            writer.WriteSection("Other");
            writer.WriteBoolean("is_window_resizable", USER_IS_WINDOW_RESIZABLE);
            writer.WriteBoolean("is_pause_on_focus_loss", USER_IS_PAUSE_ON_FOCUS_LOSS);
            writer.WriteBoolean("is_showing_fps", USER_IS_SHOWING_FPS);
            writer.WriteBoolean("is_showing_in_game_timer", USER_IS_SHOWING_IN_GAME_TIMER);
            writer.WriteBoolean("is_screenshake_disabled", USER_IS_SCREENSHAKE_DISABLED);
            writer.WriteBoolean("is_developer_console_allowed", USER_IS_DEVELOPER_CONSOLE_ALLOWED);
        }

        /// <summary>
        /// When the file is missing, every field stays unchanged and the method only logs a
        /// message.
        /// </summary>
        public static void Load()
        {
            FileInfo loadFile = OeGlobals.CreateFileHandle(
                OeGlobals.SAVE_DIRECTORY + "userconfig.ini");
            if (!loadFile.Exists)
            {
                OeConsole.LogMessage("No user config file found");
                return;
            }
            LoadHelper(new OeIniReader(loadFile));
            OeConsole.LogMessage("User config file loaded");
        }

        /// <summary>
        /// Assigns the fields one by one. Because each fallback is the field's current value, a
        /// missing key keeps whatever value the field held before, usually the constructor default.
        /// </summary>
        public static void LoadHelper(OeIniReader reader)
        {
            USER_WINDOW_SIZE_WIDTH = reader.ReadInt("window_size_width", USER_WINDOW_SIZE_WIDTH);
            USER_WINDOW_SIZE_HEIGHT = reader.ReadInt("window_size_height", USER_WINDOW_SIZE_HEIGHT);
            USER_WINDOW_SIZE_MULTIPLE = reader.ReadInt("window_size_multiple", USER_WINDOW_SIZE_MULTIPLE);
            // For example, a stored window_size_multiple of 0 or -3 becomes 1, so after a load the
            // fallback size in the getters is at least one times the render size.
            if (USER_WINDOW_SIZE_MULTIPLE < 1)
            {
                OeConsole.LogMessage("Window scale under 1, correcting...");
                USER_WINDOW_SIZE_MULTIPLE = 1;
            }
            USER_IS_FULLSCREEN = reader.ReadBoolean("is_fullscreen", USER_IS_FULLSCREEN);
            USER_IS_VSYNC = reader.ReadBoolean("is_vsync", USER_IS_VSYNC);
            USER_IS_LINEAR_FILTER_ALLOWED = reader.ReadBoolean("is_linear_filter_allowed", USER_IS_LINEAR_FILTER_ALLOWED);
            USER_IS_BORDER_FRAME_ON = reader.ReadBoolean("is_border_frame_on", USER_IS_BORDER_FRAME_ON);
            USER_DRAW_MODE = reader.ReadInt("draw_mode", USER_DRAW_MODE);
            USER_BORDER_TYPE = reader.ReadInt("border_type", USER_BORDER_TYPE);
            USER_IS_FIXED_TIMESTEP_ENABLED = reader.ReadBoolean("is_fixed_timestep_enabled", USER_IS_FIXED_TIMESTEP_ENABLED);
            ReportIsFixedTimeStep();
            USER_INTERNAL_RESOLUTION_MULTIPLE = reader.ReadInt("internal_resolution_multiple", USER_INTERNAL_RESOLUTION_MULTIPLE);
            // These three keys take literal fallbacks, unlike the others: a file without them
            // yields 0.3, 0.35 and 0.5 rather than the constructor's zeros.
            USER_CONTROLLER_TRIGGER_DEADZONE = reader.ReadFloat("controller_trigger_deadzone", 0.3f);
            USER_CONTROLLER_RADIAL_DEADZONE = reader.ReadFloat("controller_radial_deadzone", 0.35f);
            USER_CONTROLLER_AXIAL_DEADZONE = reader.ReadFloat("controller_axial_deadzone", 0.5f);
            USER_CONTROLLER_TYPE = reader.ReadInt("controller_type", USER_CONTROLLER_TYPE);
            USER_IS_RUMBLE_DISABLED = reader.ReadBoolean("is_rumble_disabled", USER_IS_RUMBLE_DISABLED);
            USER_IS_AUTO_HIDE_MOUSE = reader.ReadBoolean("is_auto_hide_mouse", USER_IS_AUTO_HIDE_MOUSE);
            USER_VOLUME_MUSIC = reader.ReadFloat("volume_music", USER_VOLUME_MUSIC);
            USER_VOLUME_SFX = reader.ReadFloat("volume_sfx", USER_VOLUME_SFX);
            USER_IS_MUTE_ON_FOCUS_LOSS = reader.ReadBoolean("is_mute_on_focus_loss", USER_IS_MUTE_ON_FOCUS_LOSS);
            USER_IS_WINDOW_RESIZABLE = reader.ReadBoolean("is_window_resizable", USER_IS_WINDOW_RESIZABLE);
            USER_IS_PAUSE_ON_FOCUS_LOSS = reader.ReadBoolean("is_pause_on_focus_loss", USER_IS_PAUSE_ON_FOCUS_LOSS);
            USER_IS_SHOWING_FPS = reader.ReadBoolean("is_showing_fps", USER_IS_SHOWING_FPS);
            USER_IS_SHOWING_IN_GAME_TIMER = reader.ReadBoolean("is_showing_in_game_timer", USER_IS_SHOWING_IN_GAME_TIMER);
            USER_IS_SCREENSHAKE_DISABLED = reader.ReadBoolean("is_screenshake_disabled", USER_IS_SCREENSHAKE_DISABLED);
            USER_IS_DEVELOPER_CONSOLE_ALLOWED = reader.ReadBoolean("is_developer_console_allowed", USER_IS_DEVELOPER_CONSOLE_ALLOWED);
        }
    }
}
