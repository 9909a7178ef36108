/*
 * Spawns enemies and effects from two PoolManager pools that are created on first use and not kept
 * across scene loads. Each name is loaded from Resources and registered as a prefab pool once,
 * after which spawns reuse pooled instances and the despawn calls hand them back.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class CreatObjManager : Singleton<CreatObjManager>
{
    private SpawnPool m_EnemyPool;
    private Dictionary<string, Transform> m_EnemyName;

    private SpawnPool m_EffPool;
    private Dictionary<string, Transform> m_EffName;
    private List<Transform> m_Soul = new List<Transform>();

    public CreatObjManager()
    {
        m_EnemyName = new Dictionary<string, Transform>();
        m_EffName = new Dictionary<string, Transform>();
    }

    /// <summary>
    /// The first request for a name loads that Resources prefab and registers it; later requests go
    /// straight to Spawn.
    /// </summary>
    public EnemyRoleN CreatEnemy(string enemyName)
    {
        if (m_EnemyPool == null)
        {
            m_EnemyPool = PoolManager.Pools.Create("Enemy");
            m_EnemyPool.dontDestroyOnLoad = false;
            m_EnemyPool.group.parent = null;
            m_EnemyPool.group.localPosition = Vector3.zero;
        }

        if (!m_EnemyName.ContainsKey(enemyName))
        {
            Transform creatObj = Resources.Load<Transform>(enemyName);
            var pool = new PrefabPool(creatObj.transform);
            // One instance is preloaded; with cullDespawned false the cullAbove limit of 10 is not
            // enforced, so idle instances stay pooled.
            pool.preloadAmount = 1;
            pool.cullDespawned = false;
            pool.cullAbove = 10;
            m_EnemyPool.CreatePrefabPool(pool);
            m_EnemyName.Add(enemyName, creatObj.transform);
        }

        return m_EnemyPool.Spawn(enemyName).GetComponent<EnemyRoleN>();
    }

    /// <summary>
    /// CreatEnemy must have run first, since the pool is created there.
    /// </summary>
    public void DestoryEnemy(Transform enemy)
    {
        m_EnemyPool.Despawn(enemy);
    }

    public void DestoryAllEnemy()
    {
        if (m_EnemyPool != null)
        {
            m_EnemyPool.DespawnAll();
        }
    }


    public Transform CreatEff(string effName)
    {
        if (m_EffPool == null)
        {
            m_EffPool = PoolManager.Pools.Create("EffPool");
            m_EffPool.dontDestroyOnLoad = false;
            m_EffPool.group.parent = null;
            m_EffPool.group.localPosition = Vector3.zero;
        }

        if (!m_EffName.ContainsKey(effName))
        {
            Transform creatObj = Resources.Load<Transform>(effName);
            var pool = new PrefabPool(creatObj.transform);
            pool.preloadAmount = 1;
            pool.cullDespawned = false;
            pool.cullAbove = 10;
            m_EffPool.CreatePrefabPool(pool);
            m_EffName.Add(effName, creatObj.transform);
        }

        // Spawns by the loaded prefab's object name, the name its prefab pool is registered under.
        return m_EffPool.Spawn(m_EffName[effName].transform.name);
    }

    public void DestoryEff(Transform eff)
    {
        m_EffPool.Despawn(eff);
    }

    public void DestoryAllEff()
    {
        if (m_EffPool != null)
        {
            m_EffPool.DespawnAll();
        }
    }

    public void SoulListAdd(Transform trans)
    {
        m_Soul.Add(trans);
    }

    public void DestroyAllSoul()
    {
    }
}
