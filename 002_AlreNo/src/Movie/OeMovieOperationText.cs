using System;
using System.Collections.Generic;
using System.Text;

using AlreNo.Movie;
using AlreNo.Utils;
using AlreNo.Collections;
using AlreNo.Resources;

namespace AlreNo.Movie
{
    /// <summary>
    /// Object for Movie operation manager to handle text
    /// Has several states available for character outputting
    /// </summary>
    public class OeMovieOperationText : OeMovieOperation
    {
         
        /// <summary>
        /// Internal Private class for Pausing, will access pause in outputted text
        /// </summary>
         private class Pause
        {
            /// <summary>
            /// Timer for the length of the pause
            /// </summary>
            private OeFrameTimer _mTimer;
            /// <summary>
            /// The point in the string where the pause will take place
            /// </summary>
            private int _mPoint;
            /// <summary>
            /// Boolean determining whether or not the class has completed the pause
            /// </summary>
            private bool _mIsComplete;

            /// <summary>
            /// Creates a pause with desired time and index within the string
            /// </summary>
            /// <param name="time">Time of actual pause in operation text main constuctor</param>
            /// <param name="point">The point within the string that operation text will pause</param>
            public Pause(int time, int point)
            {
                _mTimer = new OeFrameTimer(time);
                _mPoint = point;
            }

            /// <summary>
            /// Updates our timer and marks the pause as complete once it runs out
            /// </summary>
            public void Update()
            {
                if(_mTimer.Update())
                {
                    _mIsComplete = true;
                }
            }

            /// <summary>
            /// Boolean which determines whether or not the pause has completed its time 
            /// </summary>
            /// <returns>True if complete</returns>
            public bool IsComplete()
            {
                return _mIsComplete;
            }

            /// <summary>
            /// Checks if pause is at an index with in the string
            /// </summary>
            /// <param name="value">Checks the value of index of our text</param>
            /// <returns>True if at the index returns true, else false</returns>
            public bool IsAtPoint(int value)
            {
                if(value == _mPoint)
                {
                    return true;
                }
                return false;
            }
        }
         /// <summary>
         /// Timer for the amount of time between text, which is altered by rate for multiple letters
         /// </summary>
        private OeFrameTimer _mTimerAddText;
        /// <summary>
        /// Timer that is activated after the text is finished writing for a variety of time
        /// </summary>
        private OeFrameTimer _mTimerWait;
        /// <summary>
        /// X coordinate position of our text
        /// </summary>
        private int _mX;
        /// <summary>
        /// Y coordinate position of our text
        /// </summary>
        private int _mY;
        /// <summary>
        /// Index of our current position of our string
        /// </summary>
        private int _mIndex;
        /// <summary>
        /// Rate at which the text will output letters
        /// </summary>
        private int _mRate;

        /// <summary>
        /// The total string that will print, unaltered to keep notes on when to pause
        /// </summary>
        private string _mTotalString;
        /// <summary>
        /// Current text inside of our printed string as it gets added upon
        /// </summary>
        private StringBuilder _mCurrentString;

        /// <summary>
        /// Boolean to determine whether or not state of our string (ie whether it completed both printing and waiting)
        /// </summary>
        private bool _mStringShown;
        /// <summary>
        /// The font our text will use
        /// </summary>
        private string _mFont;
        /// <summary>
        /// The text type sound to play when writing
        /// </summary>
        private static string _mTextTypeSound;
        /// <summary>
        /// List of pause classes
        /// </summary>
        private OeList<Pause> _mPauses;
        /// <summary>
        /// Whether or not this operation is paused
        /// </summary>
        private bool _mIsPaused;
        /// <summary>
        /// The color of the text written
        /// </summary>
        private OeColor _mColor;
        
        /// <summary>
        /// Creates a string that prints every frame at the desired font, position, speed, etc.
        /// </summary>
        /// <param name="str">String Data Name</param>
        /// <param name="font">Font to print the string with</param>
        /// <param name="x">X Display position</param>
        /// <param name="y">Y Display position</param>
        /// <param name="speed">Speed between frames</param>
        /// <param name="rate">Rate per frame</param>
        /// <param name="wait">Amount of time to wait after printing string</param>
        /// <param name="color">Color to print with</param>
        public OeMovieOperationText(string str, string font, int x, int y,int speed, int rate, int wait, string color)
        {
            _mFont = font;
            _mTotalString = str;
            // Escaped "\n" sequences from the data become real line breaks here, before markers
            // are scanned, so pause points count each break as one character.
            _mTotalString = _mTotalString.Replace("\\n", "\n");
            //Create our pause list
            _mPauses = new OeList<Pause>();

            //Pause system
            bool pauseFound = false;
            //Loop through looking for all pauses
            while (!pauseFound)
            {
                //If we find a bracket we know there is a pause
                if (_mTotalString.Contains("{") && _mTotalString.Contains("}"))
                {
                    //Find seperators and content
                    int start = _mTotalString.IndexOf("{");
                    // Only the first "{" and the first "}" are paired, so a "}" before the first
                    // "{" gives an end below start, and nested markers are not supported.
                    int end = _mTotalString.IndexOf("}");
                    // The marker text between the braces, for example "{pause=30}" gives
                    // "pause=30", splitting into type "pause" and content "30".
                    String ord = OeStringTools.JavaSubString(_mTotalString, start + 1, end);
                    if (ord.Contains("="))
                    {
                        string type = OeStringTools.JavaSubString(ord, 0, ord.IndexOf("="));
                        string content = OeStringTools.JavaSubString(ord, ord.IndexOf("=") + 1, ord.Length);
                        //Determine Type
                        if (type.Equals("pause"))
                        {
                            //Add new pause with new time at point of index
                            _mPauses.Add(new Pause((OeUtils.TryParseInt(content)), start));
                        }
                    }
                    // The whole marker is removed, including unknown types or text with no "=", so
                    // each pass shortens the string and the loop ends once no "{" and "}" pair
                    // remains.
                    _mTotalString = OeStringTools.JavaSubString(_mTotalString, 0, start) + OeStringTools.JavaSubString(_mTotalString, end + 1, _mTotalString.Length);
                }
                //If no brackets are present then go ahead and exit loop
                else
                {
                    // The name reads oddly, but this flag ends the scan and is set only when no
                    // marker is left.
                    pauseFound = true;
                }
            }

            //Set to empty
            _mCurrentString = new StringBuilder();
            // The wait timer starts counting only after the whole string is shown, in the third
            // state of Update.
            _mTimerWait = new OeFrameTimer(wait);
            _mTimerAddText = new OeFrameTimer(speed);

            _mRate = rate;

            _mX = x;
            _mY = y;

            //Get color
            if (color.Equals("WHITE"))
            {
                // An unmatched colour name leaves _mColor at its default value, with no error.
                _mColor = OeColor.WHITE;
            }
            else if (color.Equals("MUTE_YELLOW"))
            {
                _mColor = OeColor.MUTE_YELLOW;
            }
            else if (color.Equals("MUTE_RED"))
            {
                _mColor = OeColor.MUTE_RED;
            }
            else if (color.Equals("MUTE_LGRAY"))
            {
                _mColor = OeColor.MUTE_LGRAY;
            }
            else if (color.Equals("MUTE_DGRAY"))
            {
                _mColor = OeColor.MUTE_DGRAY;
            }
        }

        /// <summary>
        /// Speeds up the string, displays in total if string is running letters, else sets as complete
        /// </summary>
        public override void SpeedUp()
        {
            if (!_mStringShown)
            {
                // Skipping shows the whole text at once, but _mIndex is not advanced and pending
                // pauses are ignored, because _mStringShown now routes Update to the wait state.
                _mCurrentString = new StringBuilder(_mTotalString);
                _mStringShown = true;
            }
            else
            {
                // A second skip, made while text is already fully shown, ends the operation
                // without waiting for the wait timer.
                SetAsComplete();
            }
        }

        /// <summary>
        /// Updates our operationtext
        /// States:
        /// Running -> Paused -> Running -> Wait
        /// </summary>
        public override void Update()
        {
            //3.) The string has been displayed and time will pass for us to read it
            //For if we are finished with the string
            if (_mStringShown)
            {
                if (_mTimerWait.Update())
                {
                    SetAsComplete();
                    return;
                }
            }
            else if (!_mIsPaused)
            {
                ///1.) First state when the string is not yet in total
                ///will update for whatever the rate is and add each charcter over to our string
                if (_mTimerAddText.Update())
                {
                    //Play sound
                    if (_mTextTypeSound != null)
                    {
                        // The type sound plays once per tick of the add timer, not once per
                        // letter, so a rate of 3 plays one sound for every three letters.
                        OeAudioManager.Instance().PlaySound(_mTextTypeSound);
                    }
                    // Up to _mRate letters are added per tick. For a speed of 2 and a rate of 3,
                    // three letters appear every second frame.
                    for (int i = 0; i < _mRate; i++)
                    {
                        if (!_mIsPaused)
                        {
                            //Get character at index
                            char c = _mTotalString[_mIndex];
                            //Add Character
                            _mCurrentString.Append(c);
                            //Add to index
                            _mIndex++;
                            //Check if done
                            if (_mIndex == _mTotalString.Length)
                            {
                                // Completion is tested before pauses, so a pause placed at the
                                // very end of the string never triggers.
                                _mStringShown = true;
                                break;
                            }
                            for (int pauseIndex = 0; pauseIndex < _mPauses.Count; pauseIndex++)
                            {
                                // Every pause is checked, so two pauses at the same point both
                                // match. Setting _mIsPaused stops the rest of this batch on the
                                // next loop pass.
                                if (_mPauses[pauseIndex].IsAtPoint(_mIndex))
                                {
                                    _mIsPaused = true;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            //2.) Second state when string is paused, updates pause when necassary and counts down.
            else
            {
                for (int pauseIndex = 0; pauseIndex < _mPauses.Count; pauseIndex++)
                {
                    Pause pause = _mPauses[pauseIndex];
                    // Only pauses at the current index count down, so pauses elsewhere in the text
                    // keep their full time until reached.
                    if (pause.IsAtPoint(_mIndex))
                    {
                        pause.Update();
                        // A completed pause stays complete, but _mIndex moves on at the next
                        // letter, so it is not hit again.
                        if (pause.IsComplete())
                        {
                            // With two pauses at one point, the first to finish unpauses the text,
                            // and the other is left unfinished.
                            _mIsPaused = false;
                        }
                    }
                     
                }
            }
        }

        /// <summary>
        /// Displays our string
        /// </summary>
        /// <param name="spriteBatch"></param>
        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            //Only print if isnt complete
            if (!IsComplete() && _mFont != null && _mCurrentString != null)
            {
                spriteBatch.DrawString(_mFont, _mCurrentString.ToString(), _mColor, 1.0f, _mX, _mY);
            }
        }

        /// <summary>
        /// Set the text type sound for all text operations
        /// </summary>
        /// <param name="sound">Sound name to use</param>
        public static void SetTextTypeSound(string sound)
        {
            // The sound is static and shared by every text operation, and null means no typing
            // sound.
            _mTextTypeSound = sound;
        }
    }
}
