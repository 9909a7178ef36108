/*
 * Shows a random sprite above an enemy for 3 seconds. It then hands the object two levels up back
 * to CreatObjManager.
 */
using System.Collections.Generic;
using UnityEngine;
 

public class EnemyQiPao : MonoBehaviour
{
    public List<Sprite> m_Str;

    private SpriteRenderer m_Sprite;
    private Timer m_ShowTimer;
    private void Awake()
    {
        m_Sprite = transform.GetComponent<SpriteRenderer>();
        m_ShowTimer = new Timer(3F, false).OnComplete(()=> {
            // Removes the grandparent, so this component must sit two levels under the effect's
            // root.
            Singleton<CreatObjManager>.Instance.DestoryEff(transform.parent.parent);

        });
    }

    /// <summary>
    /// Runs after Awake, so each activation of a reused effect restarts the timer and picks a new
    /// sprite.
    /// </summary>
    private void OnEnable()
    {
        Show();
    }


    void Update()
    {
        m_ShowTimer.Update();
    }



    public void Show()
    {
        m_ShowTimer.Start();
        // m_Str must hold at least one sprite, or indexing the list throws.
        int index = Random.Range(0, m_Str.Count);
        m_Sprite.sprite = m_Str[index];
    }




}
