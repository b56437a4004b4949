/*
 * A breakable crate. Its look, loot and break particles come from level settings and its thing
 * name. Do_JustReset imprints a tile at the crate's spot and chooses the image. Do_JustStarted
 * reads the loot flags and hooks BeforeColliderBody. When a damaging bullet of the matching type,
 * or a non-bullet body that cannot be pushed, hits the crate, Break plays particles and a sound
 * and calls Destroy. Destroy drops loot only from the secret crate and then clears the tile again.
 * When the loot would be wasted, AddScoreInstead spawns score.
 */
using System;
using Microsoft.Xna.Framework;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo.Thing;
using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectCrate : FdThing
	{
        public int mWhatLevel;
        public bool mIsBigHeal;
        public bool mIsEmpty;
        public bool mIsPowerup;
        public bool mIsOneUp;
        /// <summary>
        /// Boolean settings use character defaults "F" and are read with
        /// Get_SettingToBooleanByChar. The level setting key is spelled with a double L, but its
        /// stored string is "INT_WHAT_LEVEL".
        /// </summary>
        protected string SETTINGS_BLN_IS_BIG_HEAL = "BLN_IS_BIG_HEAL";
        protected string SETTINGS_INT_WHAT_LEVELL = "INT_WHAT_LEVEL";
        protected string SETTINGS_BLN_IS_EMPTY = "BLN_IS_EMPTY";
        protected string SETTINGS_BLN_IS_POWERUP = "BLN_IS_POWERUP";
        protected string SETTINGS_BLN_IS_ONEUP = "BLN_IS_ONEUP";

        public FdThingObjectCrate() : base()
		{
            this.Do_InitSetting(this.SETTINGS_BLN_IS_BIG_HEAL, "F");
            this.Do_InitSetting(this.SETTINGS_INT_WHAT_LEVELL, "0");
            this.Do_InitSetting(this.SETTINGS_BLN_IS_EMPTY, "F");
            this.Do_InitSetting(this.SETTINGS_BLN_IS_POWERUP, "F");
            this.Do_InitSetting(this.SETTINGS_BLN_IS_ONEUP, "F");
        }

        public bool BeforeColliderBody(OeBody body1, OeBody body2, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
        {
            // By C# precedence this reads as (type -125 bullet with positive damage) OR
            // (non-bullet that cannot be pushed). Any other body passes through this hook
            // unchanged with true.
            if (body2.mType == -125 && body2.mIsBullet && body2.mDamage > 0 || !body2.mIsBullet &&
              body2.mCannotBePushed == true)
            {
                
                // The Is_Complete check keeps a second hit on a crate that has already broken from
                // spawning particles and loot again.
                if(this.Is_Complete() == false)
                {
                    this.Break();
                }
                // The non-bullet case returns false and the bullet case returns true. The value
                // goes back to the body's before-collide hook.
                if(body2.mIsBullet == false)
                { 
                    return false;
                }
                return true;
            }
            return true;
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            // Writes tile value 50 at the crate's position; Destroy writes 0 there again.
            this.Do_ImprintTile(50);

            this.mWhatLevel = this.Get_SettingToInt(this.SETTINGS_INT_WHAT_LEVELL);
            // Levels 0–4 use named images and 5–7 use raw phase numbers; any other value keeps the
            // current image.
            switch(this.mWhatLevel)
            {
                case 0: this.Do_SetImage(FdSpriteObjectCrate.LAYER_BASIC, FdSpriteObjectCrate.IMAGE_OCEAN); break;
                case 1: this.Do_SetImage(FdSpriteObjectCrate.LAYER_BASIC, FdSpriteObjectCrate.IMAGE_FLOWER); break;
                case 2: this.Do_SetImage(FdSpriteObjectCrate.LAYER_BASIC, FdSpriteObjectCrate.IMAGE_BASE); break;
                case 3: this.Do_SetImage(FdSpriteObjectCrate.LAYER_BASIC, FdSpriteObjectCrate.IMAGE_DESERT); break;
                case 4: this.Do_SetImage(FdSpriteObjectCrate.LAYER_BASIC, FdSpriteObjectCrate.IMAGE_SPACE); break;
                case 5: this.Do_SetImage(FdSpriteObjectCrate.LAYER_BASIC, 5); break;
                case 6: this.Do_SetImage(FdSpriteObjectCrate.LAYER_BASIC, 6); break;
                case 7: this.Do_SetImage(FdSpriteObjectCrate.LAYER_BASIC, 7); break;
            }

            this.Do_SetIgnoringTransitionsJustDraw(true);
        }

        public override void Do_JustStarted()
        {

            base.Do_JustStarted();
            this.mIsBigHeal = this.Get_SettingToBooleanByChar(this.SETTINGS_BLN_IS_BIG_HEAL);
            this.mIsEmpty = this.Get_SettingToBooleanByChar(this.SETTINGS_BLN_IS_EMPTY);
            this.mIsPowerup = this.Get_SettingToBooleanByChar(this.SETTINGS_BLN_IS_POWERUP);
            this.mIsOneUp = this.Get_SettingToBooleanByChar(this.SETTINGS_BLN_IS_ONEUP);

            this.Get_Body().mIsStatic = true;
            this.Get_Body().mPushes = true;
            this.Get_Body().mType = 1;
            this.Get_Body().mBeforeCollideWithBody = this.BeforeColliderBody;
            this.Get_Body().mIsDisplayingHitSuccess = true;


            // This applies only to the secret crate in the BOSSRUSHPLUS level file. It persists
            // across transitions and removes itself if a copy already exists.
            if (this.Get_Map().GetLevelData().GetFileName().Equals("BOSSRUSHPLUS") && this.Get_Name().Equals(FdThingData.OBJECT_CRATE_SECRET))
            {
                this.Do_SetIgnoringTransitions(true);
                this.Do_DestroyIfDuplicate();
            }


        }

        public override void Do_Action()
		{
			base.Do_Action();
        }

        public void AddScoreInstead()
        {
            // Only the last argument is non-zero, so the score spawned depends entirely on what
            // SpawnScore does with that final 1.
            this.SpawnScore(false, 0, 0, 0, 0, 0, 0, 0, 0, 1);
        }

        public void Break()
        {

            // The secret crate picks its particle from mWhatLevel 0–4. The themed crates pick
            // theirs from their name. The sound and Destroy run for every crate.
            if(this.Get_Name() == FdThingData.OBJECT_CRATE_SECRET)
            {
                if(this.mWhatLevel == 0)
                {
                    this.Do_AddParticle("CRATEBREAKOCEAN");
                }
                if (this.mWhatLevel == 1)
                {
                    this.Do_AddParticle("CRATEBREAKFLORAL");
                }
                if (this.mWhatLevel == 2)
                {
                    this.Do_AddParticle("CRATEBREAKBASE");
                }
                if (this.mWhatLevel == 3)
                {
                    this.Do_AddParticle("CRATEBREAKDESERT");
                }
                if (this.mWhatLevel == 4)
                {
                    this.Do_AddParticle("CRATEBREAKSPACE");
                }
            }
            if (this.Get_Name() == FdThingData.OBJECT_CRATE_OCEAN)
            {
                this.Do_AddParticle("CRATEBREAKOCEAN");
            }
            if (this.Get_Name() == FdThingData.OBJECT_CRATE_FLORA)
            {
                this.Do_AddParticle("CRATEBREAKFLORAL");
            }
            if (this.Get_Name() == FdThingData.OBJECT_CRATE_BASE)
            {
                this.Do_AddParticle("CRATEBREAKBASE");
            }
            if (this.Get_Name() == FdThingData.OBJECT_CRATE_DESERT)
            {
                this.Do_AddParticle("CRATEBREAKDESERT");
            }
            if (this.Get_Name() == FdThingData.OBJECT_CRATE_SPACE)
            {
                this.Do_AddParticle("CRATEBREAKSPACE");
            }
            this.Do_PlaySound("genObjectDestroyed");
            this.Destroy();
        }

        public void Destroy()
        {
            
            // Only a non-empty secret crate drops anything. The flags are checked in priority
            // order: one-up, then powerup, then big heal, then small heal.
            if (this.Get_Name() == FdThingData.OBJECT_CRATE_SECRET)
            {
                if(this.mIsEmpty == false)
                {
                    if (this.mIsOneUp == true)
                    {
                        // The summon is cast to FdThingObjectHealth, so OBJECT_ONEUP must build
                        // that type.
                        OeThing life = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, FdThingData.OBJECT_ONEUP);
                        ((FdThingObjectHealth)life).SetAsOneUp();
                        this.Do_AddSummon(life);

                    }
                    else if (this.mIsPowerup == true)
                    {
                        // If the player already has all three power-ups, or the no-power-up mod is
                        // on, score spawns instead of a powerup.
                        if ((FdGameStatus.Current().HAS_POWER_UP_BOOST && FdGameStatus.Current().HAS_POWER_UP_GUN &&
                          FdGameStatus.Current().HAS_POWER_UP_SHIELD) || FdGameStatus.IS_MOD_NO_POWER_UP_ON)
                        {
                            this.AddScoreInstead();
                        }
                        else
                        {
                            OeThing powerup = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, FdThingData.OBJECT_POWERUP);
                            ((FdThingObjectHealth)powerup).SetAsPowerup(this.Get_SeededRandom());
                            this.Do_AddSummon(powerup);
                        }
                    }
                    else if (this.mIsBigHeal == true)
                    {
                        FdThingPlayer player = this.Get_FdPlayer();
                        // A player at full health, or the no-healing mod, turns the heal into
                        // score.
                        if (player.mHealth == player.mMaxHealth || FdGameStatus.IS_MOD_NO_HEALING_ON)
                        {
                            this.AddScoreInstead();
                        }
                        else
                        {
                            OeThing health = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, FdThingData.OBJECT_HEALTH_BIG);
                            this.Do_AddSummon(health);
                        }
                    }
                    else if (this.mIsBigHeal == false && this.mIsPowerup == false)
                    {
                        FdThingPlayer player = this.Get_FdPlayer();
                        if (player.mHealth == player.mMaxHealth || FdGameStatus.IS_MOD_NO_HEALING_ON)
                        {
                            this.AddScoreInstead();
                        }
                        else
                        {
                            OeThing health = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, FdThingData.OBJECT_HEALTH_SMALL);
                            this.Do_AddSummon(health);
                        }
                        
                    }
                }
            }
            // Every crate, secret or not, is marked complete and its tile is reset to 0.
            this.Do_SetComplete();
            this.Do_ImprintTile(0);
        }
	}
}
