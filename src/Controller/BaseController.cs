/*
 * Base for UI controllers that turns Unity's Awake and OnDestroy into overridable Init and Dispose
 * hooks and passes the Escape key, which is the Android back button, to OnBackPressed.
 */
using Ads;
using Purchasing;
using UnityEngine;

namespace Controller
{
    public class BaseController : MonoBehaviour
    {
        #region MonoBehaviorMethods

        private void Awake()
        {
            Init();
        }

        protected virtual void Init() // Override this to make "Awake" in UIBehaviour
        {

        }

        protected virtual void Dispose()
        {

        }

        private void OnDestroy()
        {
            Dispose();
        }

        protected virtual void OnBackPressed()
        {
        }

        public void destroyController()
        {
            NavigationController.DestroyController(gameObject);
        }

        /// <summary>
        /// Subclasses that override Update must call base.Update, or back presses stop reaching
        /// OnBackPressed.
        /// </summary>
        public virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                OnBackPressed();
        }

        #endregion
    }
}
