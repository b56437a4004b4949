/*
 * Stores a particle definition as an OeSaverData record and hands the OeSaver base its directory,
 * its data object and a factory for blank instances.
 */
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
    public class OeParticle : OeSaver
    {
        private const string DIRECTORY = "data/particles/";

        public OeParticleData mData;

        public OeParticle()
        {
            mData = new OeParticleData();
        }

        /// <summary>
        /// A texture counts as set whenever its name is non-null.
        /// </summary>
        public bool IsTextureSet()
        {
            if (mData.mTextureName != null)
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return GetFileName();
        }

        protected override string GetDirectory()
        {
            return DIRECTORY;
        }

        /// <summary>
        /// Loads the texture by name along one of two paths: the animation loader or the sheet
        /// manager, chosen by mTextureIsAnimation. doNotDispose is passed through to either one.
        /// </summary>
        public void InitTextures(bool doNotDispose)
        {
            if (mData.mTextureIsAnimation)
            {
                OeAnimation.InitAnimationTextures(mData.mTextureName, doNotDispose);
            }
            else
            {
                OeSheetManager.Instance().GetSheet(mData.mTextureName, true, doNotDispose);
            }
        }

        public override OeSaverData GetData()
        {
            return mData;
        }

        public override OeSaver CreateNewInstance()
        {
            return new OeParticle();
        }
    }
}
