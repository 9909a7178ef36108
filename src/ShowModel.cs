/*
 * The 3-D hero shown in the master and unlock panels (SkinShow/Model). ChangeSkin puts the skin's
 * texture from Resources/Skin on the model, as PlayerRole.ChangeSkin does for the hero; SetColor
 * shows a locked skin as a dark silhouette.
 */
using UnityEngine;

public class ShowModel : MonoBehaviour
{
    private SkinnedMeshRenderer m_Render;

    public void Init()
    {
        m_Render = transform.GetComponentInChildren<SkinnedMeshRenderer>();
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public void ChangeSkin(string skinEnName)
    {
        m_Render.material.mainTexture = Resources.Load<Texture>("Skin/" + skinEnName);
    }

    /// <summary>
    /// 未解锁显示为黑色剪影
    /// </summary>
    public void SetColor(bool isUnLock)
    {
        m_Render.material.color = isUnLock ? Color.white : Color.black;
    }
}
