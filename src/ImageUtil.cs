/*
 * Extension methods for UI Image color and size; SetColorA replaces only alpha and keeps the
 * current RGB.
 */
using UnityEngine.UI;
using UnityEngine;

public static class ImageUtil
{
    public static void SetColor(this UnityEngine.UI.Image image, UnityEngine.Color32 color)
    {
        image.color = color;
    }
    public static void SetColorA(this UnityEngine.UI.Image image, float value)
    {
        image.color = new UnityEngine.Color(image.color.r, image.color.g, image.color.b, value);
    }
    public static void SetColor(this UnityEngine.UI.Image image, byte r, byte g, byte b, byte a = 255)
    {
        image.color = new UnityEngine.Color32(r, g, b, a);
    }
    public static void SetSize(this UnityEngine.UI.Image image, float value)
    {
        // Resetting to native size first makes the scale relative to the sprite, so repeated calls
        // don't compound: a 100x50 sprite with value 2 becomes 200x100.
        image.SetNativeSize();
        var rect = image.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x * value, rect.sizeDelta.y * value);
    }
}
