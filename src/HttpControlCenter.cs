/*
 * Sends requests to a ranking server and routes the replies. Each request method fills an
 * HttpRequest with a code string and any fields it needs, serializes it to JSON and starts the
 * UpLoad coroutine. UpLoad compresses the JSON, posts it to the server URL and hands the reply to
 * RankManager according to the reply's code. Init must run before any other call, because it sets
 * both the static instance and serverUrl.
 */
using ICSharpCode.SharpZipLib.GZip;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

    public class HttpControlCenter : MonoBehaviour
    {
        private static HttpControlCenter instance;
        private bool isSend;
        private string serverUrl;
        public static HttpControlCenter Instance()
        {
            return instance;
        }
        public void Init()
        {
            instance = this;
            // The RANK_SERVER_URL environment variable wins when it is set. Otherwise the trimmed
            // text of the ServerConfig TextAsset in Resources is used, so that asset must exist.
            serverUrl = Environment.GetEnvironmentVariable("RANK_SERVER_URL") ?? Resources.Load<TextAsset>("ServerConfig").text.Trim();
        }

        public void RequestUUID()
        {
            HttpRequest request = new HttpRequest();
            request.Code = HttpRequestCode.GetUUID.ToString();
            // Requests run as coroutines on this MonoBehaviour, so this object must stay active
            // until the reply arrives.
            StartCoroutine(UpLoad("Test", Json.GetJson(request, true)));
        }

        public void RequestScoreInfo(long UID)
        {
            HttpRequest request = new HttpRequest();
            request.Code = HttpRequestCode.GetRank.ToString();
            request.UID = UID + "";
            StartCoroutine(UpLoad("Test", Json.GetJson(request, true)));
        }

        public void RequestData(long Score, string Name, long UID, long time)
        {
            HttpRequest request = new HttpRequest();

            request.Code = HttpRequestCode.UpLoadData.ToString();
            request.Score = Score;
            request.Time = time.ToString();
            request.Name = Name;
            request.UID = UID.ToString();
            StartCoroutine(UpLoad("Test", Json.GetJson(request, true)));
        }


        IEnumerator UpLoad(string code, string value)
        {
            WWWForm form = new WWWForm();
            // The payload goes through three steps: JSON is turned into UTF-8 bytes, gzipped by
            // Encoder, then Base64-encoded into a single form field named by code.
            form.AddField(code, Convert.ToBase64String(Encoder(System.Text.Encoding.UTF8.GetBytes(value))));
            WWW www = new WWW(serverUrl, form);
            yield return www;
            if (www.isDone)
            {
            // The reply body itself is read as plain UTF-8 JSON. Reply codes not matched below are
            // ignored.
            HttpResponse response = Json.Get<HttpResponse>(System.Text.Encoding.UTF8.GetString(www.bytes));
            switch (response.code)
            {
                case "GetRank":
                    // Only the GetRank message is packed: it is Base64-decoded, gunzipped by
                    // Decoder and parsed as RankingInfo, the reverse of the upload pipeline.
                    var origin = Convert.FromBase64String(response.message);
                    origin = Decoder(origin);
                    RankingInfo info = Json.Get<RankingInfo>(System.Text.Encoding.UTF8.GetString(origin));
                    Singleton<RankManager>.Instance.GetRaningInfoCallBack(info);
                    isSend = false;
                    break;
                case "GetUUID":
                    Debug.LogError("GetUUID :" + long.Parse(response.message));
                    // long.Parse throws FormatException if the message is not a plain integer.
                    Singleton<RankManager>.Instance.GetUIDCallBack(long.Parse(response.message));
                    break;
                case "UpLoad":
                    Debug.LogError("上传成功！！");
                    break;
            }
            yield break;
        }
            Debug.LogError("AAAAAAAAAAAAAAAAAA");
        }

        public byte[] Encoder(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream();
            GZipOutputStream gzip = new GZipOutputStream(ms);
            Debug.LogError(bytes.Length);
            gzip.Write(bytes, 0, bytes.Length);
            // Closing the gzip stream writes the gzip footer. MemoryStream.ToArray still works
            // after the stream is closed.
            gzip.Close();
            return ms.ToArray();
        }

        /// <summary>
        /// Reads the decompressed data in 256-byte chunks until Read returns 0. Any failure is
        /// rethrown as a plain Exception whose message keeps only the original message.
        /// </summary>
        public byte[] Decoder(byte[] bytes)
        {
            GZipInputStream gzi = new GZipInputStream(new MemoryStream(bytes));
            MemoryStream re = new MemoryStream();
            try
            {
                int count = 0;
                byte[] data = new byte[256];
                while ((count = gzi.Read(data, 0, data.Length)) != 0)
                {
                    re.Write(data, 0, count);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GZipcompress error:" + ex.Message);
            }
            return re.ToArray();
        }
    }

    /// <summary>
    /// Fields that a request does not set keep their defaults: null for the strings and 0 for
    /// Score.
    /// </summary>
    public class HttpRequest
    {
        public string Code;
        public string UID;
        public long Score;
        public string Time;
        public string Name;
    }

    public class HttpResponse
    {
        public string code;
        public string message;
    }
