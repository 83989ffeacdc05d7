// Stand-in for the engine's JsonUtility: JSON of the fields the engine serializes (public or [SerializeField], not [NonSerialized]), with nested [Serializable] values, arrays and List<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4 }))
                WriteObject(writer, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        // An empty text gives null (default), as in the engine; fields missing from the text keep their initial values.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            // Types derived from UnityEngine.Object are created here like plain classes, whereas
            // Unity's FromJson throws an ArgumentException for them and leaves such objects to
            // FromJsonOverwrite.
            object target = Activator.CreateInstance(typeof(T), true);
            Populate(target, Parse(json), 0);
            return (T)target;
        }

        // Sets the fields named in the text on an existing object; the others keep their values.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            Populate(objectToOverwrite, Parse(json), 0);
        }

        private static JsonElement Parse(string json)
        {
            try
            {
                using JsonDocument doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must be an object.");
                return doc.RootElement.Clone();
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        // Fields serialized for type, base class fields first.
        private static List<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (t.Assembly == typeof(JsonUtility).Assembly && typeof(UnityEngine.Object).IsAssignableFrom(t)) break; // engine base classes
                chain.Insert(0, t);
            }
            var result = new List<FieldInfo>();
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                        && IsSerializable(f.FieldType, true))
                        result.Add(f);
            return result;
        }

        private static bool IsSimple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        private static bool IsSerializable(Type t, bool allowCollection)
        {
            if (IsSimple(t)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t)) return allowCollection && IsSerializable(ElementType(t), false);
            if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return false; // engine object references are left out
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false; // e.g. Dictionary
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition;
        }

        private static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (depth >= MaxDepth && !IsSimple(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth + 1);
            }
            w.WriteEndObject();
        }

        // Nulls are written as the engine would see them: "" for strings, [] for lists, a new instance for classes.
        private static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (t == typeof(float)) WriteReal(w, (float)v, ((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) WriteReal(w, (double)v, ((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(char)) w.WriteNumberValue((char)v);
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (t.IsArray || IsList(t))
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (IEnumerable)v) WriteValue(w, ElementType(t), item, depth);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Activator.CreateInstance(t, true), depth);
        }

        private static void WriteReal(Utf8JsonWriter w, double value, string text)
        {
            if (double.IsFinite(value)) w.WriteRawValue(text);
            else w.WriteStringValue(text);
        }

        private static void Populate(object target, JsonElement obj, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (obj.TryGetProperty(f.Name, out JsonElement e))
                    f.SetValue(target, ReadValue(f.FieldType, e, f.GetValue(target), depth + 1));
        }

        // The value of e as type t; existing is kept when e doesn't fit t.
        private static object ReadValue(Type t, JsonElement e, object existing, int depth)
        {
            try
            {
                if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : existing;
                if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False ? e.GetBoolean() : existing;
                if (t.IsEnum)
                    return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
                if (t == typeof(float) || t == typeof(double))
                {
                    string text = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                    if (t == typeof(float)) return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                    return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                if (t == typeof(ulong)) return e.GetUInt64();
                if (t.IsPrimitive) return Convert.ChangeType(e.GetInt64(), t, CultureInfo.InvariantCulture);
                if (t.IsArray || IsList(t))
                {
                    if (e.ValueKind != JsonValueKind.Array) return existing;
                    Type et = ElementType(t);
                    var items = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) items.Add(ReadValue(et, item, null, depth));
                    if (t.IsArray)
                    {
                        Array array = Array.CreateInstance(et, items.Count);
                        for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                        return array;
                    }
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (object item in items) list.Add(item);
                    return list;
                }
                if (e.ValueKind != JsonValueKind.Object || depth > MaxDepth) return existing;
                object target = existing ?? Activator.CreateInstance(t, true);
                Populate(target, e, depth);
                return target;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidOperationException || ex is ArgumentException)
            {
                return existing;
            }
        }
    }
}
