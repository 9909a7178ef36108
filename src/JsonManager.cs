/*
 * Reads a Resources text asset and parses its whole text as a list of T.
 */
using System.Collections.Generic;
using UnityEngine;

public static class JsonManager
{
    /// <summary>
    /// 读取Resources下的json配置表（一个数组，每行一个对象）
    /// </summary>
    public static List<T> GetData<T>(string resourcesPath)
    {
        return Json.Get<List<T>>(Resources.Load<TextAsset>(resourcesPath).text);
    }
}
