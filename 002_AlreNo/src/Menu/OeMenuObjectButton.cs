/*
 * A selectable menu entry that is either an image sheet or a text label, optionally with left and
 * right side sheets for stepping a setting. Each Update recomputes its size, runs the per-frame
 * callback, selects it when the mouse moves over it, refreshes the lock, and then resolves input.
 * A press claims a static occupancy slot shared by all buttons, and the pressed or directional
 * callback fires only on a release while this button holds that claim. DrawHud reads the selected,
 * pressed and side-direction flags that Update leaves behind, so Update must run first each frame.
 * The static helpers are ready-made callbacks that navigate menus, exit, or change and save user
 * settings.
 */
using System;
using Microsoft.Xna.Framework;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Menu
{
	public class OeMenuObjectButton : OeMenuObject
	{
		/// <summary>
		/// Shared by every button: added to text-button hit areas and to drawn text and status
		/// positions.
		/// </summary>
		public static int TEXT_X_OFFSET = 0;
		public static int TEXT_Y_OFFSET = 0;
		/// <summary>
		/// Scale factors for mouse hit boxes and the debug collision rectangles; 1 makes them match
		/// the drawn size.
		/// </summary>
		public static float MOUSE_AREA_MUL_X = 1F;
		public static float MOUSE_AREA_MUL_Y = 1F;

		/// <summary>
		/// Used only in DrawHud to pick the draw colour.
		/// </summary>
		public const int STATE_NOT_SELECTED = 0;
		public const int STATE_SELECTED = 1;
		public const int STATE_PRESSING = 2;

		private bool _mStatusCenteredX;
		private bool _mStatusCenteredY;
		private string _mStatusString;
		private string _mStatusFont;
		private OeColor _mStatusColor;
		private int _mStatusX;
		private int _mStatusY;

		/// <summary>
		/// Index passed with _mAction to DrawGlyph; when _mAction is set, its glyph is drawn
		/// instead of the text.
		/// </summary>
		private int _mActionCheck;
		private OeInputAction _mAction;
		private string _mString;
		/// <summary>
		/// Shown in place of _mString while locked; locking is only evaluated when both this and a
		/// lock condition are set.
		/// </summary>
		private string _mLockString;
		private OeSheet _mSheet;
		private string _mFont;
		private bool _mIsSideOffsetCentered;
		private bool _mIsSelected;
		private bool _mIsPressed;
		private bool _mIsCentered;
		private bool _mIsLocked;
		protected bool _mCannotBePressed;
		private bool _mDoesNotPlaySound;
		/// <summary>
		/// -1 for the left side, 1 for the right and 0 for none; set in Update and read in DrawHud
		/// to highlight a side sheet.
		/// </summary>
		private int _mDrawnSideDirection;

		/// <summary>
		/// Unscaled size from the sheet or text bounds; left unchanged when the button is neither
		/// kind.
		/// </summary>
		private int _mWidth;
		private int _mHeight;

		private int _mSideOffsetX;
		private OeSheet _mSheetSide;
		private OeSheet _mSheetSideSelected;

		private CallbackDirectional _mDirectional;
		private Callback _mCallbackButtonPressed;
		private Callback _mCallbackUpdateText;
		private Callback _mCallbackOnUpdate;
		private CallbackConditional _mCallbackLockCondition;
		private CallbackDrawHUD _mCallbackDrawHUD;

		/// <summary>
		/// Static, so only one button at a time can hold a press: the id tag of the holder, or -1.
		/// _mOccupyAction records which OCCUPY_ input started it, so the claim can be dropped once
		/// that input ends.
		/// </summary>
		private static int _mOccupiedId = -1;
		private static int _mOccupyAction;
		private const int OCCUPY_MENU_SELECT = 0;
		private const int OCCUPY_MOUSE_LEFT = 1;
		private const int OCCUPY_STICK_LEFT = 2;
		private const int OCCUPY_STICK_RIGHT = 3;

		private static OeColor _mColorSelected = OeColor.YELLOW;
		private static OeColor _mColorPressed = OeColor.RED;

		/// <summary>
		/// The returned callback casts its caller to a button and shows the player's current
		/// binding for the action at actionIndex.
		/// </summary>
		public static OeMenuObject.Callback ButtonUpdateCallbackBindingText(int player, string action, int actionIndex)
		{
			return delegate(object caller) {
				((OeMenuObjectButton)caller).SetAction(actionIndex, OeInput.Instance().GetPlayer(player).GetAction(action));
			};
		}

		public static OeMenuObject.Callback ButtonPressCallbackMenuBackward()
		{
			return delegate(object caller) {
				((OeMenuObjectButton)caller).GetMenu().GoBackwards();
			};
		}

		public static OeMenuObject.Callback ButtonPressCallbackMenuForward(OeMenu nextMenu)
		{
			return delegate(object caller) {
				((OeMenuObjectButton)caller).GetMenu().GoForward(nextMenu);
			};
		}

		/// <summary>
		/// A new OeMenuBind is built on every press before it is pushed.
		/// </summary>
		public static OeMenuObject.Callback ButtonPressCallbackBindState(int player, string dataName, int index, string displayName)
		{
			return delegate(object caller) {
				OeMenuObjectButton menuButton = ((OeMenuObjectButton)caller);
				OeMenuBind forwardState = new OeMenuBind(menuButton.GetMenu().GetExtension(), player, dataName, index, displayName);
				menuButton.GetMenu().GoForward(forwardState);
			};
		}

		public static OeMenuObject.Callback ButtonPressCallbackControllerChangeState(int player)
		{
			return delegate(object caller) {
				OeMenuObjectButton menuButton = ((OeMenuObjectButton)caller);
				OeMenuChangeController stateChange = new OeMenuChangeController(menuButton.GetMenu().GetExtension(), player);
				menuButton.GetMenu().GoForward(stateChange);
			};
		}

		public static void ButtonPressCallbackExitGame(object caller)
		{
			OeGame.ExitGame();
		}
		
		/// <summary>
		/// Cycles 0, 1, 2 and wraps: 2 becomes 3, which is reset to 0, then the setting is saved.
		/// </summary>
		public static void DrawModePress(object caller)
		{
			int drawMode = OeConfigFileUser.USER_DRAW_MODE;

			drawMode++;
			if (drawMode > 2)
			{
				drawMode = 0;
			}

			OeConfigFileUser.USER_DRAW_MODE = drawMode;
			OeConfigFileUser.Save();
		}
		
		/// <summary>
		/// Keeps the border in -1..MAX_BORDERS and wraps both ways: stepping up past MAX_BORDERS
		/// gives -1, and stepping down from -1 gives MAX_BORDERS.
		/// </summary>
		public static void BorderPressDirectional(object caller, int direction)
		{
			int border = OeConfigFileUser.USER_BORDER_TYPE;
			border += direction;
			if (border > OeGlobals.MAX_BORDERS)
			{
				border = -1;
			}
			else if (border < -1)
			{
				border = OeGlobals.MAX_BORDERS;
			}

			OeConfigFileUser.USER_BORDER_TYPE = border;
			OeConfigFileUser.Save();
		}

		/// <summary>
		/// Only types 0 and 1 exist, so a step of ±1 from either one lands on the other.
		/// </summary>
		public static void ControllerTypePressDirectional(object caller, int direction)
		{
			int controllerType = OeConfigFileUser.USER_CONTROLLER_TYPE;

			controllerType += direction;
			if (controllerType > 1)
			{
				controllerType = 0;
			}
			else if (controllerType < 0)
			{
				controllerType = 1;
			}

			OeConfigFileUser.USER_CONTROLLER_TYPE = controllerType;
			OeConfigFileUser.Save();
		}

		public static void DrawModePressDirectional(object caller, int direction)
		{
			int drawMode = OeConfigFileUser.USER_DRAW_MODE;

			drawMode += direction;
			if (drawMode > 2)
			{
				drawMode = 0;
			}
			else if (drawMode < 0)
			{
				drawMode = 2;
			}

			OeConfigFileUser.USER_DRAW_MODE = drawMode;
			OeConfigFileUser.Save();
		}

		public static void FullscreenButtonPress(object caller)
		{
			OeUtils.ToggleFullscreenButton();
		}

		/// <summary>
		/// The direction is ignored; any step toggles.
		/// </summary>
		public static void FullscreenPressDirectional(object caller, int direction)
		{
			OeUtils.ToggleFullscreenButton();
		}

		public static void VsyncButtonPress(object caller)
		{
			OeUtils.ToggleVsyncButton();
		}

		public static void VsyncButtonPressDirectional(object caller, int direction)
		{
			OeUtils.ToggleVsyncButton();
		}

		/// <summary>
		/// Flips the flag whatever the direction, then saves.
		/// </summary>
		public static void RumbleButtonPressDirectional(object caller, int direction)
		{
			OeConfigFileUser.USER_IS_RUMBLE_DISABLED = !OeConfigFileUser.USER_IS_RUMBLE_DISABLED;
			OeConfigFileUser.Save();
		}

		public static void MuteFocusPressDirectional(object caller, int direction)
		{
			OeConfigFileUser.USER_IS_MUTE_ON_FOCUS_LOSS = !OeConfigFileUser.USER_IS_MUTE_ON_FOCUS_LOSS;
			OeConfigFileUser.Save();
		}

		public static void PauseFocusPressDirectional(object caller, int direction)
		{
			OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS = !OeConfigFileUser.USER_IS_PAUSE_ON_FOCUS_LOSS;
			OeConfigFileUser.Save();
		}

		/// <summary>
		/// Any direction other than -1 counts as an increase. Rounding to tenths keeps repeated 0.1
		/// steps from drifting through float error, and the result is clamped to 0.1..0.9, so 0.9 +
		/// 0.1 = 1.0 stays at 0.9.
		/// </summary>
		public static void CreateDeadzoneButtonUpdateDirectional(object caller, int direction)
		{
			float amount = .1F;
			if (direction == -1)
			{
				amount = -amount;
			}

			float radialDeadzone = OeConfigFileUser.USER_CONTROLLER_RADIAL_DEADZONE;
			radialDeadzone += amount;
			radialDeadzone = OeMath.RoundToTenths(radialDeadzone);
			float min = .1F;
			float max = .9F;
			if (radialDeadzone > max)
			{
				radialDeadzone  = max;
			}
			if (radialDeadzone < min)
			{
				radialDeadzone = min;
			}

			OeConfigFileUser.USER_CONTROLLER_RADIAL_DEADZONE = radialDeadzone;
			OeConfigFileUser.Save();
		}

		/// <summary>
		/// Only saves the current settings.
		/// </summary>
		public static void RefreshSyncButtonPressDirectional(object caller, int direction)
		{
			OeConfigFileUser.Save();
		}

		public static void FrameBorderPressDirectional(object caller, int direction)
		{
			OeConfigFileUser.USER_IS_BORDER_FRAME_ON = !OeConfigFileUser.USER_IS_BORDER_FRAME_ON;
			OeConfigFileUser.Save();
		}
		
		public static void StatisticsPressDirectional(object caller, int direction)
		{
			OeConfigFileUser.USER_IS_SHOWING_FPS = !OeConfigFileUser.USER_IS_SHOWING_FPS;
			OeConfigFileUser.Save();
		}

		/// <summary>
		/// Same stepping as the deadzone but clamped to 0..1, so 0.1 - 0.1 rounds to 0 and one more
		/// step down stays at 0.
		/// </summary>
		public static void SfxButtonUpdateDirectional(object caller, int direction)
		{
			float amount = .1F;
			if (direction == -1)
			{
				amount = -amount;
			}

			float volume = OeConfigFileUser.USER_VOLUME_SFX;
			volume += amount;
			volume = OeMath.RoundToTenths(volume);
			if (volume > 1F)
			{
				volume = 1F;
			}
			if (volume < 0F)
			{
				volume = 0F;
			}

			OeConfigFileUser.USER_VOLUME_SFX = volume;
			OeConfigFileUser.Save();
		}

		public static void MusicButtonDirectional(object caller, int direction)
		{
			float amount = .1F;
			if (direction == -1)
			{
				amount = -amount;
			}

			float volume = OeConfigFileUser.USER_VOLUME_MUSIC;
			volume += amount;
			volume = OeMath.RoundToTenths(volume);
			if (volume > 1F)
			{
				volume = 1F;
			}
			if (volume < 0F)
			{
				volume = 0F;
			}

			OeConfigFileUser.USER_VOLUME_MUSIC = volume;
			OeConfigFileUser.Save();
		}

		/// <summary>
		/// Selectable by default; UpdateLock clears this while the button is locked.
		/// </summary>
		public OeMenuObjectButton(OeMenu menu, int x, int y) : base (menu, x, y)
		{
			mIsSelectable = true;
		}

		public static void SetColorSelected(OeColor color)
		{
			_mColorSelected = color;
		}

		public static void SetColorPressed(OeColor color)
		{
			_mColorPressed = color;
		}

		/// <summary>
		/// Resizes at once so positions and hit tests are correct before the first Update.
		/// </summary>
		public void SetString(string str)
		{
			_mString = str;
			UpdateDimensions();
		}

		/// <summary>
		/// Re-evaluates the lock as well, because a lock needs both this string and a condition.
		/// </summary>
		public void SetLockString(string str)
		{
			_mLockString = str;
			UpdateDimensions();
			UpdateLock();
		}

		public void SetFont(string font)
		{
			_mFont = font;
			UpdateDimensions();
		}

		public void SetIsCentered(bool value)
		{
			_mIsCentered = value;
		}

		/// <summary>
		/// The sheet must not be null; a sheet takes precedence over text for sizing.
		/// </summary>
		public void SetSheet(OeSheet sheet)
		{
			_mSheet = sheet;
			sheet.InitTexture();
			UpdateDimensions();
		}

		/// <summary>
		/// When centred, X is the middle; otherwise the scaled box is centred inside the unscaled
		/// one that starts at X. With X=100, width 40 and mul 1.5 (width 60): centred gives
		/// 100-30=70, and otherwise 100+(40-60)/2=90.
		/// </summary>
		public int GetLeft(float mul, bool isInteracting)
		{
			int offset = GetInteractOffsetX(isInteracting);

			if (_mIsCentered)
			{
				return GetX() - GetWidth(mul)/2 + offset;
			}

			return GetX() + (_mWidth - GetWidth(mul))/2 + offset;
		}

		/// <summary>
		/// The offset applies only to text buttons, and only for hit testing.
		/// </summary>
		private int GetInteractOffsetX(bool isInteracting)
		{
			int offset = 0;
			if (IsStringButton() && isInteracting)
			{
				offset = TEXT_X_OFFSET;
			}

			return offset;
		}

		private int GetInteractOffsetY(bool isInteracting)
		{
			int offset = 0;
			if (IsStringButton() && isInteracting)
			{
				offset = TEXT_Y_OFFSET;
			}

			return offset;
		}

		/// <summary>
		/// The vertical counterpart of GetLeft, using Y and the height.
		/// </summary>
		public int GetTop(float mul, bool isInteracting)
		{
			int offset = GetInteractOffsetY(isInteracting);

			if (_mIsCentered)
			{
				return GetY() - GetHeight(mul)/2 + offset;
			}

			return GetY() + (_mHeight - GetHeight(mul))/2 + offset;
		}

		/// <summary>
		/// The cast truncates toward zero, so 41 * 1.5 = 61.5 becomes 61.
		/// </summary>
		public int GetWidth(float mul)
		{
			return (int)(_mWidth * mul);
		}

		public int GetHeight(float mul)
		{
			return (int)(_mHeight * mul);
		}

		public override void Update()
		{
			// Size is refreshed before hit tests so they use the current bounds.
			UpdateDimensions();

			if (_mCallbackOnUpdate != null)
			{
				_mCallbackOnUpdate(this);
			}

			// Selection follows the mouse only when it has moved, so a resting cursor doesn't take
			// selection from keyboard or controller navigation.
			if (IsMouseInside() || IsMouseInLeftSide() || IsMouseInRightSide())
			{
				if (OeInput.Instance().MouseHasChangedPosition())
				{
					Select();
				}
			}
			
			// The lock is refreshed before input, so a button locked this frame ignores input.
			UpdateLock();

			OeInputAction mouseLeftClick = OeInput.MOUSE_LEFT_CLICK;
			OeInputAction menuSelect = OeInput.Instance().GetPlayerAction("GAME_MENU_SELECT");
			OeInputAction lsLeft = OeInput.Instance().GetPlayerAction("GAME_LS_LEFT");
			OeInputAction lsRight = OeInput.Instance().GetPlayerAction("GAME_LS_RIGHT");
			
			// Every button runs this check. The claim is dropped once its input is neither pressed
			// nor released, or when a left click is released while another input holds it.
			if (_mOccupiedId != -1)
			{
				if ((!menuSelect.IsPressedOrReleased() && _mOccupyAction == OCCUPY_MENU_SELECT) || (!mouseLeftClick.IsPressedOrReleased() && _mOccupyAction == OCCUPY_MOUSE_LEFT) || (!lsLeft.IsPressedOrReleased() && _mOccupyAction == OCCUPY_STICK_LEFT) || (!lsRight.IsPressedOrReleased() && _mOccupyAction == OCCUPY_STICK_RIGHT) || (_mOccupyAction != OCCUPY_MOUSE_LEFT && mouseLeftClick.IsReleased()))
				{
					_mOccupiedId = -1;
					_mOccupyAction = -1;
				}
			}
			
			// The flags are reset each frame and set again only while this button is selected and
			// unlocked.
			_mIsSelected = false;
			_mIsPressed = false;
			_mDrawnSideDirection = 0;

			if (IsSelected() && !_mIsLocked)
			{
				_mIsSelected = true;

				int myAction = -1;
				int sideDirection = 0;

				// Side input wins over a normal press, and the stick is tested before the mouse.
				if (HasSides())
				{
					if (lsLeft.IsPressedOrReleased())
					{
						sideDirection = -1;
						myAction = OCCUPY_STICK_LEFT;
					}
					else if (lsRight.IsPressedOrReleased())
					{
						sideDirection = 1;
						myAction = OCCUPY_STICK_RIGHT;
					}
					else if (mouseLeftClick.IsPressedOrReleased() && IsMouseInLeftSide())
					{
						sideDirection = -1;
						myAction = OCCUPY_MOUSE_LEFT;
					}
					else if (mouseLeftClick.IsPressedOrReleased() && IsMouseInRightSide())
					{
						sideDirection = 1;
						myAction = OCCUPY_MOUSE_LEFT;
					}
				}

				bool isActionPressed = false;
				if (sideDirection != 0)
				{
					isActionPressed = true;
				}
				else if (!_mCannotBePressed)
				{
					// A mouse press counts only inside the main body; the sides are handled above.
					if (mouseLeftClick.IsPressed() && IsMouseInside())
					{
						isActionPressed = true;
						myAction = OCCUPY_MOUSE_LEFT;
					}
					else if (menuSelect.IsPressed())
					{
						isActionPressed = true;
						myAction = OCCUPY_MENU_SELECT;
					}
				}

				if (isActionPressed)
				{
					// Only accepted if no button holds the claim or this one does, so a single
					// press can't drive two buttons.
					if (_mOccupiedId == _mPrivateIdTag || _mOccupiedId == -1)
					{
						if (!_mIsPressed)
						{
							_mOccupiedId = _mPrivateIdTag;
							_mOccupyAction = myAction;
						}

						if (sideDirection != 0)
						{
							_mDrawnSideDirection = sideDirection;
						}
						
						_mIsPressed = true;
					}
				}

				// Callbacks fire only while this button holds the claim and only on a release, so
				// holding an input triggers them once.
				if (_mOccupiedId == _mPrivateIdTag)
				{
					if (sideDirection != 0)
					{
						// The text callback runs after the directional one, so the label shows the
						// new value.
						if ((lsLeft.IsReleased() || lsRight.IsReleased() || mouseLeftClick.IsReleased()) && _mDirectional != null)
						{							
							_mDirectional(this, sideDirection);

							if (_mCallbackUpdateText != null)
							{
								_mCallbackUpdateText(this);
							}
						}
					}
					else if (!_mCannotBePressed)
					{
						if ((mouseLeftClick.IsReleased() && IsMouseInside()) || menuSelect.IsReleased())
						{
							if (_mCallbackButtonPressed != null)
							{
								// The confirm sound plays before the callback runs.
								if (!_mDoesNotPlaySound)
								{
									OeMenu.PlayMenuSoundConfirm();
								}
								
								_mCallbackButtonPressed(this);

								if (_mCallbackUpdateText != null)
								{
									_mCallbackUpdateText(this);
								}
							}
						}
					}
				}
			}
		}

		public void SetDoesNotPlaySound(bool value)
		{
			_mDoesNotPlaySound = value;
		}

		public void SetSideOffsetX(int value)
		{
			_mSideOffsetX = value;
		}

		/// <summary>
		/// The side hit box is the side sheet's size scaled by the mouse multipliers, sharing the
		/// button's interaction top.
		/// </summary>
		public bool IsMouseInLeftSide()
		{
			int mouseX = (int)(OeInput.Instance().GetScaledMouseForRetroScreenX());
			int mouseY = (int)(OeInput.Instance().GetScaledMouseForRetroScreenY());
			bool isInside = OeRectangle.Contains(GetSideLeftX(MOUSE_AREA_MUL_X), GetTop(MOUSE_AREA_MUL_Y, true), GetSideWidth(MOUSE_AREA_MUL_X), GetSideHeight(MOUSE_AREA_MUL_Y), mouseX, mouseY);
			return isInside;
		}

		/// <summary>
		/// By default the left side starts _mSideOffsetX left of the button's left edge; in centred
		/// mode it is measured from X instead.
		/// </summary>
		private int GetSideLeftX(float mul)
		{
			int offset = GetLeft(mul, true) - _mSideOffsetX;
			if (_mIsSideOffsetCentered)
			{
				offset = GetX() - _mSideOffsetX;
			}

			return offset;
		}

		public bool IsMouseInRightSide()
		{
			int mouseX = (int)(OeInput.Instance().GetScaledMouseForRetroScreenX());
			int mouseY = (int)(OeInput.Instance().GetScaledMouseForRetroScreenY());
			bool isInside = OeRectangle.Contains(GetSideRightX(MOUSE_AREA_MUL_X), GetTop(MOUSE_AREA_MUL_Y, true), GetSideWidth(MOUSE_AREA_MUL_X), GetSideHeight(MOUSE_AREA_MUL_Y), mouseX, mouseY);
			return isInside;
		}

		/// <summary>
		/// Mirrors the left side: the side's right edge sits _mSideOffsetX beyond the button's
		/// right edge. With a right edge of 140, an offset of 10 and a side width of 8, x = 142.
		/// </summary>
		private int GetSideRightX(float mul)
		{
			int offset = GetRight(mul, true) + _mSideOffsetX - GetSideWidth(mul);
			if (_mIsSideOffsetCentered)
			{
				offset = GetX() + _mSideOffsetX - GetSideWidth(mul);
			}

			return offset;
		}

		private int GetRight(float mul, bool isInteracting)
		{
			return GetLeft(mul, isInteracting) + GetWidth(mul);
		}

		/// <summary>
		/// Zero without a side sheet, which leaves the side hit box empty.
		/// </summary>
		private int GetSideWidth(float mul)
		{
			int width = 0;
			if (_mSheetSide != null)
			{
				width = _mSheetSide.GetRectangle().width;
			}

			return (int)(width * mul);
		}

		private int GetSideHeight(float mul)
		{
			int height = 0;
			if (_mSheetSide != null)
			{
				height = _mSheetSide.GetRectangle().height;
			}

			return (int)(height * mul);
		}

		public void SetCannotBePressed(bool value)
		{
			_mCannotBePressed = value;
		}

		/// <summary>
		/// Without both a condition and a lock string, the previous lock state is kept. A locked
		/// button is also made unselectable, and god mode overrides both.
		/// </summary>
		private void UpdateLock()
		{
			if (_mCallbackLockCondition != null && _mLockString != null)
			{
				_mIsLocked = !_mCallbackLockCondition(this);
				mIsSelectable = !_mIsLocked;
			}

			if (OeGlobals.DEBUG_IS_GOD_MODE)
			{
				_mIsLocked = false;
				mIsSelectable = true;
			}
		}

		/// <summary>
		/// Both sheets are needed, because DrawHud swaps between them.
		/// </summary>
		private bool HasSides()
		{
			if (_mSheetSide != null && _mSheetSideSelected != null)
			{
				return true;
			}

			return false;
		}

		private void UpdateDimensions()
		{
			if (IsSheetButton())
			{
				_mWidth = _mSheet.GetRectangle().width;
				_mHeight = _mSheet.GetRectangle().height;
			}
			else if (IsStringButton())
			{
				Rectangle rect = OeDrawTool.GetBounds(_mString, _mFont);
				_mWidth = rect.Width;
				_mHeight = rect.Height;
			}
		}

		public bool IsSheetButton()
		{
			if (_mSheet != null)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A text button needs no sheet, plus both a string and a font.
		/// </summary>
		public bool IsStringButton()
		{
			if (_mSheet == null && _mString != null && _mFont != null)
			{
				return true;
			}

			return false;
		}

		public void SetCallbackDirectional(OeMenuObject.CallbackDirectional value)
		{
			_mDirectional = value;
		}

		public void SetLockConditionCallback(OeMenuObject.CallbackConditional callback)
		{
			_mCallbackLockCondition = callback;
			UpdateLock();
		}
		
		public void SetButtonPressedCallback(OeMenuObject.Callback callback)
		{
			_mCallbackButtonPressed = callback;
		}

		/// <summary>
		/// The callback runs immediately so the label is correct before any input.
		/// </summary>
		public void SetButtonUpdateTextCallback(OeMenuObject.Callback callback)
		{
			_mCallbackUpdateText = callback;
			if (_mCallbackUpdateText != null)
			{
				_mCallbackUpdateText(this);
			}
		}

		public void SetButtonOnUpdateCallback(OeMenuObject.Callback callback)
		{
			_mCallbackOnUpdate = callback;
			if (_mCallbackOnUpdate != null)
			{
				_mCallbackOnUpdate(this);
			}
		}

		private bool IsMouseInside()
		{
			int mouseX = (int)(OeInput.Instance().GetScaledMouseForRetroScreenX());
			int mouseY = (int)(OeInput.Instance().GetScaledMouseForRetroScreenY());
			bool isInside = OeRectangle.Contains(GetLeft(MOUSE_AREA_MUL_X, true), GetTop(MOUSE_AREA_MUL_Y, true), GetWidth(MOUSE_AREA_MUL_X), GetHeight(MOUSE_AREA_MUL_Y), mouseX, mouseY);
			return isInside;
		}

		public void SetAction(int check, OeInputAction action)
		{
			_mActionCheck = check;
			_mAction = action;
		}

		/// <summary>
		/// Both sheets must be non-null, since each has its texture initialised.
		/// </summary>
		public void SetSideSheet(OeSheet side, OeSheet sideSelected)
		{
			_mSheetSide = side;
			side.InitTexture();

			_mSheetSideSelected = sideSelected;
			sideSelected.InitTexture();
		}

		public void SetCallbackDrawHUD(OeMenuObject.CallbackDrawHUD callbackDrawHUD)
		{
			_mCallbackDrawHUD = callbackDrawHUD;
		}

		public void SetSideOffsetCentered()
		{
			_mIsSideOffsetCentered = true;
		}

		public void SetStatusString(string status, string font, OeColor color, bool isCenteredX, bool isCenteredY, int x, int y)
		{
			_mStatusColor = color;
			_mStatusString = status;
			_mStatusFont = font;
			_mStatusX = x;
			_mStatusY = y;
			_mStatusCenteredX = isCenteredX;
			_mStatusCenteredY = isCenteredY;
		}

		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			if (_mCallbackDrawHUD != null)
			{
				_mCallbackDrawHUD(this, spriteBatch);
			}
			OeColor color = OeColor.WHITE;
			// The state is derived from flags set during the last Update.
			int state = STATE_NOT_SELECTED;
			if (_mIsSelected && !_mIsLocked )
			{
				state = STATE_SELECTED;
				if (_mIsPressed)
				{
					state = STATE_PRESSING;
				}
			}
			{
				if (state == STATE_SELECTED)
				{
					color = _mColorSelected;
				}

				// A side press keeps the selected colour; only a main press uses the pressed
				// colour.
				if (state == STATE_PRESSING)
				{
					if (_mDrawnSideDirection == 0)
					{
						color = _mColorPressed;
					}
					else
					{
						color = _mColorSelected;
					}
				}
			}
			// The status text shows only while the button is selected but not pressing.
			if (_mStatusString != null && _mStatusFont != null && state == STATE_SELECTED)
			{
				spriteBatch.DrawString(_mStatusFont, _mStatusString, _mStatusColor, 1F, _mStatusX + TEXT_X_OFFSET, _mStatusY + TEXT_Y_OFFSET, OeAlign.ToAlign(_mStatusCenteredX), OeAlign.ToAlign(_mStatusCenteredY));
			}

			// When set, a bound action's glyph replaces the text, drawn at the centre of the
			// unscaled box.
			if (_mAction != null)
			{
				_mAction.DrawGlyph(_mActionCheck, spriteBatch, 1F, _mFont, color, true, true, OeAlign.LEFT, OeAlign.CENTER, GetLeft(1F, false) + GetWidth(1F)/2 + TEXT_X_OFFSET, GetTop(1F, false) + GetHeight(1F)/2 + TEXT_Y_OFFSET);
			}
			else if (_mString != null && _mFont != null)
			{
				string str = _mString;
				if (_mIsLocked)
				{
					str = _mLockString;
				}
				// A locked button shows its lock string in gray.
				OeColor colorWith = _mIsLocked ? OeColor.GRAY : color;
				spriteBatch.DrawString(_mFont, str, colorWith, 1F, GetLeft(1F, false) + GetWidth(1F)/2 + TEXT_X_OFFSET, GetTop(1F, false) + GetHeight(1F)/2 + TEXT_Y_OFFSET, OeAlign.CENTER, OeAlign.CENTER);
			}

			if (_mSheet != null)
			{
				_mSheet.Draw(spriteBatch, OeColor.WHITE, .99F, false, false, null, GetLeft(1F, false), GetTop(1F, false), 1F, 1F, 0F, false, false);
			}
			
			// Debug view of the main mouse hit box.
			if (OeGlobals.INGAME_SHOW_COLLISION)
			{
				OeDrawTool.DrawRectangle(spriteBatch, OeColor.RED, 1F, GetLeft(MOUSE_AREA_MUL_X, true), GetTop(MOUSE_AREA_MUL_Y, true), GetWidth(MOUSE_AREA_MUL_X), GetHeight(MOUSE_AREA_MUL_Y), 0F, false);
			}

			// Each side sheet is drawn plain, or with its selected sheet when that direction was
			// just pressed, at the button's top without interaction offsets.
			if (HasSides())
			{
				OeSheet side = _mSheetSide;
				if (_mDrawnSideDirection == -1)
				{
					side = _mSheetSideSelected;
				}

				float x = GetSideLeftX(1F);
				float y = GetTop(1F, false);
				side.Draw(spriteBatch, OeColor.WHITE, .99F, false, false, null, x, y, 1F, 1F, 0F, true, false);

				side = _mSheetSide;
				if (_mDrawnSideDirection == 1)
				{
					side = _mSheetSideSelected;
				}

				float xx = GetSideRightX(1F);
				side.Draw(spriteBatch, OeColor.WHITE, .99F, false, false, null, xx, y, 1F, 1F, 0F, false, false);

				if (OeGlobals.INGAME_SHOW_COLLISION)
				{
					OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLUE, 1F, GetSideLeftX(MOUSE_AREA_MUL_X), GetTop(MOUSE_AREA_MUL_Y, true), GetSideWidth(MOUSE_AREA_MUL_X), GetSideHeight(MOUSE_AREA_MUL_Y), 0F, false);
					OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLUE, 1F, GetSideRightX(MOUSE_AREA_MUL_X), GetTop(MOUSE_AREA_MUL_Y, true), GetSideWidth(MOUSE_AREA_MUL_X), GetSideHeight(MOUSE_AREA_MUL_Y), 0F, false);
				}
			}
		}
	}
}
