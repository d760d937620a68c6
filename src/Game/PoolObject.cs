using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Base of pooled objects. Dispose hides the object and hands it back to whoever Init'ed it.
    /// </summary>
    public class PoolObject : MonoBehaviour, ICollision
    {
        private Action<PoolObject> callback;

        public bool IsVisible { get; set; }

        public virtual void Init(Action<PoolObject> callback = null)
        {
            this.callback = callback;
            gameObject.SetActive(true);
        }

        public void Dispose()
        {
            gameObject.SetActive(false);
            if (callback != null)
                callback(this);
        }

        protected virtual void OnDisable()
        {
            IsVisible = false;
        }
    }
}
