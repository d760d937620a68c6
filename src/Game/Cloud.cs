/*
 * Pooled background cloud that, on every setup, picks a random sprite and restarts its scale and
 * rotation tweens before the base PoolObject setup runs. Its sprite is also exposed as a UIWidget.
 */
using System;
using Game;
using UnityEngine;

namespace Game
{
    public class Cloud : PoolObject
    {
        [SerializeField]
        private UISprite cloudSprite;

        [SerializeField]
        private TweenScale tweenScale;

        [SerializeField]
        private TweenRotation tweenRotation;

        public UIWidget Widget
        {
            get { return cloudSprite; }
        }


        #region Overriden methods
        public override void Init(Action<PoolObject> callback = null)
        {
            changeCloudSprite();
            playScaleTween();
            playRotTween();
            base.Init(callback);
        }
        #endregion
        #region Cloud Methods
        private void playScaleTween()
        {
            // Resetting the factor to 0 makes a reused cloud play the tween from its start instead
            // of staying at its end state.
            tweenScale.tweenFactor = 0f;
            tweenScale.PlayForward();
        }

        private void playRotTween()
        {
            tweenRotation.tweenFactor = 0f;
            tweenRotation.PlayForward();
        }

        private void changeCloudSprite()
        {
            cloudSprite.spriteName = cloudSpriteName;
        }

        private string cloudSpriteName
        {
            get
            {
                // Range(1, 3) gives 1 or 2, so Cloud_01 or Cloud_02.
                return "Cloud_0" + UnityEngine.Random.Range(1, 3);
            }
        }
        #endregion
    }
}
