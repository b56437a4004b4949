/*
 * A prop asset saved under data/props/ through OeSaver, with its settings in OePropData. After
 * loading, AfterLoad builds either an animation or a static sheet, depending on mIsAnimation.
 * Draw, Update, InitTextures and GetRectangle all use whichever of the two was built, so
 * LoadDrawing must have run before any of them. When no sheet is available, Draw shows a blue
 * tile-sized square in place of the prop.
 */
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
	public class OeProp : OeSaver
	{
		private const string DIRECTORY="data/props/";
		
		public OePropData mData;
		
		private OeAnimation _mAnimation;
		private OeSheet _mSheet;
		
		public OeProp()
		{
			mData = new OePropData();
		}

		public OeProp(string name)
		{
			SetFileName(name);
			mData = new OePropData();
		}

		public override void AfterLoad()
		{
			LoadDrawing();
		}

		public void Draw(OeSpriteBatch spriteBatch, float depth, int positionX, int positionY, float scale, float rotation, bool flipX, bool flipY)
		{
			OeSheet sheet = mData.mIsAnimation ? _mAnimation.GetCurrentSheet() : _mSheet;
			if (sheet == null)
			{
				int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
                OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLUE, 1f, positionX, positionY, tileSize, tileSize, 0f, false);
				return;
			}
			
			OeRectangle rec = sheet.GetRectangle();
        
			// The prop's own scaler is multiplied by the per-instance scale.
			float finalScale = mData.mScaler * scale;
			// For example, width 32 and finalScale 2 give extraPaddingX 64, so x = positionX + 32
			// - 16 = positionX + 16, drawn around the sheet centre (16, 16). The division
			// extraPaddingX / 2 is integer division.
			int extraPaddingX = (int)(finalScale * rec.width);
			int extraPaddingY = (int)(finalScale * rec.height);
        
			OeDrawInstance a = sheet.Draw(spriteBatch,OeColor.WHITE, depth, false, false, null
				, positionX + (extraPaddingX / 2) - rec.width / 2f, positionY + (extraPaddingY / 2) - rec.height / 2f, finalScale, finalScale
				, rotation, flipX, flipY, rec.width / 2f, rec.height / 2f);
			if (mData.mIsAdditive)
			{
				a.mBlendState = BlendState.Additive;
			}
		}

		public void Update()
		{
			if(mData.mIsAnimation)
				_mAnimation.Update();
		}

		/// <summary>
		/// Creates exactly one of the two drawables; the other stays as it was, which is null on a
		/// fresh instance.
		/// </summary>
		public void LoadDrawing()
		{
			if (mData.mIsAnimation)
			{
				_mAnimation = new OeAnimation(mData.mTextureName, mData.mFlipSpeed);
			}
			else
			{
				_mSheet = OeSheetManager.Instance().GetSheet(mData.mTextureName);
			}
		}

		public void InitTextures()
		{
			if (mData.mIsAnimation)
			{
				_mAnimation.InitTextures();
			}
			else
			{
				_mSheet.InitTexture();
			}
		}

		public OeRectangle GetRectangle()
		{
			if (mData.mIsAnimation)
				return _mAnimation.GetCurrentSheet().GetRectangle();
			return _mSheet.GetRectangle();
		}

		public override string ToString()
		{
			return GetFileName();
		}

		protected override string GetDirectory()
		{
			return DIRECTORY;
		}

		public OeAnimation GetAnimation()
		{
			return _mAnimation;
		}

		public override OeSaverData GetData()
		{
			return mData;
		}

		public override OeSaver CreateNewInstance()
		{
			return new OeProp();
		}
	}
}
