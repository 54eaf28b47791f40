using System.Xml;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Stream;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Physics;

namespace BravoRa.Engine.GameObjects
{
    /// <summary>
    /// Base of every object of a level: the loader's XML node, the physics mass and the draw module.
    /// </summary>
    public class GameObject
    {
        public Load load;
        public Mass mass;
        public Draw draw;
        public Draw drawBoundingVolume;
        public Draw drawAIVision;

        public string model;
        public string objectModelName;
        /// <summary>
        /// The level node's name, which the loaders keep as objectModelName.
        /// </summary>
        public string name
        {
            get { return objectModelName; }
            set { objectModelName = value; }
        }
        public bool toDraw = true;
        public bool isCollectable;
        public bool isKey;
        public Enums_Engine.CollisionResponses collisionWithPlayerResponse = Enums_Engine.CollisionResponses.NONE;
        public VertexFogBinormalTangentDepth staticObjectValues;

        /// <summary>
        /// Terrain height under the object minus the bottom of the object: negative means the object
        /// is above the ground, positive means it is below.
        /// </summary>
        public float heightDifference;

        // filled by TerrainCollisionResponse
        public Vector3 surfaceNormal;
        public Vector3 gravityNormalComponent;
        public Vector3 gravityTangentialComponent;
        public Vector3 totalForceNormalComponent;
        public Vector3 totalForceTangentialComponent;
        public Vector3 velocityNormalComponent;
        public Vector3 velocityTangentialComponent;
        public Vector3 combinedNormalForce;
        public Vector3 combinedTangentialForce;

        public GameObject()
        {
            mass = new Mass();
            mass.gameObjectPointer = this;
        }

        public GameObject(Load gameObjectLoader)
            : this()
        {
            load = gameObjectLoader;
        }

        /// <summary>
        /// Reads the model and its two textures (colour, then bump) named by the node; returns false
        /// when the model cannot be loaded.
        /// </summary>
        public bool LoadModel(XmlNode node)
        {
            model = node.Attributes["model"].Value;
            draw = new Draw(Enums_Stream.DrawMethod.BasicGameObject_Draw, "BasicLightingShaderMain");
            draw.model = Statics_Engine.SystemSettings.content.Load<Model>(model);
            if (draw.model == null)
            {
                return false;
            }
            foreach (ModelMesh mesh in draw.model.Meshes)
            {
                for (int i = 0; i < mesh.MeshParts.Count; i++)
                {
                    mesh.MeshParts[i].Effect = ShaderParameters.DrawFX.effect;
                }
            }
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>(node.Attributes["texture"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>(node.Attributes["bumpTexture"].Value));
            return true;
        }

        public virtual bool Load(ObjectLibrary objectLibrary)
        {
            return load.Load_Default(objectLibrary, this, false);
        }

        public virtual void Update(ref ObjectLibrary objectLibrary)
        {
            mass.Update();
        }

        public virtual Draw Draw()
        {
            draw.matrix = draw.initialTransform * Matrix.CreateScale(mass.scale) * Matrix.CreateFromQuaternion(mass.currentRotation) * Matrix.CreateTranslation(mass.currentPosition);
            return draw;
        }

        public virtual void Draw_Billboards(ObjectLibrary objectLibrary, BillboardList gameObjectBillboards)
        {
        }

        /// <summary>
        /// Returns true when the collision destroys this object; the base object takes no harm.
        /// </summary>
        public virtual bool ObjectCollisionResponse(GameObject collidedObject, Vector3 resultantForce, ObjectLibrary objectLibrary)
        {
            return false;
        }

        /// <summary>
        /// Sets heightDifference from the terrain height under the object's centre.
        /// </summary>
        public void GetObjectHeight(Terrain terrain)
        {
            heightDifference = terrain.GetTerrainHeight(ToGrid(mass.currentPosition.X), ToGrid(mass.currentPosition.Z)) - (mass.currentPosition.Y - mass.objectHeight);
        }

        /// <summary>
        /// World X or Z to terrain grid units, kept on the map so the height lookup stays inside it.
        /// </summary>
        private static float ToGrid(float worldValue)
        {
            return System.Math.Max(0, System.Math.Min(worldValue / Statics_Engine.TerrainSettings.terrainScaleFactor, Statics_Engine.TerrainSettings.vertexMapSize - 1));
        }

        /// <summary>
        /// Applies gravity and splits gravity, the total force and the velocity into the parts normal
        /// and tangential to the terrain under the object; callers add their own push-out and friction.
        /// </summary>
        public virtual void TerrainCollisionResponse(Terrain terrain)
        {
            Vector3 gravity = Statics_Engine.GameSettings.accelDueToGravity;
            mass.AddForce(mass.mass * gravity);

            surfaceNormal = terrain.GetTerrainNormal(ToGrid(mass.currentPosition.X), ToGrid(mass.currentPosition.Z), mass.velocity);
            if (surfaceNormal == Vector3.Zero)
            {
                surfaceNormal = Vector3.Up;
            }

            gravityNormalComponent = Vector3.Dot(gravity, surfaceNormal) * surfaceNormal;
            gravityTangentialComponent = gravity - gravityNormalComponent;
            totalForceNormalComponent = Vector3.Dot(mass.totalForce, surfaceNormal) * surfaceNormal;
            totalForceTangentialComponent = mass.totalForce - totalForceNormalComponent;
            velocityNormalComponent = Vector3.Dot(mass.velocity, surfaceNormal) * surfaceNormal;
            velocityTangentialComponent = mass.velocity - velocityNormalComponent;

            combinedNormalForce = totalForceNormalComponent;
            combinedTangentialForce = totalForceTangentialComponent;
        }
    }
}
