/*
 * Drives camera moves by playing named Animator states; ResetSetting puts the camera back at a
 * fixed scale and position.
 */
using UnityEngine;

public class CamerManager : MonoBehaviour
{
    public static CamerManager Instance;
    private Animator m_Animator;
    private void Awake()
    {
        Instance = this;
        m_Animator = transform.GetComponent<Animator>();
    }

    /// <summary>
    /// Normal mode follows scaled time, so a zero time scale freezes the camera animation, while
    /// unscaled mode keeps it running.
    /// </summary>
    public void Pause(bool pause)
    {
        m_Animator.updateMode = pause ? AnimatorUpdateMode.Normal : AnimatorUpdateMode.UnscaledTime;
    }

    public void PlayZoom()
    {
        m_Animator.Play("cameraIn");
    }

    public void PlayPull()
    {
        m_Animator.Play("cameraOut");
    }

    public void PlayGameOver()
    {
        m_Animator.Play("gameOver");
    }


    public void ResetSetting()
    {
        m_Animator.Play("NULL");
        transform.localScale = Vector3.one;
        transform.position = new Vector3(83.5f,2.2f,-6.9f);
    }
}
