/*
 * Variant of UIAllScore whose digit slots are clones of the DefHitNum image prefab, added as last
 * child with x mirrored and rotation cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefHitNum : UIAllScore
{
    protected override void AddNum()
    { 
        Image image = Instantiate(Resources.Load<Image>("Prefabs/Effects/DefHitNum"));
        image.transform.SetParent(transform);
        image.transform.SetAsLastSibling();
        image.transform.localScale = new Vector3(-1, 1, 1);
        (image.transform as RectTransform).localRotation = Quaternion.identity;
        Number.Add(image);
    }
  
}
