// Replaces the PoolManager plugin (PathologicalGames) with a small working pool: scene pools
// register under their names, and spawned instances are kept for reuse when despawned.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<Transform> prefabs = new List<Transform>();
        [System.NonSerialized] readonly List<(string prefab, Transform instance)> spawned = new List<(string, Transform)>();

        void Awake() => PoolManager.Pools[poolName] = this;

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out var p) && p == this) PoolManager.Pools.Remove(poolName);
        }

        /// <summary>Reuses a despawned instance of the prefab, or makes one under the pool, and activates it.</summary>
        public Transform Spawn(string prefabName)
        {
            var instance = spawned.FirstOrDefault(s => s.prefab == prefabName && s.instance && !s.instance.gameObject.activeSelf).instance;
            if (instance == null)
            {
                instance = Instantiate(prefabs.First(p => p.name == prefabName), transform);
                spawned.Add((prefabName, instance));
            }
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance) => instance.gameObject.SetActive(false);
    }
}
