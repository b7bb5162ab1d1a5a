/*
 * Checks enemy movement scripts. Each test builds a bare enemy with Enemy<T>, places marker
 * objects as waypoints, moves a player in or out of range, advances time, and samples position,
 * facing, rotation, collider and active state at chosen moments. Facing is read from the sign of
 * localScale.x and turning from eulerAngles.z. Positions are checked after fixed intervals, so
 * each range also pins down a speed. For example, a piranha going from -1 to about -3 in one
 * second is moving 2 units per second.
 */
using UnityEngine;
using Xunit;

public class MoreEnemyTests : GameTest
{
    /// <summary>
    /// The object goes on the Enemy layer with Animator, SpriteRenderer, BoxCollider2D and
    /// AudioSource attached. fields holds name and value pairs, so ("speed", 2f) sets speed to 2.
    /// </summary>
    static T Enemy<T>(float x, float y, params object[] fields) where T : MonoBehaviour
    {
        GameObject enemy = new GameObject(typeof(T).Name, typeof(T), typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource)) { layer = LayerMask.NameToLayer("Enemy") };
        enemy.transform.position = new Vector3(x, y, 0);
        T script = enemy.GetComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(script, (string)fields[i], fields[i + 1]);
        }
        return script;
    }

    static GameObject Mark(float x, float y)
    {
        GameObject mark = new GameObject("Pos");
        mark.transform.position = new Vector3(x, y, 0);
        return mark;
    }

    /// <summary>
    /// Takes a flat list x0, y0, x1, y1 and makes one marker per pair. For example, Route(0, 0, -1,
    /// 0) gives markers at (0, 0) and (-1, 0).
    /// </summary>
    static Transform[] Route(params float[] xy)
    {
        Transform[] route = new Transform[xy.Length / 2];
        for (int i = 0; i < route.Length; i++)
        {
            route[i] = Mark(xy[2 * i], xy[2 * i + 1]).transform;
        }
        return route;
    }

    /// <summary>
    /// Makes count markers step apart, starting one step from the origin at height y. Line(3, 1)
    /// gives x = 1, 2, 3; Line(12, -0.5f, 0.5f) gives x = -0.5 down to -6 at y = 0.5.
    /// </summary>
    static Transform[] Line(int count, float step, float y = 0)
    {
        float[] xy = new float[2 * count];
        for (int i = 0; i < count; i++)
        {
            xy[2 * i] = step * (i + 1);
            xy[2 * i + 1] = y;
        }
        return Route(xy);
    }

    static Vector3 At(Component c)
    {
        return c.transform.position;
    }

    [Fact]
    public void GhostsTurnOnAbovePlayerAndCircleHarmlessWhileBlinking()
    {
        SpawnGhosts spawner = Enemy<SpawnGhosts>(0, 0);
        Ghost ghost = Enemy<Ghost>(0, 8, "speed", 2f, "width", 1f, "height", 1f);
        Host.Set(spawner, "ghost", new[] { ghost.gameObject });
        GameObject player = Player(3, 5);
        // With the player at x = 3 the ghost stays inactive.
        Host.Run(1);
        Assert.False(ghost.gameObject.activeSelf);

        // With the player directly below, the ghost turns on within half a second. Its collider is
        // off at first and it circles at radius 1 around its start (0, 8).
        player.transform.position = new Vector3(0, 5, 0);
        Host.Run(0.5f);
        Assert.True(ghost.gameObject.activeSelf);
        Assert.False(ghost.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1f, (At(ghost) - new Vector3(0, 8, 0)).magnitude, 3);
        Host.Run(1);
        // A second later both the collider and the sprite are on, and it is still on the radius-1
        // circle.
        Assert.True(ghost.GetComponent<BoxCollider2D>().enabled && ghost.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1f, (At(ghost) - new Vector3(0, 8, 0)).magnitude, 3);
    }

    [Fact]
    public void GirlDogShowsWithinTwoJumpsAndRunsItsRoute()
    {
        LevelScene.Box("Ground", 0, -0.5f, 100, 1);
        GameObject group = new GameObject("GirlDogs", typeof(GirlDogController));
        GirlDog dog = Enemy<GirlDog>(0, 1.5f, "target", Line(12, -0.5f, 0.5f));
        Host.Set(dog, "parent", group);
        Host.Set(group.GetComponent<GirlDogController>(), "obj", dog.gameObject);
        dog.transform.parent = group.transform;
        // Gravity is off, so any height change comes from the script.
        dog.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        GameObject player = Player(3, 0.5f);
        Host.Run(1);
        Assert.False(dog.gameObject.activeSelf);

        // The player at x = 3 does not trigger the dog; at x = 1.5 it appears and jumps above y =
        // 3 within 0.4 s.
        player.transform.position = new Vector3(1.5f, 0.5f, 0);
        Host.Run(0.4f);
        Assert.True(At(dog).y > 3);
        Host.Run(1.5f);
        // It lands back on y = 0.5 and runs left along its route. By 3.4 s the whole group object
        // has been destroyed.
        Assert.Equal(0.5f, At(dog).y, 2);
        Assert.True(At(dog).x < -1);
        Host.Run(1.5f);
        Assert.True(group == null);
    }

    [Fact]
    public void GuardThrowsOneBatonNearThePlayerOnlyFacingLeft()
    {
        GameObject baton = new GameObject("Baton", typeof(Baton), typeof(BoxCollider2D), typeof(Rigidbody2D));
        baton.GetComponent<BoxCollider2D>().isTrigger = true;
        Guard guard = Enemy<Guard>(0, 0, "leftPos", Mark(-2, 0), "rightPos", Mark(2, 0), "baton", Host.Prefab(baton));
        Player(3.5f, 0);
        // The guard patrols between x = -2 and 2 with the player at 3.5. By 3.9 s it is near the
        // right marker with nothing thrown yet.
        Host.Run(3.9f);
        Assert.InRange(At(guard).x, 1.5f, 2);
        Assert.Null(GameObject.Find("Baton(Clone)"));

        Host.Run(0.2f);
        GameObject thrown = GameObject.Find("Baton(Clone)");
        Assert.Equal(new Vector3(1, 1, 1), guard.transform.localScale);
        // Renaming the first baton means any later "Baton(Clone)" found would be a second throw.
        thrown.name = "Thrown";
        Host.Run(0.3f);
        // The baton goes left while above y = 0.8, and no second baton appears over the next 4 s.
        Assert.True(thrown.transform.position.x < 1.5f && thrown.transform.position.y > 0.8f);
        Host.Run(4);
        Assert.Null(GameObject.Find("Baton(Clone)"));
        Assert.InRange(At(guard).x, -2, 1);
    }

    [Fact]
    public void HedgehogRollsAndStandsTwoSecondsAtWaypointFive()
    {
        GameObject rolling = new GameObject("RollCollider");
        // Six markers at x = 1 to 6. While rolling, the roll collider is active and the box
        // collider is off.
        Hedgehog hedgehog = Enemy<Hedgehog>(0, 0, "target", Line(6, 1), "rolCol", rolling);
        Host.Run(1);
        Assert.True(rolling.activeSelf);
        Assert.False(hedgehog.GetComponent<BoxCollider2D>().enabled);

        Host.Run(3.5f);
        // By 4.5 s it stops exactly on the last marker at x = 6, where the two colliders swap.
        Assert.True(At(hedgehog) == new Vector3(6, 0, 0));
        Assert.False(rolling.activeSelf);
        Assert.True(hedgehog.GetComponent<BoxCollider2D>().enabled);
        Host.Run(1);
        // A second later it is rolling back left with the roll collider on again.
        Assert.True(At(hedgehog).x < 6);
        Assert.True(rolling.activeSelf);
    }

    [Fact]
    public void HoundDropsOnThePlayerBelowAndRunsLeft()
    {
        LevelScene.Box("Ground", 0, -0.5f, 100, 1);
        Hound hound = Enemy<Hound>(0, 5, "offSet", -1f);
        hound.gameObject.AddComponent<Rigidbody2D>();
        GameObject player = Player(8, 0.5f);
        Host.Run(1);
        // With the player 8 units away, the hound does not move.
        Assert.Equal(new Vector3(0, 5, 0), At(hound));

        // With the player at x = 1 below it, the hound lands on y = 0.5 within 0.8 s.
        player.transform.position = new Vector3(1, 0.5f, 0);
        Host.Run(0.8f);
        Assert.Equal(0.5f, At(hound).y, 2);
        float landed = At(hound).x;
        Host.Run(0.5f);
        // It then covers 4.5–5.5 units to the left in 0.5 s, about 10 units per second.
        Assert.InRange(landed - At(hound).x, 4.5f, 5.5f);
    }

    [Fact]
    public void JellyfishRisesToItsTopAndSinksToItsBottom()
    {
        Jellyfish jelly = Enemy<Jellyfish>(0, 0, "upPos", Mark(0, 2), "downPos", Mark(0, -1));
        // Reaches near the top marker at y = 2 after 4/3 s, and near the bottom marker at y = -1
        // 1.5 s later.
        Host.Run(4 / 3f);
        Assert.InRange(At(jelly).y, 1.95f, 2);
        Host.Run(1.5f);
        Assert.InRange(At(jelly).y, -1, -0.95f);
        Host.Run(1);
        // One more second puts it at 0.4–0.5 on the way back up.
        Assert.InRange(At(jelly).y, 0.4f, 0.5f);
    }

    [Fact]
    public void PiratePacesAlongXBetweenItsMarkers()
    {
        Pirate pirate = Enemy<Pirate>(0, 0, "startPos", Mark(2, 0), "endPos", Mark(-2, 1));
        Host.Run(1);
        // Starts moving left at about 1.5 units per second with scale x = 1.
        Assert.InRange(At(pirate).x, -1.55f, -1.45f);
        Assert.Equal(1f, pirate.transform.localScale.x);
        Host.Run(1);
        Assert.InRange(At(pirate).x, -1.05f, -0.9f);
        // By 2 s it has turned (scale -1) and is heading right. y stays 0 although endPos is at y
        // = 1, so only x follows the markers.
        Assert.Equal((0f, -1f), (At(pirate).y, pirate.transform.localScale.x));
        Host.Run(2.5f);
        // By 4.5 s it is near x = 1.25 and has turned again.
        Assert.InRange(At(pirate).x, 1.2f, 1.35f);
        Assert.Equal(1f, pirate.transform.localScale.x);
    }

    [Fact]
    public void PiranhaSwimsTwiceAsFastNearThePlayer()
    {
        Piranha piranha = Enemy<Piranha>(0, 0, "startPos", Mark(-4, 0), "endPos", Mark(4, 0));
        GameObject player = Player(6, 0);
        Host.Run(1);
        // Away from the player it moves 1 unit per second toward the left marker, facing with
        // scale x = -1.
        Assert.InRange(At(piranha).x, -1.05f, -0.95f);
        Assert.Equal(-1f, piranha.transform.localScale.x);

        player.transform.position = new Vector3(-2, 2, 0);
        Host.Run(1);
        // With the player nearby it covers 2 units in the next second and sets the animator bool
        // "fast".
        Assert.InRange(At(piranha).x, -3.1f, -2.9f);
        Assert.True(piranha.GetComponent<Animator>().GetBool("fast"));
        Host.Run(1);
        // It then turns at the left marker and comes back, with scale x = 1.
        Assert.InRange(At(piranha).x, -3.5f, -2.5f);
        Assert.Equal(1f, piranha.transform.localScale.x);
    }

    [Fact]
    public void UrchinCrawlsRoundItsRockTurningAtEachCorner()
    {
        // The markers form a unit square, traced from (0, 0) left, down, then right.
        Urchin urchin = Enemy<Urchin>(0, 0, "target", Route(0, 0, -1, 0, -1, -1, 0, -1), "urchin2", true);
        Host.Run(1);
        // After 1 s it is halfway down the left edge at rotation 180. Each further 0.7 s turns it
        // another 90 degrees, down to 0.
        Assert.Equal(-1f, At(urchin).x, 3);
        Assert.InRange(At(urchin).y, -0.6f, -0.4f);
        Assert.Equal(180f, urchin.transform.eulerAngles.z, 3);
        Host.Run(0.7f);
        Assert.Equal(90f, urchin.transform.eulerAngles.z, 3);
        Host.Run(0.7f);
        Assert.Equal(0f, urchin.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void SquirrelRunsItsLoopFeetToTheSurface()
    {
        // A unit square traced down first. The rotation steps through 90, 0, 270 and 180 as it
        // reaches each edge.
        Squirrel squirrel = Enemy<Squirrel>(0, 0, "target", Route(0, 0, 0, -1, -1, -1, -1, 0));
        Host.Run(0.3f);
        Assert.InRange(At(squirrel).y, -0.65f, -0.5f);
        Assert.Equal(90f, squirrel.transform.eulerAngles.z, 3);
        Host.Run(0.5f);
        Assert.Equal(0f, squirrel.transform.eulerAngles.z, 3);
        Host.Run(0.5f);
        Assert.Equal(-1f, At(squirrel).x, 3);
        Assert.Equal(270f, squirrel.transform.eulerAngles.z, 3);
        Host.Run(0.5f);
        Assert.Equal(180f, squirrel.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void OwlFliesItsRouteOnceThePlayerComesNearAndLeavesAtTwelve()
    {
        Owl owl = Enemy<Owl>(0, 0, "target", Line(13, 0.5f), "owlClip", AudioClip.Create("Owl", 44100, 1, 44100, false));
        GameObject player = Player(5, 0);
        Host.Run(1);
        // With the player at x = 5 the owl does not move.
        Assert.Equal(Vector3.zero, At(owl));

        // One frame with the player at 3.5 is enough to start it. Moving the player far away
        // afterwards does not stop it.
        player.transform.position = new Vector3(3.5f, 0, 0);
        Host.Frame();
        player.transform.position = new Vector3(50, 0, 0);
        Host.Run(0.5f);
        Assert.True(owl.GetComponent<AudioSource>().isPlaying);
        // It plays its clip and follows the 13 markers spaced 0.5 apart.
        Assert.InRange(At(owl).x, 2, 3.2f);
        Host.Run(0.3f);
        Assert.Equal(-1f, owl.transform.localScale.x);
        Host.Run(0.7f);
        // It flips to scale x = -1, then is destroyed by 1.5 s after starting.
        Assert.True(owl == null);
    }

    [Fact]
    public void PumpkinRollsUpAndDownLeftFasterWithinFive()
    {
        Pumpkin pumpkin = Enemy<Pumpkin>(0, 0);
        GameObject player = Player(8, 0);
        Host.Run(1);
        // With the player at x = 8 the pumpkin stays put.
        Assert.Equal(Vector3.zero, At(pumpkin));

        player.transform.position = new Vector3(6, 0, 0);
        Host.Run(0.5f);
        // With the player at 6 it rolls left along a diagonal where x equals -y, reaching about
        // 0.17 up after 0.5 s and back to y = 0 near x = -0.35 after 1 s.
        Assert.InRange(At(pumpkin).y, 0.16f, 0.19f);
        Assert.Equal(-At(pumpkin).y, At(pumpkin).x, 3);
        Host.Run(0.5f);
        Assert.InRange(At(pumpkin).y, -0.02f, 0.02f);
        Assert.InRange(At(pumpkin).x, -0.37f, -0.34f);

        // With the player at 3 it gains about 0.5 units in 0.5 s and sets the animator bool
        // "rolling".
        player.transform.position = new Vector3(3, 0, 0);
        Host.Run(0.5f);
        Assert.InRange(At(pumpkin).x, -0.9f, -0.85f);
        Assert.True(pumpkin.GetComponent<Animator>().GetBool("rolling"));
    }

    [Fact]
    public void Stage1RatsPatrolDuckAndHop()
    {
        LevelScene.Box("Ground", 0, -0.5f, 100, 1);
        // Three rat modes on one script: a walker with offSet 2 and speed 2, a ducker with offSet
        // 1 and speed 1, and a jumper with a Rigidbody2D.
        Stage1Enemies walker = Enemy<Stage1Enemies>(0, 0.5f, "movingRat", true, "offSet", 2f, "speed", 2f);
        Stage1Enemies ducker = Enemy<Stage1Enemies>(5, 0.5f, "duck", true, "offSet", 1f, "speed", 1f);
        Stage1Enemies jumper = Enemy<Stage1Enemies>(10, 0.5f, "jumpRat", true);
        jumper.gameObject.AddComponent<Rigidbody2D>();
        Host.Run(1.6f);
        // At 1.6 s the walker has not moved, the ducker has sunk to about y = 0.1, and the jumper
        // is on the ground.
        Assert.Equal(0f, At(walker).x);
        Assert.InRange(At(ducker).y, 0.05f, 0.15f);
        Assert.Equal(0.5f, At(jumper).y, 2);

        Host.Run(0.6f);
        // The walker reaches about x = -1 facing scale 1, then a second later is at the same x
        // facing -1. The jumper alternates between above y = 1 and back on the ground.
        Assert.InRange(At(walker).x, -1.2f, -0.8f);
        Assert.Equal(1f, walker.transform.localScale.x);
        Assert.True(At(jumper).y > 1);
        Host.Run(1);
        Assert.InRange(At(walker).x, -1.2f, -0.8f);
        Assert.Equal(-1f, walker.transform.localScale.x);
        Assert.Equal(0.5f, At(jumper).y, 2);
        Host.Run(2.1f);
        Assert.True(At(jumper).y > 1);
    }

    [Fact]
    public void MonkeyCountsOneKillCapsItsLeftSpeedAndExpires()
    {
        Monkey monkey = Enemy<Monkey>(0, 0);
        Rigidbody2D body = monkey.gameObject.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        body.velocity = new Vector2(-4, 0);
        Host.Frame();
        // One frame caps a leftward speed of 4 to 1.
        Assert.Equal(-1f, body.velocity.x);

        // Playing the death state counts exactly one kill in the static killCount.
        monkey.GetComponent<Animator>().Play("EnemyDeath");
        Host.Run(1);
        Assert.Equal(1, Monkey.killCount);
        // The monkey still exists at 4.9 s and is destroyed by 5.1 s.
        Host.Run(3.9f);
        Assert.False(monkey == null);
        Host.Run(0.2f);
        Assert.True(monkey == null);
    }
}
