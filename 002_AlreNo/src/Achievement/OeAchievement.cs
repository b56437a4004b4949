/*
 * Holds one achievement: its texts, an optional sheet looked up by image name, and an unlock flag
 * set the first time its condition delegate returns true during Update. Once the flag is set,
 * Update stops calling the condition, and only Reset clears it. On unlocking, the achievement's
 * index and name go to the platform service, unless the caller passes doNotCertify or the config
 * switch turns service achievements off. The certified flag is separate from the unlock flag and
 * is set only by Certify.
 */
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Achievement {
    public class OeAchievement {
        /// <summary>
        /// Returns true once the achievement's goal is met; Update polls it until then.
        /// </summary>
        public delegate bool AchievementCondition();

        private bool _mIsHidden, _mUnlocked, _mIsCertified;

        private AchievementCondition _mCondition;
        private string _mName, _mDescription, _mLockedDescription;
        private OeSheet _mSheet;


        public OeAchievement(AchievementCondition condition, string name, string description, string lockedDescription, string image)
            : this(condition, name, description, lockedDescription, image, false) { }


        public OeAchievement(AchievementCondition condition, string name, string description, string lockedDescription, string image, bool isHidden) {
            _mCondition = condition;
            _mName = name;
            _mDescription = description;
            _mLockedDescription = lockedDescription;

            // A null image leaves the sheet null, and callers test for null before using it.
            if (image != null) {
                _mSheet = OeSheetManager.Instance().GetSheet(image);
            }

            _mIsHidden = isHidden;
        }


        public void Update(int index, bool doNotCertify) {
            if (!_mUnlocked) {
                if (_mCondition()) {
                    _mUnlocked = true;

                    if (!doNotCertify && !OeConfigFile.ENGINE_DISABLE_SERVICE_ACHIEVEMENTS) {
                        OeGame.PlatformService.HandleSetAchievement(index, GetName());
                    }
                }
            }
        }


        public bool IsUnlocked() {
            // Debug god mode reports every achievement as unlocked without touching the stored
            // flag, so turning it off brings back the real state.
            if (OeGlobals.DEBUG_IS_GOD_MODE) {
                return true;
            }
            return _mUnlocked;
        }


        public void Certify() {
            _mIsCertified = true;
        }


        public bool IsHidden() {
            return _mIsHidden;
        }


        public bool IsCertified() {
            return _mIsCertified;
        }


        public string GetName() {
            return _mName;
        }


        public string GetDescription() {
            return _mDescription;
        }


        public string GetLockedDescription() {
            // A null locked description falls back to the normal description.
            if (_mLockedDescription == null) {
                return _mDescription;
            }
            return _mLockedDescription;
        }


        public OeSheet GetSheet() {
            return _mSheet;
        }


        public void Reset() {
            _mUnlocked = false;
        }
    }
}
