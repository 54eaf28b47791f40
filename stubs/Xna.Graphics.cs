// Stand-in for XNA Framework 3.x graphics (Microsoft.Xna.Framework.Graphics, with Color as in 3.x).
// Not the real XNA: it draws nothing. The device, render states, effects, render targets, vertex and
// index buffers, sprite batch and models take their calls and keep plain state; Texture2D keeps its
// data (SetData then GetData round-trips); Viewport.Unproject does real math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum PrimitiveType { PointList = 1, LineList, LineStrip, TriangleList, TriangleStrip, TriangleFan }
    public enum BufferUsage { None = 0, Points = 64, WriteOnly = 8 }
    public enum SurfaceFormat { Unknown = -1, Color = 1, Bgr32 = 2, Bgra5551, Bgr565, Alpha8, Single, HalfSingle, Vector2, HalfVector2, Vector4, HalfVector4, Rgba64, Rgba1010102, Rg32, Depth24 }
    [Flags] public enum ClearOptions { Target = 1, DepthBuffer = 2, Stencil = 4 }
    public enum DepthFormat { Unknown = -1, Depth15Stencil1 = 56, Depth16 = 54, Depth24 = 51, Depth24Stencil8 = 48, Depth32 = 52 }
    public enum RenderTargetUsage { DiscardContents, PreserveContents, PlatformContents }
    [Flags] public enum TextureUsage { None = 0, AutoGenerateMipMap = 1024, Linear = 1073741824, Tiled = -2147483648 }
    [Flags] public enum SetDataOptions { None = 0, Discard = 8192, NoOverwrite = 4096 }
    public enum ImageFileFormat { Bmp, Jpg, Tga, Png, Dds, Ppm, Dib, Hdr, Pfm }
    public enum CullMode { None = 1, Clockwise = 2, CullClockwiseFace = 2, CounterClockwise = 3, CullCounterClockwiseFace = 3 }
    public enum FillMode { Point = 1, WireFrame = 2, Solid = 3 }
    public enum TextureAddressMode { Wrap = 1, Mirror, Clamp, Border, MirrorOnce }
    public enum TextureFilter { None, Point, Linear, Anisotropic, PyramidalQuad = 6, GaussianQuad }
    public enum IndexElementSize { SixteenBits, ThirtyTwoBits }
    public enum VertexElementFormat { Single, Vector2, Vector3, Vector4, Color, Byte4, Short2, Short4, Rgba32, NormalizedShort2, NormalizedShort4, HalfVector2 = 15, HalfVector4, Unused }
    public enum VertexElementMethod { Default, UV = 4, LookUp, LookUpPresampled }
    public enum VertexElementUsage { Position, BlendWeight, BlendIndices, Normal, PointSize, TextureCoordinate, Tangent, Binormal, TessellateFactor, Color = 10, Fog, Depth, Sample }
    [Flags] public enum CompilerOptions { None = 0, Debug = 1, SkipValidation = 2, SkipOptimization = 4, PackMatrixRowMajor = 8, PackMatrixColumnMajor = 16, PartialPrecision = 32, AvoidFlowControl = 512, PreferFlowControl = 1024, NotCloneable = 2048 }
    public enum TargetPlatform { Unknown, Windows, Xbox360, Zune }
    public enum SpriteBlendMode { None, AlphaBlend, Additive }
    public enum SpriteSortMode { Deferred, Immediate, Texture, BackToFront, FrontToBack }
    public enum SaveStateMode { None, SaveState }
    [Flags] public enum SpriteEffects { None = 0, FlipHorizontally = 1, FlipVertically = 256 }
    public enum ShaderProfile { Unknown, PS_1_1, PS_1_2, PS_1_3, PS_1_4, PS_2_0, PS_2_A, PS_2_B, PS_2_SW, PS_3_0, XPS_3_0, VS_1_1, VS_2_0, VS_2_A, VS_2_SW, VS_3_0, XVS_3_0 }
    public enum DeviceType { Hardware = 1, Reference = 2, NullReference = 4 }

    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct Color
    {
        byte r, g, b, a;
        public Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { this.r = Clamp(r); this.g = Clamp(g); this.b = Clamp(b); this.a = Clamp(a); }
        public Color(float r, float g, float b, float a) : this((int)(r * 255 + .5f), (int)(g * 255 + .5f), (int)(b * 255 + .5f), (int)(a * 255 + .5f)) { }
        static byte Clamp(int v) => (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
        public override string ToString() => "{R:" + r + " G:" + g + " B:" + b + " A:" + a + "}";
        public static Color TransparentBlack => new Color(0, 0, 0, 0);
        public static Color TransparentWhite => new Color(255, 255, 255, 0);
        public static Color AliceBlue => new Color(240, 248, 255, 255);
        public static Color Black => new Color(0, 0, 0, 255);
        public static Color Blue => new Color(0, 0, 255, 255);
        public static Color DarkRed => new Color(139, 0, 0, 255);
        public static Color Honeydew => new Color(240, 255, 240, 255);
        public static Color IndianRed => new Color(205, 92, 92, 255);
        public static Color LightGreen => new Color(144, 238, 144, 255);
        public static Color Red => new Color(255, 0, 0, 255);
        public static Color White => new Color(255, 255, 255, 255);
        public static Color WhiteSmoke => new Color(245, 245, 245, 255);
        public static Color Yellow => new Color(255, 255, 0, 255);
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinDepth, MaxDepth;
        public Vector3 Unproject(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Matrix m = Matrix.Invert(world * view * projection);
            source.X = (source.X - X) / Width * 2f - 1f;
            source.Y = -((source.Y - Y) / Height * 2f - 1f);
            source.Z = (source.Z - MinDepth) / (MaxDepth - MinDepth);
            Vector3 v = Vector3.Transform(source, m);
            float a = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
            if (Math.Abs(a - 1f) > float.Epsilon) v /= a;
            return v;
        }
    }

    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth = 800, BackBufferHeight = 600;
        public DepthFormat AutoDepthStencilFormat = DepthFormat.Depth24;
    }

    /// <summary>The stand-in device: keeps the state it is given and draws nothing.</summary>
    public class GraphicsDevice : IDisposable
    {
        readonly RenderTarget2D[] renderTargets = new RenderTarget2D[4];
        public GraphicsDevice(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            Viewport = BackBufferViewport;
            DepthStencilBuffer = new DepthStencilBuffer(this, presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight, presentationParameters.AutoDepthStencilFormat);
        }
        Viewport BackBufferViewport => new Viewport { Width = PresentationParameters.BackBufferWidth, Height = PresentationParameters.BackBufferHeight, MaxDepth = 1 };
        public PresentationParameters PresentationParameters { get; private set; }
        public Viewport Viewport { get; set; }
        public RenderState RenderState { get; } = new RenderState();
        public VertexStreamCollection Vertices { get; } = new VertexStreamCollection();
        public SamplerStateCollection SamplerStates { get; } = new SamplerStateCollection();
        public TextureCollection Textures { get; } = new TextureCollection();
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public DepthStencilBuffer DepthStencilBuffer { get; set; }

        /// <summary>Resizes the back buffer (done by the host control) and resets the viewport to it.</summary>
        public void Reset(PresentationParameters presentationParameters)
        {
            // Unlike XNA, which raises DeviceResetting and DeviceReset and rebuilds its resources,
            // this only swaps the parameters and resets the viewport, and DepthStencilBuffer is
            // not replaced at the new size.
            PresentationParameters = presentationParameters;
            Viewport = BackBufferViewport;
        }
        /// <summary>Binding a target sets the viewport to its size; null binds the back buffer again.</summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            renderTargets[renderTargetIndex] = renderTarget;
            if (renderTargetIndex == 0)
                Viewport = renderTarget == null ? BackBufferViewport : new Viewport { Width = renderTarget.Width, Height = renderTarget.Height, MaxDepth = 1 };
        }
        public RenderTarget2D GetRenderTarget(int renderTargetIndex) => renderTargets[renderTargetIndex];
        public void Clear(Color color) { }
        public void Clear(ClearOptions options, Color color, float depth, int stencil) { }
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount) { }
        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, short[] indexData, int indexOffset, int primitiveCount) where T : struct { }
        public void Dispose() { }
    }

    public class RenderState
    {
        public bool DepthBufferEnable = true, AlphaBlendEnable, AlphaTestEnable;
        public CullMode CullMode = CullMode.CullCounterClockwiseFace;
        public FillMode FillMode = FillMode.Solid;
    }

    public class VertexStream
    {
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride) { }
        public void SetFrequency(int frequency) { }
        public void SetFrequencyOfIndexData(int frequency) { }
        public void SetFrequencyOfInstanceData(int frequency) { }
    }

    public class VertexStreamCollection
    {
        readonly VertexStream[] streams = { new VertexStream(), new VertexStream(), new VertexStream(), new VertexStream(), new VertexStream(), new VertexStream(), new VertexStream(), new VertexStream() };
        public VertexStream this[int index] => streams[index];
    }

    public class SamplerState
    {
        public TextureAddressMode AddressU = TextureAddressMode.Wrap, AddressV = TextureAddressMode.Wrap, AddressW = TextureAddressMode.Wrap;
        public TextureFilter MagFilter = TextureFilter.Linear, MinFilter = TextureFilter.Linear, MipFilter = TextureFilter.Linear;
    }

    public class SamplerStateCollection
    {
        readonly SamplerState[] states = new SamplerState[16];
        public SamplerState this[int index] => states[index] ?? (states[index] = new SamplerState());
    }

    public class TextureCollection
    {
        /// <summary>
        /// A texture assigned here is dropped and cannot be read back, whereas XNA binds it to the
        /// sampler of that index.
        /// </summary>
        public Texture this[int index] { set { } }
    }

    public class GraphicsDeviceCapabilities
    {
        public ShaderProfile MaxPixelShaderProfile { get; internal set; }
    }

    public class GraphicsAdapter
    {
        /// <summary>Stand-in setting: the pixel shader profile every adapter reports, from STANDIN_MAX_PIXEL_SHADER_PROFILE (PS_3_0 when unset; a test may lower it).</summary>
        public static ShaderProfile StandInMaxPixelShaderProfile { get; set; } =
            (ShaderProfile)Enum.Parse(typeof(ShaderProfile), Environment.GetEnvironmentVariable("STANDIN_MAX_PIXEL_SHADER_PROFILE") ?? "PS_3_0");
        public static ReadOnlyCollection<GraphicsAdapter> Adapters { get; } = new ReadOnlyCollection<GraphicsAdapter>(new[] { new GraphicsAdapter() });
        /// <summary>
        /// The deviceType argument is ignored and the answer does not depend on the hardware,
        /// unlike XNA, which queries the adapter; a variable value that is not a ShaderProfile name
        /// makes Enum.Parse throw, so type initialization fails.
        /// </summary>
        public GraphicsDeviceCapabilities GetCapabilities(DeviceType deviceType) =>
            new GraphicsDeviceCapabilities { MaxPixelShaderProfile = StandInMaxPixelShaderProfile };
    }

    public abstract class GraphicsResource : IDisposable
    {
        public GraphicsDevice GraphicsDevice { get; protected set; }
        public virtual void Dispose() { }

        // Copies between a struct array and a byte store (used by the resources that keep their data).
        internal static void CopyIn<T>(T[] src, int startIndex, int count, byte[] dst, int dstOffset) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            GCHandle h = GCHandle.Alloc(src, GCHandleType.Pinned);
            try { Marshal.Copy(h.AddrOfPinnedObject() + startIndex * size, dst, dstOffset, count * size); } finally { h.Free(); }
        }
        internal static void CopyOut<T>(byte[] src, int srcOffset, T[] dst, int startIndex, int count) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            GCHandle h = GCHandle.Alloc(dst, GCHandleType.Pinned);
            try { Marshal.Copy(src, srcOffset, h.AddrOfPinnedObject() + startIndex * size, count * size); } finally { h.Free(); }
        }
    }

    public abstract class Texture : GraphicsResource
    {
        public virtual void Save(string filename, ImageFileFormat format) { }
    }

    /// <summary>A texture that keeps its texels (level 0) in memory, so SetData then GetData round-trips.</summary>
    public class Texture2D : Texture
    {
        byte[] data;      // level 0 texels, allocated on first access with the element size then used
        int texelSize;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height) : this(graphicsDevice, width, height, 1, TextureUsage.None, SurfaceFormat.Color) { }
        /// <summary>
        /// numberLevels, usage and format are ignored, so only level 0 exists and Store fixes its
        /// byte size later, whereas XNA allocates every level in the given SurfaceFormat.
        /// </summary>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format)
        {
            GraphicsDevice = graphicsDevice; Width = width; Height = height;
        }
        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// The element type of the first SetData or GetData call fixes the texel size: a 4×2
        /// texture first touched with Color gets 4×2×4 = 32 bytes, and later calls with a larger
        /// type are checked against those 32 bytes.
        /// </summary>
        byte[] Store<T>() where T : struct
        {
            if (data == null) { texelSize = Marshal.SizeOf(typeof(T)); data = new byte[Width * Height * texelSize]; }
            return data;
        }
        public void SetData<T>(T[] data) where T : struct { SetData(0, null, data, 0, data.Length, SetDataOptions.None); }
        public void SetData<T>(int level, Rectangle? rect, T[] data, int startIndex, int elementCount, SetDataOptions options) where T : struct
        {
            // Any other level is skipped without error, where XNA writes that mip level or throws
            // if the texture has no such level.
            if (level != 0) return;
            Rectangle r = Check<T>(rect, data, startIndex, elementCount);
            byte[] store = Store<T>();
            int size = Marshal.SizeOf(typeof(T));
            if (rect == null) { CopyIn(data, startIndex, elementCount, store, 0); return; }
            for (int row = 0; row < r.Height; row++)
                CopyIn(data, startIndex + row * r.Width, r.Width, store, ((r.Y + row) * Width + r.X) * size);
        }
        public void GetData<T>(T[] data) where T : struct { GetData(0, null, data, 0, data.Length); }
        public void GetData<T>(T[] data, int startIndex, int elementCount) where T : struct { GetData(0, null, data, startIndex, elementCount); }
        public void GetData<T>(int level, Rectangle? rect, T[] data, int startIndex, int elementCount) where T : struct
        {
            // As in SetData, any other level leaves the array untouched.
            if (level != 0) return;
            Rectangle r = Check<T>(rect, data, startIndex, elementCount);
            byte[] store = Store<T>();
            int size = Marshal.SizeOf(typeof(T));
            if (rect == null) { CopyOut(store, 0, data, startIndex, elementCount); return; }
            for (int row = 0; row < r.Height; row++)
                CopyOut(store, ((r.Y + row) * Width + r.X) * size, data, startIndex + row * r.Width, r.Width);
        }
        // As XNA: the element count must fit the texture (or equal the rectangle's texels) and the array.
        Rectangle Check<T>(Rectangle? rect, T[] data, int startIndex, int elementCount) where T : struct
        {
            Rectangle r = rect ?? new Rectangle(0, 0, Width, Height);
            int size = Marshal.SizeOf(typeof(T)), bytes = Store<T>().Length;
            bool fits = rect == null ? elementCount * size <= bytes : (elementCount == r.Width * r.Height && r.X >= 0 && r.Y >= 0 && r.Right <= Width && r.Bottom <= Height && (r.Bottom * Width) * size <= bytes);
            if (!fits || startIndex < 0 || startIndex + elementCount > data.Length)
                throw new ArgumentException("The size of the data passed in is too large or too small for this resource.");
            return r;
        }
        /// <summary>
        /// Writes the raw level-0 bytes whatever the format argument, not an encoded image file as
        /// XNA does; a texture that was never touched writes an empty file.
        /// </summary>
        public override void Save(string filename, ImageFileFormat format) { File.WriteAllBytes(filename, data ?? new byte[0]); }
    }

    public class RenderTarget2D : GraphicsResource
    {
        /// <summary>
        /// Nothing draws into this texture, so it holds only what SetData put there, while XNA's
        /// GetTexture gives what was rendered to the target.
        /// </summary>
        Texture2D texture;
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : this(graphicsDevice, width, height, numberLevels, format, RenderTargetUsage.DiscardContents) { }
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, RenderTargetUsage usage)
        {
            GraphicsDevice = graphicsDevice; Width = width; Height = height; Format = format;
        }
        public int Width { get; }
        public int Height { get; }
        public SurfaceFormat Format { get; }
        /// <summary>The target's texture (one per target), of the target's size.</summary>
        public Texture2D GetTexture() => texture ?? (texture = new Texture2D(GraphicsDevice, Width, Height, 1, TextureUsage.None, Format));
    }

    public class DepthStencilBuffer : GraphicsResource
    {
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format) { GraphicsDevice = graphicsDevice; }
    }

    /// <summary>Base of the vertex and index buffers: takes the data and keeps nothing.</summary>
    public abstract class DataBuffer : GraphicsResource
    {
        public int SizeInBytes { get; protected set; }
        public void SetData<T>(T[] data) where T : struct { }
    }

    public class VertexBuffer : DataBuffer
    {
        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage) { GraphicsDevice = graphicsDevice; SizeInBytes = sizeInBytes; }
        public VertexBuffer(GraphicsDevice graphicsDevice, Type vertexType, int elementCount, BufferUsage usage)
            : this(graphicsDevice, Marshal.SizeOf(vertexType) * elementCount, usage) { }
    }

    public class IndexBuffer : DataBuffer
    {
        public IndexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage, IndexElementSize elementSize) { GraphicsDevice = graphicsDevice; SizeInBytes = sizeInBytes; IndexElementSize = elementSize; }
        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage)
            : this(graphicsDevice, Marshal.SizeOf(indexType) * elementCount, usage, Marshal.SizeOf(indexType) == 2 ? IndexElementSize.SixteenBits : IndexElementSize.ThirtyTwoBits) { }
        public IndexElementSize IndexElementSize { get; }
    }

    [Serializable]
    public struct VertexElement
    {
        public short Stream, Offset;
        public VertexElementFormat VertexElementFormat;
        public VertexElementMethod VertexElementMethod;
        public VertexElementUsage VertexElementUsage;
        public byte UsageIndex;
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
            Stream = stream; Offset = offset; VertexElementFormat = elementFormat; VertexElementMethod = elementMethod; VertexElementUsage = elementUsage; UsageIndex = usageIndex;
        }
        internal int Size
        {
            get
            {
                switch (VertexElementFormat)
                {
                    case VertexElementFormat.Vector2: return 8;
                    case VertexElementFormat.Vector3: return 12;
                    case VertexElementFormat.Vector4: return 16;
                    case VertexElementFormat.Short4: case VertexElementFormat.NormalizedShort4: case VertexElementFormat.HalfVector4: return 8;
                    case VertexElementFormat.Unused: return 0;
                    default: return 4;
                }
            }
        }
    }

    public class VertexDeclaration : GraphicsResource
    {
        readonly VertexElement[] elements;
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { GraphicsDevice = graphicsDevice; this.elements = (VertexElement[])elements.Clone(); }
        /// <summary>The stride of a stream: the end of its furthest element.</summary>
        public int GetVertexStrideSize(int stream)
        {
            int size = 0;
            foreach (VertexElement e in elements) if (e.Stream == stream) size = Math.Max(size, e.Offset + e.Size);
            return size;
        }
    }

    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct VertexPositionTexture
    {
        public Vector3 Position; public Vector2 TextureCoordinate;
        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate) { Position = position; TextureCoordinate = textureCoordinate; }
        public static readonly VertexElement[] VertexElements = {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0) };
        public static int SizeInBytes => 20;
    }

    // ---- Effects: any parameter or technique name is answered; each technique has one pass. ----

    public class EffectPool { }
    public struct CompilerMacro { }
    public abstract class CompilerIncludeHandler { }

    public struct CompiledEffect
    {
        readonly byte[] code;
        internal CompiledEffect(byte[] code, bool success) { this.code = code; Success = success; }
        public bool Success { get; }
        public byte[] GetEffectCode() => code;
    }

    public class Effect : GraphicsResource
    {
        EffectTechnique currentTechnique;
        /// <summary>
        /// effectCode, options and pool are ignored, so parameters and techniques exist for
        /// whatever names are asked, not only for those the compiled effect declares as in XNA.
        /// </summary>
        public Effect(GraphicsDevice graphicsDevice, byte[] effectCode, CompilerOptions options, EffectPool pool) { GraphicsDevice = graphicsDevice; }
        public EffectParameterCollection Parameters { get; } = new EffectParameterCollection();
        public EffectTechniqueCollection Techniques { get; } = new EffectTechniqueCollection();
        /// <summary>
        /// XNA starts with the effect's first technique; here it starts with the one named
        /// Technique0, created on demand.
        /// </summary>
        public EffectTechnique CurrentTechnique { get => currentTechnique ?? (currentTechnique = Techniques["Technique0"]); set => currentTechnique = value; }
        public void Begin() { }
        public void End() { }
        /// <summary>Compiling always succeeds here; the code bytes are the source text.</summary>
        public static CompiledEffect CompileEffectFromSource(string effectFileSource, CompilerMacro[] preprocessorDefines, CompilerIncludeHandler includeHandler, CompilerOptions options, TargetPlatform platform)
            => new CompiledEffect(System.Text.Encoding.UTF8.GetBytes(effectFileSource ?? ""), true);
    }

    public class EffectParameter
    {
        object value;
        internal EffectParameter(string name) { Name = name; }
        public string Name { get; }
        public void SetValue(bool value) { this.value = value; }
        public void SetValue(int value) { this.value = value; }
        public void SetValue(float value) { this.value = value; }
        public void SetValue(float[] value) { this.value = value; }
        public void SetValue(Vector2 value) { this.value = value; }
        public void SetValue(Vector3 value) { this.value = value; }
        public void SetValue(Matrix value) { this.value = value; }
        public void SetValue(Matrix[] value) { this.value = value; }
        public void SetValue(Texture value) { this.value = value; }
        public Matrix GetValueMatrix() => value is Matrix m ? m : default(Matrix);
        public Texture2D GetValueTexture2D() => value as Texture2D;
    }

    public class EffectParameterCollection
    {
        readonly List<EffectParameter> list = new List<EffectParameter>();
        /// <summary>
        /// XNA gives null for a name the effect does not declare; here a new parameter is added and
        /// kept under that name.
        /// </summary>
        public EffectParameter this[string name] { get { EffectParameter p = list.Find(x => x.Name == name); if (p == null) list.Add(p = new EffectParameter(name)); return p; } }
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectPassCollection : IEnumerable<EffectPass>
    {
        readonly List<EffectPass> list = new List<EffectPass> { new EffectPass() };
        public EffectPass this[int index] => list[index];
        public int Count => list.Count;
        public IEnumerator<EffectPass> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class EffectTechnique
    {
        internal EffectTechnique(string name) { Name = name; }
        public string Name { get; }
        public EffectPassCollection Passes { get; } = new EffectPassCollection();
    }

    public class EffectTechniqueCollection
    {
        readonly List<EffectTechnique> list = new List<EffectTechnique>();
        public EffectTechnique this[string name] { get { EffectTechnique t = list.Find(x => x.Name == name); if (t == null) list.Add(t = new EffectTechnique(name)); return t; } }
    }

    // ---- Models: content placeholders have no meshes. ----

    public class ModelBone
    {
        public ModelBone(string name, int index, Matrix transform, ModelBone parent) { Index = index; Transform = transform; Parent = parent; }
        public int Index { get; }
        public Matrix Transform { get; }
        public ModelBone Parent { get; }
    }
    public class ModelBoneCollection : ReadOnlyCollection<ModelBone> { public ModelBoneCollection(IList<ModelBone> list) : base(list) { } }
    public class ModelMeshCollection : ReadOnlyCollection<ModelMesh> { public ModelMeshCollection(IList<ModelMesh> list) : base(list) { } }
    public class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart> { public ModelMeshPartCollection(IList<ModelMeshPart> list) : base(list) { } }
    public class ModelEffectCollection : ReadOnlyCollection<Effect> { public ModelEffectCollection(IList<Effect> list) : base(list) { } }

    public class ModelMeshPart
    {
        public Effect Effect { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public int StreamOffset { get; set; }
        public int VertexStride { get; set; }
        public int BaseVertex { get; set; }
        public int NumVertices { get; set; }
        public int StartIndex { get; set; }
        public int PrimitiveCount { get; set; }
    }

    public class ModelMesh
    {
        public ModelMesh(string name, ModelBone parentBone, VertexBuffer vertexBuffer, IndexBuffer indexBuffer, IList<ModelMeshPart> meshParts)
        {
            ParentBone = parentBone; VertexBuffer = vertexBuffer; IndexBuffer = indexBuffer; MeshParts = new ModelMeshPartCollection(meshParts);
        }
        public ModelBone ParentBone { get; }
        public VertexBuffer VertexBuffer { get; }
        public IndexBuffer IndexBuffer { get; }
        public ModelMeshPartCollection MeshParts { get; }
        public ModelEffectCollection Effects { get { List<Effect> l = new List<Effect>(); foreach (ModelMeshPart p in MeshParts) if (p.Effect != null && !l.Contains(p.Effect)) l.Add(p.Effect); return new ModelEffectCollection(l); } }
    }

    public class Model
    {
        public Model() : this(new[] { new ModelBone("Root", 0, Matrix.Identity, null) }, new ModelMesh[0]) { }
        public Model(IList<ModelBone> bones, IList<ModelMesh> meshes) { Bones = new ModelBoneCollection(bones); Meshes = new ModelMeshCollection(meshes); }
        public ModelBoneCollection Bones { get; }
        public ModelMeshCollection Meshes { get; }
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < Bones.Count; i++)
                destinationBoneTransforms[i] = Bones[i].Parent == null ? Bones[i].Transform : Bones[i].Transform * destinationBoneTransforms[Bones[i].Parent.Index];
        }
    }

    // ---- 2D ----

    /// <summary>Placeholder font: each character is 8 wide, each line 16 high.</summary>
    public class SpriteFont
    {
        public const int CharWidth = 8;
        public int LineSpacing { get; } = 16;
        /// <summary>
        /// Null text measures as one empty line, 0×16, where XNA throws; "Hello\r\nab" gives a
        /// widest line of 5 characters over 2 lines, so 40×32.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            string[] lines = (text ?? "").Split('\n');
            int width = 0;
            foreach (string l in lines) width = Math.Max(width, l.TrimEnd('\r').Length);
            return new Vector2(width * CharWidth, lines.Length * LineSpacing);
        }
    }

    public class SpriteBatch : GraphicsResource
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) { GraphicsDevice = graphicsDevice; }
        /// <summary>
        /// No Begin and End pairing is checked, unlike XNA, which throws InvalidOperationException
        /// for a second Begin, or for Draw or End without Begin.
        /// </summary>
        public void Begin() { }
        public void Begin(SpriteBlendMode blendMode) { }
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }
        public void End() { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color) { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth) { }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) { }
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color) { }
    }
}
