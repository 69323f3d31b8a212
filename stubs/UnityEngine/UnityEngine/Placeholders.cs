using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Unity has nothing like this class. Where Unity leaves a serialized reference empty, as null
    /// or as an array or list with no entries, this fills it in by adding child objects, components
    /// and named assets, so that code reading the field finds something.
    /// </summary>
    internal static class Placeholders
    {
        private const int MaxDepth = 6;
        private const int ListCount = 4;
        private const int AssetListCount = 16;
        private const int Budget = 2000;
        private static int s_Nesting;
        private static int s_Left;
        private static List<Component> s_Grown;

        internal static GameObject NewObject(string name, bool asset)
        {
            GameObject go = new GameObject(name, asset);
            go.m_IsPlaceholder = true;
            return go;
        }

        internal static GameObject NewChild(Transform parent, string name)
        {
            GameObject go = NewObject(name, false);
            go.transform.SetParent(parent, false);
            PrefabData.ApplyObject(go);
            return go;
        }

        // A part of the prefab that the rows already made (under the parent or deeper), else a new one.
        private static GameObject Child(Transform parent, string name) => (parent.FindNoGrow(name) ?? PrefabData.Below(parent, name))?.gameObject ?? NewChild(parent, name);

        internal static Component Grow(GameObject go, Type type) => Grow(go, type, new List<Component>());

        private static Component Grow(GameObject go, Type type, List<Component> path)
        {
            if (!typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            type = PrefabData.Kind(go, type);
            if (type.IsAbstract)
            {
                // Unity will not add an abstract component type. Here the first of Image,
                // MeshRenderer or VerticalLayoutGroup that the type accepts is added instead, and
                // any other abstract type gives null.
                type = type.IsAssignableFrom(typeof(Image)) ? typeof(Image)
                    : type.IsAssignableFrom(typeof(MeshRenderer)) ? typeof(MeshRenderer)
                    : type.IsAssignableFrom(typeof(VerticalLayoutGroup)) ? typeof(VerticalLayoutGroup) : null;
                if (type == null)
                {
                    return null;
                }
            }
            Component c = go.AddComponentQuiet(type);
            List<Component> grown = null;
            if (s_Nesting++ == 0)
            {
                s_Left = Budget;
                grown = s_Grown = new List<Component>();
            }
            s_Grown.Add(c);
            try
            {
                Wire(c, path);
            }
            finally
            {
                s_Nesting--;
            }
            if (grown != null)
            {
                s_Grown = null;
                foreach (Component g in grown)
                {
                    UnityHost.Refresh(g);
                }
            }
            return c;
        }

        private static void Wire(Component c, List<Component> path)
        {
            path = new List<Component>(path) { c };
            Dictionary<string, string> rows = PrefabData.Fields(c.gameObject, c.GetType().Name);
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    rows.TryGetValue(f.Name, out string row);
                    if (!Cloner.IsSerialized(f) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false) || row != null))
                    {
                        continue;
                    }
                    if (row != null && typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        PrefabData.Call((UnityEventBase)f.GetValue(c), c, row);
                        continue;
                    }
                    if (row != null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
                    {
                        f.SetValue(c, PrefabData.Part(c.gameObject, row, f.FieldType));
                        continue;
                    }
                    if (row != null && !HoldsObjects(f.FieldType) && !f.FieldType.IsArray)
                    {
                        f.SetValue(c, PrefabData.Parse(row, f.FieldType));
                        continue;
                    }
                    object value = f.GetValue(c);
                    if (value != null && !(value is Object o && o == null) && !(value is ICollection list && HoldsObjects(f.FieldType) && AllNull(list)))
                    {
                        continue;
                    }
                    object made = Make(f.FieldType, f.Name, c, path, row != null ? int.Parse(row) : -1);
                    if (made != null)
                    {
                        f.SetValue(c, made);
                    }
                }
            }
        }

        /// <summary>
        /// Where Unity would leave an unassigned array or list empty, a list that no prefab row
        /// counts gets a length by element type. That length is four for GameObject or Component
        /// elements, sixteen for other Unity objects and zero for anything else, so a
        /// List&lt;Sprite&gt; field gets sixteen placeholder sprites.
        /// </summary>
        private static int Count(Type element)
        {
            if (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element))
            {
                return ListCount;
            }
            return typeof(Object).IsAssignableFrom(element) ? AssetListCount : 0;
        }

        private static bool AllNull(ICollection list)
        {
            foreach (object x in list)
            {
                if (x != null)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool HoldsObjects(Type t)
        {
            Type et = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
            return et != null && typeof(Object).IsAssignableFrom(et);
        }

        private static object Make(Type ft, string name, Component owner, List<Component> path, int rows = -1)
        {
            if (ft == typeof(string))
            {
                return "";
            }
            bool objectField = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft);
            if (objectField && ft != typeof(GameObject))
            {
                for (int i = path.Count - 1; i >= 0; i--)
                {
                    if (ft.IsInstanceOfType(path[i]))
                    {
                        return path[i];
                    }
                }
            }
            if (objectField && (path.Count >= MaxDepth || --s_Left < 0))
            {
                return null;
            }
            if (objectField && IsPrefabName(name))
            {
                return Asset(name, ft);
            }
            if (ft == typeof(GameObject))
            {
                return Child(owner.transform, name);
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                GameObject child = typeof(Text).IsAssignableFrom(ft) ? Child(Child(owner.transform, name + "Holder").transform, name) : Child(owner.transform, name);
                return typeof(Transform).IsAssignableFrom(ft) ? child.transform : child.GetComponentNoGrow(ft) ?? Grow(child, ft, path);
            }
            if (ft.IsArray)
            {
                Type et = ft.GetElementType();
                Array a = Array.CreateInstance(et, rows >= 0 ? rows : Count(et));
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(rows >= 0 && et == typeof(string) ? PrefabData.Fields(owner.gameObject, owner.GetType().Name)[name + i]
                        : rows >= 0 && !typeof(Object).IsAssignableFrom(et) ? Plain(et, Child(owner.transform, name + i).transform, path) : Make(et, name + i, owner, path), i);
                }
                return a;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = ft.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < (rows >= 0 ? rows : Count(et)); i++)
                {
                    list.Add(Make(et, name + i, owner, path));
                }
                return list;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract)
            {
                return Activator.CreateInstance(ft, true);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                return Asset(name, ft);
            }
            return null;
        }

        // A row of a list of plain classes that the prefab's rows count: its fields are wired under a part of its own.
        private static object Plain(Type type, Transform part, List<Component> path)
        {
            object o = Activator.CreateInstance(type, true);
            Dictionary<string, string> rows = PrefabData.Fields(part.gameObject, type.Name);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                rows.TryGetValue(f.Name, out string row);
                object made = row != null && !HoldsObjects(f.FieldType) && !f.FieldType.IsArray ? PrefabData.Parse(row, f.FieldType) : Make(f.FieldType, f.Name, part, path, row != null ? int.Parse(row) : -1);
                if (made != null)
                {
                    f.SetValue(o, made);
                }
            }
            return o;
        }

        internal static Object Asset(string name, Type type, string hint = null)
        {
            if (type == null || type == typeof(Object))
            {
                type = Guess((hint + "/" + name).ToLowerInvariant());
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = NewObject(name, true);
                go.m_Prefab = PrefabData.Load(name);
                PrefabData.ApplyObject(go);
                PrefabData.AddComponents(go);
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (type.IsAbstract)
            {
                // As with components, an abstract asset type that Unity could not create becomes
                // Texture2D when it accepts one; any other abstract type gives null.
                type = type.IsAssignableFrom(typeof(Texture2D)) ? typeof(Texture2D) : null;
                if (type == null)
                {
                    return null;
                }
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            o.m_IsPlaceholder = true;
            return o;
        }

        private static bool IsPrefabName(string name)
        {
            string n = name.StartsWith("m_") ? name.Substring(2) : name.TrimStart('_');
            string lower = n.ToLowerInvariant();
            return lower.Contains("prefab") || lower.Contains("preb") || (n.Length > 3 && n.StartsWith("Pre") && char.IsUpper(n[3]));
        }

        private static Type Guess(string name)
        {
            if (name.Contains("anim") || name.Contains(".ani"))
            {
                return typeof(AnimationClip);
            }
            if (name.Contains("shader"))
            {
                return typeof(Shader);
            }
            if (name.Contains("audio") || name.Contains("music") || name.Contains("sound") || name.Contains(".mp3") || name.Contains(".ogg") || name.Contains(".wav"))
            {
                return typeof(AudioClip);
            }
            if (name.Contains("atlas") || name.Contains(".ats") || name.Contains("sprite") || name.Contains("icon"))
            {
                return typeof(Sprite);
            }
            if (name.Contains("tex") || name.Contains("skin") || name.Contains(".png") || name.Contains(".jpg"))
            {
                return typeof(Texture2D);
            }
            if (name.Contains("material"))
            {
                return typeof(Material);
            }
            return typeof(GameObject);
        }
    }
}
