/*
 * Each enable builds a half-second Timer whose completion hands this object to CreatObjManager;
 * Update advances it.
 */
using UnityEngine;

public class FlashAtkEff : MonoBehaviour
{

    private Timer m_Timer;
    private void OnEnable()
    {
        m_Timer = new Timer(0.5f).OnComplete(() => {
            CreatObjManager.Instance.DestoryEff(transform);
        });
    }
    private void Update()
    {
        m_Timer.Update();
    }
}
