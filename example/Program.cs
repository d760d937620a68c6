// Does Unity's part: builds the objects that the start scene holds, sets their serialized fields as
// the scene does, loads it and steps frames at 60 fps for a little over a minute.
using System;
using System.Net;
using System.Net.Http;
using Controller;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var adServer = new WebAdServer(Constants.WEB_BASED_SERVER_SLOT_ID, "<img src=\"banner_320x50.png\">");
        HttpClient.DefaultProxy = new WebProxy(adServer.Address);

        GameObject root = StartScene();
        Host.Load(root);
        for (int frame = 0; frame < 61 * 60; frame++)
            Host.Step(1f / 60f);

        Console.WriteLine("Screens under " + root.name + ":");
        for (int i = 0; i < root.transform.childCount; i++)
            Console.WriteLine("  " + root.transform.GetChild(i).gameObject.name);
    }

    /// <summary>
    /// The start scene's root with its screen prefabs, not yet loaded.
    /// </summary>
    public static GameObject StartScene()
    {
        var root = new GameObject("UI Root");
        AdsManager adsManager = root.AddComponent<AdsManager>();

        var crossPromo = new GameObject("CrossPromoFullscreen");
        var btnClose = new GameObject("BtnClose");
        btnClose.transform.parent = crossPromo.transform;
        var banner = new GameObject("Banner");
        banner.transform.parent = crossPromo.transform;
        crossPromo.AddComponent<CrossPromoController>()
            .Set("btnClose", btnClose)
            .Set("banner", banner.AddComponent<UITexture>());

        var game = new GameObject("GameController");
        UIPanel rootPanel = game.AddComponent<UIPanel>();
        rootPanel.width = 720;
        game.AddComponent<Game.GameController>().Set("rootPanel", rootPanel);

        root.AddComponent<NavigationController>()
            .Set("adsManager", adsManager)
            .Set("crossPromoFullscreenPrefab", crossPromo)
            .Set("gameControllerPrefab", game)
            .Set("uiControllerPrefab", new GameObject("MenuController"))
            .Set("heartControllerPrefab", new GameObject("HeartController"))
            .Set("characterControllerPrefab", new GameObject("CharacterController"));
        return root;
    }
}
