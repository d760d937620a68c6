/*
 * Game screen controller that publishes itself through the static SharedInstance between Init and
 * Dispose, and turns GameOver and ResumeGame calls into static events. Listeners subscribe to
 * these events without needing an instance, and a call with no listener does nothing.
 */
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The GAME screen.
    /// </summary>
    public class GameController : Controller.BaseController
    {
        [SerializeField]
        private UIPanel rootPanel;

        private static GameController sharedInstance;

        public static event Action OnGameOver;
        public static event Action OnResumeGame;

        public static GameController SharedInstance
        {
            get { return sharedInstance; }
        }

        public UIPanel RootPanel
        {
            get { return rootPanel; }
        }

        protected override void Init()
        {
            sharedInstance = this;
        }

        protected override void Dispose()
        {
            // SharedInstance stays null after this until some instance runs Init again.
            sharedInstance = null;
        }

        public void GameOver()
        {
            if (OnGameOver != null)
                OnGameOver();
        }

        public void ResumeGame()
        {
            if (OnResumeGame != null)
                OnResumeGame();
        }
    }
}
