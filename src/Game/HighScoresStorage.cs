using UnityEngine;

namespace Game
{
    public static class HighScoresStorage
    {
        private const string HIGH_SCORES_KEY = "HighScores";

        /// <summary>
        /// The best score saved, 0 when none is.
        /// </summary>
        public static int SavedHighScores
        {
            get { return PlayerPrefs.GetInt(HIGH_SCORES_KEY, 0); }
        }
    }
}
