// Stand-in for the XNA Framework 3.x namespaces the program only imports: GamerServices, Media, Net,
// Storage and Graphics.PackedVector. Not the real XNA: one empty type in each so they exist.
namespace Microsoft.Xna.Framework.GamerServices { public static class Guide { } }
namespace Microsoft.Xna.Framework.Media { public static class MediaPlayer { } }
namespace Microsoft.Xna.Framework.Net { public sealed class NetworkSession { private NetworkSession() { } } }
namespace Microsoft.Xna.Framework.Storage { public sealed class StorageContainer { } }
namespace Microsoft.Xna.Framework.Graphics.PackedVector { public interface IPackedVector { } }
