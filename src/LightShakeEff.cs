/*
 * Awake caches the child Animations and a one-second Timer whose completion hands the object to
 * CreatObjManager. Each enable moves the object to the hero, starts the timer, plays the sound and
 * plays every cached Animation.
 */
using UnityEngine;

public class LightShakeEff : MonoBehaviour
{
    private Animation[] m_Ani;
    private Timer m_Timer;

    public void Awake()
    {
        m_Ani = transform.GetComponentsInChildren<Animation>();
        m_Timer = new Timer(1f);
        m_Timer.OnComplete(() =>
        {
            CreatObjManager.Instance.DestoryEff(transform);
        });
    }

    public void OnEnable()
    {
        transform.position = PlayerRole.Instance.transform.position;
        m_Timer.Start();
        SoundManager.instance.PlaySoundAsPath("Sound/hero/lightShake",false);
        for (int i = 0; i < m_Ani.Length; i++)
        {
            m_Ani[i].Play();
        }
    }




    public void Update()
    {
        m_Timer.Update();
    
    }
}
