/*
 * Root scene object that starts purchasing and ads and then shows screens by creating prefabs as
 * its own children. Other code opens a screen through the static PushViewController delegate,
 * which this object joins in Awake and leaves in OnDestroy. Each enum value maps to one serialized
 * prefab. It also tears down ads when the no-ads item is bought, or is found to be owned when the
 * app resumes.
 */
using System;
using Purchasing;
using UnityEngine;

namespace Controller
{
    public class NavigationController : MonoBehaviour
    {
        #region Serialize fields

        [SerializeField]
        private GameObject crossPromoFullscreenPrefab;
        [SerializeField]
        private AdsManager adsManager;
        [SerializeField]
        private GameObject gameControllerPrefab;

        [SerializeField]
        private GameObject uiControllerPrefab;

        [SerializeField]
        private GameObject heartControllerPrefab;

        [SerializeField]
        private GameObject characterControllerPrefab;
        #endregion

        #region Public variables

        public enum GAME_CONTROLLERS
        {
            GAME,
            MENU,
            HEART,
            CHARACTER,
            CROSS_PROMO_FULLSCREEN
        }

        /// <summary>
        /// Starts as a no-op, so calling it before Awake or after OnDestroy does nothing instead of
        /// throwing.
        /// </summary>
        public static Action<GAME_CONTROLLERS> PushViewController = ((GAME_CONTROLLERS x) => { });
        #endregion

        #region MonoBehaviorMethods

        private void Awake()
        {
            // The order matters: purchasing is subscribed and initialized before ads, and
            // adsManager.Init must come before ShowBanner because ShowBanner uses the instance
            // that Init stores. The menu is pushed last.
            UnityPluginsPurchase.OnProcessPurchase += OnProcessPurchase;
            UnityPluginsPurchase.Instance.InitializePurchasing();
            adsManager.Init();

            AdsManager.ShowBanner();

            PushViewController += pushViewController;
            pushViewController(GAME_CONTROLLERS.MENU);
        }


        private void OnDestroy()
        {
            UnityPluginsPurchase.OnProcessPurchase -= OnProcessPurchase;
            PushViewController -= pushViewController;
        }


        void OnApplicationPause(bool pause) // We use this method and not "OnApplicationFocus" because with OnApplicationFocus have a bug - UI elements in scene are being clicked when user return to app
        {
            if (!pause)
            {
                // On every resume, ads are torn down if the no-ads item is owned, which covers the
                // item becoming owned while the app was paused.
                if (AdsManager.NoAdsPurchased)
                {
                    AdsManager.DestroyAds();
                }
            }
        }
        #endregion
        #region Private methods
        private void pushViewController(GAME_CONTROLLERS gameControllerType)
        {
            GameObject viewControllerPrefab = getViewControllerPrefab(gameControllerType);
            if (viewControllerPrefab != null)
            {
                // NGUITools.AddChild creates the prefab under this object; an unassigned prefab or
                // an unknown value gives null, and nothing is added.
                NGUITools.AddChild(gameObject, viewControllerPrefab);
            }
        }

        private GameObject getViewControllerPrefab(GAME_CONTROLLERS gameControllerType)
        {
            switch (gameControllerType)
            {
                case GAME_CONTROLLERS.GAME:
                    return gameControllerPrefab;
                case GAME_CONTROLLERS.MENU:
                    return uiControllerPrefab;
                case GAME_CONTROLLERS.HEART:
                    return heartControllerPrefab;
                case GAME_CONTROLLERS.CHARACTER:
                    return characterControllerPrefab;
                case GAME_CONTROLLERS.CROSS_PROMO_FULLSCREEN:
                    return crossPromoFullscreenPrefab;
                default:
                    
                    return null;
            }
        }
        #endregion

        public static void DestroyController(GameObject go)
        {
            NGUITools.Destroy(go);
        }

        private void OnProcessPurchase(string productId, bool purchased)
        {
            // Only a successful no-ads purchase is acted on here; other products are ignored.
            if (productId.Equals(Constants.NO_ADS_TRADING_ITEM_ID) && purchased)
            {
                AdsManager.DestroyAds();
            }
        }
    }

}
