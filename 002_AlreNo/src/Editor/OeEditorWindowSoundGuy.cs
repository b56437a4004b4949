/*
 * Builds an editor window for choosing a sound, playing it, editing its stored volume and
 * reloading audio. Picking an entry in the sound list stores its name in _mSound, which is the
 * only state the other controls share. The play button and the volume box do nothing until a sound
 * has been picked. The volume box's pre-update callback copies the stored volume into its text.
 * Its action parses the text, writes the number back to the sound-guy data and saves it.
 */
using AlreNo.Collections;
using AlreNo.Editor;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
using Microsoft.Xna.Framework;
namespace AlreNo.Editor
{
using AlreNo.Utils;
	internal class OeEditorWindowSoundGuy : OeEditorWindow
	{
		/* ------------------------------------------- */
		/* -- VARIABLES -------------------------- */
		/* ------------------------------------------- */

		private string _mSound = null;

		/* ------------------------------------------- */
		/* -- INIT -------------------------- */
		/* ------------------------------------------- */

		public OeEditorWindowSoundGuy(OeEditor editor)
			: base("SOUND_GUY", editor, (1280), (720))
		{
			// Empties the component list before adding this window's own controls, so only the
			// components added below remain.
			_mComponents.Clear();

			AddComponent(new OeEditorWindowComponentLabel(this, "Sound", 0, 2));

			// The list is filled once here from the audio manager's sound names, and nothing in
			// this window refills it later, including the reload button.
			var list = new OeEditorWindowComponentList<string>(this, OeAudioManager.Instance().GetSoundsNames(), 0, 20, 500, 700);
			list.SetActionPerformed(caller =>
			{
				// Stores the picked name; it stays null until the first pick, which is why each
				// handler below checks for null.
				_mSound = ((OeEditorWindowComponentList<string>) caller).GetSelectedObject();
			});
			AddComponent(list);

			AddComponent(new OeEditorWindowComponentGroupBox(this, "", 500, 0, 280, 360));
			AddComponent(new OeEditorWindowComponentLabel(this, "Volume", 515, 100));

			var textboxVolume = new OeEditorWindowComponentTextBox(this, 515, 125, 250, 25);
			textboxVolume.SetPreUpdate(caller =>
			{
				// With no sound picked, the box is left alone and keeps whatever text it already
				// holds.
				if (_mSound != null)
				{
					((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(OeAudioManager.Instance().GetSoundGuyData().GetVolume(_mSound)));
				}
			});
			textboxVolume.SetActionPerformed(caller =>
			{
				if (_mSound != null)
				{
					// Every committed edit is parsed and then saved at once, so the volume is
					// persisted without any separate save step.
					OeAudioManager.Instance().GetSoundGuyData()
						.SetVolume(_mSound, OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString()));
					OeAudioManager.Instance().GetSoundGuyData().Save();
				}
			});
			AddComponent(textboxVolume);

			var buttonPlay = new OeEditorWindowComponentButton(this, "Play Sound", 515, 40, 250, 25);
			buttonPlay.SetActionPerformed(caller =>
			{
				if (_mSound != null)
				{
					OeAudioManager.Instance().PlaySound(_mSound);
				}
			});
			AddComponent(buttonPlay);

			var buttonAudioReload = new OeEditorWindowComponentButton(this, "Reload Audio", 515, 300, 250, 25);
			buttonAudioReload.SetActionPerformed(caller =>
			{
				// Runs the audio manager's setup again with false; the sound list above is not
				// rebuilt by this.
				OeAudioManager.Instance().Setup(false);
			});
			AddComponent(buttonAudioReload);

			AddComponent(new OeEditorWindowComponentGroupBox(this, "", 500, 360, 280, 360));
		}

		/* ------------------------------------------- */
		/* -- RENDER -------------------------- */
		/* ------------------------------------------- */

		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			base.DrawHud(spriteBatch);
		}

		/* ------------------------------------------- */
		/* -- GET/SET -------------------------- */
		/* ------------------------------------------- */

		public override int GetMinimizeOrderNumber()
		{
			// Returns 5 as this window's minimize order number.
			return 5;
		}
	}
}
