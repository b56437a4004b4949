/*
 * Plays a flickering split-apart effect in which a sprite is drawn as two pieces that fly away
 * from the start point in opposite directions until a frame timer runs out. Create builds the
 * summon through the master thing, runs Setup to pick sheets, display type and start positions,
 * and then adds it. Each Do_Action tick advances a counter, toggles visibility every second tick
 * and recomputes both piece positions. Do_UpdateLastRenderPosition keeps the previous positions so
 * Do_Draw can interpolate between old and new. Display type 0 cuts one sheet into left and right
 * halves, while types 1 and 2 draw a pair of quarter sheets along a diagonal.
 */
using AlreNo.Globals;
using AlreNo.Utils;
using System;



/// <summary>
/// 
/// Thing that will display after a monster or miniChet dies
/// it has 2 different displays. An old one, or a new
/// special split things into quarters with 
/// different trajectories
/// 
/// </summary>
/// 
/// 
namespace AlreNo.Thing
{
    internal class OeThingSpecialMcDeathEffect : OeThing
    {
        public const String SPECIAL_NAME = "SPECIAL777_MC_DEATH_EFFECT";
        /// <summary>
        /// Drawing mode: 0 splits one sheet into left and right halves, 1 draws the upper-left and
        /// lower-right quarter sheets, and 2 draws the upper-right and lower-left ones.
        /// </summary>
        private int _mDisplayType;
        /// <summary>
        /// Number of Do_Action ticks since start; both the flicker and the distance travelled grow
        /// with it.
        /// </summary>
        private int _mCounter;
        private float _mInitialPositionX;
        private float _mInitialPositionY;
        /// <summary>
        /// Two slots: index 0 travels toward negative X and Y, and index 1 toward positive X and Y.
        /// </summary>
        private float[] _mPositionX;
        /// <summary>
        /// Positions from the previous tick, which Do_Draw blends with the current ones.
        /// </summary>
        private float[] _mLastRenderPositionX;
        private float[] _mPositionY;
        private float[] _mLastRenderPositionY;
        private float _mSectionWidth;
        private float _mSectionHeight;
        /// <summary>
        /// Inverted visibility flag: the pieces are drawn only while it is false.
        /// </summary>
        private bool _mDraw;
        private OeSheet _mSheetReference;
        private OeSheet _mSheetUpperLeft;
        private OeSheet _mSheetUpperRight;
        private OeSheet _mSheetLowerRight;
        private OeSheet _mSheetLowerLeft;
        /// <summary>
        /// Its frame limit is the lifetime of the effect; when Update reports it done, the effect
        /// completes.
        /// </summary>
        private OeFrameTimer _mTimer;

        public OeThingSpecialMcDeathEffect()
        {
            _mTimer = new OeFrameTimer();

            _mPositionX = new float[2];
            _mLastRenderPositionX = new float[2];

            _mPositionY = new float[2];
            _mLastRenderPositionY = new float[2];
        }

        public override void Do_Action()
        {
            base.Do_Action();
            // On the finishing tick the effect completes and returns early, so the pieces are not
            // moved again.
            if (_mTimer.Update())
            {
                Do_SetComplete();
                return;
            }
            _mCounter++;
            // Because _mDraw starts false, counters 0 and 1 are drawn, 2 and 3 are hidden, and 4
            // and 5 are drawn again, giving a two-tick flicker.
            if (_mCounter % 2 == 0)
            {
                _mDraw = !_mDraw;
            }


            // Pixels added per tick; a timer limit of exactly 90 frames selects the slower speed
            // of 5.
            int positionMovement = 8;
            if (_mTimer.mFrameLimit == 90)
            {
                positionMovement = 5;
            }

            for (int i = 0; i < 2; i++)
            {
                int direction = -1;
                if (i == 1)
                {
                    direction = 1;
                }

                // The quarter-sheet modes scale vertical travel by 0.7071, so those pieces move
                // less along Y than along X; mode 0 ignores Y when drawing.
                float ySlowFactor = 1f;
                if (_mDisplayType != 0)
                {
                    ySlowFactor = 0.7071f;
                }
                // Example with start X 100, width 40, speed 8 and counter 3: slot 0 gives 100 - 24
                // - 10 = 66 and slot 1 gives 100 + 24 + 10 = 134, so the quarter-width term starts
                // each piece off centre.
                _mPositionX[i] = _mInitialPositionX + _mCounter * direction * positionMovement + _mSectionWidth / 4 * direction;
                // Same form on Y: in mode 1 with start Y 200, height 40, speed 8 and counter 3,
                // slot 0 gives about 200 - 16.97 - 10 = 173.03.
                _mPositionY[i] = _mInitialPositionY + _mCounter * direction * positionMovement * ySlowFactor + _mSectionHeight / 4 * direction;
            }
        }

        /// <summary>
        /// Setup all the initial paramters of the effect
        /// </summary>
        /// <param name="isNewSprites"></param>
        /// <param name="timerLimit"></param>
        /// <param name="sheetRef"></param>
        /// <param name="posX"></param>
        /// <param name="posY"></param>
        /// <param name="upperLeft"></param>
        /// <param name="upperRight"></param>
        /// <param name="lowerRight"></param>
        /// <param name="lowerLeft"></param>
        private void Setup(bool isNewSprites, int timerLimit, OeSheet sheetRef, float posX, float posY, OeSheet upperLeft, OeSheet upperRight, OeSheet lowerRight, OeSheet lowerLeft, OeSheet noSplit)
        {
            // Picks a random mode from NextInt(3), then falls back to mode 0 when new sprites are
            // off or no upper-left sheet was given.
            _mDisplayType = OeGlobals.SHARED_RANDOM.NextInt(3);
            if (!isNewSprites || upperLeft == null)
            {
                _mDisplayType = 0;
            }
            _mSheetUpperLeft = upperLeft;
            _mSheetUpperRight = upperRight;
            _mSheetLowerRight = lowerRight;
            _mSheetLowerLeft = lowerLeft;

            _mDraw = false;

            _mTimer.mFrameLimit = timerLimit;
            _mSheetReference = sheetRef;
            // With new sprites, a non-null unsplit sheet replaces sheetRef, and the section size
            // below is read from whichever sheet is kept.
            if (isNewSprites && noSplit != null)
            {
                _mSheetReference = noSplit;
            }
            _mSectionWidth = _mSheetReference.GetRectangle().width;
            _mSectionHeight = _mSheetReference.GetRectangle().height;
            _mInitialPositionX = posX;

            // Current and previous positions both start at the spawn point, so the first
            // interpolated draw does not sweep in from the arrays' initial zeros.
            _mPositionX[0] = posX;
            _mPositionX[1] = posX;

            _mLastRenderPositionX[0] = posX;
            _mLastRenderPositionX[1] = posX;

            _mInitialPositionY = posY;
            _mPositionY[0] = posY;
            _mPositionY[1] = posY;

            _mLastRenderPositionY[0] = posY;
            _mLastRenderPositionY[1] = posY;
        }


        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            _mCounter = 0;
            _mTimer.Reset();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);
            // Drawing is skipped on hidden ticks, following the flicker rule in Do_Action.
            if (!_mDraw)
            {
                for (int i = 0; i < 2; i++)
                {
                    int x = 0;

                    if (i == 1)
                    {
                        // The right half reads from the middle of the source rectangle and is
                        // drawn half a section to the right of its slot position.
                        x = (int)_mSectionWidth / 2;
                    }

                    switch (_mDisplayType)
                    {
                        case 0:
                            // Mode 0 uses the fixed start Y, so the halves spread only
                            // horizontally.
                            _mSheetReference.DrawSourceRect(spriteBatch, Utils.OeColor.WHITE, 1, true, null,
                                (float)OeGlobals.GetInterpolated(delta, _mPositionX[i], _mLastRenderPositionX[i]) + x,
                                _mInitialPositionY, _mSheetReference.GetRectangle().x + x,
                                _mSheetReference.GetRectangle().y,
                                (int)_mSectionWidth / 2, (int)_mSectionHeight, 1, 0, false,
                                false);
                            break;
                        case 1:
                            // In mode 1 the upper-left quarter follows slot 0 and the lower-right
                            // quarter follows slot 1, so they separate along one diagonal.
                            if (i == 0)
                            {
                                _mSheetUpperLeft.Draw(spriteBatch, Utils.OeColor.WHITE, 1, true,
                                    true, null,
                                    (float)OeGlobals.GetInterpolated(delta, _mPositionX[i], _mLastRenderPositionX[i]),
                                    (float)OeGlobals.GetInterpolated(delta, _mPositionY[i], _mLastRenderPositionY[i]),
                                    1, 1, 0, false, false);
                            }
                            else
                            {
                                _mSheetLowerRight.Draw(spriteBatch, Utils.OeColor.WHITE, 1, true,
                                    true, null,
                                    (float)OeGlobals.GetInterpolated(delta, _mPositionX[i], _mLastRenderPositionX[i]),
                                    (float)OeGlobals.GetInterpolated(delta, _mPositionY[i], _mLastRenderPositionY[i]),
                                    1, 1, 0, false, false);
                            }
                            break;
                        case 2:
                            // Mode 2 mixes the slots: the upper-right quarter takes X from slot 1
                            // and Y from slot 0, and the lower-left does the reverse, giving the
                            // other diagonal.
                            if (i == 0)
                            {
                                _mSheetUpperRight.Draw(spriteBatch, Utils.OeColor.WHITE, 1, true,
                                    true, null,
                                    (float)OeGlobals.GetInterpolated(delta, _mPositionX[1], _mLastRenderPositionX[1]),
                                    (float)OeGlobals.GetInterpolated(delta, _mPositionY[0], _mLastRenderPositionY[0]),
                                    1, 1, 0, false, false);
                            }
                            else
                            {
                                _mSheetLowerLeft.Draw(spriteBatch, Utils.OeColor.WHITE, 1, true,
                                    true, null,
                                    (float)OeGlobals.GetInterpolated(delta, _mPositionX[0], _mLastRenderPositionX[0]),
                                    (float)OeGlobals.GetInterpolated(delta, _mPositionY[1], _mLastRenderPositionY[1]),
                                    1, 1, 0, false, false);
                            }
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Copies the current positions into the previous-position arrays, which GetInterpolated in
        /// Do_Draw blends with the next positions.
        /// </summary>
        public override void Do_UpdateLastRenderPosition()
        {
            base.Do_UpdateLastRenderPosition();
            for (int i = 0; i < 2; i++)
            {
                _mLastRenderPositionX[i] = _mPositionX[i];
                _mLastRenderPositionY[i] = _mPositionY[i];
            }

        }


        //parameters added to know which timer to use and sheet to draw and where. 
        public static void Create(bool isNewSprites, OeThing master, int timerLimit, OeSheet sheetRef, float posX, float posY, OeSheet upperLeft, OeSheet upperRight, OeSheet lowerRight, OeSheet lowerLeft, OeSheet noSplit)
        {
            // The summon is configured by Setup before Do_AddSummon hands it to the master.
            OeThingSpecialMcDeathEffect thing = (OeThingSpecialMcDeathEffect)master.Do_BuildSummon(posX, posY, true, null,
                SPECIAL_NAME);
            thing.Setup(isNewSprites, timerLimit, sheetRef, posX, posY, upperLeft, upperRight, lowerRight, lowerLeft, noSplit);
            master.Do_AddSummon(thing);
        }
    }
}
