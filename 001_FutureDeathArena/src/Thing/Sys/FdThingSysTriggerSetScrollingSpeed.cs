/*
 * On first player contact it passes the INT_SPEED setting, read at that moment, to the extension
 * as the scrolling speed, then completes.
 */
using System;

namespace FutureDeathArena.Thing.Sys
{
	class FdThingSysTriggerSetScrollingSpeed : FdThingSysTriggerBase
	{
		public const String SETTINGS_INT_SPEED = "INT_SPEED";

		public FdThingSysTriggerSetScrollingSpeed()
		{
			this.SettingsHelper();
			this.Do_InitSetting(SETTINGS_INT_SPEED, "1");
		}

		public override void DoAction()
		{
			this.Get_FdExtension().SetScrollingSpeed(this.Get_SettingToInt(SETTINGS_INT_SPEED));
		}

		public override void DoPermanentAction()
		{
		}
	}
}
