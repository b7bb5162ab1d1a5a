/*
 * Checks the four playable characters and the objects they touch, each in a small generated level.
 * Every level has a 100-wide ground box, a PlayerManager whose SaveManager picks the companion,
 * and tagged boxes added through Thing. Level only prepares the scene, so a caller can still edit
 * save fields before the first frame. Player also runs half a second and returns the Player-tagged
 * object. Assertions read the character's transform and static state such as the Controller2D
 * counters and the per-character inWater and isDead flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests : GameTest
{
    /// <summary>
    /// transformNo is 0 only for companion 0 and 1 for any other; companion 2, for example, gives
    /// (1, 2). No frame runs here, so values set on the returned manager's SaveManager are still
    /// read on the first frame.
    /// </summary>
    static PlayerManager Level(int companion, bool water = false, bool reverse = false)
    {
        LevelScene.Box("Ground", 0, -0.5f, 100, 1);
        PlayerManager players = LevelScene.Players(0, 1);
        players.waterStart = water;
        players.reverse = reverse;
        SaveManager save = players.GetComponent<SaveManager>();
        save.transformNo = companion == 0 ? 0 : 1;
        save.companionNo = companion;
        return players;
    }

    static GameObject Player(int companion = 0, bool water = false, bool reverse = false)
    {
        Level(companion, water, reverse);
        Host.Run(0.5f);
        return GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// The same string is passed to Box in the name position and the tag position, followed by the
    /// layer. trigger decides whether the box only reports overlaps. Each listed component type is
    /// added in the order given.
    /// </summary>
    static GameObject Thing(string tag, string layer, float x, float y, float width, float height, bool trigger, params Type[] types)
    {
        GameObject thing = LevelScene.Box(tag, x, y, width, height, tag, layer);
        thing.GetComponent<BoxCollider2D>().isTrigger = trigger;
        foreach (Type type in types)
        {
            thing.AddComponent(type);
        }
        return thing;
    }

    [Fact]
    public void PlayerManagerSpawnsTheSavedCompanionInWaterAndFollowsIt()
    {
        SaveManager save = Level(2, water: true, reverse: true).GetComponent<SaveManager>();
        (save.carrotCount, save.keyNo, save.lifeCount, save.score) = (5, 2, 4, 120);
        // One frame is enough to spawn the saved companion and copy the saved counters into
        // Controller2D's static fields. reverse flips the devil to scale x -1, and water sets only
        // DizzyDevil's inWater flag.
        Host.Frame();
        GameObject devil = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal("DizzyDevil", devil.name);
        Assert.Equal(-1, devil.transform.localScale.x);
        Assert.True(DizzyDevil.inWater);
        Assert.False(BusterBunny.inWater || PluckyDuck.inWater || Furrball.inWater);
        Assert.Equal((5, 2, 4, 120), (Controller2D.carrotCount, Controller2D.keyNo, Controller2D.lifeCount, Controller2D.score));
        // After 2.5 s the manager's y should sit 0.121 above the devil's, to three decimals.
        Host.Run(2.5f);
        Assert.Equal(devil.transform.position.y + 0.121f, GameObject.Find("PlayerManager").transform.position.y, 3);
    }

    [Fact]
    public void TransformBallSwapsTheCharacterKeepingItsFacing()
    {
        GameObject duck = Player(1, reverse: true);
        // The ball is a kinematic trigger just above the spawned duck, so the duck overlaps it
        // without being pushed by it.
        GameObject ball = Thing("Untagged", "Default", 0, 0.5f, 0.5f, 0.5f, true, typeof(TransformBall), typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource));
        ball.GetComponent<SpriteRenderer>().sprite = Host.Sprite("TransformBall_0");
        ball.GetComponent<Rigidbody2D>().isKinematic = true;
        // At 0.4 s the duck still exists. By 0.6 s it has been destroyed and replaced by
        // BusterBunny, which keeps the reversed facing while the save's transformNo becomes 0.
        Host.Run(0.4f);
        Assert.True(duck);
        Host.Run(0.2f);
        GameObject bunny = GameObject.FindGameObjectWithTag("Player");
        Assert.False(duck);
        Assert.Equal(("BusterBunny", -1f, 0), (bunny.name, bunny.transform.localScale.x, Save().transformNo));
    }

    [Fact]
    public void BusterBunnySlidesSlopeSlidesIntoAnEnemySwimsAndDiesOnAnother()
    {
        // A 6-wide trigger box on the Ground layer, rotated 160 degrees, serves as the slope that
        // the bunny spawns on.
        Thing("Slope", "Ground", 0, -0.23f, 6, 1, true).transform.rotation = Quaternion.Euler(0, 0, 160);
        GameObject enemy = Thing("Enemy", "Enemy", 4, 0.4f, 0.5f, 0.8f, false, typeof(Animator));
        Thing("Water", "Default", 9, 1.5f, 4, 3, true);
        Thing("Enemy", "Enemy", 13, 0.4f, 0.5f, 0.8f, false, typeof(Animator));
        GameObject bunny = Player();
        // Holding S on the slope carries the bunny into the enemy at x 4, which scores 50 and
        // removes it.
        Host.Press(KeyCode.S);
        Host.Run(1.5f);
        Host.Release(KeyCode.S);
        Assert.Equal(50, Controller2D.score);
        Assert.False(enemy);
        Host.Press(KeyCode.RightArrow);
        Host.Run(0.3f);
        // S pressed while running right starts a ground slide. The same x measured 0.3 s apart
        // shows the slide has ended while S is still held, past x 5.5 and with a collider under
        // 0.4 high.
        Host.Press(KeyCode.S);
        Host.Run(0.5f);
        float x = bunny.transform.position.x;
        Host.Run(0.3f);
        Assert.Equal(x, bunny.transform.position.x, 3);
        Assert.True(x > 5.5f && bunny.GetComponent<BoxCollider2D>().size.y < 0.4f);
        Host.Release(KeyCode.S);
        Host.Run(1.5f);
        Host.Release(KeyCode.RightArrow);
        Assert.True(BusterBunny.inWater);
        Host.Press(KeyCode.UpArrow);
        Host.Run(0.5f);
        Host.Release(KeyCode.UpArrow);
        Assert.True(Feet(bunny) > 0.5f);
        // F in water spawns a Tornado clone on that same frame. 2.2 s after that spawn, with F
        // pressed again, no clone remains.
        Host.Press(KeyCode.F);
        Host.Frame();
        Assert.True(GameObject.Find("Tornado(Clone)"));
        Host.Release(KeyCode.F);
        Host.Run(1);
        Host.Press(KeyCode.F);
        Host.Run(1.2f);
        Assert.False(GameObject.Find("Tornado(Clone)"));
        // Swimming right reaches the enemy at x 13. Touching it kills the bunny, and the score
        // stays at 50.
        Host.Press(KeyCode.RightArrow);
        Host.Run(3);
        Assert.True(BusterBunny.isDead);
        Assert.Equal(50, Controller2D.score);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PluckyDuckGlidesWhileTheMeterDrainsAndRefills(bool key)
    {
        GameObject duck = Player(1);
        FlyButton fly = new GameObject("FlyButton", typeof(RectTransform), typeof(Image), typeof(FlyButton)).GetComponent<FlyButton>();
        Host.Press(KeyCode.Space);
        Host.Run(0.3f);
        // Flight starts from either the F key or FlyButton.StartFly, 0.3 s into a jump. One second
        // of gliding leaves flyDuration between 1.4 and 1.6 and the duck above 2.5.
        if (key) Host.Press(KeyCode.F); else fly.StartFly();
        Host.Run(1);
        Assert.InRange(PluckyDuck.flyDuration, 1.4f, 1.6f);
        Assert.True(Feet(duck) > 2.5f);
        if (key) Host.Release(KeyCode.F); else fly.StopFly();
        Host.Run(1.5f);
        // After landing, the meter refills by 0.5 over the next second, for example from 1.0 to
        // 1.5.
        float meter = PluckyDuck.flyDuration;
        Assert.Equal(0f, Feet(duck), 2);
        Host.Run(1);
        Assert.Equal(meter + 0.5f, PluckyDuck.flyDuration, 2);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(3)]
    public void HeldShiftSprints(int companion)
    {
        // Only companions 0, 1 and 3 are checked. Holding left shift with right for one second
        // must carry the character past x 4.
        GameObject player = Player(companion);
        Host.Press(KeyCode.LeftShift);
        Host.Press(KeyCode.RightArrow);
        Host.Run(1);
        Assert.True(player.transform.position.x > 4);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ASlideGoesAsFarLeftAsRight(int companion)
    {
        GameObject player = Player(companion);
        float[] slid = new float[2];
        KeyCode[] ways = { KeyCode.LeftArrow, KeyCode.RightArrow };
        // Each pass walks 0.5 s, then holds S for 0.6 s and measures the distance covered during
        // the slide. The idle 0.3 s between passes lets the character come to rest before the next
        // direction.
        for (int i = 0; i < 2; i++)
        {
            Host.Press(ways[i]);
            Host.Run(0.5f);
            float x = player.transform.position.x;
            Host.Press(KeyCode.S);
            Host.Run(0.6f);
            slid[i] = Mathf.Abs(player.transform.position.x - x);
            Host.Release(KeyCode.S);
            Host.Release(ways[i]);
            Host.Run(0.3f);
        }
        // The left slide must exceed 0.5 and match the right slide to two decimals.
        Assert.True(slid[0] > 0.5f);
        Assert.Equal(slid[1], slid[0], 2);
    }

    [Fact]
    public void DizzyDevilSpinsFastOnlyWithAFullMeter()
    {
        GameObject devil = Player(2);
        Host.Press(KeyCode.RightArrow);
        // The first F press comes with a full meter, and one second of spin covers about 5 units.
        Host.Press(KeyCode.F);
        Host.Frame();
        Host.Release(KeyCode.F);
        float x = devil.transform.position.x;
        Host.Run(1);
        Assert.InRange(devil.transform.position.x - x, 4.8f, 5.2f);
        Host.Run(1.2f);
        // Only 1.2 s later the meter is not full again, so the spin covers about 2.5 units, half
        // the fast distance.
        Host.Press(KeyCode.F);
        Host.Frame();
        x = devil.transform.position.x;
        Host.Run(1);
        Assert.InRange(devil.transform.position.x - x, 2.4f, 2.6f);
    }

    [Fact]
    public void FurrballSlidesDownWallsAndTurnsWithTheKeys()
    {
        // The wall spans x 1.5 to 2.5 and y 0 to 4.
        LevelScene.Box("Wall", 2, 2, 1, 4);
        GameObject cat = Player(3);
        // A single frame of the left arrow is enough to flip Furrball to scale x -1.
        Host.Press(KeyCode.LeftArrow);
        Host.Frame();
        Assert.Equal(-1, cat.transform.localScale.x);
        Host.Release(KeyCode.LeftArrow);
        Host.Press(KeyCode.RightArrow);
        // Jumping right into the wall leaves Furrball sliding down it at velocity.y -0.5 while
        // facing right. Over 0.5 s that is a drop of about 0.25, inside the checked range of 0.2
        // to 0.45.
        Host.Press(KeyCode.Space);
        Host.Run(0.7f);
        float y = Feet(cat);
        Host.Run(0.5f);
        Assert.Equal((-0.5f, 1f), (Furrball.velocity.y, cat.transform.localScale.x));
        Assert.InRange(y - Feet(cat), 0.2f, 0.45f);
    }

    [Fact]
    public void BossBalloonAndKeyAnswerTheCharacter()
    {
        // The boss box lies under the spawn point, so landing on it alone sets bossDamaged.
        Thing("Boss", "Enemy", 0, 0.1f, 1, 0.2f, false);
        Animator balloon = Thing("Baloon", "Collectibles", 2.5f, 0.1f, 1.5f, 0.2f, true, typeof(Animator)).GetComponent<Animator>();
        // Host.Transition links the pop parameter to the BaloonPop state, so passing through the
        // balloon can be observed on the Animator.
        Host.Transition(balloon, "pop", "BaloonPop");
        Thing("Key", "Default", 5, 0.5f, 0.5f, 0.5f, true, typeof(Key), typeof(SpriteRenderer), typeof(AudioSource));
        Player();
        Assert.True(Controller2D.bossDamaged);
        Host.Press(KeyCode.RightArrow);
        Host.Run(2.5f);
        Assert.True(balloon.GetCurrentAnimatorStateInfo(0).IsName("BaloonPop"));
        Assert.Equal((1, false), (Controller2D.keyNo, BusterBunny.isDead));
    }

    [Fact]
    public void StompFromAboveScoresBouncesAndRemovesTheEnemy()
    {
        // The enemy lies under the spawn point, so the player falls onto it. Within 0.2 s the
        // score reaches 50 while the enemy object still exists. By 0.5 s the enemy is gone and the
        // player has bounced above 0.9.
        GameObject enemy = Thing("Enemy", "Enemy", 0, 0.1f, 1, 0.2f, false, typeof(Animator));
        Level(0);
        Host.Run(0.2f);
        Assert.Equal(50, Controller2D.score);
        Assert.True(enemy);
        Host.Run(0.3f);
        Assert.False(enemy);
        Assert.True(Feet(GameObject.FindGameObjectWithTag("Player")) > 0.9f);
    }

    [Fact]
    public void ThirtyCarrotsGiveALife()
    {
        // With 29 carrots saved, the single pickup makes 30. That resets carrotCount to 0 and adds
        // a life, for 4 in total.
        Level(0).GetComponent<SaveManager>().carrotCount = 29;
        Thing("Carrot", "Collectibles", 2, 0.5f, 0.5f, 0.5f, true, typeof(Carrot), typeof(SpriteRenderer), typeof(AudioSource));
        Host.Press(KeyCode.RightArrow);
        Host.Run(1.5f);
        Assert.Equal((0, 4), (Controller2D.carrotCount, Controller2D.lifeCount));
    }

    [Fact]
    public void Controller2DStopsAtWallsPassesUpThroughPlatformsAndClimbsSlopes()
    {
        // The wall's left face is at x 2.5, and the platform's top is at 1.5 + 0.1 = 1.6. The jump
        // must come up through the platform and land on it.
        LevelScene.Box("Wall", 3, 2, 1, 4);
        LevelScene.Box("Platform", 0, 1.5f, 2, 0.2f, "Platform");
        LevelScene.Box("Slope", -4, 0.556f, 6, 1).transform.rotation = Quaternion.Euler(0, 0, 160);
        GameObject bunny = Player();
        Host.Press(KeyCode.Space);
        Host.Run(1.5f);
        Assert.Equal(1.6f, Feet(bunny), 2);
        Host.Press(KeyCode.RightArrow);
        Host.Run(2);
        // Running right stops with the collider's right edge exactly at the wall face.
        Assert.Equal(2.5f, bunny.GetComponent<BoxCollider2D>().bounds.max.x, 2);
        Host.Release(KeyCode.RightArrow);
        Host.Press(KeyCode.LeftArrow);
        // Running left leaves the platform and climbs the rotated slope, ending past x -4 with
        // feet above 1.
        Host.Run(2.8f);
        Assert.True(Feet(bunny) > 1 && bunny.transform.position.x < -4);
    }

    [Fact]
    public void TornadoFliesTwoSecondsAndKnocksAWaterEnemyAway()
    {
        GameObject fish = Thing("WaterEnemy", "Enemy", 3, 0.5f, 0.5f, 0.5f, false, typeof(Rigidbody2D));
        // The fish starts with a frozen body. After the hit it must have positive x and y velocity
        // and a disabled collider, and the tornado must be gone.
        fish.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Player(water: true);
        Host.Press(KeyCode.F);
        Host.Run(0.2f);
        GameObject tornado = GameObject.Find("Tornado(Clone)");
        Assert.Equal(5, tornado.GetComponent<Rigidbody2D>().velocity.x);
        Host.Run(0.5f);
        Vector2 knock = fish.GetComponent<Rigidbody2D>().velocity;
        Assert.False(tornado || fish.GetComponent<BoxCollider2D>().enabled);
        Assert.True(knock.x > 0 && knock.y > 0 && Controller2D.score == 50);
        Host.Release(KeyCode.F);
        // After walking left the bunny faces left, so the next tornado travels at -5 instead of 5.
        Host.Press(KeyCode.LeftArrow);
        Host.Run(2);
        Host.Release(KeyCode.LeftArrow);
        Host.Press(KeyCode.F);
        Host.Run(0.1f);
        tornado = GameObject.Find("Tornado(Clone)");
        Assert.Equal(-5, tornado.GetComponent<Rigidbody2D>().velocity.x);
        // The tornado is still present after 1.9 s and is gone by 2.1 s.
        Host.Run(1.8f);
        Assert.True(tornado);
        Host.Run(0.2f);
        Assert.False(tornado);
    }
}
