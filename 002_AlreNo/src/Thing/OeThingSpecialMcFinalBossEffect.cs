/*
 * Runs a final-boss death sequence in which a jittering animation loses rows from its bottom two
 * at a time. Blood particles, controller vibration and camera shake accompany the trimming. Create
 * passes the boss both as summon master and as _mThingAi, and Do_Action uses its particle,
 * direction and camera helpers on each tick. Once the removed rows exceed the sheet height,
 * Do_Action sends broadcast 777 on every tick.
 */
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;

namespace AlreNo.Thing
{
    public class OeThingSpecialMcFinalBossEffect : OeThing
    {
        public const string SPECIAL_NAME = "SPECIAL777_MC_FINAL_BOSS_EFFECT";

        private int _mLineCounter;
        private int _mRandomX;
        private int _mRandomY;
        private float _mX;
        private float _mY;
        private OeFrameTimer _mTimerBleed;
        private OeFrameTimer _mTimerLine;
        private OeAnimation _mAnimation;
        private OeThing _mThingAi;

        public OeThingSpecialMcFinalBossEffect()
        {
            _mAnimation = new OeAnimation("wallDeath_0", 5);
            _mTimerBleed = new OeFrameTimer();
            _mTimerLine = new OeFrameTimer();
        }


        public override void Do_JustStarted()
        {
            _mLineCounter = 0;
            _mAnimation.ResetAnimation();
            // Rows are trimmed each time the 5-frame line timer fires, and blood bursts follow the
            // 4-frame bleed timer.
            _mTimerLine.mFrameLimit = 5;
            _mTimerLine.Reset();
            _mTimerBleed.mFrameLimit = 4;
            _mTimerBleed.Reset();
            _mThingAi = null;
        }

        public void Setup(OeThing thingAi, float x, float y)
        {
            _mThingAi = thingAi;
            _mX = x;
            _mY = y;
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            OeSheet sheet = _mAnimation.GetCurrentSheet();
            OeRectangle rect = sheet.GetRectangle();
            int width = rect.width;
            int height = rect.height;

            // Once the trimmed rows exceed the sheet height, nothing is drawn. The source keeps
            // its top and loses _mLineCounter rows from the bottom, while the drawn Y decreases by
            // the same count.
            if (height >= _mLineCounter)
            {
                //draw the upper half of the animation only
                sheet.DrawSourceRect(spriteBatch, Utils.OeColor.WHITE, 0.95f, true, null,
                    _mX - width / 4 + _mRandomX, _mY - _mLineCounter + _mRandomY, rect.x,
                    sheet.GetRectangle().y, width, height - _mLineCounter, 2f, 0f, false, false);
            }

        }

        public override void Do_Action()
        {
            base.Do_Action();

            // Jitter magnitude comes from NextInt(6), and its sign comes from the value returned
            // by Get_RandomBinaryDirection; Do_Draw adds it to the drawn position.
            _mRandomX = OeGlobals.SHARED_RANDOM.NextInt(6) * _mThingAi.Get_RandomBinaryDirection();
            _mRandomY = OeGlobals.SHARED_RANDOM.NextInt(6) * _mThingAi.Get_RandomBinaryDirection();

            int height = _mAnimation.GetCurrentSheet().GetRectangle().height;

            // The last 70 rows form the fading phase: with a height of 200, particles and rising
            // vibration run while fewer than 130 rows are removed.
            int blood = 70;

            if (height - blood > _mLineCounter)
            {
                if (_mTimerBleed.Update())
                {
                    // Each bleed timer hit emits 50 particles at a fixed offset from the effect
                    // position.
                    for (int i = 0; i < 50; i++)
                    {
                        LevelData.OeParticleInstance thingParticle =
                            _mThingAi.Do_AddParticle("FINALBLOODSPLOSION", _mX - 50,
                                _mY -
                                220);
                        thingParticle.mInfluencedDepth = 1;
                    }
                }
            }

            _mAnimation.Update();
            if (_mTimerLine.Update())
            {
                _mLineCounter += 2;
            }

            // After the whole height is removed, the broadcast is sent again on every later tick.
            if (height < _mLineCounter)
            {
                Do_SendBroadcast(777);
            }
            else
            {
                // Vibration rises as removed rows over height while bleeding, then falls as
                // remaining rows over 70. At height 200, 100 removed rows gives 0.5, and 165 gives
                // 35/70 = 0.5.
                float percentage = -1;
                if (height - blood > _mLineCounter)
                {
                    percentage = (float)_mLineCounter / (float)height;

                    OeInput.Instance().GetFirstPlayer().Vibrate(999, 2, percentage, percentage);
                }
                else
                {
                    percentage = (float)(height - _mLineCounter) / (float)blood;
                }
                OeInput.Instance().GetFirstPlayer().Vibrate(999, 2, percentage, percentage);
            }
            _mThingAi.Get_Camera().ShakeCamera(1, 2, 1, 2);
        }




        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            // A white 1280 by 720 rectangle covers the HUD until the line timer first fires and
            // trimming begins.
            if (_mLineCounter == 0)
            {
                OeDrawTool.DrawRectangle(spriteBatch, Utils.OeColor.WHITE, 1, 0, 0, 1280, 720, 0, false);
            }
        }


        public static void Create(OeThing finalBoss, float x, float y)
        {
            OeThingSpecialMcFinalBossEffect thing = (OeThingSpecialMcFinalBossEffect)finalBoss.Do_BuildSummon(x, y, true, null,
                              SPECIAL_NAME);
            // The boss doubles as _mThingAi, supplying particles, the random sign and the camera.
            thing.Setup(finalBoss, x, y);
            finalBoss.Do_AddSummon(thing);
        }
    }
}
