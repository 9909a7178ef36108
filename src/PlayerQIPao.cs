/*
 * Shows a timed speech bubble above the player. ShowOpen and ShowFart pick a random line from
 * their lists and pass it to Show. Show restarts the hide timer, sizes the bubble, mirrors it to
 * the player's facing and pins it above the head. Update ticks the timer only while the bubble is
 * active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PlayerQIPao : MonoBehaviour {

    public List<string> m_OpenStr;
    public List<string> m_FartStr;
    public Image m_Image;
    public Text m_Text;
    private Timer m_ShowTimer;

    public void Awake() {
        m_ShowTimer = new Timer(2, false);
        m_ShowTimer.OnComplete(() => {
            gameObject.SetActive(false);
        });
        gameObject.SetActive(false);
    }

    public void Update() {
        m_ShowTimer.Update();
    }

    public void ShowOpen() {
        if (UnityEngine.Random.Range(0, 0) <= 0.5) {
            int index = UnityEngine.Random.Range(0, m_OpenStr.Count);
            string str = m_OpenStr[index];
            Show(str);
        }
    }

    public void ShowFart() {
        if (UnityEngine.Random.Range(0, 0     ) <= 0.5) {
            int index = UnityEngine.Random.Range(0, m_FartStr.Count);
            string str = m_FartStr[index];
            Show(str);
        }
    }


    public void Show(string str) {
        m_ShowTimer.Start();
        gameObject.SetActive(true);
        m_Text.text = str;
        // The width is 25 units per character plus 40, so 6 characters give a 190 by 111 bubble.
        m_Image.rectTransform.sizeDelta = new Vector2(str.Length * 25+40, 111);
        transform.localScale = new Vector3(PlayerRole.Instance.GetDir(), 1, 1);
        // The text gets the same sign as the bubble, so under a -1 facing the two flips cancel and
        // the text stays readable.
        m_Text.rectTransform.localScale = new Vector3(PlayerRole.Instance.GetDir(), 1, 1);
        ((RectTransform)transform).anchoredPosition = UIUtil.WorldToUGUIPosition(((RectTransform)transform.parent), GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(),
           (PlayerRole.Instance.transform.position + new Vector3(0.2f * PlayerRole.Instance.GetDir(), 1.6f, 0)));
    }
}
