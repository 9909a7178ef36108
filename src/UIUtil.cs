/*
 * Converts screen, world and other-rect positions into local coordinates of a UGUI RectTransform.
 */
using UnityEngine;

public static class UIUtil
{
    /// <summary>
    /// 屏幕坐标转为parent下的UGUI坐标(anchoredPosition)
    /// </summary>
    /// <param name="cam">画布所用的UI相机</param>
    public static Vector2 ScreenToUGUIPosition(RectTransform parent, Camera cam, Vector2 screenPos)
    {
        Vector2 pos;
        // cam must be null for a Screen Space - Overlay canvas; the point is measured from the
        // parent's pivot, which equals anchoredPosition only when the child's anchors sit at that
        // pivot.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, screenPos, cam, out pos);
        return pos;
    }

    /// <summary>
    /// 世界坐标转为parent下的UGUI坐标(anchoredPosition)
    /// </summary>
    /// <param name="cam">画布所用的UI相机；世界坐标由主相机转为屏幕坐标</param>
    public static Vector2 WorldToUGUIPosition(RectTransform parent, Camera cam, Vector3 worldPos)
    {
        Vector2 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        return ScreenToUGUIPosition(parent, cam, screenPos);
    }

    /// <summary>
    /// target所在位置换算为space下的坐标(anchoredPosition)
    /// </summary>
    public static Vector2 CalPositionAt(RectTransform target, RectTransform space)
    {
        // The point is taken into space's local frame, measured from its pivot; z is dropped on
        // conversion to Vector2.
        return space.InverseTransformPoint(target.position);
    }
}
