/*
 * Plays the game's reward ads through the ad service. PlayAd remembers which ad is playing and shows
 * it; when the service reports the end (AdListener), OnAdPlayComplete runs what was registered for
 * that ad with AddListener.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class MyAdManager : Singleton<MyAdManager>
{
    public enum E_AdType
    {
        /// <summary>
        /// 结算界面看广告翻倍灵魂
        /// </summary>
        Card_GameStart,
        /// <summary>
        /// 复活广告(返回主界面时播放)
        /// </summary>
        Resurrection,
        /// <summary>
        /// 复活广告(重新开局时播放)
        /// </summary>
        ResurrectionToRest,
    }

    private const string m_PlacementId = "rewardedVideo";

    private Dictionary<E_AdType, Action> m_Listener = new Dictionary<E_AdType, Action>();
    private E_AdType m_CurType;
    private bool m_IsAddListener = false;

    public void PlayAd(E_AdType type)
    {
        m_CurType = type;
        if (!m_IsAddListener)
        {
            Advertisement.AddListener(new AdListener());
            m_IsAddListener = true;
        }
        Advertisement.Show(m_PlacementId);
    }

    public void AddListener(E_AdType type, Action action)
    {
        Action old;
        m_Listener.TryGetValue(type, out old);
        m_Listener[type] = old + action;
    }

    /// <summary>
    /// 广告播放完成
    /// </summary>
    public void OnAdPlayComplete()
    {
        Action action;
        if (m_Listener.TryGetValue(m_CurType, out action))
            action?.Invoke();
    }
}
