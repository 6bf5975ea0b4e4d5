// Stand-in for UnityEngine.JsonUtility: an object's serialized fields as JSON, by Unity's serializer rules.
//
// Serialized: instance fields that are public or carry [SerializeField], not [NonSerialized], readonly or const;
// base-class fields first. Properties, static fields, dictionaries, interfaces and nested collections are not.
// Field types: primitives, string, enums (written as ints; read from ints or, for hand-written data, names),
// [Serializable] classes and structs (Vector2/Vector3/Color/Quaternion and the other stand-in structs are objects
// of their public fields), one-dimensional arrays and List<T> of those, and UnityEngine.Object references.
// A null string is written as "", a null collection as [], a null nested class as a new instance (nesting stops
// after 10 levels, as in Unity). An Object reference is written as {"instanceID":0} and read back as null,
// except that a JSON string names it: a Resources-registered asset at that path, else (Sprite, Texture2D,
// AudioClip, Material, ...: any Object type with a public parameterless constructor that is not a GameObject
// or Component) a new blank instance with that name. E.g. "ImgIcon": "icon_coin" gives a Sprite named icon_coin.
// ToJson(null) is "", FromJson<T> of ""/null/whitespace is default(T); unknown keys are ignored, missing keys keep
// the value the constructor gave. FromJson<T> refuses MonoBehaviour and ScriptableObject types, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions
        { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null || obj is Object o && o == null) return "";
            var options = new JsonWriterOptions
            { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, options)) WriteObject(writer, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default;
            var type = typeof(T);
            if (typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
                throw new ArgumentException($"JsonUtility.FromJson cannot create a {type.Name}: it is a MonoBehaviour or ScriptableObject.");
            object target = New(type);
            ReadFields(target, Parse(json, null), 0);
            return (T)target;
        }

        // Resources reads data assets with this (FromJsonOverwrite's work). 'source' names the file in errors.
        internal static void Overwrite(string json, object target, string source)
        {
            if (string.IsNullOrWhiteSpace(json)) return;
            ReadFields(target, Parse(json, source), 0);
        }

        // A serialized asset never holds a null string, collection or nested class: fill them as Unity's serializer does.
        internal static void FillDefaults(object target, int depth = 0)
        {
            foreach (var f in Fields(target.GetType()))
            {
                var type = f.FieldType;
                if (IsLeaf(type)) { if (type == typeof(string) && f.GetValue(target) == null) f.SetValue(target, ""); continue; }
                if (depth >= MaxDepth) continue;
                var value = f.GetValue(target);
                if (ElementType(type) is Type element)
                {
                    if (value == null) f.SetValue(target, NewCollection(type, element, new List<object>()));
                    else if (!IsLeaf(element))
                        foreach (var item in (IEnumerable)value) if (item != null && !item.GetType().IsValueType) FillDefaults(item, depth + 1);
                    continue;
                }
                value ??= New(type);
                FillDefaults(value, depth + 1);
                f.SetValue(target, value);
            }
        }

        // ---- fields and types

        static FieldInfo[] Fields(Type type)
        {
            lock (_fields)
            {
                if (_fields.TryGetValue(type, out var cached)) return cached;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    // The stand-in engine classes (Object, Component, MonoBehaviour, ...) carry no script data.
                    if (t == typeof(Object) || t == typeof(ScriptableObject) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) break;
                    chain.Insert(0, t);
                }
                var list = new List<FieldInfo>();
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType, true))
                            list.Add(f);
                return _fields[type] = list.ToArray();
            }
        }

        static bool IsLeaf(Type t) =>
            t == typeof(string) || t.IsEnum || t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr) || typeof(Object).IsAssignableFrom(t);

        static bool IsSerializable(Type t, bool collectionAllowed)
        {
            if (IsLeaf(t)) return true;
            if (ElementType(t) is Type element) return collectionAllowed && IsSerializable(element, false);
            if (t.IsAbstract || t.IsInterface || t.IsPointer || t.IsByRef || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            return t.IsSerializable || t.IsValueType && t.Assembly == typeof(Object).Assembly;
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static object New(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        static object NewCollection(Type type, Type element, List<object> items)
        {
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in items) list.Add(item);
            return list;
        }

        // ---- writing

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                if (depth >= MaxDepth && !IsLeaf(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type type, object value, int depth)
        {
            if (type == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (type == typeof(float)) WriteReal(w, (float)value, float.IsFinite((float)value));
            else if (type == typeof(double)) WriteReal(w, (double)value, double.IsFinite((double)value));
            else if (type == typeof(char)) w.WriteNumberValue((char)value);
            else if (type == typeof(ulong)) w.WriteNumberValue((ulong)value);
            else if (type.IsEnum && Enum.GetUnderlyingType(type) == typeof(ulong)) w.WriteNumberValue(Convert.ToUInt64(value));
            else if (type.IsPrimitive || type.IsEnum) w.WriteNumberValue(Convert.ToInt64(value));
            else if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                // Every reference is written with instanceID 0 in this stub, whereas Unity writes
                // the referenced object's own instance ID.
                w.WriteNumber("instanceID", 0);
                w.WriteEndObject();
            }
            else if (ElementType(type) is Type element)
            {
                w.WriteStartArray();
                if (value != null)
                    foreach (var item in (IEnumerable)value) WriteValue(w, element, item, depth);
                w.WriteEndArray();
            }
            else WriteObject(w, value ?? New(type), depth + 1);
        }

        // Utf8JsonWriter writes the shortest text that reads back to the same float/double.
        static void WriteReal(Utf8JsonWriter w, object value, bool finite)
        {
            if (!finite) w.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (value is float f) w.WriteNumberValue(f);
            else w.WriteNumberValue((double)value);
        }

        // ---- reading

        static JsonElement Parse(string json, string source)
        {
            JsonElement root;
            try
            {
                using var doc = JsonDocument.Parse(json, ReadOptions);
                root = doc.RootElement.Clone();
            }
            catch (JsonException e)
            {
                throw new ArgumentException($"JSON parse error{(source != null ? " in " + source : "")}: {e.Message}", e);
            }
            if (root.ValueKind != JsonValueKind.Object)
                throw new ArgumentException($"JSON must be an object{(source != null ? " in " + source : "")}.");
            return root;
        }

        static void ReadFields(object target, JsonElement json, int depth)
        {
            var fields = Fields(target.GetType());
            foreach (var property in json.EnumerateObject())
            {
                var field = Array.Find(fields, f => f.Name == property.Name);
                if (field == null || depth >= MaxDepth && !IsLeaf(field.FieldType)) continue;
                if (TryRead(field.FieldType, property.Value, field.GetValue(target), depth, out var value))
                    field.SetValue(target, value);
            }
        }

        // Reads one value; false (the field keeps its value) when the JSON does not fit the field's type.
        static bool TryRead(Type type, JsonElement e, object current, int depth, out object value)
        {
            value = null;
            var kind = e.ValueKind;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (kind == JsonValueKind.String) value = ObjectByName(type, e.GetString());
                return kind == JsonValueKind.String || kind == JsonValueKind.Object || kind == JsonValueKind.Null;
            }
            if (type == typeof(string))
            {
                if (kind != JsonValueKind.String) return false;
                value = e.GetString();
                return true;
            }
            if (type == typeof(bool))
            {
                if (kind != JsonValueKind.True && kind != JsonValueKind.False) return false;
                value = kind == JsonValueKind.True;
                return true;
            }
            if (type == typeof(float) || type == typeof(double))
            {
                double d;
                if (kind == JsonValueKind.Number) d = e.GetDouble();
                else if (kind != JsonValueKind.String || !double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return false;
                value = type == typeof(float) ? (object)(float)d : d;
                return true;
            }
            if (type.IsEnum)
            {
                // A name string is accepted here only when it matches an enum member exactly, case
                // included; Unity's JsonUtility reads an enum only from its number.
                if (kind == JsonValueKind.String) return Enum.TryParse(type, e.GetString(), false, out value);
                if (kind != JsonValueKind.Number || !TryInteger(e, Enum.GetUnderlyingType(type), out var number)) return false;
                value = Enum.ToObject(type, number);
                return true;
            }
            if (type.IsPrimitive) return kind == JsonValueKind.Number && TryInteger(e, type, out value);
            if (ElementType(type) is Type element)
            {
                if (kind != JsonValueKind.Array) return false;
                var items = new List<object>();
                foreach (var item in e.EnumerateArray())
                    if (TryRead(element, item, null, depth, out var v)) items.Add(v);
                value = NewCollection(type, element, items);
                return true;
            }
            if (kind != JsonValueKind.Object) return false;
            value = current ?? New(type);
            ReadFields(value, e, depth + 1);
            return true;
        }

        static bool TryInteger(JsonElement e, Type type, out object value)
        {
            value = null;
            try
            {
                if (e.TryGetInt64(out long l)) value = type == typeof(char) ? (char)checked((ushort)l) : Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                else if (e.TryGetUInt64(out ulong u)) value = Convert.ChangeType(u, type, CultureInfo.InvariantCulture);
                else value = Convert.ChangeType(Math.Truncate(e.GetDouble()), type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (OverflowException) { return false; }
        }

        static Object ObjectByName(Type type, string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var asset = Resources.Registered(name, type);
            if (asset != null) return asset;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            var blank = (Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }
    }
}
