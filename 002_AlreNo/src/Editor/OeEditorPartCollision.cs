/*
 * Paints or erases collision values on map tiles in the level editor. It edits either the
 * restrained mouse position or every position in a rectangle selection. A left press writes the
 * currently chosen type, and a right press writes 0. The number keys pick the type and the name
 * shown in the status text. Each edit stores a before and an after patch in static fields shared
 * with the base part, then calls CheckPatch. Every cell change goes both to the tile's own
 * collision array and to the loaded map's collision grid.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AlreNo.LevelData;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    class OeEditorPartCollision : OeEditorPart
    {

        //DEFAULT
        private int _mType;
        /// <summary>
        /// Display name for GetStatus, set alongside _mType by each number-key handler.
        /// </summary>
        private string _mName;


        public OeEditorPartCollision(OeEditor editor) : base(editor)
        {
            //DEFAULT
            _mType = 1;
            _mName = OeConfigFile.GetCollisionName(1);


        }


        public override void Update()
        {
            // Set on every frame, so the collision overlay stays visible while this part is
            // active.
            OeConfigFileEditor.EDITOR_SHOW_COLLISION = true; //SHOW COL

            base.Update();
        }



        /**
         * USER INPUT: Mouse key presses. 
         */


        protected override void LeftClickTap()
        {
            //no usage
        }

        protected override void LeftClickPress()
        {
            //add collision
            OperationHelper(_mType);
        }

        /// <summary>
        /// type is written to every targeted position; right press passes 0 to clear.
        /// </summary>
        private void OperationHelper(int type)
        {

            if (!this.IsSelecting())
            {


                // The before and after snapshots must surround the edits so the pair describes
                // exactly this operation.
                OeEditorPart._mPatch1 = GetPatchSingleSelection();


                //SINGLE CLICK

                this.Operation(this.GetRestrainedMouseX(), this.GetRestrainedMouseY(), type);


                OeEditorPart._mPatch2 = GetPatchSingleSelection();

            }
            else
            {

                OeEditorPart._mPatch1 = GetPatchSelectionRectangle();

                //RECTANGLE SELECTION
                for (int i = OeEditorPart._mRectangleSelection.GetLeft(); i < OeEditorPart._mRectangleSelection.GetRight(); i++)
                {
                    // Right and bottom bounds are exclusive, so Left 2 and Right 5 edit columns 2,
                    // 3 and 4; the loop values go to Operation as x and y.
                    for (int e = OeEditorPart._mRectangleSelection.GetTop(); e < OeEditorPart._mRectangleSelection.GetBottom(); e++)
                    {
                        this.Operation(i, e, type);
                    }
                }


                OeEditorPart._mPatch2 = GetPatchSelectionRectangle();

            }


            
           CheckPatch();
            
           


        }



        /**
         * Handles the logic of altering the Collision Array
         */
        private void Operation(float x, float y, int type)
        {


            // Null when the position is on no tile, and then nothing is changed.
            OeTile t = this.GetGridTileFromReal(x, y);

            if (t != null)
            {

                // Only the first dimension is read, so the collision array is treated as square.
                int subDivisions = t.mArrayCollision.GetLength(0);
                // Worked example: with a tile size of 32 and 4 subdivisions, each cell is 8 units
                // wide.
                int SIZE = OeConfigFile.ENGINE_TILE_SIZE / subDivisions;

                float relativeX = x / SIZE;
                float relativeY = y / SIZE;

                // Continuing the example, x = 75 gives 9.375, which truncates to 9, and 9 % 4 = 1,
                // the second cell within its tile.
                int relativeIndexX = (int)(relativeX) % subDivisions;
                int relativeIndexY = (int)(relativeY) % subDivisions;

                
                //modify the LOADED MAP at the location of the MOUSE CLICK.
                t.mArrayCollision[relativeIndexX, relativeIndexY] = type;

                //ALSO RESET THE CURRENTLY USED
                _mEditor.GetManager().GetLoadedMap().GetCollision().Imprint(x, y, 1, 1, type);

            }



        }



        /// <summary>
        /// Clearing reuses the same path as painting, with value 0.
        /// </summary>
        protected override void RightClickPress()
        {
            //delete collision
            OperationHelper(0);
        }



        private void SetCollisionType(int type)
        {
            _mType = type;
        }

        /// <summary>
        /// Keys one to nine select the collision type with the same number.
        /// </summary>
        protected override void OneTapped()
        {
            SetCollisionType(1);
            _mName = OeConfigFile.GetCollisionName(1);
        }

        protected override void TwoTapped()
        {
            SetCollisionType(2);
            _mName = OeConfigFile.GetCollisionName(2);

            


        }

        protected override void ThreeTapped()
        {
            SetCollisionType(3);
            _mName = OeConfigFile.GetCollisionName(3);
        }

        protected override void FourTapped()
        {
            SetCollisionType(4);
            _mName = OeConfigFile.GetCollisionName(4);
        }

        protected override void FiveTapped()
        {
            SetCollisionType(5);
            _mName = OeConfigFile.GetCollisionName(5);
        }

        protected override void SixTapped()
        {
            SetCollisionType(6);
            _mName = OeConfigFile.GetCollisionName(6);
        }

        protected override void SevenTapped()
        {
            SetCollisionType(7);
            _mName = OeConfigFile.GetCollisionName(7);
        }

        protected override void EightTapped()
        {
            SetCollisionType(8);
            _mName = OeConfigFile.GetCollisionName(8);
        }

        protected override void NineTapped()
        {
            SetCollisionType(9);
            _mName = OeConfigFile.GetCollisionName(9);
        }

        protected override void ZeroTapped()
        {
            // Zero selects type 10 but looks up the name for 0.
            SetCollisionType(10);
            _mName = OeConfigFile.GetCollisionName(0);
        }






        /**
         * UTILITY
         * Prints Status
         */

        public override string GetStatus()
        {
            // Shows both the name and the raw value that clicks will write.
            return "|Collision=" + _mName + "|Bit=" + _mType;
        }



        /**
         * Called when switching to editor part.
         */

        public override void JustChangedToThisPart()
        {
            // Turns the overlay on as soon as the part is switched to, before its first Update.
            OeConfigFileEditor.EDITOR_SHOW_COLLISION = true; //SHOW COL
        }


    }
}
