// Stand-in for PathologicalGames' SpawnPoolsDict (PoolManager.Pools): creates a spawn pool on its own game object.
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPoolsDict
    {
        /// <summary>A new pool on a new game object named "&lt;poolName&gt;Pool".</summary>
        public SpawnPool Create(string poolName)
        {
            return new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
        }
    }
}
