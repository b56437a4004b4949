/*
 * Detects gamepad activity and assigns pads to players through OeInput. A pad counts as used when
 * a button is down at an index of OeInput's button array below 15 or equal to 16 or 17, BigButton
 * excluded. When OVERRIDE_ONLY_CONTROLLER is not -1, scans are limited to that pad index. The
 * static _mTempController array remembers pads pressed in onRelease mode, so a later call can
 * assign them once their buttons are up.
 */
using Microsoft.Xna.Framework.Input;
using AlreNo.Globals;
using AlreNo.Input;

namespace AlreNo.Utils
{
	public class OeControllerUtils
	{
		/// <summary>
		/// One slot per pad index: -1 means nothing is pending, otherwise the slot holds its own
		/// index.
		/// </summary>
		private static int[] _mTempController;
		static OeControllerUtils()
		{
			_mTempController = new int[] { -1, -1, -1, -1 };
		}
		private static bool IsControllerBeingUsed(GamePadState controller)
		{
			var buttons = OeInput.Instance().GetButtonsArray();
			for (int i = 0, l = buttons.Length; i < l; i++)
			{
				if (i < 15 || i == 16 || i == 17)
				{
					var b = buttons[i];
					if (b != Buttons.BigButton && controller.IsButtonDown(b))
					{
						return true;
					}
				}
			}
			return false;
		}
		public static bool IsAnyControllerBeingUsed()
		{
			if (CheckForAnyControllerInput() != -1)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns the first connected, active pad index, or -1 when there is none.
		/// </summary>
		private static int CheckForAnyControllerInput()
		{
			for (int i = 0; i < OeConfigFile.ENGINE_MAX_CONTROLLERS; i++)
			{
				if (OeGlobals.OVERRIDE_ONLY_CONTROLLER == -1 || OeGlobals.OVERRIDE_ONLY_CONTROLLER == i)
				{
					var controller = OeInput.Instance().GetController(i);
					if (controller.IsConnected && IsControllerBeingUsed(controller))
					{
						return i;
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Gives each connected pad that no player holds to the first player without a controller,
		/// in pad order.
		/// </summary>
		public static void DoDebugMultiplayerControllerChange()
		{
			var maxControllers = OeConfigFile.ENGINE_MAX_CONTROLLERS;
			for (int i = 0; i < maxControllers; i++)
			{
				var controller = OeInput.Instance().GetController(i);
				if (controller.IsConnected)
				{
					var used = false;
					for (int j = 0; j < maxControllers; j++)
					{
						if (OeInput.Instance().GetPlayer(j).GetControllerNumber() == i)
						{
							used = true;
						}
					}
					if (!used)
					{
						for (int j = 0; j < maxControllers; j++)
						{
							var player = OeInput.Instance().GetPlayer(j);
							if (!player.IsControllerSet())
							{
								player.SetController(i);
								break;
							}
						}
					}
				}
			}
		}
		public static void DoDefaultControllerChange(int playerNum, bool onRelease, bool onePlayer)
		{
			var player = OeInput.Instance().GetPlayer(playerNum);
			var controllerNumber = player.GetControllerNumber();
			// With onePlayer, a player who already has a pad may still switch; the player's
			// current pad is skipped.
			if (!player.IsControllerSet() || onePlayer)
			{
				for (int i = 0; i < OeConfigFile.ENGINE_MAX_CONTROLLERS; i++)
				{
					if (i != controllerNumber)
					{
						if (OeGlobals.OVERRIDE_ONLY_CONTROLLER == -1 || OeGlobals.OVERRIDE_ONLY_CONTROLLER == i)
						{
							var controller = OeInput.Instance().GetController(i);
							if (controller.IsConnected)
							{
								if (IsControllerBeingUsed(controller))
								{
									// With onRelease, a pressed pad is only marked. On a later
									// call, once its buttons are up, the else branch assigns it
									// and ends the scan. An immediate assignment does not end the
									// loop, so a later active pad can override it.
									if (onRelease)
									{
										_mTempController[i] = i;
									}
									else
									{
										player.SetController(i);
										_mTempController[i] = -1;
									}
								}
								else
								{
									if (_mTempController[i] != -1)
									{
										player.SetController(i);
										_mTempController[i] = -1;
										break;
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
