/*
 * Gives the grading code names for achievement ids by level and difficulty. Every value is taken
 * from an FdAchievementHandler constant, so the numbers themselves live only in that class. The
 * constants come in five blocks of four, one block per level.
 */
namespace FutureDeathArena
{
    /// <summary>
    /// The planet S-rank achievements that FdStateGrading grants, by level file name: DSTRIKE is
    /// map "0" (Aquario), DINFERNO "1" (Floreau), DCITADEL "2" (Bassor), DTYRANT "3" (Aris) and
    /// DPLUNDER "4" (Biostation). C, B, A and S stand for Easy, Normal, Hard and Very Hard.
    /// </summary>
    static class ACHIEVEMENTS
    {
        /// <summary>
        /// Because these are const, each alias is fixed at compile time. A changed handler value
        /// reaches code that uses these names only after that code is rebuilt.
        /// </summary>
        public const int DSTRIKE_C_RANK = FdAchievementHandler.ACHIEVEMENT_29_AQUARIO_S_EASY;
        public const int DSTRIKE_B_RANK = FdAchievementHandler.ACHIEVEMENT_30_AQUARIO_S_NORMAL;
        public const int DSTRIKE_A_RANK = FdAchievementHandler.ACHIEVEMENT_31_AQUARIO_S_HARD;
        public const int DSTRIKE_S_RANK = FdAchievementHandler.ACHIEVEMENT_32_AQUARIO_S_VERY_HARD;

        public const int DINFERNO_C_RANK = FdAchievementHandler.ACHIEVEMENT_33_FLOREAU_S_EASY;
        public const int DINFERNO_B_RANK = FdAchievementHandler.ACHIEVEMENT_34_FLOREAU_S_NORMAL;
        public const int DINFERNO_A_RANK = FdAchievementHandler.ACHIEVEMENT_35_FLOREAU_S_HARD;
        public const int DINFERNO_S_RANK = FdAchievementHandler.ACHIEVEMENT_36_FLOREAU_S_VERY_HARD;

        public const int DCITADEL_C_RANK = FdAchievementHandler.ACHIEVEMENT_37_BASSOR_S_EASY;
        public const int DCITADEL_B_RANK = FdAchievementHandler.ACHIEVEMENT_38_BASSOR_S_NORMAL;
        public const int DCITADEL_A_RANK = FdAchievementHandler.ACHIEVEMENT_39_BASSOR_S_HARD;
        public const int DCITADEL_S_RANK = FdAchievementHandler.ACHIEVEMENT_40_BASSOR_S_VERY_HARD;

        public const int DTYRANT_C_RANK = FdAchievementHandler.ACHIEVEMENT_41_ARIS_S_EASY;
        public const int DTYRANT_B_RANK = FdAchievementHandler.ACHIEVEMENT_42_ARIS_S_NORMAL;
        public const int DTYRANT_A_RANK = FdAchievementHandler.ACHIEVEMENT_43_ARIS_S_HARD;
        public const int DTYRANT_S_RANK = FdAchievementHandler.ACHIEVEMENT_44_ARIS_S_VERY_HARD;

        /// <summary>
        /// Each block pairs one level name with the four handler constants that share one planet
        /// name. If the two ever fell out of step, grading that level would grant another planet's
        /// achievement.
        /// </summary>
        public const int DPLUNDER_C_RANK = FdAchievementHandler.ACHIEVEMENT_45_BIOSTATION_S_EASY;
        public const int DPLUNDER_B_RANK = FdAchievementHandler.ACHIEVEMENT_46_BIOSTATION_S_NORMAL;
        public const int DPLUNDER_A_RANK = FdAchievementHandler.ACHIEVEMENT_47_BIOSTATION_S_HARD;
        public const int DPLUNDER_S_RANK = FdAchievementHandler.ACHIEVEMENT_48_BIOSTATION_S_VERY_HARD;
    }
}
