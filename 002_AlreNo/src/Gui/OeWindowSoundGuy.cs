/*
 * Provides a window for browsing sounds by name and tuning each one's volume. Picking a name in
 * the list stores it in _mSound, and only then do the play, volume step and volume text controls
 * appear. Every volume change is written through the audio manager's sound data and saved at once.
 */
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Gui
{
	public class OeWindowSoundGuy
	{
		public static string KEY_WINDOW_SOUND_GUY = "Sound Guy";
		/// <summary>
		/// Stays null until a list entry is picked, and the volume controls are hidden until then.
		/// </summary>
		private string _mSound;
		
		public void CreateSoundGuyWindow()
		{
			if(OeGui.StartWindow(KEY_WINDOW_SOUND_GUY, 780, 720)){
				return;
			}
			
			OeGui.Label("Sound", 0, 2);
			OeGui.List<string>(OeAudioManager.Instance().GetSoundsNames(), 0, 20, 500, 700, null, null, delegate(OeWidgetList list){
				_mSound = (string)list.GetSelectedObject();
			});
			
			OeGui.GroupBox("", 500, 0, 280, 720);
			
			if(_mSound != null){
				if(OeGui.Button("Play Sound", 500 + 15, 40, 250, 25)){
					if(_mSound != null){
						OeAudioManager.Instance().PlaySound(_mSound);
					}
				}
				
				if(OeGui.Button("Up", 500 + 15, 80, 50, 25)){
					if(_mSound != null){
						float volume = OeAudioManager.Instance().GetSoundGuyData().GetVolume(_mSound);
						// Raises the volume by 0.05 and rounds to hundredths, so 0.50 becomes
						// 0.55. The sound is then played so the change can be heard, and the data
						// is saved.
						OeAudioManager.Instance().GetSoundGuyData().SetVolume(_mSound, OeMath.RoundToHundredths(volume + 0.05f));
						OeAudioManager.Instance().PlaySound(_mSound);
						
						OeAudioManager.Instance().GetSoundGuyData().Save();
					}
				}
				
				if(OeGui.Button("Down", 500 + 15 + 200, 80, 50, 25)){
					if(_mSound != null){
						float volume = OeAudioManager.Instance().GetSoundGuyData().GetVolume(_mSound);
						// Lowers the volume by 0.05 with the same rounding: 0.55 becomes 0.50. The
						// sound then plays and the data is saved.
						OeAudioManager.Instance().GetSoundGuyData().SetVolume(_mSound, OeMath.RoundToHundredths(volume - 0.05f));
						OeAudioManager.Instance().PlaySound(_mSound);

						OeAudioManager.Instance().GetSoundGuyData().Save();
					}
				}
				
				OeGui.Label("Volume", 500 + 15, 110);
				OeGui.TextBox(500 + 15, 135, 250, 25, OeUtils.ToString(OeAudioManager.Instance().GetSoundGuyData().GetVolume(_mSound)), delegate(string text){
					if(_mSound != null){
						// A typed volume is parsed as a float, stored and saved immediately.
						OeAudioManager.Instance().GetSoundGuyData().SetVolume(_mSound, OeUtils.TryParseFloat(text));
						OeAudioManager.Instance().GetSoundGuyData().Save();
					}
				});
				
			}
			
			// Reload Audio is shown whether or not a sound is selected, and calls the audio
			// manager's Setup with false.
			if(OeGui.Button("Reload Audio", 500 + 15, 720 - 50, 250, 25)){
				OeAudioManager.Instance().Setup(false);
			}
			
			OeGui.EndWindow();
		}
	}
}
