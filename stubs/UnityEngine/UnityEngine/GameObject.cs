/*
 * GameObject keeps its components in a list and creates its transform at construction; lookups
 * walk that list and the transform tree, and placeholder objects grow missing parts on request.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_IsAsset;
        internal PrefabData m_Prefab;
        private Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            // A new object gets a RectTransform here, unlike Unity, which gives ordinary objects a
            // plain Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            UnityHost.Register(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public Animation animation => GetComponent<Animation>();
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && !m_IsAsset && m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            UnityHost.RefreshTree(m_Transform);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return m_Transform;
            }
            if (m_IsPlaceholder)
            {
                return Placeholders.Grow(this, type);
            }
            Component c = AddComponentQuiet(type);
            UnityHost.Refresh(c);
            return c;
        }

        internal Component AddComponentQuiet(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        internal Component GetComponentNoGrow(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = GetComponentNoGrow(type);
            // On a placeholder a missing component is created here instead of returning null as
            // Unity does.
            if (c == null && m_IsPlaceholder && !m_Destroyed)
            {
                c = Placeholders.Grow(this, type);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>() => Cast<T>(Collect(typeof(T), false, true, false));

        private Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !m_IsAsset)
            {
                return null;
            }
            List<Component> list = Collect(type, true, includeInactive, false);
            if (list.Count == 0 && m_IsPlaceholder && !m_Destroyed)
            {
                return GetComponentNoGrow(type) ?? Placeholders.Grow(Placeholders.NewChild(m_Transform, type.Name), type);
            }
            return list.Count > 0 ? list[0] : null;
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>() => Cast<T>(Collect(typeof(T), true, false, false));
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Cast<T>(Collect(typeof(T), true, includeInactive, false));
        public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>()); }

        private Component GetComponentInParent(Type type)
        {
            List<Component> list = Collect(type, false, false, true);
            if (list.Count == 0 && m_IsPlaceholder && !m_Destroyed)
            {
                return GetComponent(type);
            }
            return list.Count > 0 ? list[0] : null;
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        private List<Component> Collect(Type type, bool children, bool includeInactive, bool parents)
        {
            List<Component> list = new List<Component>();
            if (parents)
            {
                for (Transform t = m_Transform; t != null; t = t.parent)
                {
                    if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.m_IsAsset)
                    {
                        AddMatching(t.gameObject, type, list);
                    }
                }
                return list;
            }
            AddMatching(this, type, list);
            if (children)
            {
                CollectChildren(m_Transform, type, includeInactive, list);
            }
            return list;
        }

        private static void CollectChildren(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            foreach (Transform child in t.m_Children)
            {
                if (includeInactive || child.gameObject.m_ActiveSelf)
                {
                    AddMatching(child.gameObject, type, list);
                    CollectChildren(child, type, includeInactive, list);
                }
            }
        }

        private static void AddMatching(GameObject go, Type type, List<Component> list)
        {
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    list.Add(c);
                }
            }
        }

        private static T[] Cast<T>(List<Component> list)
        {
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = (T)(object)list[i];
            }
            return result;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.m_Destroyed)
                {
                    found |= UnityHost.CallMessage(mb, methodName, value);
                }
            }
            if (!found)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in UnityHost.AllGameObjects())
            {
                if (go.m_Transform.parent == null && go.activeInHierarchy)
                {
                    if (name.Contains('/'))
                    {
                        string path = name.TrimStart('/');
                        int slash = path.IndexOf('/');
                        if (slash > 0 && path.Substring(0, slash) == go.name)
                        {
                            Transform t = go.m_Transform.FindNoGrow(path.Substring(slash + 1));
                            if (t != null && t.gameObject.activeInHierarchy)
                            {
                                return t.gameObject;
                            }
                        }
                    }
                    else
                    {
                        Transform t = FindActive(go.m_Transform, name);
                        if (t != null)
                        {
                            return t.gameObject;
                        }
                    }
                }
            }
            return null;
        }

        private static Transform FindActive(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return null;
            }
            if (t.gameObject.name == name)
            {
                return t;
            }
            foreach (Transform c in t.m_Children)
            {
                Transform r = FindActive(c, name);
                if (r != null)
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// An undefined tag simply gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in UnityHost.AllGameObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
