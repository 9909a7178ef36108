// Stand-in for the player's device: the host's command language (taps, keys, waits) and the `screen` dump, which prints
// in hierarchy order every active object under the canvas that shows something.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, KeyCode> s_Keys = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().ToDictionary(k => k.ToString().ToLowerInvariant());

        /// <summary>Reads commands one a line until `quit` or the end of the input; `screen` writes to output.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                Execute(line, output);
            }
        }

        public static void Execute(string line, TextWriter output)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1] : null;
            string path = parts.Length > 1 ? string.Join(" ", parts.Skip(1)) : null; // a scene path may hold spaces ("Scroll View")
            try
            {
                switch (parts[0])
                {
                    case "tap": Tap(path); return;
                    case "down": Down(path); return;
                    case "up": Up(path); return;
                    case "drag": Drag(arg, Float(parts[2]), Float(parts[3])); return;
                    case "key": Key(KeyOf(arg)); return;
                    case "hold": Input.Press(KeyOf(arg)); Engine.Step(); return;
                    case "release": Input.Release(KeyOf(arg)); Engine.Step(); return;
                    case "wait": Wait(Float(arg)); return;
                    case "type": Type(arg, string.Join(" ", parts.Skip(2))); return;
                    case "screen": output.Write(Screen()); output.Flush(); return;
                }
                Console.Error.WriteLine("unknown command: " + line);
            }
            catch (ArgumentException e) { Console.Error.WriteLine(e.Message); }
        }

        static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        static KeyCode KeyOf(string s) => s != null && s_Keys.TryGetValue(s.ToLowerInvariant(), out var k) ? k : throw new ArgumentException("unknown key: " + s);

        public static void Wait(float seconds) => Engine.Run(seconds);
        /// <summary>Presses and releases a key on the next frames.</summary>
        public static void Key(KeyCode k) { Input.Press(k); Input.Release(k); Engine.Step(); Engine.Step(); }

        /// <summary>The object at a scene path, or an error for a path that does not exist.
        /// A name ending in #N is the N-th child of that name (rows made from one prefab share a name).</summary>
        static GameObject Target(string path)
        {
            var parts = (path ?? "").Trim('/').Split('/');
            var t = Engine.Roots.FirstOrDefault(r => r.name == parts[0] && r.activeInHierarchy)?.transform;
            foreach (var p in parts.Skip(1))
            {
                if (t == null) break;
                int hash = p.LastIndexOf('#'), n = 1;
                string name = hash > 0 && int.TryParse(p.Substring(hash + 1), out n) ? p.Substring(0, hash) : p;
                t = t.m_Children.Where(c => c.name == name && !c.m_Destroyed).Skip(Math.Max(n, 1) - 1).FirstOrDefault();
            }
            if (t == null || !t.gameObject.activeInHierarchy) throw new ArgumentException("no such path: " + path);
            for (var x = t; x != null; x = x.m_Parent)
                foreach (var g in x.gameObject.m_Components.OfType<CanvasGroup>())
                    if (!g.blocksRaycasts || !g.interactable && t.gameObject.m_Components.Any(c => c is Selectable)) throw new ArgumentException("not reachable now: " + path);
            return t.gameObject;
        }

        static readonly Dictionary<GameObject, PointerEventData> s_Pressed = new Dictionary<GameObject, PointerEventData>();
        static Vector2 ScreenPos(GameObject go) => RectTransformUtility.WorldToScreenPoint(null, go.transform.position);

        /// <summary>Sends an event to the object's handlers; as Unity's event system does, a handler's exception is logged and play goes on.</summary>
        static void Each<T>(GameObject go, Action<T> a)
        {
            foreach (var h in go.m_Components.OfType<T>().ToArray())
                if (((Behaviour)(object)h).isActiveAndEnabled)
                    try { a(h); } catch (Exception e) { Debug.LogException(e); }
        }

        public static void Down(string path)
        {
            var go = Target(path);
            var e = new PointerEventData { position = ScreenPos(go), pressPosition = ScreenPos(go), pointerPress = go, pointerEnter = go };
            s_Pressed[go] = e;
            Input.SetTouches(new Touch { fingerId = 0, position = e.position, phase = TouchPhase.Began });
            Each<IPointerEnterHandler>(go, h => h.OnPointerEnter(e));
            Each<IPointerDownHandler>(go, h => h.OnPointerDown(e));
            Engine.Step();
        }

        public static void Up(string path)
        {
            var go = Target(path);
            if (!s_Pressed.TryGetValue(go, out var e)) e = new PointerEventData { position = ScreenPos(go), pointerPress = go };
            s_Pressed.Remove(go);
            Input.SetTouches();
            Each<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            Each<IPointerClickHandler>(go, h => h.OnPointerClick(e));
            Each<IPointerExitHandler>(go, h => h.OnPointerExit(e));
            Engine.Step();
        }

        public static void Tap(string path) { Down(path); Up(path); }

        /// <summary>Types text into the input field at that path, replacing what it holds.</summary>
        public static void Type(string path, string text)
        {
            var field = Target(path).m_Components.OfType<InputField>().FirstOrDefault() ?? throw new ArgumentException("no input field: " + path);
            field.text = text;
            Engine.Step();
        }

        /// <summary>Presses the object, moves the pointer (and touch) by (dx, dy) screen units over a few frames, releases.</summary>
        public static void Drag(string path, float dx, float dy)
        {
            var go = Target(path);
            Vector2 start = ScreenPos(go);
            var e = new PointerEventData { position = start, pressPosition = start, pointerPress = go, dragging = true };
            Input.SetTouches(new Touch { fingerId = 0, position = start, phase = TouchPhase.Began });
            Each<IPointerDownHandler>(go, h => h.OnPointerDown(e));
            Engine.Step();
            Each<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
            const int steps = 10;
            for (int i = 1; i <= steps; i++)
            {
                Vector2 pos = start + new Vector2(dx, dy) * (i / (float)steps);
                e.delta = pos - e.position;
                e.position = pos;
                Input.SetTouches(new Touch { fingerId = 0, position = pos, deltaPosition = e.delta, phase = TouchPhase.Moved });
                Each<IDragHandler>(go, h => h.OnDrag(e));
                Engine.Step();
            }
            Each<IEndDragHandler>(go, h => h.OnEndDrag(e));
            Input.SetTouches();
            Each<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            Engine.Step();
        }

        /// <summary>Every active object under the canvas that shows something: its path and its text, or its sprites' names
        /// (a filled image with how full it is).
        /// A row of digit images (sprites named 0-9) reads as its number.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            var canvas = Engine.Roots.FirstOrDefault(r => r.name == "Canvas" && r.activeInHierarchy);
            if (canvas != null) Dump(canvas.transform, "Canvas", sb);
            return sb.ToString();
        }

        static void Dump(Transform t, string path, StringBuilder sb)
        {
            var go = t.gameObject;
            if (!go.activeSelf || go.m_Components.OfType<CanvasGroup>().Any(g => g.enabled && g.alpha <= 0.01f)) return;
            var shows = new List<string>();
            foreach (var c in go.m_Components)
            {
                if (c is Text text && text.enabled && text.text.Length > 0 && text.color.a > 0) shows.Add(text.text.Replace("\n", "\\n"));
                if (c is Image img && img.enabled && img.sprite != null && img.color.a > 0)
                    shows.Add(img.type == Image.Type.Filled ? img.sprite.name + " " + Mathf.RoundToInt(img.fillAmount * 100) + "%" : img.sprite.name);
            }
            string digits = Digits(t);
            if (digits != null) shows.Add(digits);
            if (shows.Count > 0) sb.Append(path).Append(": ").Append(string.Join(" | ", shows)).Append('\n');
            if (digits != null) return;
            foreach (var c in t.m_Children.ToArray()) Dump(c, path + "/" + c.name, sb);
        }

        static string Digits(Transform t)
        {
            var shown = t.m_Children.Where(c => c.gameObject.activeSelf).ToList();
            if (shown.Count == 0) return null;
            var sb = new StringBuilder();
            foreach (var c in shown)
            {
                var img = c.gameObject.m_Components.OfType<Image>().FirstOrDefault();
                if (img == null || img.sprite == null || img.sprite.name.Length != 1 || !char.IsDigit(img.sprite.name[0]) || c.m_Children.Count > 0) return null;
                sb.Append(img.sprite.name);
            }
            // a mirrored row reads right to left in the hierarchy
            return t.lossyScale.x < 0 ? new string(sb.ToString().Reverse().ToArray()) : sb.ToString();
        }
    }
}
