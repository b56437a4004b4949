/*
 * Steps through an array of OeSheet frames over time and picks the sheet to draw for the current
 * frame. A static map is shared by every instance and filled by AddToAnimationMap from numbered
 * sheet names. It stores each frame array under a sheet name, and instances take one of those
 * arrays through SetupAnimation or receive an array directly. Each Update advances an
 * OeFrameTimer. When the timer reports true, Update moves the frame index one step forward or
 * back, then wraps, jumps to the loop point, or clamps and flags completion at either end.
 * GetCurrentSheet then maps that index, optionally mirrored, to a sheet.
 */
using AlreNo.Collections;
using AlreNo.Resources;
using System.Linq;
using System.Text;

namespace AlreNo.Utils
{
    public class OeAnimation
    {
        /// <summary>
        /// Keyed by sheet name. SetupAnimation assigns the stored array itself to _mSheetArray, so
        /// instances set up from the same name share the same OeSheet objects, and Dispose on one
        /// of them disposes sheets the others still hold.
        /// </summary>
        private static OeDictionaryStringObject<OeSheet[]> _mAnimationMap;

        //For when the animation name differs from the .mof name
        private static OeDictionaryStringObject<string> _mConversionMap;

        /// <summary>
        /// Index that Update jumps to when looping past either end; 0 means restart at the natural
        /// start instead (index 0 going forward, the last index going backward).
        /// </summary>
        private int _mLoopPoint;
        private int _mCurrentFrame;
        /// <summary>
        /// Holds the last valid index (sheet count minus one), not the count. Update compares
        /// against it, and GetFrameLimit returns it.
        /// </summary>
        private int _mTotalFrames;
        /// <summary>
        /// Flip limit captured by SetupSheets so ResetAnimation can restore it after SetTimeLimit
        /// has changed the timer.
        /// </summary>
        private int _mInitialTimeLimit;
        /// <summary>
        /// While set, the next Update skips the timer entirely and clears the flag, so the first
        /// Update after setup or reset leaves frame 0 in place.
        /// </summary>
        private bool _mSuppress;
        private bool _mIsLoopingDisabled;
        /// <summary>
        /// Set only by Update when looping is disabled and an end is passed; cleared by
        /// ResetAnimation and ResetToInitialState.
        /// </summary>
        private bool _mIsAnimationComplete;

        /// <summary>
        /// Only changes which sheet GetCurrentSheet returns, by mirroring the index; the stepping
        /// direction is controlled separately by _mGoInReverse.
        /// </summary>
        private bool _mIsReverse;

        //USE THIS TO PLAY THE ANIMATION IN REVERSE
        private bool _mGoInReverse;

        /// <summary>
        /// Created by every constructor before anything else, because SetupSheets and
        /// ResetToInitialState call into it unconditionally.
        /// </summary>
        private OeFrameTimer _mTimerFlip;
        private OeSheet[] _mSheetArray;

        //STATIC CONSTRUCTOR
        static OeAnimation()
        {
            // Both maps exist before any instance or static method runs, so AddToAnimationMap can
            // be called first.
            _mAnimationMap = new OeDictionaryStringObject<OeSheet[]>();
            _mConversionMap = new OeDictionaryStringObject<string>();
        }

        public OeAnimation()
        {
            _mTimerFlip = new OeFrameTimer();
        }

        /// <summary>
        /// The array is used as given and is not registered in the static map.
        /// </summary>
        public OeAnimation(OeSheet[] sheetArray, int flipTimer)
        {
            _mTimerFlip = new OeFrameTimer();
            _mSheetArray = sheetArray;
            SetupSheets(flipTimer);
        }

        public OeAnimation(string spriteSheet, int flipTimer)
        {
            _mTimerFlip = new OeFrameTimer();
            ConstructorHelper(spriteSheet, flipTimer, false, false);
        }

        public OeAnimation(string spriteSheet, int flipTimer, bool initializeTextures)
        {
            _mTimerFlip = new OeFrameTimer();
            ConstructorHelper(spriteSheet, flipTimer, initializeTextures, false);
        }

        public OeAnimation(string spriteSheet, int flipTimer, bool initializeTextures, bool doNotDisposeTexture)
        {
            _mTimerFlip = new OeFrameTimer();
            ConstructorHelper(spriteSheet, flipTimer, initializeTextures, doNotDisposeTexture);
        }

        /// <summary>
        /// If the name is not in the map, SetupAnimation logs and leaves _mSheetArray as it was; on
        /// a fresh instance it stays null, so InitTextures then logs its own error too.
        /// </summary>
        private void ConstructorHelper(string spriteSheet, int flipTimer, bool initializeTextures, bool doNotDisposeTexture)
        {
            SetupAnimation(spriteSheet, flipTimer);
            if (initializeTextures)
            {
                InitTextures(doNotDisposeTexture);
            }
        }

        /// <summary>
        /// Drops the sheet array, so IsValid returns false and GetCurrentSheet falls back to the
        /// debug sheet, and zeroes the timer limit; the same OeFrameTimer object is kept.
        /// </summary>
        public void ResetToInitialState()
        {
            _mLoopPoint = 0;
            _mCurrentFrame = 0;
            _mTotalFrames = 0;
            _mInitialTimeLimit = 0;
            _mSuppress = false;
            _mIsLoopingDisabled = false;
            _mIsAnimationComplete = false;
            _mIsReverse = false;
            _mGoInReverse = false;
            _mTimerFlip.Reset();
            _mTimerFlip.mFrameLimit = 0;
            _mSheetArray = null;
        }

        public void SetupAnimation(string spriteSheet, int flipTimer)
        {
            if(spriteSheet != null)
            {
                // Looks up by the sheet name, the second argument of AddToAnimationMap, not by the
                // base name.
                if(_mAnimationMap.ContainsKey(spriteSheet))
                {
                    _mSheetArray = _mAnimationMap[spriteSheet];
                    SetupSheets(flipTimer);
                }   
                else
                {
                    OeConsole.LogError("Animation not found in global map: " + spriteSheet);
                }
            }
        }

        /// <summary>
        /// Needs _mSheetArray set first. Example: with 6 sheets and flipTimer 4, the timer limit
        /// and the saved initial limit are 4, and _mTotalFrames is 5.
        /// </summary>
        private void SetupSheets(int flipTimer)
        {
            _mSuppress = true;
            _mTimerFlip.Reset();
            _mTimerFlip.mFrameLimit = flipTimer;
            _mInitialTimeLimit = _mTimerFlip.mFrameLimit;
            _mTotalFrames = _mSheetArray.Length - 1;
        }

        public void Dispose()
        {
            for(int i = 0; i < _mSheetArray.Length; ++i)
            {
                _mSheetArray[i].Dispose();
            }
        }

        public void InitTextures()
        {
            InitTextures(false);
        }

        /// <summary>
        /// Unlike the static InitAnimationTextures, a missing array is logged here rather than
        /// ignored.
        /// </summary>
        public void InitTextures(bool doNotDisposeTexture)
        {
            if(_mSheetArray == null)
            {
                OeConsole.LogError("Unable to init animation textures");
                return;
            }

            for(int i = 0; i < _mSheetArray.Length; ++i)
            {
                _mSheetArray[i].InitTexture(doNotDisposeTexture);
            }
        }

        public bool IsValid()
        {
            return _mSheetArray != null;
        }

        public static void InitAnimationTextures(string spriteSheet)
        {
            InitAnimationTextures(spriteSheet, false);
        }

        /// <summary>
        /// An unknown or null name does nothing, with no log.
        /// </summary>
        public static void InitAnimationTextures(string spriteSheet, bool doNotDisposeTexture)
        {
            if(spriteSheet != null && _mAnimationMap.ContainsKey(spriteSheet))
            {
                foreach(OeSheet sheet in _mAnimationMap[spriteSheet])
                {
                    sheet.InitTexture(doNotDisposeTexture);
                }
            }
        }

        public OeSheet[] GetSheetArray()
        {
            return _mSheetArray;
        }

        /// <summary>
        /// Builds the frame names, resolves each one through OeSheetManager, and registers the
        /// array under sheetName plus a baseName-to-sheetName entry for GetConvertedName. Example:
        /// baseName "walk" with frames 3 and digits 2 requests walk00, walk01 and walk02.
        /// </summary>
        public static void AddToAnimationMap(string baseName, string sheetName, int frames, int digits)
        {
            OeSheet[] sheetArray = new OeSheet[frames];

            string[] stringArray = CreateAnimationStringArray(baseName, frames, digits);

            for (int i = 0; i < stringArray.Length; ++i)
            {
                sheetArray[i] = OeSheetManager.Instance().GetSheet(stringArray[i]);
            }

            _mConversionMap.Add(baseName, sheetName);
            _mAnimationMap.Add(sheetName, sheetArray);
        }

        public static string[] CreateAnimationStringArray(string baseName, int frames, int digits)
        {
            string[] stringArray = new string[frames];

            //Start creating a new name and appending the correct numbers below
            StringBuilder sb = new StringBuilder(baseName);
            // Pads the builder with digits placeholder characters. Each frame overwrites exactly
            // these trailing characters, so one builder serves for every name.
            for (int d = 0; d < digits; ++d)
            {
                sb.Append('0');
            }

            //Create the integer sheets and convert them to string arrays
            for (int f = 0; f < frames; ++f)
            {
                //Compute the correct string representation of the integer
                int integerPart = f;
                // Place value of the leftmost digit, e.g. 100 for digits 3; it is recomputed for
                // each frame because the inner loop divides it down to 0.
                int exponent = (int)OeMath.Pow(10, digits - 1);

                //Loop through once to convert the integer into characters also
                do
                {
                    // Writes digits from most to least significant. Example with digits 2 and f 7:
                    // exponent 10 gives digit 0 with 7 left over, then exponent 1 gives digit 7,
                    // so the name ends "07". The exponent then reaches 0 and the do-while ends
                    // after one pass. A number too wide for the digit count, such as 123 with
                    // digits 2, first yields 12, which GetNumber turns into 'N', so the name ends
                    // "N3".
                    for (int d = 0; d < digits; ++d)
                    {
                        int digit = integerPart / exponent;
                        sb[sb.Length - digits + d] = GetNumber(digit);
                        integerPart -= digit * exponent;
                        exponent = exponent / 10;
                    }
                } while (exponent != 0);

                stringArray[f] = sb.ToString();
            }

            return stringArray;
        }

        public static string GetConvertedName(string baseName)
        {
            return _mConversionMap[baseName];
        }

        /// <summary>
        /// Clears both maps; instances already set up keep their own references to the arrays.
        /// </summary>
        public static void ResetAnimationMap()
        {
            _mAnimationMap.Clear();
            _mConversionMap.Clear();
        }

        /// <summary>
        /// Maps 0 to 9 to their characters; any other value, such as an overflowing leading digit,
        /// becomes 'N'.
        /// </summary>
        private static char GetNumber(int i)
        {
            switch (i)
            {
                case 0:
                    return '0';
                case 1:
                    return '1';
                case 2:
                    return '2';
                case 3:
                    return '3';
                case 4:
                    return '4';
                case 5:
                    return '5';
                case 6:
                    return '6';
                case 7:
                    return '7';
                case 8:
                    return '8';
                case 9:
                    return '9';
                default:
                    return 'N';
            }
        }

        /// <summary>
        /// Call once per tick. Stepping and the end-of-range handling below both run on every call,
        /// including the suppressed one.
        /// </summary>
        public void Update()
        {
            if(!_mSuppress)
            {
                if(_mTimerFlip.Update())
                {
                    if(!_mGoInReverse)
                    {
                        _mCurrentFrame = _mCurrentFrame + 1;
                    }
                    else
                    {
                        _mCurrentFrame = _mCurrentFrame - 1;
                    }
                }
            }
            else
            {
                _mSuppress = false;
            }

            // Example: 4 sheets (_mTotalFrames 3), stepping forward, looping on, loop point 2. The
            // frame goes 3, then 4, which is reset to 2, so playback cycles 2, 3, 2, 3.
            if((_mCurrentFrame > _mTotalFrames && !_mGoInReverse) || 
                (_mCurrentFrame < 0 && _mGoInReverse))
            {
                if (!_mIsLoopingDisabled)
                {
                    if (_mLoopPoint == 0)
                    {
                        if (_mGoInReverse)
                        {
                            _mCurrentFrame = _mTotalFrames;
                        }
                        else
                        {
                            _mCurrentFrame = 0;
                        }
                    }
                    else
                    {
                        _mCurrentFrame = _mLoopPoint;
                    }
                }
                else
                {
                    // With looping disabled the index is clamped to the end it passed. Later steps
                    // push it out again and it is clamped back, so it stays there and remains
                    // complete until reset.
                    if(_mGoInReverse)
                    {
                        _mCurrentFrame = 0;
                    }
                    else
                    {
                        _mCurrentFrame = _mTotalFrames;
                    }

                    _mIsAnimationComplete = true;
                }
            }
        }

        public bool IsReverse()
        {
            return _mIsReverse;
        }

        public void SetReverse(bool value)
        {
            _mIsReverse = value;
        }

        public void SetGoInReverse(bool value)
        {
            _mGoInReverse = value;
        }

        /// <summary>
        /// Clears _mIsReverse but keeps _mGoInReverse, the loop point and the looping flag. When
        /// stepping backward from frame 0, the first step gives -1: that wraps to the last index or
        /// the loop point, or with looping disabled clamps at 0 and completes at once.
        /// </summary>
        public void ResetAnimation()
        {
            _mIsReverse = false;
            _mSuppress = true; // don't skip 1st frame
            _mIsAnimationComplete = false;

            _mCurrentFrame = 0;
            _mTimerFlip.Reset();
            _mTimerFlip.mFrameLimit = _mInitialTimeLimit;
        }

        public bool IsAnimationComplete()
        {
            return _mIsAnimationComplete;
        }

        public void SetIsLoopingDisabled(bool value)
        {
            _mIsLoopingDisabled = value;
        }

        public void SetLoopingPoint(int value)
        {
            _mLoopPoint = value;
        }

        /// <summary>
        /// With _mIsReverse set the index is mirrored; e.g. with 5 sheets, frame 1 maps to sheet 3.
        /// Without an array, or with an index past the end, the manager's debug sheet is returned.
        /// </summary>
        public OeSheet GetCurrentSheet()
        {
            int currentFrame = _mCurrentFrame;

            if (_mIsReverse)
            {
                currentFrame = _mTotalFrames - currentFrame;
            }

            if (_mSheetArray == null || currentFrame > _mSheetArray.Length - 1)
            {
                return OeSheetManager.Instance().GetDebugSheet();
            }

            return _mSheetArray[currentFrame];
        }

        public OeSheet GetSheet(int i)
        {
            return _mSheetArray[i];
        }

        public int GetCurrentFrame()
        {
            return _mCurrentFrame;
        }

        public int GetTimeLimit()
        {
            return _mTimerFlip.mFrameLimit;
        }

        public OeFrameTimer GetTimer()
        {
            return _mTimerFlip;
        }

        /// <summary>
        /// Returns the timer's counter, not the animation frame index.
        /// </summary>
        public int GetCurrentTime()
        {
            return _mTimerFlip.mCurrentFrame;
        }

        /// <summary>
        /// Mirrors the frame index despite the name; e.g. with _mTotalFrames 4, frame 1 becomes 3.
        /// </summary>
        public void InverseCurrentTime()
        {
            _mCurrentFrame = _mTotalFrames - _mCurrentFrame;
        }

        ///If I need to change the time quickly using a function.
        public void SetCurrentTime(int time)
        {
            // Writes the timer's counter directly and leaves the frame index unchanged.
            _mTimerFlip.mCurrentFrame = time;
        }

        public void SetCurrentFrame(int value)
        {
            _mCurrentFrame = value;
        }

        public void IncrementCurrentFrame()
        {
            _mCurrentFrame = _mCurrentFrame + 1;
        }

        public void SetTimeLimit(int value)
        {
            _mTimerFlip.mFrameLimit = value;
        }

        /// <summary>
        /// Returns the last index, e.g. 5 for 6 sheets, not the sheet count.
        /// </summary>
        public int GetFrameLimit()
        {
            return _mTotalFrames;
        }


    }
}
