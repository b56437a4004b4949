/*
 * Carries only an INT_NUMBER setting, defaulting to -1, and marks itself permanently complete as
 * soon as it starts.
 */
using System;

namespace FutureDeathArena.Thing.Sys
{
	class FdThingSysMarker : FdThing
	{
		private const String SETTINGS_INT_NUMBER = "INT_NUMBER";

		public FdThingSysMarker()
			: base()
		{
			this.Do_InitSetting(SETTINGS_INT_NUMBER, "-1");
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.Do_SetCompletePermanently();
		}
	}
}
