// Stand-in for the XNA Framework 3.x core (Microsoft.Xna.Framework): math types, bounding volumes,
// GameTime, PlayerIndex, GameServiceContainer. Not the real XNA: only the members the program uses.
// The math is real arithmetic (right-handed, row vectors; Matrix hands on to System.Numerics.Matrix4x4).
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }
    public enum ContainmentType { Disjoint, Contains, Intersects }

    public static class MathHelper
    {
        public const float Pi = (float)Math.PI, TwoPi = (float)(Math.PI * 2), PiOver2 = (float)(Math.PI / 2), PiOver4 = (float)(Math.PI / 4), E = (float)Math.E;
        public static float ToRadians(float degrees) => degrees * (Pi / 180f);
        public static float ToDegrees(float radians) => radians * (180f / Pi);
        public static float Clamp(float value, float min, float max) => value < min ? min : (value > max ? max : value);
        public static float Lerp(float value1, float value2, float amount) => value1 + (value2 - value1) * amount;
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Distance(float a, float b) => Math.Abs(a - b);
        public static float SmoothStep(float a, float b, float t) { t = Clamp(t, 0, 1); return Lerp(a, b, t * t * (3 - 2 * t)); }
        public static float WrapAngle(float angle) { angle = (float)Math.IEEERemainder(angle, TwoPi); if (angle <= -Pi) angle += TwoPi; else if (angle > Pi) angle -= TwoPi; return angle; }
    }

    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X, Y;
        public Vector2(float value) { X = Y = value; }
        public Vector2(float x, float y) { X = x; Y = y; }
        public static Vector2 Zero => new Vector2(); public static Vector2 One => new Vector2(1);
        public static Vector2 UnitX => new Vector2(1, 0); public static Vector2 UnitY => new Vector2(0, 1);
        public float Length() => (float)Math.Sqrt(X * X + Y * Y);
        public float LengthSquared() => X * X + Y * Y;
        public void Normalize() { float l = Length(); X /= l; Y /= l; }
        public static Vector2 Normalize(Vector2 v) { v.Normalize(); return v; }
        public static float Dot(Vector2 a, Vector2 b) => a.X * b.X + a.Y * b.Y;
        public static float Distance(Vector2 a, Vector2 b) => (a - b).Length();
        public static float DistanceSquared(Vector2 a, Vector2 b) => (a - b).LengthSquared();
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * t;
        public static Vector2 Min(Vector2 a, Vector2 b) => new Vector2(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y));
        public static Vector2 Max(Vector2 a, Vector2 b) => new Vector2(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        public static Vector2 Clamp(Vector2 v, Vector2 min, Vector2 max) => Min(Max(v, min), max);
        public static Vector2 Transform(Vector2 v, Matrix m) => new Vector2(v.X * m.M11 + v.Y * m.M21 + m.M41, v.X * m.M12 + v.Y * m.M22 + m.M42);
        public static Vector2 TransformNormal(Vector2 v, Matrix m) => new Vector2(v.X * m.M11 + v.Y * m.M21, v.X * m.M12 + v.Y * m.M22);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.X, -a.Y);
        public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.X * b.X, a.Y * b.Y);
        public static Vector2 operator *(Vector2 a, float s) => new Vector2(a.X * s, a.Y * s);
        public static Vector2 operator *(float s, Vector2 a) => a * s;
        public static Vector2 operator /(Vector2 a, Vector2 b) => new Vector2(a.X / b.X, a.Y / b.Y);
        public static Vector2 operator /(Vector2 a, float s) => new Vector2(a.X / s, a.Y / s);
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
        public Vector3(Vector2 v, float z) { X = v.X; Y = v.Y; Z = z; }
        public static Vector3 Zero => new Vector3(); public static Vector3 One => new Vector3(1);
        public static Vector3 UnitX => new Vector3(1, 0, 0); public static Vector3 UnitY => new Vector3(0, 1, 0); public static Vector3 UnitZ => new Vector3(0, 0, 1);
        public static Vector3 Up => new Vector3(0, 1, 0); public static Vector3 Down => new Vector3(0, -1, 0);
        public static Vector3 Right => new Vector3(1, 0, 0); public static Vector3 Left => new Vector3(-1, 0, 0);
        public static Vector3 Forward => new Vector3(0, 0, -1); public static Vector3 Backward => new Vector3(0, 0, 1);
        public float Length() => (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        public float LengthSquared() => X * X + Y * Y + Z * Z;
        public void Normalize() { float l = Length(); X /= l; Y /= l; Z /= l; }
        public static Vector3 Normalize(Vector3 v) { v.Normalize(); return v; }
        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).Length();
        public static float DistanceSquared(Vector3 a, Vector3 b) => (a - b).LengthSquared();
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
        public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
        public static Vector3 Clamp(Vector3 v, Vector3 min, Vector3 max) => Min(Max(v, min), max);
        public static Vector3 Negate(Vector3 v) => -v;
        public static Vector3 Add(Vector3 a, Vector3 b) => a + b;
        public static Vector3 Subtract(Vector3 a, Vector3 b) => a - b;
        public static Vector3 Multiply(Vector3 a, float s) => a * s;
        public static Vector3 Multiply(Vector3 a, Vector3 b) => a * b;
        public static Vector3 Reflect(Vector3 v, Vector3 n) => v - 2 * Dot(v, n) * n;
        public static Vector3 Transform(Vector3 v, Matrix m) => new Vector3(
            v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41, v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42, v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43);
        public static Vector3 TransformNormal(Vector3 v, Matrix m) => new Vector3(
            v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31, v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32, v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33);
        public static Vector3 Transform(Vector3 v, Quaternion q) => From(N.Vector3.Transform(v.ToN(), q.ToN()));
        public static void Transform(ref Vector3 v, ref Matrix m, out Vector3 r) { r = Transform(v, m); }
        public static void Transform(Vector3[] src, ref Matrix m, Vector3[] dst) { for (int i = 0; i < src.Length; i++) dst[i] = Transform(src[i], m); }
        internal N.Vector3 ToN() => new N.Vector3(X, Y, Z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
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
    public struct Vector4 : IEquatable<Vector4>
    {
        public float X, Y, Z, W;
        public Vector4(float value) { X = Y = Z = W = value; }
        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public Vector4(Vector3 v, float w) { X = v.X; Y = v.Y; Z = v.Z; W = w; }
        public Vector4(Vector2 v, float z, float w) { X = v.X; Y = v.Y; Z = z; W = w; }
        public static Vector4 Zero => new Vector4(); public static Vector4 One => new Vector4(1);
        public float Length() => (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
        public float LengthSquared() => X * X + Y * Y + Z * Z + W * W;
        public void Normalize() { float l = Length(); X /= l; Y /= l; Z /= l; W /= l; }
        public static Vector4 Normalize(Vector4 v) { v.Normalize(); return v; }
        public static float Dot(Vector4 a, Vector4 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W;
        public static Vector4 Lerp(Vector4 a, Vector4 b, float t) => a + (b - a) * t;
        public static Vector4 Transform(Vector4 v, Matrix m) => new Vector4(
            v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + v.W * m.M41, v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + v.W * m.M42,
            v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + v.W * m.M43, v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + v.W * m.M44);
        public static Vector4 Transform(Vector3 v, Matrix m) => Transform(new Vector4(v, 1), m);
        public static Vector4 operator +(Vector4 a, Vector4 b) => new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
        public static Vector4 operator -(Vector4 a, Vector4 b) => new Vector4(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
        public static Vector4 operator -(Vector4 a) => new Vector4(-a.X, -a.Y, -a.Z, -a.W);
        public static Vector4 operator *(Vector4 a, Vector4 b) => new Vector4(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W);
        public static Vector4 operator *(Vector4 a, float s) => new Vector4(a.X * s, a.Y * s, a.Z * s, a.W * s);
        public static Vector4 operator *(float s, Vector4 a) => a * s;
        public static Vector4 operator /(Vector4 a, Vector4 b) => new Vector4(a.X / b.X, a.Y / b.Y, a.Z / b.Z, a.W / b.W);
        public static Vector4 operator /(Vector4 a, float s) => new Vector4(a.X / s, a.Y / s, a.Z / s, a.W / s);
        public static bool operator ==(Vector4 a, Vector4 b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W;
        public static bool operator !=(Vector4 a, Vector4 b) => !(a == b);
        public bool Equals(Vector4 o) => this == o;
        public override bool Equals(object o) => o is Vector4 v && this == v;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() << 7) ^ (Z.GetHashCode() << 14) ^ (W.GetHashCode() << 21);
        public override string ToString() => "{X:" + X + " Y:" + Y + " Z:" + Z + " W:" + W + "}";
    }

    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X, Y, Z, W;
        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public Quaternion(Vector3 v, float w) { X = v.X; Y = v.Y; Z = v.Z; W = w; }
        public static Quaternion Identity => new Quaternion(0, 0, 0, 1);
        internal N.Quaternion ToN() => new N.Quaternion(X, Y, Z, W);
        internal static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
        public static Quaternion CreateFromAxisAngle(Vector3 axis, float angle) => From(N.Quaternion.CreateFromAxisAngle(axis.ToN(), angle));
        public static Quaternion CreateFromYawPitchRoll(float yaw, float pitch, float roll) => From(N.Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll));
        public static Quaternion CreateFromRotationMatrix(Matrix m) => From(N.Quaternion.CreateFromRotationMatrix(m.ToN()));
        public float Length() => (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
        public float LengthSquared() => X * X + Y * Y + Z * Z + W * W;
        public void Normalize() { float l = Length(); X /= l; Y /= l; Z /= l; W /= l; }
        public static Quaternion Normalize(Quaternion q) { q.Normalize(); return q; }
        public void Conjugate() { X = -X; Y = -Y; Z = -Z; }
        public static Quaternion Conjugate(Quaternion q) { q.Conjugate(); return q; }
        public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.ToN()));
        public static float Dot(Quaternion a, Quaternion b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W;
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => From(N.Quaternion.Slerp(a.ToN(), b.ToN(), t));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => From(N.Quaternion.Lerp(a.ToN(), b.ToN(), t));
        public static Quaternion Concatenate(Quaternion a, Quaternion b) => b * a;
        public static Quaternion Multiply(Quaternion a, Quaternion b) => a * b;
        // XNA's product: a * b applies b first, then a (same as System.Numerics).
        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.ToN() * b.ToN());
        public static Quaternion operator *(Quaternion a, float s) => new Quaternion(a.X * s, a.Y * s, a.Z * s, a.W * s);
        public static Quaternion operator +(Quaternion a, Quaternion b) => new Quaternion(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
        public static Quaternion operator -(Quaternion a, Quaternion b) => new Quaternion(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
        public static Quaternion operator -(Quaternion a) => new Quaternion(-a.X, -a.Y, -a.Z, -a.W);
        public static bool operator ==(Quaternion a, Quaternion b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public bool Equals(Quaternion o) => this == o;
        public override bool Equals(object o) => o is Quaternion q && this == q;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() << 7) ^ (Z.GetHashCode() << 14) ^ (W.GetHashCode() << 21);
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
        public Vector3 Translation { get => new Vector3(M41, M42, M43); set { M41 = value.X; M42 = value.Y; M43 = value.Z; } }
        public Vector3 Up { get => new Vector3(M21, M22, M23); set { M21 = value.X; M22 = value.Y; M23 = value.Z; } }
        public Vector3 Down { get => -Up; set => Up = -value; }
        public Vector3 Right { get => new Vector3(M11, M12, M13); set { M11 = value.X; M12 = value.Y; M13 = value.Z; } }
        public Vector3 Left { get => -Right; set => Right = -value; }
        public Vector3 Backward { get => new Vector3(M31, M32, M33); set { M31 = value.X; M32 = value.Y; M33 = value.Z; } }
        public Vector3 Forward { get => -Backward; set => Backward = -value; }
        public float Determinant() => ToN().GetDeterminant();
        public static Matrix CreateScale(float s) => From(N.Matrix4x4.CreateScale(s));
        public static Matrix CreateScale(float x, float y, float z) => From(N.Matrix4x4.CreateScale(x, y, z));
        public static Matrix CreateScale(Vector3 s) => From(N.Matrix4x4.CreateScale(s.ToN()));
        public static Matrix CreateTranslation(Vector3 p) => From(N.Matrix4x4.CreateTranslation(p.ToN()));
        public static Matrix CreateTranslation(float x, float y, float z) => From(N.Matrix4x4.CreateTranslation(x, y, z));
        public static Matrix CreateRotationX(float r) => From(N.Matrix4x4.CreateRotationX(r));
        public static Matrix CreateRotationY(float r) => From(N.Matrix4x4.CreateRotationY(r));
        public static Matrix CreateRotationZ(float r) => From(N.Matrix4x4.CreateRotationZ(r));
        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle) => From(N.Matrix4x4.CreateFromAxisAngle(axis.ToN(), angle));
        public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll) => From(N.Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
        public static Matrix CreateFromQuaternion(Quaternion q) => From(N.Matrix4x4.CreateFromQuaternion(q.ToN()));
        public static Matrix CreateLookAt(Vector3 camera, Vector3 target, Vector3 up) => From(N.Matrix4x4.CreateLookAt(camera.ToN(), target.ToN(), up.ToN()));
        public static Matrix CreateWorld(Vector3 position, Vector3 forward, Vector3 up) => From(N.Matrix4x4.CreateWorld(position.ToN(), forward.ToN(), up.ToN()));
        public static Matrix CreateBillboard(Vector3 obj, Vector3 camera, Vector3 up, Vector3? forward) => From(N.Matrix4x4.CreateBillboard(obj.ToN(), camera.ToN(), up.ToN(), (forward ?? Vector3.Forward).ToN()));
        public static Matrix CreateOrthographic(float w, float h, float near, float far) => From(N.Matrix4x4.CreateOrthographic(w, h, near, far));
        public static Matrix CreateOrthographicOffCenter(float l, float r, float b, float t, float near, float far) => From(N.Matrix4x4.CreateOrthographicOffCenter(l, r, b, t, near, far));
        public static Matrix CreatePerspectiveFieldOfView(float fov, float aspect, float near, float far) => From(N.Matrix4x4.CreatePerspectiveFieldOfView(fov, aspect, near, far));
        public static Matrix CreatePerspective(float w, float h, float near, float far) => From(N.Matrix4x4.CreatePerspective(w, h, near, far));
        public static Matrix Invert(Matrix m) { N.Matrix4x4.Invert(m.ToN(), out N.Matrix4x4 r); return From(r); }
        public static void Invert(ref Matrix m, out Matrix r) { r = Invert(m); }
        public static Matrix Transpose(Matrix m) => From(N.Matrix4x4.Transpose(m.ToN()));
        public static Matrix Lerp(Matrix a, Matrix b, float t) => From(N.Matrix4x4.Lerp(a.ToN(), b.ToN(), t));
        public static Matrix Multiply(Matrix a, Matrix b) => a * b;
        public static void Multiply(ref Matrix a, ref Matrix b, out Matrix r) { r = a * b; }
        public static Matrix operator *(Matrix a, Matrix b) => From(a.ToN() * b.ToN());
        public static Matrix operator *(Matrix a, float s) => From(a.ToN() * s);
        public static Matrix operator +(Matrix a, Matrix b) => From(a.ToN() + b.ToN());
        public static Matrix operator -(Matrix a, Matrix b) => From(a.ToN() - b.ToN());
        public static Matrix operator -(Matrix a) => From(-a.ToN());
        public static bool operator ==(Matrix a, Matrix b) => a.ToN() == b.ToN();
        public static bool operator !=(Matrix a, Matrix b) => !(a == b);
        public bool Equals(Matrix o) => this == o;
        public override bool Equals(object o) => o is Matrix m && this == m;
        public override int GetHashCode() => ToN().GetHashCode();
        public override string ToString() => ToN().ToString();
    }

    [Serializable]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X, Y, Width, Height;
        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
        public static Rectangle Empty => new Rectangle();
        public int Left => X; public int Right => X + Width; public int Top => Y; public int Bottom => Y + Height;
        public bool IsEmpty => Width == 0 && Height == 0 && X == 0 && Y == 0;
        public bool Contains(int x, int y) => x >= X && x < Right && y >= Y && y < Bottom;
        public bool Contains(Rectangle r) => r.X >= X && r.Right <= Right && r.Y >= Y && r.Bottom <= Bottom;
        public bool Intersects(Rectangle r) => r.X < Right && X < r.Right && r.Y < Bottom && Y < r.Bottom;
        public void Offset(int dx, int dy) { X += dx; Y += dy; }
        public void Inflate(int dx, int dy) { X -= dx; Y -= dy; Width += 2 * dx; Height += 2 * dy; }
        public static bool operator ==(Rectangle a, Rectangle b) => a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        public static bool operator !=(Rectangle a, Rectangle b) => !(a == b);
        public bool Equals(Rectangle o) => this == o;
        public override bool Equals(object o) => o is Rectangle r && this == r;
        public override int GetHashCode() => X ^ (Y << 8) ^ (Width << 16) ^ (Height << 24);
        public override string ToString() => "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + "}";
    }

    [Serializable]
    public struct BoundingSphere : IEquatable<BoundingSphere>
    {
        public Vector3 Center; public float Radius;
        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }
        public bool Intersects(BoundingSphere s) => Vector3.DistanceSquared(Center, s.Center) <= (Radius + s.Radius) * (Radius + s.Radius);
        public bool Intersects(BoundingBox b) => b.Intersects(this);
        public float? Intersects(Ray r) => r.Intersects(this);
        public ContainmentType Contains(Vector3 p) { float d = Vector3.DistanceSquared(p, Center), r = Radius * Radius; return d < r ? ContainmentType.Contains : (d == r ? ContainmentType.Intersects : ContainmentType.Disjoint); }
        public ContainmentType Contains(BoundingSphere s)
        {
            float d = Vector3.Distance(Center, s.Center);
            return d > Radius + s.Radius ? ContainmentType.Disjoint : (d + s.Radius <= Radius ? ContainmentType.Contains : ContainmentType.Intersects);
        }
        public BoundingSphere Transform(Matrix m)
        {
            float s = (float)Math.Sqrt(Math.Max(m.M11 * m.M11 + m.M12 * m.M12 + m.M13 * m.M13, Math.Max(m.M21 * m.M21 + m.M22 * m.M22 + m.M23 * m.M23, m.M31 * m.M31 + m.M32 * m.M32 + m.M33 * m.M33)));
            return new BoundingSphere(Vector3.Transform(Center, m), Radius * s);
        }
        public static BoundingSphere CreateMerged(BoundingSphere a, BoundingSphere b)
        {
            Vector3 d = b.Center - a.Center; float len = d.Length();
            if (len + b.Radius <= a.Radius) return a;
            if (len + a.Radius <= b.Radius) return b;
            float r = (len + a.Radius + b.Radius) / 2;
            return new BoundingSphere(a.Center + d * ((r - a.Radius) / len), r);
        }
        public static BoundingSphere CreateFromBoundingBox(BoundingBox b) => new BoundingSphere((b.Min + b.Max) / 2, Vector3.Distance(b.Min, b.Max) / 2);
        public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points) => CreateFromBoundingBox(BoundingBox.CreateFromPoints(points));
        public static bool operator ==(BoundingSphere a, BoundingSphere b) => a.Center == b.Center && a.Radius == b.Radius;
        public static bool operator !=(BoundingSphere a, BoundingSphere b) => !(a == b);
        public bool Equals(BoundingSphere o) => this == o;
        public override bool Equals(object o) => o is BoundingSphere s && this == s;
        public override int GetHashCode() => Center.GetHashCode() ^ Radius.GetHashCode();
    }

    [Serializable]
    public struct BoundingBox : IEquatable<BoundingBox>
    {
        public Vector3 Min, Max;
        public const int CornerCount = 8;
        public BoundingBox(Vector3 min, Vector3 max) { Min = min; Max = max; }
        public bool Intersects(BoundingBox b) => Min.X <= b.Max.X && Max.X >= b.Min.X && Min.Y <= b.Max.Y && Max.Y >= b.Min.Y && Min.Z <= b.Max.Z && Max.Z >= b.Min.Z;
        public bool Intersects(BoundingSphere s) => Vector3.DistanceSquared(Vector3.Clamp(s.Center, Min, Max), s.Center) <= s.Radius * s.Radius;
        public float? Intersects(Ray r) => r.Intersects(this);
        public ContainmentType Contains(Vector3 p) =>
            p.X < Min.X || p.X > Max.X || p.Y < Min.Y || p.Y > Max.Y || p.Z < Min.Z || p.Z > Max.Z ? ContainmentType.Disjoint
            : (p.X == Min.X || p.X == Max.X || p.Y == Min.Y || p.Y == Max.Y || p.Z == Min.Z || p.Z == Max.Z ? ContainmentType.Intersects : ContainmentType.Contains);
        public ContainmentType Contains(BoundingBox b) => !Intersects(b) ? ContainmentType.Disjoint
            : (b.Min.X >= Min.X && b.Max.X <= Max.X && b.Min.Y >= Min.Y && b.Max.Y <= Max.Y && b.Min.Z >= Min.Z && b.Max.Z <= Max.Z ? ContainmentType.Contains : ContainmentType.Intersects);
        public ContainmentType Contains(BoundingSphere s) => !Intersects(s) ? ContainmentType.Disjoint
            : (Contains(s.Center - new Vector3(s.Radius)) == ContainmentType.Contains && Contains(s.Center + new Vector3(s.Radius)) == ContainmentType.Contains ? ContainmentType.Contains : ContainmentType.Intersects);
        public Vector3[] GetCorners() => new[] { new Vector3(Min.X, Max.Y, Max.Z), new Vector3(Max.X, Max.Y, Max.Z), new Vector3(Max.X, Min.Y, Max.Z), new Vector3(Min.X, Min.Y, Max.Z),
            new Vector3(Min.X, Max.Y, Min.Z), new Vector3(Max.X, Max.Y, Min.Z), new Vector3(Max.X, Min.Y, Min.Z), new Vector3(Min.X, Min.Y, Min.Z) };
        public static BoundingBox CreateFromPoints(IEnumerable<Vector3> points)
        {
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            foreach (Vector3 p in points) { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            return new BoundingBox(min, max);
        }
        public static BoundingBox CreateFromSphere(BoundingSphere s) => new BoundingBox(s.Center - new Vector3(s.Radius), s.Center + new Vector3(s.Radius));
        public static BoundingBox CreateMerged(BoundingBox a, BoundingBox b) => new BoundingBox(Vector3.Min(a.Min, b.Min), Vector3.Max(a.Max, b.Max));
        public static bool operator ==(BoundingBox a, BoundingBox b) => a.Min == b.Min && a.Max == b.Max;
        public static bool operator !=(BoundingBox a, BoundingBox b) => !(a == b);
        public bool Equals(BoundingBox o) => this == o;
        public override bool Equals(object o) => o is BoundingBox b && this == b;
        public override int GetHashCode() => Min.GetHashCode() ^ Max.GetHashCode();
    }

    [Serializable]
    public struct Ray : IEquatable<Ray>
    {
        public Vector3 Position, Direction;
        public Ray(Vector3 position, Vector3 direction) { Position = position; Direction = direction; }
        public float? Intersects(BoundingSphere s)
        {
            Vector3 d = s.Center - Position; float r2 = s.Radius * s.Radius, dd = d.LengthSquared();
            if (dd <= r2) return 0f;
            float len = Direction.Length(), t = Vector3.Dot(d, Direction) / len;
            if (t < 0) return null;
            float h = r2 - (dd - t * t);
            return h < 0 ? (float?)null : (t - (float)Math.Sqrt(h)) / len;
        }
        public float? Intersects(BoundingBox b)
        {
            float tmin = 0, tmax = float.MaxValue;
            float[] p = { Position.X, Position.Y, Position.Z }, d = { Direction.X, Direction.Y, Direction.Z }, lo = { b.Min.X, b.Min.Y, b.Min.Z }, hi = { b.Max.X, b.Max.Y, b.Max.Z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (p[i] < lo[i] || p[i] > hi[i]) return null; continue; }
                float t1 = (lo[i] - p[i]) / d[i], t2 = (hi[i] - p[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return null;
            }
            return tmin;
        }
        public float? Intersects(Plane plane)
        {
            float den = Vector3.Dot(plane.Normal, Direction);
            if (Math.Abs(den) < 1e-9f) return null;
            float t = -(Vector3.Dot(plane.Normal, Position) + plane.D) / den;
            return t < 0 ? (float?)null : t;
        }
        public static bool operator ==(Ray a, Ray b) => a.Position == b.Position && a.Direction == b.Direction;
        public static bool operator !=(Ray a, Ray b) => !(a == b);
        public bool Equals(Ray o) => this == o;
        public override bool Equals(object o) => o is Ray r && this == r;
        public override int GetHashCode() => Position.GetHashCode() ^ Direction.GetHashCode();
    }

    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        public Vector3 Normal; public float D;
        public Plane(Vector3 normal, float d) { Normal = normal; D = d; }
        public Plane(float a, float b, float c, float d) { Normal = new Vector3(a, b, c); D = d; }
        public Plane(Vector3 p1, Vector3 p2, Vector3 p3) { Normal = Vector3.Normalize(Vector3.Cross(p2 - p1, p3 - p1)); D = -Vector3.Dot(Normal, p1); }
        public float DotCoordinate(Vector3 p) => Vector3.Dot(Normal, p) + D;
        public float DotNormal(Vector3 v) => Vector3.Dot(Normal, v);
        public void Normalize() { float l = Normal.Length(); Normal /= l; D /= l; }
        public static bool operator ==(Plane a, Plane b) => a.Normal == b.Normal && a.D == b.D;
        public static bool operator !=(Plane a, Plane b) => !(a == b);
        public bool Equals(Plane o) => this == o;
        public override bool Equals(object o) => o is Plane p && this == p;
        public override int GetHashCode() => Normal.GetHashCode() ^ D.GetHashCode();
    }

    public class GameTime
    {
        public GameTime() { }
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
            : this(totalRealTime, elapsedRealTime, totalGameTime, elapsedGameTime, false) { }
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime, bool isRunningSlowly)
        {
            TotalRealTime = totalRealTime; ElapsedRealTime = elapsedRealTime; TotalGameTime = totalGameTime; ElapsedGameTime = elapsedGameTime; IsRunningSlowly = isRunningSlowly;
        }
        public TimeSpan TotalRealTime { get; internal set; }
        public TimeSpan ElapsedRealTime { get; internal set; }
        public TimeSpan TotalGameTime { get; internal set; }
        public TimeSpan ElapsedGameTime { get; internal set; }
        public bool IsRunningSlowly { get; internal set; }
    }

    /// <summary>A service provider that services can be added to (as in XNA).</summary>
    public class GameServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        public void AddService(Type type, object provider) { services.Add(type, provider); }
        public void RemoveService(Type type) { services.Remove(type); }
        public object GetService(Type type) { services.TryGetValue(type, out object s); return s; }
    }
}
