// Stand-in for the XNA Framework 3.x namespaces the program only imports: GamerServices, Media, Net,
// Storage and Graphics.PackedVector. Not the real XNA: one small dummy type in each so they exist.
namespace Microsoft.Xna.Framework.GamerServices { public static class Guide { public static bool IsVisible => false; } }
namespace Microsoft.Xna.Framework.Media { public static class MediaPlayer { public static bool IsMuted { get; set; } public static void Stop() { } } }
namespace Microsoft.Xna.Framework.Net { public sealed class NetworkSession { private NetworkSession() { } } }
namespace Microsoft.Xna.Framework.Storage { public sealed class StorageContainer { public static string TitleLocation => System.AppDomain.CurrentDomain.BaseDirectory; } }
namespace Microsoft.Xna.Framework.Graphics.PackedVector { public interface IPackedVector { Vector4 ToVector4(); } }
