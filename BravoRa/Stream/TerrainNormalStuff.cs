/*
 * Builds a normal map for a height map on the GPU. A quad stretched over the viewport is drawn
 * with the GenerateTerrainNormals technique, which is given the height map, into a Vector4 render
 * target. The result is read back into a new texture for the caller. The constructor fixes the
 * viewport size and builds the quad once, while each GenerateTerrainNormals call creates its own
 * render target and depth buffer and disposes them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

namespace BravoRa.Stream
{
    public class TerrainNormalStuff 
    {

        /// <summary>
        /// The viewport takes the constructor's sizes, while the render target takes the height
        /// map's size, so the two need to match for the quad to cover the target.
        /// </summary>
        private Viewport generateNormalsViewport;
        private VertexDeclaration vertexDeclaration;
        private VertexBuffer vertexBuffer;
        private VertexPositionTexture[] vertices;

        private RenderTarget2D renderTarget1;
        private DepthStencilBuffer depthBuff;

        public TerrainNormalStuff( int textureWidth, int textureHeight )
        {

            this.generateNormalsViewport.X = 0;
            this.generateNormalsViewport.Y = 0;
            this.generateNormalsViewport.Width = textureWidth;
            this.generateNormalsViewport.Height = textureHeight;
            this.generateNormalsViewport.MinDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MinDepth;
            this.generateNormalsViewport.MaxDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MaxDepth;

            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            // The quad spans 0..1 in X and Y so the world matrix can scale it straight to pixel
            // units; V runs opposite to Y.
            this.vertices = new VertexPositionTexture[4];
            this.vertexDeclaration = new VertexDeclaration(device, VertexPositionTexture.VertexElements);
            this.vertexBuffer = new VertexBuffer(device, VertexPositionTexture.SizeInBytes * 4, BufferUsage.None);

            vertices[0] = new VertexPositionTexture(new Vector3(0, 0, 0), new Vector2(0, 1));
            vertices[1] = new VertexPositionTexture(new Vector3(1, 0, 0), new Vector2(1, 1));
            vertices[2] = new VertexPositionTexture(new Vector3(1, 1, 0), new Vector2(1, 0));
            vertices[3] = new VertexPositionTexture(new Vector3(0, 1, 0), new Vector2(0, 0));

            this.vertexBuffer.SetData<VertexPositionTexture>(this.vertices);

        }

        /// <summary>
        /// normalMap is replaced with a newly created texture, and the texture it referred to
        /// before is not touched; heightMap is only read.
        /// </summary>
        public void GenerateTerrainNormals(ref Texture2D normalMap, Texture2D heightMap)
        {
    
            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;

            // Created anew on each call at the height map's size and disposed at the end of the
            // call.
            this.renderTarget1 = new RenderTarget2D(device, heightMap.Width, heightMap.Height, 1, SurfaceFormat.Vector4, RenderTargetUsage.DiscardContents);
            this.depthBuff = new DepthStencilBuffer(device, heightMap.Width, heightMap.Height, DepthFormat.Depth16);
            
            // Example: for a 256×128 viewport, the world matrix maps the quad's corners (0,0) and
            // (1,1) to (-128,-64) and (128,64). That is exactly the orthographic extent, so the
            // quad covers every pixel.
            Matrix projection = Matrix.CreateOrthographic(this.generateNormalsViewport.Width, this.generateNormalsViewport.Height, 1f, 5f);
            Matrix world = Matrix.CreateScale(generateNormalsViewport.Width, generateNormalsViewport.Height, 1) *                    
                           Matrix.CreateTranslation(-generateNormalsViewport.Width / 2f, -generateNormalsViewport.Height / 2f, 0f);
            Matrix view = Matrix.CreateLookAt(Vector3.Backward, Vector3.Zero, Vector3.Up);

            device.Vertices[0].SetSource(this.vertexBuffer, 0, VertexPositionTexture.SizeInBytes);   
          
            
            device.SetRenderTarget(0, this.renderTarget1);
            
            // The device's own depth buffer is saved here and restored once drawing is done.
            DepthStencilBuffer oldDepthBuffer = device.DepthStencilBuffer;
            device.DepthStencilBuffer = this.depthBuff;

            // Only colour is cleared, to white; depth testing is disabled below, so the depth
            // buffer is never read.
            device.Clear(ClearOptions.Target, Color.White, 1.0f, 0);
            device.Viewport = this.generateNormalsViewport;          
            device.VertexDeclaration = this.vertexDeclaration;

            device.RenderState.DepthBufferEnable = false;

            // The look-at matrix goes into ViewProj with the projection, and the scale/translate
            // goes into World.
            ShaderParameters.TerrainNormalFX.ViewProj.SetValue(view * projection);
            ShaderParameters.TerrainNormalFX.World.SetValue(world);
            ShaderParameters.TerrainNormalFX.heightMapTexture.SetValue(heightMap);
           
            ShaderParameters.TerrainNormalFX.effect.CurrentTechnique = ShaderParameters.TerrainNormalFX.effect.Techniques["GenerateTerrainNormals"];

            ShaderParameters.TerrainNormalFX.effect.Begin();

            foreach (EffectPass pass in ShaderParameters.TerrainNormalFX.effect.CurrentTechnique.Passes)
            {

                pass.Begin();
                // A triangle fan with 2 primitives uses all 4 quad vertices.
                device.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
                pass.End();
            }

            ShaderParameters.TerrainNormalFX.effect.End();

            device.SetRenderTarget(0, null);
            device.DepthStencilBuffer = oldDepthBuffer; 

            // The target's texture goes with the target, so the caller gets a copy of its own.
            Vector4[] normals = new Vector4[heightMap.Width * heightMap.Height];
            // One Vector4 per texel, matching the target's Vector4 surface format; the array
            // length must equal width × height for GetData to fill it.
            this.renderTarget1.GetTexture().GetData<Vector4>(normals);
            normalMap = new Texture2D(device, heightMap.Width, heightMap.Height, 1, TextureUsage.None, SurfaceFormat.Vector4);
            normalMap.SetData<Vector4>(normals);

            // Safe to release here because normalMap already holds its own copy of the pixels.
            this.renderTarget1.Dispose();
            this.depthBuff.Dispose();
        
        }


    }
}
