using AlreNo.Core;

namespace FutureDeathArena
{
	/// <summary>
	/// Reads and writes recordings of FdRecordingFrame input.
	/// </summary>
	class FdRecordingHandler : OeRecordingHandler
	{
		protected override OeRecordingFrame CreateFrame()
		{
			return new FdRecordingFrame();
		}
	}
}
