/*
 * Places a model-backed game object in the world from its XML description and a starting location.
 * Load_Default links the object's mass back to the object and loads the model. It then sets the
 * object on the terrain under the start X and Z, gives it a fixed or random heading, and copies
 * scale, mass and flags from node attributes.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Xml;
using BravoRa.Engine.Globals;
using BravoRa.Engine.GameObjects;

namespace BravoRa.Engine.Init
{
	public class Load
	{
        public XmlNode node;
        public Vector4 startPosition;
        static Random rand = new Random();
		
		public Load( XmlNode objectNode, Vector4 startingLocation)
		{
            this.node = objectNode.Clone();
            this.startPosition = startingLocation;
            node = objectNode;
		}

		#region Default Loader
        public bool Load_Default(ObjectLib.ObjectLibrary objectLibrary, GameObject gameObject, bool randomRotation)
        {
            gameObject.mass.gameObjectPointer = gameObject;
            // The node must carry name, maxScale, mass, isCollectable and isKey attributes. A
            // missing attribute throws, and so does text that fails to parse.
            gameObject.objectModelName = node.Attributes["name"].Value;
            // If the model fails to load, the object is left unplaced and false tells the caller
            // not to use it.
            if (!gameObject.LoadModel(node))
            {
                return false;
            }

            // Terrain height is sampled in terrain units. With a scale factor of 4, a start at X
            // 400, Z 800 samples (100, 200). The start Y is ignored.
            float terrainHeight = objectLibrary.terrain.GetTerrainHeight(startPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor, startPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);
            Vector3 objectStartPosition = new Vector3(startPosition.X, terrainHeight, startPosition.Z);
            Vector3 objectStartPosition2 = new Vector3(startPosition.X, terrainHeight, startPosition.Z - 1);
            gameObject.mass.SetPosition(objectStartPosition, objectStartPosition2);
            if (randomRotation)
            {
                // One Random for all objects, so objects loaded together get different angles.
                gameObject.mass.Rotate(0, (float)(2 * Math.PI * rand.NextDouble()));
            }
            else
            {
                gameObject.mass.Rotate(0, 0);
            }
            // maxScale is the uniform scale, fractions included.
            gameObject.mass.scale = new Vector3(float.Parse(node.Attributes["maxScale"].Value));
            gameObject.mass.mass = float.Parse(node.Attributes["mass"].Value);
            gameObject.mass.isMoving = false;
            gameObject.isCollectable = bool.Parse(node.Attributes["isCollectable"].Value);
            gameObject.isKey = bool.Parse(node.Attributes["isKey"].Value);
            // Key objects give a health bonus when the player collides with them.
            if (gameObject.isKey)
            {
                gameObject.collisionWithPlayerResponse = Enums_Engine.CollisionResponses.HEALTHBONUS;
            }
            return true;
        }
		#endregion
    }

}
