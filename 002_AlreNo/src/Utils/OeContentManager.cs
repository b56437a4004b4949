using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace AlreNo.Utils
{
	/// <summary>
	/// Content manager that hands loaded disposables to a no-op, so it keeps no record of them to
	/// release on unload.
	/// </summary>
	class OeContentManager : ContentManager
	{
		public OeContentManager(IServiceProvider serviceProvider) : base(serviceProvider) {}
		public override T Load<T>(String assetName)
		{
			// MonoGame reads only .xnb files; a raw PNG is read directly, as FNA does.
			if (typeof(T) == typeof(Texture2D) && assetName.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
			{
				IGraphicsDeviceService service = (IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService));
				return (T)(object)Texture2D.FromFile(service.GraphicsDevice, assetName);
			}
			return ReadAsset<T>(assetName, IgnoreDisposableAsset);
		}
		void IgnoreDisposableAsset(IDisposable disposable)
		{
			//Normally we would keep track of disposables, this override allows us to control those disposables
		}
	}
}
