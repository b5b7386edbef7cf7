// Stand-in for the Unity engine, not the engine: vectors, rotations, colours and Mathf; the rotation
// maths is System.Numerics'.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public static Vector2 zero => new Vector2();
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // A vector too short to have a direction becomes zero.
        public void Normalize()
        {
            float length = MathF.Sqrt(x * x + y * y + z * z);
            this = length > 1e-5f ? this * (1f / length) : zero;
        }

        internal System.Numerics.Vector3 numerics => new System.Numerics.Vector3(x, y, z);
    }

    public struct Quaternion
    {
        internal const float Deg2Rad = MathF.PI / 180f;
        internal readonly System.Numerics.Quaternion value;

        internal Quaternion(System.Numerics.Quaternion value) { this.value = value; }

        public static Quaternion identity => new Quaternion(System.Numerics.Quaternion.Identity);

        // Turns about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            System.Numerics.Vector3 turned = System.Numerics.Vector3.Transform(v.numerics, q.value);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(System.Numerics.Quaternion.Slerp(a.value, b.value, Mathf.Clamp01(t)));

        // From the turn between the two, which keeps small angles exact.
        public static float Angle(Quaternion a, Quaternion b)
        {
            System.Numerics.Quaternion turn = System.Numerics.Quaternion.Conjugate(a.value) * b.value;
            // Unity returns 0 when the two rotations are within about 0.16 degrees of each other;
            // this stub returns the small angle itself.
            return 2f * MathF.Atan2(new System.Numerics.Vector3(turn.X, turn.Y, turn.Z).Length(), MathF.Abs(turn.W)) / Deg2Rad;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }
}
