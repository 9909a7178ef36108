/*
 * Static helpers around Newtonsoft.Json built on two shared settings objects: one omits members
 * that hold default values, the other writes them, and both use the same compact date format. Get
 * deserializes with a serializer built from the omitting settings. The GetJson overloads serialize
 * indented output and pick the settings by flag; one of them also strips line breaks and spaces.
 * Log has an empty body.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Json
{
    //序列化的时候排除掉null和默认值，减少容量。因为我也有null是默认值的需求，所以这边排除了null却序列化为null
    public static JsonSerializerSettings jsetting_Ignore = new JsonSerializerSettings();
    public static JsonSerializerSettings jsetting_NoIgnore = new JsonSerializerSettings();
    public static JsonSerializer serializer;
    static Json()
    {
        jsetting_Ignore.DefaultValueHandling = DefaultValueHandling.Ignore;
        // Dates are written as two-digit year through ten-thousandths of a second, with no
        // separators.
        jsetting_Ignore.DateFormatString = "yyMMddHHmmssffff";
        jsetting_NoIgnore.DefaultValueHandling = DefaultValueHandling.Include;
        jsetting_NoIgnore.DateFormatString = "yyMMddHHmmssffff";
        // The serializer is created only after the settings are configured, so it picks up the
        // Ignore handling and the date format.
        serializer = JsonSerializer.Create(jsetting_Ignore);
    }

    /// <summary>
    /// 状态json
    /// </summary>
    public static T Get<T>(string json) where T : class
    {
        StringReader reader = new StringReader(json);
        // The "as T" cast yields null when the result is not a T, instead of throwing.
        return serializer.Deserialize(new JsonTextReader(reader), typeof(T)) as T;
    }

    public static void Log(object o, bool nospace = true)
    {
    }

    /// <summary>
    /// 是否忽略默认值，发给玩家数据
    /// </summary>
    public static string GetJson_(object o)
    {
        return JsonConvert.SerializeObject(o, Formatting.Indented, jsetting_NoIgnore);
    }

    /// <summary>
    /// 是否忽略默认值，发给玩家数据
    /// </summary>
    public static string GetJson(object o, int ignoreDefault)
    {
        string str;
        // 0 writes default values; any other number omits them.
        if (ignoreDefault == 0)
        {
            str = JsonConvert.SerializeObject(o, Formatting.Indented, jsetting_NoIgnore);
        }
        else
        {
            str = JsonConvert.SerializeObject(o, Formatting.Indented, jsetting_Ignore);
        }

        return str;
    }

    /// <summary>
    /// 是否忽略默认值，发给玩家数据
    /// </summary>
    public static string GetJson(object o, bool NoSpace = true)
    {
        string str = JsonConvert.SerializeObject(o, Formatting.Indented, jsetting_Ignore);
        if (NoSpace)
        {
            // Every space is removed, including those inside string values, so "a b" becomes "ab".
            return str.Replace("\r\n", "").Replace(" ", "");
        }
        else
        {
            return str;
        }
    }

    public static TypeNameHandling TypeNameHandling { get; set; }
}
