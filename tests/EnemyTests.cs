/*
 * Drives each enemy script through a small scripted scene and checks its position, facing, spawned
 * projectiles and removal at set times. Enemy builds a tagged object that carries the script with
 * animator, sprite, collider and audio parts. Patrol adds the two end points a walker moves
 * between, Shot and Prefab register projectile templates, and Spawned collects the clones made
 * from them. Tests advance time with Host.Run and Host.Frame, so each asserted time is a window
 * around the moment a behaviour fires, not an exact instant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Any extra types are listed before the script in the component list; the object is placed at
    /// (x, y, 0) and gets the "Enemy" tag and the layer of that name.
    /// </summary>
    static T Enemy<T>(float x, float y, params Type[] more) where T : MonoBehaviour
    {
        Type[] types = more.Concat(new[] { typeof(T), typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource) }).ToArray();
        GameObject enemy = new GameObject(typeof(T).Name, types) { tag = "Enemy", layer = LayerMask.NameToLayer("Enemy") };
        enemy.transform.position = new Vector3(x, y, 0);
        return enemy.GetComponent<T>();
    }

    /// <summary>
    /// The enemy stands at the origin, and its two ends are separate root objects at (from, 0) and
    /// (to, 0), handed to Host.Set under the given field names, so ends of -3 and 3 start the
    /// walker midway between them.
    /// </summary>
    static T Patrol<T>(string start, float from, string end, float to, params Type[] more) where T : MonoBehaviour
    {
        T enemy = Enemy<T>(0, 0, more);
        Point(0, 1, enemy.transform);
        Host.Set(enemy, start, Point(from, 0));
        Host.Set(enemy, end, Point(to, 0));
        return enemy;
    }

    /// <summary>
    /// The parent is set before the position, so x and y are local to the parent when one is given
    /// and world coordinates otherwise.
    /// </summary>
    static GameObject Point(float x, float y, Transform parent = null)
    {
        GameObject point = new GameObject("Point");
        point.transform.SetParent(parent);
        point.transform.localPosition = new Vector3(x, y, 0);
        return point;
    }

    /// <summary>
    /// Points are numbered from 1, so Route(3) yields points at x = 1, 2, 3 on y = 0; with a parent
    /// they move and mirror along with it, as the Bat1 test relies on.
    /// </summary>
    static Transform[] Route(int count, Transform parent = null)
    {
        return Enumerable.Range(1, count).Select(i => Point(i, 0, parent).transform).ToArray();
    }

    static GameObject Prefab(string name, params Type[] types)
    {
        return Host.Prefab(new GameObject(name, types));
    }

    /// <summary>
    /// Builds a projectile template with the script, a body and a collider, sets its left flag, and
    /// returns the body, which is the type the enemy fields take.
    /// </summary>
    static Rigidbody2D Shot<T>(string name, bool left) where T : MonoBehaviour
    {
        GameObject shot = Prefab(name, typeof(T), typeof(Rigidbody2D), typeof(BoxCollider2D));
        Host.Set(shot.GetComponent<T>(), "left", left);
        return shot.GetComponent<Rigidbody2D>();
    }

    // The clones of a prefab made since the last call (they are renamed so that the next call skips them).
    static List<GameObject> Spawned(string name)
    {
        List<GameObject> found = new List<GameObject>();
        // Each clone found is renamed before the next search, so the loop ends once no unrenamed
        // clone is left, and a call made right after another returns an empty list; the later
        // Single and Empty checks count only clones made since the previous call.
        for (GameObject clone; (clone = GameObject.Find(name + "(Clone)")) != null; found.Add(clone))
        {
            clone.name = name;
        }
        return found;
    }

    static float X(Component thing)
    {
        return thing.transform.position.x;
    }

    [Fact]
    public void AnvilRatWalksFacingItsWayAndThrowsOneAnvilAhead()
    {
        // At 0.5 s the rat is at -0.75, 0.75 left of its start. At that pace it is at -1.5 at 1 s,
        // exactly 1 from the player at -2.5, matching radius 1, and the left anvil appears only in
        // that second half-second.
        AnvilRat rat = Patrol<AnvilRat>("startPos", -3, "endPos", 3);
        rat.radius = 1;
        Host.Set(rat, "anvilL", Shot<Anvil>("AnvilL", true));
        Host.Set(rat, "anvilR", Shot<Anvil>("AnvilR", false));
        Player(-2.5f, 0);
        Host.Run(0.5f);
        Assert.Equal(-0.75f, X(rat), 2);
        Assert.Equal(1, rat.transform.localScale.x);
        Assert.Empty(Spawned("AnvilL"));

        Host.Run(0.5f);
        GameObject anvil = Assert.Single(Spawned("AnvilL"));
        Assert.True(anvil.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.True(X(anvil.transform) < X(rat));
        // Only clones not yet renamed count here, so this checks that no further anvil of either
        // side is thrown during the next four seconds.
        Host.Run(4);
        Assert.Empty(Spawned("AnvilL").Concat(Spawned("AnvilR")));
    }

    [Fact]
    public void Bat1FliesItsRouteTowardThePlayerAndRemovesItsParent()
    {
        Player(-5, 3);
        GameObject group = new GameObject("Bats");
        Bat1 bat = Enemy<Bat1>(0, 0);
        bat.transform.SetParent(group.transform);
        // The route points are children of the group like the bat, so when the group's scale.x
        // turns -1 toward the player at x = -5, the whole route mirrors to negative x. The bat is
        // then between -6.5 and -5, and the group is destroyed by 4.5 s.
        Host.Set(bat, "target", Route(12, group.transform));
        Host.Run(2);
        Assert.Equal(-1, group.transform.localScale.x);
        Assert.InRange(X(bat), -6.5f, -5);
        Host.Run(2.5f);
        // Unity's overloaded == reports a destroyed object as null, which is how the removal is
        // observed.
        Assert.True(group == null);
    }

    [Fact]
    public void Bat2WakesWithinItsRangeFliesAndIsGoneAtWaypoint8()
    {
        Bat2 bat = Enemy<Bat2>(0, 0);
        // The nine points are at x = 1..9 with no parent. With the player 4 units above it, the
        // bat stays at the origin; once the player is 2 units away, it starts flying within a
        // second and is destroyed within 3.5 s.
        Host.Set(bat, "target", Route(9));
        GameObject player = Player(0, 4);
        Host.Run(1);
        Assert.Equal(Vector3.zero, bat.transform.position);

        player.transform.position = new Vector3(0, 2, 0);
        Host.Run(1);
        Assert.InRange(X(bat), 2.5f, 3);
        Host.Run(2.5f);
        Assert.True(bat == null);
    }

    [Fact]
    public void BeeChasesThePlayerFacingIt()
    {
        Bee bee = Enemy<Bee>(0, 0);
        GameObject player = Player(3, 0);
        Host.Run(1);
        // After one second the bee has covered 1 of the 3 units toward the player, and scale.x of
        // 1 is the facing expected for a target on the right; a single frame after the player
        // jumps to x = -3 is enough to flip it.
        Assert.Equal(1, X(bee), 2);
        Assert.Equal(1, bee.transform.localScale.x);
        player.transform.position = new Vector3(-3, 0, 0);
        Host.Frame();
        Assert.Equal(-1, bee.transform.localScale.x);
    }

    [Fact]
    public void BubbleEnemyRisesDriftsAndPops3SecondsAfterItFalls()
    {
        // The extra Rigidbody2D lets the bubble move under physics. The timeline checked: above y
        // = 1.5 by 0.6 s, left of x = 0 by 1 s, collider still on at 3.5 s, pop sprite shown and
        // collider off by 3.8 s, and the object destroyed by 4.3 s.
        BubbleEnemy bubble = Enemy<BubbleEnemy>(0, 0, typeof(Rigidbody2D));
        Host.Set(bubble, "pop", Host.Sprite("Pop"));
        BoxCollider2D collider = bubble.GetComponent<BoxCollider2D>();
        Host.Run(0.6f);
        Assert.True(bubble.transform.position.y > 1.5f);
        Host.Run(0.4f);
        Assert.True(X(bubble) < 0);
        Host.Run(2.5f);
        Assert.True(collider.enabled);
        Host.Run(0.3f);
        Assert.Equal("Pop", bubble.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(collider.enabled);
        Host.Run(0.5f);
        Assert.True(bubble == null);
    }

    [Fact]
    public void BucketManPacesReleasesABubbleEvery3SecondsAndStopsInDeath()
    {
        BucketMan man = Patrol<BucketMan>("leftPos", -2, "rightPos", 2);
        Host.Set(man, "bubble", Prefab("Bubble"));
        // At 1.5 s the man is near x = -1 facing left (scale.x = -1), and one bubble has been
        // released near x = -2. Three seconds later exactly one new bubble is found, near x = 0,
        // because Spawned renamed the first.
        Host.Run(1.5f);
        Assert.Equal(-1, X(man), 1);
        Assert.Equal(-1, man.transform.localScale.x);
        Assert.Equal(-2, X(Assert.Single(Spawned("Bubble")).transform), 1);
        Host.Run(3);
        Assert.InRange(X(Assert.Single(Spawned("Bubble")).transform), -0.2f, 0.2f);

        // Playing the EnemyDeath state and letting one frame pass must stop the walk, so the
        // position is unchanged a second later.
        man.GetComponent<Animator>().Play("EnemyDeath");
        Host.Frame();
        Vector3 at = man.transform.position;
        Host.Run(1);
        Assert.Equal(at, man.transform.position);
    }

    // The dog hides until the player is within its radius, throws one bucket, hides and rearms.
    static void PopsUp(MonoBehaviour dog, Collider2D collider, float throwAt, float hideAt, float rearmAt)
    {
        Host.Set(dog, "radius", 3f);
        Host.Set(dog, "bucket", Prefab("Bucket", typeof(Bucket)));
        SpriteRenderer sprite = dog.GetComponent<SpriteRenderer>();
        // The player starts at x = 6, outside the 3-unit radius, so after half a second both the
        // sprite and the given collider must still be off.
        GameObject player = Player(6, 0);
        Host.Run(0.5f);
        Assert.False(sprite.enabled || collider.enabled);

        // Times count from the player stepping inside the radius, and each check falls 0.1 s after
        // the step before. For BucketDog (1.5, 3.75, 4.75) the checks run at 1.4 s (visible, no
        // bucket), 1.6 s (one bucket), 3.85 s (hidden) and 4.85 s (shown again).
        player.transform.position = new Vector3(2, 0, 0);
        Host.Run(throwAt - 0.1f);
        Assert.True(sprite.enabled && collider.enabled);
        Assert.Empty(Spawned("Bucket"));
        Host.Run(0.2f);
        Assert.Single(Spawned("Bucket"));
        Host.Run(hideAt - throwAt);
        Assert.False(sprite.enabled || collider.enabled);
        Host.Run(rearmAt - hideAt);
        Assert.True(sprite.enabled && collider.enabled);
    }

    [Fact]
    public void BucketDogPopsUpThrowsABucketHidesAndRearms()
    {
        BucketDog dog = Enemy<BucketDog>(0, 0);
        PopsUp(dog, dog.GetComponent<BoxCollider2D>(), 1.5f, 3.75f, 4.75f);
    }

    [Fact]
    public void CanDogPopsUpFacingThePlayerWithTheColliderOfItsFrame()
    {
        // Two extra colliders are requested, giving three in all, and they are passed to the dog
        // as col. With the frame sprite named CanDog_1, colliders[1] is the one expected to switch
        // on, while [0] and [2] stay off; scale.x of -1 is the facing expected for the player at x
        // = 2.
        CanDog dog = Enemy<CanDog>(0, 0, typeof(BoxCollider2D), typeof(BoxCollider2D));
        Point(0, 1, dog.transform);
        BoxCollider2D[] colliders = dog.GetComponents<BoxCollider2D>();
        Host.Set(dog, "col", colliders);
        dog.GetComponent<SpriteRenderer>().sprite = Host.Sprite("CanDog_1");
        PopsUp(dog, colliders[1], 0.75f, 1.8f, 2.8f);
        Assert.False(colliders[0].enabled || colliders[2].enabled);
        Assert.Equal(-1, dog.transform.localScale.x);
    }

    [Fact]
    public void ButlerRunsToPos0ShowsTheBlackoutAndLeavesLeft()
    {
        Butler butler = Enemy<Butler>(0, 0);
        // With the player at x = 8 the butler stays idle. With the player at x = 3, the butler
        // reaches pos0 at -2.5 within 1.1 s and turns on the blackout. By 2.6 s it is past pos0,
        // the blackout is off and the next butler object is active, and 3 s later it is destroyed.
        butler.butler1 = true;
        GameObject pos0 = Point(-2.5f, 0), blackOut = Point(0, 0), next = Point(5, 0);
        Host.Set(butler, "pos0", pos0);
        Host.Set(butler, "blackOut", blackOut);
        Host.Set(butler, "butler", next);
        GameObject player = Player(8, 0);
        Host.Run(0.5f);
        Assert.Equal(0, X(butler));
        Assert.False(blackOut.activeSelf || next.activeSelf);

        player.transform.position = new Vector3(3, 0, 0);
        Host.Run(1.1f);
        Assert.Equal(pos0.transform.position, butler.transform.position);
        Assert.True(blackOut.activeSelf);
        Host.Run(1.5f);
        Assert.True(X(butler) < -2.5f);
        Assert.False(blackOut.activeSelf);
        Assert.True(next.activeSelf);
        Host.Run(3);
        Assert.True(butler == null);
    }

    [Fact]
    public void Crab1PatrolsJumpsDrillsThroughTheWallComesBackUpAndStaysPutOnceDead()
    {
        // The ground is tagged Wall and passed to the crab, which the test expects to switch it
        // off while drilling down.
        GameObject ground = LevelScene.Box("Ground", 0, -1, 20, 1, "Wall");
        Crab1 crab = Patrol<Crab1>("startPos", -3, "endPos", 3, typeof(Rigidbody2D));
        Host.Set(crab, "ground", ground);
        Host.Run(0.9f);
        Assert.Equal(0.9f, X(crab), 1);
        // Up to 300 frames are stepped until the ground is off, so the exact jump moment need not
        // be known. Later timings count from that frame: below y = -0.5 after 0.9 s, then ground
        // back on and crab above y = 0.5 after another 0.7 s.
        for (int frame = 0; frame < 300 && ground.activeSelf; frame++)
        {
            Host.Frame();
        }
        Assert.False(ground.activeSelf);
        Host.Run(0.9f);
        Assert.True(crab.transform.position.y < -0.5f);
        Host.Run(0.7f);
        Assert.True(ground.activeSelf);
        Assert.True(crab.transform.position.y > 0.5f);
        Host.Run(0.5f);
        crab.GetComponent<Animator>().Play("EnemyDeath");
        Host.Frame();
        Vector3 dead = crab.transform.position;
        Host.Run(3);
        Assert.Equal(dead, crab.transform.position);
    }

    [Fact]
    public void Crab2ThrowsOneShellAtAPlayerAhead()
    {
        Crab2 crab = Patrol<Crab2>("startPos", -3, "endPos", 5);
        Host.Set(crab, "shell", Shot<CrabShell>("Shell", false));
        Host.Set(crab, "shellLeft", Shot<CrabShell>("ShellLeft", true));
        // The player at x = -2 is behind the crab, which walks right at 1 unit per second, so no
        // shell is thrown. Moved to x = 3.5, ahead of it, the player draws one Shell with
        // velocity.x of 5 within 0.2 s.
        GameObject player = Player(-2, 0);
        Host.Run(0.5f);
        Assert.Equal(0.5f, X(crab), 2);
        Assert.Empty(Spawned("Shell"));

        player.transform.position = new Vector3(3.5f, 0, 0);
        Host.Run(0.2f);
        Assert.Equal(5, Assert.Single(Spawned("Shell")).GetComponent<Rigidbody2D>().velocity.x);
        Host.Run(2);
        // As in the anvil test, only new clones count, so no second shell of either kind may
        // appear in the next two seconds.
        Assert.Empty(Spawned("Shell").Concat(Spawned("ShellLeft")));
    }

    [Fact]
    public void EvilTreeBlinksAndSpawnsThreeBatsEvery5AndAHalfSeconds()
    {
        EvilTree tree = Enemy<EvilTree>(0, 0);
        Animator animator = tree.GetComponent<Animator>();
        foreach (float x in new[] { -1f, 0, 1 })
        {
            Point(x, 1, tree.transform);
        }
        GameObject bat = Prefab("Bat");
        // The same prefab fills all three bat slots. The child points at x = -1, 0, 1 give the
        // spawn places, and the bats must match them in that order.
        Host.Set(tree, "bats", new[] { bat, bat, bat });
        GameObject player = Player(5, 0);
        Host.Run(1.5f);
        Assert.False(animator.GetBool("blinking"));
        Assert.Empty(Spawned("Bat"));

        // After the player comes within range: blinking on the next frame, three bats by 1.1 s,
        // blinking off by 1.6 s, and three more by 6.6 s, a 5.5-second cycle.
        player.transform.position = new Vector3(2, 0, 0);
        Host.Frame();
        Assert.True(animator.GetBool("blinking"));
        Host.Run(1.1f);
        Assert.Equal(new[] { -1f, 0, 1 }, Spawned("Bat").Select(b => X(b.transform)));
        Host.Run(0.5f);
        Assert.False(animator.GetBool("blinking"));
        Host.Run(5);
        Assert.Equal(3, Spawned("Bat").Count);
    }

    [Fact]
    public void FootballHopsLeftThenRightWaiting1AndAHalfSecondsOnTheGround()
    {
        LevelScene.Box("Ground", 0, -1, 40, 1);
        Football ball = Enemy<Football>(0, 0, typeof(Rigidbody2D));
        // The ball sits at the origin for 1.4 s, and at 1.7 s it is up and left with scale.x = 1.
        // It lands back at y = 0 by 4.0 s and 0.4 s later is rising to the right with scale.x =
        // -1. The y is rounded to 3 places so the tuple compare can be exact.
        Host.Set(ball, "xJump", 50f);
        Host.Set(ball, "yJump", 300f);
        Host.Run(1.4f);
        Assert.Equal((0f, 0f), (X(ball), (float)Math.Round(ball.transform.position.y, 3)));
        Host.Run(0.3f);
        Assert.True(ball.transform.position.y > 0.5f && X(ball) < 0);
        Assert.Equal(1, ball.transform.localScale.x);

        Host.Run(2.3f);
        Assert.Equal(0, ball.transform.position.y, 3);
        float landed = X(ball);
        Host.Run(0.4f);
        Assert.True(ball.transform.position.y > 0.5f && X(ball) > landed);
        Assert.Equal(-1, ball.transform.localScale.x);
    }
}
