/*
 * Turns pointer events from Unity's EventSystem into UnityEvents for click, enter, exit, down, up,
 * long press and long-press end. OnPointerDown starts a press and tints BtnImage with ClickColor.
 * Update adds unscaled time while the press is held; once OnPassTimer is reached and onPass has
 * been read, it fires the long-press event once. OnPointerUp restores the colour and fires
 * onPassEnd for a long press, and the click that follows is then dropped when onPass is in use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// 按钮组件扩展：
/// 1、添加长按回调
/// 2、添加按下放开都回调
/// </summary>
public class ButtonEx : MonoBehaviour, IButtonBasics, IPointerDownHandler, IEventSystemHandler, IPointerExitHandler, IPointerClickHandler, IPointerEnterHandler, IPointerUpHandler
{

    /// <summary>
    /// Set only by reading onPass, typically when a listener is added; until then held presses
    /// never fire passEvent and never suppress onClick.
    /// </summary>
    bool HasOnPass = false;
    /// <summary>
    /// 如果按下的时间超过OnPassTimer 将会调用这里面的内容
    /// </summary>
    public UnityEvent onPass
    {
        get
        {
            HasOnPass = true;
            return passEvent;
        }
    }
    /// <summary>
    /// 是否长按
    /// </summary>
    bool isLongPass = false;
    /// <summary>
    /// 当前按的声音
    /// </summary>
    [HideInInspector]
    public string SoundClipName = null;
    /// <summary>
    /// 用于标记按钮 当为true的时候禁用按钮 可用于功能未实装
    /// </summary>
    public bool Disable = false;
    /// <summary>
    /// 是否是正在长按的状态
    /// </summary>
    private bool isOnPassIng = false;


    public UnityEvent onClick { get; set; } = new UnityEvent();
    public UnityEvent onEnter { get; set; } = new UnityEvent();
    public UnityEvent onExit { get; set; } = new UnityEvent();
    public UnityEvent onUp { get; set; } = new UnityEvent();
    public UnityEvent onDown { get; set; } = new UnityEvent();
    private UnityEvent passEvent = new UnityEvent();
    public UnityEvent onPassEnd { get; set; }  = new UnityEvent();

    // 鼠标按下后(长按)
    private bool IsPointDown = false;
    // 鼠标抬起
    private bool IsPointUp = true;
    // 按下持续的时间
    private float onPassTime = 0;
    // 按下超过多少秒判定为长按
    [Tooltip("长按多少秒进入OnPass")]
    private float OnPassTimer = 0.2f;

    [Tooltip("按钮图片")]
    public Image BtnImage;
    private Sprite NormalSpr;
    public Color32 NormalColor = new Color32(255, 255, 255, 255);
    public Color32 ClickColor = new Color32(200, 200, 200, 255);

    public Text BtnText;

    public int BtnID;

    public void OnPointerClick(PointerEventData eventData)
    {
        // The EventSystem sends click after pointer-up, so the isLongPass value set by OnPointerUp
        // already applies here; if onPass was never read, the click still fires.
        if (isLongPass)
        {
            Debug.LogError("长按中");
            if (HasOnPass)
                return;
        }

        if (onClick != null)
            onClick.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
            onDown.Invoke();
        IsPointDown = true;
        bool wasUp = IsPointUp;
        IsPointUp = false;
        onPassTime = 0;
        if (BtnImage != null)
        {
            // Saves the current colour so the release restores it rather than a fixed value; a second
            // pointer pressing before the first is released keeps the colour saved by the first.
            if (wasUp)
                NormalColor = BtnImage.color;
            BtnImage.color = ClickColor;
        }
        isOnPassIng = false;
        isLongPass = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
            onEnter.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
            onExit.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
            onUp.Invoke();
        // Example: a press held 0.3 s with OnPassTimer 0.15 leaves onPassTime at 0.15 or more, so
        // onPassEnd fires and the coming click is flagged as long.
        if (!IsPointUp && onPassTime >= OnPassTimer)
        {
            isLongPass = true;
            if (onPassEnd != null)
                onPassEnd.Invoke();
        }
        IsPointUp = true;
        IsPointDown = false;
        onPassTime = 0;
        if (BtnImage != null)
            BtnImage.color = NormalColor;
    }
    // Use this for initialization
    public void Awake()
    {
        BtnImage = GetComponent<Image>();
        // Replaces the 0.2 field default on every Awake.
        OnPassTimer = 0.15f; //默认长按时间
        if (BtnImage != null)
        {
            NormalSpr = BtnImage.sprite;
            NormalColor = BtnImage.color;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (IsPointDown) //按住
        {
            Debug.LogError(onPassTime);
            // Unscaled time keeps long presses working while Time.timeScale is 0.
            onPassTime += Time.unscaledDeltaTime;
            if (onPassTime >= OnPassTimer)
            {
                if (HasOnPass)
                {
                    isOnPassIng = true;
                    passEvent.Invoke();
                    // Stops the counting so passEvent fires once per press; onPassTime is left at
                    // the threshold, so OnPointerUp still treats the press as long.
                    IsPointDown = false;
                }
            }

        }
    }

    public void SetBtnImage(string sprite)
    {
        if (BtnImage == null)
        {
            Debug.LogError("按钮图片不存在");
            return;
        }
    }
}
