/*
 * Eases the camera upward to follow the player. TranslateCameraToTarget sets a target height, and
 * Update moves toward it each frame until the camera is no longer below it. Init must be called
 * first, because it caches the transform and start position and subscribes to game over, which
 * snaps the camera back to the start.
 */
using UnityEngine;

namespace Game
{
    public class GameCameraTranslatorToTarget : MonoBehaviour
    {
        private Transform mainCamCashedTransform;
        private float targetPosition;
        private bool _translateCamera;
        private Vector2 startCameraPosition = Vector2.zero;

        private const float cameraOffset = 0.8f;
        private const float speed = 8f;

        #region MonoBehaviourMethods
        public void Init()
        {
            GameController.OnGameOver += Reset;
            mainCamCashedTransform = transform;
            startCameraPosition = mainCamCashedTransform.position;
        }

        private void OnDestroy()
        {
            GameController.OnGameOver -= Reset;
            mainCamCashedTransform = null;
        }

        public void TranslateCameraToTarget(Vector3 targetPlayerPosition)
        {
            targetPosition = targetPlayerPosition.y + cameraOffset;
            _translateCamera = true;
        }

        private void Update()
        {
            tweenGameCameraToTarget();
        }

        #endregion

        private void tweenGameCameraToTarget()
        {
            if (!_translateCamera)
                return;

            // The camera only moves upward; a target at or below the current height just stops the
            // movement.
            if (mainCamCashedTransform.position.y < targetPosition)
            {
                // Lerps toward (0, target) with factor deltaTime × 8, which covers about 0.13 of
                // the remaining gap per frame at 60 fps, so the camera slows as it nears the
                // target.
                mainCamCashedTransform.position = Vector2.Lerp(mainCamCashedTransform.position,
                    Vector2.up * targetPosition, Time.deltaTime * speed);
            }
            else
                _translateCamera = false;
        }

        private void Reset()
        {
            _translateCamera = false;
            mainCamCashedTransform.position = startCameraPosition;
        }
    }

}
