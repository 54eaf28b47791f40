using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Stream;
using BravoRa.Engine.Physics;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Init;

namespace BravoRa.Game.GameObjects
{
    /// <summary>
    /// A plane that moves play on to the next challenge when a human touches it.
    /// </summary>
    public class TriggerPlane : GameObject
    {

        /// <summary>
        /// Used to make sure we activte the plane only once.
        /// </summary>
        bool triggered;

        public TriggerPlane(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            // The plane is marked as an object for AI to avoid and given no friction.
            mass.objectType = Enums_Engine.ObjectType.SENSOR;
            mass.dynamicFrictionCoefficient = 0f;
            mass.isMoving = true;
        }


        /// <summary>
        /// Loads the trigger plane.
        /// </summary>
        public override bool Load(ObjectLibrary objectLibrary)
        {
            if (!base.Load(objectLibrary)) return false;

            draw.drawMethod = Enums_Stream.DrawMethod.BasicGameObject_Draw;
            draw.technique = "ToonShaderMain";

            // This radius of 100 holds only until the first Update, which recomputes it from the
            // scale.
            mass.boundingVolume = new BoundingVolume(new BoundingSphere(mass.currentPosition, 100));

            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/FireRed"));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/FireBlue"));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/FireAir"));

            return true;
        }

        /// <summary>
        /// Updates the plane's bounding volume.
        /// </summary>
        public override void Update(ref ObjectLibrary objectLibrary)
        {
            // The radius tracks the plane's X scale less 100, so a scale of 300 gives a sphere of
            // radius 200 around the current position.
            mass.boundingVolume.radius = mass.scale.X - 100;
            mass.boundingVolume.UpdateSphere(mass.currentPosition);
        }

        /// <summary>
        /// Makes the plane trigger on human collison, and on
        /// challenge 3 ends the game.
        /// </summary>
        public override bool ObjectCollisionResponse(GameObject collidedObject, Vector3 resultantForce,
            ObjectLibrary objectLibrary)
        {
            Enums_Engine.ObjectType collidedObjectType = collidedObject.mass.objectType;

            // The triggered flag makes this fire once per plane, even while the human stays in
            // contact over many frames.
            if (collidedObject is Human && !triggered)
            {
                triggered = true;
                // On challenge 3 the plane stays in the object list and the game state switches to
                // the victory call.
                if (Game.Globals.Statics_Game.GameSettings.currentChallengeNumber == 3) 
                { 
                    Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.FINALIZE_G2LSTUFF; 
                }

                else
                {
                    // Removing the plane stops it colliding again; the challenge number is
                    // advanced after the terrain change is reversed.
                    objectLibrary.gameObjectList.Remove(this);
                    Statics_Engine.PlayerSettings.doResetText = true;
                    BravoRa.Engine.Utilities.MajikWand.ReverseTerrainMod(0);
                    Game.Globals.Statics_Game.GameSettings.currentChallengeNumber++;
                    // Clearing this flag marks the new challenge as not yet finished.
                    Game.Globals.Statics_Game.GameSettings.isProblemFinished = false;
                }

            }

            // Always returns false, whatever was touched.
            return false;
        }

        /// <summary>
        /// Collides the plane with the terrain.
        /// </summary>
        public override void TerrainCollisionResponse(Terrain terrain)
        {
            GetObjectHeight(terrain);

            // A negative height difference means the plane is above the terrain, so only gravity
            // is applied.
            if (heightDifference < 0)
            {
                mass.AddForce(mass.mass * Statics_Engine.GameSettings.accelDueToGravity);
            }

            else if (heightDifference > 0)
            {
                base.TerrainCollisionResponse(terrain);

                // Upward force and velocity are zeroed before the floating force is added, so the
                // plane never climbs on its own.
                if (mass.totalForce.Y > 0)
                    mass.totalForce.Y = 0;
                if (mass.velocity.Y > 0)
                    mass.velocity.Y = 0;

                if (heightDifference < 0)
                    mass.AddForce(mass.mass * Statics_Engine.GameSettings.accelDueToGravity);

               else if (heightDifference > 0)
                {
                    // If the net force is upwards set it equal to zero.
                    if (mass.totalForce.Y > 0)
                        mass.totalForce.Y = 0;
                    if (mass.velocity.Y > 0)
                        mass.velocity.Y = 0;

                    // Add the force that keeps it on the terrain and negate the axles,
                    // allowing for the simulation of it floating on the terrain.
                    mass.AddForce(
                        new Vector3(0, (heightDifference * terrain.propSurfaceTension), 0)
                        - (new Vector3(0, mass.totalForce.Y, 0) +
                        new Vector3(0, mass.velocity.Y * mass.mass / Statics_Engine.SystemSettings.dt, 0))
                        );

                }
            }
        }

        /// <summary>
        /// Draws the plane.
        /// </summary>
        public override Draw Draw()
        {
            // Scale is applied before rotation and translation, so the plane is scaled in its own
            // space.
            draw.matrix =
                        draw.initialTransform *
                        Matrix.CreateScale(mass.scale) *
                        Matrix.CreateFromQuaternion(mass.currentRotation) *
                        Matrix.CreateTranslation(mass.currentPosition);

            return draw;
        }

        /// <summary>
        /// The plane draws no billboards.
        /// </summary>
        public override void Draw_Billboards(ObjectLibrary objectLibrary, BillboardList gameObjectBillboards) { }
    }
}
