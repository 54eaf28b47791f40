using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.GameObjects;

namespace BravoRa.Game.GameObjects
{
    /// <summary>
    /// A doorway object of the level, loaded and drawn like any other game object.
    /// </summary>
    public class Portal : GameObject
    {
        public Portal(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            mass.objectType = Enums_Engine.ObjectType.PORTAL;
        }
    }
}
