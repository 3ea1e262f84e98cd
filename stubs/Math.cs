// Stands in for the game engine (which can't be had here): its vector and rotation types.
// Axes as the engine's: y up, z forward, left-handed; Euler angles in degrees, applied z, then x, then y.
using System;
using N = System.Numerics;

namespace UnityEngine {
    /// <summary>
    /// Each struct converts to its System.Numerics twin through n, does the math there and converts
    /// back, so these vectors and rotations behave as Unity's for the members defined; eulerAngles
    /// reads the angles back from the turned forward, right and up axes and keeps each in 0 to 360.
    /// </summary>
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 n => new N.Vector3(x, y, z);

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 left => new Vector3(-1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, q.n));

        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion {
        public float x, y, z, w;
        Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
        internal N.Quaternion n => new N.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(Axis(N.Vector3.UnitY, y) * Axis(N.Vector3.UnitX, x) * Axis(N.Vector3.UnitZ, z));

        static N.Quaternion Axis(N.Vector3 axis, float degrees) => N.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180);

        /// <summary>Turns forward onto the direction, keeping up toward world y; a zero vector gives identity.</summary>
        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(Degrees(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)), Degrees(forward.x, forward.z), 0);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.n, b.n, Math.Clamp(t, 0, 1)));

        public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.n));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.n * b.n);

        public Vector3 eulerAngles {
            get {
                Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * new Vector3(0, 1, 0);
                return new Vector3(Turn(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)), Turn(f.x, f.z), Turn(r.y, u.y));
            }
        }

        static float Degrees(float sin, float cos) => MathF.Atan2(sin, cos) * 180 / MathF.PI;
        static float Turn(float sin, float cos) => (Degrees(sin, cos) + 360) % 360;
    }
}
