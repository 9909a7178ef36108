// Stand-in for the Unity engine's player loop: the scene, the life cycle (Awake, OnEnable, Start, Update, LateUpdate,
// coroutines, Invoke, Destroy at the end of the frame), Instantiate and the scene/prefab data file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed frame step in seconds.</summary>
        public const float FrameStep = 1f / 60f;

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly HashSet<GameObject> s_Persistent = new HashSet<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> s_Destroy = new List<(Object, float)>();
        static string s_PendingScene;
        internal static string SceneName = "";
        /// <summary>Raised after each frame, for the stand-in's own parts (animators, audio).</summary>
        internal static event Action AfterUpdate;

        public class Routine
        {
            internal Coroutine m_Handle;
            internal IEnumerator m_Root;
            internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
            internal float m_WaitUntil = -1;
            internal WWW m_WaitWww;
            internal bool m_Done;
        }
        public class Invocation
        {
            internal string m_Method;
            internal float m_Time, m_Repeat;
        }

        // ---------------------------------------------------------------- scene
        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => s_Roots.Remove(go);
        internal static bool IsRoot(GameObject go) => s_Roots.Contains(go);
        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(s_Roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (t.m_Destroyed) continue;
                yield return t.gameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }
        /// <summary>The scene's root objects, in order.</summary>
        public static IEnumerable<GameObject> Roots => s_Roots.ToArray();

        internal static void DontDestroy(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // For an object with a parent, the whole root it hangs under is kept across scene
            // loads. Unity applies DontDestroyOnLoad only to root objects and logs a warning for a
            // child instead.
            if (go != null) s_Persistent.Add(go.transform.root.gameObject);
        }

        /// <summary>The object at a scene path; missing objects along the path are created, as the scene would hold them.</summary>
        public static Transform FindPath(string path, bool create)
        {
            var parts = path.Trim('/').Split('/');
            var root = s_Roots.FirstOrDefault(r => r.name == parts[0] && !r.m_Destroyed);
            if (root == null)
            {
                if (!create) return null;
                root = CreateObject(parts[0], null, false);
            }
            return parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
        }

        internal static Transform CreateChild(Transform parent, string name) => CreateObject(name, parent, parent.gameObject.m_IsAsset).transform;

        /// <summary>Creates an object with what the scene/prefab data gives for it: components, layer, tag, values, children.</summary>
        internal static GameObject CreateObject(string name, Transform parent, bool asset, string dataKey = null)
        {
            var go = new GameObject(name, false, asset) { m_DataName = dataKey };
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            else if (!asset) AddRoot(go);
            string key = dataKey ?? DataPath(go);
            var data = SceneData.Object(key);
            var added = new List<Component>();
            if (data != null)
            {
                if (data["active"] != null) go.m_ActiveSelf = (bool)data["active"];
                if (data["layer"] != null) go.layer = LayerMask.NameToLayer((string)data["layer"]);
                if (data["tag"] != null) go.tag = (string)data["tag"];
                if (data["position"] != null) go.transform.localPosition = SceneData.ToVector3(data["position"]);
                if (data["scale"] != null) go.transform.localScale = SceneData.ToVector3(data["scale"]);
                go.m_Building = true;
                foreach (var typeName in data["components"] ?? new JArray())
                {
                    var t = FindType((string)typeName);
                    if (t == null) { Debug.LogError("scene data: no type " + typeName); continue; }
                    added.Add(AddComponent(go, t, false, false));
                }
                foreach (var c in added) SceneData.Apply(c);
                go.m_Building = false;
            }
            foreach (var child in SceneData.Children(key))
                if (!go.transform.m_Children.Any(c => c.name == child.name)) CreateObject(child.name, go.transform, asset, child.key);
            foreach (var c in go.m_Components.ToArray()) if (go.activeInHierarchy) Awaken(c);
            return go;
        }

        /// <summary>The data key of an object: the key it was made from, else its path from the root (without "(Clone)").</summary>
        internal static string DataPath(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.m_Parent)
            {
                names.Insert(0, t.gameObject.m_DataName ?? t.name.Replace("(Clone)", ""));
                if (t.gameObject.m_DataName != null) break;
            }
            return string.Join("/", names);
        }

        // ---------------------------------------------------------------- components
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        public static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(name, false);
                if (t != null && typeof(Object).IsAssignableFrom(t)) break;
                t = null;
            }
            if (t == null)
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    try { t = asm.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); } catch { }
                    if (t != null) break;
                }
            if (t != null) s_Types[name] = t;
            return t;
        }

        internal static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t != typeof(Transform) && t != typeof(RectTransform);

        internal static Component AddComponent(GameObject go, Type t) => AddComponent(go, t, !go.m_Building, true);
        static Component AddComponent(GameObject go, Type t, bool awaken, bool apply)
        {
            if (t == typeof(Transform) || t == typeof(RectTransform)) return go.transform;
            var c = (Component)Activator.CreateInstance(t, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            if (apply) SceneData.Apply(c);
            if (awaken && go.activeInHierarchy) Awaken(c);
            return c;
        }

        static void Awaken(Component c)
        {
            if (c is Animation anim) anim.PlayAutomatically();
            if (c is MonoBehaviour mb && !mb.m_Awoken && !mb.m_Destroyed)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
                if (mb.m_Enabled && mb.gameObject.activeInHierarchy && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, "OnEnable"); }
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            var comps = new List<Component>();
            foreach (var g in Subtree(go)) if (g.activeInHierarchy == active) comps.AddRange(g.m_Components);
            foreach (var c in comps)
            {
                if (active && c is Animation anim) anim.PlayAutomatically();
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (active)
                {
                    if (!mb.m_Awoken) Awaken(mb);
                    else if (mb.m_Enabled && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, "OnEnable"); }
                }
                else if (mb.m_OnEnabled)
                {
                    mb.m_OnEnabled = false;
                    mb.m_Routines.Clear();
                    Call(mb, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.m_Awoken) Awaken(mb);
            else if (mb.m_Enabled && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, "OnEnable"); }
            else if (!mb.m_Enabled && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.m_Children.ToArray())
                foreach (var g in Subtree(c.gameObject)) yield return g;
        }

        // ---------------------------------------------------------------- messages
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Method(Type t, string name)
        {
            if (s_Methods.TryGetValue((t, name), out var m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == 0);
            return s_Methods[(t, name)] = m;
        }
        internal static bool Has(object target, string name) => Method(target.GetType(), name) != null;
        /// <summary>Calls a parameterless method by name, as Unity sends its messages; an exception is logged, not thrown.</summary>
        public static object Call(object target, string name)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---------------------------------------------------------------- loop
        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // The clock always moves by one fixed step of 1/60 s per frame, however much real time
            // passes. Unity's frame time follows the real length of each frame.
            Time.Advance(FrameStep);
            Input.BeginFrame();
            foreach (var mb in Live()) if (!mb.m_Started && mb.m_OnEnabled) { mb.m_Started = true; Call(mb, "Start"); }
            foreach (var mb in Live()) if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) Call(mb, "Update");
            foreach (var mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed) RunInvokes(mb);
            // Live skips a behaviour that is disabled while its object stays active, so that
            // behaviour's coroutines pause until it is enabled again. In Unity such coroutines
            // keep running; only deactivating the object or destroying the behaviour stops them.
            foreach (var mb in Live()) if (mb.m_OnEnabled && !mb.m_Destroyed) RunRoutines(mb);
            Animation.TickAll();
            AfterUpdate?.Invoke();
            foreach (var mb in Live()) if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) Call(mb, "LateUpdate");
            foreach (var mb in Live()) if (mb.m_Started && !mb.m_Destroyed) RenderImage(mb);
            EndOfFrame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>A behaviour beside an enabled camera gets OnRenderImage with what the camera drew (nothing is drawn) and its target.</summary>
        static void RenderImage(MonoBehaviour mb)
        {
            var cam = mb.gameObject.m_Components.OfType<Camera>().FirstOrDefault(c => c.enabled);
            var m = cam == null ? null : mb.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(mb, new object[] { null, cam.targetTexture }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MonoBehaviour[] Live() => s_Behaviours.Where(b => !b.m_Destroyed && b.m_OnEnabled).ToArray();

        static void RunInvokes(MonoBehaviour mb)
        {
            foreach (var inv in mb.m_Invokes.ToArray())
            {
                if (inv.m_Time > Time.time || !mb.m_Invokes.Contains(inv)) continue;
                if (inv.m_Repeat > 0) inv.m_Time += inv.m_Repeat; else mb.m_Invokes.Remove(inv);
                Call(mb, inv.m_Method);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e)
        {
            var r = new Routine { m_Handle = new Coroutine(), m_Root = e };
            r.m_Stack.Push(e);
            mb.m_Routines.Add(r);
            Advance(mb, r);
            return r.m_Handle;
        }

        static void RunRoutines(MonoBehaviour mb)
        {
            foreach (var r in mb.m_Routines.ToArray())
            {
                if (r.m_Done) continue;
                if (r.m_WaitUntil >= 0 && Time.time < r.m_WaitUntil) continue;
                // the answer comes within the frame after the request (bounded by the request's timeout)
                if (r.m_WaitWww != null && !r.m_WaitWww.WaitDone()) continue;
                Advance(mb, r);
            }
            mb.m_Routines.RemoveAll(r => r.m_Done);
        }

        static void Advance(MonoBehaviour mb, Routine r)
        {
            r.m_WaitUntil = -1; r.m_WaitWww = null;
            while (r.m_Stack.Count > 0)
            {
                var e = r.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); r.m_Done = true; return; }
                if (!more) { r.m_Stack.Pop(); continue; }
                switch (e.Current)
                {
                    case IEnumerator nested: r.m_Stack.Push(nested); continue;
                    case WaitForSeconds w: r.m_WaitUntil = Time.time + w.m_Seconds; return;
                    case WWW www: r.m_WaitWww = www; return;
                    default: return;
                }
            }
            r.m_Done = true;
        }

        // ---------------------------------------------------------------- destroy
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            s_Destroy.Add((obj, Time.time + t));
        }

        static void EndOfFrame()
        {
            foreach (var d in s_Destroy.ToArray())
                if (d.time <= Time.time) { s_Destroy.Remove(d); DestroyNow(d.obj); }
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                foreach (var root in s_Roots.ToArray()) if (!s_Persistent.Contains(root)) DestroyNow(root);
                SceneName = scene;
                UnityEngine.SceneManagement.SceneManager.RaiseLoaded(scene);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (var g in Subtree(go).ToArray())
                {
                    foreach (var c in g.m_Components.ToArray()) KillComponent(c);
                    g.m_Destroyed = true;
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                s_Roots.Remove(go);
                s_Persistent.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
                KillComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
            c.m_Destroyed = true;
            if (c is MonoBehaviour b) s_Behaviours.Remove(b);
        }

        internal static void LoadScene(string name) => s_PendingScene = name;

        /// <summary>Destroys every object and clears the clock, input and data caches: a fresh start of the host.</summary>
        public static void Reset()
        {
            foreach (var root in s_Roots.ToArray()) DestroyNow(root);
            s_Roots.Clear(); s_Persistent.Clear(); s_Behaviours.Clear(); s_Destroy.Clear();
            s_PendingScene = null; SceneName = "";
            Time.ResetClock();
            Input.ResetAll();
            Resources.ClearCache();
            SceneData.Clear();
            Clips.Clear();
            Animator.s_All.Clear();
            Animation.s_All.Clear();
            PlayerPrefs.Reload();
            UnityEngine.Advertisements.Advertisement.Reset();
            UnityEngine.SceneManagement.SceneManager.ClearHandlers();
        }

        // ---------------------------------------------------------------- instantiate
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(srcGo, parent, map, true);
            copy.name = srcGo.name + "(Clone)";
            copy.m_DataName = srcGo.m_DataName ?? srcGo.name;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            if (pos.HasValue) copy.transform.position = pos.Value;
            if (rot.HasValue) copy.transform.rotation = rot.Value;
            if (copy.activeInHierarchy)
                foreach (var g in Subtree(copy).ToArray())
                    if (g.activeInHierarchy) foreach (var c in g.m_Components.ToArray()) Awaken(c);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, bool root)
        {
            var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag, m_ActiveSelf = src.m_ActiveSelf };
            go.m_DataName = root ? null : src.m_DataName;
            map[src] = go;
            var st = (RectTransform)src.transform; var dt = (RectTransform)go.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta; dt.pivot = st.pivot; dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax;
            map[st] = dt;
            if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
            else if (root) AddRoot(go);
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                go.m_Components.Add(nc);
                if (nc is MonoBehaviour mb) s_Behaviours.Add(mb);
                map[c] = nc;
            }
            foreach (var child in src.transform.m_Children) CopyTree(child.gameObject, dt, map, false);
            return go;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields of serializable types.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any struct counts as serializable here, whether or not it is marked. Unity copies a
            // field of a custom struct type only when that struct is marked [Serializable].
            return t.IsValueType || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
