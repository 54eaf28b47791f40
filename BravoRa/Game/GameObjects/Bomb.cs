/*
 * A prop placed on the terrain from its XML node, drawn with the FlickerFlame technique and two
 * textures whose blend offsets move over time, that respawns any Human touching it. Load picks the
 * main texture from a bomb counter shared by all bombs, then ShaderSetup fixes position, bounds
 * and shader state and starts the stopwatch. Update sizes the bounding sphere from the X scale and
 * keeps it centred on the mass. Draw uses that stopwatch to step the blend offsets and pushes them
 * to the shared DrawFX parameters.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Stream;
using static BravoRa.Stream.Enums_Stream;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Physics;
using static BravoRa.Stream.ShaderParameters;

namespace BravoRa.Game.GameObjects
{
    public class Bomb : GameObject
    {
        /// <summary>
        /// Minimum gap between offset steps; Draw compares it with the stopwatch in milliseconds.
        /// </summary>
        const int TIMER = 1; // in milliseconds

        /// <summary>
        /// Offsets for the two blend textures, sent to DrawFX on every Draw and set back to zero
        /// once either passes 1.
        /// </summary>
        Vector2 blendTexturePos1 = new Vector2(0);
        Vector2 blendTexturePos2 = new Vector2(0);
        Stopwatch stopWatch = new Stopwatch();

        public Bomb(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            mass.objectType = Enums_Engine.ObjectType.PROP;
            mass.dynamicFrictionCoefficient = 0;
            mass.isMoving = true;
        }

        public override bool Load(ObjectLibrary objectLibrary)
        {
            if (!base.Load(objectLibrary))
            {
                return false;
            }

            // bombCounter is shared by all bombs and raised after each load, so the texture
            // depends on load order: the first bomb gets bomb1, the second bomb3, the third bomb4,
            // and the fourth and later ones coin.
            if (Statics_Engine.LevelSettings.bombCounter == 0)
            {
                draw.textureList[0] = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Content/_textures/bomb1");
                ShaderSetup();
            }
            else if (Statics_Engine.LevelSettings.bombCounter == 1)
            {
                draw.textureList[0] = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Content/_textures/bomb3");
                ShaderSetup();
            }
            else if (Statics_Engine.LevelSettings.bombCounter == 2)
            {
                draw.textureList[0] = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Content/_textures/bomb4");
                ShaderSetup();
            }
            else
            {
                draw.textureList[0] = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Content/_textures/coin");
                ShaderSetup();
            }
            Statics_Engine.LevelSettings.bombCounter++;
            return true;
        }

        void ShaderSetup()
        {
            // Slot 1 gets bomb2 whichever main texture was chosen.
            draw.textureList[1] = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Content/_textures/bomb2");

            // The y attribute is parsed with the invariant culture so a decimal point reads the
            // same on any locale, then scaled by the terrain factor; X and Z come from
            // load.startPosition unchanged.
            float height = float.Parse(load.node.Attributes["y"].Value, System.Globalization.CultureInfo.InvariantCulture) * Statics_Engine.TerrainSettings.terrainScaleFactor;
            Vector3 position = new Vector3(load.startPosition.X, height, load.startPosition.Z);
            // The look-at point sits one unit along negative Z, so the bomb starts facing that
            // way.
            Vector3 lookAtPoint = new Vector3(load.startPosition.X, height, load.startPosition.Z - 1);
            mass.SetPosition(position, lookAtPoint);
            draw.drawMethod = DrawMethod.BasicGameObject_Draw;
            draw.technique = "FlickerFlame";

            //set amount of boom!
            mass.scale = new Vector3(mass.scale.X, 100.0f, mass.scale.Z);

            // This 100-unit radius lasts only until the first Update, which resizes the sphere
            // from scale.X.
            mass.boundingVolume = new BoundingVolume(new BoundingSphere(mass.currentPosition, 100.0f));

            stopWatch.Start();

            blendTexturePos1 = Vector2.Zero;
            blendTexturePos2 = Vector2.Zero;
            DrawFX.blendTexturePosition1.SetValue(blendTexturePos1);
            DrawFX.blendTexturePosition2.SetValue(blendTexturePos2);
        }

        public override void Update(ref ObjectLibrary objectLibrary)
        {
            // The radius is half the X scale, so scale.X of 40 gives a radius of 20, and the
            // sphere is recentred on every call because the mass can move.
            mass.boundingVolume.radius = mass.scale.X / 2;
            mass.boundingVolume.UpdateSphere(mass.currentPosition);
        }

        public override bool ObjectCollisionResponse(GameObject collidedObject, Vector3 resultantForce, ObjectLibrary objectLibrary)
        {

            switch (collidedObject.mass.objectType)
            {
                case Enums_Engine.ObjectType.PLAYER:
                    break;
                case Enums_Engine.ObjectType.PROP:
                    break;
            }
            // Every Human that touches the bomb is sent back to its spawn through SpawnPlayer, and
            // false is returned in all cases.
            if (collidedObject is Human)
            {
                Player player = collidedObject as Player;
                player.SpawnPlayer();
            }
            return false;
        }

        public override void TerrainCollisionResponse(Terrain terrain)
        {
            //// get the height difference
            GetObjectHeight(terrain);

            //// something is in the air, so apply gravity forces
            if (heightDifference < 0)
            {
                // While the bomb is above the ground, gravity is added as mass times the gravity
                // acceleration.
                mass.AddForce(mass.mass * Statics_Engine.GameSettings.accelDueToGravity);
            }
            //// something it under the ground, so apply a corrective force
            else if (heightDifference > 0)
            {
                // get FSN and forces etc
                base.TerrainCollisionResponse(terrain);

                // Upward force and velocity are cleared, so only the corrective force below lifts
                // the bomb.
                if (mass.totalForce.Y > 0)
                {
                    mass.totalForce.Y = 0;
                }
                if (mass.velocity.Y > 0)
                {
                    mass.velocity.Y = 0;
                }

                //// force other objects to be on top of the terrain
                if (heightDifference < 0)
                {
                    mass.AddForce(mass.mass * Statics_Engine.GameSettings.accelDueToGravity);
                }
                else if (heightDifference > 0)
                {
                    if (mass.totalForce.Y > 0)
                    {
                        mass.totalForce.Y = 0;
                    }
                    if (mass.velocity.Y > 0)
                    {
                        mass.velocity.Y = 0;
                    }

                    // The force is the depth times propSurfaceTension, minus the current Y force
                    // and the force that would cancel the Y momentum within one dt; for example,
                    // depth 2, tension 50, zero force, velocity -3, mass 1 and dt 0.1 give 100 -
                    // (0 - 30) = 130 upward.
                    mass.AddForce(new Vector3(0, heightDifference * terrain.propSurfaceTension, 0) - (new Vector3(0, mass.totalForce.Y, 0) + new Vector3(0, (mass.velocity.Y * mass.mass) / Statics_Engine.SystemSettings.dt, 0)));
                }
            }
        }

        public override Draw Draw()
        {
            // Checking for the wrap before stepping keeps each offset between 0 and just over 1;
            // both reset together, and at 0.001 per step a full cycle takes about 1000 steps.
            if (blendTexturePos1.X > 1.0 || blendTexturePos1.Y > 1.0)
            {
                blendTexturePos1 = Vector2.Zero;
                blendTexturePos2 = Vector2.Zero;
            }

            // At most one step happens per Draw, and only once more than TIMER milliseconds have
            // passed, so the scroll rate depends on both the frame rate and the timer.
            if (stopWatch.ElapsedMilliseconds > TIMER)
            {
                blendTexturePos1.X += 0.001f;
                blendTexturePos1.Y += 0.001f;
                blendTexturePos2.X += 0.001f;
                blendTexturePos2.Y += 0.001f;

                stopWatch.Reset();
                stopWatch.Start();
            }
            // Every bomb writes the same DrawFX parameters, so they are set on each Draw to carry
            // this bomb's offsets.
            DrawFX.blendTexturePosition1.SetValue(blendTexturePos1);
            DrawFX.blendTexturePosition2.SetValue(blendTexturePos2);

            if (Statics_Engine.PlayerSettings.doResetText)
            {
                // The world matrix is rebuilt only while doResetText is set, applying scale, then
                // rotation, then translation after the initial transform; otherwise the previous
                // matrix is kept.
                draw.matrix =
                    draw.initialTransform *
                Matrix.CreateScale(mass.scale) *
                Matrix.CreateFromQuaternion(mass.currentRotation) *
                Matrix.CreateTranslation(mass.currentPosition);
            }

            return draw;
        }

        public override void Draw_Billboards(ObjectLibrary objectLibrary, BillboardList gameObjectBillboards)
        {
        }
    }
}
