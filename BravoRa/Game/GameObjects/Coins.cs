/*
 * Makes a collectible coin: a sensor object placed at a height read from its level node, kept on
 * the terrain by its own terrain response, and taken out of the object library when a Human
 * touches it, which adds one to the game's coin count. Load must run before Draw, because Load
 * fills the two textures, starts the stopwatch and zeroes the blend offsets. Each Draw call then
 * moves those offsets on once the stopwatch has run long enough. It writes them to the static
 * ShaderParameters.DrawFX before it builds the world matrix.
 */
#region 
using System.Collections.Generic;
using System.Diagnostics;
#endregion
#region

using BravoRa.Engine;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Physics;
using BravoRa.Engine.Init;
using BravoRa.Engine.Utilities;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.GameObjects;

using BravoRa.Stream;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace BravoRa.Game.GameObjects
{
    public class Coins : GameObject
    {
        /// <summary>
        /// Milliseconds that must pass on stopWatch before Draw moves the blend offsets on.
        /// ElapsedMilliseconds is a whole number and the test is strictly greater, so in effect 2
        /// ms must pass.
        /// </summary>
        private const int TIMER = 1;
        private Vector2 blendTexturePos1 = new Vector2(0);
        private Vector2 blendTexturePos2 = new Vector2(0);
        Stopwatch stopWatch = new Stopwatch();

        #region constructor methods

        public Coins(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            mass.objectType = Enums_Engine.ObjectType.SENSOR;
            mass.dynamicFrictionCoefficient = 0;
            mass.isMoving = true;

        }
        
		public override bool Load(ObjectLibrary objectLibrary)
        {
            if (!base.Load(objectLibrary))
                return false;

            #region loaded textures
            // Indexes 0 and 1 must already exist after base.Load, because assigning through a list
            // index replaces an entry and does not add one.
            draw.textureList[0] = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/coin");
            draw.textureList[1] = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/fire");
            
            #endregion

            // The node's y attribute is parsed with the invariant culture, so a decimal point
            // reads the same on any locale, and is then multiplied by the terrain scale factor; X
            // and Z come from the loader's start position.
            float gameObjectHeight = float.Parse(load.node.Attributes["y"].Value, System.Globalization.CultureInfo.InvariantCulture) * Statics_Engine.TerrainSettings.terrainScaleFactor;

            Vector3 newPosition = new Vector3(load.startPosition.X, gameObjectHeight, load.startPosition.Z);
            Vector3 newPositionPrev = new Vector3(load.startPosition.X, gameObjectHeight,
                                                      load.startPosition.Z - 1);
            mass.SetPosition(newPosition, newPositionPrev);
            draw.drawMethod = Stream.Enums_Stream.DrawMethod.BasicGameObject_Draw;
            draw.technique = "FlickerFlame";
            mass.scale = new Vector3(mass.scale.X, 20, mass.scale.Z);
            // The sphere starts with radius 100 here, but every Update call widens it to 200 and
            // re-centres it.
            mass.boundingVolume = new BoundingVolume(new BoundingSphere(mass.currentPosition, 100));
            stopWatch.Start();
            blendTexturePos1 = Vector2.Zero;
            blendTexturePos2 = Vector2.Zero;

            // These offsets go to shared effect parameters, so any other object drawing with them
            // overwrites what is set here.
            ShaderParameters.DrawFX.blendTexturePosition1.SetValue(blendTexturePos1);
            ShaderParameters.DrawFX.blendTexturePosition2.SetValue(blendTexturePos2);
            return true;
        }
        #endregion
        #region update and render methods
        public override void Update(ref ObjectLibrary objectLibrary)
        {
            mass.boundingVolume.radius = 200;
            mass.boundingVolume.UpdateSphere(mass.currentPosition);
        }
        #endregion
        #region collision response methods

        /// <summary>
        /// Only a Human collider counts: it adds one to coinsCollected and removes this coin from
        /// gameObjectList, and every path returns false.
        /// </summary>
        public override bool ObjectCollisionResponse(GameObject collidedObject, Vector3 resultantForce, ObjectLibrary objectLibrary)
        {
            Enums_Engine.ObjectType objType = collidedObject.mass.objectType;

            if (collidedObject is Human)
            {
                Globals.Statics_Game.GameSettings.coinsCollected++;

                objectLibrary.gameObjectList.Remove(this);


            }
            return false;

        }

        /// <summary>
        /// GetObjectHeight sets heightDifference. A negative value adds only gravity (mass times
        /// accelDueToGravity), zero adds nothing, and a positive value runs the base response and
        /// then pushes the coin upward.
        /// </summary>
        public override void TerrainCollisionResponse(Terrain terrain)
        {
            GetObjectHeight(terrain);

            if (heightDifference < 0)
            {
                mass.AddForce(mass.mass * Statics_Engine.GameSettings.accelDueToGravity);
            }
            else if (heightDifference > 0)
            {
                base.TerrainCollisionResponse(terrain);

                if (mass.totalForce.Y > 0)
                    mass.totalForce.Y = 0;
                if (mass.velocity.Y > 0)
                    mass.velocity.Y = 0;

                if (heightDifference < 0)
                {
                    mass.AddForce(mass.mass * Statics_Engine.GameSettings.accelDueToGravity);
                }
                else if (heightDifference > 0)
                {
                    // Upward force and velocity are clamped to zero, so the subtraction below can
                    // only add lift, never cancel it.
                    if (mass.totalForce.Y > 0)
                        mass.totalForce.Y = 0;

                    if (mass.velocity.Y > 0)
                        mass.velocity.Y = 0;

                    // The added Y force is the spring term minus the remaining downward force and
                    // the force that stops the downward velocity within one dt. For example,
                    // heightDifference 2, propSurfaceTension 10, totalForce.Y -5, velocity.Y -3,
                    // mass 1 and dt 0.01 give 20 - (-5 - 300) = 325.
                    mass.AddForce(new Vector3(0, heightDifference * terrain.propSurfaceTension, 0)
                        - (new Vector3(0, mass.totalForce.Y, 0) + new Vector3(0, mass.velocity.Y * mass.mass / Statics_Engine.SystemSettings.dt, 0)));
                }
            }
        }
        #endregion

        public override Draw Draw()
        {
            // Reset happens before the increment, so an offset can reach just over 1 and is zeroed
            // on the next call, about every thousand increments.
            if (blendTexturePos1.X > 1 || blendTexturePos1.Y > 1)
            {
                blendTexturePos1 = Vector2.Zero;
                blendTexturePos2 = Vector2.Zero;
            }
            if (stopWatch.ElapsedMilliseconds > TIMER)
            {
                blendTexturePos1.X += .001f; blendTexturePos1.Y += .001f;
                blendTexturePos2.X += .001f; blendTexturePos2.Y += .001f;
                stopWatch.Reset();
                stopWatch.Start();
            }
            ShaderParameters.DrawFX.blendTexturePosition1.SetValue(blendTexturePos1);
            ShaderParameters.DrawFX.blendTexturePosition2.SetValue(blendTexturePos2);

            // XNA multiplies row vectors left to right, so the initial transform applies first,
            // then scale, rotation and finally translation.
            draw.matrix = draw.initialTransform * Matrix.CreateScale(mass.scale) *
                          Matrix.CreateFromQuaternion(mass.currentRotation) *
                          Matrix.CreateTranslation(mass.currentPosition);
            return draw;
        }

        public override void Draw_Billboards(ObjectLibrary objectLibrary, BillboardList gameObjectBillboards)
        {

        }

    }

}
