// Stand-in for PathologicalGames' PoolManager class: PoolManager.Pools, where the game creates its spawn pools.
namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}
