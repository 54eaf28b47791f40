/*
 * Builds and maintains a heightmap terrain. Load reads settings and textures from the level node
 * and pushes scale values into shared shader parameters. It then calls CreateTerrainAndNormalMap,
 * which reads the heightmap back into CPU arrays of heights, normals and vertices. Draw either
 * places one mesh near the player or fills an 8 by 8 grid of instanced tiles around them, and sets
 * the material and texture parameters each time. ModifyTerrain edits the CPU heights inside a
 * square brush, uploads that block to the heightmap texture, rebuilds normals around it and sets a
 * flag so the next Update rebinds the texture. GetTerrainHeight and GetTerrainNormal sample the
 * CPU heights in grid coordinates.
 */
namespace BravoRa.Engine.GameObjects {
    // Namespaces
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using BravoRa.Stream;
    using BravoRa.Engine.Init;
    using BravoRa.Engine.Globals;
    using Enums_Engine = BravoRa.Engine.Globals.Enums_Engine;
    using BravoRa.Engine.ObjectLib;
    using ShaderParameters = BravoRa.Stream.ShaderParameters;

    /// <summary>
    /// Load has to run before any draw, update or query method, because it fills the texture list,
    /// the models and the heightData and vertices arrays that those methods index.
    /// </summary>
    public class Terrain : GameObject {
        #region Variables
        // Public
        public Microsoft.Xna.Framework.Graphics.Texture2D heightMapTexture;
        /// <summary>
        /// Vector4 texture the size of the heightmap. CreateTerrainAndNormalMap hands it to the
        /// normal generator and then reads it back into normalData.
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.Texture2D normalMapTexture;
        /// <summary>
        /// After Load these hold world heights rather than the raw attributes: the attribute is
        /// multiplied by the heightmap width and the terrain scale factor. A stored value of 0 maps
        /// to terrainScaleMinY and a value of 1 maps to terrainScaleMaxY.
        /// </summary>
        public float terrainScaleMinY;
        public float terrainScaleMaxY;
        // Private
        private VertexPositionNormal[] vertices;
        /// <summary>
        /// RGBA material colours, passed to the shader on every draw call.
        /// </summary>
        private float[] materialDiffuse = { 0.5f, 0.5f, 0.5f, 1.0f };
        private float[] materialSpecular = { 0.1f, 0.1f, 0.1f, 1.0f };
        /// <summary>
        /// Equals terrainScaleMaxY minus terrainScaleMinY. The vertex build, ModifyTerrain and
        /// GetTerrainHeight all use the same map from a stored value v to a world height: v times
        /// this scale plus terrainScaleMinY.
        /// </summary>
        private float terrainHeightScale;
        private string heightMapFile;
        private string normalMapFile;
        /// <summary>
        /// Per-texel normals read back from normalMapTexture, in the same index layout as
        /// heightData.
        /// </summary>
        private Vector4[] normalData;
        /// <summary>
        /// CPU copy of the N by N heightmap texels, indexed as z + x * N: the inner index is world
        /// Z and the outer index is world X. Only the X component is read as a height, but
        /// ModifyTerrain writes all four components.
        /// </summary>
        private Vector4[] heightData;
        /// <summary>
        /// ModifyTerrain sets this flag and Update clears it, so several edits between two updates
        /// cause only one rebind.
        /// </summary>
        private bool terrainChanged = false;
        /// <summary>
        /// Grid step that TileMap snaps the instanced grid origin to, so the tiles only shift after
        /// the viewer has crossed that many cells.
        /// </summary>
        private int terrainClippingRate;
        private TerrainNormalStuff terrainNormalGen;
        public float playerSurfaceTension = 2000;
        public float propSurfaceTension = 200;
        public float particleSurfaceTension = 600;
        /// <summary>
        /// Cap on the stored heightmap value, not on world units, applied in ModifyTerrain. With a
        /// scale of 614.4 and a minimum of -204.8, the cap corresponds to a world height of 3 *
        /// 614.4 - 204.8 = 1638.4.
        /// </summary>
        private float MaxHeight = 3.0f;
        private float MinHeight = -1.5f;
        /// <summary>
        /// Width of one instanced tile in grid cells. TileMap divides N by it and steps the tile
        /// origins by it.
        /// </summary>
        private int modelScale = 32;
        #endregion // Variables

        #region Constructor
        /// <summary>
        /// Sets up the physics mass and picks the draw path from the global instancing and
        /// bump-mapping settings. The draw object configured here is later filled in by Load and
        /// the Draw methods.
        /// </summary>
        public Terrain(Load gameObjectLoader) : base(gameObjectLoader) {

            mass.objectType = Enums_Engine.ObjectType.TERRAIN;
            // The mass record points back to this terrain object.
            mass.gameObjectPointer = this;
            mass.mass = 1.0f;
            mass.staticFrictionCoefficient = 0.6f;

            draw = new Draw();
            if (Statics_Engine.TerrainSettings.terrainInstanced == true) {
                draw.drawMethod = Enums_Stream.DrawMethod.Terrain_Draw;
                if (Statics_Engine.SystemSettings.enableTerrainBumpMapping == true) {
                    draw.technique = "TerrainInstanced";
                } else {
                    draw.technique = "TerrainNoBumpsInstanced";
                }
                draw.vertexDeclaration = new VertexDeclaration(Statics_Stream.RenderSettings.graphics.GraphicsDevice, draw.FBTDElements);
                // 64 slots are exactly the 8 by 8 tiles that TileMap writes. Changing TileMap's
                // loop bounds requires resizing this array and the one allocated for AI vision.
                draw.instanceDataFBTD = new VertexFogBinormalTangentDepth[64];
                // The instance vertex buffer is sized to the instance count and is write-only.
                draw.vertexBuffer = new VertexBuffer(Statics_Stream.RenderSettings.graphics.GraphicsDevice, typeof(VertexFogBinormalTangentDepth), draw.instanceDataFBTD.Length, BufferUsage.WriteOnly);
            } else {
                draw.drawMethod = Enums_Stream.DrawMethod.BasicGameObject_Draw;
                if (Statics_Engine.SystemSettings.enableTerrainBumpMapping == true) {
                    draw.technique = "TerrainShaderMain";
                } else {
                    draw.technique = "TerrainNoBumpsShaderMain";
                }
            }
            // The AI vision draw always uses the Terrain_Draw method and instance data, whatever
            // the instancing setting is.
            drawAIVision = new Draw(Enums_Stream.DrawMethod.Terrain_Draw, "AI_Vision_TerrainShaderMain");
            drawAIVision.vertexDeclaration = new VertexDeclaration(Statics_Stream.RenderSettings.graphics.GraphicsDevice, drawAIVision.FBTDElements);
            drawAIVision.instanceDataFBTD = new VertexFogBinormalTangentDepth[64];
        }
        #endregion // Constructor

        #region Methods

        //--------------------------------
        // Load
        //--------------------------------
        public override bool Load(ObjectLibrary objectLibrary) {
            name = load.node.Attributes["name"].Value;
            heightMapFile = load.node.Attributes["heightmap"].Value;
            
            // The heightmap is loaded first because its width drives the scale calculations below
            // and every later step reads it.
            heightMapTexture = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(heightMapFile);
            ShaderParameters.DrawFX.heightMapTexture.SetValue(heightMapTexture);

            terrainScaleMinY = float.Parse(load.node.Attributes["terrainMinScaleY"].Value);
            terrainScaleMaxY = float.Parse(load.node.Attributes["terrainMaxScaleY"].Value);

            // Worked example: width 512, scale factor 4 and attributes -0.1 and 0.2 give -204.8
            // and 409.6 as the world minimum and maximum heights.
            terrainScaleMinY *= (heightMapTexture.Width * Statics_Engine.TerrainSettings.terrainScaleFactor);
            terrainScaleMaxY *= (heightMapTexture.Width * Statics_Engine.TerrainSettings.terrainScaleFactor);
            
            ShaderParameters.DrawFX.worldMinY.SetValue(terrainScaleMinY);
            ShaderParameters.DrawFX.worldMaxY.SetValue(terrainScaleMaxY);

            // Continuing the example, the scale is 614.4, so a stored value of 0.5 becomes the
            // world height 0.5 * 614.4 - 204.8 = 102.4.
            terrainHeightScale = terrainScaleMaxY - terrainScaleMinY;
            ShaderParameters.TerrainNormalFX.terrainHeightScale.SetValue(terrainHeightScale);
            ShaderParameters.TerrainNormalFX.terrainScaleMinY.SetValue(terrainScaleMinY);
            // For a 512-wide map this sends 1/512.
            ShaderParameters.TerrainNormalFX.invMapWidth.SetValue(1.0f / (float)heightMapTexture.Width);
            terrainClippingRate = int.Parse(load.node.Attributes["TerrainClippingRate"].Value);
            mass.dynamicFrictionCoefficient = Statics_Engine.LevelSettings.TERRAIN_FRICTION;
            ShaderParameters.DrawFX.terrainScaleFactor.SetValue(Statics_Engine.TerrainSettings.terrainScaleFactor);           
            
            // The nine textures are added in a fixed order that the draw methods rely on by index:
            // 0 to 3 are the low, mid, high and slope colours, 4 to 7 are the matching bump maps,
            // and 8 is the terrain-mod texture. Clearing first stops a second Load from appending
            // after the old entries.
            draw.textureList.Clear();
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureLow"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureMid"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureHigh"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureSlope"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureBumpLow"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureBumpMid"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureBumpHigh"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureBumpSlope"].Value));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(load.node.Attributes["textureTerrainMod"].Value));
            
            // Index 8 is the textureTerrainMod entry added last above.
            ShaderParameters.DrawFX.terrainModTexture.SetValue(draw.textureList[8]);

            // The model choice follows the same setting that the constructor used to pick the draw
            // method.
            if (Statics_Engine.TerrainSettings.terrainInstanced) {
                draw.model = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/_models/Terrain_Instanced");
            } else {
                draw.model = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/_models/TerrainMesh2");
            }
            // Every mesh part gets the shared DrawFX effect, so the parameters set on DrawFX
            // elsewhere in this class apply when these models render.
            foreach (ModelMesh aMesh in draw.model.Meshes) {
                for (int i = 0; i < aMesh.MeshParts.Count; i++) {
                    aMesh.MeshParts[i].Effect = ShaderParameters.DrawFX.effect;
                }
            }

            drawAIVision.model = Statics_Engine.SystemSettings.content.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/_models/Terrain_Instanced_AIVision");
            foreach (ModelMesh aMesh in drawAIVision.model.Meshes) {
                for (int i = 0; i < aMesh.MeshParts.Count; i++) {
                    aMesh.MeshParts[i].Effect = ShaderParameters.DrawFX.effect;
                }
            }
            // This call has to come last, because it needs heightMapTexture, terrainHeightScale
            // and terrainScaleMinY to be set already.
            CreateTerrainAndNormalMap();

            return true;
        }
        //----------------------------------
        // CreateTerrainAndNormalMap
        //----------------------------------
        private void CreateTerrainAndNormalMap() {
            terrainNormalGen = new TerrainNormalStuff(heightMapTexture.Width, heightMapTexture.Height);
            normalMapTexture = new Texture2D(Statics_Stream.RenderSettings.graphics.GraphicsDevice,
                                                heightMapTexture.Width, heightMapTexture.Height,
                                                1, TextureUsage.None, SurfaceFormat.Vector4);

            // N is the texture height, and all the arrays below are N by N, so the map is handled
            // as square.
            Statics_Engine.TerrainSettings.vertexMapSize = heightMapTexture.Height;
            ShaderParameters.DrawFX.terrainMapSize.SetValue(Statics_Engine.TerrainSettings.vertexMapSize);
            // The world extent of the map: with N 512 and factor 4 both this value and
            // collisionMapSize are 2048.
            ShaderParameters.DrawFX.mapSizeXScaleFactor.SetValue(Statics_Engine.TerrainSettings.terrainScaleFactor * Statics_Engine.TerrainSettings.vertexMapSize);

            Statics_Engine.TerrainSettings.collisionMapSize = Statics_Engine.TerrainSettings.vertexMapSize * Statics_Engine.TerrainSettings.terrainScaleFactor;

            int arrayPos = 0;
            float normalHTMapSizeInv = 1.0f / (float)Statics_Engine.TerrainSettings.vertexMapSize;

            heightData = new Vector4[Statics_Engine.TerrainSettings.vertexMapSize * Statics_Engine.TerrainSettings.vertexMapSize];
            heightMapTexture.GetData<Vector4>(heightData, 0, Statics_Engine.TerrainSettings.vertexMapSize * Statics_Engine.TerrainSettings.vertexMapSize);

            // The generator receives both textures, and the normal map is then read back into
            // normalData.
            terrainNormalGen.GenerateTerrainNormals(ref normalMapTexture, heightMapTexture);
            normalData = new Vector4[Statics_Engine.TerrainSettings.vertexMapSize * Statics_Engine.TerrainSettings.vertexMapSize];
            normalMapTexture.GetData<Vector4>(normalData);

            float height;
            vertices = new VertexPositionNormal[Statics_Engine.TerrainSettings.vertexMapSize * Statics_Engine.TerrainSettings.vertexMapSize];

            // arrayPos advances in the same order as x + y * N, so it always equals that index.
            // Each vertex stores the outer index y as Position.X and the inner index x as
            // Position.Z. For example, with N 512, index 515 is y 1 and x 3, which gives Position
            // (1, h, 3).
            for (int y = 0; y < Statics_Engine.TerrainSettings.vertexMapSize; y++) {
                for (int x = 0; x < Statics_Engine.TerrainSettings.vertexMapSize; x++) {
                    // A heightmap value of 0.5 with scale 614.4 and minimum -204.8 gives 102.4.
                    height = (heightData[arrayPos].X * terrainHeightScale) + terrainScaleMinY;
                    vertices[x + (y * Statics_Engine.TerrainSettings.vertexMapSize)].Position = new Vector3((float)y, height, (float)x);
                    // The W component of the generated normal is dropped.
                    vertices[x + (y * Statics_Engine.TerrainSettings.vertexMapSize)].Normal = new Vector3(normalData[arrayPos].X, normalData[arrayPos].Y, normalData[arrayPos].Z);
                    arrayPos++;
                }
            }
        }
        //---------------------------------------
        // Update
        //---------------------------------------
        public override void Update(ref ObjectLibrary objectLibrary) {
            // After an edit, the modified heightmap texture is bound to the shader again, once.
            if (terrainChanged) {
                terrainChanged = false;
                ShaderParameters.DrawFX.heightMapTexture.SetValue(heightMapTexture);
            }
        }
        //---------------------------------------
        // DrawLevelSelectionScreen
        //---------------------------------------
        public void DrawLevelSelectionScreen() {
            // Row-vector order applies here: scale first, then translate by (-255, 0, 255), then
            // rotate a quarter turn about Y. The method sets the shader parameters directly and
            // returns nothing. It binds only the first two colour and bump textures, disables
            // terrain modification and puts the player position at the origin.
            Matrix WorldSpace = Matrix.CreateScale(new Vector3((float)Statics_Engine.TerrainSettings.terrainScaleFactor, 1.0f, (float)Statics_Engine.TerrainSettings.terrainScaleFactor)) *
                                Matrix.CreateTranslation(new Vector3(-255, 0, 255)) *
                                Matrix.CreateRotationY(MathHelper.PiOver2 * -1.0f);
            ShaderParameters.DrawFX.World.SetValue(WorldSpace);
            ShaderParameters.DrawFX.shininess.SetValue(7000f);
            ShaderParameters.DrawFX.materialDiffuse.SetValue(materialDiffuse);
            ShaderParameters.DrawFX.materialSpecular.SetValue(materialSpecular);
            ShaderParameters.DrawFX.modelTexture1.SetValue(draw.textureList[0]);
            ShaderParameters.DrawFX.modelTexture2.SetValue(draw.textureList[1]);
            ShaderParameters.DrawFX.bumpTexture1.SetValue(draw.textureList[4]);
            ShaderParameters.DrawFX.bumpTexture2.SetValue(draw.textureList[5]);
            ShaderParameters.DrawFX.terrainModEnabled.SetValue(false);
            ShaderParameters.DrawFX.playerPosition.SetValue(Vector3.Zero);
        }
        //--------------------------------
        // Draw
        //--------------------------------
        public override Draw Draw() {
            // The instancing setting is read again on every call, while the draw object itself was
            // configured in the constructor from the same setting.
            if (Statics_Engine.TerrainSettings.terrainInstanced) {
                return DrawInstanced();
            } else {
                return DrawSimple();
            }
        }
        //--------------------------------
        // DrawSimple
        //--------------------------------
        private Draw DrawSimple() {
            // The player position is converted to grid units, offset by 255 and snapped toward
            // zero to a multiple of 4. Example with factor 4: X 1200 gives 300 - 255 = 45, then 45
            // / 4 = 11.25 truncates to 11, and 11 * 4 = 44. X 800 gives -55, which truncates to
            // -13 and then -52.
            int xPos = (int)((Statics_Engine.PlayerSettings.playerPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor - 255.0f) / 4);
            int zPos = (int)((Statics_Engine.PlayerSettings.playerPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor - 255.0f) / 4);
            xPos *= 4;
            zPos *= 4;
            // Rotation comes first, then translation, then scale. The grid offset is therefore
            // scaled as well: 44 grid units times factor 4 is a world shift of 176.
            draw.matrix = Matrix.CreateRotationY(MathHelper.PiOver2 * -1.0f) *
                        Matrix.CreateTranslation(new Vector3(xPos, 0, zPos)) * 
                        Matrix.CreateScale(new Vector3((float)Statics_Engine.TerrainSettings.terrainScaleFactor, 1.0f, (float)Statics_Engine.TerrainSettings.terrainScaleFactor));
            ShaderParameters.DrawFX.shininess.SetValue(7000f);
            ShaderParameters.DrawFX.materialDiffuse.SetValue(materialDiffuse);
            ShaderParameters.DrawFX.materialSpecular.SetValue(materialSpecular);
            ShaderParameters.DrawFX.modelTexture1.SetValue(draw.textureList[0]);
            ShaderParameters.DrawFX.modelTexture2.SetValue(draw.textureList[1]);
            ShaderParameters.DrawFX.modelTexture3.SetValue(draw.textureList[2]);
            ShaderParameters.DrawFX.modelTexture4.SetValue(draw.textureList[3]);
            ShaderParameters.DrawFX.bumpTexture1.SetValue(draw.textureList[4]);
            ShaderParameters.DrawFX.bumpTexture2.SetValue(draw.textureList[5]);
            ShaderParameters.DrawFX.bumpTexture3.SetValue(draw.textureList[6]);
            ShaderParameters.DrawFX.bumpTexture4.SetValue(draw.textureList[7]);
            ShaderParameters.DrawFX.terrainModEnabled.SetValue(Statics_Engine.TerrainSettings.terrainModEnabled);
            ShaderParameters.DrawFX.PlaneRayIntersectionPoint.SetValue(Statics_Engine.TerrainSettings.terrainLookAtPoint);
            // The edit range is widened by one cell and converted to world units: a range of 5
            // with factor 4 sends 24.
            ShaderParameters.DrawFX.TerrainModRange.SetValue((Statics_Engine.TerrainSettings.terrainModRange + 1.0f) * Statics_Engine.TerrainSettings.terrainScaleFactor);
            return draw;
        }
        //--------------------------------
        // DrawInstanced
        //--------------------------------
        private Draw DrawInstanced() {
            // Fills the main instance array around the player, then sets the same parameters as
            // DrawSimple. No world matrix is set on this path; each instance carries its own.
            TileMap(Statics_Engine.PlayerSettings.playerPosition, draw.instanceDataFBTD);
            ShaderParameters.DrawFX.shininess.SetValue(7000f);
            ShaderParameters.DrawFX.materialDiffuse.SetValue(materialDiffuse);
            ShaderParameters.DrawFX.materialSpecular.SetValue(materialSpecular);
            ShaderParameters.DrawFX.modelTexture1.SetValue(draw.textureList[0]);
            ShaderParameters.DrawFX.modelTexture2.SetValue(draw.textureList[1]);
            ShaderParameters.DrawFX.modelTexture3.SetValue(draw.textureList[2]);
            ShaderParameters.DrawFX.modelTexture4.SetValue(draw.textureList[3]);
            ShaderParameters.DrawFX.bumpTexture1.SetValue(draw.textureList[4]);
            ShaderParameters.DrawFX.bumpTexture2.SetValue(draw.textureList[5]);
            ShaderParameters.DrawFX.bumpTexture3.SetValue(draw.textureList[6]);
            ShaderParameters.DrawFX.bumpTexture4.SetValue(draw.textureList[7]);
            ShaderParameters.DrawFX.terrainModEnabled.SetValue(Statics_Engine.TerrainSettings.terrainModEnabled);
            ShaderParameters.DrawFX.PlaneRayIntersectionPoint.SetValue(Statics_Engine.TerrainSettings.terrainLookAtPoint);
            ShaderParameters.DrawFX.TerrainModRange.SetValue((Statics_Engine.TerrainSettings.terrainModRange + 1.0f) * Statics_Engine.TerrainSettings.terrainScaleFactor);
            return draw;
        }
        //--------------------------------
        // DrawAIVision
        //--------------------------------
        public void DrawAIVision(Vector3 currentAIPosition) {
            // Only fills the AI vision instance array around the given position. It sets no shader
            // parameters and returns nothing.
            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            // Tile Terrain Instances
            TileMap(currentAIPosition, drawAIVision.instanceDataFBTD);
        }
        //--------------------------------
        // TileMap
        //--------------------------------
        private void TileMap(Vector3 playerPosition, VertexFogBinormalTangentDepth[] instanceDataFBTD) {
            // Get Player Position
            int xPos = (int)((playerPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor - Statics_Engine.TerrainSettings.vertexMapSize) / terrainClippingRate);
            // Unlike DrawSimple, both offsets subtract N rather than 255, then snap toward zero to
            // a multiple of terrainClippingRate. Example with N 512, factor 4 and rate 16: X 2500
            // gives 625 - 512 = 113, which becomes 7 and then 112.
            int zPos = (int)((playerPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor - Statics_Engine.TerrainSettings.vertexMapSize) / terrainClippingRate);

            // Multiplied by modelScale below, this gives back the terrain scale factor, so every
            // tile is scaled by that factor on X and Z.
            float intervalGridPartition = Statics_Engine.TerrainSettings.terrainScaleFactor / (float)modelScale;

            xPos *= terrainClippingRate;
            zPos *= terrainClippingRate;

            Matrix matrix;
            // Each loop runs from N / modelScale - 4 up to N / modelScale + 4 exclusive, which is
            // 8 values. That gives 64 instances and i runs from 0 to 63, matching the array
            // length. With N 512 and modelScale 32, y runs from 12 to 19, so ty runs from 384 to
            // 608 in steps of 32, plus xPos.
            for (int y = (Statics_Engine.TerrainSettings.vertexMapSize / modelScale) - 4, i = 0; y < ((Statics_Engine.TerrainSettings.vertexMapSize / modelScale) + 4); y++) {
                int ty = y * modelScale + xPos;
                for (int x = (Statics_Engine.TerrainSettings.vertexMapSize / modelScale) - 4; x < ((Statics_Engine.TerrainSettings.vertexMapSize / modelScale) + 4); x++) {
                    int tx = x * modelScale + zPos;
                    // Translation comes before scale, so a tile's world X is ty times the factor.
                    // ty, built from the X offset, goes to X and tx goes to Z.
                    matrix = Matrix.CreateTranslation(new Vector3(ty, 0, tx)) * Matrix.CreateScale(new Vector3(modelScale * intervalGridPartition, 1, modelScale * intervalGridPartition));
                    // The four rows of the tile's world matrix are packed, one row per field, into
                    // the four Vector4 fields of the instance vertex.
                    instanceDataFBTD[i].Fog = new Vector4(matrix.M11, matrix.M12, matrix.M13, matrix.M14);
                    instanceDataFBTD[i].Binormal = new Vector4(matrix.M21, matrix.M22, matrix.M23, matrix.M24);
                    instanceDataFBTD[i].Tangent = new Vector4(matrix.M31, matrix.M32, matrix.M33, matrix.M34);
                    instanceDataFBTD[i].Depth = new Vector4(matrix.M41, matrix.M42, matrix.M43, matrix.M44);
                    i++;
                }
            }
        }
        //--------------------------------
        // ModifyTerrain
        //--------------------------------
        public void ModifyTerrain(float modFactor, Vector3 lookAtPoint, int manhattanRadius, Enums_Engine.TerrainModType type) {
            // Get Radius Coordinates
            int startX, endX, startZ, endZ;
            // The brush box is in grid coordinates: lookAtPoint is truncated and used directly as
            // grid indices. A radius of 2 gives a 5 by 5 block before clamping.
            startX = (int)lookAtPoint.X - manhattanRadius;
            endX = (int)lookAtPoint.X + manhattanRadius;
            startZ = (int)lookAtPoint.Z - manhattanRadius;
            endZ = (int)lookAtPoint.Z + manhattanRadius;

            
            // The box is clamped to the grid. Example with N 512: a centre X of 510 with radius 5
            // gives 505 to 515, and the end becomes 510. A centre of 2 gives -3 to 7, and the
            // start becomes 0.
            if (endX >= Statics_Engine.TerrainSettings.vertexMapSize) {
                endX = Statics_Engine.TerrainSettings.vertexMapSize - 2;
            }
            if (startX < 0) {
                startX = 0;
            }
            if (endZ >= Statics_Engine.TerrainSettings.vertexMapSize) {
                endZ = Statics_Engine.TerrainSettings.vertexMapSize - 2;
            }
            if (startZ < 0) {
                startZ = 0;
            }

            // Create a rectangle so that we know where the brush area is
            Rectangle rectangleRegion = new Rectangle(startZ, startX, endZ - startZ + 1, endX - startX + 1);
            // Heights are collected row by row, with X outer and Z inner. That matches the
            // rectangle, whose left edge is startZ and top edge is startX, so the upload lands in
            // place.
            List<Vector4> heights = new List<Vector4>();

            // Modify Heights
            for (int y = startX; y <= endX; y++) {
                for (int x = startZ; x <= endZ; x++) {
                    // Before the heights change, normals are zeroed on rows startX and endX - 1
                    // and on columns startZ and endZ - 1, so that fresh face normals can be
                    // accumulated there.
                    if (y == startX || y == endX - 1 || x == startZ || x == endZ - 1) {
                        vertices[(x + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Normal = new Vector3();
                    }
                    if (type == Enums_Engine.TerrainModType.ADDITIVE) {
                        // Adds modFactor / 25.5 to all four components; a modFactor of 5.1 adds
                        // 0.2, and a negative value lowers the terrain. Any type other than
                        // ADDITIVE or EQUALTO leaves the value unchanged, but it is still capped,
                        // collected and uploaded.
                        heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)] += new Vector4(modFactor / 25.5f);
                    }
                    if (type == Enums_Engine.TerrainModType.EQUALTO) {
                        heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)] = new Vector4(modFactor / 25.5f);
                    }
                    // Each component is capped at MaxHeight from above only. No lower bound is
                    // applied here.
                    if (heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)].X > MaxHeight) {
                        heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)].X = MaxHeight;
                    }
                    if (heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)].Y > MaxHeight) {
                        heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)].Y = MaxHeight;
                    }
                    if (heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)].Z > MaxHeight) {
                        heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)].Z = MaxHeight;
                    }
                    if (heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)].W > MaxHeight) {
                        heightData[(x + y * Statics_Engine.TerrainSettings.vertexMapSize)].W = MaxHeight;
                    }
                    heights.Add(heightData[((x) + (y * Statics_Engine.TerrainSettings.vertexMapSize))]);

                    // The vertex at (x, y) takes the new height written to heightData there.
                    vertices[(x + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Position.Y = (heights[heights.Count - 1].X * terrainHeightScale) + terrainScaleMinY;
                }
            }
            // If the box is empty, for example when the centre lies past the map edge so startX
            // exceeds endX, nothing was collected and no upload happens.
            if (heights.Count > 0) {
                Vector4[] modifiedHeights = new Vector4[heights.Count];
                heights.CopyTo(modifiedHeights);
                heights.Clear();
                try {
                    // The block is written with the Discard option. An exception here is dropped:
                    // heightData and vertices keep the new heights while the texture may keep the
                    // old ones, and terrainChanged is still set below.
                    heightMapTexture.SetData<Vector4>(0, rectangleRegion, modifiedHeights, 0, modifiedHeights.Length, SetDataOptions.Discard);
                } catch (Exception) {
                }
            }

            // Calculate Normals Surrounding Sampled Area
            startX -= 1;
            // The box grows by one cell so that normals just outside the edited block are rebuilt
            // too, and it is clamped again in the same way.
            endX += 1;
            startZ -= 1;
            endZ += 1;

            if (endX >= Statics_Engine.TerrainSettings.vertexMapSize) {
                endX = Statics_Engine.TerrainSettings.vertexMapSize - 2;
            }
            if (startX < 0) {
                startX = 0;
            }
            if (endZ >= Statics_Engine.TerrainSettings.vertexMapSize) {
                endZ = Statics_Engine.TerrainSettings.vertexMapSize - 2;
            }
            if (startZ < 0) {
                startZ = 0;
            }
            // The strict upper bounds keep the neighbours at x + 1 and y + 1 inside the grid. Only
            // cells on the ring of the grown box get face normals, two triangles per cell.
            for (int y = startX; y < endX; y++) {
                for (int x = startZ; x < endZ; x++) {
                    if (y == startX || y == endX - 1 || x == startZ || x == endZ - 1) {
                        // First triangle: corners (x, y), (x + 1, y) and (x + 1, y + 1). The
                        // normalized cross product of vecB and vecA is added to each of those
                        // three vertices.
                        Vector3 vecA = vertices[((x + 1) + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Position - vertices[((x) + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Position;
                        Vector3 vecB = vertices[(x + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Position - vertices[((x + 1) + ((y + 1) * Statics_Engine.TerrainSettings.vertexMapSize))].Position;
                        Vector3 faceNormal = Vector3.Cross(vecB, vecA);
                        faceNormal.Normalize();

                        vertices[(x + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Normal += faceNormal;
                        vertices[((x + 1) + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Normal += faceNormal;
                        vertices[((x + 1) + ((y + 1) * Statics_Engine.TerrainSettings.vertexMapSize))].Normal += faceNormal;

                        // Second triangle: corners (x, y), (x, y + 1) and (x + 1, y + 1), handled
                        // the same way.
                        vecA = vertices[(x + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Position - vertices[(x + ((y + 1) * Statics_Engine.TerrainSettings.vertexMapSize))].Position;
                        vecB = vertices[(x + ((y + 1) * Statics_Engine.TerrainSettings.vertexMapSize))].Position - vertices[((x + 1) + ((y + 1) * Statics_Engine.TerrainSettings.vertexMapSize))].Position;
                        faceNormal = Vector3.Cross(vecB, vecA);
                        faceNormal.Normalize();

                        vertices[(x + ((y + 1) * Statics_Engine.TerrainSettings.vertexMapSize))].Normal += faceNormal;
                        vertices[(x + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Normal += faceNormal;
                        vertices[((x + 1) + ((y + 1) * Statics_Engine.TerrainSettings.vertexMapSize))].Normal += faceNormal;
                    }
                }
            }
            // Normalize
            for (int y = startX; y <= endX; y++) {
                for (int x = startZ; x <= endZ; x++) {
                    if (y == startX || y == endX - 1 || x == startZ || x == endZ - 1) {
                        vertices[(x + (y * Statics_Engine.TerrainSettings.vertexMapSize))].Normal.Normalize();
                    }
                }
            }
            
            // Tells the next Update to rebind the edited heightmap to the shader.
            terrainChanged = true;
        }
        //--------------------------
        // GetTerrainNormal
        //--------------------------
        public Vector3 GetTerrainNormal(float x, float z, Vector3 velocity) {
            // x and z are grid coordinates, the same as in GetTerrainHeight.
            int x1 = (int)x;
            int z1 = (int)z;
            int x2 = 0;
            int z2 = 0;

            // A zero velocity normalizes to NaN components. Every comparison with NaN below is
            // false, so that case takes the positive-direction branches.
            velocity.Normalize();

            // Get Next Best Point
            if (velocity.X < 0.0f) {
                // On each axis, x1 is the neighbour in the direction of travel and x2 the one
                // behind, each clamped to the range 0 to N - 1. Example: x 10.6 moving toward +X
                // gives x1 11 and x2 9.
                if (x > 0.0f) {
                    x1 = (int)(x - 1.0f);
                } else {
                    x1 = 0;
                }
                if (x < Statics_Engine.TerrainSettings.vertexMapSize - 1) {
                    x2 = (int)(x + 1.0f);
                } else {
                    x2 = Statics_Engine.TerrainSettings.vertexMapSize - 1;
                }
            } else {
                if (x < Statics_Engine.TerrainSettings.vertexMapSize - 1) {
                    x1 = (int)(x + 1.0f);
                } else {
                    x1 = Statics_Engine.TerrainSettings.vertexMapSize - 1;
                }
                if (x > 0.0f) {
                    x2 = (int)(x - 1.0f);
                } else {
                    x2 = 0;
                }
            }

            // The same choice for Z: z1 lies ahead along Z and z2 behind.
            if (velocity.Z < 0.0f) {
                if (z > 0.0f) {
                    z1 = (int)(z - 1.0f);
                } else {
                    z1 = 0;
                }
                if (z < Statics_Engine.TerrainSettings.vertexMapSize - 1) {
                    z2 = (int)(z + 1.0f);
                } else {
                    z2 = Statics_Engine.TerrainSettings.vertexMapSize - 1;
                }
            } else {
                if (z < Statics_Engine.TerrainSettings.vertexMapSize - 1) {
                    z1 = (int)(z + 1.0f);
                } else {
                    z1 = Statics_Engine.TerrainSettings.vertexMapSize - 1;
                }
                if (z > 0.0f) {
                    z2 = (int)(z - 1.0f);
                } else {
                    z2 = 0;
                }
            }


            // pos1 and pos2 are opposite corners, ahead and behind. pos3 is whichever of the other
            // two corners is higher. The coordinates are integers, so GetTerrainHeight returns
            // exact node heights in world units.
            Vector3 pos1 = new Vector3(x1, GetTerrainHeight(x1, z1), z1);
            Vector3 pos2 = new Vector3(x2, GetTerrainHeight(x2, z2), z2);
            Vector3 pos3;
            if (GetTerrainHeight(x1, z2) > GetTerrainHeight(x2, z1)) {
                pos3 = new Vector3(x1, GetTerrainHeight(x1, z2), z2);
            } else {
                pos3 = new Vector3(x2, GetTerrainHeight(x2, z1), z1);
            }

            Vector3 v2 = pos2 - pos1;
            Vector3 v1 = pos3 - pos1;

            // If the points are collinear or coincide, the cross product is zero and normalizing
            // it gives NaN, so the method then returns a zero vector.
            Vector3 v3 = Vector3.Cross(v2, v1);
            v3.Normalize();

            if (float.IsNaN(v3.X) || float.IsNaN(v3.Y) || float.IsNaN(v3.Z)) {
                v3 = Vector3.Zero;
            }

            // The normal is flipped if needed so it always points upward.
            if (v3.Y < 0.0f) {
                v3 = -v3;
            }
            return v3;
        }
        //--------------------------
        // GetTerrainHeight
        //--------------------------
        // Based on Terrain Grid Space
        public float GetTerrainHeight(float x, float z) {
            // Only the far neighbour is clamped, to N - 1, so x and z must lie between 0 and N -
            // 1. Example: x 10.25 and z 3.5 give x1 10, x2 11, z1 3, z2 4, an X fraction of 0.25
            // and a Z fraction of 0.5.
            int x1 = (int)x;
            int z1 = (int)z;
            int x2 = Statics_Engine.TerrainSettings.vertexMapSize - 1;
            int z2 = Statics_Engine.TerrainSettings.vertexMapSize - 1;

            if (x < x2) {
                x2 = (int)(x + 1.0f);
            }
            if (z < z2) {
                z2 = (int)(z + 1.0f);
            }
            float xDist = x - x1;
            float zDist = z - z1;

            // The two lerps run along X on the cell's edges at z1 and at z2; the Z fraction then
            // blends them, so all four corners count.
            float firstHeight = MathHelper.Lerp(heightData[z1 + (x1 * Statics_Engine.TerrainSettings.vertexMapSize)].X, heightData[z1 + (x2 * Statics_Engine.TerrainSettings.vertexMapSize)].X, xDist);
            float secondHeight = MathHelper.Lerp(heightData[z2 + (x1 * Statics_Engine.TerrainSettings.vertexMapSize)].X, heightData[z2 + (x2 * Statics_Engine.TerrainSettings.vertexMapSize)].X, xDist);

            // The blended stored value is mapped to a world height with the same scale and minimum
            // that the vertices use.
            float height = (MathHelper.Lerp(firstHeight, secondHeight, zDist) * terrainHeightScale) + terrainScaleMinY;

            return height;
        }
        #endregion // Methods
    }
}
