// Stand-in for the Unity engine's JsonUtility (plain .NET replacement; not the engine). It reads and writes the
// serialized fields (public, or [SerializeField]) by reflection: numbers, bools, strings, enums (as numbers),
// one-dimensional arrays and List<T>, and nested [Serializable] classes. Other fields are left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MAX_DEPTH = 10;

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    WriteObject(writer, obj, obj.GetType(), 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        // Fields missing from the json keep the values the type's constructor gives them.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                // A type derived from MonoBehaviour or ScriptableObject is simply created and
                // filled here. Unity's FromJson instead throws an ArgumentException for any
                // UnityEngine.Object type and requires FromJsonOverwrite for those types.
                object target = Create(typeof(T));
                ReadObject(doc.RootElement, target, typeof(T));
                return (T)target;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        private static List<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && CanSerialize(f.FieldType, false))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fields;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        private static bool CanSerialize(Type t, bool inCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                return !inCollection && CanSerialize(ElementType(t), true);
            }
            // The math structs of this stub (Vector3, Color, Quaternion, Rect and the rest) carry
            // no [Serializable] attribute, so fields of those types are left out of both writing
            // and reading here. Unity writes them as objects of their components, such as x, y and
            // z for a Vector3.
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsArray
                && !t.ContainsGenericParameters && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
        }

        private static object Create(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        private static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(type))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string))
            {
                w.WriteStringValue((string)v ?? "");
            }
            else if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)v);
            }
            else if (t == typeof(float))
            {
                w.WriteNumberValue((float)v);
            }
            else if (t == typeof(double))
            {
                w.WriteNumberValue((double)v);
            }
            else if (t == typeof(ulong))
            {
                w.WriteNumberValue((ulong)v);
            }
            else if (t.IsPrimitive || t.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            }
            else if (t.IsArray || IsList(t))
            {
                w.WriteStartArray();
                if (v != null)
                {
                    foreach (object item in (IEnumerable)v)
                    {
                        WriteValue(w, item, ElementType(t), depth);
                    }
                }
                w.WriteEndArray();
            }
            else if (v == null && depth >= MAX_DEPTH)
            {
                w.WriteStartObject();
                w.WriteEndObject();
            }
            else
            {
                // A missing nested object is written with its default values, as the engine does.
                WriteObject(w, v ?? Create(t), t, depth + 1);
            }
        }

        private static void ReadObject(JsonElement e, object target, Type type)
        {
            foreach (FieldInfo f in Fields(type))
            {
                if (!e.TryGetProperty(f.Name, out JsonElement v))
                {
                    bool found = false;
                    foreach (FormerlySerializedAsAttribute a in f.GetCustomAttributes<FormerlySerializedAsAttribute>())
                    {
                        if (!found && e.TryGetProperty(a.mOldName, out v))
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        continue;
                    }
                }
                if (TryRead(v, f.FieldType, f.GetValue(target), out object value))
                {
                    f.SetValue(target, value);
                }
            }
        }

        // A json value of the wrong kind for the field is skipped.
        private static bool TryRead(JsonElement e, Type t, object existing, out object value)
        {
            value = null;
            JsonValueKind kind = e.ValueKind;
            if (t == typeof(string))
            {
                if (kind == JsonValueKind.String)
                {
                    value = e.GetString();
                    return true;
                }
                if (kind == JsonValueKind.Number || kind == JsonValueKind.True || kind == JsonValueKind.False)
                {
                    value = e.GetRawText();
                    return true;
                }
                return false;
            }
            if (t == typeof(bool))
            {
                if (kind == JsonValueKind.True || kind == JsonValueKind.False)
                {
                    value = e.GetBoolean();
                    return true;
                }
                return false;
            }
            if (t.IsEnum)
            {
                if (kind == JsonValueKind.Number && e.TryGetInt64(out long n))
                {
                    value = Enum.ToObject(t, n);
                    return true;
                }
                if (kind == JsonValueKind.String && Enum.TryParse(t, e.GetString(), out object parsed))
                {
                    value = parsed;
                    return true;
                }
                return false;
            }
            if (t.IsPrimitive)
            {
                if (kind != JsonValueKind.Number)
                {
                    return false;
                }
                try
                {
                    if (t == typeof(float) || t == typeof(double))
                    {
                        value = Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
                    }
                    else if (e.TryGetInt64(out long l))
                    {
                        value = Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        value = Convert.ChangeType(Math.Truncate(e.GetDouble()), t, CultureInfo.InvariantCulture);
                    }
                    return true;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            if (t.IsArray || IsList(t))
            {
                if (kind != JsonValueKind.Array)
                {
                    return false;
                }
                Type elementType = ElementType(t);
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (JsonElement item in e.EnumerateArray())
                {
                    items.Add(TryRead(item, elementType, null, out object iv) ? iv
                        : (elementType.IsValueType ? Activator.CreateInstance(elementType) : null));
                }
                if (IsList(t))
                {
                    value = items;
                    return true;
                }
                Array array = Array.CreateInstance(elementType, items.Count);
                items.CopyTo(array, 0);
                value = array;
                return true;
            }
            if (kind != JsonValueKind.Object)
            {
                return false;
            }
            value = existing ?? Create(t);
            ReadObject(e, value, t);
            return true;
        }
    }
}
