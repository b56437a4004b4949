/*
 * Fills the window with one list built from the thing-settings manager's array and passes the
 * index of the picked entry to the thing part given at construction.
 */
using AlreNo.Resources;
using AlreNo.LevelData;
using AlreNo.Utils;

namespace AlreNo.Editor
{
	internal class OeEditorWindowThingSelector : OeEditorWindow
	{

		public const int WIDTH = 500;
		public const int HEIGHT = 600;

		public const string NAME = "THING_SELECT";

		private OeEditorPartThing _mThing;

        public OeEditorWindowThingSelector(OeEditor editor, OeEditorPartThing thing) : base(NAME, editor, WIDTH, HEIGHT)
		{
			_mBoundPart = 2;
			this._mThing = thing;
			_mDisableTransparency = true;
			var component = new OeEditorWindowComponentList<OeThingSettings>(this, OeThingSettingsManager.Instance().GetArray(), 0, 0, WIDTH, HEIGHT);
            component.SetActionPerformed(
				(OeEditorWindowComponent caller) =>
				{
					// The index is passed on as is, so it must match the entry's position in the
					// array handed to the list above.
					_mThing.SetThingSettings(((OeEditorWindowComponentList<OeThingSettings>) caller).GetSelectedIndex());
				}
			);
			AddComponent(component);
		}

		public override int GetMinimizeOrderNumber()
		{
			return 8;
		}
	}
}
