/*
 * One counter of the end screen's statistics (MainPanel/EndStatistices), drawn in digit sprites by
 * the UIAllScore on its child Score, like the records of the main screen.
 */
using UnityEngine;

public class EndStatistices : MonoBehaviour
{
    private UIAllScore m_Score;

    public void Init()
    {
        m_Score = transform.Find("Score").GetComponent<UIAllScore>();
    }

    /// <summary>
    /// 显示value+add
    /// </summary>
    public void Show(int value, int add)
    {
        m_Score.ShowNumBer(value + add, false, null);
    }
}
