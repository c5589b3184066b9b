// Stand-in for the Unity engine (UnityEngine): the asset loader (JSON asset -> objects) and Unity's rules for serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
namespace UnityEngine {
    /// <summary>
    /// A ScriptableObject asset is {"type": "&lt;type name&gt;", "&lt;field&gt;": value...} (a field named type is a second
    /// "type" key holding a reference); a prefab is a GameObject tree
    /// {"name", "active", "components": [{"type", fields...}], "children": [...]}, built from dormant asset objects.
    /// A reference is {"asset": "&lt;Resources path&gt;"} or {"path": "Child/Grandchild", "component": "&lt;type&gt;"} inside the prefab.
    /// A key that names no serialized field sets the public property of that name (engine types such as Transform).
    /// </summary>
    internal static class AssetLoader {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>The engine's own bases: their state is not serialized as fields.</summary>
        static readonly Type[] _engineBases = { typeof(Object), typeof(GameObject), typeof(Component), typeof(Transform), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Builds the asset at path (null if there is no file); register gets it before its fields are set,
        /// so assets that refer back to it find it.</summary>
        internal static Object Load(string path, Action<Object> register) {
            var file = Path.Combine(EngineHost.resourcesPath, path + ".json");
            if (!File.Exists(file)) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            var json = doc.RootElement;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (TypeName(json) is string typeName) {
                var type = FindType(typeName);
                if (type == null) return null;
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                register(asset);
                SetFields(asset, json, null);
                if (asset is ScriptableObject so) Awaken(so);
                return asset;
            }
            var parts = new List<(Component, JsonElement)>();
            var root = Build(json, name, parts);
            register(root);
            foreach (var (c, e) in parts) SetFields(c, e, root);
            return root;
        }
        static GameObject Build(JsonElement json, string name, List<(Component, JsonElement)> parts) {
            var go = GameObject.CreateAsset(json.TryGetProperty("name", out var n) ? n.GetString() : name);
            if (json.TryGetProperty("active", out var active)) go._activeSelf = active.GetBoolean();
            var used = new HashSet<Component>();
            if (json.TryGetProperty("components", out var components))
                foreach (var c in components.EnumerateArray())
                    if (FindType(TypeName(c)) is Type type) parts.Add((Take(go, type, used), c));
            if (json.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray()) Build(c, "GameObject", parts).transform.SetParent(go.transform, false);
            return go;
        }
        /// <summary>The component of exactly this type not yet taken (the Transform, or one added by RequireComponent),
        /// else a new one; a RectTransform replaces the Transform.</summary>
        internal static Component Take(GameObject go, Type type, HashSet<Component> used) {
            var c = go._components.FirstOrDefault(x => x.GetType() == type && !used.Contains(x)) ?? go.AddComponent(type);
            used.Add(c);
            return c;
        }
        /// <summary>Unity sends a ScriptableObject Awake and OnEnable once its fields are in place.</summary>
        internal static void Awaken(ScriptableObject so) {
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
        }

        /// <summary>The object as the type: itself, or a GameObject's component, or a component's GameObject.</summary>
        internal static Object As(Object o, Type type) {
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface)) return go.GetComponent(type);
            if (o is Component c && type == typeof(GameObject)) return c.gameObject;
            return null;
        }

        /// <summary>By full name in the loaded assemblies; else an engine type or a type with a unique simple name.</summary>
        internal static Type FindType(string name) {
            if (_types.TryGetValue(name, out var type)) return type;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            type = assemblies.Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null);
            if (type == null) {
                var named = Types(typeof(Object).Assembly).Where(t => t.Name == name).ToArray();
                if (named.Length != 1) named = assemblies.SelectMany(Types).Where(t => t.Name == name).ToArray();
                if (named.Length == 1) type = named[0];
            }
            if (type == null) Debug.LogError("Asset type not found: " + name);
            else _types[name] = type;
            return type;
        }
        static IEnumerable<Type> Types(Assembly a) {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], base classes' too, not readonly or
        /// [NonSerialized], of a serializable type. Engine stand-in types keep their state in fields of any access.</summary>
        internal static FieldInfo[] Fields(Type type) {
            if (!_fields.TryGetValue(type, out var fields)) {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && Array.IndexOf(_engineBases, t) < 0; t = t.BaseType)
                    foreach (var f in t.GetFields(Declared))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType)
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly))
                            list.Add(f);
                _fields[type] = fields = list.ToArray();
            }
            return fields;
        }
        static bool Serializable(Type t) {
            var e = ElementType(t);
            if (e != null) return ElementType(e) == null && Serializable(e);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t);
        }
        /// <summary>A [Serializable] class or struct of the project or the engine (serialized field by field).</summary>
        internal static bool Plain(Type t) {
            return !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
        }
        /// <summary>The element type of an array or List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t) {
            return t.IsSZArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }
        internal static object MakeList(Type type, Type element, List<object> items) {
            if (type.IsArray) {
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in items) list.Add(item);
            return list;
        }
        internal static object New(Type t) {
            return t.IsValueType || t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }
        /// <summary>Unity's serialized values are never null: "" for a string, empty arrays and lists, new plain objects
        /// (down to a nesting depth of 10).</summary>
        internal static object Default(Type t, int depth) {
            if (t == typeof(string)) return "";
            if (ElementType(t) is Type e) return MakeList(t, e, new List<object>());
            return Plain(t) && depth < 10 ? Fill(New(t), depth + 1) : null;
        }
        static object Fill(object target, int depth) {
            foreach (var f in Fields(target.GetType()))
                if (f.GetValue(target) == null) f.SetValue(target, Default(f.FieldType, depth));
            return target;
        }

        /// <summary>The first "type" key holding a string: the asset's or component's type name.</summary>
        static string TypeName(JsonElement json) {
            return json.EnumerateObject().Where(p => p.NameEquals("type") && p.Value.ValueKind == JsonValueKind.String).Select(p => p.Value.GetString()).FirstOrDefault();
        }

        /// <summary>Sets the fields (or properties) named in json; the "type" key of an asset or component names its type.</summary>
        static void SetFields(object target, JsonElement json, GameObject root) {
            var type = target.GetType();
            foreach (var p in json.EnumerateObject()) {
                if (target is Object && p.NameEquals("type") && p.Value.ValueKind == JsonValueKind.String) continue;
                var f = Fields(type).FirstOrDefault(x => x.Name == p.Name);
                if (f != null) f.SetValue(target, Read(p.Value, f.FieldType, root));
                else if (type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) is PropertyInfo prop && prop.CanWrite)
                    prop.SetValue(target, Read(p.Value, prop.PropertyType, root));
                else Debug.LogWarning("Asset field not found: " + type.FullName + "." + p.Name);
            }
            Fill(target, 0);
        }
        static object Read(JsonElement e, Type t, GameObject root) {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return Reference(e, t, root);
            if (t == typeof(string)) return e.GetString();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal)) {
                object v = e.ValueKind == JsonValueKind.Number ? (e.TryGetDecimal(out var d) ? d : (object)e.GetDouble())
                    : e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetBoolean();
                return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            }
            if (ElementType(t) is Type element) return MakeList(t, element, e.EnumerateArray().Select(x => Read(x, element, root)).ToList());
            var o = New(t);
            SetFields(o, e, root);
            return o;
        }
        static Object Reference(JsonElement e, Type t, GameObject root) {
            if (e.TryGetProperty("asset", out var asset)) return Resources.Load(asset.GetString(), t);
            if (root == null) return null;
            var path = e.TryGetProperty("path", out var p) ? p.GetString() : "";
            var tr = path == "" ? root.transform : root.transform.Find(path);
            if (tr == null) { Debug.LogWarning("Prefab path not found: " + root.name + "/" + path); return null; }
            return As(e.TryGetProperty("component", out var c) ? tr.GetComponent(FindType(c.GetString())) : tr.gameObject, t);
        }
    }
}
