// Stand-in plumbing (not engine API): finds and calls engine messages (Awake, Update, OnTriggerEnter, ...)
// by name on a component, public or private, declared on its class or a base class.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UnityStandIn
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            var key = (type, name);
            if (cache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                if (m != null) break;
            }
            cache[key] = m;
            return m;
        }

        internal static bool Has(Component c, string name) { return Find(c.GetType(), name) != null; }

        // Calls the message; an exception in one script is logged and does not stop the frame, as in the engine.
        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                object result = m.Invoke(c, args);
                if (result is System.Collections.IEnumerator e && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                    mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Loop.ReportException(ex.InnerException ?? ex, c, name);
            }
            return true;
        }
    }
}
