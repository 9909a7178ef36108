/*
 * Range normalisation and its inverse, and random selection without repeats by a partial
 * Fisher-Yates shuffle over a copy of the array.
 */
using UnityEngine;

public static class MathfUtil
{
    /// <summary>
    /// value在min到max之间的位置，0-1
    /// </summary>
    public static float Normalized(float value, float max, float min)
    {
        // Clamped like Mathf.InverseLerp, and 0 when the range is empty.
        if (max == min)
            return 0;
        return Mathf.Clamp01((value - min) / (max - min));
    }

    /// <summary>
    /// 0-1的位置换算回min到max之间的值
    /// </summary>
    public static float NormalizedToValue(float nor, float max, float min)
    {
        return min + (max - min) * nor;
    }

    /// <summary>
    /// 从数组中随机取count个不重复的元素(数组不够时全部取出，顺序打乱)
    /// </summary>
    public static T[] GetRandomChilds<T>(T[] arr, int count)
    {
        T[] copy = (T[])arr.Clone();
        T[] childs = new T[Mathf.Min(count, copy.Length)];
        for (int i = 0; i < childs.Length; i++)
        {
            // The chosen element fills slot i of the result and copy[i] moves into its place, so
            // items already picked are never drawn again; the input array stays unchanged.
            int index = Random.Range(i, copy.Length);
            childs[i] = copy[index];
            copy[index] = copy[i];
        }
        return childs;
    }
}
