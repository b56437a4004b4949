/*
 * Registers one hundred achievements with the OeAchievementHandler base class. Each one is a
 * title, a player-facing description, a string key and a delegate that reports whether it is
 * unlocked. The integer constants 0 through 99 name the slots, and every delegate passes its
 * constant to the shared FdGameSaveData's GetAchievement. The unlock state therefore lives in the
 * save data, and this class only maps slots to text and keys. SetSaveData stores the save data
 * reference that all the delegates read. BuildAchievementList only creates the delegates, so that
 * reference must be in place before any delegate runs, not necessarily before the list is built.
 */
using System;
using AlreNo.Achievement;

namespace FutureDeathArena
{
	//really all this class does is, at the very least, create a list of each achievement
	//and the conditions that need to be true to unlock them.  
	internal class FdAchievementHandler : OeAchievementHandler
	{
		/// <summary>
		/// Minute thresholds that the time-trial descriptions for slots 54 to 57 quote directly, so
		/// editing a value here changes the visible text as well as the derived goals below. Of the
		/// two, the very-low value, 40, is the smaller.
		/// </summary>
		public const int TIME_LOW = 50;
		public const int TIME_VERY_LOW = 40;
		
		/// <summary>
		/// Each goal is its minute threshold times 60 * 60, which is 3600 units per minute: 60 * 60
		/// * 50 = 180,000 and 60 * 60 * 40 = 144,000. As const int expressions they are evaluated
		/// at compile time. A threshold above about 596,523 would exceed int.MaxValue, and the
		/// compiler would reject the constant as an overflow rather than let it wrap.
		/// </summary>
		public const int TIME_LOW_GOAL = 60 * 60 * TIME_LOW;
		public const int TIME_VERY_LOW_GOAL = 60 * 60 * TIME_VERY_LOW;
		
		/// <summary>
		/// Slot numbers passed to FdGameSaveData.GetAchievement. They run from 0 to 99 with no gaps
		/// or repeats, and the number in each name matches its value. If two constants shared a
		/// value, two achievements would report the same stored flag.
		/// </summary>
		public const int ACHIEVEMENT_00_BOSS_CRAB = 0;
		public const int ACHIEVEMENT_01_BOSS_BEETLE = 1;
		public const int ACHIEVEMENT_02_BOSS_SKULL = 2;
		public const int ACHIEVEMENT_03_BOSS_CHAMP = 3;
		public const int ACHIEVEMENT_04_BOSS_MEMORY = 4;
		public const int ACHIEVEMENT_05_BOSS_DEFENSE = 5;
		public const int ACHIEVEMENT_06_BOSS_HEART = 6;
		public const int ACHIEVEMENT_07_BOSS_LEADER = 7;
		/// <summary>
		/// Slots 8 to 11 are arcade clears in the order Easy, Normal, Hard, Very Hard. The same
		/// four-step order repeats for 12-15, 16-19, 20-23 and 24-27, so within each block a slot
		/// is the block start plus a difficulty offset of 0 to 3. For example, Hard with no
		/// continues is 12 + 2 = 14.
		/// </summary>
		public const int ACHIEVEMENT_08_EASY_CLEAR = 8;
		public const int ACHIEVEMENT_09_NORMAL_CLEAR = 9;
		public const int ACHIEVEMENT_10_HARD_CLEAR = 10;
		public const int ACHIEVEMENT_11_VERY_HARD_CLEAR = 11;
		public const int ACHIEVEMENT_12_EASY_CLEAR_NO_CONTINUE = 12;
		public const int ACHIEVEMENT_13_NORMAL_CLEAR_NO_CONTINUE = 13;
		public const int ACHIEVEMENT_14_HARD_CLEAR_NO_CONTINUE = 14;
		public const int ACHIEVEMENT_15_VERY_HARD_CLEAR_NO_CONTINUE = 15;
		public const int ACHIEVEMENT_16_EASY_CLEAR_NO_DEATH = 16;
		public const int ACHIEVEMENT_17_NORMAL_CLEAR_NO_DEATH = 17;
		public const int ACHIEVEMENT_18_HARD_CLEAR_NO_DEATH = 18;
		public const int ACHIEVEMENT_19_VERY_HARD_CLEAR_NO_DEATH = 19;
		public const int ACHIEVEMENT_20_MINIBOSS_RUSH_EASY = 20;
		public const int ACHIEVEMENT_21_MINIBOSS_RUSH_NORMAL = 21;
		public const int ACHIEVEMENT_22_MINIBOSS_RUSH_HARD = 22;
		public const int ACHIEVEMENT_23_MINIBOSS_RUSH_VERY_HARD = 23;
		public const int ACHIEVEMENT_24_BOSS_RUSH_EASY = 24;
		public const int ACHIEVEMENT_25_BOSS_RUSH_NORMAL = 25;
		public const int ACHIEVEMENT_26_BOSS_RUSH_HARD = 26;
		public const int ACHIEVEMENT_27_BOSS_RUSH_VERY_HARD = 27;
		/// <summary>
		/// Boss Rush+ has a single slot with no difficulty variants, unlike the four-step blocks on
		/// either side of it.
		/// </summary>
		public const int ACHIEVEMENT_28_BOSS_RUSH_PLUS = 28;
		/// <summary>
		/// Slots 29-48 are S ranks on five stages with four difficulties each, grouped by stage:
		/// Aquario 29, Floreau 33, Bassor 37, Aris 41, Biostation 45. A slot is 29 + 4 × stage
		/// index + difficulty offset. For example, Bassor Hard is 29 + 4 × 2 + 2 = 39.
		/// </summary>
		public const int ACHIEVEMENT_29_AQUARIO_S_EASY = 29;
		public const int ACHIEVEMENT_30_AQUARIO_S_NORMAL = 30;
		public const int ACHIEVEMENT_31_AQUARIO_S_HARD = 31;
		public const int ACHIEVEMENT_32_AQUARIO_S_VERY_HARD = 32;
		public const int ACHIEVEMENT_33_FLOREAU_S_EASY = 33;
		public const int ACHIEVEMENT_34_FLOREAU_S_NORMAL = 34;
		public const int ACHIEVEMENT_35_FLOREAU_S_HARD = 35;
		public const int ACHIEVEMENT_36_FLOREAU_S_VERY_HARD = 36;
		public const int ACHIEVEMENT_37_BASSOR_S_EASY = 37;
		public const int ACHIEVEMENT_38_BASSOR_S_NORMAL = 38;
		public const int ACHIEVEMENT_39_BASSOR_S_HARD = 39;
		public const int ACHIEVEMENT_40_BASSOR_S_VERY_HARD = 40;
		public const int ACHIEVEMENT_41_ARIS_S_EASY = 41;
		public const int ACHIEVEMENT_42_ARIS_S_NORMAL = 42;
		public const int ACHIEVEMENT_43_ARIS_S_HARD = 43;
		public const int ACHIEVEMENT_44_ARIS_S_VERY_HARD = 44;
		public const int ACHIEVEMENT_45_BIOSTATION_S_EASY = 45;
		public const int ACHIEVEMENT_46_BIOSTATION_S_NORMAL = 46;
		public const int ACHIEVEMENT_47_BIOSTATION_S_HARD = 47;
		public const int ACHIEVEMENT_48_BIOSTATION_S_VERY_HARD = 48;
		/// <summary>
		/// Slots 49 to 53 pair Very Hard arcade clears under a modifier with Omega Parasite wins
		/// under that modifier. No powerup and no healing each get both kinds of slot, while the
		/// doom timer has only the Very Hard slot.
		/// </summary>
		public const int ACHIEVEMENT_49_ARCADE_VERY_HARD_MOD_DOOM_TIMER = 49;
		public const int ACHIEVEMENT_50_ARCADE_VERY_HARD_MOD_NO_POWERUP = 50;
		public const int ACHIEVEMENT_51_LEADER_MOD_NO_POWERUP = 51;
		public const int ACHIEVEMENT_52_ARCADE_VERY_HARD_MOD_NO_HEALING = 52;
		public const int ACHIEVEMENT_53_LEADER_MOD_NO_HEALING = 53;
		
		/// <summary>
		/// These four are ordered by threshold first and difficulty second: both TIME_LOW slots
		/// come before both TIME_VERY_LOW slots. This differs from the difficulty-first layout of
		/// the earlier blocks.
		/// </summary>
		public const int ACHIEVEMENT_54_ARCADE_HARD_TIME_LOW = 54;
		public const int ACHIEVEMENT_55_ARCADE_VERY_HARD_TIME_LOW = 55;
		public const int ACHIEVEMENT_56_ARCADE_HARD_TIME_VERY_LOW = 56;
		public const int ACHIEVEMENT_57_ARCADE_VERY_HARD_TIME_VERY_LOW = 57;
		
		/// <summary>
		/// A standalone slot. The 20 million figure appears only in the description text and is not
		/// held in any constant here.
		/// </summary>
		public const int ACHIEVEMENT_58_20_MILLION_SCORE = 58;
		/// <summary>
		/// Slots 59-73 give five characters three variants each (Hard, Very Hard, Omega Parasite)
		/// in the order Ninja, Cpt. Bone, Mini Champ, Parasite, No Armor. A slot is 59 + 3 ×
		/// character index + variant. For example, Parasite on Very Hard is 59 + 9 + 1 = 69.
		/// </summary>
		public const int ACHIEVEMENT_59_ARCADE_HARD_THE_NINJA = 59;
		public const int ACHIEVEMENT_60_ARCADE_VERY_HARD_THE_NINJA = 60;
		public const int ACHIEVEMENT_61_LEADER_THE_NINJA = 61;
		public const int ACHIEVEMENT_62_ARCADE_HARD_CPT_BONE = 62;
		public const int ACHIEVEMENT_63_ARCADE_VERY_HARD_CPT_BONE = 63;
		public const int ACHIEVEMENT_64_LEADER_CPT_BONE = 64;
		public const int ACHIEVEMENT_65_ARCADE_HARD_MINI_CHAMP = 65;
		public const int ACHIEVEMENT_66_ARCADE_VERY_HARD_MINI_CHAMP = 66;
		public const int ACHIEVEMENT_67_LEADER_MINI_CHAMP = 67;
		public const int ACHIEVEMENT_68_ARCADE_HARD_PARASITE = 68;
		public const int ACHIEVEMENT_69_ARCADE_VERY_HARD_PARASITE = 69;
		public const int ACHIEVEMENT_70_LEADER_PARASITE = 70;
		public const int ACHIEVEMENT_71_ARCADE_HARD_NO_ARMOR = 71;
		public const int ACHIEVEMENT_72_ARCADE_VERY_HARD_NO_ARMOR = 72;
		public const int ACHIEVEMENT_73_LEADER_NO_ARMOR = 73;
		
		/// <summary>
		/// Miniboss Rush uses the same five characters in the same order, with two variants each. A
		/// slot is 74 + 2 × character index + variant, so Cpt. Bone on Very Hard is 74 + 2 + 1 =
		/// 77.
		/// </summary>
		public const int ACHIEVEMENT_74_MINIBOSS_RUSH_HARD_THE_NINJA = 74;
		public const int ACHIEVEMENT_75_MINIBOSS_RUSH_VERY_HARD_THE_NINJA = 75;
		public const int ACHIEVEMENT_76_MINIBOSS_RUSH_HARD_CPT_BONE = 76;
		public const int ACHIEVEMENT_77_MINIBOSS_RUSH_VERY_HARD_CPT_BONE = 77;
		public const int ACHIEVEMENT_78_MINIBOSS_RUSH_HARD_MINI_CHAMP = 78;
		public const int ACHIEVEMENT_79_MINIBOSS_RUSH_VERY_HARD_MINI_CHAMP = 79;
		public const int ACHIEVEMENT_80_MINIBOSS_RUSH_HARD_PARASITE = 80;
		public const int ACHIEVEMENT_81_MINIBOSS_RUSH_VERY_HARD_PARASITE = 81;
		public const int ACHIEVEMENT_82_MINIBOSS_RUSH_HARD_NO_ARMOR = 82;
		public const int ACHIEVEMENT_83_MINIBOSS_RUSH_VERY_HARD_NO_ARMOR = 83;
		
		/// <summary>
		/// Boss Rush repeats the Miniboss Rush layout starting at 84. For example, Mini Champ on
		/// Hard is 84 + 2 × 2 + 0 = 88.
		/// </summary>
		public const int ACHIEVEMENT_84_BOSS_RUSH_HARD_THE_NINJA = 84;
		public const int ACHIEVEMENT_85_BOSS_RUSH_VERY_HARD_THE_NINJA = 85;
		public const int ACHIEVEMENT_86_BOSS_RUSH_HARD_CPT_BONE = 86;
		public const int ACHIEVEMENT_87_BOSS_RUSH_VERY_HARD_CPT_BONE = 87;
		public const int ACHIEVEMENT_88_BOSS_RUSH_HARD_MINI_CHAMP = 88;
		public const int ACHIEVEMENT_89_BOSS_RUSH_VERY_HARD_MINI_CHAMP = 89;
		public const int ACHIEVEMENT_90_BOSS_RUSH_HARD_PARASITE = 90;
		public const int ACHIEVEMENT_91_BOSS_RUSH_VERY_HARD_PARASITE = 91;
		public const int ACHIEVEMENT_92_BOSS_RUSH_HARD_NO_ARMOR = 92;
		public const int ACHIEVEMENT_93_BOSS_RUSH_VERY_HARD_NO_ARMOR = 93;
		
		/// <summary>
		/// One Boss Rush+ slot per character, again in the same character order, so a slot is 94 +
		/// character index.
		/// </summary>
		public const int ACHIEVEMENT_94_BOSS_RUSH_PLUS_THE_NINJA = 94;
		public const int ACHIEVEMENT_95_BOSS_RUSH_PLUS_CPT_BONE = 95;
		public const int ACHIEVEMENT_96_BOSS_RUSH_PLUS_MINI_CHAMP = 96;
		public const int ACHIEVEMENT_97_BOSS_RUSH_PLUS_PARASITE = 97;
		public const int ACHIEVEMENT_98_BOSS_RUSH_PLUS_NO_ARMOR = 98;
		
		/// <summary>
		/// The last slot. Its delegate reads the stored flag at 99 in the same way as every other
		/// slot.
		/// </summary>
		public const int ACHIEVEMENT_99_ALL_ACHIEVEMENTS = 99;

		
		/// <summary>
		/// Starts null and is assigned only through SetSaveData. The delegates read this field each
		/// time they run instead of capturing its value at build time, so assigning different save
		/// data later redirects every registered achievement. Any delegate that runs while the
		/// field is still null throws a NullReferenceException when it calls GetAchievement.
		/// </summary>
		private FdGameSaveData _mSaveData = null;

		/// <summary>
		/// Makes exactly one AddAchievement call per slot constant, in ascending order from 0 to
		/// 99. Nothing here reads the save data. Each anonymous delegate captures this instance, so
		/// every lookup is deferred until the delegate is invoked. Adding an achievement needs both
		/// a new constant and a matching call here, and if this method runs a second time, every
		/// registration is issued again.
		/// </summary>
		public override void BuildAchievementList()
		{
			// A leading true selects the other AddAchievement overload. It is passed in 27 of the
			// 100 calls: boss kills 0-7, Boss Rush+ 28, the Omega Parasite modifier wins 51 and
			// 53, the character Omega Parasite wins 61, 64, 67 and 70, every No Armor entry, and
			// every Boss Rush+ character entry 94-98. The null before the key is the same in all
			// 100 calls.
			AddAchievement(true, "Seafood", "Defeat Launcher Crab In Arcade\nWith Lt. Striker.", null, "achBossCrab", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_00_BOSS_CRAB); });
			AddAchievement(true, "Bugged Out", "Defeat Queen Beetle In Arcade\nWith Lt. Striker.", null, "achBossBeetle", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_01_BOSS_BEETLE); });
			AddAchievement(true, "Computer Repair", "Defeat The Liyx Central Intelligence\nSystem In Arcade With Lt. Striker.", null, "achBossSkull", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_02_BOSS_SKULL); });
			AddAchievement(true, "Mech Smashing", "Defeat Junk Champion In Arcade\nWith Lt. Striker.", null, "achBossChamp", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_03_BOSS_CHAMP); });
			AddAchievement(true, "Patchwork", "Defeat Reanimator In Arcade\nWith Lt. Striker.", null, "achBossMemory", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_04_BOSS_MEMORY); });
			AddAchievement(true, "Last Stop", "Defeat The Biostation Defense System\nIn Arcade With Lt. Striker.", null, "achBossDefense", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_05_BOSS_DEFENSE); });
			AddAchievement(true, "Heart Of The Situation", "Destroy The Beating Heart Of The\nBiostation In Arcade With Lt. Striker.", null, "achBossHeart", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_06_BOSS_HEART); });
			AddAchievement(true, "World Saver", "Defeat The Omega Parasite In Arcade\nWith Lt. Striker.", null, "achBossLeader", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_07_BOSS_LEADER); });
			// These calls use the shorter overload with no leading flag. Descriptions embed \n to
			// break onto a second line, but the four plain clear entries here and the deathless
			// entries fit on one line and have none.
			AddAchievement("Nice Job!", "Beat Arcade On The Easy Difficulty.", null, "achClearEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_08_EASY_CLEAR); });
			AddAchievement("Even Better!", "Beat Arcade On The Normal Difficulty.", null, "achClearNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_09_NORMAL_CLEAR); });
			AddAchievement("Now We're Talking!", "Beat Arcade On The Hard Difficulty.", null, "achClearHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_10_HARD_CLEAR); });
			AddAchievement("Fine Work!", "Beat Arcade On The Very Hard Difficulty.", null, "achClearVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_11_VERY_HARD_CLEAR); });
			// The no-continue slots 12-15 are separate from the deathless slots 16-19. The two
			// conditions are stored and reported independently, and neither delegate looks at the
			// other's slot.
			AddAchievement("Easy 1CC", "Beat Arcade On Easy, Without Using\nAny Continues.", null, "achNoContinueEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_12_EASY_CLEAR_NO_CONTINUE); });
			AddAchievement("Normal 1CC", "Beat Arcade On Normal, Without Using\nAny Continues.", null, "achNoContinueNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_13_NORMAL_CLEAR_NO_CONTINUE); });
			AddAchievement("Hard 1CC", "Beat Arcade On Hard, Without Using\nAny Continues.", null, "achNoContinueHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_14_HARD_CLEAR_NO_CONTINUE); });
			AddAchievement("Very Hard 1CC", "Beat Arcade On Very Hard, Without Using\nAny Continues.", null, "achNoContinueVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_15_VERY_HARD_CLEAR_NO_CONTINUE); });
			AddAchievement("Easy Deathless", "Beat Arcade Easy, With No Deaths.", null, "achNoDeathEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_16_EASY_CLEAR_NO_DEATH); });
			AddAchievement("Normal Deathless", "Beat Arcade Normal, With No Deaths.", null, "achNoDeathNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_17_NORMAL_CLEAR_NO_DEATH); });
			AddAchievement("Hard Deathless", "Beat Arcade Hard, With No Deaths.", null, "achNoDeathHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_18_HARD_CLEAR_NO_DEATH); });
			AddAchievement("Very Hard Deathless", "Beat Arcade Very Hard, With No Deaths.", null, "achNoDeathVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_19_VERY_HARD_CLEAR_NO_DEATH); });
			// Miniboss Rush and Boss Rush with Lt. Striker read difficulty blocks 20-23 and 24-27,
			// one call per difficulty in Easy-to-Very-Hard order.
			AddAchievement("Mini Conquest Easy", "Beat Miniboss Rush On Easy\nDifficulty With Lt. Striker.", null, "achMiniBossRushEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_20_MINIBOSS_RUSH_EASY); });
			AddAchievement("Mini Conquest Normal", "Beat Miniboss Rush On Normal\nDifficulty With Lt. Striker.", null, "achMiniBossRushNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_21_MINIBOSS_RUSH_NORMAL); });
			AddAchievement("Mini Conquest Hard", "Beat Miniboss Rush On Hard\nDifficulty With Lt. Striker.", null, "achMiniBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_22_MINIBOSS_RUSH_HARD); });
			AddAchievement("Mini Conquest Very Hard", "Beat Miniboss Rush On Very Hard\nDifficulty With Lt. Striker.", null, "achMiniBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_23_MINIBOSS_RUSH_VERY_HARD); });
			AddAchievement("Boss Beatdown Easy", "Beat Boss Rush On Easy Difficulty\nWith Lt. Striker.", null, "achBossRushEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_24_BOSS_RUSH_EASY); });
			AddAchievement("Boss Beatdown Normal", "Beat Boss Rush On Normal Difficulty\nWith Lt. Striker.", null, "achBossRushNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_25_BOSS_RUSH_NORMAL); });
			AddAchievement("Boss Beatdown Hard", "Beat Boss Rush On Hard Difficulty\nWith Lt. Striker.", null, "achBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_26_BOSS_RUSH_HARD); });
			AddAchievement("Boss Beatdown Very Hard", "Beat Boss Rush On Very Hard Difficulty\nWith Lt. Striker.", null, "achBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_27_BOSS_RUSH_VERY_HARD); });
			// The only plain Boss Rush+ entry, and it passes the leading true flag like the boss
			// kills above.
			AddAchievement(true, "Boss Mastery", "Beat Boss Rush+\nWith Lt. Striker.", null, "achBossRushPlus", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_28_BOSS_RUSH_PLUS); });
			// Every key is written out in full in its call rather than built from the title or the
			// constant, and all 100 keys differ. Renaming a title or renumbering a slot leaves the
			// key unchanged, so each key must be edited by hand.
			AddAchievement("Aquario S Rank Easy", "Obtain S Rank On Aquario, Easy\nDifficulty.", null, "achAquarioSEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_29_AQUARIO_S_EASY); });
			AddAchievement("Aquario S Rank Normal", "Obtain S Rank On Aquario, Normal\nDifficulty.", null, "achAquarioSNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_30_AQUARIO_S_NORMAL); });
			AddAchievement("Aquario S Rank Hard", "Obtain S Rank On Aquario, Hard\nDifficulty.", null, "achAquarioSHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_31_AQUARIO_S_HARD); });
			AddAchievement("Aquario S Rank Very Hard", "Obtain S Rank On Aquario, Very Hard\nDifficulty.", null, "achAquarioSVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_32_AQUARIO_S_VERY_HARD); });
			AddAchievement("Floreau S Rank Easy", "Obtain S Rank On Floreau, Easy\nDifficulty.", null, "achFloreauSEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_33_FLOREAU_S_EASY); });
			AddAchievement("Floreau S Rank Normal", "Obtain S Rank On Floreau, Normal\nDifficulty.", null, "achFloreauSNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_34_FLOREAU_S_NORMAL); });
			AddAchievement("Floreau S Rank Hard", "Obtain S Rank On Floreau, Hard\nDifficulty.", null, "achFloreauSHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_35_FLOREAU_S_HARD); });
			AddAchievement("Floreau S Rank Very Hard", "Obtain S Rank On Floreau, Very Hard\nDifficulty.", null, "achFloreauSVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_36_FLOREAU_S_VERY_HARD); });
			AddAchievement("Bassor S Rank Easy", "Obtain S Rank On Bassor, Easy\nDifficulty.", null, "achBassorSEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_37_BASSOR_S_EASY); });
			AddAchievement("Bassor S Rank Normal", "Obtain S Rank On Bassor, Normal\nDifficulty.", null, "achBassorSNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_38_BASSOR_S_NORMAL); });
			AddAchievement("Bassor S Rank Hard", "Obtain S Rank On Bassor, Hard\nDifficulty.", null, "achBassorSHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_39_BASSOR_S_HARD); });
			AddAchievement("Bassor S Rank Very Hard", "Obtain S Rank On Bassor, Very Hard\nDifficulty.", null, "achBassorSVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_40_BASSOR_S_VERY_HARD); });
			AddAchievement("Aris S Rank Easy", "Obtain S Rank On Aris, Easy\nDifficulty.", null, "achArisrSEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_41_ARIS_S_EASY); });
			AddAchievement("Aris S Rank Normal", "Obtain S Rank On Aris, Normal\nDifficulty.", null, "achArisrSNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_42_ARIS_S_NORMAL); });
			AddAchievement("Aris S Rank Hard", "Obtain S Rank On Aris, Hard\nDifficulty.", null, "achArisrSHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_43_ARIS_S_HARD); });
			AddAchievement("Aris S Rank Very Hard", "Obtain S Rank On Aris, Very Hard\nDifficulty.", null, "achArisrSVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_44_ARIS_S_VERY_HARD); });
			AddAchievement("Biostation S Rank Easy", "Obtain S Rank On Biostation, Easy\nDifficulty.", null, "achBioStationSEasy", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_45_BIOSTATION_S_EASY); });
			AddAchievement("Biostation S Rank Normal", "Obtain S Rank On Biostation, Normal\nDifficulty.", null, "achBioStationSNormal", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_46_BIOSTATION_S_NORMAL); });
			AddAchievement("Biostation S Rank Hard", "Obtain S Rank On Biostation, Hard\nDifficulty.", null, "achBioStationSHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_47_BIOSTATION_S_HARD); });
			AddAchievement("Biostation S Rank Very Hard", "Obtain S Rank On Biostation, Very Hard\nDifficulty.", null, "achBioStationSVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_48_BIOSTATION_S_VERY_HARD); });
			// Very Hard modifier clears use the short overload, while their Omega Parasite
			// counterparts at 51 and 53 pass true.
			AddAchievement("Pressed For Time", "Clear Arcade Very Hard With Doom Timer\nModifier Enabled.", null, "achDoomTimerVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_49_ARCADE_VERY_HARD_MOD_DOOM_TIMER); });
			AddAchievement("Confident", "Clear Arcade Very Hard With No Powerup\nModifier Enabled.", null, "achModNoPowerUpVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_50_ARCADE_VERY_HARD_MOD_NO_POWERUP); });
			AddAchievement(true, "Incredibly Confident", "Beat Omega Parasite In Arcade\nWith No Powerup Modifier Enabled.", null, "achModNoPowerUpLeader", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_51_LEADER_MOD_NO_POWERUP); });
			AddAchievement("No First Aid", "Clear Arcade Very Hard With No Healing\nModifier Enabled.", null, "achModNoHealingVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_52_ARCADE_VERY_HARD_MOD_NO_HEALING); });
			AddAchievement(true, "Slightly Less First Aid", "Beat Omega Parasite In Arcade\nWith No Healing Modifier Enabled.", null, "achModNoHealingLeader", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_53_LEADER_MOD_NO_HEALING); });
			// The int constant is concatenated into the string at run time. With TIME_LOW = 50,
			// the description reads "Beat Arcade Hard Under 50 Minutes." The delegate still reads
			// only slot 54 and does not compare any time itself.
			AddAchievement("That Was Fast...", "Beat Arcade Hard Under "+TIME_LOW+" Minutes.", null, "achTimeLowHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_54_ARCADE_HARD_TIME_LOW); });
			AddAchievement("That Was Scary...", "Beat Arcade Very Hard Under "+TIME_LOW+" Minutes.", null, "achTimeLowVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_55_ARCADE_VERY_HARD_TIME_LOW); });
			// TIME_VERY_LOW = 40 gives "Beat Arcade Hard Under 40 Minutes." The Hard and Very Hard
			// variants differ only in the difficulty word and the slot.
			AddAchievement("That's tough to do...", "Beat Arcade Hard Under "+TIME_VERY_LOW+" Minutes.", null, "achTimeVeryLowHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_56_ARCADE_HARD_TIME_VERY_LOW); });
			AddAchievement("...Wow.", "Beat Arcade Very Hard Under "+TIME_VERY_LOW+" Minutes.", null, "achTimeVeryLowVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_57_ARCADE_VERY_HARD_TIME_VERY_LOW); });
			// The delegate checks only the stored flag at 58, not any score value.
			AddAchievement("20 Million", "Obtain A Score Of 20 Million.", null, "ach20Million", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_58_20_MILLION_SCORE); });
			// Character clears start here and follow the three-slot layout of the constants: Hard
			// and Very Hard use the short overload, and the Omega Parasite win passes true.
			AddAchievement("Tough Ninja", "Beat Arcade Hard\nWith The Ninja.", null, "achNinjaClearHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_59_ARCADE_HARD_THE_NINJA); });
			AddAchievement("Toughest Ninja", "Beat Arcade Very Hard\nWith The Ninja.", null, "achNinjaClearVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_60_ARCADE_VERY_HARD_THE_NINJA); });
			AddAchievement(true, "Hero Ninja", "Beat Omega Parasite In Arcade\nWith The Ninja.", null, "achNinjaClearLeader", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_61_LEADER_THE_NINJA); });
			AddAchievement("Spooky Skeleton", "Beat Arcade Hard\nWith Cpt. Bone.", null, "achSkeletonClearHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_62_ARCADE_HARD_CPT_BONE); });
			AddAchievement("Scary Skeleton", "Beat Arcade Very Hard\nWith Cpt. Bone.", null, "achSkeletonClearVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_63_ARCADE_VERY_HARD_CPT_BONE); });
			AddAchievement(true, "The King Of Skeletons", "Beat Omega Parasite In Arcade\nWith Cpt. Bone.", null, "achSkeletonClearLeader", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_64_LEADER_CPT_BONE); });
			AddAchievement("Regional Champ", "Beat Arcade Hard\nWith Mini Champ.", null, "achChampClearHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_65_ARCADE_HARD_MINI_CHAMP); });
			AddAchievement("International Champ", "Beat Arcade Very Hard\nWith Mini Champ.", null, "achChampClearVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_66_ARCADE_VERY_HARD_MINI_CHAMP); });
			AddAchievement(true, "Champ Of All Time", "Beat Omega Parasite In Arcade\nWith Mini Champ.", null, "achChampClearLeader", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_67_LEADER_MINI_CHAMP); });
			AddAchievement("Turncoat Parasite", "Beat Arcade Hard\nWith Parasite.", null, "achParasiteClearHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_68_ARCADE_HARD_PARASITE); });
			AddAchievement("Double-Agent Parasite", "Beat Arcade Very Hard\nWith Parasite.", null, "achParasiteClearVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_69_ARCADE_VERY_HARD_PARASITE); });
			AddAchievement(true, "Literal, Actual Treason Parasite", "Beat Omega Parasite In Arcade\nWith Parasite.", null, "achParasiteClearLeader", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_70_LEADER_PARASITE); });
			// No Armor is the one character whose every entry passes true: here, at 82-83, at
			// 92-93 and at 98.
			AddAchievement(true, "Good Dog", "Beat Arcade Hard\nWith No Armor.", null, "achShibaClearHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_71_ARCADE_HARD_NO_ARMOR); });
			AddAchievement(true, "Gooder Dog", "Beat Arcade Very Hard\nWith No Armor.", null, "achShibaClearVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_72_ARCADE_VERY_HARD_NO_ARMOR); });
			AddAchievement(true, "Goodest Dog", "Beat Omega Parasite In Arcade\nWith No Armor.", null, "achShibaClearLeader", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_73_LEADER_NO_ARMOR); });
			// Miniboss Rush character entries 74-83 alternate Hard and Very Hard for each
			// character in turn.
			AddAchievement("Battle Warrior", "Beat Miniboss Rush Hard\nWith The Ninja.", null, "achNinjaMiniBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_74_MINIBOSS_RUSH_HARD_THE_NINJA); });
			AddAchievement("Brawler Warrior", "Beat Miniboss Rush Very Hard\nWith The Ninja.", null, "achNinjaMiniBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_75_MINIBOSS_RUSH_VERY_HARD_THE_NINJA); });
			AddAchievement("Battle Boneman", "Beat Miniboss Rush Hard\nWith Cpt. Bone.", null, "achSkeletonMiniBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_76_MINIBOSS_RUSH_HARD_CPT_BONE); });
			AddAchievement("Brawler Boneman", "Beat Miniboss Rush Very Hard\nWith Cpt. Bone.", null, "achSkeletonMiniBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_77_MINIBOSS_RUSH_VERY_HARD_CPT_BONE); });
			AddAchievement("Battle Criminal", "Beat Miniboss Rush Hard\nWith Mini Champ.", null, "achChampMiniBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_78_MINIBOSS_RUSH_HARD_MINI_CHAMP); });
			AddAchievement("Brawler Criminal", "Beat Miniboss Rush Very Hard\nWith Mini Champ.", null, "achChampMiniBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_79_MINIBOSS_RUSH_VERY_HARD_MINI_CHAMP); });
			AddAchievement("Battle Robotics", "Beat Miniboss Rush Hard\nWith Parasite.", null, "achParasiteMiniBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_80_MINIBOSS_RUSH_HARD_PARASITE); });
			AddAchievement("Brawler Robotics", "Beat Miniboss Rush Very Hard\nWith Parasite.", null, "achParasiteMiniBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_81_MINIBOSS_RUSH_VERY_HARD_PARASITE); });
			AddAchievement(true, "Battle Shiba", "Beat Miniboss Rush Hard\nWith No Armor.", null, "achShibaMiniBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_82_MINIBOSS_RUSH_HARD_NO_ARMOR); });
			AddAchievement(true, "Brawler Shiba", "Beat Miniboss Rush Very Hard\nWith No Armor.", null, "achShibaMiniBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_83_MINIBOSS_RUSH_VERY_HARD_NO_ARMOR); });
			// Boss Rush character entries 84-93 mirror the Miniboss Rush ones ten slots later,
			// with the same titles pattern of Hard then Very Hard.
			AddAchievement("Mighty Warrior", "Beat Boss Rush Hard\nWith The Ninja.", null, "achNinjaBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_84_BOSS_RUSH_HARD_THE_NINJA); });
			AddAchievement("Fierce Warrior", "Beat Boss Rush Very Hard\nWith The Ninja.", null, "achNinjaBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_85_BOSS_RUSH_VERY_HARD_THE_NINJA); });
			AddAchievement("Mighty Boneman", "Beat Boss Rush Hard\nWith Cpt. Bone.", null, "achSkeletonBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_86_BOSS_RUSH_HARD_CPT_BONE); });
			AddAchievement("Fierce Boneman", "Beat Boss Rush Very Hard\nWith Cpt. Bone.", null, "achSkeletonBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_87_BOSS_RUSH_VERY_HARD_CPT_BONE); });
			AddAchievement("Mighty Criminal", "Beat Boss Rush Hard\nWith Mini Champ.", null, "achChampBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_88_BOSS_RUSH_HARD_MINI_CHAMP); });
			AddAchievement("Fierce Criminal", "Beat Boss Rush Very Hard\nWith Mini Champ.", null, "achChampBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_89_BOSS_RUSH_VERY_HARD_MINI_CHAMP); });
			AddAchievement("Mighty Robotics", "Beat Boss Rush Hard\nWith Parasite.", null, "achParasiteBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_90_BOSS_RUSH_HARD_PARASITE); });
			AddAchievement("Fierce Robotics", "Beat Boss Rush Very Hard\nWith Parasite.", null, "achParasiteBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_91_BOSS_RUSH_VERY_HARD_PARASITE); });
			AddAchievement(true, "Mighty Shiba", "Beat Boss Rush Hard\nWith No Armor.", null, "achShibaBossRushHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_92_BOSS_RUSH_HARD_NO_ARMOR); });
			AddAchievement(true, "Fierce Shiba", "Beat Boss Rush Very Hard\nWith No Armor.", null, "achShibaBossRushVeryHard", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_93_BOSS_RUSH_VERY_HARD_NO_ARMOR); });
			// Boss Rush+ character entries, one per character at 94-98, all pass true.
			AddAchievement(true, "Supreme Warrior", "Beat Boss Rush+\nWith The Ninja.", null, "achNinjaBossRushPlus", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_94_BOSS_RUSH_PLUS_THE_NINJA); });
			AddAchievement(true, "Supreme Boneman", "Beat Boss Rush+\nWith Cpt. Bone.", null, "achSkeletonBossRushPlus", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_95_BOSS_RUSH_PLUS_CPT_BONE); });
			AddAchievement(true, "Supreme Criminal", "Beat Boss Rush+\nWith Mini Champ.", null, "achChampBossRushPlus", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_96_BOSS_RUSH_PLUS_MINI_CHAMP); });
			AddAchievement(true, "Supreme Robotics", "Beat Boss Rush+\nWith Parasite.", null, "achParasiteBossRushPlus", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_97_BOSS_RUSH_PLUS_PARASITE); });
			AddAchievement(true, "Supreme Shiba", "Beat Boss Rush+\nWith No Armor.", null, "achShibaBossRushPlus", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_98_BOSS_RUSH_PLUS_NO_ARMOR); });
			// Reads slot 99 like every other entry. This handler does not work out this
			// achievement from the other ninety-nine, so whatever writes slot 99 in the save data
			// decides when it unlocks.
			AddAchievement("Mission Accomplished", "Obtain All Achievements.", null, "achAll", delegate { return _mSaveData.GetAchievement(ACHIEVEMENT_99_ALL_ACHIEVEMENTS); });
		}

		/// <summary>
		/// Stores the reference with no null check, so passing null puts later lookups back into
		/// the NullReferenceException case. Because the delegates read the field when they run,
		/// this call may come before or after BuildAchievementList, as long as it comes before the
		/// first delegate is invoked.
		/// </summary>
		public void SetSaveData(FdGameSaveData saveData)
		{
			//needed so achievements are built with reference to the save data
			_mSaveData = saveData;
		}
		
	}
}
