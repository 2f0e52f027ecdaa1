// Stand-in for the Unity engine's Resources and prefab loading: views come from Resources/views.json, art and sound are blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static string s_Root;
        static JsonElement s_Views;
        static JsonElement s_Fields;
        static Dictionary<string, string> s_Assets;
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        // The folder that holds views.json and the other shipped data; found beside the program unless set.
        public static string Root
        {
            get
            {
                if (s_Root == null)
                {
                    string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
                    for (string d = Directory.GetCurrentDirectory(); !File.Exists(Path.Combine(dir, "views.json")) && d != null; d = Path.GetDirectoryName(d))
                    {
                        dir = Path.Combine(d, "Resources");
                    }
                    s_Root = dir;
                }
                return s_Root;
            }
            set
            {
                s_Root = value;
                s_Views = default;
                s_Assets = null;
                s_Loaded.Clear();
            }
        }

        static void EnsureData()
        {
            if (s_Views.ValueKind != JsonValueKind.Undefined) return;
            string path = Path.Combine(Root, "views.json");
            JsonElement doc = File.Exists(path) ? JsonDocument.Parse(File.ReadAllText(path)).RootElement.Clone() : JsonDocument.Parse("{}").RootElement.Clone();
            s_Views = doc.TryGetProperty("views", out JsonElement v) ? v : JsonDocument.Parse("{}").RootElement.Clone();
            s_Fields = doc.TryGetProperty("fields", out JsonElement f) ? f : JsonDocument.Parse("{}").RootElement.Clone();
            s_Assets = new Dictionary<string, string>();
            string assets = Path.Combine(Root, "assets.json");
            if (File.Exists(assets))
            {
                foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(assets)).RootElement.EnumerateObject())
                {
                    s_Assets[p.Name] = p.Value.GetString();
                }
            }
        }

        internal static bool HasView(string path)
        {
            EnsureData();
            return s_Views.TryGetProperty(path, out _);
        }

        internal static bool TryGetView(string path, out JsonElement entry)
        {
            EnsureData();
            return s_Views.TryGetProperty(path, out entry);
        }

        // A view's own "fields" come before the common ones.
        internal static bool TryGetFieldValue(Type componentType, string field, JsonElement viewFields, out JsonElement value)
        {
            EnsureData();
            for (Type t = componentType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (viewFields.ValueKind == JsonValueKind.Object && viewFields.TryGetProperty(t.Name + "." + field, out value)) return true;
                if (s_Fields.TryGetProperty(t.Name + "." + field, out value)) return true;
            }
            value = default;
            return false;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, null);

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            EnsureData();
            Type type = systemTypeInstance;
            if (type == null || type == typeof(Object))
            {
                if (HasView(path)) type = typeof(GameObject);
                else if (s_Assets.TryGetValue(path, out string listed)) type = Views.FindType(listed);
                else if (TextPath(path) != null) type = typeof(TextAsset);
                else return null;
            }
            string key = type.FullName + ":" + path;
            if (s_Loaded.TryGetValue(key, out Object cached) && cached) return cached;
            Object result;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (!HasView(path)) return null;
                GameObject prefab = Views.Build(path, s_Views.GetProperty(path), true);
                result = type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
            }
            else if (type == typeof(TextAsset))
            {
                string file = TextPath(path);
                if (file == null) return null;
                result = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            else
            {
                result = Placeholder(type, Path.GetFileName(path));
                if (result == null) return null;
            }
            s_Loaded[key] = result;
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            EnsureData();
            string prefix = path.TrimEnd('/') + "/";
            var result = new List<Object>();
            foreach (var pair in s_Assets)
            {
                if (!pair.Key.StartsWith(prefix, StringComparison.Ordinal)) continue;
                Type t = Views.FindType(pair.Value);
                if (t != null && systemTypeInstance.IsAssignableFrom(t)) result.Add(Load(pair.Key, t));
            }
            return result.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        static string TextPath(string path)
        {
            foreach (string ext in new[] { ".txt", ".json", ".bytes", ".csv", ".xml" })
            {
                string f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        // A blank asset of an art or sound type, named after what was asked.
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
        public float progress => 1f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    // Builds GameObjects from the entries of views.json and fills the serialized fields a saved prefab would hold.
    internal static class Views
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        const int MaxPlaceholderDepth = 6;

        internal static Type FindType(string name)
        {
            if (name == null) return null;
            if (s_Types.TryGetValue(name, out Type cached)) return cached;
            try { Assembly.Load("Game"); } catch (Exception) { }
            Type found = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == typeof(Object).Assembly ? 1 : 0))
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                found = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
                if (found != null) break;
            }
            s_Types[name] = found;
            return found;
        }

        internal static GameObject Build(string path, JsonElement entry, bool asset)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            var root = new GameObject(name, true, true);
            AddComponents(root, entry.TryGetProperty("components", out JsonElement comps) ? comps : default);
            if (entry.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonProperty child in children.EnumerateObject())
                {
                    GameObject go = Child(root.transform, child.Name);
                    AddComponents(go, child.Value);
                }
            }
            if (entry.TryGetProperty("inactive", out JsonElement inactive))
            {
                foreach (JsonElement p in inactive.EnumerateArray())
                {
                    string s = p.GetString();
                    Transform t = s.Length == 0 || s == "." ? root.transform : root.transform.Find(s);
                    if (t != null) t.gameObject.m_ActiveSelf = false;
                }
            }
            Fill(root, entry.TryGetProperty("fields", out JsonElement viewFields) ? viewFields : default);
            if (entry.TryGetProperty("texts", out JsonElement texts))
            {
                // A label's text as the saved prefab holds it, by the path of its Text.
                foreach (JsonProperty p in texts.EnumerateObject())
                {
                    UI.Text label = root.transform.Find(p.Name)?.GetComponent<UI.Text>();
                    if (label != null) label.text = p.Value.GetString();
                }
            }
            if (!asset)
            {
                foreach (Transform t in root.transform.SelfAndDescendants()) t.gameObject.m_IsAsset = false;
            }
            return root;
        }

        static void AddComponents(GameObject go, JsonElement list)
        {
            if (list.ValueKind != JsonValueKind.Array) return;
            var listed = new Dictionary<Type, int>();
            foreach (JsonElement c in list.EnumerateArray())
            {
                Type t = FindType(c.GetString());
                if (t == null)
                {
                    Debug.LogError("views.json: no component type " + c.GetString());
                    continue;
                }
                // A type listed n times gives n components, counting any a required component already added.
                listed[t] = listed.TryGetValue(t, out int n) ? n + 1 : 1;
                if (go.m_Components.Count(x => x.GetType() == t) < listed[t] || typeof(Transform).IsAssignableFrom(t)) go.AddComponent(t);
            }
        }

        // Finds or makes the child at a path "A/B/C" below a transform.
        static GameObject Child(Transform parent, string path)
        {
            Transform cur = parent;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = cur.Find(part);
                if (next == null)
                {
                    var go = new GameObject(part, true, true);
                    go.transform.m_Parent = cur;
                    cur.m_Children.Add(go.transform);
                    next = go.transform;
                }
                cur = next;
            }
            return cur.gameObject;
        }

        static void Fill(GameObject root, JsonElement viewFields)
        {
            var queue = new Queue<(GameObject, int)>();
            foreach (Transform t in root.transform.SelfAndDescendants()) queue.Enqueue((t.gameObject, 0));
            while (queue.Count > 0)
            {
                var (go, depth) = queue.Dequeue();
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Transform) continue;
                    FillComponent(c, depth, queue, viewFields);
                }
            }
        }

        static void FillComponent(Component c, int depth, Queue<(GameObject, int)> queue, JsonElement viewFields)
        {
            bool stub = Cloner.IsStubType(c.GetType());
            foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
            {
                if (stub && !f.IsDefined(typeof(SerializeField), false)) continue;
                if (f.DeclaringType == typeof(Behaviour)) continue;
                Type ft = f.FieldType;
                object value = f.GetValue(c);
                if (Resources.TryGetFieldValue(c.GetType(), f.Name, viewFields, out JsonElement given))
                {
                    if (given.ValueKind == JsonValueKind.Number && IsObjectList(ft) && given.TryGetInt32(out int count))
                    {
                        f.SetValue(c, MakeList(c, f, ft, count, depth, queue));
                        continue;
                    }
                    if (given.ValueKind == JsonValueKind.Array && IsObjectList(ft))
                    {
                        // A list of paths: the elements are the objects at those paths below the component.
                        string[] paths = given.EnumerateArray().Select(e => e.GetString()).ToArray();
                        f.SetValue(c, MakeList(c, f, ft, paths, depth, queue));
                        continue;
                    }
                    if (given.ValueKind == JsonValueKind.String && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)))
                    {
                        // A path: the field holds the object at that path below the component.
                        if ((value as Object) == null) f.SetValue(c, Placeholder(c, given.GetString(), ft, depth, queue, true));
                        continue;
                    }
                    if (!typeof(Object).IsAssignableFrom(ft))
                    {
                        f.SetValue(c, JsonSerializer.Deserialize(given.GetRawText(), ft, JsonUtility.Options));
                        continue;
                    }
                }
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if ((value as Object) == null && depth < MaxPlaceholderDepth)
                    {
                        f.SetValue(c, Placeholder(c, f.Name, ft, depth, queue, false));
                    }
                }
                else if (IsObjectList(ft))
                {
                    if (value == null) f.SetValue(c, MakeList(c, f, ft, 0, depth, queue));
                }
                else if (!stub && value == null)
                {
                    if (ft == typeof(string)) f.SetValue(c, string.Empty);
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(ft))
                    {
                        f.SetValue(c, Activator.CreateInstance(ft));
                    }
                }
            }
        }

        static Type ElementType(Type ft)
        {
            if (ft.IsArray) return ft.GetElementType();
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return ft.GetGenericArguments()[0];
            return null;
        }

        static bool IsObjectList(Type ft)
        {
            Type et = ElementType(ft);
            return et != null && typeof(Object).IsAssignableFrom(et);
        }

        static object MakeList(Component c, FieldInfo f, Type ft, int count, int depth, Queue<(GameObject, int)> queue)
        {
            string[] names = new string[count];
            for (int i = 0; i < count; i++) names[i] = f.Name + "[" + i + "]";
            return MakeList(c, f, ft, names, depth, queue);
        }

        static object MakeList(Component c, FieldInfo f, Type ft, string[] paths, int depth, Queue<(GameObject, int)> queue)
        {
            Type et = ElementType(ft);
            int count = paths.Length;
            Array arr = Array.CreateInstance(et, count);
            for (int i = 0; i < count; i++)
            {
                arr.SetValue(depth < MaxPlaceholderDepth ? Placeholder(c, paths[i], et, depth, queue, true) : null, i);
            }
            if (ft.IsArray) return arr;
            IList list = (IList)Activator.CreateInstance(ft);
            foreach (object o in arr) list.Add(o);
            return list;
        }

        static Object Placeholder(Component owner, string name, Type type, int depth, Queue<(GameObject, int)> queue, bool element)
        {
            if (type == typeof(Object)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type) && !element)
                {
                    for (Transform t = owner.transform; t != null; t = t.m_Parent)
                    {
                        Component existing = t.gameObject.GetComponent(type);
                        if (existing != null) return existing;
                    }
                }
                if (type.IsAbstract && typeof(Component).IsAssignableFrom(type)) return null;
                Transform found = owner.transform.Find(name);
                GameObject go = found != null ? found.gameObject : Child(owner.transform, name);
                if (found == null) queue.Enqueue((go, depth + 1));
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform)) return go.transform;
                if (type == typeof(RectTransform)) return go.transform;
                Component comp = go.GetComponent(type);
                if (comp == null)
                {
                    comp = go.AddComponent(type);
                    if (found != null) queue.Enqueue((go, depth + 1));
                }
                return comp;
            }
            return Resources.Placeholder(type, name);
        }
    }
}
