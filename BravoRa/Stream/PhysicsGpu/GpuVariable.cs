/*
 * Holds one simulation quantity as a pair of same-sized Vector4 float textures that shader passes
 * alternate between. Values are collected in the properties list, divided by scaleRange and
 * uploaded into both textures, either all at once or texel by texel, and the read texture is then
 * bound to the effect parameter. After a pass renders into the write target, SwapBuffers exchanges
 * the two roles. UnScale copies the write texture back into properties at full scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using System.Collections.Generic;
using BravoRa.Stream.PhysicsGpu;

namespace BravoRa.Stream.PhysicsGpu
{
    public class GpuVariable : GpuVariableInterface
    {
        #region variables & interface
        public Texture2D _read
        {
            get { return read; }
            set { read = value;}
        }
        private Texture2D read;
        public Texture2D _write
        {
            get { return write; }
            set { write = value; }
        }
        private Texture2D write;
        /// <summary>
        /// Scratch slots used only by SwapBuffers to exchange the texture pair and the
        /// render-target pair.
        /// </summary>
        private Texture2D swapTexture;
        private RenderTarget2D writeRenderTarget;
        private RenderTarget2D readRenderTarget;
        private DepthStencilBuffer depthBuff;
        private RenderTarget2D swapTarget;
        /// <summary>
        /// CPU-side mirror of every texel, sized to the mode's target, so whole-texture uploads
        /// match the texel count and partial uploads can point into it.
        /// </summary>
        private Vector4[] texValues;
        /// <summary>
        /// Next texel that SetSubTexData writes; SetTexData sets it to the property count, so later
        /// partial uploads append after the bulk data.
        /// </summary>
        private int texIndex;
        /// <summary>
        /// Total texels in the target (side length squared), and the point at which texIndex wraps
        /// back to 0.
        /// </summary>
        private int maxCount;
        public string technique;
        private EffectParameter gpuPointer;
        public EffectParameter _gpuPointer
        {
            get { return gpuPointer; }
            set { gpuPointer = value; }
        }
        public string gpuParamName;
        private string outTexName;
        public float minimumValue;
        /// <summary>
        /// Divisor applied to every component before upload, and the multiplier applied on
        /// read-back.
        /// </summary>
        public float scaleRange;
        public Enums_Stream.GpuProcessorMode processorMode;
        public bool isDynamic;
        /// <summary>
        /// Unscaled values, one Vector4 per texel, in upload order.
        /// </summary>
        public List<Vector4> properties = new List<Vector4>();

        public RenderTarget2D _writeRenderTarget
        {
            get { return writeRenderTarget; }
            set { writeRenderTarget = value; }
        }
        public RenderTarget2D _readRenderTarget
        {
            get { return readRenderTarget; }
            set { readRenderTarget = value; }
        }
        public DepthStencilBuffer _depthBuff
        {
            get { return depthBuff; }
            set { depthBuff = value; }
        }
        #endregion

        public GpuVariable()
        {

        }

        public GpuVariable(string shadeTechnique, EffectParameter gpuParameterPointer, Enums_Stream.GpuProcessorMode ProcessorMode, bool Update, float minValue, float maxValue)
        {
            technique = shadeTechnique;
            outTexName = shadeTechnique;
            processorMode = ProcessorMode;
            isDynamic = Update;
            #region rendertargets
            GraphicsDevice graphicsDevice = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            // Only the Indexed and Spatial modes allocate targets, each sized to its own square
            // side length; the Vector4 surface format keeps the values at float precision.
            if (ProcessorMode == Enums_Stream.GpuProcessorMode.Indexed)
            {
                writeRenderTarget = new RenderTarget2D(graphicsDevice, Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE, Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE, 1, SurfaceFormat.Vector4);
                readRenderTarget = new RenderTarget2D(graphicsDevice, Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE, Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE, 1, SurfaceFormat.Vector4);
                depthBuff = new DepthStencilBuffer(graphicsDevice, Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE, Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE, DepthFormat.Depth24);
                texValues = new Vector4[Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE * Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE];
                maxCount = Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE * Statics_Stream.GPU_ProcessorSettings.INDEXED_TARGET_SIZE;
            }
            else if (ProcessorMode == Enums_Stream.GpuProcessorMode.Spatial)
            {
                writeRenderTarget = new RenderTarget2D(graphicsDevice, Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE, Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE, 1, SurfaceFormat.Vector4);
                readRenderTarget = new RenderTarget2D(graphicsDevice, Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE, Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE, 1, SurfaceFormat.Vector4);
                depthBuff = new DepthStencilBuffer(graphicsDevice, Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE, Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE, DepthFormat.Depth24);
                texValues = new Vector4[Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE * Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE];
                maxCount = Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE * Statics_Stream.GPU_ProcessorSettings.SPATIAL_TARGET_SIZE;
            }
            texIndex = 0;
            // The device's own depth buffer is saved here and restored at the end, because the
            // square targets are cleared with a depth buffer of their own size.
            DepthStencilBuffer storedStencil = graphicsDevice.DepthStencilBuffer;
            graphicsDevice.SetRenderTarget(0, readRenderTarget);
            graphicsDevice.DepthStencilBuffer = depthBuff;
            // Each target is cleared to zero; setting the target back to null resolves it, so
            // GetTexture returns the cleared contents.
            graphicsDevice.Clear(ClearOptions.Target, Color.TransparentBlack, 1.0f, 0);
            graphicsDevice.SetRenderTarget(0, null);
            read = readRenderTarget.GetTexture();
            graphicsDevice.SetRenderTarget(0, writeRenderTarget);
            graphicsDevice.Clear(ClearOptions.Target, Color.TransparentBlack, 1.0f, 0);
            graphicsDevice.SetRenderTarget(0, null);
            write = writeRenderTarget.GetTexture();
            graphicsDevice.DepthStencilBuffer = storedStencil;
            #endregion
            gpuPointer = gpuParameterPointer;
            minimumValue = minValue;
            // With a negative minimum the range is maxValue alone, otherwise it is the span: min 2
            // and max 10 give 8, while min -5 and max 10 give 10.
            if (minimumValue < 0)
            {
                scaleRange = maxValue;
            }
            else
            {
                scaleRange = maxValue - minimumValue;
            }
        }

        /// <summary>
        /// Unused components are padded with scaleRange, so after scaling they read as 1.0: value 4
        /// with scaleRange 8 uploads as (0.5, 1, 1, 1).
        /// </summary>
        public virtual void AddProperty(float value)
        {
            properties.Add(new Vector4(value, scaleRange, scaleRange, scaleRange));
        }
        public virtual void AddProperty(Vector2 value)
        {
            properties.Add(new Vector4(value.X, value.Y, scaleRange, scaleRange));
        }
        public virtual void AddProperty(Vector3 value)
        {
            properties.Add(new Vector4(value.X, value.Y, value.Z, scaleRange));
        }
        public virtual void AddProperty(Vector4 value)
        {
            properties.Add(new Vector4(value.X, value.Y, value.Z, value.W));
        }
        public virtual void AddProperty(Quaternion value)
        {
            properties.Add(new Vector4(value.X, value.Y, value.Z, value.W));
        }

        /// <summary>
        /// Overwrites an existing entry with -scaleRange in all four components, which uploads as
        /// -1 per component; the index must already exist in the list.
        /// </summary>
        public virtual void ClearProperty(int value)
        {
            properties[value] = new Vector4(-scaleRange);
        }

        /// <summary>
        /// Rebuilds the first properties.Count texels of the mirror and uploads the whole array to
        /// both textures, so they start identical. Texels past the count keep whatever the mirror
        /// held before, and more properties than maxCount would run past the end of the mirror.
        /// </summary>
        public virtual void SetTexData()
        {
            for (int x = 0; x < properties.Count; x++)
            {
                texValues[x].X = properties[x].X / scaleRange;
                texValues[x].Y = properties[x].Y / scaleRange;
                texValues[x].Z = properties[x].Z / scaleRange;
                texValues[x].W = properties[x].W / scaleRange;
            }
            texIndex = properties.Count;
            read.SetData<Vector4>(texValues);
            write.SetData<Vector4>(texValues);
            gpuPointer.SetValue(read);
        }

        public virtual void SetSubTexData(int startIndex, int count)
        {
            // Property x goes to texel texIndex, not to texel x: with texIndex 5, startIndex 2 and
            // count 3, properties 2 to 4 land in texels 5 to 7, and texIndex ends at 8.
            for (int x = startIndex; x < startIndex + count; x++)
            {
                // Once every texel has been used, writing restarts at texel 0 and overwrites the
                // oldest entries.
                if (texIndex >= maxCount)
                {
                    texIndex = 0;
                }
                texValues[texIndex].X = properties[x].X / scaleRange;
                texValues[texIndex].Y = properties[x].Y / scaleRange;
                texValues[texIndex].Z = properties[x].Z / scaleRange;
                texValues[texIndex].W = properties[x].W / scaleRange;
                // Rows are the texture's width, so on a 256-wide target texel 300 is at column 44,
                // row 1.
                Rectangle newRect = new Rectangle(texIndex % read.Width, texIndex / read.Width, 1, 1);
                // The same single texel is written into both textures, so it holds the new value
                // whichever role each texture has.
                read.SetData<Vector4>(0, newRect, texValues, texIndex, 1, SetDataOptions.Discard);
                write.SetData<Vector4>(0, newRect, texValues, texIndex, 1, SetDataOptions.Discard);
                texIndex++;
            }
            gpuPointer.SetValue(read);
        }

        /// <summary>
        /// Reads the write texture back into properties and multiplies by scaleRange, so texel 0.5
        /// with scaleRange 8 becomes 4. Property i is taken from texel i, which matches the layout
        /// SetTexData produces.
        /// </summary>
        public virtual void UnScale()
        {
            // The read-back buffer holds every texel of the mode's target, as GetData needs it to
            // match the texture's texel count.
            Vector4[] tmp = new Vector4[maxCount];
            write.GetData<Vector4>(tmp);
            for (int x = 0; x < properties.Count; x++)
            {
                properties[x] = tmp[x] * scaleRange;
            }
        }
        public void SwapBuffers()
        {
            // Textures and render targets are swapped together so each target stays paired with
            // its own texture. The effect is then rebound, so the next pass samples what was just
            // written.
            swapTexture = read;
            read = write;
            write = swapTexture;
            swapTarget = readRenderTarget;
            readRenderTarget = writeRenderTarget;
            writeRenderTarget = swapTarget;
            gpuPointer.SetValue(read);
        }

        public void WriteToFile()
        {
            // Both textures are saved as DDS files named after the technique, using relative
            // paths.
            write.Save(outTexName + "_Write.dds", ImageFileFormat.Dds);
            read.Save(outTexName + "_Read.dds", ImageFileFormat.Dds);
        }
    }
}
