/*
 * Pooled platform that, each time it is set up, clears its player-used flag and picks a random
 * sprite before running the base PoolObject setup.
 */
using System;
using Game;
using UnityEngine;

namespace Game.Blocks
{
    public class Block : PoolObject
    {
        [SerializeField]
        private UISprite blockSprite;

        private float blockSpeedDelta = Constants.DEFAILT_BLOCK_SPEED_DELTA;

        public bool boxUsedByplayer { get; set; }

        #region Init
        public override void Init(Action<PoolObject> callBackToExecute = null)
        {
            boxUsedByplayer = false;
            changeBlockTexture();
            base.Init(callBackToExecute);
        }

        private void changeBlockTexture()
        {
            // Integer Range(1, 3) gives 1 or 2, so the sprite is Platform_01 or Platform_02.
            blockSprite.spriteName = "Platform_0" + UnityEngine.Random.Range(1, 3);
        }
        #endregion

        protected override void OnDisable()
        {
            base.OnDisable();
            // Also cleared on disable, so a block returned to the pool does not keep the flag.
            boxUsedByplayer = false;
        }
    }
}
