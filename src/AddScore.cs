/*
 * Score popup built on UIAllScore: each extra digit slot is a clone of the AddNum image prefab,
 * parented here with x mirrored, and colour changes also tint the label and plus sign before the
 * base colouring.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加分显示
/// </summary>
public class AddScore : UIAllScore
{
    public Image add;
    public Text text;    
    public Animation m_Ani;
    protected override void AddNum()
    {
        Image image = Instantiate(Resources.Load<Image>("Prefabs/Effects/AddNum"));
        image.transform.SetParent(transform);
        image.transform.SetAsLastSibling();
        image.transform.localScale = new Vector3(-1, 1, 1);
        (image.transform as RectTransform).localRotation = Quaternion.identity;
        Number.Add(image);        
    }

    protected override void SetColor(Color32 color)
    {       
        text.color = color;
        if(add!=null) add.color = color;
        base.SetColor(color);
    }

    public void ShowAni()
    {
        m_Ani.Play();      
    }
}
