/*
 * Keeps the physics state of many instances of one model in GPU textures and draws them as one
 * instanced batch. Masses join through AddMass or AddNewObject, which append one value per mass to
 * each of the nine GpuVariable slots in the same order and upload just the new range; RemoveMass
 * clears a slot and uploads everything again. Per-instance vertex data waits in storeObjects and
 * removeObjects until Draw rebuilds the instance vertex buffer. Update runs a deferred Load after
 * the first masses arrive, then passes the player position and time step to the shader and runs
 * the GPU processor.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using BravoRa.Stream;
using BravoRa.Stream.PhysicsGpu;
using static BravoRa.Stream.ShaderParameters;
using static BravoRa.Stream.Enums_Stream;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using static BravoRa.Engine.Globals.Enums_Engine;
using BravoRa.Engine.Physics;

namespace BravoRa.Engine.ObjectLib
{
    /// <summary>
    /// GpuObjectList is used to store GameObjects on the GPU.  Doing so allows
    ///  for fast physics calculations and some physics effects that wouldn't be
    ///  feasible on the CPU, such as wind.
    ///
    /// Make sure that the GameObjects you'd like to store in this list are
    /// somewhat near each other in world space, as they will all share 
    /// calculations from each other in one loop.
    ///
    /// Only store 1 mesh in a GpuObjectList!  For obvious reasons...
    /// </summary>
    public class GpuObjectList : GameObject
    {
        private string type;
        /// <summary>
        /// Runs the render-to-texture update over locationMap and variables on each Update.
        /// </summary>
        public GpuProcessor gpu_Processor;

        /// <summary>
        /// Spatial-mode map with a 0 to 100 range, handed to the processor together with the
        /// variables.
        /// </summary>
        public SpatialMap locationMap;

        /// <summary>
        /// Nine variables in a fixed order that every other method addresses by index: 0 total
        /// force, 1 acceleration, 2 velocity, 3 rotation, 4 current position, 5 Dummy, 6 radius, 7
        /// scale, 8 mass. Reordering the Add calls in the constructor breaks all of those indices.
        /// </summary>
        public List<GpuVariable> variables = new List<GpuVariable>();
        /// <summary>
        /// Masses in insertion order; Load takes model and textures from masses[0], and
        /// RetrieveValues pairs masses[i] with slot i of every variable.
        /// </summary>
        private List<Mass> masses = new List<Mass>();

        /// <summary>
        /// Per-instance vertex data behind draw.instanceDataFBTD; it stays null until Load runs
        /// with at least one mass.
        /// </summary>
        private List<VertexFogBinormalTangentDepth> instanceList;
        /// <summary>
        /// Instance values waiting to leave the buffer; Draw applies these before the additions in
        /// storeObjects.
        /// </summary>
        private List<VertexFogBinormalTangentDepth> removeObjects;
        /// <summary>
        /// Instance values waiting to be appended; Draw adds them after removals, and Load clears
        /// them because it rebuilds the list from all masses.
        /// </summary>
        private List<VertexFogBinormalTangentDepth> storeObjects;

        /// <summary>
        /// Wind texture loaded in Load from the loader node's windMap attribute and bound to the
        /// update shader.
        /// </summary>
        private GpuWindMap windMap = new GpuWindMap();

        /// <summary>
        /// Set when the first masses arrive so that the next Update calls Load, which needs
        /// masses[0] for its model.
        /// </summary>
        private bool runLoad = false;

        public GpuObjectList(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            gpu_Processor = new GpuProcessor();

            locationMap = new SpatialMap("SpatialMain", UpdateFX.LocationMap,
                GpuProcessorMode.Spatial, true, 0, 100);

            // Position properties
            variables.Add(new Vec3("TotalForce", UpdateFX.TotalForce,
                GpuProcessorMode.Indexed, true,
                -Statics_Engine.TerrainSettings.collisionMapSize,
                Statics_Engine.TerrainSettings.collisionMapSize));
            // Force, acceleration, velocity, position and Dummy all span minus to plus
            // collisionMapSize, for example -512 to 512 when the size is 512.
            variables.Add(new Vec3("Acceleration", UpdateFX.Acceleration,
                GpuProcessorMode.Indexed, true,
                -Statics_Engine.TerrainSettings.collisionMapSize,
                Statics_Engine.TerrainSettings.collisionMapSize));
            variables.Add(new Vec3("Velocity", UpdateFX.Velocity,
                GpuProcessorMode.Indexed, true,
                -Statics_Engine.TerrainSettings.collisionMapSize,
                Statics_Engine.TerrainSettings.collisionMapSize));
            // Rotation uses a fixed -100 to 100 range instead of the collision map size.
            variables.Add(new Quat("Rotation", UpdateFX.Rotation,
                GpuProcessorMode.Indexed, 
                true, -100.0f, 100.0f));
            variables.Add(new Vec3("CurrentPosition", UpdateFX.CurrentPosition,
                  GpuProcessorMode.Indexed, true,
                  -Statics_Engine.TerrainSettings.collisionMapSize,
                  Statics_Engine.TerrainSettings.collisionMapSize));
            variables.Add(new Vec3("Dummy", UpdateFX.Dummy,
                  GpuProcessorMode.Indexed, true,
                  -Statics_Engine.TerrainSettings.collisionMapSize,
                  Statics_Engine.TerrainSettings.collisionMapSize));

            // Other properties 
            variables.Add(new Vec1("", UpdateFX.Radius, 
                GpuProcessorMode.Indexed, false, 0, 100));
            variables.Add(new Vec1("", UpdateFX.Scale,  
                GpuProcessorMode.Indexed, false, 0, 100));
            variables.Add(new Vec1("", UpdateFX.Mass,
                GpuProcessorMode.Indexed, false, 0, 100));

            // Both queues start empty; instanceList is only created in Load.
            removeObjects = new List<VertexFogBinormalTangentDepth>();
            storeObjects = new List<VertexFogBinormalTangentDepth>();
        }

        /// <summary>
        /// Builds the draw setup and sets shader constants. With masses present it uploads every
        /// variable texture, takes model and textures from the first mass's object and builds the
        /// instance buffer from each mass's staticObjectValues. With no masses only the wind map
        /// and shader constants are set, so Update calls it again once runLoad is raised.
        /// </summary>
        public override bool Load(ObjectLibrary objectLibrary)
        {
            // A new Draw replaces any earlier one, which is why model, textures and buffer are all
            // set again below.
            draw = new Draw(DrawMethod.GPUObjectList_Draw, "GPUPhysixInstancedShaderMain");
            draw.vertexDeclaration = new VertexDeclaration(
                Statics_Stream.RenderSettings.graphics.GraphicsDevice,
                draw.FBTDElements);

            if (masses.Count > 0)
            {
                ConvertToVariables();

                // Every instance shares the first mass's model and textures.
                draw.textureList = masses[0].gameObjectPointer.draw.textureList;
                draw.model = masses[0].gameObjectPointer.draw.model;

                // Setup instance data for GPU Processor
                instanceList = new List<VertexFogBinormalTangentDepth>();
                for (int i = 0; i < masses.Count; i++)
                {
                    instanceList.Add(masses[i].gameObjectPointer.staticObjectValues);
                }
                draw.instanceDataFBTD =
                    new VertexFogBinormalTangentDepth[instanceList.Count];
                instanceList.CopyTo(draw.instanceDataFBTD);
                // The queued additions and removals are in the list just built.
                storeObjects.Clear();
                removeObjects.Clear();

                // The buffer holds exactly one entry per mass at this moment; later changes go
                // through Draw's rebuild.
                draw.vertexBuffer = new VertexBuffer(
                    Statics_Stream.RenderSettings.graphics.GraphicsDevice,
                    typeof(VertexFogBinormalTangentDepth),
                    draw.instanceDataFBTD.Length, BufferUsage.WriteOnly);
                draw.vertexBuffer.SetData<VertexFogBinormalTangentDepth>
                    (draw.instanceDataFBTD);
            }

            // Setup Wind Parameters
            windMap.Load(load.node.Attributes["windMap"].Value,
                Statics_Engine.SystemSettings.content);
            // The loader node needs a windMap attribute; without it the indexer above returns null
            // and reading Value throws.
            windMap.SetWindMap(UpdateFX.WindMap);

            // Setup Draw Parameters
            DrawFX.scaleRange.SetValue(variables[4].scaleRange);
            DrawFX.minimumValue.SetValue(variables[4].minimumValue);

            // setup the scaleRange parameters (from terrain to level*100)
            UpdateFX.cpScaleRangeY.SetValue(variables[4].scaleRange);
            // Draw and update shaders get the same range and minimum from the current-position
            // variable, so both rescale stored positions alike.
            UpdateFX.cpScaleMinY.SetValue(variables[4].minimumValue);

            UpdateFX.scaleMinY.SetValue(objectLibrary.terrain.terrainScaleMinY);
            // Terrain height range is max minus min, so a minimum of 0 and maximum of 200 give
            // 200.
            UpdateFX.scaleRangeY.SetValue(objectLibrary.terrain.terrainScaleMaxY -
                                            objectLibrary.terrain.terrainScaleMinY);

            UpdateFX.TerrainHeightMap.SetValue(objectLibrary.terrain.heightMapTexture);
            UpdateFX.TerrainNormalMap.SetValue(objectLibrary.terrain.normalMapTexture);

            // The same collisionMapSize that bounds the position variables' ranges.
            UpdateFX.gpuObjectScale.SetValue(Statics_Engine.TerrainSettings.collisionMapSize);

            return true;
        }

        /// <summary>
        /// Appends one mass to all nine variables and builds its instance vertex data. With
        /// convertNow false nothing is uploaded or queued, so the values reach the GPU only at a
        /// later full upload in Load or RemoveMass. With convertNow true the instance is queued for
        /// Draw, only its own slot is uploaded, and the first mass ever raises runLoad.
        /// </summary>
        public void AddNewObject(GameObject gameObject, bool convertNow)
        {
            masses.Add(gameObject.mass);

            // Add to variables
            variables[0].AddProperty(gameObject.mass.totalForce);
            variables[1].AddProperty(gameObject.mass.acceleration);
            variables[2].AddProperty(gameObject.mass.velocity);
            variables[3].AddProperty(gameObject.mass.currentRotation);
            variables[4].AddProperty(gameObject.mass.currentPosition);
            variables[5].AddProperty(gameObject.mass.totalForce);
            variables[6].AddProperty(gameObject.mass.boundingVolume.radius);
            variables[7].AddProperty(gameObject.mass.scale);
            variables[8].AddProperty(gameObject.mass.mass);

            // Set the objects shader variables and object properties; a removed mass keeps its
            // cleared slot, so the new one's slot is the last one added.
            int index = variables[0].properties.Count - 1;
            // Scale times rotation; rows 1 to 3 are packed into Fog, Binormal and Tangent, and M44
            // into Depth.w.
            Matrix rotation = Matrix.CreateScale(gameObject.mass.scale) *
                                Matrix.CreateFromQuaternion(gameObject.mass.currentRotation);

            // A fresh value replaces whatever the object held, whereas AddMass writes into the
            // existing one.
            gameObject.staticObjectValues = new VertexFogBinormalTangentDepth();
            gameObject.staticObjectValues.Fog =
                new Vector4(rotation.M11, rotation.M12, rotation.M13, rotation.M14);
            gameObject.staticObjectValues.Binormal =
                new Vector4(rotation.M21, rotation.M22, rotation.M23, rotation.M24);
            gameObject.staticObjectValues.Tangent =
                new Vector4(rotation.M31, rotation.M32, rotation.M33, rotation.M34); 
            // Depth carries the instance index in base 256. Index 300 gives x = 44/256 and y =
            // 1/256, because index / 256 is integer division, so indices up to 65535 stay
            // distinct.
            gameObject.staticObjectValues.Depth = // index     / Unused
                new Vector4((index % 256f) / 256f, (index / 256 / 256f),  
                0, rotation.M44);  

            if (convertNow)
            {
                // Raised only for the very first mass, so Load runs once to build the buffer that
                // later additions are appended to.
                if (masses.Count == 1)
                {
                    runLoad = true;
                }
                storeObjects.Add(gameObject.staticObjectValues);
                ConvertSubsetToVariables(index, 1);
            }
        }

        /// <summary>
        /// Batch form of AddNewObject that always uploads. start is the slot count before the loop,
        /// so the new masses take slots start to start+count-1 and one call uploads them together;
        /// with 10 slots and 3 new masses, slots 10 to 12 are uploaded.
        /// </summary>
        public void AddMass(List<Mass> massList)
        {
            // Checked before any mass is added, so runLoad is raised only when the list was empty.
            if (masses.Count == 0)
            {
                runLoad = true;
            }

            int start = variables[0].properties.Count;
            int count = massList.Count;

            for (int e = 0; e < massList.Count; e++)
            {
                masses.Add(massList[e]);

                // Add to variables
                variables[0].AddProperty(massList[e].totalForce);
                variables[1].AddProperty(massList[e].acceleration);
                variables[2].AddProperty(massList[e].velocity);
                variables[3].AddProperty(massList[e].currentRotation);
                variables[4].AddProperty(massList[e].currentPosition);
                variables[5].AddProperty(massList[e].totalForce);
                variables[6].AddProperty(massList[e].boundingVolume.radius);
                variables[7].AddProperty(massList[e].scale);
                variables[8].AddProperty(massList[e].mass);

                // Set the objects shader variables and object properties
                int index = variables[0].properties.Count - 1;
                Matrix rotation = Matrix.CreateScale(massList[e].scale) *
                                    Matrix.CreateFromQuaternion(massList[e].currentRotation);

                massList[e].gameObjectPointer.staticObjectValues.Fog =
                    new Vector4(rotation.M11, rotation.M12, rotation.M13, rotation.M14);
                massList[e].gameObjectPointer.staticObjectValues.Binormal =
                    new Vector4(rotation.M21, rotation.M22, rotation.M23, rotation.M24);
                massList[e].gameObjectPointer.staticObjectValues.Tangent =
                    new Vector4(rotation.M31, rotation.M32, rotation.M33, rotation.M34);
                massList[e].gameObjectPointer.staticObjectValues.Depth = // index     / Unused
                    new Vector4((index % 256f) / 256f, (index / 256 / 256f), 0, rotation.M44);

                // Queued for Draw; if Load runs first because runLoad was raised, it builds the
                // list from all masses and clears this queue.
                storeObjects.Add(massList[e].gameObjectPointer.staticObjectValues);
            }
            ConvertSubsetToVariables(start, count);
        }

        /// <summary>
        /// Takes the mass's position in masses before removing it, clears that slot in all nine
        /// variables, and queues its instance value so Draw drops it from the vertex buffer.
        /// </summary>
        public void RemoveMass(Mass mass)
        {
            int index = masses.IndexOf(mass);

            masses.Remove(mass);
            removeObjects.Add(mass.gameObjectPointer.staticObjectValues);

            variables[0].ClearProperty(index);
            variables[1].ClearProperty(index);
            variables[2].ClearProperty(index);
            variables[3].ClearProperty(index);
            variables[4].ClearProperty(index);
            variables[5].ClearProperty(index);
            variables[6].ClearProperty(index);
            variables[7].ClearProperty(index);
            variables[8].ClearProperty(index);
            // The cleared slot stays in place and later slots keep theirs, so every slot is
            // uploaded again at its own texel.
            ConvertToVariables();
        }

        /// <summary>
        /// Full upload of all slots of all nine variables, used by Load and RemoveMass.
        /// </summary>
        private void ConvertToVariables()
        {
            variables[0].SetTexData();
            variables[1].SetTexData();
            variables[2].SetTexData();
            variables[3].SetTexData();
            variables[4].SetTexData();
            variables[5].SetTexData();
            variables[6].SetTexData();
            variables[7].SetTexData();
            variables[8].SetTexData();
        }

        /// <summary>
        /// Uploads count slots starting at index for all nine variables; AddNewObject passes a
        /// single slot and AddMass its whole batch.
        /// </summary>
        private void ConvertSubsetToVariables(int index, int count)
        {
            variables[0].SetSubTexData(index, count);
            variables[1].SetSubTexData(index, count);
            variables[2].SetSubTexData(index, count);
            variables[3].SetSubTexData(index, count);
            variables[4].SetSubTexData(index, count);
            variables[5].SetSubTexData(index, count);
            variables[6].SetSubTexData(index, count);
            variables[7].SetSubTexData(index, count);
            variables[8].SetSubTexData(index, count);
        }

        /// <summary>
        /// Reads results back: each variable is unscaled first, then slot i is copied into
        /// masses[i]. Scale comes back uniform from the X component, and radius and the Dummy
        /// variable are not copied back.
        /// </summary>
        private void RetrieveValues()
        {
            for (int i = 0; i < variables.Count; i++)
            {
                variables[i].UnScale();
            }

            for (int i = 0; i < masses.Count; i++)
            {
                masses[i].totalForce = new Vector3(variables[0].properties[i].X,
                    variables[0].properties[i].Y,
                    variables[0].properties[i].Z);

                masses[i].acceleration = new Vector3(variables[1].properties[i].X,
                    variables[1].properties[i].Y,
                    variables[1].properties[i].Z);

                masses[i].velocity = new Vector3(variables[2].properties[i].X,
                    variables[2].properties[i].Y,
                    variables[2].properties[i].Z);

                masses[i].currentRotation = new Quaternion(variables[3].properties[i].X,
                    variables[3].properties[i].Y,
                    variables[3].properties[i].Z,
                    variables[3].properties[i].W);

                masses[i].currentPosition = new Vector3(variables[4].properties[i].X,
                    variables[4].properties[i].Y,
                    variables[4].properties[i].Z);

                masses[i].scale = new Vector3(variables[7].properties[i].X);

                masses[i].mass = variables[8].properties[i].X;
            }
        }

        public void Update(ObjectLibrary objectLibrary)
        {
            // runLoad is cleared before calling Load so that Load runs once, after the first
            // masses have supplied a model and instance data.
            if (runLoad)
            {
                this.runLoad = false;
                this.Load(objectLibrary);
            }

            // Maps player X and Y from minus to plus collisionMapSize into 0 to 1: with size 512,
            // X of 256 gives 256/512/2+0.5 = 0.75 and X of -512 gives 0.
            Vector2 playerPos = new Vector2(
                Statics_Engine.PlayerSettings.playerPosition.X,
                Statics_Engine.PlayerSettings.playerPosition.Y) /
                    new Vector2(Statics_Engine.TerrainSettings.collisionMapSize) /
                    new Vector2(2f) + new Vector2(0.5f, 0.5f);

            UpdateFX.playerPosition.SetValue(playerPos);
            UpdateFX.dt.SetValue(Statics_Engine.SystemSettings.dt);

            gpu_Processor.ExecuteRTT(locationMap, variables);
        }

        /// <summary>
        /// Returns null when there are no masses, so nothing is drawn. Otherwise it points the draw
        /// shader at the position variable's read texture, then applies queued removals and
        /// additions to instanceList, rebuilding the vertex buffer after each queue that is not
        /// empty.
        /// </summary>
        public override Draw Draw()
        {
            if (masses.Count == 0)
            {
                return null;
            }

            GraphicsDevice m_device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            DrawFX.CurrentPosition.SetValue(variables[4]._read);

            if (removeObjects.Count != 0)
            {
                for (int i = 0; i < removeObjects.Count; i++)
                {
                    // List.Remove takes out the first entry equal to each queued value.
                    instanceList.Remove(removeObjects[i]);
                }

                // Create new VertexBuffers for this Processor's masses
                draw.instanceDataFBTD = new VertexFogBinormalTangentDepth[instanceList.Count];
                instanceList.CopyTo(draw.instanceDataFBTD);

                draw.vertexBuffer = new VertexBuffer(
                    Statics_Stream.RenderSettings.graphics.GraphicsDevice,
                    typeof(VertexFogBinormalTangentDepth),
                    draw.instanceDataFBTD.Length, BufferUsage.WriteOnly);
                draw.vertexBuffer.SetData<VertexFogBinormalTangentDepth>(draw.instanceDataFBTD);

                removeObjects.Clear();
            }

            // Queued instances go to the end of instanceList and the buffer is rebuilt to the new
            // count.
            if (storeObjects.Count != 0)
            {
                for (int i = 0; i < storeObjects.Count; i++)
                {
                    instanceList.Add(storeObjects[i]);
                }

                // Create new VertexBuffers for this Processor's masses
                draw.instanceDataFBTD = new VertexFogBinormalTangentDepth[instanceList.Count];
                instanceList.CopyTo(draw.instanceDataFBTD);

                draw.vertexBuffer = new VertexBuffer(
                    Statics_Stream.RenderSettings.graphics.GraphicsDevice,
                    typeof(VertexFogBinormalTangentDepth),
                    draw.instanceDataFBTD.Length, BufferUsage.WriteOnly);
                draw.vertexBuffer.SetData<VertexFogBinormalTangentDepth>(draw.instanceDataFBTD);

                storeObjects.Clear();
            }

            return draw;
        }
    }
}
