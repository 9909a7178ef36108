/*
 * Receives Unity Ads callbacks; only a finished ad is passed on, to MyAdManager.OnAdPlayComplete,
 * whatever its ShowResult.
 */
using UnityEngine.Advertisements;

internal class AdListener : IUnityAdsListener
{
    public void OnUnityAdsDidError(string message)
    {
        
    }

    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        MyAdManager.Instance.OnAdPlayComplete();
    }

    public void OnUnityAdsDidStart(string placementId)
    {
        
    }

    public void OnUnityAdsReady(string placementId)
    {
       
    }
}
