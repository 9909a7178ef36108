// Stand-in for PathologicalGames' SpawnPool: a behaviour whose object (the group) holds the copies of its prefabs.
// Spawn reuses a despawned copy or makes a new one; Despawn deactivates a copy and keeps it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        readonly Dictionary<string, PrefabPool> m_Prefabs = new Dictionary<string, PrefabPool>();

        /// <summary>When set, the pool outlives scene loads.</summary>
        public bool dontDestroyOnLoad
        {
            set { if (value) DontDestroyOnLoad(gameObject); }
        }

        public Transform group => transform;

        /// <summary>Adds the prefab's pool and preloads its copies: each is made (running its Awake/OnEnable), then
        /// put under the group and deactivated.</summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            m_Prefabs.Add(prefabPool.m_Prefab.name, prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform inst = Instantiate(prefabPool.m_Prefab);
                inst.SetParent(group);
                inst.gameObject.SetActive(false);
                prefabPool.m_Despawned.Add(inst);
            }
        }

        /// <summary>A copy of the named prefab at the origin, active, under the group.</summary>
        public Transform Spawn(string prefabName)
        {
            PrefabPool prefabPool = m_Prefabs[prefabName];
            Transform inst;
            if (prefabPool.m_Despawned.Count > 0)
            {
                inst = prefabPool.m_Despawned[0];
                prefabPool.m_Despawned.RemoveAt(0);
                inst.position = Vector3.zero;
                inst.rotation = Quaternion.identity;
                inst.gameObject.SetActive(true);
            }
            else
            {
                inst = Instantiate(prefabPool.m_Prefab, Vector3.zero, Quaternion.identity);
            }
            inst.SetParent(group);
            prefabPool.m_Spawned.Add(inst);
            return inst;
        }

        /// <summary>Deactivates a spawned copy and puts it back under the group; anything else is left alone.</summary>
        public void Despawn(Transform instance)
        {
            foreach (var prefabPool in m_Prefabs.Values)
            {
                if (prefabPool.m_Spawned.Remove(instance))
                {
                    instance.gameObject.SetActive(false);
                    instance.SetParent(group);
                    prefabPool.m_Despawned.Add(instance);
                    return;
                }
            }
        }

        public void DespawnAll()
        {
            foreach (var prefabPool in m_Prefabs.Values)
                foreach (var inst in prefabPool.m_Spawned.ToArray())
                    Despawn(inst);
        }
    }
}
