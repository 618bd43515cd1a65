// Stand-in for the Unity engine's math types: only the members the scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        internal float magnitude => (float)Math.Sqrt(Dot(this, this));

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        // Turns the direction along the arc between a and b, and the length in a line.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            float lengthA = a.magnitude, lengthB = b.magnitude;
            double angle = lengthA * lengthB == 0 ? 0 : Math.Acos(Math.Clamp(Dot(a, b) / (lengthA * lengthB), -1, 1));
            if (angle < 1e-4 || angle > Math.PI - 1e-4)
                return a + (b - a) * t;
            double sin = Math.Sin(angle);
            Vector3 direction = a * (float)(Math.Sin((1 - t) * angle) / sin / lengthA) + b * (float)(Math.Sin(t * angle) / sin / lengthB);
            return direction * (lengthA + (lengthB - lengthA) * t);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1, weightA = 1 - t, weightB = t;
            dot *= sign;
            if (dot < 0.9995)
            {
                double angle = Math.Acos(dot), sin = Math.Sin(angle);
                weightA = Math.Sin((1 - t) * angle) / sin;
                weightB = Math.Sin(t * angle) / sin;
            }
            weightB *= sign;
            var q = new Quaternion((float)(weightA * a.x + weightB * b.x), (float)(weightA * a.y + weightB * b.y),
                (float)(weightA * a.z + weightB * b.z), (float)(weightA * a.w + weightB * b.w));
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return length == 0 ? identity : new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        // Rotates a vector.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            Vector3 twice = Vector3.Cross(axis, v) * 2f;
            return v + twice * q.w + Vector3.Cross(axis, twice);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // The upper bound is left out.
        public static int Range(int min, int max) => min < max ? source.Next(min, max) : min;

        /// <summary>
        /// This can return min but never max, unlike Unity's float Range, whose range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }
}
