/*
 * On first player contact it sets the escape-sequence shake from two settings, a float multiplier
 * and an integer amount, both defaulting to 1, then completes.
 */
using System;

namespace FutureDeathArena.Thing.Sys
{
	class FdThingSysTriggerSetShakeAmount : FdThingSysTriggerBase
	{
		public const String SETTINGS_INT_AMOUNT = "INT_AMOUNT";
		public const String SETTINGS_FLT_MUL = "FLT_MUL";

		public FdThingSysTriggerSetShakeAmount()
		{
			this.SettingsHelper();
			this.Do_InitSetting(SETTINGS_INT_AMOUNT, "1");
			this.Do_InitSetting(SETTINGS_FLT_MUL, "1");
		}

		public override void DoAction()
		{
			// The multiplier is passed first and the amount second, the reverse of the order in
			// which the settings are declared.
			this.Get_FdExtension().SetEscapeSequenceShakeAmount(
				this.Get_SettingToFloat(SETTINGS_FLT_MUL),
				this.Get_SettingToInt(SETTINGS_INT_AMOUNT));
		}

		public override void DoPermanentAction()
		{
		}
	}
}
