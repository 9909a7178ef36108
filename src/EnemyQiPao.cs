using System.Collections.Generic;
using UnityEngine;
 

public class EnemyQiPao : MonoBehaviour
{
    public List<Sprite> m_Str;

    private SpriteRenderer m_Sprite;
    private Timer m_show;
    private void Awake()
    {
        m_Sprite = transform.GetComponent<SpriteRenderer>();
        m_show = new Timer(3F, false).OnComplete(()=> {
            Singleton<CreatObjManager>.Instance.DestoryEff(transform.parent.parent);

        });
    }

    private void OnEnable()
    {
        Show();
    }


    void Update()
    {
        m_show.Update();
    }



    public void Show()
    {
        m_show.Start();
        int num = Random.Range(0, m_Str.Count);
        m_Sprite.sprite = m_Str[num];
    }




}
