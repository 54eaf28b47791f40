// Stand-in for XNA Framework 3.x graphics (Microsoft.Xna.Framework.Graphics, with Color as in 3.x).
// Not the real XNA: it draws nothing. The device, render states, effects, render targets, vertex and
// index buffers, sprite batch and models take their calls and keep plain state; Texture2D keeps its
// data (SetData then GetData round-trips); Viewport.Project/Unproject do real math.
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
    public enum Blend { Zero = 1, One, SourceColor, InverseSourceColor, SourceAlpha, InverseSourceAlpha, DestinationAlpha, InverseDestinationAlpha, DestinationColor, InverseDestinationColor, SourceAlphaSaturation }
    public enum BlendFunction { Add = 1, Subtract, ReverseSubtract, Min, Max }
    public enum CompareFunction { Never = 1, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    public enum MultiSampleType { None = 0, NonMaskable = 1, TwoSamples = 2, FourSamples = 4 }

    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct Color : IEquatable<Color>
    {
        byte r, g, b, a;
        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { this.r = Clamp(r); this.g = Clamp(g); this.b = Clamp(b); this.a = Clamp(a); }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) : this((int)(r * 255 + .5f), (int)(g * 255 + .5f), (int)(b * 255 + .5f), (int)(a * 255 + .5f)) { }
        public Color(Vector3 v) : this(v.X, v.Y, v.Z) { }
        public Color(Vector4 v) : this(v.X, v.Y, v.Z, v.W) { }
        public Color(Color rgb, byte a) : this(rgb.r, rgb.g, rgb.b, a) { }
        static byte Clamp(int v) => (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
        public byte R { get => r; set => r = value; }
        public byte G { get => g; set => g = value; }
        public byte B { get => b; set => b = value; }
        public byte A { get => a; set => a = value; }
        public uint PackedValue { get => (uint)(a << 24 | r << 16 | g << 8 | b); set { a = (byte)(value >> 24); r = (byte)(value >> 16); g = (byte)(value >> 8); b = (byte)value; } }
        public Vector3 ToVector3() => new Vector3(r / 255f, g / 255f, b / 255f);
        public Vector4 ToVector4() => new Vector4(r / 255f, g / 255f, b / 255f, a / 255f);
        public static Color Lerp(Color c1, Color c2, float t) => new Color(Vector4.Lerp(c1.ToVector4(), c2.ToVector4(), t));
        public static Color operator *(Color c, float s) => new Color(c.ToVector4() * s);
        public static bool operator ==(Color x, Color y) => x.PackedValue == y.PackedValue;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public bool Equals(Color o) => this == o;
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => (int)PackedValue;
        public override string ToString() => "{R:" + r + " G:" + g + " B:" + b + " A:" + a + "}";
        public static Color TransparentBlack => new Color(0, 0, 0, 0);
        public static Color TransparentWhite => new Color(255, 255, 255, 0);
        public static Color AliceBlue => new Color(240, 248, 255, 255); public static Color AntiqueWhite => new Color(250, 235, 215, 255); public static Color Aqua => new Color(0, 255, 255, 255); 
        public static Color Aquamarine => new Color(127, 255, 212, 255); public static Color Azure => new Color(240, 255, 255, 255); public static Color Beige => new Color(245, 245, 220, 255); 
        public static Color Bisque => new Color(255, 228, 196, 255); public static Color Black => new Color(0, 0, 0, 255); public static Color BlanchedAlmond => new Color(255, 235, 205, 255); 
        public static Color Blue => new Color(0, 0, 255, 255); public static Color BlueViolet => new Color(138, 43, 226, 255); public static Color Brown => new Color(165, 42, 42, 255); 
        public static Color BurlyWood => new Color(222, 184, 135, 255); public static Color CadetBlue => new Color(95, 158, 160, 255); public static Color Chartreuse => new Color(127, 255, 0, 255); 
        public static Color Chocolate => new Color(210, 105, 30, 255); public static Color Coral => new Color(255, 127, 80, 255); public static Color CornflowerBlue => new Color(100, 149, 237, 255); 
        public static Color Cornsilk => new Color(255, 248, 220, 255); public static Color Crimson => new Color(220, 20, 60, 255); public static Color Cyan => new Color(0, 255, 255, 255); 
        public static Color DarkBlue => new Color(0, 0, 139, 255); public static Color DarkCyan => new Color(0, 139, 139, 255); public static Color DarkGoldenrod => new Color(184, 134, 11, 255); 
        public static Color DarkGray => new Color(169, 169, 169, 255); public static Color DarkGreen => new Color(0, 100, 0, 255); public static Color DarkKhaki => new Color(189, 183, 107, 255); 
        public static Color DarkMagenta => new Color(139, 0, 139, 255); public static Color DarkOliveGreen => new Color(85, 107, 47, 255); public static Color DarkOrange => new Color(255, 140, 0, 255); 
        public static Color DarkOrchid => new Color(153, 50, 204, 255); public static Color DarkRed => new Color(139, 0, 0, 255); public static Color DarkSalmon => new Color(233, 150, 122, 255); 
        public static Color DarkSeaGreen => new Color(143, 188, 139, 255); public static Color DarkSlateBlue => new Color(72, 61, 139, 255); public static Color DarkSlateGray => new Color(47, 79, 79, 255); 
        public static Color DarkTurquoise => new Color(0, 206, 209, 255); public static Color DarkViolet => new Color(148, 0, 211, 255); public static Color DeepPink => new Color(255, 20, 147, 255); 
        public static Color DeepSkyBlue => new Color(0, 191, 255, 255); public static Color DimGray => new Color(105, 105, 105, 255); public static Color DodgerBlue => new Color(30, 144, 255, 255); 
        public static Color Firebrick => new Color(178, 34, 34, 255); public static Color FloralWhite => new Color(255, 250, 240, 255); public static Color ForestGreen => new Color(34, 139, 34, 255); 
        public static Color Fuchsia => new Color(255, 0, 255, 255); public static Color Gainsboro => new Color(220, 220, 220, 255); public static Color GhostWhite => new Color(248, 248, 255, 255); 
        public static Color Gold => new Color(255, 215, 0, 255); public static Color Goldenrod => new Color(218, 165, 32, 255); public static Color Gray => new Color(128, 128, 128, 255); 
        public static Color Green => new Color(0, 128, 0, 255); public static Color GreenYellow => new Color(173, 255, 47, 255); public static Color Honeydew => new Color(240, 255, 240, 255); 
        public static Color HotPink => new Color(255, 105, 180, 255); public static Color IndianRed => new Color(205, 92, 92, 255); public static Color Indigo => new Color(75, 0, 130, 255); 
        public static Color Ivory => new Color(255, 255, 240, 255); public static Color Khaki => new Color(240, 230, 140, 255); public static Color Lavender => new Color(230, 230, 250, 255); 
        public static Color LavenderBlush => new Color(255, 240, 245, 255); public static Color LawnGreen => new Color(124, 252, 0, 255); public static Color LemonChiffon => new Color(255, 250, 205, 255); 
        public static Color LightBlue => new Color(173, 216, 230, 255); public static Color LightCoral => new Color(240, 128, 128, 255); public static Color LightCyan => new Color(224, 255, 255, 255); 
        public static Color LightGoldenrodYellow => new Color(250, 250, 210, 255); public static Color LightGray => new Color(211, 211, 211, 255); public static Color LightGreen => new Color(144, 238, 144, 255); 
        public static Color LightPink => new Color(255, 182, 193, 255); public static Color LightSalmon => new Color(255, 160, 122, 255); public static Color LightSeaGreen => new Color(32, 178, 170, 255); 
        public static Color LightSkyBlue => new Color(135, 206, 250, 255); public static Color LightSlateGray => new Color(119, 136, 153, 255); public static Color LightSteelBlue => new Color(176, 196, 222, 255); 
        public static Color LightYellow => new Color(255, 255, 224, 255); public static Color Lime => new Color(0, 255, 0, 255); public static Color LimeGreen => new Color(50, 205, 50, 255); 
        public static Color Linen => new Color(250, 240, 230, 255); public static Color Magenta => new Color(255, 0, 255, 255); public static Color Maroon => new Color(128, 0, 0, 255); 
        public static Color MediumAquamarine => new Color(102, 205, 170, 255); public static Color MediumBlue => new Color(0, 0, 205, 255); public static Color MediumOrchid => new Color(186, 85, 211, 255); 
        public static Color MediumPurple => new Color(147, 112, 219, 255); public static Color MediumSeaGreen => new Color(60, 179, 113, 255); public static Color MediumSlateBlue => new Color(123, 104, 238, 255); 
        public static Color MediumSpringGreen => new Color(0, 250, 154, 255); public static Color MediumTurquoise => new Color(72, 209, 204, 255); public static Color MediumVioletRed => new Color(199, 21, 133, 255); 
        public static Color MidnightBlue => new Color(25, 25, 112, 255); public static Color MintCream => new Color(245, 255, 250, 255); public static Color MistyRose => new Color(255, 228, 225, 255); 
        public static Color Moccasin => new Color(255, 228, 181, 255); public static Color NavajoWhite => new Color(255, 222, 173, 255); public static Color Navy => new Color(0, 0, 128, 255); 
        public static Color OldLace => new Color(253, 245, 230, 255); public static Color Olive => new Color(128, 128, 0, 255); public static Color OliveDrab => new Color(107, 142, 35, 255); 
        public static Color Orange => new Color(255, 165, 0, 255); public static Color OrangeRed => new Color(255, 69, 0, 255); public static Color Orchid => new Color(218, 112, 214, 255); 
        public static Color PaleGoldenrod => new Color(238, 232, 170, 255); public static Color PaleGreen => new Color(152, 251, 152, 255); public static Color PaleTurquoise => new Color(175, 238, 238, 255); 
        public static Color PaleVioletRed => new Color(219, 112, 147, 255); public static Color PapayaWhip => new Color(255, 239, 213, 255); public static Color PeachPuff => new Color(255, 218, 185, 255); 
        public static Color Peru => new Color(205, 133, 63, 255); public static Color Pink => new Color(255, 192, 203, 255); public static Color Plum => new Color(221, 160, 221, 255); 
        public static Color PowderBlue => new Color(176, 224, 230, 255); public static Color Purple => new Color(128, 0, 128, 255); public static Color Red => new Color(255, 0, 0, 255); 
        public static Color RosyBrown => new Color(188, 143, 143, 255); public static Color RoyalBlue => new Color(65, 105, 225, 255); public static Color SaddleBrown => new Color(139, 69, 19, 255); 
        public static Color Salmon => new Color(250, 128, 114, 255); public static Color SandyBrown => new Color(244, 164, 96, 255); public static Color SeaGreen => new Color(46, 139, 87, 255); 
        public static Color SeaShell => new Color(255, 245, 238, 255); public static Color Sienna => new Color(160, 82, 45, 255); public static Color Silver => new Color(192, 192, 192, 255); 
        public static Color SkyBlue => new Color(135, 206, 235, 255); public static Color SlateBlue => new Color(106, 90, 205, 255); public static Color SlateGray => new Color(112, 128, 144, 255); 
        public static Color Snow => new Color(255, 250, 250, 255); public static Color SpringGreen => new Color(0, 255, 127, 255); public static Color SteelBlue => new Color(70, 130, 180, 255); 
        public static Color Tan => new Color(210, 180, 140, 255); public static Color Teal => new Color(0, 128, 128, 255); public static Color Thistle => new Color(216, 191, 216, 255); 
        public static Color Tomato => new Color(255, 99, 71, 255); public static Color Turquoise => new Color(64, 224, 208, 255); public static Color Violet => new Color(238, 130, 238, 255); 
        public static Color Wheat => new Color(245, 222, 179, 255); public static Color White => new Color(255, 255, 255, 255); public static Color WhiteSmoke => new Color(245, 245, 245, 255); 
        public static Color Yellow => new Color(255, 255, 0, 255); public static Color YellowGreen => new Color(154, 205, 50, 255); 
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinDepth, MaxDepth;
        public float AspectRatio => Height == 0 ? 0 : (float)Width / Height;
        public Rectangle TitleSafeArea => new Rectangle(X, Y, Width, Height);
        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Matrix m = world * view * projection;
            Vector3 v = Vector3.Transform(source, m);
            float a = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
            if (Math.Abs(a - 1f) > float.Epsilon) v /= a;
            return new Vector3((v.X + 1f) * 0.5f * Width + X, (-v.Y + 1f) * 0.5f * Height + Y, v.Z * (MaxDepth - MinDepth) + MinDepth);
        }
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
        public SurfaceFormat BackBufferFormat = SurfaceFormat.Color;
        public bool EnableAutoDepthStencil = true;
        public DepthFormat AutoDepthStencilFormat = DepthFormat.Depth24;
        public bool IsFullScreen;
    }

    /// <summary>The stand-in device: keeps the state it is given and draws nothing.</summary>
    public class GraphicsDevice : IDisposable
    {
        readonly RenderTarget2D[] renderTargets = new RenderTarget2D[4];
        public GraphicsDevice() : this(new PresentationParameters()) { }
        public GraphicsDevice(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            Viewport = BackBufferViewport;
            DepthStencilBuffer = new DepthStencilBuffer(this, presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight, presentationParameters.AutoDepthStencilFormat);
        }
        Viewport BackBufferViewport => new Viewport { Width = PresentationParameters.BackBufferWidth, Height = PresentationParameters.BackBufferHeight, MaxDepth = 1 };
        public PresentationParameters PresentationParameters { get; private set; }
        public GraphicsDeviceCapabilities GraphicsDeviceCapabilities => GraphicsAdapter.DefaultAdapter.GetCapabilities(DeviceType.Hardware);
        public Viewport Viewport { get; set; }
        public RenderState RenderState { get; } = new RenderState();
        public VertexStreamCollection Vertices { get; } = new VertexStreamCollection();
        public SamplerStateCollection SamplerStates { get; } = new SamplerStateCollection();
        public TextureCollection Textures { get; } = new TextureCollection();
        public TextureCollection VertexTextures { get; } = new TextureCollection();
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public DepthStencilBuffer DepthStencilBuffer { get; set; }
        public bool IsDisposed { get; private set; }
        public event EventHandler DeviceReset;

        /// <summary>Resizes the back buffer (done by the host control) and resets the viewport to it.</summary>
        public void Reset(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            Viewport = BackBufferViewport;
            DeviceReset?.Invoke(this, EventArgs.Empty);
        }
        public void Reset() { Reset(PresentationParameters); }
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
        public void Clear(ClearOptions options, Vector4 color, float depth, int stencil) { }
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount) { }
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct { }
        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, short[] indexData, int indexOffset, int primitiveCount) where T : struct { }
        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, int[] indexData, int indexOffset, int primitiveCount) where T : struct { }
        public void Present() { }
        public void Dispose() { IsDisposed = true; }
    }

    public class RenderState
    {
        public bool DepthBufferEnable = true, DepthBufferWriteEnable = true, AlphaBlendEnable, AlphaTestEnable, PointSpriteEnable, ScissorTestEnable, StencilEnable;
        public CullMode CullMode = CullMode.CullCounterClockwiseFace;
        public FillMode FillMode = FillMode.Solid;
        public Blend SourceBlend = Blend.One, DestinationBlend = Blend.Zero;
        public BlendFunction BlendFunction = BlendFunction.Add;
        public CompareFunction AlphaFunction = CompareFunction.Always, DepthBufferFunction = CompareFunction.LessEqual;
        public int ReferenceAlpha;
        public float PointSize = 1;
    }

    public class VertexStream
    {
        public VertexBuffer VertexBuffer { get; private set; }
        public int OffsetInBytes { get; private set; }
        public int VertexStride { get; private set; }
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride) { VertexBuffer = vb; OffsetInBytes = offsetInBytes; VertexStride = vertexStride; }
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
        public int MaxAnisotropy = 1, MaxMipLevel;
        public float MipMapLevelOfDetailBias;
    }

    public class SamplerStateCollection
    {
        readonly SamplerState[] states = new SamplerState[16];
        public SamplerState this[int index] => states[index] ?? (states[index] = new SamplerState());
    }

    public class TextureCollection
    {
        readonly Texture[] textures = new Texture[16];
        public Texture this[int index] { get => textures[index]; set => textures[index] = value; }
    }

    public class GraphicsDeviceCapabilities
    {
        public ShaderProfile MaxPixelShaderProfile { get; internal set; }
        public ShaderProfile MaxVertexShaderProfile { get; internal set; }
    }

    public class GraphicsAdapter
    {
        /// <summary>Stand-in setting: the pixel shader profile every adapter reports (a test may lower it).</summary>
        public static ShaderProfile StandInMaxPixelShaderProfile { get; set; } = ShaderProfile.PS_3_0;
        public static ReadOnlyCollection<GraphicsAdapter> Adapters { get; } = new ReadOnlyCollection<GraphicsAdapter>(new[] { new GraphicsAdapter() });
        public static GraphicsAdapter DefaultAdapter => Adapters[0];
        public string Description => "Stand-in adapter (draws nothing)";
        public GraphicsDeviceCapabilities GetCapabilities(DeviceType deviceType) =>
            new GraphicsDeviceCapabilities { MaxPixelShaderProfile = StandInMaxPixelShaderProfile, MaxVertexShaderProfile = ShaderProfile.VS_3_0 };
    }

    public abstract class GraphicsResource : IDisposable
    {
        public GraphicsDevice GraphicsDevice { get; protected set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool IsDisposed { get; private set; }
        public event EventHandler Disposing;
        public virtual void Dispose() { if (!IsDisposed) Disposing?.Invoke(this, EventArgs.Empty); IsDisposed = true; }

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
        public int LevelCount { get; protected set; } = 1;
        public SurfaceFormat Format { get; protected set; } = SurfaceFormat.Color;
        public virtual void Save(string filename, ImageFileFormat format) { }
    }

    /// <summary>A texture that keeps its texels (level 0) in memory, so SetData then GetData round-trips.</summary>
    public class Texture2D : Texture
    {
        byte[] data;      // level 0 texels, allocated on first access with the element size then used
        int texelSize;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height) : this(graphicsDevice, width, height, 1, TextureUsage.None, SurfaceFormat.Color) { }
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format)
        {
            GraphicsDevice = graphicsDevice; Width = width; Height = height; LevelCount = Math.Max(1, numberLevels); Format = format;
        }
        public int Width { get; }
        public int Height { get; }
        public TextureUsage TextureUsage { get; }

        byte[] Store<T>() where T : struct
        {
            if (data == null) { texelSize = Marshal.SizeOf(typeof(T)); data = new byte[Width * Height * texelSize]; }
            return data;
        }
        public void SetData<T>(T[] data) where T : struct { SetData(0, null, data, 0, data.Length, SetDataOptions.None); }
        public void SetData<T>(T[] data, int startIndex, int elementCount, SetDataOptions options) where T : struct { SetData(0, null, data, startIndex, elementCount, options); }
        public void SetData<T>(int level, Rectangle? rect, T[] data, int startIndex, int elementCount, SetDataOptions options) where T : struct
        {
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
        public override void Save(string filename, ImageFileFormat format) { File.WriteAllBytes(filename, data ?? new byte[0]); }
        public static Texture2D FromFile(GraphicsDevice graphicsDevice, string filename) => new Texture2D(graphicsDevice, 64, 64);
    }

    public class RenderTarget2D : GraphicsResource
    {
        Texture2D texture;
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : this(graphicsDevice, width, height, numberLevels, format, RenderTargetUsage.DiscardContents) { }
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, RenderTargetUsage usage)
        {
            GraphicsDevice = graphicsDevice; Width = width; Height = height; Format = format; RenderTargetUsage = usage;
        }
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
            : this(graphicsDevice, width, height, numberLevels, format) { }
        public int Width { get; }
        public int Height { get; }
        public SurfaceFormat Format { get; }
        public RenderTargetUsage RenderTargetUsage { get; }
        /// <summary>The target's texture (one per target), of the target's size.</summary>
        public Texture2D GetTexture() => texture ?? (texture = new Texture2D(GraphicsDevice, Width, Height, 1, TextureUsage.None, Format));
    }

    public class DepthStencilBuffer : GraphicsResource
    {
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format) { GraphicsDevice = graphicsDevice; Width = width; Height = height; Format = format; }
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format, MultiSampleType multiSampleType, int multiSampleQuality) : this(graphicsDevice, width, height, format) { }
        public int Width { get; }
        public int Height { get; }
        public DepthFormat Format { get; }
    }

    /// <summary>Base of the vertex and index buffers: keeps a copy of the data it is given.</summary>
    public abstract class DataBuffer : GraphicsResource
    {
        Array data;
        public int SizeInBytes { get; protected set; }
        public BufferUsage BufferUsage { get; protected set; }
        public void SetData<T>(T[] data) where T : struct { SetData(data, 0, data.Length); }
        public void SetData<T>(T[] data, int startIndex, int elementCount) where T : struct { T[] copy = new T[elementCount]; Array.Copy(data, startIndex, copy, 0, elementCount); this.data = copy; }
        public void SetData<T>(T[] data, int startIndex, int elementCount, SetDataOptions options) where T : struct { SetData(data, startIndex, elementCount); }
        public void SetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride) where T : struct { SetData(data, startIndex, elementCount); }
        public void GetData<T>(T[] data) where T : struct { GetData(data, 0, data.Length); }
        public void GetData<T>(T[] data, int startIndex, int elementCount) where T : struct { if (this.data is T[] d) Array.Copy(d, 0, data, startIndex, Math.Min(elementCount, d.Length)); }
    }

    public class VertexBuffer : DataBuffer
    {
        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage) { GraphicsDevice = graphicsDevice; SizeInBytes = sizeInBytes; BufferUsage = usage; }
        public VertexBuffer(GraphicsDevice graphicsDevice, Type vertexType, int elementCount, BufferUsage usage)
            : this(graphicsDevice, Marshal.SizeOf(vertexType) * elementCount, usage) { }
    }

    public class IndexBuffer : DataBuffer
    {
        public IndexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage, IndexElementSize elementSize) { GraphicsDevice = graphicsDevice; SizeInBytes = sizeInBytes; BufferUsage = usage; IndexElementSize = elementSize; }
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
        public VertexElement[] GetVertexElements() => (VertexElement[])elements.Clone();
        public int GetVertexStrideSize(int stream) => GetVertexStrideSize(elements, stream);
        /// <summary>The stride of a stream: the end of its furthest element.</summary>
        public static int GetVertexStrideSize(VertexElement[] elements, int stream)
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

    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct VertexPositionColor
    {
        public Vector3 Position; public Color Color;
        public VertexPositionColor(Vector3 position, Color color) { Position = position; Color = color; }
        public static readonly VertexElement[] VertexElements = {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Color, VertexElementMethod.Default, VertexElementUsage.Color, 0) };
        public static int SizeInBytes => 16;
    }

    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct VertexPositionNormalTexture
    {
        public Vector3 Position, Normal; public Vector2 TextureCoordinate;
        public VertexPositionNormalTexture(Vector3 position, Vector3 normal, Vector2 textureCoordinate) { Position = position; Normal = normal; TextureCoordinate = textureCoordinate; }
        public static readonly VertexElement[] VertexElements = {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 24, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0) };
        public static int SizeInBytes => 32;
    }

    // ---- Effects: any parameter or technique name is answered; each technique has one pass. ----

    public class EffectPool : IDisposable { public void Dispose() { } }
    public struct CompilerMacro { public string Name, Definition; }
    public enum CompilerIncludeHandlerType { Local, System }
    public abstract class CompilerIncludeHandler { public abstract Stream Open(CompilerIncludeHandlerType includeType, string filename); }

    public struct CompiledEffect
    {
        readonly byte[] code;
        internal CompiledEffect(byte[] code, bool success, string errors) { this.code = code; Success = success; ErrorsAndWarnings = errors; }
        public bool Success { get; }
        public string ErrorsAndWarnings { get; }
        public byte[] GetEffectCode() => code;
    }

    public class Effect : GraphicsResource
    {
        EffectTechnique currentTechnique;
        public Effect(GraphicsDevice graphicsDevice, byte[] effectCode, CompilerOptions options, EffectPool pool) { GraphicsDevice = graphicsDevice; }
        public Effect(GraphicsDevice graphicsDevice, Stream effectCodeFileStream, CompilerOptions options, EffectPool pool) { GraphicsDevice = graphicsDevice; }
        protected Effect(GraphicsDevice graphicsDevice, Effect cloneSource) { GraphicsDevice = graphicsDevice; }
        public virtual Effect Clone(GraphicsDevice device) => new Effect(device, this);
        public EffectParameterCollection Parameters { get; } = new EffectParameterCollection();
        public EffectTechniqueCollection Techniques { get; } = new EffectTechniqueCollection();
        public EffectTechnique CurrentTechnique { get => currentTechnique ?? (currentTechnique = Techniques[0]); set => currentTechnique = value; }
        public void Begin() { }
        public void Begin(SaveStateMode saveStateMode) { }
        public void End() { }
        public void CommitChanges() { }
        /// <summary>Compiling always succeeds here; the code bytes are the source text.</summary>
        public static CompiledEffect CompileEffectFromSource(string effectFileSource, CompilerMacro[] preprocessorDefines, CompilerIncludeHandler includeHandler, CompilerOptions options, TargetPlatform platform)
            => new CompiledEffect(System.Text.Encoding.UTF8.GetBytes(effectFileSource ?? ""), true, "");
        public static CompiledEffect CompileEffectFromFile(string effectFile, CompilerMacro[] preprocessorDefines, CompilerIncludeHandler includeHandler, CompilerOptions options, TargetPlatform platform)
            => CompileEffectFromSource(File.ReadAllText(effectFile), preprocessorDefines, includeHandler, options, platform);
    }

    public class EffectParameter
    {
        object value;
        internal EffectParameter(string name) { Name = name; }
        public string Name { get; }
        public EffectParameterCollection Elements { get; } = null;
        public void SetValue(bool value) { this.value = value; }
        public void SetValue(bool[] value) { this.value = value; }
        public void SetValue(int value) { this.value = value; }
        public void SetValue(int[] value) { this.value = value; }
        public void SetValue(float value) { this.value = value; }
        public void SetValue(float[] value) { this.value = value; }
        public void SetValue(Vector2 value) { this.value = value; }
        public void SetValue(Vector2[] value) { this.value = value; }
        public void SetValue(Vector3 value) { this.value = value; }
        public void SetValue(Vector3[] value) { this.value = value; }
        public void SetValue(Vector4 value) { this.value = value; }
        public void SetValue(Vector4[] value) { this.value = value; }
        public void SetValue(Quaternion value) { this.value = value; }
        public void SetValue(Matrix value) { this.value = value; }
        public void SetValue(Matrix[] value) { this.value = value; }
        public void SetValue(Texture value) { this.value = value; }
        public void SetValue(string value) { this.value = value; }
        T Get<T>() => value is T t ? t : default(T);
        public bool GetValueBoolean() => Get<bool>();
        public int GetValueInt32() => Get<int>();
        public float GetValueSingle() => Get<float>();
        public float[] GetValueSingleArray(int count) => Get<float[]>();
        public Vector2 GetValueVector2() => Get<Vector2>();
        public Vector3 GetValueVector3() => Get<Vector3>();
        public Vector4 GetValueVector4() => Get<Vector4>();
        public Quaternion GetValueQuaternion() => Get<Quaternion>();
        public Matrix GetValueMatrix() => Get<Matrix>();
        public Matrix[] GetValueMatrixArray(int count) => Get<Matrix[]>();
        public Texture2D GetValueTexture2D() => Get<Texture2D>();
        public string GetValueString() => Get<string>();
    }

    public class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        readonly List<EffectParameter> list = new List<EffectParameter>();
        public EffectParameter this[string name] { get { EffectParameter p = list.Find(x => x.Name == name); if (p == null) list.Add(p = new EffectParameter(name)); return p; } }
        public EffectParameter this[int index] => list[index];
        public int Count => list.Count;
        public IEnumerator<EffectParameter> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class EffectPass
    {
        internal EffectPass(string name) { Name = name; }
        public string Name { get; }
        public void Begin() { }
        public void End() { }
    }

    public class EffectPassCollection : IEnumerable<EffectPass>
    {
        readonly List<EffectPass> list = new List<EffectPass> { new EffectPass("P0") };
        public EffectPass this[int index] => list[index];
        public EffectPass this[string name] => list.Find(p => p.Name == name) ?? list[0];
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

    public class EffectTechniqueCollection : IEnumerable<EffectTechnique>
    {
        readonly List<EffectTechnique> list = new List<EffectTechnique>();
        public EffectTechnique this[string name] { get { EffectTechnique t = list.Find(x => x.Name == name); if (t == null) list.Add(t = new EffectTechnique(name)); return t; } }
        public EffectTechnique this[int index] => index < list.Count ? list[index] : this["Technique" + index];
        public int Count => list.Count;
        public IEnumerator<EffectTechnique> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // ---- Models: content placeholders have no meshes. ----

    public class ModelBone
    {
        public ModelBone(string name, int index, Matrix transform, ModelBone parent) { Name = name; Index = index; Transform = transform; Parent = parent; }
        public string Name { get; }
        public int Index { get; }
        public Matrix Transform { get; set; }
        public ModelBone Parent { get; }
        public ModelBoneCollection Children { get; internal set; } = new ModelBoneCollection(new ModelBone[0]);
    }
    public class ModelBoneCollection : ReadOnlyCollection<ModelBone> { public ModelBoneCollection(IList<ModelBone> list) : base(list) { } }
    public class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        public ModelMeshCollection(IList<ModelMesh> list) : base(list) { }
        public ModelMesh this[string name] { get { foreach (ModelMesh m in this) if (m.Name == name) return m; throw new KeyNotFoundException(name); } }
    }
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
        public object Tag { get; set; }
    }

    public class ModelMesh
    {
        public ModelMesh(string name, ModelBone parentBone, VertexBuffer vertexBuffer, IndexBuffer indexBuffer, IList<ModelMeshPart> meshParts)
        {
            Name = name; ParentBone = parentBone; VertexBuffer = vertexBuffer; IndexBuffer = indexBuffer; MeshParts = new ModelMeshPartCollection(meshParts);
        }
        public string Name { get; }
        public ModelBone ParentBone { get; }
        public VertexBuffer VertexBuffer { get; }
        public IndexBuffer IndexBuffer { get; }
        public ModelMeshPartCollection MeshParts { get; }
        public ModelEffectCollection Effects { get { List<Effect> l = new List<Effect>(); foreach (ModelMeshPart p in MeshParts) if (p.Effect != null && !l.Contains(p.Effect)) l.Add(p.Effect); return new ModelEffectCollection(l); } }
        public BoundingSphere BoundingSphere { get; set; }
        public object Tag { get; set; }
        public void Draw() { }
        public void Draw(SaveStateMode saveStateMode) { }
    }

    public class Model
    {
        public Model() : this(new[] { new ModelBone("Root", 0, Matrix.Identity, null) }, new ModelMesh[0]) { }
        public Model(IList<ModelBone> bones, IList<ModelMesh> meshes) { Bones = new ModelBoneCollection(bones); Meshes = new ModelMeshCollection(meshes); }
        public ModelBoneCollection Bones { get; }
        public ModelMeshCollection Meshes { get; }
        public ModelBone Root => Bones.Count > 0 ? Bones[0] : null;
        public object Tag { get; set; }
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < Bones.Count; i++)
                destinationBoneTransforms[i] = Bones[i].Parent == null ? Bones[i].Transform : Bones[i].Transform * destinationBoneTransforms[Bones[i].Parent.Index];
        }
        public void CopyBoneTransformsTo(Matrix[] destinationBoneTransforms) { for (int i = 0; i < Bones.Count; i++) destinationBoneTransforms[i] = Bones[i].Transform; }
        public void CopyBoneTransformsFrom(Matrix[] sourceBoneTransforms) { for (int i = 0; i < Bones.Count; i++) Bones[i].Transform = sourceBoneTransforms[i]; }
    }

    // ---- 2D ----

    /// <summary>Placeholder font: each character is 8 wide, each line 16 high.</summary>
    public class SpriteFont
    {
        public const int CharWidth = 8;
        public int LineSpacing { get; set; } = 16;
        public float Spacing { get; set; }
        public char? DefaultCharacter { get; set; }
        public Vector2 MeasureString(string text)
        {
            string[] lines = (text ?? "").Split('\n');
            int width = 0;
            foreach (string l in lines) width = Math.Max(width, l.TrimEnd('\r').Length);
            return new Vector2(width * CharWidth, lines.Length * LineSpacing);
        }
        public Vector2 MeasureString(System.Text.StringBuilder text) => MeasureString(text.ToString());
    }

    public class SpriteBatch : GraphicsResource
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) { GraphicsDevice = graphicsDevice; }
        public void Begin() { }
        public void Begin(SpriteBlendMode blendMode) { }
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix) { }
        public void End() { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) { }
        public void Draw(Texture2D texture, Vector2 position, Color color) { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color) { }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color) { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth) { }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) { }
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color) { }
        public void DrawString(SpriteFont spriteFont, System.Text.StringBuilder text, Vector2 position, Color color) { }
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { }
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) { }
    }
}
