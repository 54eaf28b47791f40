/*
 * A sky dome game object. The constructor makes the object's mass point back to it, tags it
 * SKYSPHERE and gives it a draw module for the basic lighting shader. Load reads two texture paths
 * from the loader's node and loads them with a fixed sphere model, then routes every mesh part
 * through the shared DrawFX effect. Update spins the sphere, keeps it centred on the player and
 * sets its scale to 2000. Draw turns scale, rotation and position into the world matrix and
 * returns the draw module.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using static BravoRa.Engine.Globals.Enums_Engine;
using BravoRa.Engine.Init;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Utilities;
using BravoRa.Game.GameObjects;
using BravoRa.Stream;
using static BravoRa.Stream.Enums_Stream;
using static BravoRa.Stream.ShaderParameters;


namespace BravoRa.Game.GameObjects
{
    public class SkySphere : GameObject
    {
        string skyTexture;
        string skyTextureBump;
        float rotationScale = 10;
        float[] materialDiffuse = new float[] { .7f, .7f, .7f, 1.0f };
        float[] materialSpecular = new float[] { 0.0f, 0.0f, .0f, 1.0f };

        public SkySphere(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            //assign a game object pointer back to this gameobect for management in the object lib
            this.mass.gameObjectPointer = this;

            this.mass.objectType = ObjectType.SKYSPHERE;
            //instantiate a draw module and assign it to this gameObjects draw module
            this.draw = new Draw(DrawMethod.BasicGameObject_Draw, "BasicLightingShaderMain");

        }

        public override bool Load(ObjectLibrary objectLibrary)
        {
            // A missing attribute throws here, and the catch returns false before any content is
            // loaded or changed.
            try
            {
                skyTexture = load.node.Attributes["texture"].Value;
                skyTextureBump = load.node.Attributes["bumpTexture"].Value;
            }
            catch
            {
                return false;
            }



            // Clearing first stops a repeated Load from adding more textures. The sky texture then
            // sits at index 0 and the bump texture at index 1.
            this.draw.textureList.Clear();
            this.draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>(skyTexture));
            this.draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>(skyTextureBump));

            this.draw.model = Statics_Engine.SystemSettings.content.Load<Model>("Content/_models/skySphere");



            foreach (ModelMesh mMesh in this.draw.model.Meshes)
            {
                for (int i = 0; i < mMesh.MeshParts.Count; i++)
                {


                    // The effect stored in the model file is replaced, so every part renders with
                    // the shared DrawFX effect.
                    mMesh.MeshParts[i].Effect = DrawFX.effect;

                }

            }

            // Starts at the middle of the collision map, 500 up, facing one unit along +Z. For
            // example, a map size of 1024 gives (512, 500, 512) facing (512, 500, 513).
            this.mass.SetPosition(new Vector3(Statics_Engine.TerrainSettings.collisionMapSize / 2, 500f, Statics_Engine.TerrainSettings.collisionMapSize / 2), new Vector3(Statics_Engine.TerrainSettings.collisionMapSize / 2, 500f, Statics_Engine.TerrainSettings.collisionMapSize / 2 + 1));
            // Only the starting scale; Update replaces it with 2000 on its first call.
            this.mass.scale = new Vector3(1200f);

            return true;
        }

        public override void Update(ref ObjectLibrary objectLibrary)
        {

            // The turn is a fixed 0.01 per Update call, so the spin speed follows the update rate.
            mass.Rotate(0, 0.01f);

            // Re-centring on the player each update keeps the viewer at the middle of the sphere
            // wherever they move.
            mass.SetPosition(Statics_Engine.PlayerSettings.playerPosition, Statics_Engine.PlayerSettings.playerPosition + Vector3.Forward);

            mass.scale = new Vector3(2000f);

        }

        public override Draw Draw()
        {
            // Matrices apply left to right: scale about the model origin, then rotate, then move
            // to the position.
            draw.matrix = Matrix.CreateScale(mass.scale) * Matrix.CreateFromQuaternion(mass.currentRotation) * Matrix.CreateTranslation(mass.currentPosition);
            return this.draw;
        }
    }


}
