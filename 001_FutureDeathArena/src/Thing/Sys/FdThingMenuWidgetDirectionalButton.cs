namespace FutureDeathArena.Thing.Sys
{
	using AlreNo.Collections;
	using AlreNo.Globals;
	using AlreNo.Input;
	using AlreNo.Thing;
	using AlreNo.Utils;

	/// <summary>
	/// Menu button that performs its action to the left or to the right,
	/// chosen by the left/right inputs or by clicking on either half of it.
	/// </summary>
	internal class FdThingMenuWidgetDirectionalButton : OeThingMenuWidget
	{
		protected const string SETTINGS_INT_BUTTON_ACTION = "INT_BUTTON_ACTION";

		protected const string SETTINGS_STR_DATA = "STR_DATA";

		/// <summary>
		/// What action the button will perform.
		/// </summary>
		public int mButtonAction;

		/// <summary>
		/// -1 for left, 1 for right.
		/// </summary>
		public int mDirection;

		/// <summary>
		/// Pointer in button.
		/// </summary>
		public bool mIsInside;

		/// <summary>
		/// Left mouse select. Will only do 'mButtonAction'
		/// when armed if TRUE and you let go inside the button!
		/// </summary>
		public bool mIsArmedMouse;

		/// <summary>
		/// Right select. Will only do 'mButtonAction' when
		/// armed if TRUE. DOES NOT HAVE TO BE SELECTED!
		/// </summary>
		public bool mIsArmedController;

		public string mData;

		public FdThingMenuWidgetDirectionalButton() : base()
		{
			base.Do_InitSetting(FdThingMenuWidgetDirectionalButton.SETTINGS_INT_BUTTON_ACTION, "-1");
			base.Do_InitSetting(FdThingMenuWidgetDirectionalButton.SETTINGS_STR_DATA, "DEFAULT");
			base.SetAsSelectable();
			// Both directions are turned off in the base widget so left/right presses stay on this
			// button and change its option.
			this.mPermDisableLeft = true;
			this.mPermDisableRight = true;
		}

		/// <summary>
		/// Draws the thing to the screen.
		/// </summary>
		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);
			string text = base.GetText(this.mButtonAction, this.mData, null);
			base.DrawText(spriteBatch, delta, text);
		}

		/// <summary>
		/// Initalizes the thing when its first added.
		/// </summary>
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mButtonAction = base.Get_SettingToInt(FdThingMenuWidgetDirectionalButton.SETTINGS_INT_BUTTON_ACTION);
			// 0 means no direction is armed; UpdateImageState shows frame 0 then.
			this.mDirection = 0;
			this.mIsInside = false;
			this.mIsArmedMouse = false;
			this.mIsArmedController = false;
			this.mData = base.Get_Setting(FdThingMenuWidgetDirectionalButton.SETTINGS_STR_DATA);
		}

		public override void WidgetAction()
		{
			if (!base.Is_OnScreen())
			{
				this.mIsArmedMouse = false;
				this.mIsArmedController = false;
				return;
			}
			this.CheckStatus();
			if (this.mIsArmedMouse || this.mIsArmedController)
			{
				if (this.mIsArmedController)
				{
					// Each controller direction fires when its own stick direction is released,
					// then direction and arm are cleared.
					if ((!OeInput.Instance().GetPlayerAction("GAME_LS_LEFT").IsPressed() && this.mDirection == -1) || (!OeInput.Instance().GetPlayerAction("GAME_LS_RIGHT").IsPressed() && this.mDirection == 1))
					{
						if (base.IsSelected())
						{
							base.DoAction(this.mDirection, this.mButtonAction, this.mData, null);
						}
						this.mIsArmedController = false;
						this.mDirection = 0;
					}
				}
				else if (!OeInput.MOUSE_LEFT_CLICK.IsPressed())
				{
					if (this.mIsInside && base.IsSelected())
					{
						base.DoAction(this.mDirection, this.mButtonAction, this.mData, null);
					}
					this.mIsArmedMouse = false;
					this.mDirection = 0;
				}
			}
			this.UpdateImageState();
		}

		/// <summary>
		/// Updates the state of the image and which frame it is drawing at.
		/// </summary>
		public void UpdateImageState()
		{
			if (this.mDirection == 1)
			{
				base.Do_SetImage(0, 2);
				return;
			}
			if (this.mDirection == -1)
			{
				base.Do_SetImage(0, 1);
				return;
			}
			base.Do_SetImage(0, 0);
		}

		/// <summary>
		/// Checks to see if the button is highlighted.
		/// </summary>
		public void CheckStatus()
		{
			OeRectangle rectangle = base.Get_Drawer().GetCurrentImageDataRender(0, 0).GetCurrentSheet().GetRectangle();
			float mouseX = OeInput.Instance().GetCameraAdjustedMouseForRetroScreenX(base.Get_Camera());
			float mouseY = OeInput.Instance().GetCameraAdjustedMouseForRetroScreenY(base.Get_Camera());
			if (OeInput.Instance().MouseHasChangedPosition())
			{
				// The hit box is centered on the initial position using the current frame's size,
				// so it does not follow later movement.
				if (OeRectangle.Contains((int)base.Get_InitialX() - rectangle.width / 2, (int)base.Get_InitialY() - rectangle.height / 2, rectangle.width, rectangle.height, (int)mouseX, (int)mouseY))
				{
					base.Select();
					this.mIsInside = true;
				}
				else
				{
					this.mIsInside = false;
				}
			}
			if (base.IsSelected())
			{
				if (OeInput.MOUSE_LEFT_CLICK.IsTapped() && this.mIsInside)
				{
					// A click left of the center steps left, otherwise right.
					if (mouseX < (int)base.Get_InitialX())
					{
						this.mDirection = -1;
					}
					else
					{
						this.mDirection = 1;
					}
					this.mIsArmedMouse = true;
					this.mIsArmedController = false;
					return;
				}
				if (OeInput.Instance().GetPlayerAction("GAME_LS_LEFT").IsTapped())
				{
					this.mDirection = -1;
					this.mIsArmedController = true;
					this.mIsArmedMouse = false;
				}
				// Checked after left, so if both are tapped in one frame right wins.
				if (OeInput.Instance().GetPlayerAction("GAME_LS_RIGHT").IsTapped())
				{
					this.mDirection = 1;
					this.mIsArmedController = true;
					this.mIsArmedMouse = false;
				}
			}
		}
	}
}
