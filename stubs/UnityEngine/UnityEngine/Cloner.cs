using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (f.DeclaringType.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            // Readonly fields pass this test, though Unity does not serialize readonly fields, so
            // a clone here gets a value Unity would leave at its default.
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
        }

        private static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || ((t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t) && !t.IsGenericType);
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Pose? pose)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, typeof(Object), map);
                copy.name = original.name + "(Clone)";
                copy.m_IsPlaceholder = original.m_IsPlaceholder;
                return copy;
            }
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (kv.Key is Component && !(kv.Key is Transform))
                {
                    CopyFields(kv.Key, kv.Value, typeof(MonoBehaviour), map);
                }
            }
            if (pose.HasValue)
            {
                root.transform.position = pose.Value.position;
                root.transform.rotation = pose.Value.rotation;
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            else
            {
                UnityHost.RefreshTree(root.transform);
            }
            return original is Component c ? map[c] : root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.m_IsPlaceholder = source.m_IsPlaceholder;
            go.m_Prefab = source.m_Prefab;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            Transform st = source.transform;
            Transform t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            RectTransform sr = (RectTransform)st;
            RectTransform r = (RectTransform)t;
            r.anchorMin = sr.anchorMin;
            r.anchorMax = sr.anchorMax;
            r.sizeDelta = sr.sizeDelta;
            r.pivot = sr.pivot;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                if (!child.m_Destroyed)
                {
                    CloneTree(child.gameObject, map).transform.AttachQuiet(t);
                }
            }
            return go;
        }

        private static void CopyFields(object source, object target, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && !typeof(IDictionary).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(target, Remap(f.GetValue(source), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case UnityEventBase e:
                    object calls = Activator.CreateInstance(e.GetType(), true);
                    CopyFields(e, calls, typeof(object), map);
                    return calls;
                case Array a when a.Rank > 1:
                    return a.Clone();
                case Array a:
                    Array copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(Remap(item, map));
                    }
                    return newList;
                default:
                    // A serializable class value is copied only one level deep, so lists and
                    // arrays inside it stay shared with the original; Unity's serialization gives
                    // the clone its own copies.
                    return value.GetType().IsClass && !(value is string) ? s_MemberwiseClone.Invoke(value, null) : value;
            }
        }
    }
}
