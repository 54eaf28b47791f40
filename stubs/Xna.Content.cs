// Stand-in for XNA Framework 3.x content loading (Microsoft.Xna.Framework.Content). Not the real XNA:
// there are no content files; Load<T> hands back a blank placeholder for any asset name: a 128x128
// Texture2D, a Model without meshes, a SpriteFont that measures 8x16 per character, an Effect that
// answers any parameter or technique name. The same name gives the same object until Unload.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager : IDisposable
    {
        public const int PlaceholderTextureSize = 128;
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();
        public ContentManager(IServiceProvider serviceProvider) { ServiceProvider = serviceProvider; }
        public IServiceProvider ServiceProvider { get; }

        GraphicsDevice Device => (ServiceProvider?.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService)?.GraphicsDevice;

        public virtual T Load<T>(string assetName)
        {
            if (loaded.TryGetValue(assetName, out object asset) && asset is T) return (T)asset;
            object o;
            if (typeof(T) == typeof(Texture2D)) o = new Texture2D(Device, PlaceholderTextureSize, PlaceholderTextureSize);
            else if (typeof(T) == typeof(Model)) o = new Model();
            else if (typeof(T) == typeof(SpriteFont)) o = new SpriteFont();
            else if (typeof(T) == typeof(Effect)) o = new Effect(Device, new byte[0], CompilerOptions.None, null);
            else throw new ContentLoadException("Stand-in has no placeholder for " + typeof(T).Name + " (" + assetName + ")");
            loaded[assetName] = o;
            return (T)o;
        }
        public virtual void Unload()
        {
            foreach (object o in loaded.Values) (o as IDisposable)?.Dispose();
            loaded.Clear();
        }
        public void Dispose() { Unload(); }
    }
}
