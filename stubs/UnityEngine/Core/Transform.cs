// Stand-in for the engine's Transform: parent and children, local and world position, rotation and scale
// (translation, rotation, scale composed down the hierarchy), Rotate, RotateAround and point conversions.
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public enum Space { World, Self }

    public partial class Transform : Component, IEnumerable
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
        /// throws its own exception for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Iterates over a copy of the children taken at the start, so reparenting children inside
        /// a foreach doesn't skip any, unlike Unity's enumerator, which reads the live child list
        /// by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (gameObject != null) Loop.Refresh(gameObject);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        /// <summary>
        /// Scales each axis by lossyScale and then rotates, so under a rotated parent with
        /// non-uniform scale the result can differ from Unity, which applies the full transform
        /// matrix.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        // AddComponent of a Transform subclass (RectTransform) replaces the object's Transform, as the engine does.
        internal void MoveTo(Transform t)
        {
            GameObject go = gameObject;
            t.Attach(go);
            t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
            t.parentValue = parentValue;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(this)] = t;
            foreach (Transform c in children) { c.parentValue = t; t.children.Add(c); }
            children.Clear();
            go.components[go.components.IndexOf(this)] = t;
            go.ReplaceTransform(t);
        }

        internal void DetachFromParent()
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = null;
        }
        internal void AttachCloneParent(Transform p) { parentValue = p; if (p != null) p.children.Add(this); }
    }
}
