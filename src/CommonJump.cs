/*
 * Shows a combo popup sprite chosen by JumpType and hands its parent object to CreatObjManager
 * when a two-second timer completes. Each frame it copies Alpha into the sprite's alpha and
 * advances the timer, and every enable calls ResetStart on that timer.
 */
using System;
using UnityEngine;

public class CommonJump : MonoBehaviour
{
    public float Alpha;
    public SpriteRenderer sprite;
    public enum JumpType
    {
        Weak = 0,
        Def = 1,
        CDef =2,
        Double =3,
        Noob =4
    }

    private Timer m_DestoryTimer;

    void Awake()
    {
        // Awake runs before the first OnEnable, so the timer exists when OnEnable resets it.
        m_DestoryTimer = new Timer(2f).OnComplete(()=>
        {
            CreatObjManager.Instance.DestoryEff(transform.parent.transform);
        });
    }
    // Update is called once per frame
    public void Update()
    {
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Alpha);
        m_DestoryTimer.Update();
    }

    private void OnEnable()
    {
        m_DestoryTimer.ResetStart();
    }

    public void Show(JumpType type)
    {
        // A value outside the five cases leaves the previous sprite in place.
        switch (type)
        {
            case JumpType.Weak:
                sprite.sprite = SpriteManager.Instance.GetIcon("xieqi");
                break;
            case JumpType.Def:
                sprite.sprite = SpriteManager.Instance.GetIcon("cambo12");
                break;
            case JumpType.CDef:
                sprite.sprite = SpriteManager.Instance.GetIcon("cambo13");
                break;
            case JumpType.Double:
                sprite.sprite = SpriteManager.Instance.GetIcon("cambo14");
                break;
            case JumpType.Noob:
                sprite.sprite = SpriteManager.Instance.GetIcon("cambo15");
                break;
        }
    }
}
