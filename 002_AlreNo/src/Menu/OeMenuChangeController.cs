using System;
using System.Linq;
using System.Text;
using AlreNo.Core;
using AlreNo.Collections;
using AlreNo.Utils;
using AlreNo.Input;
using AlreNo.Globals;

namespace AlreNo.Menu
{
    /// <summary>
    /// A menu that listens to a device to switch to that controller/input type.
    /// </summary>
    class OeMenuChangeController : OeMenu
    {
        /// <summary>
        /// The player
        /// </summary>
        private int _mPlayer;
        /// <summary>
        /// If this has been incremented, meaning, is this the second time
        /// this has run?
        /// </summary>
        private bool _mControllersHaveBeenReset;

        /// <summary>
        /// Color for sidebars of this menu
        /// </summary>
        private OeColor _mDim;
        /// <summary>
        /// Dim backdrop for text box
        /// </summary>
        private OeColor _mDimTextBox;
        /// <summary>
        /// Timer to refresh the controllers located
        /// </summary>
        private OeFrameTimer _mTimerRefreshControllers;

        /// <summary>
        /// String builder for message to ensure no new strings are created while
        /// this is runing
        /// </summary>
        private StringBuilder _mStringBuilderMessage;

        /// <summary>
        /// Creates a new OeMenuChangeController
        /// </summary>
        /// <param name="extension">The OeMapExtension to use</param>
        /// <param name="player">The player to check for</param>
        public OeMenuChangeController(OeMapExtension extension, int player) 
            : base(extension)
        {
            _mPlayer = player;
            _mControllersHaveBeenReset = false;

            _mDim = new OeColor(0, 0, 0, 127);
            _mDimTextBox = OeColor.BLACK;
            // 60 frames is about one second at 60 updates per second.
            _mTimerRefreshControllers = new OeFrameTimer(60);

            _mStringBuilderMessage = new StringBuilder();
        }

        /// <summary>
        /// Goes backwards once escape is pressed or a controller has been set for the player
        /// </summary>
        public override void Update()
        {
            if (!_mControllersHaveBeenReset)
            {
                // The first update frees the player's controller, so the next one used is taken.
                OeInput.Instance().GetPlayer(_mPlayer).UnsetController();
                _mControllersHaveBeenReset = true;
            }

            if (OeInput.KEY_ESCAPE.IsTapped())
            {
                GoBackwards();
                return;
            }

            // The prompt closes as soon as the player has a controller set again.
            if (OeInput.Instance().GetPlayer(_mPlayer).IsControllerSet())
            {
                GoBackwards();
                return;
            }
        }

        /// <summary>
        /// Draws the background of the sub menu with information about it
        /// </summary>
        /// <param name="spriteBatch">To draw with</param>
        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            // The parent menu is drawn behind this prompt, so this menu has to be opened with
            // GoForward first.
            _mBackwardMenu.DrawMenuHud(spriteBatch);

            int w = OeConfigFile.ENGINE_INTERNAL_WIDTH;
            int h = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
            const float ratio = .65f;

            float nw = w * ratio;
            // The height uses 0.85 instead of the 0.65 ratio, so the box is taller than it is wide
            // in proportion to the screen.
            float nh = h * .85f;

            int width = (int)nw, height = (int)nh;

            OeDrawTool.DrawRectangle(spriteBatch, OeColor.MUTE_LGRAY, 1.0f, w / 2, h / 2, width + 25, height + 25, 0.0f, true);
            OeDrawTool.DrawRectangle(spriteBatch, _mDimTextBox, 1.0f, w / 2, h / 2, width, height, 0.0f, true);


            // The builder is cleared on every draw, so the message is rebuilt each frame and its
            // text never accumulates.
            _mStringBuilderMessage.Clear();
            _mStringBuilderMessage.Append(OeStrings.Get("GEN_CHANGE_CONTROLLER_PROMPT_1") + "\n\n\n");
            _mStringBuilderMessage.Append(OeStrings.Get("GEN_CHANGE_CONTROLLER_PROMPT_2") + "\n\n\n");
            _mStringBuilderMessage.Append(OeStrings.Get("GEN_CHANGE_CONTROLLER_PROMPT_3") + "\n\n\n");
            _mStringBuilderMessage.Append("--------------------------------------\n\n\n");
            _mStringBuilderMessage.Append(OeStrings.Get("GEN_CHANGE_CONTROLLER_PROMPT_4") + ":\n\n");

            spriteBatch.DrawString("game", _mStringBuilderMessage.ToString(), OeColor.WHITE, 1.0f,
                w / 2, h / 2, OeAlign.CENTER, OeAlign.CENTER);
        }
    }
}
