/*
 * Places each new background cloud on the other side of centre from the previous one and a random
 * distance higher. The running position lives in the inherited cashedBlockPosition, which this
 * getter both reads and advances, so every read of objectsPosition moves the next spawn point.
 */
using System;
using Game.Blocks;
using Game.Spawner;
using UnityEngine;

namespace Game
{
    public class CloudsSpawner : Game.Spawner.ObjectSpawner
    {
        #region ObjectSpawner implemantation 

        protected override Vector2 startSpawnPosition
        {
            get
            {
                return Vector2.zero;
            }
        }

        protected override Vector2 objectsPosition
        {
            get
            {
                var position = Vector2.zero;
                float cloudWidth = Prefab.width;
                float rootPanelWidth = GameController.SharedInstance.RootPanel.width;
                // This is the free width on each side of centre; for example, a 720 panel and a
                // 200 cloud give 260, so x stays within -260 to 260.
                float halfFreeWidth = (rootPanelWidth - cloudWidth) / 2;
                if (cashedBlockPosition.x > 0)
                {
                    // When the previous cloud is right of centre, the new x lies at least one
                    // cloud width to its left; for example, a previous x of 100 gives Range(-260,
                    // -100).
                    cashedBlockPosition.x = UnityEngine.Random.Range(-halfFreeWidth, cashedBlockPosition.x - cloudWidth);
                }
                else if (cashedBlockPosition.x < 0)
                {
                    cashedBlockPosition.x = UnityEngine.Random.Range(cashedBlockPosition.x + cloudWidth, halfFreeWidth);
                }
                else
                {
                    cashedBlockPosition.x = UnityEngine.Random.Range(-halfFreeWidth, halfFreeWidth);
                }
                position = cashedBlockPosition;
                // The point rises by one cloud height plus a random one to three heights, so
                // spacing is 2 to 4 heights. The returned position is the one taken before this
                // step.
                cashedBlockPosition.y += Prefab.height + UnityEngine.Random.RandomRange(Prefab.height, Prefab.height * 3);
                return position;
            }
        }

        #endregion
    }
}
