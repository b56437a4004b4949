/*
 * Shows the settings of a thing instance as editable controls, one control per key/value string
 * pair. Load clears the window, adds the instance's name and id labels, then lays the pairs out in
 * columns and resizes the window to fit them. AddPair picks the control type by key prefix. A DTN_
 * key gets three checkboxes for -1, 0 and 1, a BLN_ key gets one checkbox, and any other key gets
 * a text box. Each control rereads pair.mValue in its pre-update callback and writes back to it in
 * its action. Edits therefore change the instance's pairs directly.
 */
using AlreNo.Collections;
using AlreNo.Editor;
using AlreNo.LevelData;
using AlreNo.Utils;
namespace AlreNo.Editor
{
using AlreNo.Collections;
using AlreNo.LevelData;
using AlreNo.Utils;
	internal class OeEditorWindowThingData : OeEditorWindow
	{
		/// <summary>
		/// Hides the base class's NAME; the constructor passes the same text as a literal.
		/// </summary>
		public new const string NAME = "THING_DATA";
		/* ------------------------------------------- */
		/* -- INIT -------------------------- */
		/* ------------------------------------------- */

		public OeEditorWindowThingData(OeEditor editor)
			: base("THING_DATA", editor, 450, 300)
		{
			_mBoundPart = 2;
			_mDisableTransparency = true;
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
			return 7;
		}

		/* ------------------------------------------- */
		/* -- UTILS -------------------------- */
		/* ------------------------------------------- */
		
		public const int TEXTBOX_WIDTH = 400;
		public const int SECTION_WIDTH = 450;

		public void Load(OeThingInstance instance)
		{
			Clear();

			var list = instance.mArraySettingsData;

			AddComponent(new OeEditorWindowComponentLabel(this, instance.GetName(), 10, 10));
			AddComponent(new OeEditorWindowComponentLabel(this, instance.mId.ToString(), TEXTBOX_WIDTH, 10));
			
			int x = 0;
			int y = 0;
			int section = 0;
			int sectionCount = 0;
			int highestX = 0;
			int highestY = 0;
			int maxSectionCount = 13;
			// Each column holds 14 rows, because sectionCount wraps once it would pass 13. For
			// example, 20 pairs put rows 0-13 in column 0 and the rest in column 1. That gives
			// highestX 460 and highestY 40+60*13 = 820, so the window becomes 910 by 880.
			for (int i = 0; i < list.Count; i++)
			{
				y = 40 + 60 * sectionCount;
				if (y > highestY)
				{
					highestY = y;
				}

				x = 10 + section * SECTION_WIDTH;
				if (x > highestX)
				{
					highestX = x;
				}

				AddPair(i, list[i], TEXTBOX_WIDTH, x, y);

				if (++sectionCount > maxSectionCount)
				{
					sectionCount = 0;
					section++;
				}
			}

			// With no pairs, both maxima stay 0, giving a 450 by 60 window.
			SetWidth(highestX + SECTION_WIDTH);
			SetHeight(highestY + 60);
		}

		public void Clear()
		{
			_mComponents.Clear();
		}

		private void AddDirectionCb(string direction, OeStringPair pair, int x, int y)
		{
			// Unchecking never clears the value, but only the box matching mValue is shown checked
			// on the next refresh. Checking another box therefore moves the selection.
			AddCheckbox(direction, x, y + 20, caller =>
			{
				bool ret = false;
				string val = pair.mValue;

				if (string.Equals(val, direction))
				{
					ret = true;
				}
				((OeEditorWindowComponentCheckbox)caller).SetIsPressed(ret);
			},
				caller =>
				{
					if (((OeEditorWindowComponentCheckbox) caller).IsPressed())
					{
						pair.mValue = direction;
					}
				});
		}

		private void AddPair(int number, OeStringPair pair, int width, int x, int y)
		{
			if (pair.mKey.StartsWith("DTN_"))
			{
				AddLabel(pair.mKey, x, y);
				int per = 60;
				int yOff = 10;

				AddDirectionCb("-1", pair, x, y + yOff);
				AddDirectionCb("0", pair, x + per, y + yOff);
				AddDirectionCb("1", pair, x + per*2, y + yOff);
			}
			else if (pair.mKey.StartsWith("BLN_"))
			{
				AddCheckbox(pair.mKey, x, y + 20, caller =>
				{
					bool pressed = false;
					string val = pair.mValue;
					// A null value shows unchecked. "t" or "true" in any case shows checked, and
					// anything else shows unchecked.
					if (val != null)
					{
						string c = val.ToUpperInvariant();
						if (string.Equals(c, "T") || string.Equals(c, "TRUE"))
						{
							pressed = true;
						}
						else
						{
							pressed = false;
						}
					}
					((OeEditorWindowComponentCheckbox) caller).SetIsPressed(pressed);
				},
					caller =>
					{
						// Writes back the normalised "T" or "F", whatever spelling was read.
						if (((OeEditorWindowComponentCheckbox) caller).IsPressed())
						{
							pair.mValue = "T";
						}
						else
						{
							pair.mValue = "F";
						}
					});
			}
			else
			{
				AddLabel(pair.mKey, x, y);

				var textbox = new OeEditorWindowComponentTextBox(this, x, y + 20, width, 25);
				// The text is replaced with the pair's value each refresh, and only the action
				// copies the typed text back into the pair.
				textbox.SetPreUpdate(caller =>
				{
					((OeEditorWindowComponentTextBox) caller).SetString(pair.mValue);
				});
				textbox.SetActionPerformed(caller =>
				{
					pair.mValue = ((OeEditorWindowComponentTextBox) caller).GetString();
				});
				AddComponent(textbox);
			}
		}
	}
}
