// Stands in for the game's rank server: the HTTP service HttpControlCenter posts to.
// Usage: RankServer <port>. Keeps the board in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

string url = "http://127.0.0.1:" + int.Parse(args[0]) + "/";
var records = new Dictionary<long, Record>();
// UIDs count up from the start time, so that a restarted server does not hand out a UID it gave before.
long lastUid = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
var listener = new HttpListener();
listener.Prefixes.Add(url);
listener.Start();
Console.WriteLine("listening on " + url);
while (true)
{
    HttpListenerContext ctx = listener.GetContext();
    string reply = null;
    try
    {
        // Field "Test" = base64(gzip(JSON)); form decoding turns '+' into ' ', so map it back.
        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
        string field = HttpUtility.ParseQueryString(body)["Test"].Replace(' ', '+');
        JObject req = JObject.Parse(Encoding.UTF8.GetString(Gunzip(Convert.FromBase64String(field))));
        long uid = long.Parse((string)req["UID"] ?? "0");
        switch ((string)req["Code"])
        {
            case "GetUUID":
                do lastUid++; while (records.ContainsKey(lastUid));
                reply = Answer("GetUUID", lastUid.ToString());
                break;
            case "UpLoadData":
                records[uid] = new Record { UID = uid, Name = (string)req["Name"], Score = (long?)req["Score"] ?? 0, Time = long.Parse((string)req["Time"] ?? "0") };
                reply = Answer("UpLoad", "ok");
                break;
            case "GetRank":
                reply = Answer("GetRank", Convert.ToBase64String(Gzip(Encoding.UTF8.GetBytes(Ranking(uid)))));
                break;
        }
    }
    catch (Exception e)
    {
        Console.Error.WriteLine(e.Message);
    }
    try
    {
        ctx.Response.StatusCode = reply == null ? 400 : 200;
        if (reply != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        ctx.Response.Close();
    }
    catch (HttpListenerException e)
    {
        // the game went away before the answer
        Console.Error.WriteLine(e.Message);
    }
}

string Answer(string code, string message)
{
    return JsonConvert.SerializeObject(new { code, message });
}

// RankingInfo: top 100 by score (desc), then time of the score (asc), then UID; MyInfo is the caller's entry;
// WinRate is the share of the players ranked below the caller, in percent.
string Ranking(long uid)
{
    List<Record> sorted = records.Values.OrderByDescending(r => r.Score).ThenBy(r => r.Time).ThenBy(r => r.UID).ToList();
    var info = sorted.Select((r, i) => new { r.UID, r.Name, r.Score, Rank = i + 1 }).ToList();
    var my = info.FirstOrDefault(s => s.UID == uid);
    int winRate = my == null ? 0 : (int)Math.Round(100.0 * (info.Count - my.Rank) / info.Count, MidpointRounding.AwayFromZero);
    return JsonConvert.SerializeObject(new { Info = info.Take(100), MyInfo = my, WinRate = winRate });
}

byte[] Gzip(byte[] data)
{
    MemoryStream output = new MemoryStream();
    using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
    {
        gzip.Write(data, 0, data.Length);
    }
    return output.ToArray();
}

byte[] Gunzip(byte[] data)
{
    MemoryStream output = new MemoryStream();
    using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
    {
        gzip.CopyTo(output);
    }
    return output.ToArray();
}

class Record
{
    public long UID;
    public string Name;
    public long Score;
    public long Time;
}
