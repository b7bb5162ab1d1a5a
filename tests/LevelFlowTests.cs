/*
 * Plays short level scenarios with a real player and checks pickups, exits, deaths, scene changes
 * and the ad screens. Outcomes are read from static counters on Controller2D, Exit and
 * BusterBunny, from the saved game returned by Save(), and from the active scene name. GameTest
 * restores that static state before each test. The helpers build the ground, hold keys for a set
 * time and step frames, so most tests are a layout followed by timed runs.
 */
using System;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelFlowTests : GameTest
{
    static PlayerManager Level(float y = 1)
    {
        // The 60-wide ground centred at x = 10 spans x = -20 to 40 with its top at y = 0, and the
        // player starts at x = 0.
        LevelScene.Box("Ground", 10, -0.5f, 60, 1);
        return LevelScene.Players(0, y);
    }

    static void Walk(float seconds, KeyCode key = KeyCode.RightArrow)
    {
        Host.Press(key);
        Host.Run(seconds);
        // The key is released afterwards so later steps start with no input held.
        Host.Release(key);
    }

    static void Until(Func<bool> done)
    {
        // Steps at most 600 frames and returns whether or not done became true; the assertions
        // after each call are what fail if it never does.
        for (int i = 0; i < 600 && !done(); i++)
        {
            Host.Frame();
        }
    }

    static PlayerManager Spikes()
    {
        // The 0.5 box at (1.5, 0.25) rests on the ground top 1.5 units right of the player, so
        // walking right runs into it.
        LevelScene.Box("Spikes", 1.5f, 0.25f, 0.5f, 0.5f, "DeadlyObject", "Default");
        return Level();
    }

    static void Cleared(Action<Exit> kind)
    {
        // The exit is 2 units right. After 0.5 s, kind adjusts the exit or the static counters,
        // and then 1.5 s of walking right reaches the exit, which must set levelCleared.
        Level();
        LevelScene.DeathManager();
        Exit exit = LevelScene.Pickup<Exit>(2, 0.5f);
        Host.Run(0.5f);
        kind(exit);
        Walk(1.5f);
        Assert.True(Exit.levelCleared);
    }

    [Fact]
    public void CarrotAddsACarrotAndTenPoints()
    {
        Level();
        Carrot carrot = LevelScene.Pickup<Carrot>(1.5f, 0.5f);
        Host.Run(0.5f);
        // Walking right for a second passes the carrot at x = 1.5, giving one carrot and 10
        // points, and the pickup's sprite and collider are turned off.
        Walk(1);
        Assert.Equal((1, 10), (Controller2D.carrotCount, Controller2D.score));
        Assert.False(carrot.GetComponent<SpriteRenderer>().enabled || carrot.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void HeartBobsArmsAfterASecondAndAddsALife()
    {
        Level();
        Host.Run(0.5f);
        Heart heart = LevelScene.Pickup<Heart>(0, 0.5f);
        heart.gameObject.AddComponent<Rigidbody2D>();
        // The heart is placed on the player with a body. For the first 0.9 s it bobs above y = 0.6
        // and the lives stay 3; only by 1.1 s is the life added and the sprite hidden.
        Host.Run(0.9f);
        Assert.True(heart.transform.position.y > 0.6f);
        Assert.Equal(3, Controller2D.lifeCount);
        Host.Run(0.2f);
        Assert.Equal(4, Controller2D.lifeCount);
        Assert.False(heart.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void KeysCountOnceOpenTheDoorAndReset()
    {
        // keyNo 4 on the SaveManager is the starting count. Walking over the key and back gives 5,
        // not 6, so a key counts once, and that fifth key activates the door; a KeyResetter then
        // sets the saved count to 0 within a frame.
        Level().GetComponent<SaveManager>().keyNo = 4;
        LevelScene.Pickup<Key>(1.5f, 0.5f).tag = "Key";
        KeyDoor keyDoor = new GameObject("KeyDoor", typeof(KeyDoor)).GetComponent<KeyDoor>();
        keyDoor.door = new GameObject("Door");
        Host.Run(0.5f);
        Assert.False(keyDoor.door.activeSelf);
        Walk(1);
        Walk(1, KeyCode.LeftArrow);
        Assert.Equal(5, Controller2D.keyNo);
        Assert.True(keyDoor.door.activeSelf);

        new GameObject("KeyResetter", typeof(KeyResetter));
        Host.Frame();
        Assert.Equal(0, Save().keyNo);
    }

    [Fact]
    public void ExitSavesProgressAndDeathManagerLoadsTheNextLevel()
    {
        Cleared(exit =>
        {
            Controller2D.carrotCount = 7;
            Controller2D.score = 70;
            Controller2D.lifeCount = 4;
        });
        Assert.Equal((7, 4, 70), (Save().carrotCount, Save().lifeCount, Save().score));
        // Four seconds after the clear, the scene is SceneLoader and the save points at stage 1,
        // level 2.
        Host.Run(4);
        Assert.Equal("SceneLoader", Scene());
        Assert.Equal((1, 2), (Save().stageNo, Save().levelNo));
    }

    [Fact]
    public void KeyExitSavesTheKeys()
    {
        Cleared(exit =>
        {
            exit.key = true;
            Controller2D.keyNo = 2;
        });
        Assert.Equal(2, Save().keyNo);
    }

    [Fact]
    public void KeyDoorExitSavesStageFiveAndLoadsSceneLoader()
    {
        Cleared(exit => exit.keyDoor = true);
        Host.Run(4);
        Assert.Equal("SceneLoader", Scene());
        Assert.Equal((5, 1), (Save().stageNo, Save().levelNo));
    }

    [Fact]
    public void BossKeyIsTakenFallingAndLeadsToTheNextStage()
    {
        Level();
        LevelScene.DeathManager();
        Host.Run(0.5f);
        // The boss key is an Exit with a body, a 0.5 collider and a 2 × 2 trigger child at its
        // local origin. It starts at y = 1.5, over the player, and is above y = 3 at 0.5 s,
        // knocked upward. The clear and bossStage come only by 2 s as it falls. Four seconds later
        // the Companion scene is loaded with stage 2, level 1 saved.
        GameObject key = new GameObject("BossKey", typeof(Exit), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource));
        key.transform.position = new Vector3(0, 1.5f, 0);
        key.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        key.GetComponent<Exit>().bossKey = true;
        GameObject trigger = new GameObject("Trigger", typeof(BoxCollider2D));
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        trigger.transform.SetParent(key.transform, false);
        Host.Run(0.5f);
        Assert.True(key.transform.position.y > 3);
        Assert.False(Exit.levelCleared);
        Host.Run(1.5f);
        Assert.True(Exit.levelCleared && Exit.bossStage);
        Assert.False(key.GetComponent<SpriteRenderer>().enabled);
        Host.Run(4);
        Assert.Equal("Companion", Scene());
        Assert.Equal((2, 1), (Save().stageNo, Save().levelNo));
    }

    [Fact]
    public void DeathsCostALifeReloadTheLevelThenGameOver()
    {
        // The builder registered for "1-1" lays out spikes and a player with two lives. The right
        // arrow stays held across reloads, so each load ends in a death: after 3 s the level is
        // back with one life saved, and after 3 more it is GameOver with none.
        Host.Scenes["1-1"] = () =>
        {
            Spikes().GetComponent<SaveManager>().lifeCount = 2;
            LevelScene.DeathManager();
        };
        SceneManager.LoadSceneAsync("1-1");
        Host.Frame();
        Host.Press(KeyCode.RightArrow);
        Host.Run(3);
        Assert.Equal(("1-1", 1), (Scene(), Save().lifeCount));
        Assert.False(BusterBunny.isDead);
        Host.Run(3);
        Assert.Equal(("GameOver", 0), (Scene(), Save().lifeCount));
    }

    [Fact]
    public void GameOverHoldsFallsAndBouncesOnceShowingTheVideoButton()
    {
        LevelScene.Box("Ground", 0, -0.5f, 10, 1);
        GameOver sign = new GameObject("GameOver", typeof(GameOver), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource)).GetComponent<GameOver>();
        sign.transform.position = new Vector3(0, 3.2f, 0);
        sign.bounceClip = AudioClip.Create("Bounce", 22050, 1, 44100, false);
        sign.watchVideo = new GameObject("WatchVideo");
        // The sign holds at y = 3.2 for 1.4 s, and the bounce clip is playing when the video
        // button appears. It then falls. The first frame with no downward speed must show speed
        // exactly 0 with its default 1-unit collider on the ground top, centre y = 0.5.
        Host.Run(1.4f);
        Assert.Equal(3.2f, sign.transform.position.y);
        Until(() => sign.watchVideo.activeSelf);
        Assert.True(sign.GetComponent<AudioSource>().isPlaying);
        Host.Run(0.25f);
        Assert.True(sign.transform.position.y > 0.6f);
        Until(() => sign.GetComponent<Rigidbody2D>().velocity.y >= 0);
        Assert.Equal(0, sign.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(0.5f, sign.transform.position.y, 1);
    }

    static RewardAd Rewards()
    {
        // Builds a SaveManager at stage 2, level 3 and a RewardAd wired to it and its two message
        // objects, then steps one frame so the RewardAd starts.
        SaveManager save = new GameObject("SaveManager", typeof(SaveManager)).GetComponent<SaveManager>();
        save.stageNo = 2;
        save.levelNo = 3;
        RewardAd ads = new GameObject("RewardAd", typeof(RewardAd)).GetComponent<RewardAd>();
        ads.save = save;
        ads.noConnection = new GameObject("NoConnection");
        ads.noVideo = new GameObject("NoVideo");
        Host.Frame();
        return ads;
    }

    [Fact]
    public void RewardedVideoSetsTheLivesAndLoadsSceneLoaderOnce()
    {
        // With the network reachable, a first RewardAd answers No, and a second shows the ad and
        // gets a reward of 5. The lambda counts SceneLoader loads; exactly one must occur, with 5
        // lives and stage 2, level 3 saved.
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        int loads = 0;
        Host.Scenes["SceneLoader"] = () => loads++;
        Rewards().No();
        Host.Frame();
        Rewards().ShowAd();
        RewardBasedVideoAd.Instance.Reward(5);
        Host.Run(0.1f);
        Assert.Equal(("SceneLoader", 1), (Scene(), loads));
        Assert.Equal((5, 2, 3), (Save().lifeCount, Save().stageNo, Save().levelNo));
    }

    [Fact]
    public void RewardAdTellsWhyNoVideoPlaysAndNoGoesToMainScreen()
    {
        // With no fill and the default reachability, ShowAd shows only the no-connection message;
        // once the network is reachable it shows only the no-video message. Each message is hidden
        // again within 1.6 s, and No leads to MainScreen a frame later.
        MobileAds.NoFill = true;
        RewardAd ads = Rewards();
        ads.ShowAd();
        Assert.True(ads.noConnection.activeSelf && !ads.noVideo.activeSelf);
        Host.Run(1.6f);
        Assert.False(ads.noConnection.activeSelf);

        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ads.ShowAd();
        Assert.True(ads.noVideo.activeSelf && !ads.noConnection.activeSelf);
        Host.Run(1.6f);
        Assert.False(ads.noVideo.activeSelf);

        ads.No();
        Host.Frame();
        Assert.Equal("MainScreen", Scene());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void InterstitialShowsOneAdASecondAfterADeathOrAClearAndLoadsTheNext(bool clear)
    {
        // The exit at -1.5 and the spikes at 1.5 sit on either side of the player, so walking left
        // gives a clear and walking right a death, chosen by the theory data.
        Spikes();
        LevelScene.Pickup<Exit>(-1.5f, 0.5f);
        IntAd ads = new GameObject("IntAd", typeof(IntAd)).GetComponent<IntAd>();
        // adObj is private, so reflection reads which interstitial the IntAd holds.
        FieldInfo field = typeof(IntAd).GetField("adObj", BindingFlags.NonPublic | BindingFlags.Instance);
        Host.Run(0.5f);
        InterstitialAd first = (InterstitialAd)field.GetValue(ads);
        Host.Press(clear ? KeyCode.LeftArrow : KeyCode.RightArrow);
        Until(() => BusterBunny.isDead || Exit.levelCleared);
        // 0.9 s after the event, the first ad is still held and loaded. By 1.1 s it is no longer
        // loaded and a new loaded one has replaced it, and that one is still held two seconds
        // later, so only one ad is shown per event.
        Host.Run(0.9f);
        Assert.Same(first, field.GetValue(ads));
        Assert.True(first.IsLoaded());
        Host.Run(0.2f);
        InterstitialAd next = (InterstitialAd)field.GetValue(ads);
        Assert.False(first.IsLoaded());
        Assert.True(next != first && next.IsLoaded());
        Host.Run(2);
        Assert.Same(next, field.GetValue(ads));
    }

    [Fact]
    public void KeyDemoThrowsFiveKeysThenShowsTheBossKey()
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        Level();
        Host.Run(0.5f);
        GameObject key = new GameObject("Key", typeof(KeyDemoObject), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer));
        key.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        key.GetComponent<KeyDemoObject>().airSprite = Host.Sprite("KeyAir");
        key.GetComponent<KeyDemoObject>().groundSprite = Host.Sprite("KeyGround");
        KeyDemo demo = new GameObject("KeyDemo", typeof(KeyDemo), typeof(AudioSource)).GetComponent<KeyDemo>();
        // The key object becomes the thrown prefab, with its air and ground sprites, and the demo
        // also gets a camera, a big key, a boss key, a canvas and two side objects.
        demo.key = Host.Prefab(key);
        demo.bigKey = new GameObject("BigKey", typeof(Animator));
        demo.bossKey = new GameObject("BossKey");
        demo.canvas = new GameObject("Canvas");
        demo.leftCol = new GameObject("Left");
        demo.rightCol = new GameObject("Right");
        // The first key is thrown between 1.9 and 2.1 s, and a landed key shows its ground sprite
        // and is frozen. When the big key appears the count is 5 and no key clones remain; the
        // boss key and canvas follow within 2.5 s.
        Host.Run(1.9f);
        Assert.Equal(0, demo.keyCount);
        Host.Run(0.2f);
        Assert.Equal(1, demo.keyCount);
        Host.Run(1.6f);
        GameObject landed = GameObject.Find("Key(Clone)");
        Assert.Equal("KeyGround", landed.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, landed.GetComponent<Rigidbody2D>().constraints);
        Until(() => demo.bigKey.activeSelf);
        Assert.Equal(5, demo.keyCount);
        Assert.Null(GameObject.Find("Key(Clone)"));
        Assert.False(demo.bossKey.activeSelf);
        Host.Run(2.5f);
        Assert.True(demo.bossKey.activeSelf && demo.canvas.activeSelf);
    }

    [Fact]
    public void BaloonPopsOnceUnderThePlayerAndHidesOnItsTransparentFrame()
    {
        Level(3);
        GameObject baloon = LevelScene.Box("Baloon", 0, 0.5f, 1, 1, "Baloon", "Collectibles");
        Baloon pop = baloon.AddComponent<Baloon>();
        pop.ball = Host.Prefab(new GameObject("Ball"));
        baloon.AddComponent<AudioSource>();
        SpriteRenderer sprite = baloon.AddComponent<SpriteRenderer>();
        sprite.sprite = Host.Sprite("Baloon_0");
        // The animator gets a pop transition into BaloonPop. The player drops from y = 3 onto the
        // balloon; within 1 s the collider is off and a ball is released. Renaming that ball lets
        // the next Find catch a second release, which must not happen. The sprite hides only on
        // its Transparent frame.
        Host.Transition(baloon.AddComponent<Animator>(), "pop", "BaloonPop");
        Host.Run(1);
        Assert.False(baloon.GetComponent<BoxCollider2D>().enabled);
        GameObject.Find("Ball(Clone)").name = "First";
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("Ball(Clone)"));
        Assert.True(sprite.enabled);
        sprite.sprite = Host.Sprite("Transparent");
        Host.Frame();
        Assert.False(sprite.enabled);
    }

    [Fact]
    public void CannonFiresOneBagThatSlidesAndIsGoneAfterThreeSeconds()
    {
        Level();
        GameObject bag = new GameObject("Bag", typeof(MoneyBag), typeof(Rigidbody2D), typeof(BoxCollider2D));
        bag.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        // The bag prefab is set to move left, matching the cannon at x = 6 facing left.
        Host.Set(bag.GetComponent<MoneyBag>(), "left", true);
        Cannon cannon = new GameObject("Cannon", typeof(Cannon), typeof(AudioSource)).GetComponent<Cannon>();
        cannon.transform.position = new Vector3(6, 0.5f, 0);
        GameObject effect = new GameObject("Effect");
        Host.Set(cannon, "cannonEffect", effect);
        Host.Set(cannon, "left", true);
        Host.Set(cannon, "bag", Host.Prefab(bag));
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("Bag(Clone)"));
        Host.Press(KeyCode.RightArrow);
        // The player walks right until a bag is fired, then stops. The renamed bag must be 1.5
        // units left of the cannon after 0.5 s, still exist at 2.9 s and be destroyed by 3.1 s,
        // with no second bag. Unity converts a destroyed object to false.
        Until(() => GameObject.Find("Bag(Clone)"));
        Host.Release(KeyCode.RightArrow);
        GameObject fired = GameObject.Find("Bag(Clone)");
        fired.name = "Fired";
        Assert.True(effect.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(4.5f, fired.transform.position.x, 1);
        Host.Run(2.4f);
        Assert.True(fired);
        Host.Run(0.2f);
        Assert.False(fired);
        Assert.Null(GameObject.Find("Bag(Clone)"));
    }
}
