/*
 * Keeps a game's saved progress: unlock and modifier flags, a fixed table of achievement flags,
 * best score records and a list of integer notification codes. Write and Read store these as
 * key/value entries through the INI writer and reader, using the same key names in the same order,
 * so a saved file reads back into the same fields. Score records are keyed by name, character,
 * mode and difficulty. GetScoreData creates a missing record on demand, and UpdateScoreData uses
 * it to merge the current game status into the best values.
 */
using System;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Resources;
using AlreNo.Utils;

namespace FutureDeathArena
{	
	class FdGameSaveData : OeGameSaveData
	{
		public const string NAME_ARCADE = "ARCADE";
		
		public bool mIsStuffUnlockedEarly;
		
		public bool mIsModNoHealingOn;
		public bool mIsModNoPowerUpOn;
		public bool mIsModDoomTimerOn;		
		public bool mIsModSkipIntro;
		public bool mIsModSkipInfoScreens;
		public bool mIsModRestartOnDamage;
		public bool mIsModRestartOnDeath;
		public bool mIsModRestartOnContinue;
		public bool mIsModOneHitDeath;
				
		public bool[] mAchievements;
		public OeList<FdScoreSaveData> mScoreData;
		public OeListInt mNotifications;
		
		private const string ach_length = "ach_length";
		private const string score_count = "score_count";
		private const string note_count = "note_count";
		
		private const string is_stuff_unlocked_early = "is_stuff_unlocked_early";		
		private const string is_mod_no_healing_on = "is_mod_no_healing_on";
		private const string is_mod_no_powerup_on = "is_mod_no_powerup_on";
		
		private const string is_mod_doom_timer_on = "is_mod_doom_timer_on";
		private const string is_mod_skip_intro = "is_mod_skip_intro";
		private const string is_mod_skip_info_screens = "is_mod_skip_info_screens";
		
		private const string is_mod_restart_on_damage = "is_mod_restart_on_damage";
		private const string is_mod_restart_on_death = "is_mod_restart_on_death";
		private const string is_mod_restart_on_continue = "is_mod_restart_on_continue";		
		private const string is_mod_one_hit_death = "is_mod_one_hit_death";
		
		/// <summary>
		/// The achievement table always has 100 slots, so indexes given to GetAchievement,
		/// SetAchievement and Read must lie in 0 to 99; both lists start empty.
		/// </summary>
		public FdGameSaveData() : base() {
			mAchievements = new bool[100];
						
			mScoreData = new OeList<FdScoreSaveData>();
			mNotifications = new OeListInt();
		}
		
		public bool GetAchievement(int i) {			
			return mAchievements[i];
		}
		
		/// <summary>
		/// This only ever sets a flag to true, and nothing in this class clears an achievement once
		/// it is earned.
		/// </summary>
		public void SetAchievement(int i) {
			mAchievements[i] = true;
		}
		
		/// <summary>
		/// The current player type, game mode and difficulty pick the record, so calling this also
		/// creates that record if none exists. justScore limits the update to the score and leaves
		/// rank and time alone.
		/// </summary>
		public void UpdateScoreData(string name, bool justScore) {
			FdScoreSaveData data = GetScoreData(name, FdGameStatus.CURRENT_PLAYER_TYPE, FdGameStatus.CURRENT_GAME_MODE, OeTuningManager.DIFFICULTY);
			
			int score = FdGameStatus.Current().SCORE;
			
			// Only a strictly greater score wins, so matching the existing best does not raise the
			// new high score flag.
			if (score > data.SCORE) {
				data.SCORE = score;
				FdGlobals.NEW_HIGH_SCORE = true;
			}
			
			if (!justScore) {
				int rank = FdGameStatus.Current().GetCurrentRank();
				if (rank > data.RANK) {
					data.RANK = rank;
				}
			
				int time = FdGameStatus.Current().TIME;
			
				// A lower time is better, and a stored TIME of -1 counts as no time yet. For
				// example, a stored 95 against a current 120 keeps 95, while a stored -1 takes 120
				// and raises the best time flag.
				if (time < data.TIME || data.TIME == -1) {
					data.TIME = time;
					FdGlobals.NEW_BEST_TIME = true;
				}
			}
			
			if (justScore)
				OeConsole.LogMessage("Score Data Updated (Just Score)");
			else
				OeConsole.LogMessage("Score Data Updated (Full)");
		}
		
		/// <summary>
		/// Searches every record in turn for a match on all four parts. On a miss it appends a new
		/// record with those parts and returns it, so the caller always gets a record.
		/// </summary>
		public FdScoreSaveData GetScoreData(string name, int character, int mode, int difficulty) {
			
			for (int i = 0; i < mScoreData.Count; i++) {
				FdScoreSaveData data = mScoreData[i];
				if (data.NAME.Equals(name) && data.CHARACTER == character && data.MODE == mode && data.DIFFICULTY == difficulty) {
					return data;
				}
			}
			
			FdScoreSaveData newItem = new FdScoreSaveData();
			newItem.NAME = name;
			newItem.CHARACTER = character;
			newItem.MODE = mode;
			newItem.DIFFICULTY = difficulty;
			
			mScoreData.Add(newItem);			
			
			return newItem;
		}
		
		public override void Write(OeIniWriter writer) {
			writer.WriteBoolean(is_stuff_unlocked_early, mIsStuffUnlockedEarly);
			writer.WriteBoolean(is_mod_no_healing_on, mIsModNoHealingOn);
			writer.WriteBoolean(is_mod_no_powerup_on, mIsModNoPowerUpOn);
			writer.WriteBoolean(is_mod_doom_timer_on, mIsModDoomTimerOn);			
			writer.WriteBoolean(is_mod_skip_intro, mIsModSkipIntro);
			writer.WriteBoolean(is_mod_skip_info_screens, mIsModSkipInfoScreens);			
			writer.WriteBoolean(is_mod_restart_on_damage, mIsModRestartOnDamage);
			writer.WriteBoolean(is_mod_restart_on_death, mIsModRestartOnDeath);
			writer.WriteBoolean(is_mod_restart_on_continue, mIsModRestartOnContinue);
			writer.WriteBoolean(is_mod_one_hit_death, mIsModOneHitDeath);
			
			// The count is written first so Read knows how many flags to load, and each flag gets
			// its own key built from its index, from ach_0 to ach_99.
			writer.WriteInt(ach_length, mAchievements.Length);
			for (int i = 0; i < mAchievements.Length; i++) {
				writer.WriteBoolean("ach_" + i, mAchievements[i]);
			}
			
			writer.WriteInt(score_count, mScoreData.Count);
			for (int i = 0; i < mScoreData.Count; i++) {
				// Each score record writes its own keys using the index i, and Read passes the
				// same index back so it finds that record's keys.
				mScoreData[i].Write(i, writer);
			}
			
			writer.WriteInt(note_count, mNotifications.Count);
			for (int i = 0; i < mNotifications.Count; i++) {
				int note = mNotifications[i];
				writer.WriteInt("note_" + i, note);				
			}
		}
		
		public override void Read(OeIniReader reader) {
			mIsStuffUnlockedEarly = reader.ReadBoolean(is_stuff_unlocked_early);
			mIsModNoHealingOn = reader.ReadBoolean(is_mod_no_healing_on);
			mIsModNoPowerUpOn = reader.ReadBoolean(is_mod_no_powerup_on);
			mIsModDoomTimerOn = reader.ReadBoolean(is_mod_doom_timer_on);
			mIsModSkipIntro = reader.ReadBoolean(is_mod_skip_intro);
			mIsModSkipInfoScreens = reader.ReadBoolean(is_mod_skip_info_screens);
			mIsModRestartOnDamage = reader.ReadBoolean(is_mod_restart_on_damage);
			mIsModRestartOnDeath = reader.ReadBoolean(is_mod_restart_on_death);
			mIsModRestartOnContinue = reader.ReadBoolean(is_mod_restart_on_continue);
			mIsModOneHitDeath = reader.ReadBoolean(is_mod_one_hit_death);
						
			int achLength = reader.ReadInt(ach_length);
			for (int i = 0; i < achLength; i++) {
				mAchievements[i] = reader.ReadBoolean("ach_" + i);
			}
			
			// A missing count reads as 0, so a save without score or notification keys loads with
			// no entries.
			int scoreCount = reader.ReadInt(score_count, 0);
			for (int i = 0; i < scoreCount; i++) {
				FdScoreSaveData data = new FdScoreSaveData();
				data.Read(i, reader);
				mScoreData.Add(data);
			}
			
			int noteCount = reader.ReadInt(note_count, 0);
			for (int i = 0; i < noteCount; i++) {
				int note = reader.ReadInt("note_" + i);
				mNotifications.Add(note);
			}						
		}
	}
}
