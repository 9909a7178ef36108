/*
 * Extension helpers for bounded array lookups, rich-text colour tags, file-name handling and
 * parsing of '|'-separated numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 字符串处理工具
/// </summary>
public static class StringUtil
{
    #region [数组/列表取下标方法]
    /// <summary>
    /// 取出下标对应的值，如果没有则返回0
    /// </summary>
    public static int TryGetIndex(this int[] value, int index)
    {
        if (value==null) return 0;
        // Only the upper bound is checked, so the index must not be negative; a null array or a
        // too-high index gives 0.
        if (value.Length>index)
            return value[index];
        return 0;
    }
	    /// <summary>
    /// 取出下标对应的值，如果没有则返回""
    /// </summary>
    public static string TryGetIndex(this string[] value, int index)
    {
        // Unlike the int version, a miss is logged as an error before the fallback is returned.
        if (value != null && value.Length > index)
            return value[index];
        Debug.LogError("警告：下标" + index + "越界");
        return "";
    }

    	    /// <summary>
    /// 取出下标对应的值，如果没有则返回0，0
    /// </summary>
    public static Vector2 TryGetIndex(this Vector2[] value, int index)
    {
        if (value != null && value.Length > index)
            return value[index];
        return Vector2.zero;
    }

        /// <summary>
    /// 取出List列表中指定元素的数组个数
    /// </summary>
    public static int TryGetArryInListCount<T>(this List<T[]> list, int index)
    {
        if (list == null) return 0;
        // Returns the length of the array stored at that index, or 0 when the list is null or too
        // short.
        if (list.Count > index)
            return list[index].Length;
        return 0;
    }

    /// <summary>
    /// 用于填表的坐标值,用”,"分隔，""包裹 index类型
    /// </summary>
    public static string ToReplaceExcelV2(this Vector2 v2)
    {
        // Floats concatenate without parentheses, so 1.5 and 2 give "1.5,2"; the Replace calls
        // strip any that appear.
        return (v2.x + "," + v2.y).Replace("(", "").Replace(")", "");
    }

    #endregion
    #region [显示将值显示为颜色]

    /// <summary>
    /// 将数值显示为指定颜色的富文本
    /// </summary>
    public static string ToColorString(this int value, Color32 color)
    {
        // ToHtmlStringRGBA yields eight hex digits, for example FF0000FF for opaque red, wrapped
        // in a Color tag for Unity rich text.
        return "<Color=#" + ColorUtility.ToHtmlStringRGBA(color) + ">" + value.ToString() + "</Color>";
    }
    /// <summary>
    /// 将字符串显示为指定颜色的富文本
    /// </summary>
    public static string ToColorString(this string str, Color32 color)
    {
        return "<Color=#" + ColorUtility.ToHtmlStringRGBA(color) + ">" + str + "</Color>";

    }
    #endregion
    #region  [获取字符串相关信息]

    /// <summary>
    /// 文件路径获取文件名称
    /// </summary>
    public static string GetFileName(this string str, bool Extension = false)
    {
        if (Extension)
        {
            // Keeps everything after the last '/', so a/b/c.png gives c.png. With no '/',
            // LastIndexOf returns -1 and the whole string comes back; backslashes are not split.
            return str.Substring(str.LastIndexOf('/') + 1, str.Length - str.LastIndexOf('/') - 1);
        }
        return System.IO.Path.GetFileNameWithoutExtension(str);
    }
    /// <summary>
    /// 文件路径获取文件路径不包括：扩展名
    /// </summary>
    public static string GetFilePathWithFileNameOutExtension(this string str)
    {
        // Cuts at the last dot anywhere in the path, so Assets/x.prefab gives Assets/x; a path
        // with no dot is returned unchanged.
        int dotIndex = str.LastIndexOf('.');
        if (dotIndex < 0)
            return str;
        return str.Substring(0, dotIndex);
    }
    #endregion 
    #region [字符串类型转换]
    public static int ToInt(this string Str)
    {
        // Throws when the text is not an integer.
        return int.Parse(Str);
    }

    public static int[] ToIntArry(this string Str)
    {
        // Splits on '|' and turns any part that fails to parse into 0, so 1|x|3 gives 1, 0, 3.
        return Array.ConvertAll(Str.Split('|'), s =>
        {
            int value = 0;
            int.TryParse(s, out value);
            return value;
        });
    }
    #endregion 
}
