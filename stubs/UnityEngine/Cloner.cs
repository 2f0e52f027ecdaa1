// Stand-in for the Unity engine's serialization as Instantiate uses it: clones a hierarchy and its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsStubType(Type t) => t.Assembly == typeof(Object).Assembly;

        // The fields the engine serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].
        // The stand-in's own components keep all of their state in fields, so all of theirs count.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        // A backing field of an auto-property on a non-stub type is skipped even
                        // when it carries [field: SerializeField]; Unity serializes such a field
                        // and copies it.
                        if (f.Name.Contains("k__BackingField") && !IsStubType(t)) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsStubType(t)) list.Add(f);
                    }
                }
                FieldInfo[] arr = list.ToArray();
                s_Fields[type] = arr;
                return arr;
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Assets that are not GameObjects are cloned with MemberwiseClone, so lists,
                // arrays and nested serializable objects stay shared with the original; Unity's
                // Instantiate copies the asset's serialized data, so its clone gets its own
                // copies.
                Object asset = (Object)MemberwiseCopy(original);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyStructure(srcGo, null, map);
            copy.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            }
            Transform ct = copy.transform;
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
                if (parent.gameObject.m_IsAsset) MarkAsset(ct, true);
                if (worldPositionStays && !position.HasValue)
                {
                    ct.position = srcGo.transform.position;
                    ct.rotation = srcGo.transform.rotation;
                }
            }
            else
            {
                SceneManagement.SceneManager.AddRoot(copy);
            }
            if (position.HasValue) ct.position = position.Value;
            if (rotation.HasValue) ct.rotation = rotation.Value;
            if (!copy.m_IsAsset) Engine.Register(copy);
            return map[original];
        }

        static void MarkAsset(Transform t, bool asset)
        {
            foreach (Transform d in t.SelfAndDescendants()) d.gameObject.m_IsAsset = asset;
        }

        static GameObject CopyStructure(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            go.m_IsAsset = false;
            foreach (Transform child in src.transform.m_Children)
            {
                if (!child.m_Destroyed) CopyStructure(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                if (f.DeclaringType == typeof(Transform) && f.Name == "m_Parent") continue;
                if (f.DeclaringType == typeof(Transform) && f.Name == "m_Children") continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
            }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case string _:
                    return value;
                case Events.UnityEventBase ev:
                    // A UnityEvent field gets a new, empty event here, which drops listeners set
                    // in the inspector; Unity copies the event's persistent listeners to the
                    // clone.
                    return Activator.CreateInstance(ev.GetType(), true);
                case Array arr:
                    {
                        Type et = arr.GetType().GetElementType();
                        Array na = Array.CreateInstance(et, arr.Length);
                        for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                        return na;
                    }
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(type);
                foreach (object item in list) nl.Add(CloneValue(item, map, depth + 1));
                return nl;
            }
            if (depth < 10 && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType)
            {
                object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
                foreach (FieldInfo f in SerializedFields(type)) f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            // A serialized field whose type Unity does not serialize, such as a Dictionary, keeps
            // the same reference here, so the clone shares it; Unity leaves such a field with
            // whatever the clone's own constructor gave it.
            return value;
        }

        static object MemberwiseCopy(object o)
        {
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mc.Invoke(o, null);
        }
    }
}
