// Stand-in for Unity's UI: UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events, the canvas types and the
// sprite atlas. They hold state only; nothing is drawn (the host's `screen` command prints what they show).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);

    public class UnityEventBase
    {
        public void RemoveAllListeners() => Clear();
        internal virtual void Clear() { }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => m_Calls.Add(a);
        public void RemoveListener(UnityAction a) => m_Calls.Remove(a);
        internal override void Clear() => m_Calls.Clear();
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => m_Calls.Add(a);
        public void RemoveListener(UnityAction<T0> a) => m_Calls.Remove(a);
        internal override void Clear() => m_Calls.Clear();
        public void Invoke(T0 v) { foreach (var c in m_Calls.ToArray()) c(v); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public Vector2 position, pressPosition, delta;
        public InputButton button;
        public GameObject pointerPress, pointerEnter;
        public bool dragging;
    }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();
    }
}

namespace UnityEngine.U2D
{
    /// <summary>GetSprite(n) returns a sprite named n.</summary>
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();
        /// <summary>
        /// An unknown name makes and keeps a new sprite, where Unity's SpriteAtlas.GetSprite
        /// returns null.
        /// </summary>
        public Sprite GetSprite(string n) => m_Sprites.TryGetValue(n, out var s) ? s : m_Sprites[n] = new Sprite { name = n };
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }
    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rect's local space (the UI world space is screen space centred on the canvas).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screen, Camera cam, out Vector2 local)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screen) : new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0);
            local = rect.InverseTransformPoint(world);
            // Always true; Unity returns false when the screen ray misses the rect's plane.
            return true;
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 world) => cam != null ? (Vector2)cam.WorldToScreenPoint(world) : new Vector2(world.x + Screen.width / 2f, world.y + Screen.height / 2f);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => (RectTransform)transform;
    }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
        /// <summary>
        /// Empty body, so the rect keeps its size; Unity resizes the rect to the sprite's pixel
        /// size.
        /// </summary>
        public void SetNativeSize() { }
    }
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image ?? (Image)(targetGraphic = GetComponent<Image>()); set => targetGraphic = value; }
    }
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData e) { if (interactable) onClick.Invoke(); }
    }
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        public string text { get => m_Text; set { m_Text = value ?? ""; if (textComponent != null) textComponent.text = m_Text; onValueChanged.Invoke(m_Text); } }
        public Text textComponent;
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
    }
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public bool vertical = true;
        public Vector2 velocity;
        public Vector2 normalizedPosition;
        /// <summary>
        /// Only stores the value: the content does not move and onValueChanged is not raised,
        /// unlike Unity, where setting the position scrolls the content.
        /// </summary>
        public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition.y = value; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
    }
    public abstract class LayoutGroup : UIBehaviour
    {
    }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
