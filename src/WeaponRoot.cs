/*
 * Lets callers switch a weapon's hit box on and off; Start replaces m_Box with this object's own
 * BoxCollider, so Show needs Start to have run.
 */
using UnityEngine;

public class WeaponRoot : MonoBehaviour
{
    public BoxCollider m_Box;
    private void Start()
    {
        m_Box = this.transform.GetComponent<BoxCollider>();
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void Show(bool show)
    {
        m_Box.enabled = show;
    }
}
