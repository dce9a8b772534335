// Stand-in for the Unity engine (not Unity; it draws nothing): vectors, rotations, colours, maths and time.
using System;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == is approximate, as in the engine
    /// <summary>
    /// Imitates Unity's vector, rotation, colour, maths, random and time values as plain structs
    /// and static helpers.
    /// </summary>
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

        // Equal within 1e-5
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0.0f, 1.0f);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public record struct Vector2(float x, float y);

    // Holds the rotation as Euler angles in degrees
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);

        public static Color red => new Color(1, 0, 0, 1);
    }

    public record struct Rect(float x, float y, float width, float height);

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180.0f;
        public const float Rad2Deg = 180.0f / MathF.PI;

        /// <summary>
        /// System.Math.Clamp throws when min exceeds max, unlike Unity's Mathf.Clamp, which does
        /// not.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // Inclusive of max
        public static float Range(float min, float max) => min + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);

        // Exclusive of max
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
    }

    // The host runs frames of fixedDeltaTime each
    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;

        public static float time { get; internal set; }

        /// <summary>
        /// This stays fixed for every frame, whereas Unity's deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
    }
}
