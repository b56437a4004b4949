/*
 * Provides the shared base for on-screen menu entries: it turns an integer action code plus two
 * string arguments into a change to a user setting, a sound-test step or a navigation step, and
 * turns the same code back into the value text the menu shows. Input arrives through Do_Action,
 * which calls the subclass hook WidgetAction and then HandleSelection to move the cursor; actions
 * run through DoAction, which then hands off to the DoActionHelper override. Selection and input
 * blocking live in static fields shared by every widget: SELECTED_ID holds the one selected id,
 * and mBlockedId holds a level frame count that stops further input in that frame. Most setting
 * changes write straight to OeConfigFileUser and save at once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Core;
using AlreNo.Collections;

namespace AlreNo.Thing
{
	/// <summary>
	/// Subclasses add their own actions and labels by overriding DoActionHelper, GetTextHelper and
	/// WidgetAction; the base switch statements only cover the codes declared here.
	/// </summary>
	public abstract class OeThingMenuWidget : OeThing
	{
	    /// <summary>
	    /// Direction codes. Only UP, RIGHT, DOWN and LEFT are handled by the selection and stepping
	    /// code in this class, and stepping methods treat UP (zero) as a cycling press rather than
	    /// a step.
	    /// </summary>
	    public const int DIRECTION_UP   	= 0x00;
		public const int DIRECTION_RIGHT    = 0x01;
		public const int DIRECTION_DOWN     = 0x02;
		public const int DIRECTION_LEFT     = 0x03;
		public const int DIRECTION_UPRIGHT  = 0x04;
		public const int DIRECTION_DOWNRIGHT= 0x05;
		public const int DIRECTION_DOWNLEFT = 0x06;
		public const int DIRECTION_UPLEFT   = 0x07;
		
		/// <summary>
		/// Action codes grouped by range: zero and below navigate, 0x64 starts video, 0xC8 sound,
		/// 0x012C input and 0x0190 game options. GetText and DoAction both switch on these values,
		/// so a new code needs a case in each, or in the helper overrides.
		/// </summary>
		public const int ACTION_GO_TO_ANCHOR 			= -0x01;
		public const int ACTION_LOAD_LEVEL   			= 0x00;
		public const int ACTION_RESUME_GAME				= 0x02;
		public const int ACTION_EXIT_GAME				= 0x03;
		public const int ACTION_GO_BACK_ONE_ANCHOR		= 0x04;
		public const int ACTION_LOAD_SAVE_SLOT			= 0x05;
		
		public const int VIDEO_FULLSCREEN_TOGGLE 				= 0x64;
		public const int VIDEO_VSYNC_TOGGLE      				= 0x65;
		public const int VIDEO_SHOW_FPS_TOGGLE    				= 0x66;
		public const int VIDEO_DRAW_MODE_TOGGLE   				= 0x67;
		public const int VIDEO_REFRESH_SYNC_TOGGLE				= 0x68;
		public const int VIDEO_CHANGE_WINDOW_SIZE_MULTIPLE		= 0x69;
		public const int VIDEO_APPLY_WINDOW_SIZE_MULTIPLE		= 0x6A;
		public const int VIDEO_FIXED_TIME_STEP					= 0x6B;
		public const int VIDEO_SHOW_IN_GAME_TIMER_TOGGLE		= 0x6C;
		public const int VIDEO_INTERNAL_RESOLUTION_MULTIPLE_TOGGLE = 0x6D;
		public const int VIDEO_LINEAR_FILTER_TOGGLE				= 0x6E;
		
		public const int SOUND_SFX_VOLUME_TOGGLE  				= 0xC8;
		public const int SOUND_MUSIC_VOLUME_TOGGLE				= 0xC9;
		public const int SOUND_MUTE_ON_FOCUS_LOSS_TOGGLE		= 0xCA;
		public const int SOUND_STOP_SOUND_TEST_MUSIC			= 0xCB;
		public const int SOUND_CHANGE_SOUND_TEST_MUSIC			= 0xCC;
		public const int SOUND_CHANGE_SOUND_TEST_SFX			= 0xCD;
		public const int SOUND_PLAY_SOUND_TEST_MUSIC			= 0xCE;
		public const int SOUND_PLAY_SOUND_TEST_SFX				= 0xCF;
		public const int SOUND_STOP_SOUND_TEST_SFX				= 0xD0;
		
		public const int INPUT_CONTROLLER_TYPE_TOGGLE 			= 0x012C;
		public const int INPUT_RUMBLE_TOGGLE					= 0x012D;
		public const int INPUT_DEADZONE_TOGGLE					= 0x012E;
		public const int INPUT_RESET_BINDING					= 0x012F;
		public const int INPUT_BIND_ACTION						= 0x0130;
		
		public const int GAME_BORDER_TOGGLE						= 0x0190;
		public const int GAME_BORDER_FRAME						= 0x0191;
		public const int GAME_PAUSE_ON_FOCUS_LOSS_TOGGLE		= 0x0192;
		public const int GAME_IS_SCREENSHAKE_DISABLED			= 0x0193;
		
		/// <summary>
		/// Next id to hand out in Do_JustStarted; each widget takes the current value and
		/// increments it.
		/// </summary>
		public static  int ID_COUNTER = 0;
		/// <summary>
		/// Id of the single selected widget across all instances; -1 means no widget is selected.
		/// </summary>
		public static int SELECTED_ID = -1;
		            /// <summary>
		            /// This widget's id from ID_COUNTER; IsSelected compares it with SELECTED_ID.
		            /// </summary>
		            int mMyId;
		/// <summary>
		/// Starts false, so a widget is skipped by SelectClosestMenuObject and ignores Select until
		/// SetAsSelectable is called.
		/// </summary>
		bool _mIsSelectable;
		
		/// <summary>
		/// When true, HandleSelection ignores a left tap on this widget.
		/// </summary>
		public bool mPermDisableLeft = false;
		
		public bool mPermDisableRight = false;
		
		/// <summary>
		/// Level frame count recorded by Block; shared by all widgets, so one widget blocking stops
		/// every widget's input for the rest of that frame.
		/// </summary>
		public static int mBlockedId;
		
		/// <summary>
		/// Indexes into _mSoundList and _mMusicList for the sound test; static, so the chosen entry
		/// is kept across widgets and menus.
		/// </summary>
		static int _mSoundTestCurrentSound = 0;
		static int _mSoundTestCurrentMusic = 0;
		
		/// <summary>
		/// Pending window size multiple edited by VideoChangeWindowSizeMultiple and shown by
		/// GetChangeWindowSizeMultipleString; it only reaches the config when
		/// VideoApplyWindowSizeMultiple runs.
		/// </summary>
		protected static int _mTempWindowSizeMultiple;
		
		/// <summary>
		/// Key/value pairs for the sound test: mKey is the text shown, mValue the name passed to
		/// the audio manager.
		/// </summary>
		static OeList<OeStringPair> _mMusicList;
		
		static OeList<OeStringPair> _mSoundList;
		
		/// <summary>
		/// Runs once before the type is first used, so both lists are filled a single time and
		/// shared by all widgets.
		/// </summary>
		static OeThingMenuWidget ()
		{
			_mMusicList = new OeList<OeStringPair> ();
			
			_mSoundList = new OeList<OeStringPair> ();
			
			OeGame.GameHelper.SetupMusicAndSfxList (_mMusicList, _mSoundList);
		}
		
		public OeThingMenuWidget ()
		{
		}
		
		public override void Do_DrawHud (OeSpriteBatch spriteBatch)
		{
		}
		
		public void SoundStopSoundTestMusic ()
		{
			OeAudioManager.Instance ().StopMusic ();
		}
		
		/// <summary>
		/// Steps the music index by one and clamps it to the list bounds without wrapping; with
		/// five entries, RIGHT at index 4 gives 5, which is clamped back to 4. Any direction other
		/// than RIGHT steps down.
		/// </summary>
		public void SoundChangeSoundTextMusic (int direction)
		{
			if (direction == OeThingMenuWidget.DIRECTION_RIGHT) {
				_mSoundTestCurrentMusic++;
			} else {
				_mSoundTestCurrentMusic--;
			}
			
			if (_mSoundTestCurrentMusic > _mMusicList.Count - 1) {
				_mSoundTestCurrentMusic = _mMusicList.Count - 1;
			}
			
			if (_mSoundTestCurrentMusic < 0) {
				_mSoundTestCurrentMusic = 0;
			}
		}
		
		/// <summary>
		/// Same stepping and clamping as the music version, applied to the sound-effect index.
		/// </summary>
		public void SoundChangeSoundTextSfx (int direction)
		{
			if (direction == OeThingMenuWidget.DIRECTION_RIGHT) {
				_mSoundTestCurrentSound++;
			} else {
				_mSoundTestCurrentSound--;
			}
			
			if (_mSoundTestCurrentSound > _mSoundList.Count - 1) {
				_mSoundTestCurrentSound = _mSoundList.Count - 1;
			}
			
			if (_mSoundTestCurrentSound < 0) {
				_mSoundTestCurrentSound = 0;
			}
		}
		
		public void SoundPlaySoundTestSfx ()
		{
			OeAudioManager.Instance ().PlaySound (_mSoundList [_mSoundTestCurrentSound].mValue);
		}
		
		public void SoundPlaySoundTestMusic ()
		{
			// Plays the selected music track by its value name, passing true for both flags of
			// PlayMusic.
			OeAudioManager.Instance ().PlayMusic (_mMusicList [_mSoundTestCurrentMusic].mValue, true, true);
		}
				
		/// <summary>
		/// Draws the caption at the widget position in red while selected and in blue otherwise;
		/// the delta argument is not used.
		/// </summary>
		public void DrawText (OeSpriteBatch spriteBatch, double delta, string strToDraw)
		{
			spriteBatch.DrawString ("game",
				strToDraw,
				(IsSelected () ? OeColor.RED : OeColor.BLUE),
				1f,
				Get_X (),
				Get_Y ());
		}
		
		/// <summary>
		/// data1 names the input action whose glyph is drawn and data2 is parsed to an int and
		/// passed as the first argument of the action's DrawGlyph; each centering flag also picks
		/// the matching alignment.
		/// </summary>
		public void DrawGlyph (OeSpriteBatch spriteBatch, string data1, string data2, bool isCenteredX, bool isCenteredY, OeColor color)
		{
		    OeInput.Instance ().GetPlayer (0).GetAction (data1).DrawGlyph (OeUtils.ParseInt (data2), spriteBatch, 1f, OeConfigFile.ENGINE_DEFAULT_MENU_FONT, color, isCenteredX, isCenteredY, OeAlign.ToAlign (isCenteredX), OeAlign.ToAlign (isCenteredY), (int)Get_X (), (int)Get_Y ());
		}
		
		public string GetCurrentSoundTestMusic ()
		{
			return _mMusicList [_mSoundTestCurrentMusic].mKey;
		}
		
		public string GetCurrentSoundTestSfx ()
		{
			return _mSoundList [_mSoundTestCurrentSound].mKey;
		}
		
		/// <summary>
		/// Builds the value text for a setting, such as "&lt;ON&gt;" or "&lt;0.5&gt;". Codes that
		/// match no case, and cases that set no text (for example a draw mode outside 0 to 2),
		/// leave the string empty and fall through to GetTextHelper.
		/// </summary>
		public string GetText (int action, string data1, string data2)
		{
			string strReturn = "";
			
			switch (action) {
			case VIDEO_FULLSCREEN_TOGGLE:
				{
					strReturn = StringHelperBool (OeConfigFileUser.USER_IS_FULLSCREEN);
				}
				break;
				
			case VIDEO_VSYNC_TOGGLE:
				{
					strReturn = StringHelperBool (OeConfigFileUser.USER_IS_VSYNC);
				}
				break;
				
			case VIDEO_FIXED_TIME_STEP:
				{
					// Fixed time step is shown as "<60>" when enabled and "<Variable>" otherwise.
					strReturn = (OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED ? "<60>" : "<Variable>");
				}
				break;
				
			case VIDEO_SHOW_FPS_TOGGLE:
				{
					strReturn = StringHelperBool (OeConfigFileUser.USER_IS_SHOWING_FPS);
				}
				break;
				
			case VIDEO_SHOW_IN_GAME_TIMER_TOGGLE:
				{
					strReturn = StringHelperBool (OeConfigFileUser.USER_IS_SHOWING_IN_GAME_TIMER);
				}
				break;
				
			case VIDEO_DRAW_MODE_TOGGLE:
				{
				    switch (OeConfigFileUser.USER_DRAW_MODE)
				    {
				        case 0:
				        {
				            strReturn = OeStrings.Get("<Aspect Ratio>");
				        } break;
				        
				        case 1:
				        {
				            strReturn = OeStrings.Get("<Perfect>");
				        } break;
				        
				       	case 2:
				        {
				            strReturn = OeStrings.Get("<Stretch>");
				        } break;
				        
				    }
				}
				break;
				
			case VIDEO_CHANGE_WINDOW_SIZE_MULTIPLE:
				{
					strReturn = GetChangeWindowSizeMultipleString ();
				}
				break;
				
			case VIDEO_INTERNAL_RESOLUTION_MULTIPLE_TOGGLE:
			    {
			        strReturn = GetInternalResolutionMultipleString ();
			    }
			    break;
			    
			    case VIDEO_LINEAR_FILTER_TOGGLE:
			    {
			        strReturn = StringHelperBool (OeConfigFileUser.USER_IS_LINEAR_FILTER_ALLOWED);
			    }
			    break;
				
			case SOUND_CHANGE_SOUND_TEST_MUSIC:
				{
					strReturn = GetCurrentSoundTestMusic ();
				}
				break;
				
			case SOUND_CHANGE_SOUND_TEST_SFX:
				{
					strReturn = GetCurrentSoundTestSfx ();
				}
				break;
				
			case SOUND_SFX_VOLUME_TOGGLE:
				{
					strReturn = StringHelperFloat (OeConfigFileUser.USER_VOLUME_SFX);
				}
				break;
				
			case SOUND_MUSIC_VOLUME_TOGGLE:
				{
					strReturn = StringHelperFloat (OeConfigFileUser.USER_VOLUME_MUSIC);
				}
				break;
				
			// The config stores rumble as disabled, so the value is negated to show ON while
			// rumble is active; the screenshake case below works the same way.
			case INPUT_RUMBLE_TOGGLE:
				{
					strReturn = StringHelperBool (!OeConfigFileUser.USER_IS_RUMBLE_DISABLED);
				}
				break;
				
			case INPUT_DEADZONE_TOGGLE:
				{
					strReturn = StringHelperFloat (OeConfigFileUser.USER_CONTROLLER_RADIAL_DEADZONE);
				}
				break;
				
			case SOUND_MUTE_ON_FOCUS_LOSS_TOGGLE:
				{
					strReturn = StringHelperBool (OeConfigFileUser.USER_IS_MUTE_ON_FOCUS_LOSS);
				}
				break;
				
			case GAME_PAUSE_ON_FOCUS_LOSS_TOGGLE:
				{
					strReturn = StringHelperBool (OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS);
				}
				break;
				
			case GAME_IS_SCREENSHAKE_DISABLED:
				{
					strReturn = StringHelperBool (!OeConfigFileUser.USER_IS_SCREENSHAKE_DISABLED);
				}
				break;
				
			case GAME_BORDER_TOGGLE:
			    {
			        strReturn = StringHelperBorder (OeConfigFileUser.USER_BORDER_TYPE);
			    }
			    break;
			    
			    case INPUT_CONTROLLER_TYPE_TOGGLE:
			    {
			        switch (OeConfigFileUser.USER_CONTROLLER_TYPE)
			        {
			            case 0:
			            {
			                strReturn = OeStrings.Get ("<XONE>");
			            } break;
			            
			            case 1:
			            {
			                strReturn = OeStrings.Get ("<PS4>");
			            } break;
			            
			            default:
			            {
			                strReturn = "?";
			            } break;
			        }
			    }
			    break;
			    
			    case GAME_BORDER_FRAME:
			    {
			        strReturn = StringHelperBool (OeConfigFileUser.USER_IS_BORDER_FRAME_ON);
			    }
			    break;
			} //End Switch
			
			// An empty result means no case here produced text, so a subclass gets the chance to
			// supply it.
			if (strReturn.Equals(""))
			{
				return GetTextHelper (action, data1, data2);
			}
				
			return strReturn;
		}
		
		/// <summary>
		/// Shows the pending multiple and the window size it gives; with a 320x180 internal render
		/// size and a multiple of 3 this yields "&lt;3x: 960x540&gt;".
		/// </summary>
		protected string GetChangeWindowSizeMultipleString ()
		{
			return "<" + _mTempWindowSizeMultiple + "x: " + (OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH * _mTempWindowSizeMultiple) + "x" + (OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT * _mTempWindowSizeMultiple) + ">";
		}
		
		/// <summary>
		/// A stored multiple of 0 or below means automatic, shown with the scale
		/// OeGame.GetRenderTargetScale returns; a positive value is shown as is, e.g. 2 at 320x180
		/// gives "&lt;2x: 640x360&gt;".
		/// </summary>
		protected string GetInternalResolutionMultipleString ()
		{
		    int irm = OeConfigFileUser.USER_INTERNAL_RESOLUTION_MULTIPLE;
			string strReturn = null;
			if (irm > 0)
			{
				strReturn = "<" + irm + "x: " + (OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH * irm) + "x" + (OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT * irm) + ">";
			}
			else
			{
				irm = OeGame.GetRenderTargetScale ();
				strReturn = "<Auto " + irm  + "x: " + (OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH * irm) + "x" + (OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT * irm) + ">";
			}
				
		    return strReturn; 
		}
		
		public virtual string GetTextHelper (int action, string data1, string data2)
		{
		    return "";
		}
		
		/// <summary>
		/// Menu presses that are not slider drags come through here; -1 is the sentinel meaning no
		/// slider value.
		/// </summary>
		public int DoAction (int direction, int action, string data1, string data2)
		{
			return DoAction (direction, action, data1, data2, -1f);
		}
		
		/// <summary>
		/// Plays feedback, blocks further input this frame, runs the matching built-in action, then
		/// returns DoActionHelper's result. The two volume cases return early with +1, -1 or 0 for
		/// a slider move, so DoActionHelper is not called for them.
		/// </summary>
		public int DoAction (int direction, int action, string data1, string data2, float sliderData)
		{
			if (action != OeThingMenuWidget.ACTION_GO_BACK_ONE_ANCHOR)
			{
				// Select plays only for button presses, not slider drags; the sfx-test play action
				// is exempt so its own test sound plays alone. Going back plays the deny sound
				// instead.
				if (sliderData == -1f && action != OeThingMenuWidget.SOUND_PLAY_SOUND_TEST_SFX)
				{
					PlayMenuSoundSelect ();
				}
			} else {
				PlayMenuSoundDeny ();
			}
			
			// Blocking before the switch means Do_Action on every widget returns early for the
			// rest of this frame, so one press cannot also trigger navigation or a second widget.
			Block ();
				
			switch (action) {
			case ACTION_GO_TO_ANCHOR:
				{
					ActionGoToAnchor (data1);
				}
				break;
				
			case ACTION_LOAD_LEVEL:
				{
					ActionLoadLevel (data1);
				}
				break;
				
			case ACTION_RESUME_GAME:
				{
					ActionResumeGame ();
				}
				break;
				
			case ACTION_EXIT_GAME: 
				{
					ActionExitGame ();
				}
				break;
				
			case ACTION_GO_BACK_ONE_ANCHOR:
				{
					ActionGoBack ();
				}
				break;
				
			case ACTION_LOAD_SAVE_SLOT:
				{
					ActionLoadSaveSlot (data1, data2);
				}
				break;
				
			case VIDEO_FULLSCREEN_TOGGLE:
				{
					VideoFullscreenToggle ();
				}
				break;
				
			case VIDEO_VSYNC_TOGGLE:
				{
					VideoVsyncToggle ();
				}
				break;
				
			case VIDEO_SHOW_FPS_TOGGLE:
				{
					VideoShowFpsToggle ();
				}
				break;
				
			case VIDEO_SHOW_IN_GAME_TIMER_TOGGLE:
				{
					VideoShowInGameTimerToggle ();
				}
				break;
				
			case VIDEO_DRAW_MODE_TOGGLE:
				{
					VideoDrawModeToggle ();
				}
				break;
				
			case VIDEO_REFRESH_SYNC_TOGGLE:
				{
					VideoRefreshSyncToggle ();
				}
				break;
					
			case VIDEO_APPLY_WINDOW_SIZE_MULTIPLE:
				{
					VideoApplyWindowSizeMultiple ();
				}
				break;
				
			case VIDEO_CHANGE_WINDOW_SIZE_MULTIPLE:
				{
					VideoChangeWindowSizeMultiple (direction, sliderData);
				}
				break;
				
			case VIDEO_FIXED_TIME_STEP:
				{
					VideoFixedTimeStep ();
				}
				break;
				
			case VIDEO_INTERNAL_RESOLUTION_MULTIPLE_TOGGLE:
			    {
			        VideoInternalResolutionMultipleToggle (direction, sliderData);
			    }
			    break;
			    
			    case VIDEO_LINEAR_FILTER_TOGGLE:
			    {
			        VideoLinearFilterToggle ();
			    }
			    break;
			    
				case SOUND_SFX_VOLUME_TOGGLE:
				{
				    return SoundSfxVolumeToggle (direction, sliderData);
				}
				
				case SOUND_MUSIC_VOLUME_TOGGLE:
				{
					return SoundMusicVolumeToggle (direction, sliderData);
				}
			
				case SOUND_MUTE_ON_FOCUS_LOSS_TOGGLE:
				{
					SoundMuteOnFocusToggle ();
				}
				break;
				
				case SOUND_STOP_SOUND_TEST_SFX:
				{
					SoundStopSoundTestSfx ();
				}
				break;
				
				case SOUND_STOP_SOUND_TEST_MUSIC:
				{
					SoundStopSoundTestMusic ();
				}
				break;
				
				case SOUND_CHANGE_SOUND_TEST_MUSIC:
				{
					SoundChangeSoundTextMusic (direction);
				}
				break;
				
				case SOUND_CHANGE_SOUND_TEST_SFX:
				{
					SoundChangeSoundTextSfx (direction);
				}
				break;
				
				case SOUND_PLAY_SOUND_TEST_MUSIC:
				{
					SoundPlaySoundTestMusic ();
				}
				break;
				
				case SOUND_PLAY_SOUND_TEST_SFX:
				{
					SoundPlaySoundTestSfx ();
				}
				break;
				
				case INPUT_BIND_ACTION:
				{
					InputBindAction (data1, data2);
				}
				break;
				
				case INPUT_RUMBLE_TOGGLE:
				{
					InputRumbleToggle ();
				}
				break;
				
				case INPUT_RESET_BINDING:
				{
					InputResetBindings ();
				}
				break;
				
				case INPUT_DEADZONE_TOGGLE:
				{
					InputDeadzoneToggle ();
				}
				break;
				
				case INPUT_CONTROLLER_TYPE_TOGGLE:
				{
					InputControllerTypeToggle ();
				}
				break;
				
				case GAME_PAUSE_ON_FOCUS_LOSS_TOGGLE:
				{
					GamePauseOnFocusToggle ();
				}
				break;
				
				case GAME_BORDER_TOGGLE:
				{
					GameBorderToggle ();
				}
				break;
				
				case GAME_BORDER_FRAME:
				{
					GameBorderFrameToggle ();
				}
				break;
				
				case GAME_IS_SCREENSHAKE_DISABLED:
				{
					GameScreenshakeToggle ();
				}
				break;
			} //End switch
			return DoActionHelper (direction, action, data1, data2, sliderData);
		}
		
		public void SoundStopSoundTestSfx ()
		{
			OeAudioManager.Instance ().StopAllSounds ();
		}
		
		public virtual int DoActionHelper (int direction, int action, string data1, string data2, float sliderData)
		{
			return 0;
		}
		
		/// <summary>
		/// Flips fixed time step, reports the new value through ReportIsFixedTimeStep, then saves.
		/// </summary>
		public void VideoFixedTimeStep ()
		{
			OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED = !OeConfigFileUser.USER_IS_FIXED_TIMESTEP_ENABLED;
			OeConfigFileUser.ReportIsFixedTimeStep ();
			OeConfigFileUser.Save ();
		}
		
		/// <summary>
		/// Passes the binding target to the binder screen through its static fields: data1 becomes
		/// both the data and display name and data2 is parsed as the binding index; these must be
		/// set before the anchor loads.
		/// </summary>
		public void InputBindAction (string data1, string data2)
		{
			OeThingMenuWidgetBinder.mDataName = data1;
			OeThingMenuWidgetBinder.mDisplayName = data1;
			OeThingMenuWidgetBinder.mIndex = OeUtils.ParseInt (data2);
			ActionGoToAnchor ("CONTROLS_BINDING_BINDER");
		}
		
		/// <summary>
		/// Leaves fullscreen, stores the pending multiple, sets the stored window width and height
		/// to -1, switches to windowed mode and saves.
		/// </summary>
		public void VideoApplyWindowSizeMultiple ()
		{
			OeConfigFileUser.USER_IS_FULLSCREEN = false;
			OeConfigFileUser.USER_WINDOW_SIZE_MULTIPLE = _mTempWindowSizeMultiple;
			OeConfigFileUser.USER_WINDOW_SIZE_WIDTH = -1;
			OeConfigFileUser.USER_WINDOW_SIZE_HEIGHT = -1;
			OeUtils.InvokeWindowedMode ();
			OeConfigFileUser.Save ();
		}
		
		/// <summary>
		/// Edits only the pending multiple, kept between 1 and
		/// GetVideoChangeWindowSizeMultipleMaxValue. A slider value is scaled and truncated: max 5
		/// at 0.3 gives 1.5, so 1. Non-UP directions add the direction value, so RIGHT (1) moves 2
		/// to 3, and clamp at both ends; UP adds one and wraps from max back to 1.
		/// </summary>
		public void VideoChangeWindowSizeMultiple (int direction, float sliderData)
		{
		    int maxValue = GetVideoChangeWindowSizeMultipleMaxValue ();
		    int minValue = 1;
		    
		    if (sliderData != -1f)
		    {
		        _mTempWindowSizeMultiple = (int)(((float)maxValue) * sliderData);
		        
		        if (_mTempWindowSizeMultiple < minValue)
		        {
		            _mTempWindowSizeMultiple = minValue;
		        }
		        
		        return;
		    } else if (direction != DIRECTION_UP) {
		        _mTempWindowSizeMultiple += direction;
		        
		        if (_mTempWindowSizeMultiple > maxValue)
				{
					_mTempWindowSizeMultiple = maxValue;
				}
					
				if (_mTempWindowSizeMultiple < minValue)
				{
					_mTempWindowSizeMultiple = minValue;
				}
				
				return;
		    } else {
			    _mTempWindowSizeMultiple++;
					
				if (_mTempWindowSizeMultiple > maxValue)
				{
					_mTempWindowSizeMultiple = minValue;
				}
					
				if (_mTempWindowSizeMultiple < minValue)
				{
					_mTempWindowSizeMultiple = maxValue;
				}
			}
		}
		
		/// <summary>
		/// Maps border types -1 to 9 to localized labels; any other value returns null.
		/// </summary>
		public string StringHelperBorder (int value)
		{
		    string str = null;
		    
		    switch (value)
		    {
		        case -1:
		        {
		            str = OeStrings.Get ("<NONE>");
		        } break;
		        
		        case 0:
		        {
		            str = OeStrings.Get("<0>");
		        } break;
		        
		        case 1:
		        {
		            str = OeStrings.Get("<1>");
		        } break;
		        
		        case 2:
		        {
		            str = OeStrings.Get("<2>");
		        } break;
		        
		        case 3:
		        {
		            str = OeStrings.Get("<3>");
		        } break;
		        
		        case 4:
		        {
		            str = OeStrings.Get("<4>");
		        } break;
		        
		        case 5:
		        {
		            str = OeStrings.Get("<5>");
		        } break;
		        
		        case 6:
		        {
		            str = OeStrings.Get("<6>");
		        } break;
		        
		        case 7:
		        {
		            str = OeStrings.Get("<7>");
		        } break;
		        
		        case 8:
		        {
		            str = OeStrings.Get("<8>");
		        } break;
		        
		        case 9:
		        {
		            str = OeStrings.Get("<9>");
		        } break;
		    }
		    
		    return str;
		}
		
		public string StringHelperBool (bool value)
		{
			if (value)
			{
				return "<ON>";
			}
				
			return "<OFF>";
		}
		
		/// <summary>
		/// Formats a float with the current culture's default conversion inside angle brackets,
		/// e.g. 0.5 becomes "&lt;0.5&gt;".
		/// </summary>
		public string StringHelperFloat (float value)
		{
			return "<" + value + ">";
		}
		
		/// <summary>
		/// Cycles the radial deadzone upward in tenths from 0.1 to 0.9 and wraps: 0.9 plus 0.1
		/// gives 1.0, which is above 0.9, so it becomes 0.1. Rounding to tenths after the add keeps
		/// float error from building up, so values stay on exact tenths.
		/// </summary>
		public void InputDeadzoneToggle ()
		{
			float deadZone = OeConfigFileUser.USER_CONTROLLER_RADIAL_DEADZONE;
			deadZone += 0.1f;
			deadZone = OeMath.RoundToTenths (deadZone);
			
			float minValue = 0.1f;
			float maxValue = 0.9f;
			
			if (deadZone > maxValue) {
				deadZone = minValue;
			}
			
			OeConfigFileUser.USER_CONTROLLER_RADIAL_DEADZONE = deadZone;
			OeConfigFileUser.Save ();
		}
		
		/// <summary>
		/// Returns the slider move direction: +1 when a slider raises the volume, -1 when it lowers
		/// it, 0 for button presses or no change. The config is saved only when the value actually
		/// changes.
		/// </summary>
		public int SoundSfxVolumeToggle (int direction, float sliderData)
		{
			int result = 0;
			float sfxVolume = OeConfigFileUser.USER_VOLUME_SFX;
			float originalSfxVolume = sfxVolume;
			
			if (sliderData != -1f)
			{
				// A slider value is rounded to tenths first, so 0.47 becomes 0.5 and small drags
				// within the same tenth do nothing.
				float tempSliderData = OeMath.RoundToTenths (sliderData);
				if (tempSliderData != sfxVolume)
				{
					if (tempSliderData > sfxVolume)
					{
						result = 1;
					} else {
						result = -1;
					}
					sfxVolume = tempSliderData;
				}
			} 
			else if (direction == DIRECTION_UP)
			{
				// UP cycles: 1.0 plus 0.1 rounds to 1.1, which is above 1, so the volume wraps to
				// 0.
				sfxVolume += 0.1f;
				sfxVolume = OeMath.RoundToTenths (sfxVolume);
				if (sfxVolume > 1f)
				{
					sfxVolume = 0f;
				}
			} else {
				// Other directions scale the step by the direction value and clamp to 0 to 1 with
				// no wrap; RIGHT from 0.9 gives 1.0, and again gives 1.1, which clamps to 1.
				sfxVolume += (0.1f * direction);
				sfxVolume = OeMath.RoundToTenths (sfxVolume);
				if (sfxVolume > 1f)
				{
					sfxVolume = 1f;
				}
				
				if (sfxVolume < 0f)
				{
					sfxVolume = 0f;
				}
			}
			
			if (sfxVolume != originalSfxVolume)
			{
				OeConfigFileUser.USER_VOLUME_SFX = sfxVolume;
				OeConfigFileUser.Save ();
			}
				
			return result;
		}
		
		/// <summary>
		/// Same logic and return values as SoundSfxVolumeToggle, applied to the music volume.
		/// </summary>
		public int SoundMusicVolumeToggle (int direction, float sliderData)
		{
			int result = 0;
			float musicVolume = OeConfigFileUser.USER_VOLUME_MUSIC;
			float originalMusicVolume = musicVolume;
			
			if (sliderData != -1f)
			{
				float tempSliderData = OeMath.RoundToTenths (sliderData);
				if (tempSliderData != musicVolume)
				{
					if (tempSliderData > musicVolume)
					{
						result = 1;
					} else {
						result = -1;
					}
					musicVolume = tempSliderData;
				}
			} 
			else if (direction == DIRECTION_UP)
			{
				musicVolume += 0.1f;
				musicVolume = OeMath.RoundToTenths (musicVolume);
				if (musicVolume > 1f) {
					musicVolume = 0f;
				}
			} else {
				musicVolume += (0.1f * direction);
				musicVolume = OeMath.RoundToTenths (musicVolume);
				
				if (musicVolume > 1f) {
					musicVolume = 1f;
				}
				
				if (musicVolume < 0f) {
					musicVolume = 0f;
				}
			}
			
			if (musicVolume != originalMusicVolume)
			{
				OeConfigFileUser.USER_VOLUME_MUSIC = musicVolume;
				OeConfigFileUser.Save ();
			}
			
			return result;
		}
		
		public void VideoVsyncToggle ()
		{
			OeUtils.ToggleVsyncButton ();
		}
		
		/// <summary>
		/// Saves the flipped setting, then gives a short vibration on the first player only when
		/// rumble has just been turned on.
		/// </summary>
		public void InputRumbleToggle ()
		{
			OeConfigFileUser.USER_IS_RUMBLE_DISABLED = !OeConfigFileUser.USER_IS_RUMBLE_DISABLED;
			OeConfigFileUser.Save ();
			if (!OeConfigFileUser.USER_IS_RUMBLE_DISABLED)
			{
				OeInput.Instance ().GetFirstPlayer ().Vibrate (0, 10, 0.5f, 0.5f);
			}
		}
		
		public void VideoShowFpsToggle ()
		{
			OeConfigFileUser.USER_IS_SHOWING_FPS = !OeConfigFileUser.USER_IS_SHOWING_FPS;
			OeConfigFileUser.Save ();
		}
		
		public void VideoShowInGameTimerToggle ()
		{
			OeConfigFileUser.USER_IS_SHOWING_IN_GAME_TIMER = !OeConfigFileUser.USER_IS_SHOWING_IN_GAME_TIMER;
			OeConfigFileUser.Save ();
		}
		
		/// <summary>
		/// Stores the internal resolution multiple in the range 0 to
		/// GetVideoInternalResolutionMultipleToggleMaxValue, where 0 is shown as automatic. Unlike
		/// the window multiple it is saved and applied immediately, and only when the value
		/// changes.
		/// </summary>
		public void VideoInternalResolutionMultipleToggle (int direction, float sliderData)
		{
		    int maxValue = GetVideoInternalResolutionMultipleToggleMaxValue ();
		    int minValue = 0;
		    
			int result = OeConfigFileUser.USER_INTERNAL_RESOLUTION_MULTIPLE;
			int originalResult = result;
			
			
			if (sliderData != -1f) {
				// A slider value is scaled and truncated with no clamp: max 6 at 0.5 gives 3, and
				// a slider at zero gives 0, the automatic setting.
				result = (int)((float)maxValue * sliderData);
			}
			else if (direction != DIRECTION_UP) {
				result += direction;
				
				if (result > maxValue)
				{
					result = maxValue;
				}
				
				if (result < minValue)
				{
					result = minValue;
				}
			} else {
				// UP adds one and wraps from max back to 0; other directions add their value and
				// clamp as in the window multiple.
				result++;
				
				if (result > maxValue)
				{
					result = minValue;
				}
				
				if (result < minValue)
				{
					result = maxValue;
				}
			}
			
			if (result != originalResult)
			{
				OeConfigFileUser.USER_INTERNAL_RESOLUTION_MULTIPLE = result;
				OeConfigFileUser.Save ();
				OeGame.ApplyGraphicsChanges ();
			}
		}
		
		/// <summary>
		/// The internal resolution range is one wider than the window range.
		/// </summary>
		protected int GetVideoInternalResolutionMultipleToggleMaxValue ()
		{
		    return (GetVideoChangeWindowSizeMultipleMaxValue () + 1);
		}
		
		/// <summary>
		/// Finds the largest whole multiple of the internal render size that fits the desktop in
		/// both axes, minus one when it fills the desktop exactly, and never below 1. For a
		/// 1920x1080 desktop and a 320x180 render size both ratios are 6 and the fit is exact, so
		/// the result is 5; for 1920x1200 the ratios are 6 and 6 but the height is not exact, so
		/// the result stays 6.
		/// </summary>
		protected int GetVideoChangeWindowSizeMultipleMaxValue ()
		{
		    DisplayMode dm = OeGame.DesktopDisplayMode;
		    int width = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH;
		    int height = OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT;
		    
		    int dmMultX = dm.Width / width;
		    int dmMultY = dm.Height / height;
		    
		    int min = dmMultX;
		    if (min > dmMultY)
		    {
		        min = dmMultY;
		    }
		    if (min * width == dm.Width && min * height == dm.Height)
		    {
		        min = min - 1;
		    }
		    if (min < 1)
            {
                min = 1;
            }
            
		    return min;
		}
		
		public void VideoLinearFilterToggle ()
		{
		    OeConfigFileUser.USER_IS_LINEAR_FILTER_ALLOWED = !OeConfigFileUser.USER_IS_LINEAR_FILTER_ALLOWED;
			OeConfigFileUser.Save ();
		}
		
		public void SoundMuteOnFocusToggle ()
		{
			OeConfigFileUser.USER_IS_MUTE_ON_FOCUS_LOSS = !OeConfigFileUser.USER_IS_MUTE_ON_FOCUS_LOSS;
			OeConfigFileUser.Save ();
		}
		
		public void GamePauseOnFocusToggle ()
		{
			OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS = !OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS;
			OeConfigFileUser.Save ();
		}
		
		public void InputResetBindings ()
		{
			OeInput.Instance ().GetFirstPlayer ().ResetBindingsToDefault ();
		}
		
		public void ActionResumeGame ()
		{
			Get_Extension ().ResumeGame ();
		}
		
		public void ActionExitGame ()
		{
			OeGame.ExitGame ();
		}
		
		public void ActionLoadLevel (string level)
		{
			Get_MapManager ().SetupLoadMap (level);
		}
		
		public void GameBorderFrameToggle ()
		{
			OeConfigFileUser.USER_IS_BORDER_FRAME_ON = !OeConfigFileUser.USER_IS_BORDER_FRAME_ON;
			OeConfigFileUser.Save ();
		}
		
		public void GameScreenshakeToggle ()
		{
			OeConfigFileUser.USER_IS_SCREENSHAKE_DISABLED = !OeConfigFileUser.USER_IS_SCREENSHAKE_DISABLED;
			OeConfigFileUser.Save ();
		}
		
		/// <summary>
		/// save is parsed as the slot number and stored before the map load is set up; level names
		/// the map to load.
		/// </summary>
		public void ActionLoadSaveSlot (string save, string level)
		{
			OeGameSaveManager.CurrentSaveSlot = OeUtils.ParseInt (save);
			Get_MapManager ().SetupLoadMap (level);
		}
		
		public void VideoRefreshSyncToggle ()
		{
		}
		
		/// <summary>
		/// Cycles draw mode 0, 1, 2, then back to 0; these are the three values GetText has labels
		/// for.
		/// </summary>
		public void VideoDrawModeToggle ()
		{
			int drawMode = OeConfigFileUser.USER_DRAW_MODE;
			drawMode++;
			if (drawMode > 2)
			{
				drawMode = 0;
			}
			
			OeConfigFileUser.USER_DRAW_MODE = drawMode;
			OeConfigFileUser.Save ();
		}
		
		/// <summary>
		/// Cycles the controller type between 0 and 1, the two values GetText labels.
		/// </summary>
		public void InputControllerTypeToggle ()
		{
		    int val = OeConfigFileUser.USER_CONTROLLER_TYPE;
		    val++;
		    
		    if (val > 1)
		    {
		        val = 0;
		    }
		    
		    OeConfigFileUser.USER_CONTROLLER_TYPE = val;
		    OeConfigFileUser.Save ();
		}
		
		/// <summary>
		/// Cycles the border type from -1 up to OeGlobals.MAX_BORDERS and then wraps back to -1.
		/// </summary>
		public void GameBorderToggle ()
		{
		    int val = OeConfigFileUser.USER_BORDER_TYPE;
		    val++;
		    
		    if (val > OeGlobals.MAX_BORDERS)
		    {
		        val = -1;
		    }
		    
		    OeConfigFileUser.USER_BORDER_TYPE = val;
		    OeConfigFileUser.Save ();
		}
		
		/// <summary>
		/// Loads the anchor's menu, then selects the widget nearest the top of the camera view as
		/// the new default.
		/// </summary>
		public void ActionGoToAnchor (string anchor)
		{
			Get_Map ().LoadAnchor (this, false, anchor, true);
			SelectClosestMenuObject (DIRECTION_DOWN, true);
		}
				
		public void VideoFullscreenToggle ()
		{
			OeUtils.ToggleFullscreenButton ();
		}
		
		/// <summary>
		/// Each newly started widget clears the shared selection and block and loads the pending
		/// window multiple from the config; any selection is then made through
		/// SelectClosestMenuObject or Select. The -1 assignment is overwritten at once by the
		/// counter value.
		/// </summary>
		public override void Do_JustStarted ()
		{
			base.Do_JustStarted ();
			
			_mTempWindowSizeMultiple = OeConfigFileUser.USER_WINDOW_SIZE_MULTIPLE;
			
			SELECTED_ID = -1;
			mBlockedId = -1;
			
			mMyId = -1;
			mMyId = ID_COUNTER;
			ID_COUNTER++;
		}
		
		/// <summary>
		/// Marks this thing as a menu object, which SelectClosestMenuObject requires before it
		/// considers it as a target.
		/// </summary>
		public override void Do_JustReset ()
		{
			base.Do_JustReset ();
			Do_SetIsMenuObject (true);
		}
		
		/// <summary>
		/// Records the current level frame; IsBlocked stays true for every widget until the frame
		/// count changes.
		/// </summary>
		public void Block ()
		{
			mBlockedId = Get_LevelFrameCount ();
		}
		
		public bool IsBlocked ()
		{
			return mBlockedId == Get_LevelFrameCount ();
		}
		
		/// <summary>
		/// Per-frame update: off-screen widgets do nothing. The block is checked again after
		/// WidgetAction because a subclass action may call Block, and then neither going back nor
		/// moving the selection should happen in the same frame.
		/// </summary>
		public override void Do_Action ()
		{
			base.Do_Action ();
			if (!Is_OnScreen ()) {
				return;
			}
			
			if (IsBlocked ()) {
				return;
			}
			
			WidgetAction ();
			
			if (IsBlocked ()) {
				return;
			}
			
			if (IsSelected ()) {
				// Only the selected widget reacts to back, so one press triggers exactly one
				// go-back.
				if (OeInput.Instance ().GetPlayerAction ("GAME_MENU_BACK").IsTapped () || OeInput.KEY_ESCAPE.IsTapped ()) {
					PlayMenuSoundDeny ();
					ActionGoBack ();
					Block ();
				} else {
					HandleSelection ();
				}
			}
		}
		
		/// <summary>
		/// Reads the four stick taps and acts on at most one, checked in the order up, right, down,
		/// left. Sound and block only follow a successful move; the permanent left and right flags
		/// stop horizontal moves from this widget.
		/// </summary>
		public void HandleSelection ()
		{
			bool up = OeInput.Instance ().GetPlayerAction ("GAME_LS_UP").IsTapped ();
			bool right = OeInput.Instance ().GetPlayerAction ("GAME_LS_RIGHT").IsTapped ();
			bool down = OeInput.Instance ().GetPlayerAction ("GAME_LS_DOWN").IsTapped ();
			bool left = OeInput.Instance ().GetPlayerAction ("GAME_LS_LEFT").IsTapped ();
				
			if (up) {
				if (SelectClosestMenuObject (OeThingMenuWidget.DIRECTION_UP, false)) {
					Block ();
					PlayMenuSoundUp ();
				}
			} else if (right && !mPermDisableRight) {
				if (SelectClosestMenuObject (OeThingMenuWidget.DIRECTION_RIGHT, false)) {
					Block ();
					PlayMenuSoundRight ();
				}
			} else if (down) {
				if (SelectClosestMenuObject (OeThingMenuWidget.DIRECTION_DOWN, false)) {
					Block ();
					PlayMenuSoundDown ();
				}
			} else if (left && !mPermDisableLeft) {
				if (SelectClosestMenuObject (OeThingMenuWidget.DIRECTION_LEFT, false)) {
					Block ();
					PlayMenuSoundLeft ();
				}
			}
		}
		
		public static void PlayMenuSoundSelect ()
		{
			if (!"NOT_SET".Equals (OeConfigFile.ENGINE_DEFAULT_MENU_SELECT_SOUND))
			{
				OeAudioManager.Instance ().PlaySound (OeConfigFile.ENGINE_DEFAULT_MENU_SELECT_SOUND);
			}
		}
		
		public static void PlayMenuSoundDeny ()
		{
			// The select sound setting decides whether any menu sound plays; the same check guards
			// the four direction sounds below.
			if (!"NOT_SET".Equals (OeConfigFile.ENGINE_DEFAULT_MENU_SELECT_SOUND))
			{
				OeAudioManager.Instance ().PlaySound (OeConfigFile.ENGINE_DEFAULT_MENU_DENY_SOUND);
			}
		}
		
		public static void PlayMenuSoundUp ()
		{
			if (!"NOT_SET".Equals (OeConfigFile.ENGINE_DEFAULT_MENU_SELECT_SOUND))
			{
				OeAudioManager.Instance ().PlaySound (OeConfigFile.ENGINE_DEFAULT_MENU_UP_SOUND);
			}
		}
		
		public static void PlayMenuSoundRight ()
		{
			if (!"NOT_SET".Equals (OeConfigFile.ENGINE_DEFAULT_MENU_SELECT_SOUND))
			{
				OeAudioManager.Instance ().PlaySound (OeConfigFile.ENGINE_DEFAULT_MENU_RIGHT_SOUND);
			}
		}
		
		public static void PlayMenuSoundDown ()
		{
			if (!"NOT_SET".Equals (OeConfigFile.ENGINE_DEFAULT_MENU_SELECT_SOUND))
			{
				OeAudioManager.Instance ().PlaySound (OeConfigFile.ENGINE_DEFAULT_MENU_DOWN_SOUND);
			}
		}
		
		public static void PlayMenuSoundLeft ()
		{
			if (!"NOT_SET".Equals (OeConfigFile.ENGINE_DEFAULT_MENU_SELECT_SOUND))
			{
				OeAudioManager.Instance ().PlaySound (OeConfigFile.ENGINE_DEFAULT_MENU_LEFT_SOUND);
			}
		}
		
		/// <summary>
		/// Per-frame hook for subclasses, run before navigation and only when the widget is on
		/// screen and not blocked.
		/// </summary>
		public virtual void WidgetAction ()
		{
		}
		
		public virtual void ActionGoBack ()
		{
			Get_Map ().MenuGoBack ();
		}
		
		public void SelectDefaultMenuObject ()
		{
			SelectClosestMenuObject (DIRECTION_DOWN, true);
		}
		
		public bool IsSelectable ()
		{
			return _mIsSelectable;
		}
		
		/// <summary>
		/// Selects the nearest selectable on-screen menu widget lying strictly in the given
		/// direction, measuring from this widget, or from the camera center when this widget is off
		/// screen. With furthest set, the start point moves to the opposite camera edge, so DOWN
		/// measures from the top and picks the topmost candidate. A normal search that finds
		/// nothing retries once with furthest, which wraps the cursor, e.g. DOWN on the last item
		/// selects the first one.
		/// </summary>
		public bool SelectClosestMenuObject (int direction, bool furthest)
		{
			OeList<OeThing> all = Get_Map ().GetThings ();
			double closest = Double.MaxValue;
			float selfX = Get_X ();
			float selfY = Get_Y ();
			
			if (!Is_OnScreen ()) {
				selfX = Get_Camera ().GetCenterX ();
				selfY = Get_Camera ().GetCenterY ();
			}
				
			if (furthest)
			{
			    if (direction == OeThingMenuWidget.DIRECTION_RIGHT)
			    {
			        selfX = Get_Camera ().GetLeft ();
			    } else if (direction == OeThingMenuWidget.DIRECTION_DOWN)
			    {
			        selfY = Get_Camera ().GetTop ();
			    } else if (direction == OeThingMenuWidget.DIRECTION_LEFT)
			    {
			        selfX = Get_Camera ().GetRight ();
			    } else if (direction == OeThingMenuWidget.DIRECTION_UP)
			    {
			        selfY = Get_Camera ().GetBottom ();
			    }
			}
				
			OeThingMenuWidget other = null;
				
			for (int i = 0; i < all.Count; i++) {
				OeThing t = all [i];
				if (t.Is_MenuObject ()) {
					if (t.Is_OnScreen (1)) {
						if (t != this) {
							// Every thing flagged as a menu object is assumed to be a widget here.
							OeThingMenuWidget castedWidget = ((OeThingMenuWidget)t);
							if (castedWidget.IsSelectable ()) {
								float tx = t.Get_X ();
								float ty = t.Get_Y ();
								
								double distance = Get_Distance (selfX, selfY, tx, ty);
								
								// While this widget is on screen, candidates on the same row are
								// ignored for vertical moves and those in the same column for
								// horizontal moves, even in the furthest pass.
								if (Is_OnScreen ()) {
								    if ((direction == DIRECTION_UP || direction == DIRECTION_DOWN) && Get_Y () == ty)
								    {
								        continue;
								    }
								    
								    if ((direction == DIRECTION_LEFT || direction == DIRECTION_RIGHT) && Get_X () == tx)
								    {
								        continue;
								    }
								}
							        
							    if ((direction == DIRECTION_UP && selfY > ty) || (direction == DIRECTION_RIGHT && selfX < tx) || (direction == DIRECTION_DOWN && selfY < ty) || (direction == DIRECTION_LEFT && selfX > tx))
							    {
							        if (distance < closest) {
										closest = distance;
										other = castedWidget;
									}
							    }
								
							}
						}
					}
				}
			}
			
			// Only a normal search falls back, so the recursion is at most one level deep.
			if (other == null && !furthest)
			{
				return SelectClosestMenuObject (direction, true);
			}
			
			if (other != null) {
				other.Select ();
			}
				
			// False means no widget qualified, so the selection is left unchanged.
			return (other != null);
		}
		
		public bool IsSelected ()
		{
			return (SELECTED_ID == mMyId);
		}
		
		/// <summary>
		/// Ignored for non-selectable widgets; otherwise the single shared id moves here, which
		/// deselects whichever widget held it before.
		/// </summary>
		public void Select ()
		{
			if (!_mIsSelectable) {
				return;
			}
				
			SELECTED_ID = mMyId;
		}
		
		public void SetAsSelectable ()
		{
			_mIsSelectable = true;
		}
		
		public void SetAsNotSelectable ()
		{
			_mIsSelectable = false;
		}
	}
}
