// What a prefab holds that the code reads, as the game ships it: Res/Prefabs/<prefab name>.txt beside the built game.
// One row a line, "PATH COMPONENT FIELD VALUE" ('#' starts a comment line):
//   PATH       the object's path from the prefab root, "." for the root (a Text field's object is FIELDHolder/FIELD;
//              a field's object that a GameObject row places deeper under the component's object is found there)
//   COMPONENT  GameObject with FIELD "active": the part's starting active state (the row also makes the part);
//              Transform with a property (localPosition, localScale, sizeDelta ...); or a component's class name
//              with one of its inspector fields (a class derived from the one a field holds is the component grown there)
//   VALUE      a number, true/false, an enum's name, a vector "x y z", a text (the rest of the line); for a list or
//              array of objects, of texts or of a plain class, how many rows it holds (a text's row N is the field
//              FIELDN of the same component; a plain class's row N is the part FIELDN, whose rows give its fields);
//              for a field that holds an object, the path of that part from the prefab root; for an event, the
//              method it calls (the nearest component up to the prefab's root that has it; given the event's
//              component, its object, or the component of its object, that it takes), or the method and the value
//              that the event always passes it ("OnClickSelectBtn 2")
// A prefab that a prefab field holds is named after the field (m_BallPrefab2 for the third of an array). The
// placeholders apply a row when they make the object (GameObject, Transform) or grow the component (the others).
// A part that a GameObject row makes, and a prefab's root, hold from the start the components that their rows name
// (for a component that the code finds without asking for it, its enabled state "m_Enabled true" names it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    internal sealed class PrefabData
    {
        private static readonly Dictionary<string, PrefabData> s_Loaded = new Dictionary<string, PrefabData>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private readonly List<string[]> m_Rows = new List<string[]>();

        internal static PrefabData Load(string name)
        {
            if (!s_Loaded.TryGetValue(name, out PrefabData data))
            {
                s_Loaded[name] = data = new PrefabData();
                string file = Path.Combine(Application.dataPath, "..", "Res", "Prefabs", name + ".txt");
                foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    string[] row = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                    if (row.Length == 4 && !row[0].StartsWith("#"))
                    {
                        data.m_Rows.Add(row);
                    }
                }
            }
            return data;
        }

        /// The rows of the object's component (by class name), field to value.
        internal static Dictionary<string, string> Fields(GameObject go, string component)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            PrefabData data = Of(go, out string path);
            foreach (string[] row in data != null ? data.m_Rows : new List<string[]>())
            {
                if (row[0] == path && row[1] == component)
                {
                    fields[row[2]] = row[3];
                }
            }
            return fields;
        }

        /// The class that the rows give the object's component where the code asks for a class it derives from.
        internal static Type Kind(GameObject go, Type type)
        {
            PrefabData data = Of(go, out string path);
            foreach (string[] row in data != null ? data.m_Rows : new List<string[]>())
            {
                Type kind = row[0] == path ? type.Assembly.GetType(row[1]) : null;
                if (kind != null && type.IsAssignableFrom(kind))
                {
                    return kind;
                }
            }
            return type;
        }

        /// A part that the rows make deeper under the object (a field's object that the prefab keeps inside another
        /// part), found by its name.
        internal static Transform Below(Transform parent, string name)
        {
            PrefabData data = Of(parent.gameObject, out string path);
            foreach (string[] row in data != null ? data.m_Rows : new List<string[]>())
            {
                string under = "/" + (path == "." ? row[0] : row[0].StartsWith(path + "/") ? row[0].Substring(path.Length + 1) : "") + "/";
                int at = under.IndexOf("/" + name + "/");
                if (row[1] == "GameObject" && at > 0)
                {
                    return parent.FindNoGrow(under.Substring(1, at + name.Length));
                }
            }
            return null;
        }

        /// A newly made object: its active state and transform, and the parts under it that the rows name.
        internal static void ApplyObject(GameObject go)
        {
            PrefabData data = Of(go, out string path);
            foreach (string[] row in data != null ? data.m_Rows : new List<string[]>())
            {
                int slash = row[0].LastIndexOf('/');
                if (row[0] == path && row[1] == "GameObject")
                {
                    go.SetActive((bool)Parse(row[3], typeof(bool)));
                }
                else if (row[0] == path && row[1] == "Transform")
                {
                    System.Reflection.PropertyInfo p = go.transform.GetType().GetProperty(row[2]);
                    p.SetValue(go.transform, Parse(row[3], p.PropertyType));
                }
                else if (row[1] == "GameObject" && (slash < 0 ? path == "." : row[0].Substring(0, slash) == path))
                {
                    // a part that a field's wiring made already gets the components that its rows name all the same
                    Transform part = go.transform.FindNoGrow(row[0].Substring(slash + 1));
                    AddComponents(part != null ? part.gameObject : Placeholders.NewChild(go.transform, row[0].Substring(slash + 1)));
                }
            }
        }

        /// The components that the rows of a part (or of a prefab's root) name, as the prefab holds them.
        internal static void AddComponents(GameObject go)
        {
            PrefabData data = Of(go, out string path);
            foreach (string[] row in data != null ? data.m_Rows : new List<string[]>())
            {
                Type type = row[0] == path ? ComponentType(row[1]) : null;
                Component c = type != null ? go.GetComponentNoGrow(type) ?? go.GetComponent(type) : null;
                if (c is Behaviour b && row[2] == "m_Enabled")
                {
                    b.enabled = bool.Parse(row[3]);
                }
            }
        }

        private static Type ComponentType(string name)
        {
            if (!s_Types.TryGetValue(name, out Type type))
            {
                foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    type = type ?? Array.Find(types, t => t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t));
                }
                s_Types[name] = type;
            }
            return type;
        }

        /// The part of the object's prefab at that path from its root (made as the placeholders make parts), or its component.
        internal static object Part(GameObject go, string path, Type type)
        {
            Transform root = go.transform;
            while (root.gameObject.m_Prefab == null && root.parent != null)
            {
                root = root.parent;
            }
            Transform t = path == "." ? root : root.Find(path);
            return type == typeof(GameObject) ? t.gameObject : typeof(Transform).IsAssignableFrom(type) ? t : (object)t.GetComponent(type);
        }

        /// An event's call as the prefab gives it (found again when the event calls, if no component had it yet).
        internal static void Call(UnityEngine.Events.UnityEventBase e, Component owner, string method)
        {
            string[] call = method.Split(' ', 2);
            e.m_Owner = owner;
            e.m_MethodName = method = call[0];
            e.m_Argument = call.Length > 1 ? call[1] : e.m_Argument;
            for (Transform t = owner.transform; t != null && e.m_Target == null; t = t.gameObject.m_Prefab != null ? null : t.parent)
            {
                foreach (Component c in t.gameObject.m_Components)
                {
                    System.Reflection.MethodInfo m = Array.Find(c.GetType().GetMethods(), x => x.Name == method && x.GetParameters().Length <= 1);
                    if (m != null && e.m_Target == null)
                    {
                        e.m_Target = c;
                        e.m_ObjectArgument = m.GetParameters().Length == 1 ? Argument(m.GetParameters()[0].ParameterType, owner) : null;
                    }
                }
            }
        }

        /// What an event's call takes of the event's own: its component, its object, or the component of its object.
        internal static Object Argument(Type type, Component owner)
        {
            return type.IsInstanceOfType(owner) ? owner : type == typeof(GameObject) ? owner.gameObject : owner.gameObject.GetComponentNoGrow(type);
        }

        internal static object Parse(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(value);
            }
            float[] v = Array.ConvertAll(value.Split(' ', StringSplitOptions.RemoveEmptyEntries), s => float.Parse(s, CultureInfo.InvariantCulture));
            if (type == typeof(Vector3))
            {
                return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
            }
            if (type == typeof(Vector2))
            {
                return new Vector2(v[0], v[1]);
            }
            return Convert.ChangeType(v[0], type, CultureInfo.InvariantCulture);
        }

        /// The prefab that holds the object (the nearest prefab root above it), and the object's path from that root.
        private static PrefabData Of(GameObject go, out string path)
        {
            path = ".";
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.m_Prefab != null)
                {
                    return t.gameObject.m_Prefab;
                }
                path = path == "." ? t.gameObject.name : t.gameObject.name + "/" + path;
            }
            return null;
        }
    }
}
