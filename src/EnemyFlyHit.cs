/*
 * Launches an enemy along a quadratic Bezier arc with DOTween's DOPath, then walks the animation
 * through HitFly1, HitFly2 and HitFly3 as it rises, falls and lands. It finishes with a ground
 * slide. OnEnter computes how far to throw it from its x position relative to the player and
 * EnemyDie's m_DieDis for the current power level. Short or out-of-range throws skip the arc and
 * die in place.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyFlyHit : RoleState
{

    [InspectorShow("被击飞最远距离")]
    public float m_MaxFlyDis;
    [InspectorShow("被击飞最高点")]
    public float m_MaxFlyHightDis;
    [InspectorShow("击飞曲线偏移")]
    public float m_FlyOffest;
    [InspectorShow("被击飞速度")]
    public float m_MaxFlySpeed;
    [InspectorShow("被击飞后落地滑动速度")]
    public float m_FlyGlidSpeed;
    [InspectorShow("被击飞后落地滑动距离")]
    public float m_FlyGlidDis;
    [InspectorShow("被击飞后落地距离目标多少停止滑动")]
    public float m_FlyGlidTargetDis;

    /// <summary>
    /// Ease applied to the path tween.
    /// </summary>
    public AnimationCurve  m_AnimationCurve;
    private bool m_IsGlid;

    private Vector3 m_TargetPos;
    



    private Tweener tr;
    private Vector3[] m_Path;

    /// <summary>
    /// Keeps the slide target from being recomputed on every HitFly3 frame.
    /// </summary>
    private bool m_IsGlidComplete;

    private int m_HitNum;

    private float m_Flydis;

    public void SetFlyDis(float dis)
    {
        m_Flydis = dis;
           
    }

    /// <summary>
    /// The enemy's y in the previous frame, used to detect the apex.
    /// </summary>
    public float LastFlyHight
    {
        get; private set;
    }


    public override void OnEnter()
    {
       m_HitNum =  PlayerRole.Instance.GetCurPower();
       
        // The range passed to Normalized is flipped depending on which side of the player the
        // enemy stands.
        if (transform.position.x < PlayerRole.Instance.transform.position.x)
        {
            m_Flydis = MathfUtil.Normalized(transform.position.x, PlayerRole.Instance.transform.position.x,
                PlayerRole.Instance.transform.position.x - (Role.GetRoleState(E_AniState.Die) as EnemyDie).m_DieDis[m_HitNum]);
        }
        else
        {
            m_Flydis = MathfUtil.Normalized(transform.position.x, PlayerRole.Instance.transform.position.x + (Role.GetRoleState(E_AniState.Die) as EnemyDie).m_DieDis[m_HitNum],
                PlayerRole.Instance.transform.position.x);
        }
        FlyHit(m_Flydis);


        Role.PlaySound(E_AniState.Die);
        ShowFlyHit(transform);
    }


    public override void OnExit()
    {
        
    }

    public override void OnUpdate()
    {
            // During HitFly1 a drop below the previous frame's y means the apex has passed.
            if (GetCurAniClipName() == E_AniState.HitFly1.ToString())
            {
                if (transform.position.y < LastFlyHight)
                {
                    PlayAni(E_AniState.HitFly2);
                }

                LastFlyHight = transform.position.y;
            }


            // Landing threshold scales with power, e.g. 0.2 at level 2; Complete jumps the tween
            // to its end and fires its Die callback.
            if (GetCurAniClipName() == E_AniState.HitFly2.ToString()
                && transform.position.y <= 0.1F* PlayerRole.Instance.GetCurPower())
            {
                tr.Complete();
                PlayAni(E_AniState.HitFly3);
            }
            if (GetCurAniClipName() == E_AniState.HitFly3.ToString() && !m_IsGlidComplete)
            {
                m_IsGlid = true;
                // Slide target is m_FlyGlidDis * power along x against the z scale.
                m_TargetPos = transform.position + new Vector3(-transform.localScale.z, 0, 0) * m_FlyGlidDis * PlayerRole.Instance.GetCurPower();

            }

        if (m_IsGlid)
        {
            m_IsGlidComplete = true;
            if ( Vector3.Distance(transform.position, m_TargetPos) > m_FlyGlidTargetDis)
            {
                // Lerping a fixed fraction m_FlyGlidSpeed * deltaTime of the remaining gap each
                // frame slows the slide as it nears the target, until within m_FlyGlidTargetDis.
                transform.position = Vector3.Lerp(transform.position, m_TargetPos, m_FlyGlidSpeed * Time.deltaTime);
            }
            else
            {
                m_IsGlid = false;
            }
        }


    }






    private void ShowFlyHit(Transform  transform)
    {
        Transform effTrans = Singleton<CreatObjManager>.Instance.CreatEff("Prefabs/Effects/flyhitEff");
        ParticleSystem eff = effTrans.GetComponent<ParticleSystem>();
        eff.transform.position = transform.position+new Vector3(0,0.8f,0);
        // Mirrors the effect against the enemy's facing through its z scale.
        eff.transform.localScale = new Vector3(1, 1, -1 * transform.localScale.z);
    }



    private void FlyHit(float flydis)
    {
        // Throws under a third of full range die in place without an arc.
        if (flydis < 0.3333F)
        {
            (Role as EnemyRoleN).Die(E_AniState.HitFly);
            PlayAni(E_AniState.Die);
            return;
        }

        int hitNum = PlayerRole.Instance.GetCurPower();
        // Full range while already at least m_DieDis away from the player also dies in place.
        if (flydis == 1 && Vector3.Distance(transform.position, PlayerRole.Instance.transform.position) >= (Role.GetRoleState(E_AniState.Die) as EnemyDie).m_DieDis[hitNum])
        {
            (Role as EnemyRoleN).Die(E_AniState.HitFly);
            PlayAni(E_AniState.Die);
            return;
        }

        PlayAni(E_AniState.HitFly1);
        // Distance is m_MaxFlyDis * power * flydis, e.g. 2 * 2 * 0.5 = 2 units, and the height
        // scales the same way.
        m_TargetPos = transform.position + (transform.localScale.z * -transform.forward) * m_MaxFlyDis * PlayerRole.Instance.GetCurPower() * flydis;
        HitFlyPos(transform.position, m_TargetPos,
            height: m_MaxFlyHightDis * PlayerRole.Instance.GetCurPower() * flydis, resolution: 30, m_FlyOffest);
        LastFlyHight = transform.position.y;
        // m_MaxFlySpeed goes in as the tween's duration; 10 is the path resolution.
        tr = transform.DOPath(m_Path, m_MaxFlySpeed, PathType.Linear, PathMode.Full3D, 10)
            .SetEase(m_AnimationCurve)
            .OnComplete(()=> {
                (Role as EnemyRoleN).Die(E_AniState.HitFly);
            });
    }

    void HitFlyPos(Vector3 startPos, Vector3 endPos, float height, int resolution, float offest)
    {
        // With offest 0.5 the control point is the midpoint raised by height.
        Vector3 center = (startPos + endPos) * offest + (Vector3.up * height);

        m_Path = new Vector3[resolution];

        for (int i = 0; i < resolution; ++i)
        {
            // Samples t from 1/resolution to 1, so the path skips the start point and ends exactly
            // on endPos.
            float t = (i + 1) / (float)resolution;
            m_Path[i]  = GetBezierPoint(t, startPos, center, endPos);
        }

    }


    public static Vector3 GetBezierPoint(float t, Vector3 start, Vector3 center, Vector3 end)
    {
        // With start and end at y 0 and the control point at height h, t = 0.5 gives 0.25, 0.5 and
        // 0.25 weights, so the apex is h/2.
        return (1 - t) * (1 - t) * start + 2 * t * (1 - t) * center + t * t * end;
    }


}
