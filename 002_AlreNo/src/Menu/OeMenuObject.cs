using System;

using AlreNo.Globals;
using AlreNo.Utils;
using AlreNo.Input;
using AlreNo.Core;


namespace AlreNo.Menu
{
    /// <summary>
    /// Generic base class for all menu objects
    /// </summary>
    public class OeMenuObject
    {
        /// <summary>
        /// Key for setting or getting whether or not an object is selectable NOT including x and y
        /// </summary>
        public const string TAG_IS_SELECTABLE = "TAG_IS_SELECTABLE";


        /// <summary>
        /// Tag of current selected element
        /// </summary>
        protected static int _mGlobalSelectedIdTag = -1;
        /// <summary>
        /// Counter to add object for distinguishing
        /// </summary>
        private static int _mGlobalIdCounter = 0;

        /// <summary>
        /// Menu this object belongs to
        /// </summary>
        private OeMenu _mMenu;
        /// <summary>
        /// Whether or not you can go left
        /// </summary>
        public bool mDisableLeft;
        /// <summary>
        /// Whether or not you can go right
        /// </summary>
        public bool mDisableRight;
        /// <summary>
        /// Whether or not you can go up
        /// </summary>
        public bool mDisableUp;
        /// <summary>
        /// Whether or not you can go down
        /// </summary>
        public bool mDisableDown;
        /// <summary>
        /// Whether or not this object can be selected
        /// </summary>
        public bool mIsSelectable;
        /// <summary>
        /// Private ID Tag for distinguishing
        /// </summary>
        protected int _mPrivateIdTag;
        /// <summary>
        /// X coordinate
        /// </summary>
        protected int _mPositionX;
        /// <summary>
        /// Y Coordinate
        /// </summary>
        protected int _mPositionY;

        /// <summary>
        /// A callback to be run
        /// </summary>
        /// <param name="caller">The callee pointer</param>
        public delegate void Callback(Object caller);
        /// <summary>
        /// A callback to be run, containing a directional parameter
        /// </summary>
        /// <param name="caller">The callee pointer</param>
        /// <param name="direction">The direction, implementation returns 1 for
        /// Right/Up and -1 for Left/Down. Basically, in the opposite
        /// direction each menu object is meant to be moved in. Confused yet?</param>
        public delegate void CallbackDirectional(Object caller, int direction);
        /// <summary>
        /// A callback to be run that contains a boolean return value for checking
        /// a condition.
        /// </summary>
        /// <param name="caller">The callee pointer</param>
        public delegate bool CallbackConditional(Object caller);
        /// <summary>
        /// A callback to draw a HUD
        /// </summary>
        /// <param name="caller">The callee pointer</param>
        /// <param name="spriteBatch">The OeSpriteBatch</param>
        public delegate void CallbackDrawHUD(Object caller, OeSpriteBatch spriteBatch);
        /// <summary>
        /// A callback to draw an object
        /// </summary>
        /// <param name="caller">The callee pointer</param>
        /// <param name="spriteBatch">The OeSpriteBatch</param>
        /// <param name="delta">The realtime used for framerate independence</param>
        public delegate void CallbackDraw(Object caller, OeSpriteBatch spriteBatch, double delta);

        /// <summary>
        /// Creates a new OeMenuObject for storing within a main menu
        /// </summary>
        /// <param name="menu">Menu this object resides in</param>
        /// <param name="x">X coordinate on the primary screen</param>
        /// <param name="y">Y coordinate on the primary screen</param>
        public OeMenuObject(OeMenu menu, int x, int y)
        {
            _mMenu = menu;
            mDisableLeft = false;
            mDisableRight = false;
            mDisableUp = false;
            mDisableDown = false;
            mIsSelectable = false;

            // Each object gets a unique id from a static counter. The counter is never reset, so
            // ids stay unique across all menus.
            _mPrivateIdTag = _mGlobalIdCounter;

            _mPositionX = x;
            _mPositionY = y;

            //Increment count
            _mGlobalIdCounter++;
        }

        /// <summary>
        /// Updates the object, meant to be overriden
        /// </summary>
        public virtual void  Update() { }

        /// <summary>
        /// Draws the object HUD, meant to be overriden
        /// </summary>
        /// <param name="spriteBatch"></param>
        public virtual void  DrawHud(OeSpriteBatch spriteBatch) { }

        /// <summary>
        /// Gets the x coordinate of the item in the menu
        /// </summary>
        /// <returns>X position of item in menu space</returns>
        public int GetX()
        {
            return _mPositionX;
        }
        /// <summary>
        /// Gets the y coordinate of the item in the menu
        /// </summary>
        /// <returns>Y position of item in menu space</returns>
        public int GetY()
        {
            return _mPositionY;
        }

        /// <summary>
        /// Returns if the current object is selected or not
        /// </summary>
        /// <returns>True if selected</returns>
        public bool IsSelected()
        {
            // Only one object in the whole program can be selected at a time, because the selected
            // tag is static.
            return (_mPrivateIdTag == _mGlobalSelectedIdTag);
        }
        
        /// <summary>
        /// Selects this objectTag
        /// </summary>
        public void Select()
        {
            // Selecting here deselects every other object in every menu, including objects in a
            // parent menu.
            _mGlobalSelectedIdTag = _mPrivateIdTag;
        }

        /// <summary>
        /// Returns the menu this object is stored in
        /// </summary>
        /// <returns>Menu</returns>
        public OeMenu GetMenu()
        {
            return _mMenu;
        }

        /// <summary>
        /// Returns the Map Extension for this object which is the same as the menu that it was
        /// created in.
        /// </summary>
        /// <returns>Map Extension</returns>
        public OeMapExtension GetExtension()
        {
            // This throws if the object was created with a null menu.
            return GetMenu().GetExtension();
        }
    }
}
