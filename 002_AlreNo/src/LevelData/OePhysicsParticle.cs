/*
 * Holds a physics body and a completion flag for a particle. Its virtual update, draw,
 * render-position and dispose hooks are empty here, so derived classes supply the behaviour.
 */
using AlreNo.Collision;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
	public class OePhysicsParticle
	{
		public OeBody mBody;
		
		private bool _mIsComplete;

		public OePhysicsParticle()
		{
			mBody = new OeBody(null,0,0,true);
		}

		public virtual void UpdateLastRenderPosition()
		{

		}

		public virtual void Update()
		{

		}

		public virtual void Draw(OeSpriteBatch spriteBatch, double delta)
		{
		}

		public virtual void Dispose()
		{

		}

		public bool IsComplete()
		{
			return _mIsComplete;
		}

		public virtual void Reset()
		{
			_mIsComplete = false;
		}

		public void SetAsComplete()
		{
			_mIsComplete = true;
		}

	}
}
