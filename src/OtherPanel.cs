/*
 * Shows either a kill image or an achievement image and fades it out using reusable DOTween
 * tweens.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class OtherPanel : MonoBehaviour {

    private Image m_KillImage;
    private Image m_AchievementImage;
    private Tweener m_KillTr;
    private Tweener m_AchievementTr;

    public void Init() {
        m_AchievementImage = transform.Find("Achievement").GetComponent<Image>();
        m_KillImage = transform.Find("Kill").GetComponent<Image>();
        // Each tween waits 2 s, then fades alpha to 0 over 1 s. Auto-kill is off, so Show can
        // rewind with Goto(0) and replay. Only the achievement tween hides the panel when it
        // finishes.
        m_KillTr = m_KillImage.DOFade(0, 1).SetDelay(2).SetAutoKill(false).Pause();
        m_AchievementTr = m_AchievementImage.DOFade(0, 1).SetDelay(2).SetAutoKill(false).Pause().OnComplete(() => {
            gameObject.SetActive(false);
        });
        gameObject.SetActive(false);
    }

    public void Show(bool showKill) {
        gameObject.SetActive(true);
        m_KillImage.gameObject.SetActive(showKill);
        m_AchievementImage.gameObject.SetActive(!showKill);
        if (showKill) {
            m_KillTr.Goto(0);
            m_KillTr.Play();
        }
        else {
            m_AchievementTr.Goto(0);
            m_AchievementTr.Play();
        }

    }
}
