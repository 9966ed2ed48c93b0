// Stand-in for the Unity engine's math types and gizmo drawing (drawing does nothing here).
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero { get { return new Vector2(0, 0); } }
    }

    /// <summary>
    /// Equality here is exact per component, while Unity's == also counts vectors that are very
    /// close as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 delta = target - current;
            float distance = delta.magnitude;
            return distance <= maxDistanceDelta ? target : current + delta * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        private Numerics.Quaternion m_Value;

        public static Quaternion identity { get { return new Quaternion { m_Value = Numerics.Quaternion.Identity }; } }

        // Yaw about y, then pitch about x, so that (0, 0, 1) turns to the direction.
        public static Quaternion LookRotation(Vector3 forward)
        {
            float yaw = MathF.Atan2(forward.x, forward.z);
            float pitch = -MathF.Asin(forward.y / forward.magnitude);
            return new Quaternion { m_Value = Numerics.Quaternion.CreateFromYawPitchRoll(yaw, pitch, 0) };
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion { m_Value = Numerics.Quaternion.Slerp(a.m_Value, b.m_Value, Math.Clamp(t, 0, 1)) };
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Numerics.Vector3 v = Numerics.Vector3.Transform(new Numerics.Vector3(point.x, point.y, point.z), rotation.m_Value);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public struct Color
    {
        /// <summary>
        /// Gives the default all-zero color here, where Unity's red is (1, 0, 0, 1).
        /// </summary>
        public static Color red { get { return new Color(); } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
