// Stand-in for the Unity engine: Transform, Vector3 and Quaternion. Every rotation the game's
// scripts make is about the vertical axis, so a rotation is a yaw alone, in Unity's convention:
// yaw 0 faces +Z, yaw 90 faces +X, angles read back in [0, 360).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        float localYaw;

        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        float yaw => (parent == null ? 0 : parent.yaw) + localYaw;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.yaw);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.yaw);
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, Wrap(yaw), 0);
            set => localYaw = value.y - (parent == null ? 0 : parent.yaw);
        }

        public Vector3 localEulerAngles
        {
            get => new Vector3(0, Wrap(localYaw), 0);
            set => localYaw = value.y;
        }

        public Quaternion rotation
        {
            get => new Quaternion(Wrap(yaw));
            set => eulerAngles = new Vector3(0, value.yaw, 0);
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += Turn(translation, yaw);

        /// <summary>Turns about the vertical line through point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            position = point + Turn(position - point, angle);
            localYaw += angle;
        }

        /// <summary>Keeps the world position and yaw.</summary>
        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            var worldYaw = yaw;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            eulerAngles = new Vector3(0, worldYaw, 0);
        }

        /// <summary>By index, as Unity does, so a child leaving inside the loop does not throw.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            return new Vector3((float)(v.x * cos + v.z * sin), v.y, (float)(v.z * cos - v.x * sin));
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    /// <summary>A yaw alone; see the top of this file.</summary>
    public struct Quaternion
    {
        internal readonly float yaw;
        internal Quaternion(float yaw) => this.yaw = yaw;
        public static Quaternion identity => new Quaternion(0);
    }
}
