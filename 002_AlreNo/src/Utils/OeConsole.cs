/*
 * An in-game developer console combined with a static logger shared by the whole game. Every Log
 * overload goes through Helper, which echoes the line to the system console and appends it both to
 * the on-screen log and to a write buffer. Save flushes that buffer to log.txt and empties it.
 * Each frame, Update toggles the console on tilde and handles scrolling. In debug builds, Poll
 * collects typed text and on Enter either prints the command list or passes the upper-cased line
 * to Parse. DrawHud paints the log and the input line while the console is open.
 */
#region Using Statements
using System;
using System.Text;
using System.IO;
using Microsoft.Xna.Framework;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;
#endregion
namespace AlreNo.Utils
{
	public class OeConsole
	{
		//TAGS
		private const String TAG_MESSAGE = "MESSAGE";
		private const String TAG_WARNING = "WARNING";
		private const String TAG_ERROR = "ERROR";
		private const String TAG_DEBUG = "DEBUG";
		//COMMANDS
		private const int COMMAND_SAVE_CONFIG_FILE = 0;
		private const int COMMAND_SAVE_CONFIG_FILE_USER = 1;
		private const int COMMAND_SET_VSYNC = 2;
		private const int COMMAND_SET_FULLSCREEN = 3;
		private const int COMMAND_CHANGE_MAP = 4;
		private const int COMMAND_FIXED_TIME_STEP = 5;
		//MODES
		public const int MODE_NONE = 0;
		public const int MODE_QUARTER = 1;
		public const int MODE_HALF = 2;
		public const int MODE_FULL = 3;
		//CLASS
		private static OeList<String> _mDisplayLog;
		/// <summary>
		/// Lines not yet written to the log file; each Save empties it.
		/// </summary>
		private static OeList<String> _mWrittenLog;
		private OeGame _mGame;
		/// <summary>
		/// Scroll offset, kept at zero or below: 0 shows the newest line, and -n starts n entries
		/// older.
		/// </summary>
		private int _mPosition;
		/// <summary>
		/// Set by the first Save, so the size check and the timestamp header happen once per
		/// process.
		/// </summary>
		private static bool _mHasSaved;
		private static int _mMode;
		private static StringBuilder _mText;
		/// <summary>
		/// Command names indexed by the COMMAND_ constants. _mCommandsUpper holds the same names
		/// upper-cased, because Parse compares them against upper-cased input.
		/// </summary>
		private String[] _mCommands;
		private String[] _mCommandsUpper;

		static OeConsole()
		{
			_mDisplayLog = new OeList<String>(1000);
			_mWrittenLog = new OeList<String>(100);
		}

		public Boolean IsPresent { get { return _mMode != MODE_NONE; } }

		public OeConsole(OeGame game)
		{
			_mGame = game;
			//
			_mCommands = new String[6];
			_mCommands[COMMAND_SAVE_CONFIG_FILE] = "saveConfigFile";
			_mCommands[COMMAND_SAVE_CONFIG_FILE_USER] = "saveConfigFileUser";
			_mCommands[COMMAND_SET_VSYNC] = "vsync";
			_mCommands[COMMAND_SET_FULLSCREEN] = "fullscreen";
			_mCommands[COMMAND_CHANGE_MAP] = "map";
			_mCommands[COMMAND_FIXED_TIME_STEP] = "fixedTimeStep";
			_mCommandsUpper = new String[_mCommands.Length];
			for (var i = 0; i < _mCommands.Length; i++)
			{
				_mCommandsUpper[i] = _mCommands[i].ToUpperInvariant();
			}
			//
			_mText = new StringBuilder();
		}
		public void Update()
		{
			if (OeConfigFileUser.USER_IS_DEVELOPER_CONSOLE_ALLOWED || OeGlobals.IS_DEBUG)
			{
				if (OeInput.KEY_TILDE.IsTapped())
				{
					if (_mMode == MODE_NONE)
					{
						_mMode = MODE_FULL;
					}
					else
					{
						CloseConsole();
					}
				}
			}
			if (!IsPresent) return;
			Poll();
			var speed = 5;
			if (OeInput.KEY_HOME.IsTapped())
			{
				_mPosition = -_mDisplayLog.Count + 20;
			}
			else if (OeInput.KEY_END.IsTapped())
			{
				_mPosition = 0;
			}
			else if (OeInput.KEY_PAGE_UP.IsTapped())
			{
				_mPosition = _mPosition - 10;
			}
			else if (OeInput.KEY_PAGE_DOWN.IsTapped())
			{
				_mPosition = _mPosition + 10;
			}
			else if (OeInput.KEY_UP.GetTimeHeld() % speed == 1)
			{
				_mPosition--;
			}
			else if (OeInput.KEY_DOWN.GetTimeHeld() % speed == 1)
			{
				_mPosition++;
			}
			// Only the newest end is clamped here; offsets below the oldest line are clamped later
			// in DrawHud.
			if (_mPosition > 0)
			{
				_mPosition = 0;
			}

		}
		private void Poll()
		{
			// Text entry and commands work only in debug builds, even when the user setting allows
			// the console to open.
			if (!OeGlobals.IS_DEBUG) return;
			OeInput.Instance().PollText(_mText);
			if (_mText.Length > 0 && OeInput.KEY_ENTER.IsTapped())
			{
				var command = _mText.ToString();
				Log(command);
				if (command.ToUpperInvariant().Equals("HELP"))
				{
					Log("Available Commands:");
					var commandList = "";
					for (var i = 0; i < _mCommands.Length; i++)
					{
						commandList += "{" + _mCommands[i] + "}";
						if (i < _mCommands.Length - 1)
						{
							// Breaks the line after index 3, so the six commands print as four on
							// the first line and two on the second.
							if (i > 0 && i % 3 == 0)
							{
								commandList += "\n";
							}
							else
							{
								commandList += " ";
							}
						}
					}
					Log(commandList);
				}
				else
				{
					Parse(command.ToUpperInvariant());
				}
				_mText.Clear();
			}
		}
		private void Parse(String upperCommand)
		{
			var stuff = upperCommand.Split(' ');
			var command = stuff[0];
			// Every entered line, whether a known command or not, goes to the map manager first as
			// upper-cased words.
			_mGame.GetMapManager().ConsoleTick(stuff);
			for (int i = 0, l = _mCommandsUpper.Length; i < l; i++)
			{
				var cmd = _mCommandsUpper[i];
				if (command.Equals(cmd))
				{
					switch (i)
					{
						case COMMAND_SAVE_CONFIG_FILE:
							OeConfigFile.Save();
							break;
						case COMMAND_SAVE_CONFIG_FILE_USER:
							OeConfigFileUser.Save();
							break;
						case COMMAND_SET_VSYNC:
							// Commands that take an argument do nothing when only one word was
							// entered.
							if (stuff.Length >= 2)
							{
								OeGame.IsVsync = OeUtils.TryParseBooleanFromBinary(stuff[1]);
								OeGame.ApplyGraphicsChanges();
							}
							break;
						case COMMAND_SET_FULLSCREEN:
							if (stuff.Length >= 2)
							{
								OeGame.IsFullScreen = OeUtils.TryParseBooleanFromBinary(stuff[1]);
								OeGame.ApplyGraphicsChanges();
							}
							break;
						case COMMAND_CHANGE_MAP:
							if (stuff.Length >= 2)
							{
								_mGame.GetMapManager().SetupLoadMap(stuff[1], stuff);
								// Closes the console once the map load has been set up.
								CloseConsole();
							}
							break;
						case COMMAND_FIXED_TIME_STEP:
							if (stuff.Length >= 2)
							{
								OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED = OeUtils.TryParseBooleanFromBinary(stuff[1]);
								OeConfigFileUser.ReportIsFixedTimeStep();
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// Static, so any code can hide the console; it also discards any unsent input text.
		/// </summary>
		public static void CloseConsole()
		{
			_mMode = MODE_NONE;
			_mText.Clear();
		}
		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			if (IsPresent)
			{
				var width = OeGame.WindowClientBoundsWidth;
				var divisor = -1;
				if (_mMode == MODE_QUARTER)
				{
					divisor = 2;
				}
				else if (_mMode == MODE_HALF)
				{
					divisor = 2;
				}
				else if (_mMode == MODE_FULL)
				{
					divisor = 2;
				}
				// Every open mode sets the divisor to 2, so the panel covers the top half of the
				// window.
				var height = OeGame.WindowClientBoundsHeight/divisor;
				OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLACK, 1f, 0, 0, width, height, 0f, false);
				var len = _mDisplayLog.Count - 1;
				// Newest visible line: len plus the negative scroll offset, clamped into 0..len;
				// with an empty log start is -1 and the loop draws nothing.
				var start = OeMath.Min(OeMath.Max((len + _mPosition), 0), len);
				// Draws at most 31 lines, from start back to start-30. Each line sits 16 pixels
				// above the previous one, and the first sits above the input line at height-8.
				var limit = OeMath.Max((start - 30), 0);
				var index = 0;
				for (var i = start; i >= limit; i--)
				{
					spriteBatch.DrawString("editor", _mDisplayLog[i], OeColor.WHITE, 1f, 0, (height - ((index*16) + 8 + 16)), OeAlign.LEFT, OeAlign.CENTER);
					index++;
				}
				//
				spriteBatch.DrawString("editor", _mText.ToString(), OeColor.WHITE, 1f, 0, (height - ((0) + 8)), OeAlign.LEFT, OeAlign.CENTER);
			}
		}
		public static void Log(String message)
		{
			Helper(message);
		}
		public static void LogMessage(String message)
		{
			Log(TAG_MESSAGE, message);
		}
		public static void LogWarning(String message)
		{
			Log(TAG_WARNING, message);
		}
		public static void LogError(String message)
		{
			Log(TAG_ERROR, message);
		}
		public static void LogDebug(String message)
		{
			Log(TAG_DEBUG, message);
		}
		public static void Log(String tag, String message)
		{
			Helper(tag + " : " + message);
		}
		public static void Log(Exception e)
		{
			Helper("Exception : " + e.ToString());
		}
		private static void Helper(String str)
		{
			SystemConsoleWriteLine(str);
			_mDisplayLog.Add(str);
			_mWrittenLog.Add(str);
		}
		public static void SystemConsoleWriteLine(String str)
		{
			System.Console.WriteLine(str);
		}
		public static void Save(bool finalSave)
		{
			var logFileInfo = OeGlobals.CreateFileHandle(OeGlobals.SAVE_DIRECTORY + "log.txt");
			var append = true;
			// Only on the first save of a run, a log file larger than 10,000,000 bytes is
			// overwritten instead of appended to.
			if (!_mHasSaved && logFileInfo.Exists && logFileInfo.Length > 10000000)
			{
				append = false;
			}
			var stream = new StreamWriter(logFileInfo.FullName, append);
			if (!_mHasSaved)
			{
				// Timestamp header marking where this run's entries begin.
				stream.WriteLine(DateTime.Now);
				_mHasSaved = true;
			}
			for (var i = 0; i < _mWrittenLog.Count; i++)
			{
				stream.WriteLine(_mWrittenLog[i]);
			}
			if (finalSave)
			{
				stream.WriteLine(TAG_MESSAGE + " : Game has exited");
			}
			stream.Close();
			// Emptied so the next Save writes only newer lines; the display log still keeps them.
			_mWrittenLog.Clear();
		}
	}
}
