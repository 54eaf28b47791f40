using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Init;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Physics;
using BravoRa.Game.GameObjects;
using BravoRa.Stream;
using BravoRa.Stream.PhysicsGpu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace BravoRa.Tests
{
    // Renderer (004) through the device stand-in (J15): a frame of Renderer.Draw, the camera, AI vision,
    // a GPU physics variable, the terrain normal pass, shots' draw records, the GPU object list.
    public class RenderTests
    {
        // The device and shaders as BravoRaEngine sets them up, with a back buffer of the given size.
        static ContentManager NewDevice(int width, int height)
        {
            Statics_Stream.RenderSettings.graphics = new Nuclex.GraphicsDeviceManager(width, height);
            GameServiceContainer services = new GameServiceContainer();
            services.AddService(typeof(IGraphicsDeviceService), Statics_Stream.RenderSettings.graphics);
            ContentManager content = new ContentManager(services);
            new ShaderParameters(content);
            return content;
        }

        // A record of one mesh with one part, its own effect, as a loaded model would give.
        static Draw Record(Enums_Stream.DrawMethod method, string technique, ContentManager content)
        {
            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            ModelBone root = new ModelBone("root", 0, Matrix.Identity, null);
            ModelMeshPart part = new ModelMeshPart { Effect = new Effect(device, new byte[0], CompilerOptions.None, null), NumVertices = 4, PrimitiveCount = 2 };
            ModelMesh mesh = new ModelMesh("mesh", root, new VertexBuffer(device, 128, BufferUsage.WriteOnly),
                new IndexBuffer(device, typeof(short), 6, BufferUsage.WriteOnly), new[] { part });
            Draw draw = new Draw(method, technique);
            draw.model = new Model(new[] { root }, new[] { mesh });
            draw.matrix = Matrix.CreateTranslation(1, 2, 3);
            draw.textureList.Add(content.Load<Texture2D>("Content/_textures/model"));
            draw.textureList.Add(content.Load<Texture2D>("Content/_textures/bump"));
            return draw;
        }

        static string TechniqueDrawn(Draw draw) => draw.model.Meshes[0].MeshParts[0].Effect.CurrentTechnique.Name;

        [Fact]
        public void FrameDrawsEachRecordTheSceneQuadAndTheHud()
        {
            ContentManager content = NewDevice(640, 480);
            Statics_Stream.RenderSettings.cameraList = new List<Camera>();
            Statics_Stream.RenderSettings.zoomEnabled = false;
            Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH = Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT = 800;
            Renderer.ResetViewports(1);
            Renderer renderer = new Renderer(content);

            Draw terrain = Record(Enums_Stream.DrawMethod.Terrain_Draw, "TerrainInstanced", content);
            terrain.vertexDeclaration = new VertexDeclaration(Statics_Stream.RenderSettings.graphics.GraphicsDevice, terrain.FBTDElements);
            terrain.instanceDataFBTD = new VertexFogBinormalTangentDepth[3];
            Draw basic = Record(Enums_Stream.DrawMethod.BasicGameObject_Draw, "BasicLightingShaderMain", content);
            Draw billboard = Record(Enums_Stream.DrawMethod.BillBoards_Draw, "Particle", content);
            List<int> hudCalls = new List<int>();
            renderer.drawObjectLibrary = camera => new List<Draw> { terrain, null, basic };
            renderer.drawSprites = player => new List<Draw> { billboard };
            renderer.drawHUD = (player, spriteBatch) => { Assert.Same(renderer.spriteBatch, spriteBatch); hudCalls.Add(player); };

            renderer.Draw(1);

            // Each record drew its model with its technique; the terrain's instance data went to stream 1.
            Assert.Equal("TerrainInstanced", TechniqueDrawn(terrain));
            Assert.Equal(3 * 64, terrain.vertexBuffer.SizeInBytes);
            Assert.Equal("BasicLightingShaderMain", TechniqueDrawn(basic));
            Assert.Equal("Particle", TechniqueDrawn(billboard));
            // The first frame made its target at the back buffer size and showed it on the quad.
            Texture2D scene = ShaderParameters.DrawFX.modelTexture1.GetValueTexture2D();
            Assert.Equal(640, scene.Width);
            Assert.Equal(480, scene.Height);
            Assert.Equal("DrawQuad", ShaderParameters.DrawFX.effect.CurrentTechnique.Name);
            Assert.Equal(Matrix.CreateScale(640, 480, 1) * Matrix.CreateTranslation(-320, -240, 0), ShaderParameters.DrawFX.World.GetValueMatrix());
            Assert.Equal(new List<int> { 0 }, hudCalls);

            // Two players split the window: each camera keeps its half and draws its own view and HUD.
            renderer.AutoDetectWindowAndDefaultViewport();
            Renderer.ResetViewports(2);
            List<int> views = new List<int>();
            renderer.drawObjectLibrary = camera => { views.Add(camera); return new List<Draw>(); };
            renderer.drawSprites = player => { views.Add(player); return new List<Draw>(); };
            hudCalls.Clear();
            renderer.Draw(2);
            Assert.Equal(new List<int> { 0, 1, 0, 1 }, views);
            Assert.Equal(new List<int> { 0, 1 }, hudCalls);
            Viewport second = Statics_Stream.RenderSettings.cameraList[1].viewport;
            Assert.Equal(new[] { 0, 240, 640, 240 }, new[] { second.X, second.Y, second.Width, second.Height });
            Assert.Equal(240, Statics_Stream.RenderSettings.cameraList[0].viewport.Height);
        }

        [Fact]
        public void FirstPersonViewPullsTheCameraIntoThePlayer()
        {
            Camera camera = new Camera();
            Camera.SetCameraLocation(new Vector3(0, 0, 500));
            Vector3 player = new Vector3(10, 20, 30);
            for (int i = 0; i < 300; i++)
                camera.GetViewMatrix(player, Vector3.Forward, Vector3.Up, true);
            Assert.Equal(Vector3.Zero, Camera.offset);
            Assert.Equal(player, camera.cameraPosition);
        }

        // A bot at (100, 50, 200) looking down -Z: the scan texel holds where a player 100 ahead
        // appeared in the 256-pixel scene view (the device fills it; the stand-in draws nothing).
        [Fact]
        public void AIVisionTurnsAFoundTexelBackIntoTheWorldPosition()
        {
            NewDevice(640, 480);
            AIVision vision = new AIVision();
            vision.DrawObjLibAIVision = position => { };
            Vector3 bot = new Vector3(100, 50, 200), seen = new Vector3(110, 60, 100);
            Matrix m = Matrix.CreateLookAt(bot, bot + Vector3.Forward, Vector3.Up) * Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 1, 0.3f, 10000f);
            Vector3 clip = Vector3.Transform(seen, m) / (seen.X * m.M14 + seen.Y * m.M24 + seen.Z * m.M34 + m.M44);
            Vector4[] texels = new Vector4[25];
            texels[7] = new Vector4((clip.X + 1) * 128, (1 - clip.Y) * 128, clip.Z, 1);
            ((RenderTarget2D)typeof(AIVision).GetField("renderTarget2", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vision)).GetTexture().SetData(texels);

            List<Vector3> found = vision.GetVisiblePlayers(bot, Vector3.Forward, Vector3.Up);

            Assert.Single(found);
            Assert.InRange(Vector3.Distance(seen, found[0]), 0, 0.5f);
        }

        // A spatial map (1024 a side) holding more entries than a 256-side target: each lands on its
        // own texel and reads back.
        [Fact]
        public void SpatialGpuVariableReadsBackEachEntryItUploaded()
        {
            NewDevice(640, 480);
            GpuVariable map = new GpuVariable("SpatialMain", ShaderParameters.UpdateFX.LocationMap, Enums_Stream.GpuProcessorMode.Spatial, true, 0, 100);
            int count = 256 * 256 + 300;
            for (int i = 0; i < count; i++)
                map.AddProperty(i % 100);
            map.SetSubTexData(0, count);
            map.properties[299] = map.properties[count - 1] = Vector4.Zero;

            map.UnScale();

            Assert.InRange(map.properties[299].X, 98.99f, 99.01f);
            Assert.InRange(map.properties[count - 1].X, 34.99f, 35.01f); // entry 65835
        }

        [Fact]
        public void TerrainNormalPassBakesAMapOfTheHeightMapSizeAndRestoresTheDevice()
        {
            ContentManager content = NewDevice(640, 480);
            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            DepthStencilBuffer depth = device.DepthStencilBuffer;
            Texture2D heightMap = content.Load<Texture2D>("Content/_textures/heightmap");
            Texture2D normalMap = null;

            new TerrainNormalStuff(heightMap.Width, heightMap.Height).GenerateTerrainNormals(ref normalMap, heightMap);

            Assert.Equal(heightMap.Width, normalMap.Width);
            Assert.Equal(heightMap.Height, normalMap.Height);
            Assert.Same(heightMap, ShaderParameters.TerrainNormalFX.heightMapTexture.GetValueTexture2D());
            Assert.Equal("GenerateTerrainNormals", ShaderParameters.TerrainNormalFX.effect.CurrentTechnique.Name);
            // The device is back on the back buffer with its own depth buffer, and the map reads back as Terrain reads it.
            Assert.Null(device.GetRenderTarget(0));
            Assert.Same(depth, device.DepthStencilBuffer);
            Assert.Equal(640, device.Viewport.Width);
            normalMap.GetData(new Vector4[heightMap.Width * heightMap.Height]);
        }

        // A loaded bullet or particle draws with the lighting shader and its own textures; drawing
        // its bounding sphere leaves the record the renderer has taken untouched.
        [Fact]
        public void ShotsDrawWithTheLightingShaderApartFromTheirBoundingSphere()
        {
            ObjectLibrary lib = GameTests.LoadShippedLevel();
            XmlDocument node = new XmlDocument();
            node.LoadXml("<GameObject name=\"shot\" model=\"Content/_models/shot\" texture=\"Content/_textures/shot\" bumpTexture=\"Content/_textures/shot_bump\" maxScale=\"3\" mass=\"1\" isCollectable=\"false\" isKey=\"false\" />");
            Bullet bullet = new Bullet(new Load(node.DocumentElement, Vector4.Zero));
            Particle particle = new Particle(new Load(node.DocumentElement, Vector4.Zero));
            bullet.Load(lib);
            particle.Load(lib);

            Draw bulletDrawn = bullet.Draw(), particleDrawn = particle.Draw();
            Matrix bulletMatrix = bulletDrawn.matrix, particleMatrix = particleDrawn.matrix;
            bullet.DrawBoundingSphere();
            particle.DrawBoundingSphere();
            foreach (Draw drawn in new[] { bulletDrawn, particleDrawn })
            {
                Assert.Equal("BasicLightingShaderMain", drawn.technique);
                Assert.DoesNotContain(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/whitesquare"), drawn.textureList);
            }
            Assert.Equal(bulletMatrix, bulletDrawn.matrix);
            Assert.Equal(particleMatrix, particleDrawn.matrix);
        }

        // Masses added in a batch are each drawn once; a removed mass's slot is cleared at its own
        // texel while the others keep theirs, and a new mass takes the next slot.
        [Fact]
        public void GpuObjectListDrawsEachMassOnceAndKeepsEachSlotAtItsTexel()
        {
            ObjectLibrary lib = GameTests.LoadShippedLevel();
            XmlDocument node = new XmlDocument();
            node.LoadXml("<GpuObjectList windMap=\"Content/_textures/wind\" />");
            GpuObjectList list = new GpuObjectList(new Load(node.DocumentElement, Vector4.Zero));
            List<Mass> coins = lib.gameObjectList.OfType<Coins>().Select(c => c.mass).ToList();
            list.AddMass(coins);
            list.Update(lib);
            Assert.Equal(3, list.Draw().instanceDataFBTD.Length);

            GameObject bomb = lib.gameObjectList.OfType<Bomb>().First();
            Vector4[] positions = new Vector4[Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE * Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE];
            float range = list.variables[4].scaleRange;
            list.RemoveMass(coins[0]);
            list.AddNewObject(bomb, true);
            list.variables[4]._read.GetData(positions);
            Assert.Equal(new Vector4(-1), positions[0]);
            Assert.Equal(coins[2].currentPosition.Z / range, positions[2].Z, 5);
            Assert.Equal(bomb.mass.currentPosition.Z / range, positions[3].Z, 5);
            Assert.Equal(3 / 256f, bomb.staticObjectValues.Depth.X);
            Assert.Equal(3, list.Draw().instanceDataFBTD.Length);
        }
    }
}
