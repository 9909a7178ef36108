/*
 * Lets the player drag four on-screen control buttons to new places and stores their anchored
 * positions between sessions. Init gives each button a start-drag callback and a drag callback.
 * These share two arrays indexed 0 left, 1 right, 2 skill and 3 def: one holds the finger id of
 * the grabbing touch, the other holds the grab offset. Show opens the panel, records each button's
 * visibility and forces all four visible. The save click writes the positions to PlayerPrefs as
 * JSON through MyV2 and restores the recorded visibility. Load runs at the end of Init and applies
 * any saved layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeySet : MonoBehaviour
{

    public MyButton m_LeftBtn;
    public MyButton m_RightBtn;
    public MyButton m_SkillBtn;
    public MyButton m_DefBtn;
    /// <summary>
    /// Visibility of each button as recorded by Show and restored by the save click. These default
    /// to false, so a save click with no earlier Show leaves all four buttons hidden.
    /// </summary>
    bool m_IsLeftBtnShow;
    bool m_IsRightBtnShow;
    bool m_IsSkillBtnShow;
    bool m_IsDefBtnShow;
    /// <summary>
    /// Per-button offset from the grabbing touch to the button's anchored position, in converted UI
    /// units, indexed like m_TouchID.
    /// </summary>
    Vector2[] m_Offest = new Vector2[4];
    /// <summary>
    /// Finger id of the touch dragging each button, read back through GetTouchAsFinger on every
    /// drag frame.
    /// </summary>
    int[] m_TouchID = new int[4];
    Button m_InitBtn;
    Button m_SaveBtn;
    Button m_Close;
    /// <summary>
    /// Finds the current touch with the given finger id. If no touch has that id, it returns a
    /// default Touch whose position is (0,0).
    /// </summary>
    public Touch GetTouchAsFinger(int id)
    {
        for(int i = 0; i < Input.touchCount; i++)
        {
            if(Input.touches[i].fingerId == id)
            {
                return Input.touches[i];
            }
        }
        return new Touch();
    }
    public void Init()
    {
        // Takes the first touch that lies within 100 units of the button's anchored position and
        // records its finger id and offset. For example, a touch at (-740,-330) over a button at
        // (-755,-343) is about 19.8 away, giving an offset of (15,13). The button then keeps that
        // grab point and does not snap its centre to the finger. If no touch is close enough, the
        // slot keeps its previous id and offset.
        m_LeftBtn.OnStartDrag = () =>
        {
            // The callbacks stay attached after the panel is hidden, so this check stops drags
            // from moving the buttons unless the panel is active.
            if(!this.gameObject.activeSelf)
            {
                return;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Vector2.Distance(UIUtil.ScreenToUGUIPosition(transform.root as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), Input.touches[i].position),
                    m_LeftBtn.GetComponent<RectTransform>().anchoredPosition) < 100)
                {
                    m_TouchID[0] = Input.touches[i].fingerId;
                    m_Offest[0] = UIUtil.ScreenToUGUIPosition(transform.root as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), Input.touches[i].position) - m_LeftBtn.GetComponent<RectTransform>().anchoredPosition;
                    return;
                }
            }
        };
        m_LeftBtn.OnDragAction = () =>
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            // On each drag frame, moves the button to the tracked finger's converted position
            // minus the stored offset, which keeps the grab point under the finger.
            m_LeftBtn.GetComponent<RectTransform>().anchoredPosition = UIUtil.ScreenToUGUIPosition(transform.root as RectTransform
           , GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), GetTouchAsFinger(m_TouchID[0]).position) - m_Offest[0];
        };

        // Same capture as the left button, using slot 1 of both arrays.
        m_RightBtn.OnStartDrag = () =>
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Vector2.Distance(UIUtil.ScreenToUGUIPosition(transform.root as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), Input.touches[i].position),
                    m_RightBtn.GetComponent<RectTransform>().anchoredPosition) < 100)
                {
                    m_TouchID[1] = Input.touches[i].fingerId;
                    m_Offest[1] = UIUtil.ScreenToUGUIPosition(transform.root as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), Input.touches[i].position) - m_RightBtn.GetComponent<RectTransform>().anchoredPosition;
                    return;
                }
            }
        };
        m_RightBtn.OnDragAction = () =>
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            m_RightBtn.GetComponent<RectTransform>().anchoredPosition = UIUtil.ScreenToUGUIPosition(transform.root as RectTransform
            , GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), GetTouchAsFinger(m_TouchID[1]).position) - m_Offest[1];
        };

        // Same capture using slot 2. The offset is stored before the finger id here, which makes
        // no difference because nothing reads the arrays in between.
        m_SkillBtn.OnStartDrag = () =>
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Vector2.Distance(UIUtil.ScreenToUGUIPosition(transform.root as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), Input.touches[i].position),
                    m_SkillBtn.GetComponent<RectTransform>().anchoredPosition) < 100)
                    {
                        m_Offest[2] = UIUtil.ScreenToUGUIPosition(transform.root as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), 
                            Input.touches[i].position) - m_SkillBtn.GetComponent<RectTransform>().anchoredPosition;
                        m_TouchID[2] = Input.touches[i].fingerId;
                        return;
                    }
            }
        };
        m_SkillBtn.OnDragAction = () =>
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            m_SkillBtn.GetComponent<RectTransform>().anchoredPosition = UIUtil.ScreenToUGUIPosition(transform.root as RectTransform
            , GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), GetTouchAsFinger(m_TouchID[2]).position) - m_Offest[2];
        };

        // Same capture using slot 3.
        m_DefBtn.OnStartDrag = () =>
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Vector2.Distance(UIUtil.ScreenToUGUIPosition(transform.root as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), Input.touches[i].position),
                    m_DefBtn.GetComponent<RectTransform>().anchoredPosition) < 100)
                {
                    m_Offest[3] = UIUtil.ScreenToUGUIPosition(transform.root as RectTransform, GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(),
                        Input.touches[i].position) - m_DefBtn.GetComponent<RectTransform>().anchoredPosition;
                    m_TouchID[3] = Input.touches[i].fingerId;
                    return;
                }
            }
        };
        m_DefBtn.OnDragAction = () =>
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            m_DefBtn.GetComponent<RectTransform>().anchoredPosition = UIUtil.ScreenToUGUIPosition(transform.root as RectTransform
            , GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(), GetTouchAsFinger(m_TouchID[3]).position) - m_Offest[3];
        };
        // Looks up the children by name. Init fails here if any of them is missing.
        m_InitBtn = transform.Find("InitBtn").GetComponent<Button>();
        m_SaveBtn = transform.Find("SaveBtn").GetComponent<Button>();
        m_Close = transform.Find("Hero/Close").GetComponent<Button>();
        // Reset puts the buttons back in the default layout and saves at once, so the reset
        // persists without a save click.
        m_InitBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            InitBtnPos();
            UIManager.Instance.GetCommonPanel().ShowTips(true, "初始化成功！");
        });
        // Stores the layout, hides the panel, shows the pause view and tips, then gives each
        // button back the visibility Show recorded.
        m_SaveBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            Save();
            this.gameObject.SetActive(false);
            UIManager.Instance.ShowPause();
            UIManager.Instance.GetCommonPanel().ShowTips(true, "按键配置成功！");
            UIManager.Instance.GetFightPanel().GetNoobTips().SetShow(true);
            m_LeftBtn.gameObject.SetActive(m_IsLeftBtnShow);
            m_RightBtn.gameObject.SetActive(m_IsRightBtnShow);
            m_SkillBtn.gameObject.SetActive(m_IsSkillBtnShow);
            m_DefBtn.gameObject.SetActive(m_IsDefBtnShow);
        });

        // Hides only the Hero child, so the panel itself stays open and usable.
        m_Close.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBtnClick();
            transform.Find("Hero").gameObject.SetActive(false);
        });
        // Runs after the callbacks are wired, replacing scene positions with the stored ones when
        // they exist.
        Load();
    }

    

    public void Update()
    {

    }
    /// <summary>
    /// Records each button's visibility before forcing all four visible, so the save click can
    /// return hidden buttons to hidden.
    /// </summary>
    public void Show()
    {
        UIManager.Instance.GetFightPanel().GetNoobTips().SetShow(false);
        this.gameObject.SetActive(true);
        transform.Find("Hero").gameObject.SetActive(true);
        m_IsLeftBtnShow = m_LeftBtn.gameObject.activeSelf;
        m_IsRightBtnShow = m_RightBtn.gameObject.activeSelf;
        m_IsSkillBtnShow = m_SkillBtn.gameObject.activeSelf;
        m_IsDefBtnShow = m_DefBtn.gameObject.activeSelf;
        m_LeftBtn.gameObject.SetActive(true);
        m_RightBtn.gameObject.SetActive(true);
        m_SkillBtn.gameObject.SetActive(true);
        m_DefBtn.gameObject.SetActive(true);
        // Moves the panel to the first sibling slot, which UGUI draws before its siblings, so the
        // panel sits behind them.
        transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Stores each position as MyV2 JSON under its own key. All four keys are written together on
    /// every save.
    /// </summary>
    public void Save()
    {
        string leftPos = Json.GetJson(new MyV2(m_LeftBtn.GetComponent<RectTransform>().anchoredPosition), true);
        string rightPos = Json.GetJson(new MyV2(m_RightBtn.GetComponent<RectTransform>().anchoredPosition), true);
        string skillPos = Json.GetJson(new MyV2(m_SkillBtn.GetComponent<RectTransform>().anchoredPosition), true);
        string defPos = Json.GetJson(new MyV2(m_DefBtn.GetComponent<RectTransform>().anchoredPosition), true);
        Debug.LogError(leftPos);
        PlayerPrefs.SetString("LeftPos", leftPos);
        PlayerPrefs.SetString("RightPos", rightPos);
        PlayerPrefs.SetString("SkillPos", skillPos);
        PlayerPrefs.SetString("DefPos", defPos);
    }
    /// <summary>
    /// Checks only LeftPos. Save writes all four keys at once, so that key is taken to mean the
    /// other three exist too.
    /// </summary>
    public void Load()
    {
        if (!PlayerPrefs.HasKey("LeftPos"))
        {
            return;
        }
        m_LeftBtn.GetComponent<RectTransform>().anchoredPosition = Json.Get<MyV2>(PlayerPrefs.GetString("LeftPos")).ToV2();
        m_RightBtn.GetComponent<RectTransform>().anchoredPosition = Json.Get<MyV2>(PlayerPrefs.GetString("RightPos")).ToV2();
        m_SkillBtn.GetComponent<RectTransform>().anchoredPosition = Json.Get<MyV2>(PlayerPrefs.GetString("SkillPos")).ToV2();
        m_DefBtn.GetComponent<RectTransform>().anchoredPosition = Json.Get<MyV2>(PlayerPrefs.GetString("DefPos")).ToV2();
    }

    /// <summary>
    /// Default layout puts the left pair at x -755 and -481 and the right pair at 489 and 769, all
    /// at y -343.
    /// </summary>
    public void InitBtnPos()
    {
        m_LeftBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-755, -343);
        m_RightBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-481, -343);
        m_SkillBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(489, -343);
        m_DefBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(769, -343);
        Save();
    }
    /// <summary>
    /// Holds X and Y as plain fields so a Vector2 can go through Json.GetJson and Json.Get. ToV2
    /// rebuilds the vector after loading.
    /// </summary>
    public class MyV2
    {
        public float X;
        public float Y;
        public MyV2(Vector2 v2)
        {
            X = v2.x;
            Y = v2.y;
        }
        public Vector2 ToV2()
        {
            return new Vector2(X, Y);
        }
    }
}
