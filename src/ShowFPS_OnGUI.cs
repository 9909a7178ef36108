/*
 * Shows a running frame rate in a UI Text and lets a button toggle that text. Start also applies
 * the logging switch from the GameSettingConfig resource.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 屏幕左上角显示帧率
/// </summary>
public class ShowFPS_OnGUI : MonoBehaviour
{
    public float fpsMeasuringDelta = 2.0f;
    public Button button;
    private float timePassed;
    private int m_FrameCount;
    private float m_FPS;
    public Text m_text;
    bool show=false;
    void Start()
    {
        timePassed = 0.0f;
        GameConfigSetting setting =(GameConfigSetting) Resources.Load("GameSettingConfig");
        Debug.unityLogger.logEnabled=setting.Log;
        button.onClick.AddListener(delegate() {
        m_text.gameObject.SetActive(!m_text.gameObject.activeSelf);

        });
    }
    void Update()
    {
        m_FrameCount = m_FrameCount + 1;
        timePassed = timePassed + Time.deltaTime;

        if (timePassed > fpsMeasuringDelta)
        {
            // An average over the whole window; for example, 121 frames across 2.02 s gives about
            // 59.9. The counters then restart.
            m_FPS = m_FrameCount / timePassed;
            timePassed = 0.0f;
            m_FrameCount = 0;
        }
        // Rewritten every frame, but the value changes only once per window.
        m_text.text = m_FPS.ToString();
    }

}
