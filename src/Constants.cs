/*
 * Central store of gameplay numbers, ad and store identifiers, object tags and display text used
 * across the game. Most values are compile-time constants. The properties run on each read, so
 * SHARE_TEXT shows the current saved high score and the jump animation name is picked at random
 * every time.
 */
using UnityEngine;

public static class Constants
{
    public const int SCORES_FOR_SAW_SPAWN = 700;
    public const int SPAWN_BLOCKS_COUNT = 15;
    public const string CROSS_PROMO_URL = "https://play.google.com/store/apps/details?id=com.example.crosspromo";
    public const float NO_ADS_COST = 0.99f;
    public const string NO_ADS_TRADING_ITEM_ID = "item.noads";
    public const float START_VERTICAL_CLOUD_SPAWN_POSITION = 1397F;

    public static string ADMOB_BANNER_AD_UNIT_ID
    {
        get
        {
            return "YOUR_ADMOB_BANNER_AD_UNIT_ID";
        }
    }

    public static string ADMOB_FULLSCREEN_AD_UNIT_ID
    {
        get { return "YOUR_ADMOB_FULLSCREEN_AD_UNIT_ID";}
    }

    public static string ADMOB_REWARDEDVIDEO_AD_UNIT_ID
    {
        get { return "YOUR_ADMOB_REWARDEDVIDEO_AD_UNIT_ID"; }
    }

    public static string SHARE_TEXT
    {
        // Slot {0} takes the saved high score and slot {1} the product name, and the store link is
        // added after the line break.
        get {return string.Format("I got {0} points in {1}! Try to get the highest score and beat my record! \n" + Constants.PLATFORM_URL,
                                    Game.HighScoresStorage.SavedHighScores, Application.productName); }
    }

    public static string PLATFORM_URL
    {
        get { return "https://play.google.com/store/apps/details?id=com.example.game"; }
    }

    #region WebBasedAds

    /// <summary>
    /// AdsManager.Init uses this and the slot id below to create the web-based banner server.
    /// </summary>
    public const string WEB_BASED_SERVER_URL = "http://203.0.113.10:8080/ad-server/android";
    public const string WEB_BASED_SERVER_SLOT_ID = "stickman";

    #endregion

    public const float TIMER_COUNTDOWN_VALUE = 3f;
    public const string TIMER_TEXT = "GO !";
    public const float START_SPAWN_BLOCK_VERTICAL_POSITION = -876;
    public const string PLAYER_TAG = "Hero";
    public const string SAW_TAG = "Saw";
    public const string BLOCK_TAG = "Block";
    public const float DEFAILT_BLOCK_SPEED_DELTA = 1.5f;
    public const int MAIN_CHARACTER_JUMP_SPEED = 150;
    public const int PLAYER_START_GAME_JUMP_SPEED = 190;


    //Animations
    public static string JUMP_PLAYER_ANIMATION_NAME
    {
        // Integer Range(1, 4) gives 1, 2 or 3, so the result is one of Jump_animation_01 to
        // Jump_animation_03.
        get { return string.Format("Jump_animation_0{0}", UnityEngine.Random.Range(1, 4)); }
    }

    public const string SCORES_LINES_TEXT = "you beat your previous top score: ";

}
