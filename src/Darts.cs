/*
 * Drives one thrown dart. SetDir must come before StartMove, which picks a speed, faces the sprite
 * and builds the timers Update relies on. Each frame the dart moves and spins along x. While
 * incoming, it reaches a catch or damage outcome from the hero's state and facing. Once reflected
 * by SetCDart, it scans the Enemy layer and switches each living enemy to EnemyDartsDie. In either
 * phase it calls Destroy at 40 or more units from the hero.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Darts : MonoBehaviour
{
    /// <summary>
    /// StartMove draws the flight speed uniformly between MinSpeed and MaxSpeed, e.g. 12 to 20
    /// units per second with the defaults.
    /// </summary>
    [InspectorShow("最大移动速度")]
    public float MaxSpeed = 20;
    [InspectorShow("最小移动速度")]
    public float MinSpeed = 12;
    /// <summary>
    /// Length of the cooldown LostHp starts; meanwhile this dart cannot damage the hero or be
    /// caught by a ready block.
    /// </summary>
    [InspectorShow("掉血判定间隔")]
    public float HitTimer = 0.5f;

    /// <summary>
    /// Seconds a reflected dart halts: the pause timer's start callback clears m_IsStart and its
    /// completion sets it again.
    /// </summary>
    [InspectorShow("反击飞镖时 飞镖停止移动时间")]
    public float StopMoveOnHit = 0;

    /// <summary>
    /// Amount passed to UIManager.AddAngerKill on each reflect.
    /// </summary>
    [InspectorShow("接到飞镖时加的怒气")]
    public int Anger = 6;
    

    [InspectorShow("旋转速度")]
    public float RoateSpeed = 60f;

    [InspectorShow("反击飞镖蓝色手特效出现位置偏移量")]
    public Vector2 EffPosOffest = Vector2.zero;
    [InspectorShow("反击飞镖闪光特效出现位置偏移量")]
    public Vector2 FlashEffPosOffest = Vector2.zero;

    private float m_CurSpeed;
    private bool m_IsStart;
    private Timer m_DestoryEff = new Timer(2);
    /// <summary>
    /// 飞镖方向标记
    /// </summary>
    private bool m_isLeft;
    /// <summary>
    /// False while the dart flies at the hero; SetCDart sets it, after which Update only checks
    /// enemies.
    /// </summary>
    private bool m_IsAtkEnemy;
    private Timer m_HitTimer;
    private Timer m_StopMoveOnHitTimer;
    /// <summary>
    /// 设置方向
    /// </summary>
    /// <param name="isLeft">是否是向左移动</param>
    public void SetDir(bool isLeft)
    {
        m_isLeft = isLeft;
    }
    /// <summary>
    /// 开始移动
    /// </summary>
    public void StartMove()
    {
        m_IsStart = true;
        //获取一个移动速度
        m_CurSpeed = UnityEngine.Random.Range(MinSpeed, MaxSpeed);
        //根据方向 设置移动奇偶像及其大小
        transform.localScale = new Vector3((m_isLeft ? -1 : 1) * 5.5f, 5.5f, 5.5f);
        //创建判断击中的延时器
        m_HitTimer = new Timer(HitTimer);
        m_IsAtkEnemy = false;
        // A fresh pause timer per StartMove; while paused, Update only advances timers.
        m_StopMoveOnHitTimer = new Timer(StopMoveOnHit);
        m_StopMoveOnHitTimer.OnStart(() => { m_IsStart = false; });
        m_StopMoveOnHitTimer.OnComplete(() => { m_IsStart = true; });
        SoundManager.instance.PlaySoundAsPath("Sound/hero/dartWindSnd",true);
    }
    /// <summary>
    /// 飞镖销毁方法 会销毁自身 并减少场上飞镖的计数
    /// </summary>
    public void Destroy()
    {
        CreatObjManager.Instance.DestoryEff(transform);
        PropManager.Instance.RemoveDart();
        SoundManager.instance.RemoveAudio("dartWindSnd");

    }
    public void Update()
    {
        // The null checks cover frames before StartMove; timers advance first so a pause ending
        // this frame lets the dart move at once.
        m_StopMoveOnHitTimer?.Update();
        m_HitTimer?.Update();
        m_DestoryEff.Update();
        if (m_IsStart)
        {
            // With m_isLeft true the dart travels toward +x and is mirrored by a negative x scale;
            // the spin direction flips with it.
            transform.Translate((m_isLeft ? Vector3.right : Vector3.left) * Time.deltaTime * m_CurSpeed, Space.World);
            transform.Rotate(m_isLeft ? Vector3.back : Vector3.forward, RoateSpeed*Time.deltaTime, Space.World);
            if (m_IsAtkEnemy) //如果已经扔出去 则改为判定敌人是否接到飞镖
            {
                //创建检测敌人的AABB球 大小自己定义
                var colls = Physics.OverlapSphere(transform.position, 0.5f, LayerMask.GetMask("Enemy"));
                // OverlapSphere uses 3D physics with radius 0.5, the sphere OnDrawGizmos draws;
                // every collider found is expected to carry EnemyRoleN.
                foreach (var item in colls)
                {
                    var enemy = item.GetComponent<EnemyRoleN>();
                    //如果敌人还没有死亡 则被飞镖击杀
                    if (!enemy.IsDie() && enemy.GetCurState()!=E_AniState.EnemyDartsDie)
                    {
                        // Skipping enemies already in EnemyDartsDie keeps a dart overlapping one
                        // for several frames from repeating the state, effect and sound.
                        enemy.ChangeState(E_AniState.EnemyDartsDie);
                        var trans = CreatObjManager.Instance.CreatEff("Prefabs/Effects/ninjia_hit");
                        trans.transform.localScale = new Vector3(m_isLeft?-1:1, 1, 1);
                        trans.transform.position = transform.position;
                        trans.GetComponent<ParticleSystem>().Play();
                        SoundManager.instance.PlaySoundAsPath("Sound/ninjia/ninjia_atkHit",false);
                    }
                }
            }
            else
            {
                //如果没有扔出去 则判断英雄是否接到飞镖
                Vector3 rolePos = new Vector3(PlayerRole.Instance.transform.position.x, 0)+new Vector3(0,1,0);
                //计算英雄距离
                float dis = Vector3.Distance(transform.position, rolePos);

                //计算接飞镖距离 小于这个距离判定为接到 大于就是没接到
                var catchDis = 0.7f;
                // The catch point uses only the hero's x, at height 1 and z 0. Example: dart at
                // (3.5, 1, 0), hero x 3, distance 0.5 is within 0.7.
                if(dis <= catchDis)
                {
                    //如果飞镖在英雄左边
                    if(transform.position.x < PlayerRole.Instance.transform.position.x)
                    {
                        //如果英雄处于无敌状态 则创建反击飞镖 处于无敌状态条件：大招 格挡 架招成功时 闪光打击
                        if (PlayerRole.Instance.GetCurState() == E_AniState.Skill || PlayerRole.Instance.GetCurState() == E_AniState.Def
                            || PlayerRole.Instance.GetCurState() == E_AniState.Player_Dao_DefDone || PlayerRole.Instance.GetCurState() == E_AniState.AtkHeavy
                            || PlayerRole.Instance.GetCurState() == E_AniState.FakeAtk || PlayerRole.Instance.GetCurState() == E_AniState.Fire)
                        {
                            // Invulnerable states reflect the dart whatever the hero's facing or
                            // the hit cooldown; SetCDart then ends the incoming checks for this
                            // dart.
                            SetCDart();
                            UIManager.Instance.AddAngerKill(Anger);
                        }
                        else
                        {
                            //如果飞镖方向和英雄方向一致 则判定为接到飞镖
                            if (PlayerRole.Instance.GetDir() == -1 && !m_HitTimer.IsStart())
                            {
                                //如果处于主动格挡状态 刚刚格挡住飞镖  则判定为创建飞镖
                                if ((PlayerRole.Instance.GetCurState() == E_AniState.DefReady || PlayerRole.Instance.GetCurState()==E_AniState.Player_Dao_DefReady))
                                {
                                    // Only a hero facing the dart (direction -1 for a dart on the
                                    // left) and outside the hit cooldown can catch it with
                                    // DefReady or Player_Dao_DefReady.
                                    SetCDart();
                                    UIManager.Instance.AddAngerKill(Anger);
                                }
                                else
                                {
                                    //如果角色不是冲刺状态 或者没有接飞镖 并且角色没有死亡则掉血
                                    if (PlayerRole.Instance.GetCurState() != E_AniState.Dash
                                        && PlayerRole.Instance.GetCurState() != E_AniState.Player_Dao_Atk
                                        && !m_HitTimer.IsStart()
                                        && !PlayerRole.Instance.IsDie())
                                    {
                                        LostHp();
                                    }
                                }
                            }
                            else //如果飞镖方向和英雄方向不一致 则掉血
                            {
                                //如果角色不是冲刺状态 或者没有接飞镖 并且角色没有死亡则掉血
                                if (PlayerRole.Instance.GetCurState() != E_AniState.Dash
                                    && PlayerRole.Instance.GetCurState() != E_AniState.Player_Dao_Atk
                                    && !m_HitTimer.IsStart()
                                    && !PlayerRole.Instance.IsDie())
                                {
                                    // While the cooldown runs, the facing test fails and this
                                    // branch repeats the cooldown check, so damage comes at most
                                    // once per HitTimer seconds.
                                    LostHp();
                                }
                            }

                        }
                    }
                    else //飞镖在英雄右边 同左边逻辑一样
                    {
                        // A dart exactly at the hero's x lands here; this branch mirrors the left
                        // one with facing direction 1.
                        if (PlayerRole.Instance.GetCurState() == E_AniState.Skill || PlayerRole.Instance.GetCurState() == E_AniState.Def
                            || PlayerRole.Instance.GetCurState() == E_AniState.Player_Dao_DefDone || PlayerRole.Instance.GetCurState() == E_AniState.AtkHeavy
                            || PlayerRole.Instance.GetCurState() == E_AniState.FakeAtk || PlayerRole.Instance.GetCurState() == E_AniState.Fire)
                        {
                            SetCDart();
                            UIManager.Instance.AddAngerKill(Anger);
                        }
                        else
                        {
                            //如果飞镖方向和英雄方向一致 则判定为接到飞镖
                            if (PlayerRole.Instance.GetDir() == 1 && !m_HitTimer.IsStart())
                            {
                                //如果处于无敌状态 刚刚格挡住飞镖  则判定为创建飞镖
                                if ((PlayerRole.Instance.GetCurState() == E_AniState.DefReady || PlayerRole.Instance.GetCurState() == E_AniState.Player_Dao_DefReady))
                                {
                                    SetCDart();
                                    UIManager.Instance.AddAngerKill(Anger);
                                }
                                else //如果角色不是冲刺状态 或者没有接飞镖 并且角色没有死亡则掉血
                                {
                                    if (PlayerRole.Instance.GetCurState() != E_AniState.Dash
                                        && PlayerRole.Instance.GetCurState() != E_AniState.Player_Dao_Atk
                                        && !m_HitTimer.IsStart()
                                        && !PlayerRole.Instance.IsDie())
                                    {
                                        LostHp();
                                    }
                                }
                            }
                            else //如果飞镖方向和英雄方向不一致 则掉血
                            {
                                //如果角色不是冲刺状态 或者没有接飞镖 并且角色没有死亡则掉血
                                if (PlayerRole.Instance.GetCurState() != E_AniState.Dash
                                    && PlayerRole.Instance.GetCurState() != E_AniState.Player_Dao_Atk
                                    && !m_HitTimer.IsStart()
                                    && !PlayerRole.Instance.IsDie())
                                {
                                    LostHp();
                                }
                            }
                        }
                    }
                }

            }

            //如果飞镖超过指定距离则销毁
            if (Vector2.Distance(transform.position, PlayerRole.Instance.transform.position) >= 40f)
            {
                // Measured in x and y only; a reflected dart is also removed 40 units from the
                // hero.
                Destroy();
            }
        }
    }

    /// <summary>
    /// Damage goes through BuffManager, then HitTimer starts the cooldown that blocks further
    /// damage or ready-block catches from this dart.
    /// </summary>
    private void LostHp()
    {
        BuffManager.Instance.OnPlayerLostHp();
        m_HitTimer.Start();
        var trans = CreatObjManager.Instance.CreatEff("Prefabs/Effects/ninjia_hit");
        trans.transform.position = transform.position;
        trans.GetComponent<ParticleSystem>().Play();
        SoundManager.instance.PlaySoundAsPath("Sound/ninjia/ninjia_atkHit", false);
        ScoreManager.Instance.ResetValue(); //重置连击值
    }

    /// <summary>
    /// 将飞镖改为从角色向敌人的方向移动
    /// </summary>
    private void SetCDart()
    {
        // Flipping m_isLeft reverses travel and scale; the effects below then use the new
        // direction, so positive EffPosOffest.x lands on the side the dart now heads.
        m_IsAtkEnemy = true;
        m_isLeft = !m_isLeft;
        transform.localScale = new Vector3((m_isLeft ? -1 : 1) * 5.5f, 5.5f, 5.5f);
        var trans = CreatObjManager.Instance.CreatEff("Prefabs/Effects/Eff_Dart");
        // Example: hero at x 5, EffPosOffest (1, 2), dart now heading toward -x: the hand effect
        // goes to x 4, hero y plus 2, hero z minus 10.
        trans.transform.position = PlayerRole.Instance.transform.position + new Vector3(!m_isLeft ? -EffPosOffest.x : EffPosOffest.x, EffPosOffest.y,-10);
        trans.transform.localScale = new Vector3(!m_isLeft ? -1 : 1, 1, 1);
        trans.GetComponentInChildren<Animation>().Play();

        var flash = CreatObjManager.Instance.CreatEff("Prefabs/Effects/bling1");
        var flashAni = flash.GetComponentInChildren<Animation>();
        // The flash takes its x offset from FlashEffPosOffest but its y from EffPosOffest, and
        // sits one unit further along -z than the hand effect.
        flashAni.transform.position = PlayerRole.Instance.transform.position+new Vector3(!m_isLeft ? -FlashEffPosOffest.x : FlashEffPosOffest.x, EffPosOffest.y,-11);

        m_DestoryEff.Start();
        // Registers a callback that hands both effects to CreatObjManager when m_DestoryEff
        // completes.
        m_DestoryEff.OnComplete(() =>
        {
            CreatObjManager.Instance.DestoryEff(trans);
            CreatObjManager.Instance.DestoryEff(flash);
        });
        m_StopMoveOnHitTimer.Start();
        // Integer Random.Range excludes the maximum, so atkSound is 0 or 1 and picks hero_atk0 or
        // hero_atk1.
        var atkSound = UnityEngine.Random.Range(0, 2);
        SoundManager.instance.PlaySoundAsPath("Sound/hero/hero_atk" + atkSound, false);
        SoundManager.instance.PlaySoundAsPath("Sound/hero/dao_defDone3",false);
        ScoreManager.Instance.DefAddHit(E_AniState.Def);
        if (PlayerRole.Instance.GetCurState() == E_AniState.DefReady || PlayerRole.Instance.GetCurState() == E_AniState.Player_Dao_DefReady)
        {
            //如果是主动格挡状态 重置敌人格挡累计值计数
            ScoreManager.Instance.SetIsCanResetDefHit(false);
        }
    }

    private void OnDrawGizmos()
    {
        // Drawn at the 0.5 radius used for the enemy overlap test, in both phases.
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
