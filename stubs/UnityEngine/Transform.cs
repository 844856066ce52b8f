// Stand-in for the Unity engine's Transform and RectTransform: a 2D hierarchy (rotation about z only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Transform parentTransform;
        [NonSerialized] Vector3 localPos;
        [NonSerialized] Vector3 scale = Vector3.one;
        [NonSerialized] internal float angle;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, unlike Unity, which
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        float worldAngle
        {
            get { return (parentTransform == null ? 0f : parentTransform.worldAngle) + angle; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0f, 0f, worldAngle); }
            set { angle = value.z - (parentTransform == null ? 0f : parentTransform.worldAngle); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 right
        {
            get { return Rotate(new Vector3(1f, 0f, 0f), worldAngle); }
        }

        public Vector3 up
        {
            get { return Rotate(new Vector3(0f, 1f, 0f), worldAngle); }
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180.0;
            double cos = Math.Cos(r), sin = Math.Sin(r);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        Vector3 TransformPoint(Vector3 p)
        {
            return position + Rotate(Vector3.Scale(lossyScale, p), worldAngle);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Rotate(p - position, -worldAngle);
            Vector3 s = lossyScale;
            return new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
        }

        /// <summary>Keeps the world position, rotation and scale, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            float worldRot = worldAngle;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPos;
            angle = worldRot - (newParent == null ? 0f : newParent.worldAngle);
            Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
            scale = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
            if (newParent != null)
            {
                gameObject.prefab = newParent.gameObject.prefab;
            }
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        /// <summary>
        /// xAngle and yAngle are ignored and zAngle is added to the local angle, whereas Unity
        /// rotates about all three axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            angle += zAngle;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float degrees)
        {
            // Only the sign of axis.z counts. Any axis with z not below zero, even (1, 0, 0),
            // turns by +degrees, whereas Unity rotates about the given axis.
            float turn = axis.z < 0 ? -degrees : degrees;
            position = point + Rotate(position - point, turn);
            angle += turn;
        }

        public void Translate(Vector3 translation)
        {
            position = position + Rotate(translation, worldAngle);
        }
    }

    public class RectTransform : Transform
    {
    }
}
