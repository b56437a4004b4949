/*
 * Pairs a texture with a named source rectangle so that region can be queued on an OeSpriteBatch.
 * The Draw overloads form a chain: each shorter one fills in one default (scale 1, rotation 0, no
 * flips, origin at half the rectangle size) and calls the next. The chain ends in a single
 * OeSpriteBatch.Draw call, which only queues the draw until the batch commits. Loading and
 * disposing the underlying texture is also done through the sheet.
 */
using AlreNo.Globals;

namespace AlreNo.Utils
{
	public class OeSheet
	{
		#region Fields

		public int OFFSET;

		#endregion

		#region Instance

		private string _mName;
		private OeRectangle _mRectangle;
		private OeTextureWrapper _mTexture;

		#endregion

		#region Constructors

		/// <summary>
		/// With no rectangle given, the sheet covers the whole texture from (0,0) to its width and
		/// height, so the texture's size is read here, at construction time.
		/// </summary>
		public OeSheet(OeTextureWrapper tex) : this(tex, "WHATEVER", new OeRectangle(0, 0, tex.GetWidth(), tex.GetHeight()))
		{

		}

		public OeSheet(OeTextureWrapper tex, string name) : this(tex, name, new OeRectangle(0, 0, tex.GetWidth(), tex.GetHeight()))
		{

		}

		public OeSheet(OeTextureWrapper tex, OeRectangle rect)
			: this(tex, "WHATEVER", rect)
		{

		}

		/// <summary>
		/// Every other constructor ends here; the rectangle is stored as given, with no check that
		/// it lies inside the texture.
		/// </summary>
		public OeSheet(OeTextureWrapper tex, string name, OeRectangle rect)
		{
			_mName = name;
			_mRectangle = rect;
			_mTexture = tex;
		}

		#endregion

		#region Methods

		public string GetName()
		{
			return _mName;
		}

		#region Draw

		public OeDrawInstance Draw(OeSpriteBatch spriteBatch, OeColor color, float depth, bool isCenterX, bool isCenterY, OeShaderProgram program, float x, float y)
		{
			return Draw(spriteBatch, color, depth, isCenterX, isCenterY, program, x, y, 1, 1);
		}

		public OeDrawInstance Draw(OeSpriteBatch spriteBatch, OeColor color, float depth, bool isCenterX, bool isCenterY, OeShaderProgram program, float x, float y, float scaleX, float scaleY)
		{
			return Draw(spriteBatch, color, depth, isCenterX, isCenterY, program, x, y, scaleX, scaleY, 0);
		}

		public OeDrawInstance Draw(OeSpriteBatch spriteBatch, OeColor color, float depth, bool isCenterX, bool isCenterY, OeShaderProgram program, float x, float y, float scaleX, float scaleY, float rotation)
		{
			return Draw(spriteBatch, color, depth, isCenterX, isCenterY, program, x, y, scaleX, scaleY, rotation, false, false);
		}

		public OeDrawInstance Draw(OeSpriteBatch spriteBatch, OeColor color, float depth, bool isCenterX, bool isCenterY, OeShaderProgram program, float x, float y, float scaleX, float scaleY, float rotation, bool flipX, bool flipY)
		{
			return Draw(spriteBatch, color, depth, isCenterX, isCenterY, program, x, y, scaleX, scaleY, rotation, flipX, flipY, _mRectangle.width / 2, _mRectangle.height / 2);
		}

		/// <summary>
		/// The sheet's rectangle supplies both the drawn width and height and the source region, so
		/// the region is drawn at its own pixel size and only scaleX and scaleY enlarge it.
		/// </summary>
		public OeDrawInstance Draw(OeSpriteBatch spriteBatch, OeColor color, float depth, bool isCenterX, bool isCenterY, OeShaderProgram program, float x, float y, float scaleX, float scaleY, float rotation, bool flipX, bool flipY, float originX, float originY)
		{
			return spriteBatch.Draw(_mTexture, color, depth, isCenterX, isCenterY, program, x, y, _mRectangle.width, _mRectangle.height, _mRectangle.x, _mRectangle.y, _mRectangle.width, _mRectangle.height, scaleX, scaleY, rotation, flipX, flipY, originX, originY);
		}

		/// <summary>
		/// The caller picks the destination rectangle here and the sheet's rectangle is the source
		/// region drawn into it.
		/// </summary>
		public OeDrawInstance DrawDestinationRect(OeSpriteBatch spriteBatch, OeColor color, float depth, bool isCenter, OeShaderProgram program, int x, int y, int width, int height, float scaleX, float scaleY, float rotation, bool flipX, bool flipY, float originX, float originY)
		{
			return spriteBatch.DrawRectangle(_mTexture, color, depth, isCenter, program, x, y, width, height, _mRectangle.x, _mRectangle.y, _mRectangle.width, _mRectangle.height, rotation, flipX, flipY, originX, originY);
		}

		/// <summary>
		/// Draws the region given by srcX, srcY, srcWidth and srcHeight instead of the sheet's
		/// rectangle. isCenter and scale apply to both axes. The origin is half the source size by
		/// integer division, so srcWidth 15 gives originX 7.
		/// </summary>
		public OeDrawInstance DrawSourceRect(OeSpriteBatch spriteBatch, OeColor color, float depth, bool isCenter, OeShaderProgram program, float destinationX, float destinationY, int srcX, int srcY, int srcWidth, int srcHeight, float scale, float rotation, bool flipX, bool flipY)
		{
			return spriteBatch.Draw(_mTexture, color, depth, isCenter, isCenter, program, destinationX, destinationY, srcWidth, srcHeight, srcX, srcY, srcWidth, srcHeight, scale, scale, rotation, flipX, flipY, srcWidth / 2, srcHeight / 2);
		}

		#endregion

		#region Texture

		public OeTextureWrapper GetTextureWrapper()
		{
			return _mTexture;
		}

		/// <summary>
		/// Same as InitTexture(false).
		/// </summary>
		public void InitTexture()
		{
			_mTexture.LoadTexture(false);
		}

		public void Dispose()
		{
			_mTexture.Dispose();
		}

		public void InitTexture(bool doNotDispose)
		{
			_mTexture.LoadTexture(doNotDispose);
		}

		#endregion

		public OeRectangle GetRectangle()
		{
			return _mRectangle;
		}

		public override string ToString()
		{
			return _mName;
		}

		#endregion
	}
}
