/*
 * Plays a score-gain popup. Show activates it, starts the numAdd animation, moves it to the top of
 * its siblings and sets the target value's digit sprites at once. While m_Show is set, Update
 * steps m_CurNum toward the target through delayed coroutines, and each step recolours the digits
 * by the running value's band unless the white flag is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScore : MonoBehaviour {
    public Sprite[] m_Sprite;
    private List<Image> Number = new List<Image>();
    private Animator m_Ani;
    private int m_TargetNum;
    private int m_CurNum;//当前显示数字
    private bool m_Show;
    private bool m_IsWhite;

    private void Awake() {
        m_Ani = transform.GetComponent<Animator>();
    }
    void AddNum() {
        Image image = Instantiate(Resources.Load<Image>("Prefabs/Effects/Num"));
        image.transform.SetParent(transform);

        image.transform.localScale = Vector3.one;
        image.rectTransform.anchoredPosition3D = Vector3.zero;
        Number.Add(image);
    }

    private void Update() {
        if (m_Show) {
            if (m_CurNum < m_TargetNum) {
                // A new StartPlay starts every frame the count lags behind, and each one adds 1, up to
                // the target, after 0.05 s; once m_CurNum reaches the target, all pending ones are stopped.
                StartCoroutine("StartPlay");
            }
            else {
                StopAllCoroutines();
            }
        }
    }
    IEnumerator StartPlay() {
        yield return new WaitForSeconds(0.05f);
        m_CurNum = Mathf.Min(m_CurNum + 1, m_TargetNum);
        ShowNumBer(m_CurNum);
    }
    public void Show(int num, int addNum) {
        m_CurNum = num;
        m_TargetNum = num + addNum;
        m_Show = true;
        gameObject.SetActive(true);
        m_Ani.Play("numAdd");
        transform.SetAsLastSibling();


        ScoreManager.Instance.GetCurShowScore();


        int count = (m_TargetNum.ToString()).Length - Number.Count;
        if (count > 0) {
            for (int i = 0; i < count; i++) {
                AddNum();
            }
        }
        // Digits beyond the target's length are hidden because the pool only grows; for example 99
        // shown after 1234 uses 2 of the 4 images.
        for (int i = 0; i < Number.Count; i++) {
            Number[i].gameObject.SetActive((i < m_TargetNum.ToString().Length));
        }
        for (int i = 0; i < m_TargetNum.ToString().Length; i++) {
            //这里是找位置的关键代码,查找m_Sprite里的图片,
            Number[i].sprite = m_Sprite[int.Parse(m_TargetNum.ToString()[i].ToString())];
        }

    }
    private void SetColor(Color32 color) {
        for (int i = 0; i < Number.Count; i++) {
            Number[i].color = color;
        }
    }

    public void SetCurNumber(int curNumber) {
        m_CurNum = curNumber;
    }

    /// <summary>
    /// The colour is chosen from m_CurNum, which StartPlay advances before calling here; the digit
    /// sprites were already set by Show.
    /// </summary>
    public void ShowNumBer(int num) {
        // m_IsWhite, toggled by StartWhite and EndWhite, overrides the bands with white.
        if (m_IsWhite) {
            SetColor(new Color32(255, 255, 255, 255));
        }
        else if (m_CurNum <= 100) {
            SetColor(new Color32(255, 255, 255, 255));
        }
        else if (m_CurNum <= 200 && m_CurNum > 100) {
            SetColor(new Color32(45, 255, 208, 255));
        }
        else if (m_CurNum <= 300 && m_CurNum > 200) {
            SetColor(new Color32(255, 80, 134, 255));
        }
        else if (m_CurNum > 300) {
            SetColor(new Color32(255, 91, 53, 255));
        }
    }

    private void StartWhite() {
        m_IsWhite = true;
    }
    private void EndWhite() {
        m_IsWhite = false;
    }

    private void End() {
        gameObject.SetActive(false);
    }
}
