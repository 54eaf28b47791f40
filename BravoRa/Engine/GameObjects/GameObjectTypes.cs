/*
 * Factory step that swaps a generic game object for a specialised type chosen by the XML element
 * name of its loader node.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using BravoRa.Stream;
using static BravoRa.Stream.Enums_Stream;
using static BravoRa.Stream.ShaderParameters;
using BravoRa.Stream.PhysicsGpu;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Physics;
using static BravoRa.Engine.Globals.Enums_Engine;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.EventControl;
using BravoRa.Engine.EventControl.EventTypes;

namespace BravoRa.Engine.GameObjects
{
    public class GameObjectTypes
    {
        /// <summary>
        /// Only a Terrain element matches: the ref argument is replaced with a new Terrain built
        /// from the same loader and true is returned. Any other name leaves the object as it was
        /// and returns false. Being virtual, a subclass can add cases.
        /// </summary>
        public virtual bool CreateGameObjectType(ref GameObject gameObject)
        {
            switch (gameObject.load.node.LocalName)
            {
                case "Terrain":
                    gameObject = new Terrain(gameObject.load);
                    return true;
                default:
                    return false;
            }
        }
    }
}
