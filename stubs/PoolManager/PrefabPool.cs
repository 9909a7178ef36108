// Stand-in for PathologicalGames' PrefabPool: the settings and the spawned / despawned copies of one prefab.
// Despawned copies are never culled here (the game turns culling off).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        internal readonly Transform m_Prefab;
        internal readonly List<Transform> m_Spawned = new List<Transform>();
        internal readonly List<Transform> m_Despawned = new List<Transform>();

        public int preloadAmount = 1;
        public bool cullDespawned = false;
        public int cullAbove = 50;

        public PrefabPool(Transform prefab)
        {
            m_Prefab = prefab;
        }
    }
}
