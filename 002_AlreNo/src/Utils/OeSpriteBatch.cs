/*
 * Collects draw requests during a frame and replays them in depth order through an XNA SpriteBatch
 * when Commit is called. Each Draw, DrawRectangle, DrawString or similar call takes an
 * OeDrawInstance from a pool, fills it, and files it with Add into one of 102 depth lists, each
 * kept sorted ascending. Commit opens a deferred SpriteBatch pass with the given transform and
 * walks the lists from lowest to highest depth. It restarts the pass whenever blend state or
 * shader changes, then resets every instance and returns it to the pool. The expected order is:
 * queue draws, then Commit once.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Collections;
using AlreNo.LevelData;

namespace AlreNo.Utils
{
	public class OeSpriteBatch
	{
		#region fields

		private int _mTotalDraws = 0;

		/// <summary>
		/// _mLastIndex, _mLastDepth and _mLastArray remember where Add put the previous instance,
		/// so a run of draws at one depth can be inserted without rescanning; -1 means there is no
		/// previous insert.
		/// </summary>
		private int _mLastIndex = 0;
		private float _mLastDepth = 0;
		private OeList<OeDrawInstance> _mLastArray;

		#endregion

		#region instance

		private OePoint _mRange;
		/// <summary>
		/// Recycled instances: ClearDrawInstance fills this and Get takes from its end, so once the
		/// pool has grown, steady frames allocate no new instances.
		/// </summary>
		private OeList<OeDrawInstance> _mDrawPool;
		/// <summary>
		/// One list per depth bucket. Indexes 0 to 100 hold depth times 100, truncated, and index
		/// 101 holds every depth above 1.0.
		/// </summary>
		protected OeList<OeDrawInstance>[] _mDrawInstances;
		private SpriteBatch _mSpriteBatch;
		private Matrix _mMatrix;
		private BlendState _mBlendState;
		private OeShaderProgram _mShaderProgram;

		public OeSpriteBatch(SpriteBatch spriteBatch)
		{
			_mRange = new OePoint();
			_mSpriteBatch = spriteBatch;
			_mDrawInstances = new OeList<OeDrawInstance>[102];
			for (int i = 0; i < _mDrawInstances.Length; i++)
			{
				_mDrawInstances[i] = new OeList<OeDrawInstance>(10);
			}
			_mDrawPool = new OeList<OeDrawInstance>(1000);

			ResetStuff();
		}

		/// <summary>
		/// Puts the pass state back to NonPremultiplied blending with no shader, so each Commit
		/// starts from the same state whatever the previous frame ended with. It also forgets the
		/// last insert position.
		/// </summary>
		private void ResetStuff()
		{
			_mTotalDraws = 0;
			_mLastIndex = -1;
			_mLastDepth = -1f;
			_mBlendState = BlendState.NonPremultiplied;
			_mShaderProgram = null;
		}

		/// <summary>
		/// Any OeDrawInstance returned by the Draw methods is only valid until this call ends:
		/// ClearDrawInstance then resets it and pools it for later draws to reuse.
		/// </summary>
		public void Commit(Matrix matrix)
		{
			ResetStuff();
			_mMatrix = matrix;
			Start();
			CommitDraws();
			Stop();
			ClearDrawInstance();
		}

		public void Start()
		{
			Effect effect = null;
			if (_mShaderProgram != null)
			{
				effect = _mShaderProgram.mEffect;
			}
			// Deferred mode keeps SpriteBatch from re-sorting, so sprites appear in exactly the
			// order CommitDraws issues them. PointWrap samples without smoothing and repeats
			// textures outside the 0..1 range.
			_mSpriteBatch.Begin(SpriteSortMode.Deferred, _mBlendState, SamplerState.PointWrap, null, null, effect, _mMatrix);
		}

		public void Stop()
		{
			_mSpriteBatch.End();
		}

		private void ClearDrawInstance()
		{
			for (int i = 0; i < _mDrawInstances.Length; i++)
			{
				OeList<OeDrawInstance> list = _mDrawInstances[i];
				for (int j = 0; j < list.Count; j++)
				{
					OeDrawInstance item = list.mArray[j];
					item.Reset();
					_mDrawPool.Add(item);
				}
				list.Clear();
			}
		}

		/// <summary>
		/// Lower buckets are drawn first, so they end up underneath higher ones.
		/// </summary>
		private void CommitDraws()
		{
			int size = _mDrawInstances.Length;
			for (int i = 0; i < size; i++)
			{
				OeList<OeDrawInstance> list = _mDrawInstances[i];
				for (int j = 0; j < list.Count; j++)
				{
					OeDrawInstance item = list.mArray[j];
					// A SpriteBatch pass has one blend state and one effect, so a change means
					// ending the pass and beginning a new one; Start reads the two fields just
					// assigned. Neighbouring instances with the same settings share one pass.
					if (_mShaderProgram != item.mShaderProgram || _mBlendState != item.mBlendState)
					{
						_mBlendState = item.mBlendState;
						_mShaderProgram = item.mShaderProgram;
						this.Stop();
						this.Start();
					}
					// An instance with mExtraPasses 2 is drawn three times in a row.
					int extraPasses = item.mExtraPasses + 1;
					for (int d = 0; d < extraPasses; d++)
					{
						item.Draw(_mSpriteBatch, this);
					}
				}
			}
		}

		public void SetBlendState(BlendState state)
		{
			_mBlendState = state;
		}

		#endregion

		#region draw methods

		#region draw texture simple

		public OeDrawInstance Draw(OeTextureWrapper texture, OeColor color, float depth, bool isCenteredX, bool isCenteredY, OeShaderProgram program, float x, float y)
		{
			return Draw(texture, color, depth, isCenteredX, isCenteredY, program, x, y, texture.GetWidth(), texture.GetHeight());
		}

		#endregion

		#region draw texture width height

		public OeDrawInstance Draw(OeTextureWrapper texture, OeColor color, float depth, bool isCenteredX, bool isCenteredY, OeShaderProgram program, float x, float y, float width, float height)
		{
			return Draw(texture, color, depth, isCenteredX, isCenteredY, program, x, y, width, height, 0, 0, texture.GetWidth(), texture.GetHeight());
		}

		#endregion

		#region draw texture source rectangle

		public OeDrawInstance Draw(OeTextureWrapper texture, OeColor color, float depth, bool isCenteredX, bool isCenteredY, OeShaderProgram program, float x, float y, float width, float height, int srcX, int srcY, int srcWidth, int srcHeight)
		{
			return Draw(texture, color, depth, isCenteredX, isCenteredY, program, x, y, width, height, srcX, srcY, srcWidth, srcHeight, 1, 1);
		}

		#endregion

		#region draw texture scales

		public OeDrawInstance Draw(OeTextureWrapper texture, OeColor color, float depth, bool isCenteredX, bool isCenteredY, OeShaderProgram program, float x, float y, float width, float height, int srcX, int srcY, int srcWidth, int srcHeight, float scaleX, float scaleY)
		{
			return Draw(texture, color, depth, isCenteredX, isCenteredY, program, x, y, width, height, srcX, srcY, srcWidth, srcHeight, scaleX, scaleY, 0);
		}

		#endregion

		#region draw texture rotation

		public OeDrawInstance Draw(OeTextureWrapper texture, OeColor color, float depth, bool isCenteredX, bool isCenteredY, OeShaderProgram program, float x, float y, float width, float height, int srcX, int srcY, int srcWidth, int srcHeight, float scaleX, float scaleY, float rotation)
		{
			return Draw(texture, color, depth, isCenteredX, isCenteredY, program, x, y, width, height, srcX, srcY, srcWidth, srcHeight, scaleX, scaleY, rotation, false, false);
		}

		#endregion

		#region draw texture flips

		public OeDrawInstance Draw(OeTextureWrapper texture, OeColor color, float depth, bool isCenteredX, bool isCenteredY, OeShaderProgram program, float x, float y, float width, float height, int srcX, int srcY, int srcWidth, int srcHeight, float scaleX, float scaleY, float rotation, bool flipX, bool flipY)
		{
			return Draw(texture, color, depth, isCenteredX, isCenteredY, program, x, y, width, height, srcX, srcY, srcWidth, srcHeight, scaleX, scaleY, rotation, flipX, flipY, width / 2, height / 2);
		}

		#endregion

		#region draw texture origin

		/// <summary>
		/// Centering subtracts half the size truncated to an int: x 100 with width 15 gives halfW
		/// 7.5 and a position of 93. The origin is not truncated, so the default passed by the
		/// previous overload is 7.5.
		/// </summary>
		public OeDrawInstance Draw(OeTextureWrapper texture, OeColor color, float depth, bool isCenteredX, bool isCenteredY, OeShaderProgram program, float x, float y, float width, float height, int srcX, int srcY, int srcWidth, int srcHeight, float scaleX, float scaleY, float rotation, bool flipX, bool flipY, float originX, float originY)
		{
			OeDrawInstance draw = Get();

			// DrawRectangle sets the same type code and is told apart by mIsRectangle.
			draw.mType = 1;
			draw.mIsRectangle = false;
			float halfW = width / 2;
			float halfH = height / 2;
			draw.mPosition.X = isCenteredX ? x - (int)halfW : x;
			draw.mPosition.Y = isCenteredY ? y - (int)halfH : y;

			draw.mOrigin.X = originX;
			draw.mOrigin.Y = originY;
			draw.mScale.X = scaleX;
			draw.mScale.Y = scaleY;
			draw.mRotation = rotation;
			draw.mSourceRectangle.X = srcX;
			draw.mSourceRectangle.Y = srcY;
			draw.mSourceRectangle.Width = srcWidth;
			draw.mSourceRectangle.Height = srcHeight;
			draw.mFlipX = flipX;
			draw.mFlipY = flipY;

			draw.mColor = color.ToColor();
			draw.mDepth = depth;
			draw.mTexture = texture;

			draw.mShaderProgram = program;
			Add(draw);
			return draw;
		}

		#endregion

		#region add

		/// <summary>
		/// Fast path: a draw at exactly the previous depth goes right after the previous one, which
		/// keeps call order without a scan. Otherwise the bucket is scanned for the first entry
		/// with a strictly greater depth and the draw is inserted before it, so equal depths also
		/// keep their call order.
		/// </summary>
		public void Add(OeDrawInstance draw)
		{
			_mTotalDraws++;
			if (_mLastIndex != -1 && draw.mDepth == _mLastDepth)
			{
				_mLastArray.Insert(_mLastIndex, draw);
				_mLastIndex++;
				return;
			}
			OeList<OeDrawInstance> arrayList = null;
			if (draw.mDepth > 1.0f)
			{
				arrayList = _mDrawInstances[_mDrawInstances.Length - 1];
			}
			else
			{
				// Depth 0.255 gives (int)25.5 = 25 and 1.0 gives 100. Negative depths truncate
				// toward zero, so -0.005 lands in 0, while -0.02 gives -2 and the array index
				// throws IndexOutOfRangeException.
				int depth = (int)(draw.mDepth * 100);
				arrayList = _mDrawInstances[depth];
			}
			_mLastArray = arrayList;
			_mLastDepth = draw.mDepth;
			for (int i = 0; i < arrayList.Count; i++)
			{
				if (draw.mDepth < arrayList.mArray[i].mDepth)
				{
					arrayList.Insert(i, draw);
					_mLastIndex = i + 1;
					return;
				}
			}
			arrayList.Add(draw);
			_mLastIndex = arrayList.Count;
		}

		#endregion

		#region draw rectangle

		public OeDrawInstance DrawRectangle(OeTextureWrapper texture, OeColor color, float depth, bool isCentered, OeShaderProgram program, int destinationX, int destinationY, int destinationWidth, int destinationHeight, int srcX, int srcY, int srcWidth, int srcHeight, float rotation)
		{
			return DrawRectangle(texture, color, depth, isCentered, program, destinationX, destinationY, destinationWidth, destinationHeight, srcX, srcY, srcWidth, srcHeight, rotation, false, false);
		}

		public OeDrawInstance DrawRectangle(OeTextureWrapper texture, OeColor color, float depth, bool isCentered, OeShaderProgram program, int destinationX, int destinationY, int destinationWidth, int destinationHeight, int srcX, int srcY, int srcWidth, int srcHeight, float rotation, bool flipX, bool flipY)
		{
			// destinationWidth / 2 is integer division before the cast, so a width of 15 gives an
			// origin of 7, not 7.5.
			return DrawRectangle(texture, color, depth, isCentered, program, destinationX, destinationY, destinationWidth, destinationHeight, srcX, srcY, srcWidth, srcHeight, rotation, flipX, flipY, (float)(destinationWidth / 2), (float)(destinationHeight / 2));
		}

		public OeDrawInstance DrawRectangle(OeTextureWrapper texture, OeColor color, float depth, bool isCentered, OeShaderProgram program, int destinationX, int destinationY, int destinationWidth, int destinationHeight, int srcX, int srcY, int srcWidth, int srcHeight, float rotation, bool flipX, bool flipY, float originX, float originY)
		{
			OeDrawInstance draw = Get();

			draw.mType = 1;
			draw.mIsRectangle = true;
			// Centering here also uses integer halves: X 100 with width 15 gives 93.
			draw.mDestinationRectangle.X = isCentered ? (destinationX - destinationWidth / 2) : destinationX; ;
			draw.mDestinationRectangle.Y = isCentered ? (destinationY - destinationHeight / 2) : destinationY;
			draw.mDestinationRectangle.Width = destinationWidth;
			draw.mDestinationRectangle.Height = destinationHeight;
			draw.mOrigin.X = originX;
			draw.mOrigin.Y = originY;
			draw.mRotation = rotation;
			draw.mSourceRectangle.X = srcX;
			draw.mSourceRectangle.Y = srcY;
			draw.mSourceRectangle.Width = srcWidth;
			draw.mSourceRectangle.Height = srcHeight;
			draw.mFlipX = flipX;
			draw.mFlipY = flipY;

			draw.mColor = color.ToColor();
			draw.mDepth = depth;
			draw.mTexture = texture;

			draw.mShaderProgram = program;
			Add(draw);
			return draw;
		}

		#endregion

		#region drawManyRectangle

		/// <summary>
		/// Queues a single instance for the whole list, drawn from a 1x1 region of the single-pixel
		/// texture. Nothing is returned, so the caller cannot adjust it afterwards.
		/// </summary>
		public void DrawManyRectangle(float depth, OeList<OeDrawRectangle> manyRectangles)
		{
			OeDrawInstance draw = Get();

			draw.mType = 4;
			draw.mDepth = depth;
			draw.mManyRectangles = manyRectangles;
			draw.mTexture = OeDrawTool.GetSinglePixel();
			draw.mSourceRectangle.X = 0;
			draw.mSourceRectangle.Y = 0;
			draw.mSourceRectangle.Width = 1;
			draw.mSourceRectangle.Height = 1;
			draw.mShaderProgram = null;
			Add(draw);
		}

		#endregion

		#region draw map

		/// <summary>
		/// The tile grid and the x1..x2, y1..y2 bounds are stored so the instance can draw that
		/// part of the layer during Commit.
		/// </summary>
		public void DrawLayer(OeTextureWrapper tileset, OeColor color, OeTile[,] tileData, float depth, int layer, int x1, int x2, int y1, int y2)
		{
			OeDrawInstance draw = Get();

			draw.mType = 3;
			draw.mColor = color.ToColor();
			draw.mTileData = tileData;
			draw.mTexture = tileset;
			draw.mDepth = depth;
			draw.mLayer = layer;
			draw.mX1 = x1;
			draw.mX2 = x2;
			draw.mY1 = y1;
			draw.mY2 = y2;
			draw.mShaderProgram = null;
			Add(draw);

		}

		#endregion

		#region utility

		/// <summary>
		/// Pooled instances had Reset called in ClearDrawInstance before being pooled.
		/// </summary>
		private OeDrawInstance Get()
		{
			if (_mDrawPool.Count == 0)
			{
				return new OeDrawInstance();
			}
			return _mDrawPool.RemoveLast();
		}

		#endregion

		#endregion

		#region Text Draws

		#region draw text

		public OeDrawInstance DrawString(string font, string str, OeColor color, float depth, float x, float y)
		{
			return DrawString(font, str, color, depth, x, y, OeAlign.LEFT, OeAlign.TOP);
		}

		public OeDrawInstance DrawString(string font, string str, OeColor color, float depth, float x, float y, int alignmentX, int alignmentY)
		{
			return DrawString(font, str, color, depth, x, y, alignmentX, alignmentY, true);
		}

		public OeDrawInstance DrawString(string font, string str, OeColor color, float depth, float x, float y, int alignmentX, int alignmentY, bool isLockedToInt)
		{
			OeDrawInstance draw = Get();
			OeBitmapFont fontMap = OeFontManager.Instance().GetFont(font);
			// A missing font is only logged; the instance is still queued, with a null mFont.
			if (fontMap == null)
			{
				OeConsole.LogError("Bad font: " + font);
			}
			draw.mType = 2;
			draw.mFont = fontMap;
			draw.mPosition.X = x;
			draw.mPosition.Y = y;
			draw.mTexture = null;
			draw.mColor = color.ToColor();
			draw.mDepth = depth;
			draw.mString = str;
			draw.mAlignmentX = alignmentX;
			draw.mAlignmentY = alignmentY;
			draw.mShaderProgram = null;
			draw.mIsLockedToInt = isLockedToInt;
			this.Add(draw);

			return draw;
		}

		#endregion

		#region draw multiple strings

		public OeDrawInstance DrawStrings(string font, string[] str, OeColor color, float depth, float x, float y)
		{
			return DrawStrings(font, str, color, depth, x, y, OeAlign.LEFT, OeAlign.TOP);
		}

		public OeDrawInstance DrawStrings(string font, string[] str, OeColor color, float depth, float x, float y, int alignmentX, int alignmentY)
		{
			return DrawStrings(font, str, color, depth, x, y, alignmentX, alignmentY, true);
		}

		/// <summary>
		/// Same as DrawString but stores the whole array under type code 5.
		/// </summary>
		public OeDrawInstance DrawStrings(string font, string[] str, OeColor color, float depth, float x, float y, int alignmentX, int alignmentY, bool isLockedToInt)
		{
			OeDrawInstance draw = Get();
			OeBitmapFont fontMap = OeFontManager.Instance().GetFont(font);
			if (fontMap == null)
			{
				OeConsole.LogError("Bad font: " + font);
			}
			draw.mType = 5;
			draw.mFont = fontMap;
			draw.mPosition.X = x;
			draw.mPosition.Y = y;
			draw.mTexture = null;
			draw.mColor = color.ToColor();
			draw.mDepth = depth;
			draw.mStrings = str;
			draw.mAlignmentX = alignmentX;
			draw.mAlignmentY = alignmentY;
			draw.mShaderProgram = null;
			draw.mIsLockedToInt = isLockedToInt;
			this.Add(draw);

			return draw;
		}

		#endregion

		#endregion
	}
}
