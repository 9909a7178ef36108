// Stand-in for the Unity engine's WWW/WWWForm (a real HTTP POST on a background task; `yield return www` waits for the
// answer) and for the Unity Ads service (not rebuilt: Show reports start and finish to the registered listeners).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) => m_Fields.Add(new KeyValuePair<string, string>(name, value));
        public void AddField(string name, int value) => AddField(name, value.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(string text, string error)> m_Task;
        public string url { get; }
        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            m_Task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = form == null ? await s_Client.GetAsync(url)
                        : await s_Client.PostAsync(url, new ByteArrayContent(form.data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } });
                    return (await r.Content.ReadAsStringAsync(), r.IsSuccessStatusCode ? null : ((int)r.StatusCode).ToString());
                }
                catch (Exception e) { return ("", e.Message); }
            });
        }
        public bool isDone => m_Task.IsCompleted;
        internal bool WaitDone() { m_Task.Wait(TimeSpan.FromSeconds(11)); return isDone; }
        public string text => m_Task.Result.text;
        public byte[] bytes => Encoding.UTF8.GetBytes(text);
        public string error => m_Task.Result.error;
        public float progress => isDone ? 1 : 0;
        public void Dispose() { }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    /// <summary>The ad service is not rebuilt: Show tells the listeners, on the next frame, that the ad started and finished.</summary>
    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> s_Listeners = new List<IUnityAdsListener>();
        static readonly List<string> s_Shows = new List<string>();
        public static bool isInitialized { get; private set; }
        public static int shownCount { get; private set; }
        public static void Initialize(string gameId, bool testMode = false) => isInitialized = true;
        public static void AddListener(IUnityAdsListener l) { if (!s_Listeners.Contains(l)) s_Listeners.Add(l); }
        public static void RemoveListener(IUnityAdsListener l) => s_Listeners.Remove(l);
        public static void Show(string placementId = "video")
        {
            if (s_Shows.Count == 0) Engine.AfterUpdate += Report;
            s_Shows.Add(placementId);
        }
        static void Report()
        {
            Engine.AfterUpdate -= Report;
            var shows = s_Shows.ToArray();
            s_Shows.Clear();
            foreach (var p in shows)
            {
                shownCount++;
                foreach (var l in s_Listeners.ToArray()) l.OnUnityAdsDidStart(p);
                foreach (var l in s_Listeners.ToArray()) l.OnUnityAdsDidFinish(p, ShowResult.Finished);
            }
        }
        internal static void Reset() { s_Listeners.Clear(); s_Shows.Clear(); shownCount = 0; }
    }
}

