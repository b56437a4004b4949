/*
 * Plays the sound named by STR_SFX once, on first player contact, then completes. The name is read
 * at each start, so it follows the setting current at that moment.
 */
using System;

namespace FutureDeathArena.Thing.Sys
{
	class FdThingSysTriggerPlaySfx : FdThingSysTriggerBase
	{
		protected const String SETTINGS_STR_SFX = "STR_SFX";

		public String mStringSfx;

		public FdThingSysTriggerPlaySfx()
		{
			this.SettingsHelper();
			this.Do_InitSetting(SETTINGS_STR_SFX, "WHATEVER");
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mStringSfx = this.Get_Setting(SETTINGS_STR_SFX);
		}

		public override void DoAction()
		{
			this.Do_PlaySound(this.mStringSfx);
		}

		public override void DoPermanentAction()
		{
		}
	}
}
