// Stand-in for the XNA Framework 3.x core (Microsoft.Xna.Framework): math types, bounding volumes,
// GameTime, PlayerIndex, GameServiceContainer. Not the real XNA: only the members the program uses.
// The math is real arithmetic (right-handed, row vectors; Matrix hands on to System.Numerics.Matrix4x4).
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public static class MathHelper
    {
        public const float PiOver2 = (float)(Math.PI / 2), PiOver4 = (float)(Math.PI / 4);
        public static float Lerp(float value1, float value2, float amount) => value1 + (value2 - value1) * amount;
    }

    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X, Y;
        public Vector2(float value) { X = Y = value; }
        public Vector2(float x, float y) { X = x; Y = y; }
        public static Vector2 Zero => new Vector2();
        public float Length() => (float)Math.Sqrt(X * X + Y * Y);
        public void Normalize() { float l = Length(); X /= l; Y /= l; }
        public static float Dot(Vector2 a, Vector2 b) => a.X * b.X + a.Y * b.Y;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.X * b.X, a.Y * b.Y);
        public static Vector2 operator /(Vector2 a, Vector2 b) => new Vector2(a.X / b.X, a.Y / b.Y);
        public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public bool Equals(Vector2 o) => this == o;
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() << 7);
        public override string ToString() => "{X:" + X + " Y:" + Y + "}";
    }

    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X, Y, Z;
        public Vector3(float value) { X = Y = Z = value; }
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static Vector3 Zero => new Vector3(); public static Vector3 One => new Vector3(1);
        public static Vector3 Up => new Vector3(0, 1, 0);
        public static Vector3 Forward => new Vector3(0, 0, -1); public static Vector3 Backward => new Vector3(0, 0, 1);
        public float Length() => (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        public void Normalize() { float l = Length(); X /= l; Y /= l; Z /= l; }
        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).Length();
        public static Vector3 Transform(Vector3 v, Matrix m) => new Vector3(
            v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41, v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42, v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43);
        internal N.Vector3 ToN() => new N.Vector3(X, Y, Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.X, -a.Y, -a.Z);
        public static Vector3 operator *(Vector3 a, Vector3 b) => new Vector3(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
        public static Vector3 operator *(Vector3 a, float s) => new Vector3(a.X * s, a.Y * s, a.Z * s);
        public static Vector3 operator *(float s, Vector3 a) => a * s;
        public static Vector3 operator /(Vector3 a, Vector3 b) => new Vector3(a.X / b.X, a.Y / b.Y, a.Z / b.Z);
        public static Vector3 operator /(Vector3 a, float s) => new Vector3(a.X / s, a.Y / s, a.Z / s);
        public static bool operator ==(Vector3 a, Vector3 b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public bool Equals(Vector3 o) => this == o;
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() << 7) ^ (Z.GetHashCode() << 14);
        public override string ToString() => "{X:" + X + " Y:" + Y + " Z:" + Z + "}";
    }

    [Serializable]
    public struct Vector4
    {
        public float X, Y, Z, W;
        public Vector4(float value) { X = Y = Z = W = value; }
        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public static Vector4 Zero => new Vector4();
        public static Vector4 operator +(Vector4 a, Vector4 b) => new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
        public static Vector4 operator *(Vector4 a, float s) => new Vector4(a.X * s, a.Y * s, a.Z * s, a.W * s);
        public override string ToString() => "{X:" + X + " Y:" + Y + " Z:" + Z + " W:" + W + "}";
    }

    [Serializable]
    public struct Quaternion
    {
        public float X, Y, Z, W;
        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public static Quaternion Identity => new Quaternion(0, 0, 0, 1);
        internal N.Quaternion ToN() => new N.Quaternion(X, Y, Z, W);
        public override string ToString() => "{X:" + X + " Y:" + Y + " Z:" + Z + " W:" + W + "}";
    }

    [Serializable]
    public struct Matrix : IEquatable<Matrix>
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;
        public Matrix(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
                      float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14; M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34; M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }
        internal N.Matrix4x4 ToN() => new N.Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        internal static Matrix From(N.Matrix4x4 m) => new Matrix(m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44);
        public static Matrix Identity => From(N.Matrix4x4.Identity);
        public static Matrix CreateScale(float s) => From(N.Matrix4x4.CreateScale(s));
        public static Matrix CreateScale(float x, float y, float z) => From(N.Matrix4x4.CreateScale(x, y, z));
        public static Matrix CreateScale(Vector3 s) => From(N.Matrix4x4.CreateScale(s.ToN()));
        public static Matrix CreateTranslation(Vector3 p) => From(N.Matrix4x4.CreateTranslation(p.ToN()));
        public static Matrix CreateTranslation(float x, float y, float z) => From(N.Matrix4x4.CreateTranslation(x, y, z));
        public static Matrix CreateRotationY(float r) => From(N.Matrix4x4.CreateRotationY(r));
        public static Matrix CreateFromQuaternion(Quaternion q) => From(N.Matrix4x4.CreateFromQuaternion(q.ToN()));
        public static Matrix CreateLookAt(Vector3 camera, Vector3 target, Vector3 up) => From(N.Matrix4x4.CreateLookAt(camera.ToN(), target.ToN(), up.ToN()));
        public static Matrix CreateOrthographic(float w, float h, float near, float far) => From(N.Matrix4x4.CreateOrthographic(w, h, near, far));
        public static Matrix CreatePerspectiveFieldOfView(float fov, float aspect, float near, float far) => From(N.Matrix4x4.CreatePerspectiveFieldOfView(fov, aspect, near, far));
        public static Matrix Invert(Matrix m) { N.Matrix4x4.Invert(m.ToN(), out N.Matrix4x4 r); return From(r); }
        public static Matrix operator *(Matrix a, Matrix b) => From(a.ToN() * b.ToN());
        public static bool operator ==(Matrix a, Matrix b) => a.ToN() == b.ToN();
        public static bool operator !=(Matrix a, Matrix b) => !(a == b);
        public bool Equals(Matrix o) => this == o;
        public override bool Equals(object o) => o is Matrix m && this == m;
        public override int GetHashCode() => ToN().GetHashCode();
        public override string ToString() => ToN().ToString();
    }

    [Serializable]
    public struct Rectangle
    {
        public int X, Y, Width, Height;
        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
        public int Right => X + Width; public int Bottom => Y + Height;
        public override string ToString() => "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + "}";
    }

    [Serializable]
    public struct BoundingSphere
    {
        public Vector3 Center; public float Radius;
        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }
    }

    [Serializable]
    public struct BoundingBox
    {
        public Vector3 Min, Max;
        public BoundingBox(Vector3 min, Vector3 max) { Min = min; Max = max; }
    }

    public class GameTime
    {
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalRealTime = totalRealTime; ElapsedRealTime = elapsedRealTime; TotalGameTime = totalGameTime; ElapsedGameTime = elapsedGameTime;
        }
        public TimeSpan TotalRealTime { get; }
        public TimeSpan ElapsedRealTime { get; }
        public TimeSpan TotalGameTime { get; }
        public TimeSpan ElapsedGameTime { get; }
    }

    /// <summary>A service provider that services can be added to (as in XNA).</summary>
    public class GameServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        /// <summary>
        /// Takes any provider as given: a null provider, or one that is not of the service type, is
        /// stored here, whereas XNA's container throws for both.
        /// </summary>
        public void AddService(Type type, object provider) { services.Add(type, provider); }
        public object GetService(Type type) { services.TryGetValue(type, out object s); return s; }
    }
}
