using System;
using System.IO;
using AlreNo.Globals;
using Microsoft.Xna.Framework;
using AlreNo.Utils;
using OrangeService;
namespace AlreNo
{
    public class OeProgram
    {

        /// <summary>
        /// Sets up logging, data folders, settings and overrides, then builds the service and runs
        /// the game; the order decides which source wins for each setting.
        /// </summary>
        public static void Run(string[] args, OeGameHelper helper)
        {
            // Logging is hooked up first so that messages from config loading, argument parsing
            // and service creation all reach the engine console.
            OeService.LogMessage = OeConsole.LogMessage;

            // FNA logs through these delegates, so they are assigned before anything touches FNA,
            // or early messages would not reach the console.
            FNALoggerEXT.LogInfo = (msg) => OeConsole.Log("FNA : INFORMATION", msg);
            FNALoggerEXT.LogWarn = (msg) => OeConsole.Log("FNA : WARNING", msg);
            FNALoggerEXT.LogError = (msg) => OeConsole.Log("FNA : ERROR", msg);

            //Allows the main thread to not be hogged by music functions when FNA updates the music on the main thread (Notably, skipping of frames during level loading
            Environment.SetEnvironmentVariable("FNA_SONG_DISABLE_THREADS", "1");
            //Create missing engine directories
            CreateDirectories();

            //Loads game data and allows users to override settings to fix launch errors
            if (OeConfigFile.Load())
            {
                // User settings are only loaded when the main config loads, so a failed main
                // config leaves the user values at their defaults, and later arguments override
                // either.
                OeConfigFileUser.Load();
            }

            //Allows user to override arguments via args.txt in the game's directory
            HandleArgsFile();
            //Allows developer to override OrangeEngine stuff, like giving a gameplay boost for debugging/playthroughs, invoking debugging tools, and emulation settings 
            HandleArgs(args);

            //If a file called user.ini is in the data/misc directory, then IS_DEBUG is automatically false
            //This allows the engine to be used by non-developers
            if (OeGlobals.CreateFileHandle("data/misc/user.ini").Exists == true)
            {
                // This runs after argument parsing, so user.ini wins even over an explicit -debug
                // flag.
                OeGlobals.IS_DEBUG = false;
            }



            //Create and activate service to handle more complex features
            OeService _service = OeService.CreateService(OeGlobals.IS_SERVICE_DISABLED, OeConfigFile.ENGINE_DISABLE_NETWORKING, OeGlobals.RESET_ACHIEVEMENTS);

            // The using block disposes the game when Run returns, including when it throws.
            using (OeGame game = new OeGame(helper, _service))
                game.Run();
        }

        /// <summary>
        /// Reads args.txt and feeds its words through the same parser as the command line; it runs
        /// first, so real command line arguments override the same keys in the file.
        /// </summary>
        private static void HandleArgsFile()
        {

            FileInfo file = OeGlobals.CreateFileHandle("args.txt");
            if (!file.Exists)
                return;

            OeConsole.LogMessage("Loading args.txt");

            // The reader is closed by hand; if ReadToEnd throws, the file handle stays open until
            // collected.
            StreamReader fileStream = file.OpenText();
            string text = fileStream.ReadToEnd();
            fileStream.Close();

            // Splits on any whitespace, so flags may sit on one line or several.
            string[] split = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            HandleArgs(split);
        }

        /// <summary>
        /// Each flag is matched by exact, case sensitive string equality, and a flag that takes
        /// values only matches when enough tokens follow; otherwise it is ignored. Unknown tokens
        /// are skipped silently.
        /// </summary>
        private static void HandleArgs(string[] arg)
        {
            int length = arg.Length;

            for (int i = 0; i < length; i++)
            {
                string s = arg[i];
                bool foundAnArgument = false;

                // The bounds test uses i + 2 < length, so for "-window_size 800 600" at i = 0 it
                // needs length of at least 3; i then skips both values.
                if (s.Equals("-window_size") && i + 2 < length) //-window_size [width] [height]
                {
                    foundAnArgument = true;
                    // An unparsable value keeps the current setting, because the current value is
                    // passed as the fallback.
                    OeConfigFileUser.USER_WINDOW_SIZE_WIDTH = OeUtils.TryParseInt(arg[i + 1], OeConfigFileUser.USER_WINDOW_SIZE_WIDTH);
                    OeConfigFileUser.USER_WINDOW_SIZE_HEIGHT = OeUtils.TryParseInt(arg[i + 2], OeConfigFileUser.USER_WINDOW_SIZE_HEIGHT);
                    // Skipping the values keeps a numeric value from being tested against the flag
                    // names below; later if blocks still see the same s, but no two flags share a
                    // name.
                    i += 2;
                }
                if (s.Equals("-window_size_multiple") && i + 1 < length) //-window_size_multiple [multiple]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_WINDOW_SIZE_MULTIPLE = OeUtils.TryParseInt(arg[i + 1], OeConfigFileUser.USER_WINDOW_SIZE_MULTIPLE);
                    i ++;
                }
                if (s.Equals("-fullscreen")) // -fullscreen
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_FULLSCREEN = true;
                }
                if (s.Equals("-windowed")) // -windowed
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_FULLSCREEN = false;
                }
                if (s.Equals("-vsync") && i + 1 < length) // -vsync [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_VSYNC = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_VSYNC);
                    i++;
                }
                if (s.Equals("-linear_filter_allowed") && i + 1 < length) // -linear_filter_allowed [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_LINEAR_FILTER_ALLOWED = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_LINEAR_FILTER_ALLOWED);
                    i++;
                }
                if (s.Equals("-border_frame_on") && i + 1 < length) // -border_frame_on [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_BORDER_FRAME_ON = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_BORDER_FRAME_ON);
                    i++;
                }
                if (s.Equals("-border_type") && i + 1 < length) // -border_type [ID]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_BORDER_TYPE = OeUtils.TryParseInt(arg[i + 1], OeConfigFileUser.USER_BORDER_TYPE);
                    i++;
                }
                if (s.Equals("-draw_mode") && i + 1 < length) // -draw_mode [ID]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_DRAW_MODE = OeUtils.TryParseInt(arg[i + 1], OeConfigFileUser.USER_DRAW_MODE);
                    i++;
                }
                if (s.Equals("-fixed_timestep") && i + 1 < length) // -fixed_timestep [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED);
                    i++;
                }
                if (s.Equals("-internal_resolution_multiple") && i + 1 < length) // -internal_resolution_multiple [multiple]
                {
                    foundAnArgument = true;
                    // Here the fallback is -1 rather than the current value, so -1 itself can
                    // never be set and any unparsable value leaves the setting unchanged.
                    int setting = OeUtils.TryParseInt(arg[i + 1], -1);
                    if (setting != -1)
                    {
                        OeConfigFileUser.USER_INTERNAL_RESOLUTION_MULTIPLE = setting;
                    }
                    i++;
                }
                if (s.Equals("-trigger_deadzone") && i + 1 < length) // -trigger_deadzone [decimal]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_CONTROLLER_TRIGGER_DEADZONE = OeUtils.TryParseFloat(arg[i + 1], OeConfigFileUser.USER_CONTROLLER_TRIGGER_DEADZONE);
                    i++;
                }
                if (s.Equals("-axial_deadzone") && i + 1 < length) // -axial_deadzone [decimal]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_CONTROLLER_AXIAL_DEADZONE = OeUtils.TryParseFloat(arg[i + 1], OeConfigFileUser.USER_CONTROLLER_AXIAL_DEADZONE);
                    i++;
                }
                if (s.Equals("-radial_deadzone") && i + 1 < length) // -radial_deadzone [decimal]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_CONTROLLER_RADIAL_DEADZONE = OeUtils.TryParseFloat(arg[i + 1], OeConfigFileUser.USER_CONTROLLER_RADIAL_DEADZONE);
                    i++;
                }
                if (s.Equals("-controller_type") && i + 1 < length) // -controller_type [ID]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_CONTROLLER_TYPE = OeUtils.TryParseInt(arg[i + 1], OeConfigFileUser.USER_CONTROLLER_TYPE);
                    i++;
                }
                if (s.Equals("-rumble_disabled") && i + 1 < length) // -rumble_disabled [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_RUMBLE_DISABLED = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_RUMBLE_DISABLED);
                    i++;
                }
                if (s.Equals("-auto_hide_mouse") && i + 1 < length) // -auto_hide_mouse [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_AUTO_HIDE_MOUSE = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_AUTO_HIDE_MOUSE);
                    i++;
                }
                if (s.Equals("-volume_music") && i + 1 < length) // -volume_music [decimal]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_VOLUME_MUSIC = OeUtils.TryParseFloat(arg[i + 1], OeConfigFileUser.USER_VOLUME_MUSIC);
                    i++;
                }
                if (s.Equals("-volume_sfx") && i + 1 < length) // -volume_sfx [decimal]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_VOLUME_SFX = OeUtils.TryParseFloat(arg[i + 1], OeConfigFileUser.USER_VOLUME_SFX);
                    i++;
                }
                if (s.Equals("-mute_on_focus_loss") && i + 1 < length) // -mute_on_focus_loss [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_MUTE_ON_FOCUS_LOSS = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_MUTE_ON_FOCUS_LOSS);
                    i++;
                }
                if (s.Equals("-window_resizable") && i + 1 < length) // -window_resizable [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_WINDOW_RESIZABLE = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_WINDOW_RESIZABLE);
                    i++;
                }
                if (s.Equals("-pause_on_focus_loss") && i + 1 < length) // -pause_on_focus_loss [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS);
                    i++;
                }
                if (s.Equals("-show_fps") && i + 1 < length) // -show_fps [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_SHOWING_FPS = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_SHOWING_FPS);
                    i++;
                }
                if (s.Equals("-show_in_game_timer") && i + 1 < length) // -show_in_game_timer [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_SHOWING_IN_GAME_TIMER = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_SHOWING_IN_GAME_TIMER);
                    i++;
                }
                if (s.Equals("-screenshake_disabled") && i + 1 < length) // -screenshake_disabled [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_SCREENSHAKE_DISABLED = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_SCREENSHAKE_DISABLED);
                    i++;
                }
                if (s.Equals("-console") && i + 1 < length) // -console [true/false]
                {
                    foundAnArgument = true;
                    OeConfigFileUser.USER_IS_DEVELOPER_CONSOLE_ALLOWED = OeUtils.TryParseBooleanFromBinary(arg[i + 1], OeConfigFileUser.USER_IS_DEVELOPER_CONSOLE_ALLOWED);
                    i++;
                }
                // No value follows this flag, so i is not advanced.
                if (s.Equals("-unsafe")) // -unsafe
                {// Engine will crash if ANY exception occurs, useful for debugging
                    foundAnArgument = true;
                    OeGlobals.IS_EXCEPTION_UNSAFE = true;
                }
                if (s.Equals("-d3d11"))
                {// Force OpenGL backend to use D3D11
                    foundAnArgument = true;
                    // Only on Windows NT platforms are the environment variables set; elsewhere
                    // the flag is accepted and logged but has no effect.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        Environment.SetEnvironmentVariable("FNA_OPENGL_FORCE_ES3", "1");
                        Environment.SetEnvironmentVariable("SDL_OPENGL_ES_DRIVER", "1");
                    }
                }
                if (s.Equals("-difficulty") && i + 1 < length) // -difficulty [ID]
                {// Engine assumes this ID as the default difficulty when you start a run, useful for debugging and TASing
                    foundAnArgument = true;
                    // An unparsable value resets the difficulty to 0 instead of keeping the
                    // earlier one.
                    OeGlobals.DEFAULT_DIFFICULTY = OeUtils.TryParseInt(arg[i + 1], 0);
                    i++;
                }
                if (s.Equals("-borderless"))
                {// Borderless window
                    foundAnArgument = true;
                    OeGlobals.IS_BORDERLESS = true;
                }
                if (s.Equals("-only_controller") && i + 1 < length) // -only_controller [number]
                {// OrangeEngine will only accept this controller as input handling it like it is the 1st controller (for debugging/TASing)
                    foundAnArgument = true;
                    // An unparsable value gives -1 instead of keeping the previous override.
                    OeGlobals.OVERRIDE_ONLY_CONTROLLER = OeUtils.TryParseInt(arg[i + 1], -1);
                    i++;
                }
                if (s.Equals("-disable_service"))
                {// Disables OrangeService
                    foundAnArgument = true;
                    OeGlobals.IS_SERVICE_DISABLED = true;
                }
                if (s.Equals("-reset_achievements"))
                {// Asks the service to reset achievements
                    foundAnArgument = true;
                    OeGlobals.RESET_ACHIEVEMENTS = true;
                }
                if (s.Equals("-debug_strings")) // -debug_strings
                {
                    foundAnArgument = true;
                    OeGlobals.OVERRIDE_FORCE_DEBUG_STRINGS = true;
                }
                if (s.Equals("-test_strings")) // -test_strings
                {
                    foundAnArgument = true;
                    OeGlobals.OVERRIDE_FORCE_TEST_STRINGS = true;
                }
                if (s.Equals("-write_strings")) // -write_strings
                {
                    foundAnArgument = true;
                    OeGlobals.OVERRIDE_FORCE_WRITE_STRINGS = true;
                }
                if (s.Equals("-debug"))
                {// Enables debug mode
                    foundAnArgument = true;
                    OeGlobals.IS_DEBUG = true;
                }
                // The value is not skipped, so it is also checked as a flag on the next pass; a
                // value that starts with a dash and matches a flag name would act as that flag
                // too.
                if (s.Equals("-fna_audio_device_name") && i + 1 < length) // -fna_audio_device_name [STRING]
                {// Allows you to choose which audio device FNA uses
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_AUDIO_DEVICE_NAME", arg[i + 1]);
                }
                if (s.Equals("-fna_audio_disable_sound") && i + 1 < length) // -fna_audio_disable_sound [1]
                {// Completely disables audio
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_AUDIO_DISABLE_SOUND", arg[i + 1]);
                }
                if (s.Equals("-fna_graphics_enable_highdpi") && i + 1 < length) // -fna_graphics_enable_highdpi [1]
                {// Allows FNA to use true virtual pixel resolution instead of black bars when dealing with the cases when games window resolution and true virtual resolution are different
                    //Useful for MacOS High-DPI displays, which will usually have different windowed/fullscreen size compared to the actual virtual resolution
                    foundAnArgument = true;
                    // Environment variables set here only work if FNA reads them later, which is
                    // why parsing happens before the game is created.
                    Environment.SetEnvironmentVariable("FNA_GRAPHICS_ENABLE_HIGHDPI", arg[i + 1]);
                }
                if (s.Equals("-fna_keyboard_use_scancodes") && i + 1 < length) // -fna_keyboard_use_scancodes [1/0]
                {// Allows keyboard inputs to represent inputs generically instead of their localized keycodes
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_KEYBOARD_USE_SCANCODES", arg[i + 1]);
                }
                if (s.Equals("-fna_gamepad_num_gamepads") && i + 1 < length) // -fna_gamepad_num_gamepads [NUMBER]
                {// Sets the number of gamepads FNA handles
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_GAMEPAD_NUM_GAMEPADS", arg[i + 1]);
                }
                // This may overwrite the "1" set at the start of Run, because argument parsing
                // happens after that default is set.
                if (s.Equals("-fna_song_disable_threads") && i + 1 < length) // -fna_song_disable_threads [1]
                {// Makes FNA update the music on the main thread instead of a separate thread
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_SONG_DISABLE_THREADS", arg[i + 1]);
                }
                if (s.Equals("-fna_opengl_disable_lateswaptear") && i + 1 < length) // -fna_opengl_disable_lateswaptear [1]
                {
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_OPENGL_DISABLE_LATESWAPTEAR", arg[i + 1]);
                }
                if (s.Equals("-fna_opengl_backbuffer_scale_nearest") && i + 1 < length) // -fna_opengl_backbuffer_scale_nearest [1/0]
                {
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_OPENGL_BACKBUFFER_SCALE_NEAREST", arg[i + 1]);
                }
                if (s.Equals("-fna_opengl_force_es3") && i + 1 < length) // -fna_opengl_force_es3 [1/0]
                {
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_OPENGL_FORCE_ES3", arg[i + 1]);
                }
                if (s.Equals("-fna_opengl_force_core_profile") && i + 1 < length) // -fna_opengl_force_core_profile [1/0]
                {
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_OPENGL_FORCE_CORE_PROFILE", arg[i + 1]);
                }
                if (s.Equals("-fna_opengl_force_compatibility_profile") && i + 1 < length) // -fna_opengl_force_compatibility_profile [1]
                {
                    foundAnArgument = true;
                    Environment.SetEnvironmentVariable("FNA_OPENGL_FORCE_COMPATIBILITY_PROFILE", arg[i + 1]);
                }
                // Only the flag name is logged, not its values.
                if (foundAnArgument)
                {//Logs debug info when you enable certain flags, for informational and debugging purposes
                    OeConsole.LogMessage(s);
                }
            }
        }

        /// <summary>
        /// Creates each folder of the ./data/ tree that is missing.
        /// </summary>
        private static void CreateDirectories()
        {
            //Create default directories
            OeGlobals.CreateDirectory("./data/");
            OeGlobals.CreateDirectory("./data/tunings/");
            OeGlobals.CreateDirectory("./data/animtile/");
            OeGlobals.CreateDirectory("./data/aud/");
            OeGlobals.CreateDirectory("./data/aud/music/");
            OeGlobals.CreateDirectory("./data/aud/sfx/");
            OeGlobals.CreateDirectory("./data/aud/Win/");
            OeGlobals.CreateDirectory("./data/fonts/");
            OeGlobals.CreateDirectory("./data/gfx/");
            OeGlobals.CreateDirectory("./data/gfx/special/");
            OeGlobals.CreateDirectory("./data/gfx/game/");
            OeGlobals.CreateDirectory("./data/gfx/tilesets/");
            OeGlobals.CreateDirectory("./data/gfx/generated_game/");
            // The doubled slash resolves to the same folder on the usual file systems.
            OeGlobals.CreateDirectory("./data/gfx/generated_tilesets//");
            OeGlobals.CreateDirectory("./data/lvl/");
            OeGlobals.CreateDirectory("./data/misc/");
            OeGlobals.CreateDirectory("./data/particles/");
            OeGlobals.CreateDirectory("./data/props/");
            OeGlobals.CreateDirectory("./data/things/");
            OeGlobals.CreateDirectory("./data/movies/");

        }

    }
}
