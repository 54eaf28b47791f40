/*
 * Returns world positions found by rendering the scene from an AI's eye and then scanning that
 * image on the GPU. GetVisiblePlayers first draws the scene through the DrawObjLibAIVision
 * callback into a 256 × 256 target. It then gives that image to the AIVisionFX shader and draws
 * the fixed 32 × 32 point grid built once by CreatePoints into a 5 × 5 target. Each result texel
 * with a nonzero W is unprojected back to a world position using the first pass's matrices. Device
 * state and shader parameters are shared with other rendering through Statics_Stream and
 * ShaderParameters.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace BravoRa.Stream
{
    public class AIVision
    {
        int AI_ViewportSize = 256;
        /// <summary>
        /// Side length of the scan's output target: 5 × 5 = 25 texels, so one call can report at
        /// most 25 positions.
        /// </summary>
        int AI_FinalViewportSize = 5;

        Viewport AI_Vision_Viewport;
        Viewport AI_Vision_FinalViewport;
        
        int AI_Vision_Vertices = 32;
        /// <summary>
        /// Derived in CreatePoints: with the defaults, 32 × 32 = 1024 grid points and 5 × 5 = 25
        /// output texels.
        /// </summary>
        int VISION_VERTEX_COUNT, OUTPUT_VERTEX_COUNT;
        VertexDeclaration vertexDeclaration;
        VertexBuffer vertexBuffer;
        VertexPositionTexture[] vertices;
        /// <summary>
        /// renderTarget1 receives the scene from the AI's eye and renderTarget2 receives the scan
        /// result. Both use SurfaceFormat.Vector4, so texels hold full floats that GetData reads
        /// back as Vector4.
        /// </summary>
        RenderTarget2D renderTarget1, renderTarget2;

        /// <summary>
        /// Reused across calls and cleared before each read-back, so a list a caller got from one
        /// call is emptied and refilled by the next.
        /// </summary>
        List<Vector3> foundPlayers;

        public delegate void AIVisionDelegate(Vector3 aiCurrentPosition);
        /// <summary>
        /// Draws the scene for the first pass. It must be assigned before GetVisiblePlayers,
        /// because invoking a null delegate throws NullReferenceException.
        /// </summary>
        public AIVisionDelegate DrawObjLibAIVision;

        /// <summary>
        /// Needs a ready device in Statics_Stream.RenderSettings.graphics: the viewports copy its
        /// current depth range, and CreatePoints creates buffers and targets on it.
        /// </summary>
        public AIVision()
        {
            AI_Vision_Viewport.X = 0;
            AI_Vision_Viewport.Y = 0;
            AI_Vision_Viewport.Width = AI_ViewportSize;
            AI_Vision_Viewport.Height = AI_ViewportSize;
            AI_Vision_Viewport.MinDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MinDepth;
            AI_Vision_Viewport.MaxDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MaxDepth;

            AI_Vision_FinalViewport.X = 0;
            AI_Vision_FinalViewport.Y = 0;
            AI_Vision_FinalViewport.Width = AI_FinalViewportSize;
            AI_Vision_FinalViewport.Height = AI_FinalViewportSize;
            AI_Vision_FinalViewport.MinDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MinDepth;
            AI_Vision_FinalViewport.MaxDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MaxDepth;

            foundPlayers = new List<Vector3>();

            CreatePoints();
        }

        void CreatePoints()
        {
            GraphicsDevice graphicsDevice = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            VISION_VERTEX_COUNT = AI_Vision_Vertices * AI_Vision_Vertices; //Count of point locations
            OUTPUT_VERTEX_COUNT = AI_FinalViewportSize*AI_FinalViewportSize;

            vertices = new VertexPositionTexture[VISION_VERTEX_COUNT];

            vertexDeclaration = new VertexDeclaration(graphicsDevice, VertexPositionTexture.VertexElements);
            vertexBuffer = new VertexBuffer(graphicsDevice, VertexPositionTexture.SizeInBytes * VISION_VERTEX_COUNT, BufferUsage.WriteOnly);

            renderTarget1 = new RenderTarget2D(graphicsDevice, AI_ViewportSize, AI_ViewportSize, 1, SurfaceFormat.Vector4);
            renderTarget2 = new RenderTarget2D(graphicsDevice, AI_FinalViewportSize, AI_FinalViewportSize, 1, SurfaceFormat.Vector4);

            int i = 0;
            // tsize is 31, the number of steps between 32 samples, so x / tsize spreads positions
            // evenly over 0..1: x = 0 gives 0, x = 16 gives 0.516 and x = 31 gives 1.
            float tsize = AI_Vision_Vertices - 1;
            for (int z = 0; z <= tsize; z++)
            {
                for (int x = 0; x <= tsize; x++)
                {
                    Vector3 pos = new Vector3(x / tsize, z / tsize, 0f);
                    // Texture coordinates equal the position, so each point samples the first-pass
                    // image at the spot it stands for.
                    Vector2 tex = new Vector2(x / tsize, z / tsize);
                    vertices[i++] = new VertexPositionTexture(pos, tex);
                }
            }
            vertexBuffer.SetData(vertices);
        }

        /// <summary>
        /// The steps must run in this order: scene pass into renderTarget1, detach, scan pass into
        /// renderTarget2, detach, then read back. Depth testing is left disabled on return.
        /// </summary>
        public List<Vector3> GetVisiblePlayers(Vector3 currentPosition, Vector3 normalVector, Vector3 upVector)
        {
            GraphicsDevice graphicsDevice = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            graphicsDevice.Viewport = AI_Vision_Viewport;
            graphicsDevice.RenderState.DepthBufferEnable = true;
            graphicsDevice.VertexDeclaration = vertexDeclaration;

            Matrix view = Matrix.CreateLookAt(currentPosition, currentPosition + normalVector, upVector);
            Matrix sceneView = view;
            // Uses a 45° field of view, an aspect of 256 / 256 = 1, near 0.3 and far 10000;
            // anything outside that range is not drawn and cannot be found.
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, AI_Vision_Viewport.Width / AI_Vision_Viewport.Height, 0.3f, 10000f);
            Matrix sceneProjection = projection;
            ShaderParameters.DrawFX.ViewProj.SetValue(view * projection);
            ShaderParameters.DrawFX.EyePosition.SetValue(Matrix.Invert(view));

            graphicsDevice.SetRenderTarget(0, renderTarget1);
            graphicsDevice.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.TransparentBlack, 1f, 0);

            DrawObjLibAIVision.Invoke(currentPosition);

            graphicsDevice.SetRenderTarget(0, null);

            Texture2D tempTex = renderTarget1.GetTexture();

            //***********

            ShaderParameters.AIVisionFX.aiVisionTexture.SetValue(tempTex);
            graphicsDevice.Viewport = AI_Vision_FinalViewport;
            graphicsDevice.RenderState.DepthBufferEnable = false;
            graphicsDevice.Vertices[0].SetSource(vertexBuffer, 0, VertexPositionTexture.SizeInBytes);

            ShaderParameters.AIVisionFX.inverseViewProj.SetValue(Matrix.Invert(view * projection));

            graphicsDevice.SetRenderTarget(0, renderTarget2);
            // Only colour is cleared, because the scan runs without depth testing. The
            // TransparentBlack clear leaves W = 0, which the read-back treats as an empty texel.
            graphicsDevice.Clear(ClearOptions.Target, Color.TransparentBlack, 1f, 0);

            Matrix worldMatrix = Matrix.CreateTranslation(new Vector3(0f, 0.5f, 0f));
            // The eye and the 2 × 2 orthographic volume are centred on (0.5, 0.5), so grid
            // positions 0..1 map to clip coordinates -0.5..0.5.
            view = Matrix.CreateLookAt(new Vector3(0.5f, 0.5f, 1f), new Vector3(0.5f, 0.5f, 0f), new Vector3(0, 1, 0));
            projection = Matrix.CreateOrthographic(2f, 2f, 0f, 5f);
            ShaderParameters.AIVisionFX.ViewProj.SetValue(view * projection);

            ShaderParameters.AIVisionFX.effect.CurrentTechnique = ShaderParameters.AIVisionFX.effect.Techniques["AI_Vision_TextureScan"];
            ShaderParameters.AIVisionFX.effect.Begin();
            foreach (EffectPass pass in ShaderParameters.AIVisionFX.effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                graphicsDevice.VertexDeclaration = vertexDeclaration;
                graphicsDevice.DrawPrimitives(PrimitiveType.PointList, 0, VISION_VERTEX_COUNT);
                pass.End();
            }
            ShaderParameters.AIVisionFX.effect.End();

            graphicsDevice.SetRenderTarget(0, null);

            tempTex = renderTarget2.GetTexture();

            Vector4[] aiVisionCoords_Packed = new Vector4[OUTPUT_VERTEX_COUNT];
            tempTex.GetData(aiVisionCoords_Packed);

            foundPlayers.Clear();
            for (int i=0;i<OUTPUT_VERTEX_COUNT;i++)
            {
                // A W of zero means the texel kept its clear value, so it yields no position.
                if (aiVisionCoords_Packed[i].W != 0)
                {

                    // Unprojects with the saved scene matrices and the scene viewport, because
                    // view, projection and the device viewport now hold the scan's.
                    Vector3 trueVec = AI_Vision_Viewport.Unproject(new Vector3(aiVisionCoords_Packed[i].X, aiVisionCoords_Packed[i].Y, aiVisionCoords_Packed[i].Z), 
                                                                        sceneProjection, sceneView, Matrix.Identity);
                    foundPlayers.Add(trueVec);
                }
            }

            return foundPlayers;
        }
    }
}
