using AlreNo.Utils;

namespace FutureDeathArena
{
	/// <summary>
	/// Best score, rank and time for one mode name, character, game mode and difficulty. Stored
	/// inside FdGameSaveData as keys numbered by the record's index.
	/// </summary>
	class FdScoreSaveData
	{
		public string NAME;
		public int CHARACTER;
		public int MODE;
		public int DIFFICULTY;
		// -1 marks a value with no record yet; the menus show it as "N/A".
		public int SCORE = -1;
		public int RANK = -1;
		public int TIME = -1;

		public void Write(int i, OeIniWriter writer)
		{
			string key = "score_" + i + "_";
			writer.WriteString(key + "name", NAME);
			writer.WriteInt(key + "character", CHARACTER);
			writer.WriteInt(key + "mode", MODE);
			writer.WriteInt(key + "difficulty", DIFFICULTY);
			writer.WriteInt(key + "score", SCORE);
			writer.WriteInt(key + "rank", RANK);
			writer.WriteInt(key + "time", TIME);
		}

		public void Read(int i, OeIniReader reader)
		{
			string key = "score_" + i + "_";
			NAME = reader.ReadString(key + "name");
			CHARACTER = reader.ReadInt(key + "character");
			MODE = reader.ReadInt(key + "mode");
			DIFFICULTY = reader.ReadInt(key + "difficulty");
			SCORE = reader.ReadInt(key + "score", -1);
			RANK = reader.ReadInt(key + "rank", -1);
			TIME = reader.ReadInt(key + "time", -1);
		}
	}
}
