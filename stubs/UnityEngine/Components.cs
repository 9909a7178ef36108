// Stand-in for the Unity engine's built-in components: assets, renderers, camera, audio, particles, animation and
// physics queries. Nothing is drawn or heard; each keeps the state the game reads, on the engine's clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Clip lengths and animation events come from one JSON clip file, which audio clips, Animator
    /// and Animation all read through Clips. Animators and Animations register themselves at
    /// construction so that TickAll can advance them. Physics tests treat each collider as a sphere
    /// around its object's position.
    /// </summary>
    public class Texture : Object { public int width = 256, height = 256; }
    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
        public int discards { get; private set; }
        public void DiscardContents() => discards++;
    }
    public class Sprite : Object
    {
    }
    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Material() { }
        /// <summary>
        /// Only the texture and colour are copied here, unlike Unity, which copies every property
        /// of the source material.
        /// </summary>
        public Material(Material m) { mainTexture = m?.mainTexture; color = m?.color ?? Color.white; }
    }
    public class AnimationClip : Object { public float length => Clips.Length(name); }

    public static class Graphics
    {
        /// <summary>Nothing is drawn: the copy is counted on the destination.</summary>
        public static void Blit(Texture source, RenderTexture dest) { if (dest != null) dest.name = "blit:" + source?.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        /// <summary>
        /// A renderer with no material gets a new blank one here, unlike Unity, where this getter
        /// returns a copy of the shared material.
        /// </summary>
        public Material material { get => m_Material ??= new Material(); set => m_Material = value; }
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Projects with a fixed scale: orthographicSize gives the pixels per unit (a UI camera uses height/2).</summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float depth;
        public RenderTexture targetTexture;
        /// <summary>
        /// Whether the camera is enabled is not checked, unlike Unity. This gives null if the first
        /// tagged object has no Camera, even when another tagged object has one.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();
        float PixelsPerUnit => Screen.height / (2f * (orthographic ? orthographicSize : 5.4f));
        /// <summary>
        /// The camera's rotation is ignored here, unlike Unity.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => transform.position + new Vector3((s.x - Screen.width / 2f) / PixelsPerUnit, (s.y - Screen.height / 2f) / PixelsPerUnit, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
    }


    public class AudioClip : Object
    {
        public float length => Clips.Length(name);
    }
    /// <summary>Plays nothing: isPlaying stays true until the clip's length has passed (unless it loops).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        float m_Start = -1, m_PausedAt = -1;
        public bool isPlaying => m_Start >= 0 && m_PausedAt < 0 && (loop || Time.unscaledTime - m_Start < (clip != null ? clip.length : 0));
        public float time => m_Start < 0 ? 0 : (m_PausedAt >= 0 ? m_PausedAt : Time.unscaledTime) - m_Start;
        public void Play() { m_Start = Time.unscaledTime; m_PausedAt = -1; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
        /// <summary>
        /// Nothing is played and neither the volume scale nor the clip is used, unlike Unity, which
        /// plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip c, float scale) { }
        public void Stop() { m_Start = -1; m_PausedAt = -1; }
        public void Pause() { if (m_Start >= 0 && m_PausedAt < 0) m_PausedAt = Time.unscaledTime; }
    }

    /// <summary>Emits nothing: isStopped becomes true once its duration has passed after Play.</summary>
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem m_System;
            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
        }
        public float m_Duration = 1;
        public bool m_Loop;
        public bool playOnAwake = true;
        Color m_Color = Color.white;
        float m_Start = -1;
        public MainModule main => new MainModule { m_System = this };
        public float duration => m_Duration;
        public bool isPlaying => m_Start >= 0 && (m_Loop || Time.time - m_Start < m_Duration);
        public bool isStopped => !isPlaying;
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_Start = Time.time; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>()) if (c != this) c.m_Start = Time.time; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_Start = -1; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>()) c.m_Start = -1; }
        /// <summary>
        /// Pause does nothing here, so isPlaying is unchanged, unlike Unity, where a paused system
        /// stops reporting isPlaying.
        /// </summary>
        public void Pause() { }
        public void Clear() { }
    }

    // ------------------------------------------------------------------ animation
    /// <summary>The animation clip data file, Resources/AnimationClips.json: per clip name (or "controller/state"),
    /// its length in seconds, whether it loops, and its events [method, normalized time, optional argument].
    /// A clip that is not listed lasts one second and has no events.</summary>
    public static class Clips
    {
        static JObject s_Data;
        static JObject Data => s_Data ??= File.Exists(Path.Combine(Resources.Root, "AnimationClips.json"))
            ? JObject.Parse(File.ReadAllText(Path.Combine(Resources.Root, "AnimationClips.json"))) : new JObject();
        internal static JObject Get(string key) => Data[key] as JObject;
        internal static JObject Get(string controller, string state) => (controller != null ? Get(controller + "/" + state) : null) ?? Get(state);
        public static float Length(string key) => (float?)Get(key)?["length"] ?? 1f;
        internal static float Length(JObject clip) => (float?)clip?["length"] ?? 1f;
        internal static bool Loop(JObject clip) => (bool?)clip?["loop"] ?? false;

        /// <summary>Sends the clip's events whose time lies in (from, to] to the components on the object.</summary>
        internal static void Fire(JObject clip, GameObject go, float from, float to)
        {
            if (clip?["events"] is not JArray events) return;
            bool loop = Loop(clip);
            foreach (var e in events)
            {
                float t = (float)e[1];
                bool hit = loop ? Math.Floor(from - t) < Math.Floor(to - t) : from < t && t <= to;
                if (!hit) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                    var m = FindEvent(c.GetType(), (string)e[0]);
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? null : new[] { e.Count() > 2 ? e[2].ToObject(ps[0].ParameterType) : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                    try { m.Invoke(c, args); }
                    catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
                }
            }
        }
        static MethodInfo FindEvent(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m != null) return m;
            }
            return null;
        }
        internal static void Clear() => s_Data = null;
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public bool IsName(string name) => m_Name == name;
        /// <summary>
        /// This is the state name's string hash, so it won't match Unity's Animator.StringToHash
        /// values.
        /// </summary>
        public int fullPathHash => m_Name?.GetHashCode() ?? 0;
    }
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>Play(state) starts the clip of that name; normalizedTime grows at 1 / clip length; events fire after Update.</summary>
    public class Animator : Behaviour
    {
        internal static readonly List<Animator> s_All = new List<Animator>();
        /// <summary>The prefix of this animator's clips in the clip data (e.g. "Player"), from the scene data.</summary>
        public string m_Controller;
        public float speed = 1;
        public AnimatorUpdateMode updateMode;
        string m_State;
        float m_Time;
        JObject m_Clip;
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        public Animator() { s_All.Add(this); }

        public void Play(string state) => Play(state, -1, float.NegativeInfinity);
        public void Play(string state, int layer) => Play(state, layer, float.NegativeInfinity);
        public void Play(string state, int layer, float normalizedTime)
        {
            if (state == m_State && float.IsNegativeInfinity(normalizedTime)) return;
            m_State = state;
            m_Clip = Clips.Get(m_Controller, state);
            m_Time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { m_Name = m_State, normalizedTime = m_Time, length = Clips.Length(m_Clip), speed = speed };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip { name = (string)m_Clip?["clip"] ?? m_State } } };
        public void SetFloat(string n, float v) => m_Floats[n] = v;
        public float GetFloat(string n) => m_Floats.TryGetValue(n, out var v) ? v : 0;
        /// <summary>
        /// Triggers are ignored here, unlike Unity, where a trigger can cause a state transition.
        /// </summary>
        public void SetTrigger(string n) { }

        internal void Tick()
        {
            if (m_State == null || !isActiveAndEnabled) return;
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            float from = m_Time;
            m_Time += dt / Mathf.Max(0.0001f, Clips.Length(m_Clip));
            string state = m_State;
            Clips.Fire(m_Clip, gameObject, from, m_Time);
            if (state == m_State && Clips.Loop(m_Clip) == false && m_Time > 1 && m_Clip?["next"] != null) Play((string)m_Clip["next"]);
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public class AnimationState
    {
        public string name;
        public float speed = 1, time, normalizedTime, length = 1;
        public WrapMode wrapMode;
    }
    /// <summary>The legacy Animation: Play() plays the default clip, Play(name) a named one; isPlaying until its length passes.</summary>
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        internal static readonly List<Animation> s_All = new List<Animation>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        string m_Playing;
        float m_Time;
        JObject m_Clip;
        public Animation() { s_All.Add(this); }
        string DefaultClip => clip != null ? clip.name : Engine.DataPath(gameObject);
        public bool isPlaying => m_Playing != null;
        public bool IsPlaying(string name) => m_Playing == name;
        public bool Play() => Play(DefaultClip);
        /// <summary>
        /// This gives true even for a clip name with no data, unlike Unity, which gives false when
        /// the clip can't be played.
        /// </summary>
        public bool Play(string name)
        {
            m_Playing = name;
            m_Clip = Clips.Get(name);
            m_Time = 0;
            return true;
        }
        public void Stop() => m_Playing = null;
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        /// <summary>When it comes alive or its object is activated, an enabled Animation plays its default clip, if it has one
        /// (clip set, or clip data listed under the object's path).</summary>
        internal void PlayAutomatically() { if (playAutomatically && m_Enabled && (clip != null || Clips.Get(DefaultClip) != null)) Play(); }
        /// <summary>
        /// A new state object is built on each access, so changing its speed or time has no effect,
        /// unlike Unity's live AnimationState.
        /// </summary>
        public AnimationState this[string name] => new AnimationState { name = name, length = Clips.Length(Clips.Get(name)), normalizedTime = m_Playing == name ? m_Time : 0 };
        public System.Collections.IEnumerator GetEnumerator() { if (m_Playing != null) yield return this[m_Playing]; }
        internal void Tick()
        {
            if (m_Playing == null || !isActiveAndEnabled) return;
            float from = m_Time;
            m_Time += Time.deltaTime / Mathf.Max(0.0001f, Clips.Length(m_Clip));
            string playing = m_Playing;
            Clips.Fire(m_Clip, gameObject, from, m_Time);
            if (m_Playing == playing && m_Time >= 1 && !Clips.Loop(m_Clip) && wrapMode != WrapMode.Loop) m_Playing = null;
        }

        internal static void TickAll()
        {
            Animator.s_All.RemoveAll(a => a.m_Destroyed);
            s_All.RemoveAll(a => a.m_Destroyed);
            foreach (var a in Animator.s_All.ToArray()) a.Tick();
            foreach (var a in s_All.ToArray()) a.Tick();
        }
    }

    // ------------------------------------------------------------------ physics
    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>How far the collider reaches from its object's position.</summary>
        internal virtual float Extent => 0.5f;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        /// <summary>
        /// Only the x scale is used and center is ignored, unlike Unity.
        /// </summary>
        internal override float Extent => Mathf.Max(size.x, Mathf.Max(size.y, size.z)) / 2 * transform.lossyScale.x;
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        /// <summary>
        /// center is ignored here, unlike Unity.
        /// </summary>
        internal override float Extent => radius * transform.lossyScale.x;
    }
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
    }
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    /// <summary>Each enabled collider sits at its object's position and reaches its extent around it.</summary>
    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int mask) => Engine.AllObjects()
            .Where(g => g.activeInHierarchy && (mask & 1 << g.layer) != 0)
            .SelectMany(g => g.m_Components.OfType<Collider>()).Where(c => c.enabled && !c.m_Destroyed);

        public static Collider[] OverlapSphere(Vector3 center, float radius) => OverlapSphere(center, radius, -1);
        public static Collider[] OverlapSphere(Vector3 center, float radius, int mask) =>
            Colliders(mask).Where(c => Vector3.Distance(c.transform.position, center) <= radius + c.Extent).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int mask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, mask);
        /// <summary>
        /// A mask of -1 hits every layer, unlike Unity's default, which leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, -1);
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance, int mask)
        {
            hit = default;
            dir = dir.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders(mask))
            {
                Vector3 p = c.transform.position;
                float r = c.Extent;
                if (Vector3.Distance(p, origin) <= r) continue;
                float t = Vector3.Dot(p - origin, dir);
                if (t < 0) continue;
                float lateral = Vector3.Distance(p, origin + dir * t);
                if (lateral > r) continue;
                float enter = t - Mathf.Sqrt(r * r - lateral * lateral);
                if (enter > maxDistance || enter >= best) continue;
                best = enter;
                hit = new RaycastHit { collider = c, point = origin + dir * enter, distance = enter };
            }
            return hit.collider != null;
        }
        public static bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, int mask) => Raycast(origin, dir, out _, maxDistance, mask);
    }
}
