using System;
using System.Linq;
using AlreNo.Core;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Menu
{
    /// <summary>
    /// The menu binder that allows one to set their input for
    /// a player.
    /// </summary>
    internal class OeMenuBind : OeMenu
    {
        /// <summary>
        /// Dim backdrop for background snapshot
        /// </summary>
        private OeColor _mDim;
        /// <summary>
        /// Dim backdrop for text box
        /// </summary>
        private OeColor _mDimTextBox;

        /// <summary>
        /// Name of the data
        /// </summary>
        private string _mDataName;
        /// <summary>
        /// Display name for the binding
        /// </summary>
        private string _mDisplayName;
        /// <summary>
        /// The index to start from
        /// </summary>
        private int _mIndex;
        /// <summary>
        /// The player
        /// </summary>
        private int _mPlayer;

        /// <summary>
        /// Creates a new OeMenuBind
        /// </summary>
        /// <param name="extension">Extension to use</param>
        /// <param name="player">The player</param>
        /// <param name="dataName">Name of the data object</param>
        /// <param name="index">The index of the binding to start from</param>
        /// <param name="displayName">The display name of the binding</param>
        public OeMenuBind(OeMapExtension extension, int player, string dataName, int index, String displayName)
            : base(extension)
        {
            _mDisplayName = displayName;
            _mPlayer = player;
            _mDataName = dataName;
            _mIndex = index;

            // The 127 alpha is about half transparent.
            _mDim = new OeColor(0, 0, 0, 127);
            _mDimTextBox = OeColor.BLACK;
        }

        /// <summary>
        /// Attempts to update the starter binding, and goes backwards to its parent menu once it is set
        /// </summary>
        public override void Update()
        {
            // This returns true once the new binding is set, and then the prompt closes. Back
            // input is not checked here, because this Update replaces the base one.
            if(OeUtils.UpdateBinding(_mPlayer, _mIndex, _mDataName))
            {
                GoBackwards();
            }
        }

        /// <summary>
        /// Draws the background and dims it with a box containing instructions and message
        /// </summary>
        /// <param name="spriteBatch">Sprite batch to draw with</param>
        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            // The parent menu is drawn first, behind the prompt. This requires a parent menu, so
            // the prompt has to be opened through GoForward.
            _mBackwardMenu.DrawMenuHud(spriteBatch);

            int w = OeConfigFile.ENGINE_INTERNAL_WIDTH;
            int h = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
            const float ratio = .55f;

            // The prompt box covers 55% of the screen. For example, 640 by 360 gives a box of 352
            // by 198.
            float nw = w * ratio;
            float nh = h * ratio;

            int width = (int)nw, height = (int)nh;

            // A lighter rectangle 25 pixels larger is drawn first, so its edge shows around the
            // black box as a border.
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.MUTE_LGRAY, 1.0f, w / 2, h / 2, width + 25, height + 25, 0.0f, true);
            OeDrawTool.DrawRectangle(spriteBatch, _mDimTextBox, 1.0f, w / 2, h / 2, width, height, 0.0f, true);

            String str = OeStrings.Get("GEN_BIND_PROMPT_1") + " '" + _mDisplayName + "'\n\n\n";
            str += OeStrings.Get("GEN_BIND_PROMPT_2") + "\n\n\n";
            str += OeStrings.Get("GEN_BIND_PROMPT_3") + "\n\n\n";
            str += OeStrings.Get("GEN_BIND_PROMPT_4");

            spriteBatch.DrawString("game", str, OeColor.WHITE, 1.0f,
                w / 2, h / 2, OeAlign.CENTER, OeAlign.CENTER);
        }
    }
}
