/*
 * Has no fields and empty Start and Update, so attaching it adds no behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyNormalHit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
