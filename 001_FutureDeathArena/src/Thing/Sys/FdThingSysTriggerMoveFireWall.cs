/*
 * On first player contact it sends broadcast 26 carrying the INT_SPEED setting (default 1), then
 * completes as a one-shot trigger.
 */
using System;

namespace FutureDeathArena.Thing.Sys
{
	class FdThingSysTriggerMoveFireWall : FdThingSysTriggerBase
	{
		public const String SETTINGS_INT_SPEED = "INT_SPEED";

		public FdThingSysTriggerMoveFireWall()
		{
			this.SettingsHelper();
			this.Do_InitSetting(SETTINGS_INT_SPEED, "1");
		}

		public override void DoAction()
		{
			this.Do_SendBroadcast(26, this.Get_SettingToInt(SETTINGS_INT_SPEED));
		}

		public override void DoPermanentAction()
		{
		}
	}
}
