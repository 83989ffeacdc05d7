// Stand-in plumbing (not engine API): Instantiate. Clones the whole hierarchy of a GameObject (or of a
// component's object), copying each component field by field; references to objects inside the cloned
// hierarchy point at the clones. The clone is a scene object: Awake/OnEnable run once it is placed.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)original.ShallowCopy();

            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                {
                    Serializer.CopyFields(c, pair.Value, map);
                    // Copies the enabled flag without sending OnEnable or OnDisable; those come
                    // once, from the Loop.Refresh of the whole clone after it is placed.
                    if (c is Behaviour b) ((Behaviour)pair.Value).SetEnabledSilently(b.enabled);
                }

            Transform rt = root.transform;
            rt.localPosition = source.transform.localPosition;
            rt.localRotation = source.transform.localRotation;
            rt.localScale = source.transform.localScale;
            if (parent != null)
            {
                rt.AttachCloneParent(parent);
                if (worldSpace || position.HasValue)
                {
                    rt.position = position ?? source.transform.position;
                    rt.rotation = rotation ?? source.transform.rotation;
                }
            }
            else
            {
                if (position.HasValue) rt.position = position.Value;
                if (rotation.HasValue) rt.rotation = rotation.Value;
                if (!position.HasValue && source.transform.parent != null)
                {
                    rt.position = source.transform.position;
                    rt.rotation = source.transform.rotation;
                }
            }
            foreach (var pair in map) if (pair.Value is GameObject g) Loop.Register(g);
            Loop.Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(src.name, true);
            copy.isAsset = false;
            copy.tag = src.tag;
            copy.layer = src.layer;
            copy.activeSelfValue = src.activeSelfValue;
            map[src] = copy;
            foreach (Component c in src.components)
            {
                if (c is Transform t)
                {
                    if (t.GetType() != typeof(Transform)) copy.AddComponent(t.GetType());
                    Transform ct = copy.transform;
                    Serializer.CopyFields(t, ct, map);
                    ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
                    map[t] = ct;
                    continue;
                }
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachClone(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.AttachCloneParent(copy.transform);
            }
            return copy;
        }
    }
}
