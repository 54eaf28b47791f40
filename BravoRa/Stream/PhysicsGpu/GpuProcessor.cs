/*
 * Runs timed GPU update passes by drawing into render targets. The spatial pass draws one point
 * per texel of the spatial map, and the indexed pass draws one quad that covers each variable's
 * target. The constructor builds both vertex buffers and viewports from the shared settings and
 * starts a stopwatch. ExecuteRTT can be called every frame: it uploads gravity on every call but
 * runs the passes at most once per UPDATE_TIME_MILLI. Each pass draws with the technique
 * ExecuteRTT picked for it, the drawn object's SwapBuffers follows, and rendering then returns to
 * the back buffer.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using System.Diagnostics;

using BravoRa.Stream;

namespace BravoRa.Stream.PhysicsGpu
{
    public class GpuProcessor
    {
        
        /// <summary>
        /// Each viewport is sized to its square target, and its depth range is copied from the
        /// device viewport at construction.
        /// </summary>
        private Viewport IndexedViewport;
        private Viewport SpatialViewport;

        private VertexBuffer quad_vertexBuffer;
        private VertexPositionTexture[] quad_vertices;

        private VertexDeclaration quad_vertexDeclaration;
       
        private VertexBuffer point_vertexBuffer;
        private VertexPosition[] point_vertices;

        private VertexDeclaration point_vertexDeclaration;
        /// <summary>
        /// One Vector3 position at offset 0, which is all that CreatePoints sets on the point
        /// vertices.
        /// </summary>
        private VertexElement[] Elements = new VertexElement[]
             { new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default,VertexElementUsage.Position, 0)};

        /// <summary>
        /// This is the minimum gap between update passes; calls that come sooner only upload
        /// gravity.
        /// </summary>
        private int UPDATE_TIME_MILLI = 100;
        private Stopwatch runUpdateTimer = new Stopwatch();
        
        /// <summary>
        /// Shared by all instances, and uploaded to the update effect on every ExecuteRTT call,
        /// including calls that skip the passes.
        /// </summary>
        public static float gravity = 0;
        public GpuProcessor()
        {
            // Both builders read the graphics device and sizes from Statics_Stream, so those must
            // exist before construction; CreatePoints also writes to ShaderParameters.UpdateFX.
            this.CreateQuad();
            this.CreatePoints();

            // Because the stopwatch starts from zero here, the first update pass waits a full
            // UPDATE_TIME_MILLI after construction.
            this.runUpdateTimer.Reset();
            this.runUpdateTimer.Start();
        }

        private void CreateQuad()
        {
            this.IndexedViewport.X = 0;
            this.IndexedViewport.Y = 0;
            this.IndexedViewport.Width = Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE;
            this.IndexedViewport.Height = Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE;
            this.IndexedViewport.MinDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MinDepth;
            this.IndexedViewport.MaxDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MaxDepth;
                        
            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            // This is a unit quad centred on the origin, drawn as a two-triangle fan; texture V
            // runs opposite to Y, so V 0 is at the top edge.
            this.quad_vertices = new VertexPositionTexture[4];
            this.quad_vertexDeclaration = new VertexDeclaration(device, VertexPositionTexture.VertexElements);
            this.quad_vertexBuffer = new VertexBuffer(device, VertexPositionTexture.SizeInBytes * 4, BufferUsage.WriteOnly);
            
            quad_vertices[0] = new VertexPositionTexture(new Vector3(-0.5f, -0.5f, 0), new Vector2(0, 1));
            quad_vertices[1] = new VertexPositionTexture(new Vector3(0.5f, -0.5f, 0), new Vector2(1, 1));
            quad_vertices[2] = new VertexPositionTexture(new Vector3(0.5f, 0.5f, 0), new Vector2(1, 0));
            quad_vertices[3] = new VertexPositionTexture(new Vector3(-0.5f, 0.5f, 0), new Vector2(0, 0));

            this.quad_vertexBuffer.SetData<VertexPositionTexture>(quad_vertices);

        }

        private void CreatePoints()
        {

            this.SpatialViewport.X = 0;
            this.SpatialViewport.Y = 0;
            this.SpatialViewport.Width = Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE;
            this.SpatialViewport.Height = Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE;
            this.SpatialViewport.MinDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MinDepth;
            this.SpatialViewport.MaxDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MaxDepth;

            // The shader receives the size of one texel in unit coordinates; for example, a
            // 256-texel map gives 1/256.
            float spatToUnit = 1.0f/Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE;
            ShaderParameters.UpdateFX.invSpatMapHeight.SetValue(spatToUnit);
            ShaderParameters.UpdateFX.invSpatMapWidth.SetValue(spatToUnit);


            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            // One point per texel of the spatial target, so the array and buffer hold N×N
            // vertices, where N is SPATIAL_TARGET_SIZE.
            this.point_vertices = new VertexPosition[Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE*Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE];
            this.point_vertexDeclaration = new VertexDeclaration(device, this.Elements);
            this.point_vertexBuffer = new VertexBuffer(device, typeof(VertexPosition), Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE * Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE, BufferUsage.WriteOnly);

            int count = 0;
            // This is a float so that j / pointsOnAxis divides in floating point, and it is N-1 so
            // the first and last points land on 0 and 1. With N = 4, i and j each run 0..3, giving
            // coordinates 0, 1/3, 2/3 and 1, and 16 points that fill the array exactly.
            float pointsOnAxis = Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE - 1;

            for (int i = 0; i <= pointsOnAxis; i++)
                for (int j = 0; j <= pointsOnAxis; j++)
                {
                    // Row-major order: j steps X within a row and i steps Y, so the point for (i,
                    // j) is at index i*N+j.
                    point_vertices[count].position = new Vector3(j / pointsOnAxis, i / pointsOnAxis, 0);
                    count++;
                }

            this.point_vertexBuffer.SetData<VertexPosition>(this.point_vertices);

        }

        public void ExecuteRTT(SpatialMap locationMap, List<GpuVariable> variables)
        {
            ShaderParameters.UpdateFX.gravity.SetValue(gravity);

            // The stopwatch restarts before rendering, so the interval is measured from the start
            // of one run of passes to the next.
            if (this.runUpdateTimer.ElapsedMilliseconds >= this.UPDATE_TIME_MILLI)
            {        
                this.runUpdateTimer.Reset();
                this.runUpdateTimer.Start();

                // The technique must be set first, because ExecuteSpatialRTT iterates the passes
                // of whatever technique is current.
                ShaderParameters.UpdateFX.effect.CurrentTechnique = ShaderParameters.UpdateFX.effect.Techniques[locationMap.technique];
                this.ExecuteSpatialRTT(locationMap._writeRenderTarget , locationMap._depthBuff);
                // Called only after the map's pass has finished drawing into _writeRenderTarget.
                locationMap.SwapBuffers();

                for (int i = 0; i < variables.Count; i++)
                {
                    // Only variables that are dynamic and in Indexed mode get a pass; all other
                    // variables are left as they are.
                    if (variables[i].isDynamic == true)
                    {
                        if (variables[i].processorMode == Enums_Stream.GpuProcessorMode.Indexed)
                        {
                            ShaderParameters.UpdateFX.effect.CurrentTechnique = ShaderParameters.UpdateFX.effect.Techniques[variables[i].technique];
                            this.ExecuteIndexedRTT(variables[i]._writeRenderTarget);
                            variables[i].SwapBuffers();
                        }
                    }
                }
                Statics_Stream.RenderSettings.graphics.GraphicsDevice.SetRenderTarget(0, null);
            }

        }

        private void ExecuteIndexedRTT(RenderTarget2D renderTarget)
        {

            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            device.Viewport = this.IndexedViewport;


            // Depth testing is switched off and stays off after this method returns.
            device.RenderState.DepthBufferEnable = false;
            // A 1×1 orthographic view from (0,0,1) toward the origin makes the unit quad at z = 0
            // span the whole viewport. The Z part of the up vector lies along the view direction,
            // which leaves +Y as up.
            Matrix projection =  Matrix.CreateOrthographic(1, 1, 1f, 5f);
            Matrix view = Matrix.CreateLookAt(Vector3.Backward, Vector3.Zero, new Vector3(0,1,1));
            
            ShaderParameters.UpdateFX.effect.Parameters["ViewProj"].SetValue(view * projection);
            device.Vertices[0].SetSource(this.quad_vertexBuffer, 0, this.quad_vertexDeclaration.GetVertexStrideSize(0));
         
            device.SetRenderTarget(0, renderTarget);
            // Only colour is cleared, to transparent white; depth is untouched because depth
            // testing is off.
            device.Clear(ClearOptions.Target, Color.TransparentWhite, 1.0f, 0);

            ShaderParameters.UpdateFX.effect.Begin();

            foreach (EffectPass pass in ShaderParameters.UpdateFX.effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.VertexDeclaration = this.quad_vertexDeclaration;
                // A triangle fan with 2 primitives uses all 4 quad vertices.
                device.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
                pass.End();
            }

            ShaderParameters.UpdateFX.effect.End();
            device.SetRenderTarget(0, null);
        }

        private void ExecuteSpatialRTT(RenderTarget2D renderTarget, DepthStencilBuffer depthBuff)
        {

            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            device.Viewport = this.SpatialViewport;

            device.RenderState.DepthBufferEnable = false;
            // The camera at (.5,.5,-1), aimed at (.5,.5,0), centres the 1×1 view on the 0..1
            // square that the points cover.
            Matrix projection = Matrix.CreateOrthographic(1, 1, 0, 5f);
            Matrix view = Matrix.CreateLookAt(new Vector3(.5f, .5f, -1), new Vector3(.5f, .5f, 0), new Vector3(0, 1, 0));

            ShaderParameters.UpdateFX.effect.Parameters["ViewProj"].SetValue(view * projection);
            device.Vertices[0].SetSource(this.point_vertexBuffer, 0, this.point_vertexDeclaration.GetVertexStrideSize(0));
            
            device.SetRenderTarget(0, renderTarget);
            // The map's own depth buffer replaces the device's buffer for this pass, and the saved
            // one is put back at the end, so later drawing sees the original buffer.
            DepthStencilBuffer oldDepthBuffer = device.DepthStencilBuffer;
            device.DepthStencilBuffer = depthBuff;

            device.Clear(ClearOptions.Target, Color.TransparentWhite, 1.0f, 0);

            ShaderParameters.UpdateFX.effect.Begin();

            foreach (EffectPass pass in ShaderParameters.UpdateFX.effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.VertexDeclaration = this.point_vertexDeclaration;
                // Draws one point per vertex, N×N in total, so each point can land on its own
                // texel.
                device.DrawPrimitives(PrimitiveType.PointList, 0,Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE*Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE);
                pass.End();
            }

            ShaderParameters.UpdateFX.effect.End();

            device.SetRenderTarget(0, null);
            device.DepthStencilBuffer = oldDepthBuffer;    
        }

    }
}
