using UnityEngine;

namespace Game.Spawner
{
    /// <summary>
    /// Puts spawnCount copies of the prefab under itself, each at the next objectsPosition. A copy
    /// that is handed back goes to the next objectsPosition and is Init'ed again.
    /// </summary>
    public abstract class ObjectSpawner : MonoBehaviour
    {
        [SerializeField]
        private UIWidget prefab;

        [SerializeField]
        private int spawnCount;

        protected Vector2 cashedBlockPosition;

        public UIWidget Prefab
        {
            get { return prefab; }
        }

        protected abstract Vector2 startSpawnPosition { get; }

        protected abstract Vector2 objectsPosition { get; }

        private void Start()
        {
            cashedBlockPosition = startSpawnPosition;
            for (int i = 0; i < spawnCount; i++)
                respawn(NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<PoolObject>());
        }

        private void respawn(PoolObject poolObject)
        {
            poolObject.transform.localPosition = objectsPosition;
            poolObject.Init(respawn);
        }
    }
}
