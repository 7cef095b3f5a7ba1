// Engine stand-in (not Unity): the value types and maths helpers that the game's scripts use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }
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

        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            return from + (to - from) * t;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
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

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
                             from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    /// <summary>Translation and scale only, which is all the scripts place meshes with.</summary>
    public struct Matrix4x4
    {
        private readonly Vector3 mTranslation;
        private readonly Vector3 mScale;

        internal Matrix4x4(Vector3 translation, Vector3 scale)
        {
            mTranslation = translation;
            mScale = scale;
        }

        public Vector3 MultiplyPoint(Vector3 v)
        {
            return new Vector3(v.x * mScale.x, v.y * mScale.y, v.z * mScale.z) + mTranslation;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int) Math.Ceiling(f);
        }

        public static float Floor(float f)
        {
            return (float) Math.Floor(f);
        }
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed makes every run give the same sequence, while Unity seeds its generator
        /// differently at each start.
        /// </summary>
        private static readonly System.Random sRandom = new System.Random(1);

        /// <summary>
        /// Never reaches 1 here, while Unity's value can return 1.
        /// </summary>
        public static float value { get { return (float) sRandom.NextDouble(); } }

        /// <summary>The maximum is left out.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : sRandom.Next(min, max);
        }
    }
}
