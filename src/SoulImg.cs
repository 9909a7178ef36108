/*
 * UI soul icon (pooled effect Prefabs/Effects/SoulImg) that flies from a reward to the soul counter
 * of its panel and is handed back to the effect pool when it arrives.
 */
using DG.Tweening;
using UnityEngine;

public class SoulImg : MonoBehaviour
{
    /// <summary>
    /// 飞向目标位置(父节点下的anchoredPosition)，到达后回收
    /// </summary>
    public void Move(Vector2 target)
    {
        RectTransform rect = transform as RectTransform;
        Vector2 start = rect.anchoredPosition;
        float nor = 0;
        DOTween.To(() => nor, x =>
        {
            nor = x;
            rect.anchoredPosition = Vector2.Lerp(start, target, nor);
        }, 1, 0.5f).OnComplete(() =>
        {
            CreatObjManager.Instance.DestoryEff(transform);
        });
    }
}
