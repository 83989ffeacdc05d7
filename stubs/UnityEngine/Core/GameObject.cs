// Stand-in for the engine's GameObject: name, tag, activation, components, SendMessage and the tag searches.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;      // a prefab: kept out of the scene, no messages, not found by searches
        internal bool keptOnLoad;   // DontDestroyOnLoad
        Transform transformValue;

        /// <summary>
        /// Any string is accepted, so an unknown tag is simply stored. Unity throws a
        /// UnityException when the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transformValue = new Transform();
            transformValue.Attach(this);
            components.Add(transformValue);
            if (!asset) Loop.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return transformValue; } }
        internal void ReplaceTransform(Transform t) { transformValue = t; }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue || IsAssetTree) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        internal bool ActiveChain
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.ActiveChain); }
        }
        internal bool IsAssetTree { get { return transform.root.gameObject.isAsset; } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Loop.Refresh(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transformValue)) return transformValue;
                var t = (Transform)Activator.CreateInstance(type, true);
                transformValue.MoveTo(t);
                return t;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(c);
            c.Attach(this);
            components.Add(c);
            Loop.Refresh(this);
            return c;
        }
        internal void AttachClone(Component c) { c.Attach(this); components.Add(c); }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(this, includeInactive, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !go.ActiveChain) return;
            foreach (Component c in go.components) if (c is T t) into.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, into);
        }

        /// <summary>
        /// Every ancestor is checked, active or not. Unity's GetComponentInParent without
        /// includeInactive skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && !(b.enabled && activeInHierarchy)) continue;
                received |= Messages.Send(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null here, or an empty array below. Unity throws in that
        /// case.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Loop.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (GameObject go in Loop.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
        /// <summary>
        /// Only the exact object name is compared, so a path such as "Parent/Child" finds nothing
        /// here. Unity follows such a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Loop.SceneObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
