/*
 * Trigger zone that acts when an object with an ICollision component enters: it marks the object
 * visible or, if set up as a destroy zone, calls its Dispose. Objects without the component are
 * ignored.
 */
using UnityEngine;

namespace Game
{
    public class CollisionsDetector : MonoBehaviour
    {
        [SerializeField]
        private bool usedForDestroy;

        private void OnTriggerEnter2D(Collider2D collider)
        {
            var collisionController = collider.gameObject.GetComponent<ICollision>();
            if (collisionController != null)
            {
                if (!usedForDestroy)
                {
                    collisionController.IsVisible = true;
                }
                else
                    collisionController.Dispose();
            }
        }
    }
}
