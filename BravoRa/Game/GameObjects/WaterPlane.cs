/*
 * Builds a water plane: a sensor with a fixed box volume that reaches far below its surface, so a
 * Human who enters it is sent back to a spawn point. The spawn point depends on the current
 * challenge number, and a message about the death is logged. Load sets the height from the level
 * node, loads two water textures plus three more, and starts the stopwatch. Draw scrolls both
 * blend offsets over time through the static ShaderParameters.DrawFX, as the coin does. Update
 * does nothing, so the box keeps the size and place it was given at Load.
 */
#region 

using System;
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
    public class WaterPlane : GameObject
    {
        /// <summary>
        /// Milliseconds that must pass on stopWatch before Draw moves the offsets on.
        /// ElapsedMilliseconds is whole, and the test is strictly greater.
        /// </summary>
        private const int TIMER = 1;
        private Vector2 blendTexturePos1 = new Vector2(0);
        private Vector2 blendTexturePos2 = new Vector2(0);
        Stopwatch stopWatch = new Stopwatch();

        #region constructor methods

        public WaterPlane(Load gameObjectLoader)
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
            // Replaces the entries at indexes 0 and 1, which must already exist after base.Load.
            draw.textureList[0] = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/water1");
            draw.textureList[1] = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/water2");
            #endregion

            // The height is the y attribute, parsed with the invariant culture and multiplied by
            // the terrain scale factor; X and Z come from the start position.
            float gameObjectHeight = float.Parse(load.node.Attributes["y"].Value, System.Globalization.CultureInfo.InvariantCulture) * Statics_Engine.TerrainSettings.terrainScaleFactor;

            Vector3 newPosition = new Vector3(load.startPosition.X, gameObjectHeight, load.startPosition.Z);
            // The previous position differs from the current one only by one unit on Z.
            Vector3 newPositionPrev = new Vector3(load.startPosition.X, gameObjectHeight,
                                                      load.startPosition.Z - 1);
            mass.SetPosition(newPosition, newPositionPrev);
            draw.drawMethod = Stream.Enums_Stream.DrawMethod.BasicGameObject_Draw;
            draw.technique = "FlickerFlame";
            // The Y scale is set before the box is computed, so the box height comes from this
            // 100.
            mass.scale.Y = 100;

            // create bounding box for water
            Vector3 min = (mass.currentPosition - mass.scale / 2.0f);
            Vector3 max = (min + mass.scale);
            min.Y = -1000;
            mass.boundingVolume = new BoundingVolume(new BoundingBox(min, max));
            // These three are appended after whatever textures the list already holds.
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/FireRed"));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/FireBlue"));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/FireAir"));

            stopWatch.Start();
            blendTexturePos1 = Vector2.Zero;
            blendTexturePos2 = Vector2.Zero;

            ShaderParameters.DrawFX.blendTexturePosition1.SetValue(blendTexturePos1);
            ShaderParameters.DrawFX.blendTexturePosition2.SetValue(blendTexturePos2);
            return true;
        }
        #endregion
        #region update and render methods
        public override void Update(ref ObjectLibrary objectLibrary)
        {

        }
        #endregion
        #region collision response methods

        /// <summary>
        /// For a Human collider, the spawn point is chosen by currentChallengeNumber 0 to 3. Each
        /// uses fixed X and Z and the stored spawn Y; any other number sets no spawn point but
        /// still logs the message. Every call returns false.
        /// </summary>
        public override bool ObjectCollisionResponse(GameObject collidedObject, Vector3 resultantForce, ObjectLibrary objectLibrary)
        {
            Enums_Engine.ObjectType objType = collidedObject.mass.objectType;

            //If a human collided kill it..
            if (collidedObject is Human)
            {

                Player player = collidedObject as Player;

                if(Globals.Statics_Game.GameSettings.currentChallengeNumber == 0)
                {
                    Vector3 pos = new Vector3(1000, Statics_Engine.PlayerSettings.spawnPosYStorage, 1000);
                    player.SetSpawnPoint(pos);
                }
                else if (Globals.Statics_Game.GameSettings.currentChallengeNumber == 1)
                {
                    Vector3 pos = new Vector3(1000, Statics_Engine.PlayerSettings.spawnPosYStorage, 6500);
                    player.SetSpawnPoint(pos);

                }
                else if (Globals.Statics_Game.GameSettings.currentChallengeNumber == 2)
                {
                    Vector3 pos = new Vector3(6350, Statics_Engine.PlayerSettings.spawnPosYStorage, 6400);
                    player.SetSpawnPoint(pos);

                }
                else if (Globals.Statics_Game.GameSettings.currentChallengeNumber == 3)
                {
                    Vector3 pos = new Vector3(6300, Statics_Engine.PlayerSettings.spawnPosYStorage, 1100);
                    player.SetSpawnPoint(pos);
                }

                
                // Appends a timestamped line, built from the local time, to G2LLogList.
                BravoRa.Engine.Utilities.Logging.G2LLogList.Add(System.DateTime.Now.ToString() + " - [Game Message] Player either drowned or was eaten by sharks [End Game Message]");

            }
            return false;

        }

        /// <summary>
        /// GetObjectHeight sets heightDifference. Below zero only gravity is added, zero adds
        /// nothing, and above zero the base response runs before the plane is pushed up.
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
                    // Clamping upward force and velocity to zero makes the subtraction below add
                    // lift only.
                    if (mass.totalForce.Y > 0)
                        mass.totalForce.Y = 0;

                    if (mass.velocity.Y > 0)
                        mass.velocity.Y = 0;

                    // The added Y force is the spring term minus the remaining downward force and
                    // the force that cancels the downward velocity in one dt. For example,
                    // heightDifference 1, propSurfaceTension 50, totalForce.Y 0, velocity.Y -2,
                    // mass 3 and dt 0.02 give 50 - (0 - 300) = 350.
                    mass.AddForce(new Vector3(0, heightDifference * terrain.propSurfaceTension, 0)
                        - (new Vector3(0, mass.totalForce.Y, 0) + new Vector3(0, mass.velocity.Y * mass.mass / Statics_Engine.SystemSettings.dt, 0)));
                }
            }
        }
        #endregion

        public override Draw Draw()
        {
            // Checked before the increment, so an offset can pass 1 by one step before it is
            // zeroed on the next call.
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

            // Row-vector order: the initial transform applies first, then scale, rotation and
            // translation.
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
