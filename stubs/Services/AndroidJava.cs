// Stand-in for Android's Java bridge (AndroidJavaObject, AndroidJavaClass): no Java runs. Objects keep their
// class name, constructor arguments and every call made on them, for the host to see. A static string field
// reads as "<class>.<field>"; a static object field is one object per class and field for the run (so the
// host can fetch e.g. UnityPlayer's currentActivity and see what was started on it); a static call returning
// an object gives a new object of that class holding the call's arguments.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly object[] args;
        /// <summary>Stand-in only: the calls made on this object, in order.</summary>
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args) { calls.Add((methodName, args)); }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, object> statics = new Dictionary<string, object>();

        static AndroidJavaClass() { UnityStandIn.Loop.OnReset += statics.Clear; }

        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            string key = className + "." + fieldName;
            if (typeof(T) == typeof(string)) return (T)(object)key;
            if (!statics.TryGetValue(key, out object value))
                statics[key] = value = typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(key) : default(T);
            return (T)value;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className, args) : default(T);
        }
    }
}
