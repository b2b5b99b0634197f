// Stand-in for the Unity engine: value types, maths, time and randomness used by the game's scripts.
using System;
using System.Collections.Generic;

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

        public static Vector2 zero => new Vector2(0, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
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

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var delta = target - current;
            float distance = delta.magnitude;
            if (distance <= maxDistanceDelta || distance == 0) return target;
            return current + delta / distance * maxDistanceDelta;
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        private static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        /// <summary>A zero quaternion becomes the identity, as Unity does when a rotation is set.</summary>
        internal Quaternion Normalized()
        {
            float length = (float)Math.Sqrt(Dot(this, this));
            if (length < 1e-6f) return identity;
            return new Quaternion(x / length, y / length, z / length, w / length);
        }

        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - 1e-6f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public override bool Equals(object other) => other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;

        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(p.x, p.y, p.z);
        }

        private static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            float half = degrees * Mathf.Deg2Rad / 2;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        /// <summary>Rotates z degrees about z, then x about x, then y about y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, new Vector3(0, 0, 1));

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            var a = fromDirection / fromDirection.magnitude;
            var b = toDirection / toDirection.magnitude;
            var cross = new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z;
            if (dot < -0.999999f) return new Quaternion(0, 0, 1, 0);
            return new Quaternion(cross.x, cross.y, cross.z, 1 + dot).Normalized();
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = Dot(a, b);
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            if (dot > 0.9995f)
            {
                return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).Normalized();
            }
            float theta = (float)Math.Acos(dot);
            float sa = (float)(Math.Sin((1 - t) * theta) / Math.Sin(theta));
            float sb = (float)(Math.Sin(t * theta) / Math.Sin(theta));
            return new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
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

        public static Color white => new Color(1, 1, 1, 1);

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        public Vector3 size;

        /// <summary>
        /// The center argument is dropped and only size is kept. Unity's Bounds also stores center
        /// and derives min, max and extents from it.
        /// </summary>
        public Bounds(Vector3 center, Vector3 size)
        {
            this.size = size;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);

        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Floor(float f) => (float)Math.Floor(f);

        /// <summary>Rounds half to even, as Unity's Mathf.Round does.</summary>
        public static float Round(float f) => (float)Math.Round(f);

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so this never gives 1 unless the cast to float rounds up.
        /// Unity's Random.value can return 1.
        /// </summary>
        public static float value => (float)_random.NextDouble();

        /// <summary>An int from min (inclusive) to max (exclusive).</summary>
        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);

        /// <summary>A float from min to max, both inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        [Obsolete("Use Random.Range instead")]
        public static float RandomRange(float min, float max) => Range(min, max);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        private readonly List<Keyframe> _keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = new List<Keyframe>(keys);
        }

        /// <summary>Linear between keys; before the first and after the last key the end value holds.</summary>
        public float Evaluate(float time)
        {
            // Unity blends keys with cubic Hermite segments shaped by each key's tangents. Values
            // between keys there differ from this straight-line blend.
            if (_keys.Count == 0) return 0;
            if (time <= _keys[0].time) return _keys[0].value;
            for (int i = 1; i < _keys.Count; i++)
            {
                if (time <= _keys[i].time)
                {
                    var a = _keys[i - 1];
                    var b = _keys[i];
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return _keys[_keys.Count - 1].value;
        }

        /// <summary>
        /// Only replaces the key in place and returns the same index. Unity's MoveKey re-sorts the
        /// keys by time and returns the key's new index.
        /// </summary>
        public int MoveKey(int index, Keyframe key)
        {
            _keys[index] = key;
            return index;
        }
    }
}
