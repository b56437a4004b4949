using System;

using AlreNo.Utils;
using AlreNo.Core;
using AlreNo.Collections;
using AlreNo.Resources;
using AlreNo.Input;

namespace AlreNo.Menu
{
    /// <summary>
    /// Base menu class for data driven games, provides all requirements of
    /// a menu based on data object "menus."
    /// 
    /// Meant to be extended.
    /// </summary>
    public class OeMenu
    {
        /// <summary>
        /// Whether or not the movement sounds are disabled
        /// </summary>
        protected bool _mIsDirectionSfxDisabled;
        /// <summary>
        /// Map extension used for our data files
        /// </summary>
        protected OeMapExtension _mExtension;
        /// <summary>
        /// Sub menu currently opened on top of this menu
        /// </summary>
        protected OeMenu _mForwardMenu;
        /// <summary>
        /// Parent menu this menu was opened from
        /// </summary>
        protected OeMenu _mBackwardMenu;
        /// <summary>
        /// Array of menu objects
        /// </summary>
        protected OeList<OeMenuObject> _mArrayMenuObjects;
        /// <summary>
        /// Top movement sound
        /// </summary>
        private static string _mStringMenuUp;
        /// <summary>
        /// Right movement sound
        /// </summary>
        private static string _mStringMenuRight;
        /// <summary>
        /// Down movement sound
        /// </summary>
        private static string _mStringMenuDown;
        /// <summary>
        /// Left movement sound
        /// </summary>
        private static string _mStringMenuLeft;
        /// <summary>
        /// Confirm for selection sound
        /// </summary>
        private static string _mStringMenuConfirm;
        /// <summary>
        /// Sound played when deciding to go backwards
        /// </summary>
        private static string _mStringMenuDeny;
        /// <summary>
        /// Index of last selection for this menu
        /// </summary>
        private int _mSavedLastSelection;

        /// <summary>
        /// Creates a menu class for abstract menu creation
        /// </summary>
        /// <param name="extension">Map extension that will be used by the data driven menu</param>
        public OeMenu(OeMapExtension extension)
        {
            //Constants
            _mSavedLastSelection = -1;
            //Init
            _mExtension = extension;
            // The object order here sets selection indices, and the first selectable object
            // becomes the default selection.
            _mArrayMenuObjects = new OeList<OeMenuObject>();
        }

        /// <summary>
        /// Returns whether or not the menu has a sub menu attached or not
        /// </summary>
        /// <returns>True if root, else if there is at least one sub menu</returns>
        public bool IsOnRoot()
        {
            //Checks for sub menu on either end of this menu
            if (_mBackwardMenu == null && _mForwardMenu == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the menu. Overridable for more logic.
        /// </summary>
        public virtual void Update()
        {
            //Check for new menus
            if(_mForwardMenu != null)
            {
                // While a sub menu is open, only it takes input, so this menu's objects do not
                // update or move the selection.
                _mForwardMenu.Update();
                return;
            }
            //Check for back option
            if (OeInput.Instance().GetPlayerAction("GAME_MENU_BACK").IsTapped() &&
               !OeInput.Instance().GetPlayerAction("GAME_MENU_SELECT").IsTapped() ||
               OeInput.KEY_ESCAPE.IsTapped())
            {
                // Back or Escape at the root does nothing here. Back is ignored when Select is
                // tapped in the same frame, but Escape always counts.
                if (!IsOnRoot())
                {
                    PlayMenuSoundDeny();
                    GoBackwards();
                    return;
                }
            }
            
            // An empty menu must return here, because GetCurrentMenuObject in CheckSelection would
            // index with -1.
            if (_mArrayMenuObjects.Count == 0)
            {
                return;
            }

            //Check that current selection is ok
            CheckDefaultSelection();

            //Check selection update
            CheckSelection();

            //Update all the menu items
            for (int i = 0; i < _mArrayMenuObjects.Count; i++)
            {
                _mArrayMenuObjects[i].Update();
            }
            
        }
        /// <summary>
        /// Checks a menu for a selection with this condition: If no selection is present 
        /// it iterates through until a selection is found
        /// </summary>
        public void CheckDefaultSelection()
        {
            // Selection is one static tag shared by all menu objects, so the selection stays -1
            // only when none of this menu's objects holds it.
            if (GetCurrentSelection() == -1)
            {
                for (int i = 0; i < _mArrayMenuObjects.Count; i++)
                {
                    OeMenuObject menuObject = _mArrayMenuObjects[i];
                    if (menuObject.mIsSelectable)
                    {
                        menuObject.Select();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the HUD for the menus and any background/foreground objects associated with it
        /// </summary>
        /// <param name="spriteBatch">Batcher</param>
        public virtual void DrawHud(OeSpriteBatch spriteBatch)
        {
            // If a sub menu is open, it draws itself instead of this menu
            if (_mForwardMenu != null)
            {
                _mForwardMenu.DrawHud(spriteBatch);
                return;
            }

            DrawMenuHud(spriteBatch);
        }

        /// <summary>
        /// Draws the menu only
        /// </summary>
        /// <param name="spriteBatch">Batcher</param>
        public void DrawMenuHud(OeSpriteBatch spriteBatch)
        {
            //Draw every menu item HUD
            for (int i = 0; i < _mArrayMenuObjects.Count; i++)
            {
                _mArrayMenuObjects[i].DrawHud(spriteBatch);
            }
        }

        /// <summary>
        /// Sets a single sound for movement up
        /// </summary>
        /// <param name="value">Value of the sound name</param>
        public static void SetMenuSoundUp(string value)
        {
            _mStringMenuUp = value;
        }
        /// <summary>
        /// Sets a single sound for movement right
        /// </summary>
        /// <param name="value">Value of the sound name</param>
        public static void SetMenuSoundRight(string value)
        {
            _mStringMenuRight = value;
        }
        /// <summary>
        /// Sets a single sound for movement down
        /// </summary>
        /// <param name="value">Value of the sound name</param>
        public static void SetMenuSoundDown(string value)
        {
            _mStringMenuDown = value;
        }
        /// <summary>
        /// Sets a single sound for movement left
        /// </summary>
        /// <param name="value">Value of the sound name</param>
        public static void SetMenuSoundLeft(string value)
        {
            _mStringMenuLeft = value;
        }
        /// <summary>
        /// Sets a single sound for confimation
        /// </summary>
        /// <param name="value">Value of the sound name</param>
        public static void SetMenuSoundConfirm(string value)
        {
            _mStringMenuConfirm = value;
        }
        /// <summary>
        /// Sets a single sound for going backwards
        /// </summary>
        /// <param name="value">Value of the sound name</param>
        public static void SetMenuSoundDeny(string value)
        {
            _mStringMenuDeny = value;
        }

        /// <summary>
        /// Sets whether movement SFX are disabled
        /// </summary>
        /// <param name="val">If true, no movement sounds will be played</param>
        public void SetIsDirectionSfxDisabled(bool val)
        {
            _mIsDirectionSfxDisabled = val;
        }

        #region Audio Methods

        /// <summary>
        /// Plays the up movement audio
        /// </summary>
        public void PlayMenuSoundUp()
        {
            if (_mStringMenuUp != null && !_mIsDirectionSfxDisabled)
            {
                OeAudioManager.Instance().PlaySound(_mStringMenuUp);
            }
        }
        /// <summary>
        /// Plays the right movement audio
        /// </summary>
        public void PlayMenuSoundRight()
        {
            if (_mStringMenuRight != null && !_mIsDirectionSfxDisabled)
            {
                OeAudioManager.Instance().PlaySound(_mStringMenuRight);
            }
        }
        /// <summary>
        /// Plays the down movement audio
        /// </summary>
        public void PlayMenuSoundDown()
        {
            if (_mStringMenuDown != null && !_mIsDirectionSfxDisabled)
            {
                OeAudioManager.Instance().PlaySound(_mStringMenuDown);
            }
        }
        /// <summary>
        /// Plays the left movement audio
        /// </summary>
        public void PlayMenuSoundLeft()
        {
            if (_mStringMenuLeft != null && !_mIsDirectionSfxDisabled)
            {
                OeAudioManager.Instance().PlaySound(_mStringMenuLeft);
            }
        } 
        /// <summary>
        /// Plays the deny audio (going backwards)
        /// </summary>
        public static void PlayMenuSoundDeny()
        {
            if (_mStringMenuDeny != null)
            {
                OeAudioManager.Instance().PlaySound(_mStringMenuDeny);
            }
        }
        /// <summary>
        /// Plays the confirm audio (going forwards)
        /// </summary>
        public static void PlayMenuSoundConfirm()
        {
            if (_mStringMenuConfirm != null)
            {
                OeAudioManager.Instance().PlaySound(_mStringMenuConfirm);
            }
        }

        #endregion

        #region Get/Add
        /// <summary>
        /// Checks for a selected item and returns the index
        /// </summary>
        /// <returns>Returns current index selection</returns>
        public int GetCurrentSelection()
        {
            for (int i = 0; i < _mArrayMenuObjects.Count; i++)
            {
                if (_mArrayMenuObjects[i].IsSelected())
                {
                    return i;
                }
            }
            //Not found, returns -1
            return -1;
        }
        /// <summary>
        /// Returns the current selection menu object
        /// </summary>
        /// <returns>Menu Object</returns>
        public OeMenuObject GetCurrentMenuObject()
        {
            // This throws when nothing in this menu is selected, because GetCurrentSelection then
            // returns -1.
            return _mArrayMenuObjects[GetCurrentSelection()];
        }
        /// <summary>
        /// Returns the selection menu object
        /// </summary>
        /// <param name="selection">Index selection</param>
        /// <returns>Menu Object</returns>
        public OeMenuObject GetMenuObject(int selection)
        {
            return _mArrayMenuObjects[selection];
        }
        /// <summary>
        /// Adds a new menu object to a list
        /// </summary>
        /// <param name="o">Object</param>
        public void AddMenuObject(OeMenuObject o)
        {
            _mArrayMenuObjects.Add(o);
        }

        public OeMapExtension GetExtension()
        {
            return _mExtension;
        }
        #endregion
        /// <summary>
        /// Selects the closest next menu object
        /// </summary>
        /// <param name="direction">direction index to test for</param>
        /// <param name="furthest">whether or not we are testing for closest (false)
        /// or furthest (true) next object</param>
        /// <returns>Whether or not a new menu was found</returns>
        private bool SelectClosestMenuObject(int direction, bool furthest)
        {
            //Max value default
            float closestDistance = float.MaxValue;
            //Get location of original
            OeMenuObject origin = GetCurrentMenuObject();
            // Start from the current object's position, which the furthest pass may reset along
            // the movement axis to wrap to the opposite edge.
            int x = GetCurrentMenuObject().GetX();
            int y = GetCurrentMenuObject().GetY();

            // Only evaluate for widest or highest if the other two failed. This prevents some
            // broken moving behavior.
            if (furthest)
            {
                if (direction == DIRECTION_RIGHT)
                {
                    // For wrapping right, x becomes 0 so every object to the right counts, and the
                    // closest one is the leftmost in screen terms.
                    x = 0;
                }
                else if (direction == DIRECTION_DOWN)
                {
                    y = 0;
                }
                else if (direction == DIRECTION_LEFT)
                {
                    x = OeConfigFile.ENGINE_INTERNAL_WIDTH;
                }
                else if (direction == DIRECTION_UP)
                {
                    y = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
                }
            }

            bool found = false;
            //Find closest one
            for (int i = 0; i < _mArrayMenuObjects.Count; i++)
            {
                OeMenuObject menuObject = _mArrayMenuObjects[i];
                if (menuObject.mIsSelectable)
                {
                    int mX = menuObject.GetX();
                    int mY = menuObject.GetY();
                    //Do distance formula
                    float modScale = 1;
                    //Add distance using properly scaled distance formula
                    float distance = 0;
                    if (direction == DIRECTION_LEFT || direction == DIRECTION_RIGHT)
                    {
                        // With modScale at 1 both axes weigh the same, so the distance is a plain
                        // Manhattan distance, for example dx 10 plus dy 5 gives 15.
                        distance = (OeMath.Abs(x - mX) * modScale + OeMath.Abs(y - mY));
                    }
                    else
                    {
                        distance = OeMath.Abs(x - mX) + OeMath.Abs(y - mY) * modScale;
                    }
                    //Check for proper direction and check for closest number
                    bool targetFound = false;
                    // Only objects strictly beyond the current one in the chosen direction
                    // qualify, so an object on the same row is never a target for up or down.
                    if (direction == DIRECTION_UP && y > mY
                        || direction == DIRECTION_RIGHT && x < mX
                        || direction == DIRECTION_DOWN && y < mY
                        || direction == DIRECTION_LEFT && x > mX)
                    {
                        //Check for closest
                        if (distance < closestDistance)
                        {
                            targetFound = true;
                        }
                    }
                    //Update change
                    if (targetFound)
                    {
                        closestDistance = distance;
                        // Select is called for each better candidate while scanning, so the final
                        // selection is the closest one found.
                        _mArrayMenuObjects[i].Select();
                        found = true;
                    }
                }
            }

            // If no menu was found (indicating the object was furthest in its direction), run this again
            // with the furthest boolean enabled.
            if (!found && !furthest)
            {
                // If nothing lies in that direction, the search runs again with the wrapped start,
                // so the selection loops to the far side.
                return SelectClosestMenuObject(direction, true);
            }

            //If we didnt find a close guy then we will just stay with original =]
            if (origin == GetCurrentMenuObject())
            {
                // Wrapping can land back on the origin, which counts as no move, so no movement
                // sound plays.
                found = false;
            }
            return found;
        }
        /// <summary>
        /// Checks the dpad buttons and moves selection accordingly, plays movement sounds
        /// </summary>
        private void CheckSelection()
        {
            bool up = OeInput.Instance().GetPlayerAction("GAME_LS_UP").IsTapped();
            bool right = OeInput.Instance().GetPlayerAction("GAME_LS_RIGHT").IsTapped();
            bool down = OeInput.Instance().GetPlayerAction("GAME_LS_DOWN").IsTapped();
            bool left = OeInput.Instance().GetPlayerAction("GAME_LS_LEFT").IsTapped();

            if (GetCurrentSelection() == -1)
            {
                return;
            }
            OeMenuObject currentMenuObj = GetCurrentMenuObject();
            if (currentMenuObj != null)
            {
                // A disabled direction on the current object cancels the whole check, even when
                // another direction was tapped in the same frame.
                if (currentMenuObj.mDisableUp && up)
                {
                    return;
                }
                if (currentMenuObj.mDisableRight && right)
                {
                    return;
                }
                if (currentMenuObj.mDisableDown && down)
                {
                    return;
                }
                if (currentMenuObj.mDisableLeft && left)
                {
                    return;
                }
            }

            if (up || right || down || left)
            {
                //Up
                if (up)
                {
                    if (SelectClosestMenuObject(DIRECTION_UP, false))
                    {
                        PlayMenuSoundUp();
                    }
                }
                //Right
                else if (right)
                {
                    if (SelectClosestMenuObject(DIRECTION_RIGHT, false))
                    {
                        PlayMenuSoundRight();
                    }
                }
                //Down
                else if (down)
                {
                    if (SelectClosestMenuObject(DIRECTION_DOWN, false))
                    {
                        PlayMenuSoundDown();
                    }
                }
                //Left
                else if (left)
                {
                    if (SelectClosestMenuObject(DIRECTION_LEFT, false))
                    {
                        PlayMenuSoundLeft();
                    }
                }
            }
        }
        /// <summary>
        /// Goes deeper into the menu depth
        /// </summary>
        /// <param name="menu">Menu we are entering</param>
        public void GoForward(OeMenu menu)
        {
            // The current selection is saved because selection is global, and the sub menu's
            // default selection will overwrite it.
            _mSavedLastSelection = GetCurrentSelection();

            menu.CheckDefaultSelection();

            // The two-way link makes both menus non-root, so IsOnRoot is false for the parent
            // while the child is open.
            menu._mBackwardMenu = this;
            _mForwardMenu = menu;
        }
        /// <summary>
        /// Goes backwards into the menu depth
        /// </summary>
        public void GoBackwards()
        {
            //If we can go backwards then we will
            if (_mBackwardMenu != null && _mForwardMenu == null)
            {
                // This restores the parent's selection that was saved in GoForward, then clears it
                // so it is restored only once.
                if (_mBackwardMenu._mSavedLastSelection != -1)
                {
                    _mBackwardMenu.GetMenuObject(_mBackwardMenu._mSavedLastSelection).Select();
                    _mBackwardMenu._mSavedLastSelection = -1;
                }

                // Unlinking both sides gives control back to the parent on its next Update.
                _mBackwardMenu._mForwardMenu = null;
                _mBackwardMenu = null;
            }
        }

        /// <summary>
        /// Key for pressing the up button corresponding to the array value of the
        /// list of arrows/buttons pointing up where it will move the cursor up
        /// </summary>
        private const int DIRECTION_UP = 0;
        /// <summary>
        /// Key for pressing the right button corresponding to the array value of the
        /// list of arrows/buttons pointing right where it will move the cursor right
        /// </summary>
        private const int DIRECTION_RIGHT = 1;
        /// <summary>
        /// Key for pressing the down button corresponding to the array value of the
        /// list of arrows/buttons pointing down where it will move the cursor down
        /// </summary>
        private const int DIRECTION_DOWN = 2;
        /// <summary>
        /// Key for pressing the left button corresponding to the array value of the
        /// list of arrows/buttons pointing left where it will move the cursor left
        /// </summary>
        private const int DIRECTION_LEFT = 3;
    }
}
