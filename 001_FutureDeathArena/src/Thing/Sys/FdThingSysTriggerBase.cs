/*
 * Abstract base for invisible trigger zones that react only to the player. The body is sized from
 * the width and height settings, counted in tiles. The first contact runs DoAction once. A
 * non-permanent trigger then completes. A permanent one, which sets _mIsPermanent after calling
 * base.Do_JustStarted, instead runs DoPermanentAction every Do_Action after that. Subclass
 * constructors call SettingsHelper so that the size settings exist.
 */
using System;
using AlreNo.Utils;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Sys
{
	/// <summary>
	/// Base trigger for all the trigger thingies
	/// </summary>
	abstract class FdThingSysTriggerBase : FdThing
	{
		protected const String SETTINGS_INT_WIDTH = "INT_WIDTH";
		protected const String SETTINGS_INT_HEIGHT = "INT_HEIGHT";

		protected bool _mIsPermanent;
		protected bool _mIsActive;

		public abstract void DoAction();
		public abstract void DoPermanentAction();

		protected void SettingsHelper()
		{
			this.Do_InitSetting(SETTINGS_INT_WIDTH, "0");
			this.Do_InitSetting(SETTINGS_INT_HEIGHT, "0");
		}

		public FdThingSysTriggerBase()
		{
		}

		public void CollidedWithBody(
			OeBody body1,
			OeBody body2,
			int directionX,
			int directionY,
			int otherDirectionX,
			int otherDirectionY,
			bool isVertical)
		{
			// _mIsActive keeps DoAction to the first contact, even while a permanent trigger stays
			// in contact across frames.
			if (!this._mIsActive)
			{
				//always a one frame method
				this.DoAction();
			}

			this._mIsActive = true;

			if (!this._mIsPermanent)
			{
				this.Do_SetComplete();
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			// These flags are cleared here, so subclasses must set _mIsPermanent after calling
			// this base method.
			this._mIsPermanent = false;
			this._mIsActive = false;

			this.Get_Body().mIgnoreBullets = true;
			this.Get_Body().mIgnoreEverythingExceptPlayer = true;

			int w = this.Get_SettingToInt(SETTINGS_INT_WIDTH);
			int h = this.Get_SettingToInt(SETTINGS_INT_HEIGHT);
			// A value of 1 gives a 1-pixel edge, and any other value counts tiles. A width of 3
			// gives 3 * ENGINE_TILE_SIZE pixels, and 0 gives zero width.
			this.Get_Body().SetWidth(w == 1 ? 1 : w * OeConfigFile.ENGINE_TILE_SIZE);
			this.Get_Body().SetHeight(h == 1 ? 1 : h * OeConfigFile.ENGINE_TILE_SIZE);
			this.Get_Body().mCollideWithBody = new OeBody.ColliderBody(this.CollidedWithBody);
		}

		public override void Do_Action()
		{
			base.Do_Action();
			if (this._mIsPermanent && this._mIsActive)
			{
				this.DoPermanentAction();
			}
		}
	}
}
