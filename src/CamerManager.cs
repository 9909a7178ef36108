using UnityEngine;

public class CamerManager : MonoBehaviour
{
    public static CamerManager Instance;
    private Animator m_Animation;
    private void Awake()
    {
        Instance = this;
        m_Animation = transform.GetComponent<Animator>();
    }

    public void Pause(bool pause)
    {
        m_Animation.updateMode = pause ? AnimatorUpdateMode.Normal : AnimatorUpdateMode.UnscaledTime;
    }

    public void PlayZoom()
    {
        m_Animation.Play("cameraIn");
    }

    public void PlayPull()
    {
        m_Animation.Play("cameraOut");
    }

    public void PlayGameOver()
    {
        m_Animation.Play("gameOver");
    }


    public void ResetSetting()
    {
        m_Animation.Play("NULL");
        transform.localScale = Vector3.one;
        transform.position = new Vector3(83.5f,2.2f,-6.9f);
    }
}
