/*
 * Draws each frame in split screen. Every camera's scene and sprites go into one offscreen target
 * the size of the viewport, which is then drawn back as a full-screen quad through DrawFX, with
 * optional zoom, and each player's HUD is drawn on top. Draw fixes that order, and the scene,
 * sprite and HUD callbacks must be assigned before it runs. State is shared through
 * Statics_Stream.RenderSettings. AutoDetectResolution sets the window size,
 * AutoDetectWindowAndDefaultViewport copies it into the client size and default viewport, and
 * ResetViewports splits that client size among the cameras, so running them in that order gives
 * nonzero sizes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

using BravoRa.Stream;
using static BravoRa.Stream.Enums_Stream;

namespace BravoRa.Stream
{
    public class Renderer
    {
        public SpriteBatch spriteBatch;

        /// <summary>
        /// Offscreen target that all cameras draw into. AutoDetectResolution creates it lazily,
        /// sized to the device viewport at that moment.
        /// </summary>
        RenderTarget2D renderTarget;
        VertexBuffer vertexBuffer;
        /// <summary>
        /// A single unit quad from (0,0) to (1,1) at z = 0, reused for the full-screen pass.
        /// </summary>
        VertexPositionTexture[] vertices;

        VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Player count from the latest Draw call; Draw_HUD draws this many HUDs.
        /// </summary>
        int totalPlayers;

        /// <summary>
        /// The callbacks return lists of Draw objects per camera or per player. Null entries in
        /// those lists are skipped, but the list itself must not be null.
        /// </summary>
        public delegate System.Collections.Generic.List<Draw> DrawObjectLibrary(int cameraNumber);
        public delegate System.Collections.Generic.List<Draw> DrawSprites(int playerIndex);
        public delegate void DrawHUD(int playerIndex, SpriteBatch spriteBatch);

        public DrawObjectLibrary drawObjectLibrary;
        public DrawSprites drawSprites;
        public DrawHUD drawHUD;

        /// <summary>
        /// Needs the device in RenderSettings.graphics to exist, because the sprite batch, vertex
        /// declaration and quad buffer are all created on it.
        /// </summary>
        public Renderer(ContentManager content)
        {
            GraphicsDevice graphicsDevice = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            spriteBatch = new SpriteBatch(Statics_Stream.RenderSettings.graphics.GraphicsDevice);
            vertexDeclaration = new VertexDeclaration(graphicsDevice, VertexPositionTexture.VertexElements);
            vertexBuffer = new VertexBuffer(graphicsDevice, VertexPositionTexture.SizeInBytes * 4, BufferUsage.WriteOnly);

            vertices = new VertexPositionTexture[4];
            // V runs opposite to Y. The bottom-left corner (0,0) samples V = 1 because texture
            // rows run top-down while Y points up, so the image is shown upright.
            vertices[0] = new VertexPositionTexture(new Vector3(0f, 0f, 0f), new Vector2(0f, 1f));
            vertices[1] = new VertexPositionTexture(new Vector3(1f, 0f, 0f), new Vector2(1f, 1f));
            vertices[2] = new VertexPositionTexture(new Vector3(1f, 1f, 0f), new Vector2(1f, 0f));
            vertices[3] = new VertexPositionTexture(new Vector3(0f, 1f, 0f), new Vector2(0f, 0f));

            vertexBuffer.SetData(vertices);
        }

        //*********************************************************

        public void Draw(int totplayers)
        {
            // totplayers must not exceed the camera count, because Draw_HUD indexes cameraList
            // with every value below it.
            totalPlayers = totplayers;

            GraphicsDevice graphicsDevice = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            graphicsDevice.Clear(Color.Black);
            graphicsDevice.RenderState.DepthBufferEnable = true;

            // The first call has no target, so one is created at the viewport size (binding null
            // does not fail: it selects the back buffer).
            if (renderTarget == null)
                AutoDetectResolution();
            // If binding the target throws, the target is rebuilt at the current viewport size.
            try
            {
                graphicsDevice.SetRenderTarget(0, renderTarget);
            }
            catch
            {
                AutoDetectResolution();
            }

            Draw_ObjectLibrary(graphicsDevice);

            // Sprites go into the same target and viewports after the scene, with no clear in
            // between, so they draw over it.
            Draw_Sprites(graphicsDevice);

            // Detaches the offscreen target so its image can be read as modelTexture1 by the quad
            // pass.
            graphicsDevice.SetRenderTarget(0, null);

            ShaderParameters.DrawFX.modelTexture1.SetValue(renderTarget.GetTexture());

            SetZoomLevel(graphicsDevice);

            Draw_PostProcessEffects(graphicsDevice);

            // The HUD and borders are drawn after the quad onto the back buffer, so they do not
            // pass through the post-process effect.
            Draw_HUD(graphicsDevice, spriteBatch);

            Draw_Borders(graphicsDevice, spriteBatch);
        }

        //*********************************************************

        List<Stream.Draw> Draw_ObjectLibrary(GraphicsDevice graphicsDevice)
        {
            List<Draw> objectLibrary = new List<Draw>();
            for (int i = 0; i < Statics_Stream.RenderSettings.cameraList.Count; i++)
            {
                // Each camera draws into its own part of the target, as ResetViewports laid it out.
                graphicsDevice.Viewport = Statics_Stream.RenderSettings.cameraList[i].viewport;
                // Clears only this camera's area to a dark colour before its scene is drawn.
                graphicsDevice.Clear(new Color(15,25,20));
                objectLibrary = drawObjectLibrary.Invoke(i);

                foreach (Draw draw in objectLibrary)
                {
                    if (draw != null)
                    {
                        draw.DoDraw();
                    }
                }
            }
            return objectLibrary;
        }

        //*********************************************************

        void Draw_Sprites(GraphicsDevice graphicsDevice)
        {
            for (int i = 0; i < Statics_Stream.RenderSettings.cameraList.Count; i++)
            {
                Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport = Statics_Stream.RenderSettings.cameraList[i].viewport;

                // foreach over a null list throws NullReferenceException, so the callback must
                // always return a list.
                List<Draw> sprites = drawSprites.Invoke(i);

                foreach (Draw draw in sprites)
                {
                    if (draw != null)
                    {
                        draw.DoDraw();
                    }
                }
            }
        }

        //*********************************************************

        void SetZoomLevel(GraphicsDevice graphicsDevice)
        {
            // Both branches use an orthographic projection exactly the size of the viewport, so
            // one world unit equals one pixel; they differ only in how the unit quad is placed.
            // Without zoom at 800 × 600, the quad scales to 800 × 600 and shifts by (-400, -300),
            // exactly filling the view. With zoomFactor 2 it scales to 1600 × 1200 and shifts by
            // (-800, -600). It then spans -800..800 across a view of -400..400, so the middle half
            // of the image fills the screen.
            if (Statics_Stream.RenderSettings.zoomEnabled)
            {
                Statics_Stream.RenderSettings.matrixProjection = Matrix.CreateOrthographic(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height, 1f, 10000f);
                Statics_Stream.RenderSettings.matrixPosition = Matrix.CreateScale(graphicsDevice.Viewport.Width * Statics_Stream.RenderSettings.zoomFactor, graphicsDevice.Viewport.Height * Statics_Stream.RenderSettings.zoomFactor, 1f)
                                                                                  * Matrix.CreateTranslation(-graphicsDevice.Viewport.Width, -graphicsDevice.Viewport.Height, 0f);
            }
            else
            {
                Statics_Stream.RenderSettings.matrixProjection = Matrix.CreateOrthographic(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height, 1f, 10000f);
                Statics_Stream.RenderSettings.matrixPosition = Matrix.CreateScale(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height, 1f) * Matrix.CreateTranslation(-graphicsDevice.Viewport.Width / 2f, -graphicsDevice.Viewport.Height / 2f, 0f);
            }
        }

        //*********************************************************

        void Draw_HUD(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch)
        {
            // Each player gets a separate sprite batch drawn inside that player's camera viewport.
            for (int i = 0; i < totalPlayers; i++)
            {
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                graphicsDevice.Viewport = Statics_Stream.RenderSettings.cameraList[i].viewport;
                drawHUD.Invoke(i, spriteBatch);
                spriteBatch.End();
            }
        }

        //*********************************************************

        void Draw_PostProcessEffects(GraphicsDevice graphicsDevice)
        {
            // Binds the unit quad and clears the bound target, which is the back buffer once Draw
            // has detached the offscreen one.
            graphicsDevice.Vertices[0].SetSource(vertexBuffer, 0, VertexPositionTexture.SizeInBytes);

            graphicsDevice.Clear(ClearOptions.Target, Color.Black, 1f, 0);

            // Places the camera at (0,0,1) looking toward the origin, facing the quad in the z = 0
            // plane.
            Statics_Stream.RenderSettings.matrixView = Matrix.CreateLookAt(Vector3.Backward, Vector3.Zero, Vector3.Up);

            ShaderParameters.DrawFX.ViewProj.SetValue(Statics_Stream.RenderSettings.matrixView * Statics_Stream.RenderSettings.matrixProjection);
            ShaderParameters.DrawFX.World.SetValue(Statics_Stream.RenderSettings.matrixPosition);

            ShaderParameters.DrawFX.effect.CurrentTechnique = ShaderParameters.DrawFX.effect.Techniques["DrawQuad"];
            ShaderParameters.DrawFX.effect.Begin();
            foreach (EffectPass pass in ShaderParameters.DrawFX.effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                graphicsDevice.VertexDeclaration = vertexDeclaration;
                // A triangle fan over 4 vertices gives 2 triangles, (0,1,2) and (0,2,3), which
                // together cover the quad.
                graphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);

                pass.End();
            }
            ShaderParameters.DrawFX.effect.End();
        }

        //*********************************************************

        void Draw_Borders(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch)
        {
            // Restores the whole-window viewport so later drawing is not confined to the last
            // player's area.
            graphicsDevice.Viewport = Statics_Stream.RenderSettings.defaultViewport;
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            spriteBatch.End();
        }

        //*********************************************************

        public void DrawOverhead(Camera HUDCamera, List<Draw> drawList)
        {
            // Draws into whatever target is currently bound, restricted to HUDCamera's viewport;
            // null entries are skipped.
            GraphicsDevice graphicsDevice = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            graphicsDevice.Viewport = HUDCamera.viewport;

            foreach (Stream.Draw draw in drawList)
            {
                if (draw != null)
                {
                    draw.DoDraw();
                }
            }
        }

        //*********************************************************

        public void AutoDetectResolution()
        {
            // The size is read before the target is created, so the stored window size and
            // back-buffer size match the target. For example, a 1280 × 720 viewport gives a 1280 ×
            // 720 target and back buffer.
            int current_width = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.Width;
            int current_height = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.Height;

            renderTarget = new RenderTarget2D(Statics_Stream.RenderSettings.graphics.GraphicsDevice,
                                            Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.Width,
                                            Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.Height,
                                            1, SurfaceFormat.Color);

            Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH = current_width;
            Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT = current_height;

            Statics_Stream.RenderSettings.graphics.PreferredBackBufferWidth = Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH;
            Statics_Stream.RenderSettings.graphics.PreferredBackBufferHeight = Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT;
            Statics_Stream.RenderSettings.graphics.ApplyChanges();
        }

        //*********************************************************

        public void AutoDetectWindowAndDefaultViewport()
        {
            // Reads GAME_WINDOW_WIDTH and GAME_WINDOW_HEIGHT, so it yields the detected size only
            // after AutoDetectResolution has run; before that it gets the 800 × 800 defaults.
            Statics_Stream.RenderSettings.clientWidth = Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH;
            Statics_Stream.RenderSettings.clientHeight = Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT;
            Statics_Stream.RenderSettings.clientMinDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MinDepth;
            Statics_Stream.RenderSettings.clientMaxDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MaxDepth;

            Statics_Stream.RenderSettings.defaultViewport.X = 0;
            Statics_Stream.RenderSettings.defaultViewport.Y = 0;
            Statics_Stream.RenderSettings.defaultViewport.Width = Statics_Stream.RenderSettings.clientWidth;
            Statics_Stream.RenderSettings.defaultViewport.Height = Statics_Stream.RenderSettings.clientHeight;
            Statics_Stream.RenderSettings.defaultViewport.MinDepth = Statics_Stream.RenderSettings.clientMinDepth;
            Statics_Stream.RenderSettings.defaultViewport.MaxDepth = Statics_Stream.RenderSettings.clientMaxDepth;
        }

        //*********************************************************

        public static void ResetViewports(int numPlayers)
        {
            // Creates the list and one camera if missing, so index 0 is always valid; each player
            // gets a camera of its own.
            if (Statics_Stream.RenderSettings.cameraList == null)
                Statics_Stream.RenderSettings.cameraList = new List<Camera>();

            if (Statics_Stream.RenderSettings.cameraList.Count == 0)
                Statics_Stream.RenderSettings.cameraList.Add(new Camera());

            Camera camera = Statics_Stream.RenderSettings.cameraList[0];

            // Three or more players halve the width, and two or more halve the height. At 1280 ×
            // 720, two players get 1280 × 360 each, and three or four get 640 × 360.
            int viewportWidth;
            if (numPlayers > 2)
            {
                viewportWidth = Statics_Stream.RenderSettings.clientWidth / 2;
            }
            else
            {
                viewportWidth = Statics_Stream.RenderSettings.clientWidth;
            }

            int viewportHeight;
            if (numPlayers > 1)
            {
                viewportHeight = Statics_Stream.RenderSettings.clientHeight / 2;
            }
            else
            {
                viewportHeight = Statics_Stream.RenderSettings.clientHeight;
            }

            // Player i's layout goes to camera i.
            for (int i = 0; i < numPlayers; i++)
            {
                // Adds a camera whenever i reaches the end of the list, so the list grows to at
                // least numPlayers; cameras beyond numPlayers keep their old viewports.
                if (i == Statics_Stream.RenderSettings.cameraList.Count)
                    Statics_Stream.RenderSettings.cameraList.Add(new Camera());
                camera = Statics_Stream.RenderSettings.cameraList[i];

                // With 3 or 4 players the layout is a 2 × 2 grid: i = 0 top-left, 1 top-right, 2
                // bottom-left, 3 bottom-right. With 1 or 2 players the views stack vertically at X
                // = 0.
                if (numPlayers > 2)
                {
                    camera.viewport.X = (i % 2) * viewportWidth;
                    camera.viewport.Y = (i / 2) * viewportHeight;
                }
                else
                {
                    camera.viewport.X = 0;
                    camera.viewport.Y = (i % 2) * viewportHeight;
                }

                camera.viewport.Width = viewportWidth;
                camera.viewport.Height = viewportHeight;
                camera.viewport.MinDepth = Statics_Stream.RenderSettings.clientMinDepth;
                camera.viewport.MaxDepth = Statics_Stream.RenderSettings.clientMaxDepth;

                // Storing the camera back into the list keeps the change even if Camera is a value
                // type.
                Statics_Stream.RenderSettings.cameraList[i] = camera;
            }
        }

        //*********************************************************

        public void DisableSpriteBatches()
        {
            // Puts device state back to settings for 3D drawing after sprite drawing: no culling,
            // depth on, no alpha blending or alpha testing, and wrap addressing with anisotropic
            // filtering on sampler 0.
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.RenderState.CullMode = CullMode.None;
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;

            Statics_Stream.RenderSettings.graphics.GraphicsDevice.SamplerStates[0].AddressU =
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.SamplerStates[0].AddressV =
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.SamplerStates[0].AddressW = TextureAddressMode.Wrap;

            Statics_Stream.RenderSettings.graphics.GraphicsDevice.SamplerStates[0].MagFilter = TextureFilter.Anisotropic;
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.SamplerStates[0].MinFilter = TextureFilter.Anisotropic;
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.SamplerStates[0].MipFilter = TextureFilter.Anisotropic;

            // Unbinds all 16 texture stages so no earlier texture stays attached to the device.
            for (int i = 0; i < 16; i++)
            {
                Statics_Stream.RenderSettings.graphics.GraphicsDevice.Textures[i] = null;
            }
        }

        //*********************************************************
    }
}
