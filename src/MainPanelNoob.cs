/*
 * A tutorial popup that Init wires so its OK button plays a click and hides it again, then hides
 * it at once; Show reopens it and restarts the button's NoobBtn2 animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanelNoob : MonoBehaviour
{
    Button m_Button;
    public void Init()
    {
        m_Button = transform.Find("OK").GetComponent<Button>();
        m_Button.onClick.AddListener(()=> { SoundManager.instance.PlayBtnClick(); gameObject.SetActive(false); });
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        m_Button.GetComponent<Animator>().Play("NoobBtn2");
    }
}
