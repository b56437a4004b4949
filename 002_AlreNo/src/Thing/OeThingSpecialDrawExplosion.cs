using AlreNo.Globals;
using AlreNo.Utils;
using System;

/// <summary>
/// Animation that consists of splitting a single frame into 4 quarters and moving each one in a different direction
/// </summary>
namespace AlreNo.Thing
{
    /// <summary>
    /// Splits one frame into four quarters that drift apart while blinking.
    /// </summary>
    internal class OeThingSpecialDrawExplosion : OeThing
    {
        public const String SPECIAL_NAME = "SPECIAL777_DRAW_EXPLOSION";
        /// <summary>
        /// Quarter count; Do_Draw maps indices 0 to 3 onto the grid as top-left, top-right,
        /// bottom-left, bottom-right.
        /// </summary>
        private const int LIMIT = 4;
        /**
         * How much do the particles go sideways
         */
        private const int SWAY_X = 10;
        /**
         * How much do the particles go up
         */
        private const int SWAY_Y = 50;

        /**
         * Keeps track of the number of times the logic code was executed till now
         */
        private int _mCounter;
        /**
         * The position at which the animation starts
         */
        private float _mInitialPositionX;
        private float _mInitialPositionY;
        /**
         * Width and height of each section of the animation
         */
        private float _mSectionWidth;
        private float _mSectionHeight;
        private float[] _mOffsetsX;
        private float[] _mOffsetsY;
        private float[] _mWidths;

        /**
         * At every other FPS, the draw code will be executed
         */
        private bool _mDraw;

        /**
         * Sides for each splitted section, true is positive x. False is negative x
         */
        private bool[] _mSides;

        /**
         * The sheet that will get all split up
         */
        private OeSheet _mSheetReference;
        private OeFrameTimer _mTimer;


        public OeThingSpecialDrawExplosion()
        {
            _mSides = new bool[LIMIT];
            _mOffsetsX = new float[LIMIT];
            _mOffsetsY = new float[LIMIT];
            _mWidths = new float[LIMIT];
            _mTimer = new OeFrameTimer();
        }

        /**
         * Setup the information to be able to use this thing
         */
        public void Setup(int timerLimit, OeSheet sheetRef, float posX, float posY)
        {
            _mDraw = false;

            _mTimer.mFrameLimit = timerLimit;

            _mSheetReference = sheetRef;

            _mSectionWidth = _mSheetReference.GetRectangle().width;
            _mSectionHeight = _mSheetReference.GetRectangle().height;

            _mInitialPositionX = posX;
            _mInitialPositionY = posY;

            for (int i = 0; i < LIMIT; i++)
            {
                OeRandom random = OeGlobals.SHARED_RANDOM;
                int direction;
                if (random.NextFloat() < 0.5f)
                {
                    direction = -1;
                }
                else
                {
                    direction = 1;
                }
                _mOffsetsX[i] = random.NextFloat() * SWAY_X * direction;
                _mOffsetsY[i] = random.NextFloat() * SWAY_Y;
                // Vertical drift is at least SWAY_X per tick, so every quarter visibly moves, and
                // always in +Y.
                if (OeMath.Abs(_mOffsetsY[i]) < SWAY_X)
                {
                    _mOffsetsY[i] = SWAY_X;
                }
                // _mWidths and _mSides are filled in here but Do_Draw reads neither.
                _mWidths[i] = random.NextFloat() * (_mSectionWidth / 2);


                direction = random.NextFloat() < 0.5f ? -1 : 1;

                if (direction == 1)
                {
                    _mSides[i] = true;
                }
                else
                {
                    _mSides[i] = false;
                }
            }
        }

        public override void Do_JustStarted()
        {
            _mCounter = 0;
            _mTimer.Reset();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            // Drawing requires _mDraw to be true, so the first two ticks draw nothing.
            if (_mDraw)
            {
                for (int i = 0; i < LIMIT; i++)
                {
                    int x = 0;
                    int y = 0;

                    if (i == 1 || i == 3)
                    {
                        x = (int)_mSectionWidth / 2;
                    }
                    if (i == 2 || i == 3)
                    {
                        y = (int)_mSectionHeight / 2;
                    }

                    _mSheetReference.DrawSourceRect(spriteBatch,
                        Utils.OeColor.WHITE, 1, false, null,
                        _mInitialPositionX + _mOffsetsX[i] * _mCounter,
                        _mInitialPositionY + _mOffsetsY[i] * _mCounter * _mTimer.GetPercentage(),
                        _mSheetReference.GetRectangle().x + x, _mSheetReference.GetRectangle().y + y,
                        (int)_mSectionWidth / 2, (int)_mSectionHeight / 2, 1, 0, false, false);

                }
            }
        }

        public override void Do_Action()
        {
            // The counter still advances on the completing tick.
            if (_mTimer.Update())
            {
                Do_SetComplete();
            }
            _mCounter++;
            if (_mCounter % 2 == 0)
            {
                _mDraw = !_mDraw;
            }
        }

        public static void Create(OeThing master, int timerLimit, OeSheet sheetRef, float posX, float posY)
        {
            OeThingSpecialDrawExplosion thing = (OeThingSpecialDrawExplosion)master.Do_BuildSummon(posX, posY, true, null,
                              SPECIAL_NAME);
            thing.Setup(timerLimit, sheetRef, posX, posY);
            master.Do_AddSummon(thing);
        }
    }
}
