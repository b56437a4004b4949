/*
 * Base for a game's achievement set. The constructor creates the list and calls the subclass's
 * BuildAchievementList, which registers entries through AddAchievement. Each entry's position in
 * the list is the index sent to the platform service when it unlocks, so the order of the
 * AddAchievement calls fixes those indexes. Update polls every entry in order, and the count and
 * percentage methods read the unlocked states back.
 */
using AlreNo.Collections;

namespace AlreNo.Achievement {
    public abstract class OeAchievementHandler {

        protected OeList<OeAchievement> _mAchievements;

        public abstract void BuildAchievementList();


        public OeAchievementHandler() {
            _mAchievements = new OeList<OeAchievement>();
            // Runs inside the base constructor, before any subclass constructor body has run.
            BuildAchievementList();
        }

        public void InitTextures() {
            for (int i = 0; i < _mAchievements.Count; i++) {
                if (_mAchievements[i].GetSheet() != null) {
                    // Entries built with a null image have no sheet and are skipped.
                    _mAchievements[i].GetSheet().InitTexture();
                }
            }
        }


        public void Update() {
            Update(false);
        }


        public void Update(bool doNotCertify) {
            for (int i = 0; i < _mAchievements.Count; i++) {
                _mAchievements[i].Update(i, doNotCertify);
            }
        }


        public OeAchievement GetAchievement(int i) {
            return _mAchievements[i];
        }


        public int GetAmountOfAchievements() {
            return _mAchievements.Count;
        }

        
        protected void AddAchievement(string name, string description, string lockedDescription, string image, OeAchievement.AchievementCondition condition) {
            // Entries added through this overload are not hidden.
            AddAchievement(false, name, description, lockedDescription, image, condition);
        }


        protected void AddAchievement(bool isHidden, string name, string description, string lockedDescription, string image, OeAchievement.AchievementCondition condition) {
            _mAchievements.Add(new OeAchievement(condition, name, description, lockedDescription, image, isHidden));
        }


        public void Reset() {
            for (int i = 0; i < _mAchievements.Count; i++) {
                _mAchievements[i].Reset();
            }
        }


        public int GetAmountOfAchievementsComplete() {
            int complete = 0;
            for (int i = 0; i < _mAchievements.Count; i++) {
                if (_mAchievements[i].IsUnlocked()) {
                    ++complete;
                }
            }
            return complete;
        }


        public int GetIntegerPercentage() {
            // The result is truncated toward zero: 2 of 3 unlocked gives 66.66, returned as 66.
            return (int)((float)GetAmountOfAchievementsComplete() / (float)GetAmountOfAchievements() * 100.0f);
        }
    }
}
