/*
 * Attributes that only carry data for Unity property drawers: a label, a title with an HTML color
 * string that defaults to white, and an enum display name with an optional order list.
 */
using System;
using UnityEngine;

/// <summary>
/// Inspector显示
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class InspectorShow : PropertyAttribute
{
    public string label;

    public InspectorShow(string label)
    {
        this.label = label;
    }
}
//-------------------------------------------------------------------------
public class TitleAttribute : UnityEngine.PropertyAttribute
{
    public string title;
    public string htmlColor;

    public TitleAttribute(string title, string htmlColor = "#FFFFFF")
    {
        this.title = title;
        this.htmlColor = htmlColor;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class EnumNameAttribute : PropertyAttribute
{
    public string name;
    /// <summary>
    /// Defaults to an empty array, so drawers can read order without a null check when the
    /// one-argument constructor is used.
    /// </summary>
    public int[] order = new int[]{};
    public EnumNameAttribute(string name)
    {
        this.name = name;
    }
    public EnumNameAttribute(string label, params int[] order)
    {
        this.name = label;
        this.order = order;
    }
}
