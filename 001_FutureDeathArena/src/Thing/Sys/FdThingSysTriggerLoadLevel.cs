/*
 * On first player contact it sends the game to its clear state through the extension, then
 * completes.
 */
namespace FutureDeathArena.Thing.Sys
{
	class FdThingSysTriggerLoadLevel : FdThingSysTriggerBase
	{
		public FdThingSysTriggerLoadLevel()
		{
			this.SettingsHelper();
		}

		public override void DoAction()
		{
			this.Get_FdExtension().GoToClearState();
		}

		public override void DoPermanentAction()
		{
		}
	}
}
