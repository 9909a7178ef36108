/*
 * End hands the parent transform, not this object, to CreatObjManager.
 */
using UnityEngine;

public class Ninjia_Blink : MonoBehaviour
{
    public void End()
    {
        CreatObjManager.Instance.DestoryEff(transform.parent);
    }
}
