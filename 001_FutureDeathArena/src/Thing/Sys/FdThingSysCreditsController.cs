/*
 * Builds and runs a scrolling credits roll. On its first action frame it summons a painting, then
 * places every credits line and every cast creature below the camera's bottom edge, each entry
 * further down by the running offset in mSpawnFrame. The extension does the scrolling; this
 * controller only sets the speed each frame, and tripling it while GAME_A is held. Each frame it
 * also keeps the player invincible and unpushable, and drives a full-screen black overlay from a
 * 180-frame timer. It loads the next level once no credits text remains on the map, or once start
 * or escape has been held long enough.
 */
using System;
using System.Linq;
using FutureDeathArena;
using FutureDeathArena.Thing;
using FutureDeathArena.Thing.Boss;
using FutureDeathArena.Thing.Enemy;
using FutureDeathArena.Thing.Object;
using FutureDeathArena.Thing.Sys;
using AlreNo;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Collections;
using AlreNo.Utils;
using Microsoft.Xna.Framework.Graphics;

namespace FutureDeathArena.Thing.Sys
{
    /// <summary>
    /// The lifecycle runs in this order: Do_JustStarted resets all state, the first Do_Action
    /// builds the whole layout, later Do_Action calls watch for the end, and Do_DrawHud paints the
    /// overlay and the quit prompt from the flags Do_Action sets.
    /// </summary>
    internal class FdThingSysCreditsController : FdThing
    {
        /// <summary>
        /// Counts consecutive frames with no SYS_CREDITS_TEXT thing on the map. Seeing any such
        /// text resets it to zero, and once it passes 10 the next level loads.
        /// </summary>
        public int mDoneCounter;
        /// <summary>
        /// Counts frames that start or escape has been held without a release. It also drives the
        /// blinking of the quit prompt, and once it passes 120 the next level loads.
        /// </summary>
        public int mQuitEarlyCounter;
        /// <summary>
        /// Running y offset from the camera bottom where the next entry is placed. Every Text or
        /// Spawn call adds its first argument before placing, so entries stack downward in call
        /// order.
        /// </summary>
        public int mSpawnFrame;
        /// <summary>
        /// Base speed handed to the extension: 0.5 normally, and 1.5 while GAME_A is held.
        /// </summary>
        public float mScrollSpeed;
        /// <summary>
        /// Stays true until mTimerFadeIn finishes. While it is set, the HUD draws the dim overlay.
        /// </summary>
        public bool mIsFadingIn;
        public bool mShowQuitText;
        /// <summary>
        /// Guards the one-time layout in Do_Action. Do_JustStarted clears it, so a restart lays
        /// everything out again.
        /// </summary>
        public bool mHasRunFirstFrame;
        public OeFrameTimer mTimerFadeIn;
        /// <summary>
        /// Colour of the overlay. Its alpha is rewritten from the fade timer on every HUD draw.
        /// </summary>
        public OeColor mColorDim;
        // ----------------------------------------------------
        // Construction
        // ----------------------------------------------------
        public FdThingSysCreditsController() : base()
        {
            this.mColorDim = new OeColor(OeColor.BLACK);
            this.mTimerFadeIn = new OeFrameTimer();
        }
        // ----------------------------------------------------
        // Basics
        // ----------------------------------------------------
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            // Cuts any sound still playing when the credits begin.
            OeAudioManager.Instance().StopAllSounds();
            mDoneCounter = 0;
            mQuitEarlyCounter = 0;
            mSpawnFrame = 0;
            // 0.5f * 1f evaluates to 0.5.
            mScrollSpeed = 0.5f * 1f;
            mIsFadingIn = true;
            mShowQuitText = false;
            mHasRunFirstFrame = false;
            // Arms the 180-frame overlay timer. Do_Action ticks it once per frame.
            this.Do_ResetFrameTimer(mTimerFadeIn, 180);
            mColorDim.a = 255;
            // Sends the base speed to the extension at once, before the first action frame runs.
            this.Get_FdExtension().SetCreditsScrollSpeed(mScrollSpeed);
        }
        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);
            // mShowQuitText is only set while the quit input is held, and it toggles every 10
            // frames, so the prompt blinks.
            if (mShowQuitText)
            {
                spriteBatch.DrawString("6x6", "HOLD TO EXIT", OeColor.WHITE, 1f, 1f, 1f);
            }
            if (mIsFadingIn)
            {
                // The alpha is the timer's inverse percentage scaled to 0–255. For example, an
                // inverse percentage of 0.25 gives 63.75, which the byte cast truncates to 63.
                mColorDim.a = (byte)(mTimerFadeIn.GetInversePercentage() * 255f);
                // Spans the full internal resolution from the origin.
                OeDrawTool.DrawRectangle(spriteBatch, mColorDim, 1f, 0, 0, OeConfigFile.ENGINE_INTERNAL_WIDTH, OeConfigFile.ENGINE_INTERNAL_HEIGHT, 0, false);
            }
        }
        public override void Do_Action()
        {
            base.Do_Action();
            if (mIsFadingIn)
            {
                // When Update reports that the 180 frames are over, the overlay stops being drawn.
                if (mTimerFadeIn.Update())
                {
                    mIsFadingIn = false;
                }
            }
            // Reapplied on every frame so the cast creatures cannot hurt or shove the player.
            // Those creatures are summoned to ignore everything except the player.
            this.Get_FdPlayer().mIsInvincible = true;
            this.Get_FdPlayer().Get_Body().mCannotBePushed = true;
            if (!mHasRunFirstFrame)
            {
                OeCamera.EXTENDED_CAMERA = 2f;
                // The painting is summoned before the layout, and both use the camera bottom of
                // this same frame as their base. SetupRightSide resets mSpawnFrame itself.
                Painting();
                SetupRightSide();
                mHasRunFirstFrame = true;
            }
            // The speed is resent on every frame, so releasing GAME_A returns to 0.5 on the next
            // frame. While it is held, the speed is 0.5 × 3 = 1.5.
            if (OeInput.Instance().GetPlayerAction("GAME_A").IsPressed())
            {
                this.Get_FdExtension().SetCreditsScrollSpeed(mScrollSpeed * 3f);
            }
            else
            {
                this.Get_FdExtension().SetCreditsScrollSpeed(mScrollSpeed);
            }
            string text = "SYS_CREDITS_TEXT";
            // The roll counts as finished only when no thing named SYS_CREDITS_TEXT is left. That
            // covers both the plain lines from Text and the labels Spawn adds under each creature.
            // The creatures themselves are not checked, and the scan stops at the first text it
            // finds.
            OeList<OeThing> things = this.Get_Map().GetThings();
            bool allDone = true;
            for (int i = 0;i < things.Count; i++)
            {
                if (things[i].Get_Name().Equals(text))
                {
                    allDone = false;
                    break;
                }
            }
            // The count must reach 11 frames in a row with no text for the end check to pass, so a
            // single empty frame is not enough.
            if (allDone)
            {
                mDoneCounter++;
            }
            else
            {
                mDoneCounter = 0;
            }
            if (OeInput.Instance().GetPlayerAction("GAME_START").IsPressed() || OeInput.KEY_ESCAPE.IsPressed())
            {
                int maxCounter = 20;
                // The blink uses the value before the increment. Counts 0–9 show the prompt and
                // 10–19 hide it, then the cycle repeats, so the first held frame shows it.
                mShowQuitText = (mQuitEarlyCounter % maxCounter) < (maxCounter / 2);
                mQuitEarlyCounter++;
            }
            else
            {
                mShowQuitText = false;
                // Releasing the input even for one frame restarts the hold from zero.
                mQuitEarlyCounter = 0;
            }
            // The controller leaves after 11 consecutive frames without text, or on the 121st held
            // frame. The hold count reaches 121 on that frame because it is incremented before
            // this check.
            if (mDoneCounter > 10 || mQuitEarlyCounter > 120)
            {
                // Hides the prompt so it is not drawn while the level changes.
                mShowQuitText = false;
                this.Get_FdExtension().LoadNextLevel();
            }
        }
        // ----------------------------------------------------
        // Custom
        // ----------------------------------------------------
        public void MainCredits()
        {
            // The first argument of Text is the gap added before the line. Here the first three
            // lines land at offsets 30, 60 and 80 from the camera bottom.
            Text(30, "CometStriker", OeColor.WHITE, "12x12");

            Text(30, "Created by:", OeColor.GRAY);

            Text(20, "DraveLix Games", OeColor.WHITE, "12x12");


            Text(30, ". . _ ___________________ _ . .");

            Text(30, "Programming / Design", OeColor.GRAY);

            Text(20, "Alex Morgan", OeColor.WHITE, "12x12");


            Text(30, "Art / SFX / Design Assist", OeColor.GRAY);

            Text(20, "Jordan Hale", OeColor.WHITE, "12x12");


            Text(30, ". . _ ___________________ _ . .");

            Text(30, "Music", OeColor.GRAY);

            Text(20, "Casey Rowe", OeColor.WHITE, "12x12");

            Text(20, "https://composer.example/", OeColor.WHITE);

            Text(30, ". . _ ___________________ _ . .");
        }
        /// <summary>
        /// The sections run in a fixed order. Each one continues from the mSpawnFrame the previous
        /// section left, so swapping calls swaps their order on screen.
        /// </summary>
        public void RoleCall()
        {
            Aquario();
            Floreau();
            Bassor();
            Aris();
            Biostation();
        }
        public void Aquario()
        {
            // The 180 gap leaves a wide space between the main credits and the cast.
            Text(180, "Cast", OeColor.GRAY, "12x12");
            Text(40, "Aquario", OeColor.GRAY, "6x6");

            // With no offset argument, the label sits 16 units above the creature in y.
            Spawn(40, "ENEMY_WALKER", "Worker Parasite");
            Spawn(35, "ENEMY_TURRET", "Parasite Turret");
            Spawn(35, "ENEMY_POWER_BUDDY", "Power Buddy");
            Spawn(40, "ENEMY_WALKER_HEAVY", "Enforcer Parasite", -4);
            Spawn(40, "ENEMY_HEALTH_BUDDY", "Health Buddy");
            Spawn(40, "ENEMY_BLOWFISH", "Blowfish", -2);
            Spawn(40, "ENEMY_SEASHELL", "Nautilus");
            Spawn(40, "ENEMY_SHRIMP", "Blaster Shrimp");
            Spawn(45, "MINI_SCUTTLE", "Scuttlefish", -6);
            Spawn(50, "ENEMY_EEL", "Chomp Eel");
            Spawn(40, "ENEMY_JELLYFISH", "Jellyfish", -6);
            // Larger creatures take a larger negative offset. Here -36 puts the label 52 units
            // above the creature's y (-16 - 36).
            Spawn(80, "BOSS_CRAB", "Launcher Crab", -36);
        }
        public void Floreau()
        {
            Text(60, "Floreau", OeColor.GRAY, "6x6");

            Spawn(40, "ENEMY_SPIDER", "Webby");
            Spawn(60, "ENEMY_STONE_GIANT_ALT", "Plantsquatch", -24);
            Spawn(55, "ENEMY_WALKER_SHOOTER", "Soldier Parasite");
            Spawn(50, "ENEMY_BEE_HIVE", "Bee Hive", -14);
            Spawn(50, "ENEMY_BEE", "Bee");
            Spawn(35, "ENEMY_BEETLE", "Squire Beetle");
            Spawn(40, "ENEMY_LONG_LEGS", "Strider", -6);
            Spawn(40, "MINI_SNAKE", "Guardian Serpent");
            // This 320 gap is much wider than the usual 35–60 spacing before this entry.
            Spawn(320, "ENEMY_HUNTER", "Knight Beetle", -4);
            Spawn(70, "BOSS_BEETLE", "Queen Beetle", -32);
        }
        public void Bassor()
        {
            Text(60, "Bassor", OeColor.GRAY, "6x6");

            Spawn(40, "OBJECT_SPIKE_EXPLODER", "Security Mine");
            Spawn(60, "ENEMY_BOX_ROBOT", "Flying Dynamo", -24);
            Spawn(60, "ENEMY_MISSILE_LAUNCHER", "Missile Launcher", -4);
            Spawn(35, "ENEMY_MISSILE", "Missile", 4);
            Spawn(35, "ENEMY_SHIELD_ROBOT", "Liyx Defender", -4);
            Spawn(40, "ENEMY_TURRET_SPINNER", "Spinner Turret");
            Spawn(40, "ENEMY_JETPACK_ROBOT", "Liyx Soldier", -4);
            Spawn(40, "ENEMY_WALKER_EXPLODER", "Bomber Parasite", -2);
            Spawn(40, "ENEMY_HOVER_TANK", "Liyx Hover Tank", -4);
            // An offset of -100 puts the label 116 units above the generator's y.
            Spawn(150, "MINI_CORE", "Generator", -100);
            Spawn(130, "ENEMY_SPHEROID_KING", "Liyx Sphere Commander");
            Spawn(60, "BOSS_SKULL", "Liyx Central Intelligence System", -24);
        }
        public void Aris()
        {
            Text(60, "Aris", OeColor.GRAY, "6x6");

            Spawn(40, "ENEMY_DESERT_AMBUSHER", "Junk Poacher", -4);
            Spawn(40, "ENEMY_DESERT_ARC_BAT", "Whelp", -4);
            Spawn(50, "ENEMY_DESERT_SHROOM", "Fungi", -10);
            Spawn(60, "ENEMY_DESERT_STALKER", "Wing Female", -18);
            Spawn(45, "ENEMY_DESERT_SNIPER", "Junk Sniper");
            Spawn(40, "ENEMY_WALKER_RETALIATOR", "Elite Parasite", -4);
            Spawn(45, "ENEMY_DESERT_SCORPION", "Scorpioid", -8);
            Spawn(60, "MINI_ANT", "Gravity Antlion", -18);
            Spawn(75, "ENEMY_DESERT_LEAPER", "Wing Male", -18);
            Spawn(55, "ENEMY_DESERT_HOVER_CARAVAN", "Poacher Caravan", -12);
            Spawn(70, "BOSS_CHAMPION", "Junk Champion", -24);
        }
        public void Biostation()
        {
            Text(60, "Biostation", OeColor.GRAY, "6x6");

            Spawn(40, "ENEMY_SPACE_SEASHELL", "Eyeball", -2);
            Spawn(35, "ENEMY_SPACE_BEETLE", "Super Squire Beetle");
            Spawn(35, "OBJECT_SPACE_SPIKE_EXPLODER", "Super Security Mine");
            Spawn(40, "ENEMY_SPACE_JELLYFISH", "Blood Jelly", -6);
            Spawn(45, "ENEMY_SPACE_RED_CELL", "Red Cell");
            Spawn(35, "ENEMY_SPACE_WHITE_CELL", "White Cell");
            Spawn(30, "ENEMY_SPACE_WHITE_CELL_MINI", "White Cell (Mini)", 4);
            Spawn(35, "ENEMY_SPACE_WALKER_SPAWNER", "Parasite Assembler", -6);
            Spawn(45, "ENEMY_SPACE_SHRIMP", "Explosion Shrimp", -4);
            Spawn(40, "ENEMY_WALKER_DROPPER", "Nurse Parasite");
            Spawn(35, "ENEMY_SPACE_ATTACKER", "Hologram Generator");
            Spawn(40, "MINI_DEMON", "Disaster");
            Spawn(225, "ENEMY_SPACE_HYBRID", "Robo-Wing", -14);
            Spawn(50, "ENEMY_SPACE_SHIELD_ROBOT", "Convert Defender", -4);
            Spawn(40, "ENEMY_SPACE_SNIPER", "Puppet Sniper");
            Spawn(40, "ENEMY_SPACE_HOVER_TANK", "Super Hover Tank", -4);
            Spawn(40, "ENEMY_SPACE_SPHEROID_KING", "Convert Commander", -4);
            Spawn(40, "BOSS_MEMORY", "Reanimator", -4);

            // This is the gap before the closing line. It depends on which hidden bosses were
            // added below.
            int wait = 60;

            // The extra bosses depend on DIFFICULTY, and god mode unlocks all of them. At
            // difficulty 1 only BOSS_DEFENSE_FAKE is added. At 2 or higher the heart and the drone
            // also appear, and the leader appears only when the player has at least 7 ranks.
            if (OeTuningManager.DIFFICULTY > 0 || OeGlobals.DEBUG_IS_GOD_MODE)
            {
                wait = 120;

                Spawn(105, "BOSS_DEFENSE_FAKE", "Biostation Internal Defense System", -64);

                if (OeTuningManager.DIFFICULTY > 1 || OeGlobals.DEBUG_IS_GOD_MODE)
                {
                    Spawn(150, "BOSS_HEART", "Heart of the Biostation", -44);

                    Spawn(80, "ENEMY_WALKER_SIN", "Drone Parasite");

                    if (FdGameStatus.Current().AmountOfRanks() >= 7 || OeGlobals.DEBUG_IS_GOD_MODE)
                    {
                        Spawn(70, "BOSS_LEADER", "Omega Parasite", -26);
                    }

                    // The wait is set back to 60 here. So difficulty 0 and difficulty 2 or higher
                    // both use a 60 gap, and only difficulty 1 keeps 120.
                    wait = 60;
                }
            }

            // Uses the wait chosen above as the gap before this line.
            Text(wait, "...And Whoever you're playing as now!", OeColor.WHITE, "6x6");
            Text(30, ". . _ ___________________ _ . .");
        }
        public void SpecialThanks()
        {
            Text(40, "Special Thanks", OeColor.GRAY, "12x12");

            Text(20, "For tons of playtesting", OeColor.GRAY);
            Text(10, "and problem spotting", OeColor.GRAY);

            Text(20, "PixelPilot", OeColor.WHITE, "6x6");

            Text(30, ". . _ ___________________ _ . .");
        }
        /// <summary>
        /// Names after the first are spaced 15 apart. That is tighter than the 30 used before
        /// section headers.
        /// </summary>
        public void Playtesters()
        {
            Text(30, "Playtesters", OeColor.GRAY, "12x12");

            Text(30, "quietbadger", OeColor.WHITE);
            Text(15, "MoonlitFern", OeColor.WHITE);
            Text(15, "Zephyr42", OeColor.WHITE);
            Text(15, "LanternKid", OeColor.WHITE);
            Text(15, "ArcticMoth_", OeColor.WHITE);
            Text(15, "RiverGlyph", OeColor.WHITE);
            Text(15, "PixelPilot", OeColor.WHITE);
            Text(15, "copper_owl", OeColor.WHITE);
            Text(15, "NimbusTrail", OeColor.WHITE);
            Text(15, "SaltyKettle", OeColor.WHITE);
            Text(15, "MapleVolt", OeColor.WHITE);
            Text(15, "ByteHeron", OeColor.WHITE);
            Text(15, "orbitfox312", OeColor.WHITE);
            Text(15, "drizzle58", OeColor.WHITE);
            Text(15, "Quill", OeColor.WHITE);



            Text(30, ". . _ ___________________ _ . .");
        }
        public void Tools()
        {
            Text(30, "Tools / etc", OeColor.GRAY, "12x12");

            Text(30, "Code", OeColor.GRAY, "6x6");
            Text(15, "Microsoft Visual Studio", OeColor.WHITE);
            Text(15, "FNA Framework", OeColor.WHITE);

            Text(30, "Random Number Generator License", OeColor.GRAY, "6x6");

            // The small-font license lines are spaced 7 apart within a paragraph and 15 between
            // paragraphs.
            Text(15, "Copyright (C) 1997 - 2002, Makoto Matsumoto and Takuji Nishimura,     ", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "All rights reserved.", OeColor.MUTE_DGRAY, "editorSmall");

            Text(15, "Redistribution and use in source and binary forms,", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "with or without modification, are permitted provided", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "that the following conditions are met:", OeColor.MUTE_DGRAY, "editorSmall");

            Text(15, "1. Redistributions of source code must retain the", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "above copyright notice, this list of conditions", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "and the following disclaimer.", OeColor.MUTE_DGRAY, "editorSmall");

            Text(15, "2. Redistributions in binary form must reproduce", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "the above copyright notice, this list of", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "conditions and the following disclaimer in the", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "documentation and / or other materials provided", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "with the distribution.", OeColor.MUTE_DGRAY, "editorSmall");

            Text(15, "3. The names of its contributors may not be used to", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "endorse or promote products derived from this software", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "without specific prior written permission.", OeColor.MUTE_DGRAY, "editorSmall");

            Text(15, "THIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "AND CONTRIBUTORS \"AS IS\" AND ANY EXPRESS OR IMPLIED", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "WARRANTIES, INCLUDING, BUT NOT LIMITED TO, THE", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "IMPLIED WARRANTIES OF MERCHANTABILITY AND FITNESS", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "FOR A PARTICULAR PURPOSE ARE DISCLAIMED.", OeColor.MUTE_DGRAY, "editorSmall");

            Text(15, "IN NO EVENT SHALL THE COPYRIGHT OWNER OR CONTRIBUTORS", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "BE LIABLE FOR ANY DIRECT, INDIRECT, INCIDENTAL,", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "SPECIAL, EXEMPLARY, OR CONSEQUENTIAL DAMAGES", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "(INCLUDING, BUT NOT LIMITED TO, PROCUREMENT OF", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "SUBSTITUTE GOODS OR SERVICES; LOSS OF USE,", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "DATA, OR PROFITS; OR BUSINESS INTERRUPTION) HOWEVER", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "CAUSED  AND ON ANY THEORY OF LIABILITY, WHETHER IN", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "CONTRACT, STRICT LIABILITY, OR TORT (INCLUDING", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "NEGLIGENCE OR OTHERWISE) ARISING IN ANY WAY OUT", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "OF THE USE OF THIS SOFTWARE, EVEN IF ADVISED OF THE", OeColor.MUTE_DGRAY, "editorSmall");
            Text(7, "POSSIBILITY OF SUCH DAMAGE.", OeColor.MUTE_DGRAY, "editorSmall");

            Text(30, "Sound", OeColor.GRAY, "6x6");
            Text(20, "Famitracker", OeColor.WHITE, "6x6");
            Text(15, "Wavosaur", OeColor.WHITE);
            Text(15, "Audacity", OeColor.WHITE);
            Text(15, "XACT", OeColor.WHITE);
            Text(15, "Sonar XD", OeColor.WHITE);

            Text(30, "Graphics", OeColor.GRAY, "6x6");
            Text(15, "Aseprite", OeColor.WHITE);
            Text(15, "Pyxel Edit", OeColor.WHITE);
            Text(15, "Clip Studio Paint", OeColor.WHITE);

            Text(30, ". . _ ___________________ _ . .");
        }
        public void SuperPlayer()
        {
            Text(90, "Thank you so much for", OeColor.WHITE, "6x6");
            Text(15, "playing our game.", OeColor.WHITE);
            Text(30, "You're a Super Player ! ! !", OeColor.WHITE, "6x6");
            Text(30, "Leave us a review if", OeColor.GRAY, "6x6");
            Text(15, "you're so inclined.", OeColor.GRAY, "6x6");
        }
        /// <summary>
        /// Resets the offset to 0 before building, so layout always starts at the camera bottom.
        /// The order of these calls is the order on screen, which puts Playtesters before
        /// SpecialThanks.
        /// </summary>
        public void SetupRightSide()
        {
            mSpawnFrame = 0;
            MainCredits();
            RoleCall();
            Playtesters();
            SpecialThanks();
            Tools();
            SuperPlayer();
        }
        /// <summary>
        /// This is the camera bottom at the moment of the call. All layout happens in one frame, so
        /// every entry shares the same base.
        /// </summary>
        public int GetStartPosition()
        {
            return Get_Camera().GetBottom();
        }
        /// <summary>
        /// Delegates to the full Spawn with no extra label offset.
        /// </summary>
        public void Spawn(int startFrame, string thingName, string text)
        {
            Spawn(startFrame, thingName, text, 0);
        }
        /// <summary>
        /// Adds frameToAdd first, so the creature sits at the new offset. Its label is placed at
        /// that same offset, shifted by -16 plus textOffsetY.
        /// </summary>
        public void Spawn(int frameToAdd, string thingName, string text, int textOffsetY)
        {
            mSpawnFrame += frameToAdd;
            FdThing spawn = (FdThing)this.Do_BuildSummon(Get_InitialX(), GetStartPosition() + mSpawnFrame, true, null, thingName);
            // Health is forced to 1 and the body ignores everything except the player. A cast
            // member therefore falls to a single hit and does not collide with the other entries.
            spawn.Get_Kit().mCurrentHealth = 1;
            spawn.Get_Body().mIgnoreEverythingExceptPlayer = true;
            this.Do_AddSummon(spawn);
            // The label is a SYS_CREDITS_TEXT thing, so the end check in Do_Action also waits for
            // every creature label to be gone.
            TextHelper(text, -16 + textOffsetY, OeColor.WHITE, "6x6");
        }
        public void Painting()
        {
            // Summoned 128 units right of the camera's left edge at the layout start, with its
            // body disabled.
            FdThingSysCreditsPainting painting = (FdThingSysCreditsPainting)this.Do_BuildSummon(Get_Camera().GetLeft() + 128, GetStartPosition(), true, null, "SYS_CREDITS_PAINTING");
            painting.Get_Body().mIsDisabled = true;
            this.Do_AddSummon(painting);
        }
        /// <summary>
        /// Defaults to white text in the 6x6 font through the overloads below.
        /// </summary>
        public void Text(int frameToAdd, string text)
        {
            Text(frameToAdd, text, OeColor.WHITE);
        }
        public void Text(int frameToAdd, string text, OeColor color)
        {
            Text(frameToAdd, text, color, "6x6");
        }
        public void Text(int frameToAdd, string text, OeColor color, string font)
        {
            // Adds the gap, then places the line with no extra offset.
            mSpawnFrame += frameToAdd;
            TextHelper(text, 0, color, font);
        }
        /// <summary>
        /// Does not advance mSpawnFrame. Callers must add their gap before calling it.
        /// </summary>
        private void TextHelper(string text, int textOffsetY, OeColor color, string font)
        {
            // The summon name must stay SYS_CREDITS_TEXT, because that is the exact name Do_Action
            // searches for to detect the end.
            FdThingSysCreditsText textToAdd = (FdThingSysCreditsText)this.Do_BuildSummon(Get_InitialX(), GetStartPosition() + textOffsetY + mSpawnFrame, true, null, "SYS_CREDITS_TEXT");
            textToAdd.mFont = font;
            textToAdd.mString = text;
            textToAdd.mColor = color;
            // Text ignores all collision, so it never blocks the player or the creatures.
            textToAdd.Get_Body().mIgnoreAllCollision = true;
            this.Do_AddSummon(textToAdd);
        }
    }
}
