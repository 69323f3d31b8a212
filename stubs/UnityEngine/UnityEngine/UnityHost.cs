// The engine stand-in's host side: not Unity's API. The player and the tests drive the stand-in through this class:
// RunFrame() runs a frame (Time.time advances by FrameTime);
// NewPlaceholder(name) makes an object that grows what the code asks of it (the scene object holding GameMain);
// Roots/Find(path)/PathOf/ActiveComponents<T> read what is shown, Click(go), Drag(go, delta) and SetInputText do what the
// EventSystem and the keyboard would; SceneLoading is told each scene load;
// LogOut/LogErr take what Debug.Log* prints.
// Paths: Application.dataPath, persistentDataPath and streamingAssetsPath are settable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class UnityHost
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour m_Owner;
            public string m_Method;
            public float m_Time;
            public float m_Rate;
        }

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static readonly List<string> s_PendingScenes = new List<string>();

        public static float FrameTime = 1f / 30f;
        public static Action<string> SceneLoading;
        public static System.IO.TextWriter LogOut = Console.Out;
        public static System.IO.TextWriter LogErr = Console.Error;

        public static void RunFrame()
        {
            Time.s_FrameCount++;
            Time.s_DeltaTime = FrameTime * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            LoadPendingScenes();
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    object r = Call(mb, "Start", null, false);
                    if (r is IEnumerator e)
                    {
                        StartCoroutine(mb, e, "Start");
                    }
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
                {
                    Call(mb, "Update", null, false);
                }
            }
            RunInvokes();
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
                {
                    Call(mb, "LateUpdate", null, false);
                }
            }
            ResumeCoroutines(true);
            ProcessDestroyQueue();
        }

        public static GameObject[] Roots()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_GameObjects)
            {
                if (go.transform.parent == null && !go.m_IsAsset && !go.m_Destroyed)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        public static GameObject Find(string path)
        {
            Transform found = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                int open = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
                int index = open > 0 && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out int k) ? k : 0;
                string name = open > 0 && part.Substring(open) == "[" + index + "]" ? part.Substring(0, open) : part;
                IEnumerable<Transform> level = found == null ? Array.ConvertAll(Roots(), g => g.transform) : found.m_Children;
                found = null;
                foreach (Transform t in level)
                {
                    if (t.gameObject.name == name && !t.m_Destroyed && index-- == 0)
                    {
                        found = t;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
            }
            return found?.gameObject;
        }

        public static string PathOf(GameObject go)
        {
            string path = null;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IEnumerable<Transform> level = t.parent == null ? Array.ConvertAll(Roots(), g => g.transform) : t.parent.m_Children;
                int index = 0;
                foreach (Transform s in level)
                {
                    if (s == t)
                    {
                        break;
                    }
                    if (s.gameObject.name == t.gameObject.name && !s.m_Destroyed)
                    {
                        index++;
                    }
                }
                string part = index > 0 ? t.gameObject.name + "[" + index + "]" : t.gameObject.name;
                path = path == null ? part : part + "/" + path;
            }
            return path;
        }

        public static GameObject NewPlaceholder(string name) => Placeholders.NewObject(name, false);

        public static List<T> ActiveComponents<T>(GameObject root = null)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in root != null ? new[] { root } : Roots())
            {
                foreach (T c in go.GetComponentsInChildren<T>())
                {
                    if (!(c is Behaviour b) || b.isActiveAndEnabled)
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }

        public static bool Click(GameObject go)
        {
            PointerEventData data = PointerOn(go);
            if (data == null)
            {
                return false;
            }
            GameObject down = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            data.pointerPress = down ?? Handler<IPointerClickHandler>(go);
            GameObject up = Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            // Unity's input module sends the click only when the object that took the press is
            // also the click handler under the pointer on release. Here OnPointerClick always
            // follows OnPointerUp, even when the press went to a different object than the click
            // handler.
            GameObject click = Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return down != null || up != null || click != null;
        }

        /// A swipe over an object by (dx, dy), as the EventSystem hands it on: begin drag, drag, end drag.
        public static bool Drag(GameObject go, Vector2 delta)
        {
            PointerEventData data = PointerOn(go);
            if (data == null)
            {
                return false;
            }
            // Unlike the EventSystem, nothing calls IInitializePotentialDragHandler and no drag
            // threshold applies. Begin, a single drag step of the whole delta and end all run
            // within this one call.
            GameObject begin = Execute<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            data.delta = delta;
            data.position += delta;
            Execute<IDragHandler>(go, h => h.OnDrag(data));
            GameObject end = Execute<IEndDragHandler>(go, h => h.OnEndDrag(data));
            return begin != null || end != null;
        }

        /// The pointer over a shown object, as the EventSystem hands it to its handlers; null for one not shown.
        private static PointerEventData PointerOn(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return null;
            }
            PointerEventData data = new PointerEventData();
            data.pointerEnter = go;
            data.position = Input.mousePosition;
            return data;
        }

        public static void SetInputText(InputField field, string text, bool submit = true)
        {
            field.text = text;
            if (submit)
            {
                field.onEndEdit.Invoke(field.text);
            }
        }

        private static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.m_Components.ToArray())
                {
                    if (c is T && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        private static GameObject Execute<T>(GameObject go, Action<T> call)
        {
            GameObject target = Handler<T>(go);
            if (target != null)
            {
                foreach (Component c in target.m_Components.ToArray())
                {
                    if (c is T h && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        try
                        {
                            call(h);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
            return target;
        }

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static GameObject[] AllGameObjects() => s_GameObjects.ToArray();

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is MonoBehaviour mb && mb.m_Enabled)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        internal static void Refresh(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_Destroyed || mb.m_GameObject == null)
            {
                return;
            }
            if (!mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake", null, false);
            }
            bool enable = !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
            if (enable && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable", null, false);
            }
            else if (!enable && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable", null, false);
            }
            if (!mb.m_GameObject.activeInHierarchy)
            {
                StopCoroutines(mb, co => true);
            }
        }

        internal static void RefreshTree(Transform t)
        {
            if (t.m_Destroyed)
            {
                return;
            }
            foreach (Component c in t.gameObject.m_Components.ToArray())
            {
                Refresh(c);
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                RefreshTree(child);
            }
        }

        internal static object Call(MonoBehaviour mb, string method, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, withArg && arg != null);
            if (m == null && withArg && arg == null)
            {
                m = FindMethod(mb.GetType(), method, false);
            }
            if (m == null)
            {
                if (withArg)
                {
                    Debug.LogError("Method " + method + " not found on " + mb.GetType().Name);
                }
                return null;
            }
            return Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static bool CallMessage(MonoBehaviour mb, string method, object arg)
        {
            MethodInfo m = (arg != null ? FindMethod(mb.GetType(), method, true) : null) ?? FindMethod(mb.GetType(), method, false);
            if (m == null)
            {
                m = FindMethod(mb.GetType(), method, true);
                if (m == null)
                {
                    return false;
                }
            }
            Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            return true;
        }

        private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static MethodInfo FindMethod(Type type, string name, bool oneArg)
        {
            (Type, string, bool) key = (type, name, oneArg);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == (oneArg ? 1 : 0) && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner == (object)owner && match(co))
                {
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                }
            }
        }

        private static void Step(Coroutine co)
        {
            co.m_Waiting = null;
            co.m_StepFrame = Time.s_FrameCount;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = y;
                if (y is WaitForSeconds w)
                {
                    co.m_WaitUntil = Time.s_Time + w.m_Seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
            foreach (Coroutine waiting in s_Coroutines.ToArray())
            {
                if (waiting.m_Waiting == co && !waiting.m_Done)
                {
                    Step(waiting);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (co.m_Owner == null || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                object w = co.m_Waiting;
                bool ready;
                if (endOfFrame)
                {
                    ready = w is WaitForEndOfFrame;
                }
                else if (w is WaitForEndOfFrame || co.m_StepFrame == Time.s_FrameCount)
                {
                    ready = false;
                }
                else if (w is WaitForSeconds)
                {
                    ready = Time.s_Time >= co.m_WaitUntil - 1e-5f;
                }
                else if (w is Coroutine other)
                {
                    ready = other.m_Done;
                }
                else if (w is AsyncOperation op)
                {
                    ready = op.isDone;
                }
                else
                {
                    ready = true;
                }
                if (ready)
                {
                    Step(co);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { m_Owner = owner, m_Method = method, m_Time = Time.s_Time + time, m_Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => e.m_Owner == (object)owner && (method == null || e.m_Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) => s_Invokes.Exists(e => e.m_Owner == (object)owner && (method == null || e.m_Method == method));

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.m_Owner == null)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.m_Time > Time.s_Time + 1e-5f || !s_Invokes.Contains(e))
                {
                    continue;
                }
                if (e.m_Rate > 0f)
                {
                    e.m_Time += e.m_Rate;
                }
                else
                {
                    s_Invokes.Remove(e);
                }
                Call(e.m_Owner, e.m_Method, null, false);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj))
            {
                s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + t));
            }
        }

        private static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> kv in s_DestroyQueue.ToArray())
            {
                if (kv.Value <= Time.s_Time + 1e-5f)
                {
                    s_DestroyQueue.Remove(kv);
                    DestroyNow(kv.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                CollectTree(go.transform, all);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        BeforeDestroy(c);
                    }
                }
                go.transform.DetachQuiet();
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components)
                    {
                        c.m_Destroyed = true;
                    }
                    s_GameObjects.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component comp)
            {
                BeforeDestroy(comp);
                comp.m_Destroyed = true;
                comp.m_GameObject?.m_Components.Remove(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void CollectTree(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform c in t.m_Children)
            {
                CollectTree(c, all);
            }
        }

        private static void BeforeDestroy(Component c)
        {
            if (c is MonoBehaviour mb && !mb.m_Destroyed)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Call(mb, "OnDisable", null, false);
                }
                if (mb.m_Awoken)
                {
                    Call(mb, "OnDestroy", null, false);
                }
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
            }
        }

        internal static AsyncOperation LoadScene(string name, bool additive, bool async)
        {
            if (!additive)
            {
                s_PendingScenes.Add(null);
            }
            s_PendingScenes.Add(name);
            // A load that is not async is processed here at once, so the roots that are not kept
            // are destroyed and SceneLoading fires before LoadScene returns. Unity completes
            // LoadScene in the following frame.
            if (!async)
            {
                LoadPendingScenes();
            }
            // The operation reports done exactly one frame later, whatever the scene holds. This
            // stub builds no scene objects itself: any content comes only from the SceneLoading
            // handler.
            return new AsyncOperation { m_DoneFrame = Time.s_FrameCount + 1 };
        }

        private static void LoadPendingScenes()
        {
            string[] pending = s_PendingScenes.ToArray();
            s_PendingScenes.Clear();
            foreach (string name in pending)
            {
                if (name == null)
                {
                    foreach (GameObject root in Roots())
                    {
                        if (!root.m_DontDestroyOnLoad)
                        {
                            DestroyNow(root);
                        }
                    }
                }
                else
                {
                    SceneLoading?.Invoke(name);
                }
            }
        }
    }
}
