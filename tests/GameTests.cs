/*
 * Tests for the gameplay pieces of the game screen: the player's tilt movement, the following
 * camera and its zoom, the collision triggers, pooled blocks and clouds, and the share text. Each
 * test builds the game objects it needs, loads them into Host, and drives frames with Host.Step or
 * Run. Results come from reading transforms, component fields and PlayerPrefs. Resets to starting
 * values are triggered through the shared GameController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controller;
using Game;
using Game.Blocks;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    /// <summary>
    /// Every test here starts from the start scene with the game screen pushed on top, so
    /// GameController.SharedInstance exists when a test calls GameOver or ResumeGame.
    /// </summary>
    public GameTests()
    {
        LoadStartScene();
        Push(NavigationController.GAME_CONTROLLERS.GAME);
    }

    [Fact]
    public void AccelerometerMovesByAccelerationTimeAndDeltaAndWrapsPastTheSafeArea()
    {
        var player = new GameObject("Player");
        player.AddComponent<UIWidget>().width = 100;
        AccelerometerTranslator translator = player.AddComponent<AccelerometerTranslator>();
        Host.Load(player);
        Input.acceleration = new Vector3(0.5f, 0f, 0f);

        // Translate is still off, so this step must leave x at 0 even though acceleration is set.
        Host.Step(0.02f);
        Assert.Equal(0f, player.transform.localPosition.x);
        translator.Translate = true;
        Host.Step(0.02f);
        // With Translate on, one 0.02 s step at acceleration 0.5 moves x to 0.03.
        Assert.Equal(0.03f, player.transform.localPosition.x, 5);
        // 820 / 2.2 is about 372.727, so one more 0.03 step from 372.72 reaches about 372.75, past
        // that edge, and x must wrap to about -372.727.
        player.transform.localPosition = new Vector3(372.72f, 0f, 0f);
        Host.Step(0.02f);
        Assert.Equal(-820 / 2.2f, player.transform.localPosition.x, 3);
    }

    [Fact]
    public void CameraFollowsUpToAboveThePlayerNeverDownAndGoesBackOnGameOver()
    {
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0f, 1f, 0f);
        GameCameraTranslatorToTarget follower = camera.AddComponent<GameCameraTranslatorToTarget>();
        Host.Load(camera);
        follower.Init();

        // The camera starts at y 1, and after five seconds toward a target at y 2 it settles near
        // 2.8, above the target rather than on it.
        follower.TranslateCameraToTarget(new Vector3(0f, 2f, 0f));
        Run(5);
        Assert.InRange(camera.transform.position.y, 2.79f, 2.8f);
        // A lower target must not pull the camera down; y stays where it was.
        follower.TranslateCameraToTarget(new Vector3());
        Run(1);
        Assert.InRange(camera.transform.position.y, 2.79f, 2.8f);
        // GameOver has to bring the camera back to its starting y of 1 at once, with no frames
        // run.
        GameController.SharedInstance.GameOver();
        Assert.Equal(1f, camera.transform.position.y);
    }

    [Fact]
    public void ZoomOutGrowsUntilTheWholeTargetIsInViewAndIsUndoneOnResumeAndGameOver()
    {
        var cameraObject = new GameObject("Camera");
        Camera camera = cameraObject.AddComponent<Camera>();
        GameCameraTweener tweener = cameraObject.AddComponent<GameCameraTweener>().Set("camera", camera);
        Host.Load(cameraObject);
        // A widget 2 wide and 4 high at y 5 is the target that has to fit in view.
        var target = new GameObject("Target").AddComponent<UIWidget>();
        target.width = 2;
        target.height = 4;
        target.transform.position = new Vector3(0f, 5f, 0f);
        tweener.Init(target);

        tweener.ScaleCamera = true;
        Run(1);
        // A second of zooming grows orthographicSize from 5 to between 6.7 and 7.1.
        Assert.InRange(camera.orthographicSize, 6.7f, 7.1f);
        // ResumeGame puts the size straight back to 5 with no frames run; the second round checks
        // that GameOver does the same.
        GameController.SharedInstance.ResumeGame();
        Assert.Equal(5f, camera.orthographicSize);
        tweener.ScaleCamera = true;
        Run(1);
        GameController.SharedInstance.GameOver();
        Assert.Equal(5f, camera.orthographicSize);
    }

    [Fact]
    public void DetectorMarksAnEnteringObjectVisibleOrDisposesIt()
    {
        Block block = NewBlock();
        PoolObject handedBack = null;
        // The callback records which pool object the block hands back when it is disposed.
        block.Init(poolObject => handedBack = poolObject);
        var marker = new GameObject("Marker");
        // A detector with default settings only marks the object visible; the one with
        // usedForDestroy set disposes it instead.
        marker.AddComponent<CollisionsDetector>();
        var destroyer = new GameObject("Destroyer");
        destroyer.AddComponent<CollisionsDetector>().Set("usedForDestroy", true);

        marker.SendMessage("OnTriggerEnter2D", block.GetComponent<Collider2D>());
        Assert.True(block.IsVisible);
        destroyer.SendMessage("OnTriggerEnter2D", block.GetComponent<Collider2D>());
        Assert.Same(block, handedBack);
        Assert.False(block.gameObject.activeSelf);
        Assert.False(block.IsVisible);
    }

    [Fact]
    public void PooledBlockGetsAPlatformSpriteAndIsNeverReusedAsUsed()
    {
        Block block = NewBlock();
        Action<PoolObject> reuse = null;
        // The callback re-initialises whatever is handed back, as a pool reusing the object would,
        // so after Dispose the block should be active again.
        reuse = poolObject => poolObject.Init(reuse);
        block.Init(reuse);

        block.boxUsedByplayer = true;
        block.Dispose();
        Assert.True(block.gameObject.activeSelf);
        Assert.False(block.boxUsedByplayer);
        Assert.Contains(block.GetComponent<UISprite>().spriteName, new[] { "Platform_01", "Platform_02" });
    }

    [Fact]
    public void CloudsTakeTurnsInsideThePanelRiseAndADisposedOneComesBackOnTop()
    {
        var prefab = new GameObject("Cloud");
        UISprite sprite = prefab.AddComponent<UISprite>();
        sprite.width = 200;
        sprite.height = 100;
        prefab.AddComponent<Cloud>()
            .Set("cloudSprite", sprite)
            .Set("tweenScale", prefab.AddComponent<TweenScale>())
            .Set("tweenRotation", prefab.AddComponent<TweenRotation>());
        var spawner = new GameObject("Clouds");
        spawner.AddComponent<CloudsSpawner>().Set("prefab", sprite).Set("spawnCount", 4);
        Host.Load(spawner);

        Host.Step(0.5f);
        Host.Step(0.5f);
        // After two half-second steps, the first four children of the spawner are the spawned
        // clouds.
        Vector3[] positions = Enumerable.Range(0, 4).Select(i => spawner.transform.GetChild(i).localPosition).ToArray();
        for (int i = 1; i < 4; i++)
        {
            Assert.InRange(positions[i].x, -260f, 260f);
            // Neighbouring clouds differ in x by at least 200, the sprite width, and each sits 200
            // to 400 above the previous one.
            Assert.True(Math.Abs(positions[i].x - positions[i - 1].x) >= 200f);
            Assert.InRange(positions[i].y - positions[i - 1].y, 200f, 400f);
        }
        var first = spawner.transform.GetChild(0).GetComponent<Cloud>();
        // Half a second after spawning, the scale tween is halfway through.
        Assert.Equal(0.5f, first.GetComponent<TweenScale>().tweenFactor);
        first.Dispose();
        // Dispose sends the cloud back above the highest cloud, with a new sprite and its rotation
        // tween restarted at 0.
        Assert.True(first.transform.localPosition.y > positions[3].y);
        Assert.Contains(first.GetComponent<UISprite>().spriteName, new[] { "Cloud_01", "Cloud_02" });
        Assert.Equal(0f, first.GetComponent<TweenRotation>().tweenFactor);
    }

    [Fact]
    public void ShareTextCarriesTheHighScoreAndProductNameAndJumpIsOneOfThree()
    {
        // SHARE_TEXT reads the "HighScores" pref each time, so it says 0 before the pref is set
        // and 1234 after.
        Assert.StartsWith("I got 0 points in " + Application.productName + "!", Constants.SHARE_TEXT);
        PlayerPrefs.SetInt("HighScores", 1234);
        Assert.StartsWith("I got 1234 points in ", Constants.SHARE_TEXT);
        var names = new HashSet<string>();
        // A hundred reads are expected to hit all three jump names, and no others.
        for (int i = 0; i < 100; i++)
            names.Add(Constants.JUMP_PLAYER_ANIMATION_NAME);
        Assert.Equal(new[] { "Jump_animation_01", "Jump_animation_02", "Jump_animation_03" }, names.OrderBy(name => name));
    }

    private static Block NewBlock()
    {
        var go = new GameObject("Block");
        // The collider is what the tests send to OnTriggerEnter2D.
        go.AddComponent<Collider2D>();
        Block block = go.AddComponent<Block>().Set("blockSprite", go.AddComponent<UISprite>());
        Host.Load(go);
        return block;
    }
}
