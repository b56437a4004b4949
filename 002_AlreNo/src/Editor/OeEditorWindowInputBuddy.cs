/*
 * A 1000x800 editor window that lists every game input as a row with three binding buttons for
 * player 0 and lets the user rebind them. Clicking a button stores the player, input name and slot
 * index in static fields and sets _mBinding. While that flag is set, Update hands each frame to
 * OeUtils.UpdateBinding instead of the normal window update, until that call returns true. The
 * window also has a button that resets player 0's bindings to their defaults.
 */
#region

using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Input.Checks;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
using SDL2;

#endregion

namespace AlreNo.Editor
{
    internal class OeEditorWindowInputBuddy : OeEditorWindow
    {
        /// <summary>
        /// While true, the window's normal update is skipped and the pending rebind receives the
        /// input.
        /// </summary>
        public bool _mBinding;


        public OeEditorWindowInputBuddy(OeEditor editor)
            : base(NAME, editor, 1000, 800)
        {
            Reset();
        }

        public override void Update()
        {
            if (_mBinding)
            {
                // The flag is cleared only when UpdateBinding returns true for the stored target,
                // so capture can span many frames.
                if (OeUtils.UpdateBinding(mPlayer, mIndex, mDataName))
                {
                    _mBinding = false;
                }
            }
            else
            {
                base.Update();
            }
        }

        public void Reset()
        {
            // Clearing the components first keeps Setup from stacking a second set of rows on top
            // of the old ones.
            _mComponents.Clear();
            Setup();
        }


        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);
        }

        public void Setup()
        {
            var inputNames = OeInputListGame.GetArrayInput();
            // Rows are 25 pixels apart, starting at y=10, so the row at i=3 sits at y=85.
            var rowHeight = 25;
            var x = 10;
            var baseY = 10;
            for (var i = 0; i < inputNames.Length; i++)
            {
                AddBindRow(x, baseY + rowHeight * i, 0, inputNames[i]);
            }

            // Only player 0 is reset, which is the same player every row is built for.
            AddButton("Reset Bindings", 10, 700, 150, 25, null, (caller) => { OeInput.Instance().GetPlayer(0).ResetBindingsToDefault(); });
        }

        #region ObjectEditor

        public void AddBindRow(int x, int y, int player, string dataName)
        {
            AddLabel(dataName, x, y);
            // There are three slots per input. Slot i's button is at x+250+250*i, so with x=10 the
            // buttons are at 260, 510 and 760.
            for (var i = 0; i < 3; i++)
            {
                AddBindButton(x + 250 + 250 * i, y, player, dataName, i);
            }
        }

        public void AddBindButton(int x, int y, int player, string dataName, int index)
        {
            // The label starts as NOT_SET. The first callback replaces it with the glyph string of
            // the check stored at this slot.
            AddButton("NOT_SET", x, y, 150, 25, (caller) =>
            {
                var button = (OeEditorWindowComponentButton)caller;
                OeInputCheckSomething data = OeInput.Instance().GetPlayer(player).GetData(dataName).GetCheck(index);
                button.SetText(data.GetGlyphString());
            }, (caller) =>
            {
                // The target goes into static fields read by Update, so every instance of this
                // window shares one pending rebind.
                mDataName = dataName;
                mPlayer = player;
                mIndex = index;
                _mBinding = true;
            });
        }

        public override int GetMinimizeOrderNumber()
        {
            return 10;
        }

        #endregion

        #region EditorStatics

        /// <summary>
        /// These fields hold the target of the pending rebind. A bind button writes them and Update
        /// passes them to UpdateBinding.
        /// </summary>
        public static string mDataName;
        public static int mIndex;
        public static int mPlayer;

        public const string NAME = "INPUTBUDDY";

        #endregion
    }
}
