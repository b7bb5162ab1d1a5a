/*
 * Checks moving platforms, falling traps, thrown objects and screen-edge helpers against a real
 * player built by LevelScene.Players. Bunny lays a 100-wide ground whose top is at y = 0 and lets
 * the player settle for 0.1 s. Platform builds a 2 × 0.5 box with a PlatformController that
 * carries Player-layer objects, attaches the script under test with its float settings, and drops
 * the player just above it. Rise, Feet and the assertions read positions after fixed runs of
 * Host.Run, with keys held through Host.Press.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests : GameTest
{
    static GameObject Bunny(float x, float y)
    {
        // The ground is centred at y = -0.5 with height 1, so its top is at y = 0, which is why a
        // standing player's Feet read 0.
        LevelScene.Box("Ground", 0, -0.5f, 100, 1);
        LevelScene.Players(x, y);
        Host.Run(0.1f);
        return GameObject.FindGameObjectWithTag("Player");
    }

    static Transform Platform<T>(float y, out GameObject bunny, params (string, float)[] fields) where T : MonoBehaviour
    {
        // The box is 0.5 high, so its top is at y + 0.25. The player appears 0.8 above the centre
        // and lands on that top, which the Feet checks compare with position.y + 0.25.
        GameObject box = LevelScene.Box("Platform", 0, y, 2, 0.5f);
        PlatformController controller = box.AddComponent<PlatformController>();
        controller.passengerMask = LayerMask.GetMask("Player");
        controller.verticalRayCount = 9;
        T script = box.AddComponent<T>();
        // Each named value in fields is set the same way as the controller; a tuple such as
        // ("xDir", 1) converts its 1 to 1f.
        Host.Set(script, "controller", controller);
        foreach ((string name, float value) in fields)
        {
            Host.Set(script, name, value);
        }
        bunny = Bunny(0, y + 0.8f);
        return box.transform;
    }

    static float Rise(Transform platform, float seconds)
    {
        // Returns the vertical change over the run, negative when the platform goes down, so two
        // successive calls measure displacement over equal intervals.
        float y = platform.position.y;
        Host.Run(seconds);
        return platform.position.y - y;
    }

    static T Thing<T>(float x, float y, params System.Type[] parts) where T : MonoBehaviour
    {
        GameObject thing = new GameObject(typeof(T).Name, parts);
        thing.transform.position = new Vector3(x, y, 0);
        // The script is added after the listed parts, so those parts already exist when Unity
        // wakes it.
        return thing.AddComponent<T>();
    }

    static AudioClip Clip()
    {
        // 4410 mono samples at 44100 Hz make a 0.1-second clip.
        return AudioClip.Create("clip", 4410, 1, 44100, false);
    }

    [Fact]
    public void Platform43ShuttlesCarryingThePlayer()
    {
        // With xDir 1 and delay 1 the platform is near x = 1 at 0.9 s and back near 0 at 1.9 s;
        // the player's x tracks it within 0.02, and its feet stay on the top at 2 + 0.25.
        Transform platform = Platform<Platform43>(2, out GameObject bunny, ("xDir", 1), ("delay", 1));
        Host.Run(0.9f);
        Assert.Equal(1f, platform.position.x, 0.02f);
        Assert.Equal(platform.position.x, bunny.transform.position.x, 0.02f);
        Host.Run(1);
        Assert.Equal(0f, platform.position.x, 0.1f);
        Assert.Equal(platform.position.x, bunny.transform.position.x, 0.02f);
        Assert.Equal(2.25f, Feet(bunny), 2);
    }

    [Fact]
    public void FallingPlatformFallsFasterAndFasterUnderThePlayer()
    {
        Transform platform = Platform<FallingPlatform>(10, out GameObject bunny);
        Host.Run(0.5f);
        // Under constant acceleration, successive displacements over equal steps differ by a·Δt².
        // The second step being 10 × 0.25² = 0.625 lower than the first means the platform falls
        // with an acceleration of 10 units/s².
        float first = Rise(platform, 0.25f);
        Assert.Equal(first - 10 * 0.25f * 0.25f, Rise(platform, 0.25f), 2);
        Assert.Equal(platform.position.y + 0.25f, Feet(bunny), 2);
    }

    [Fact]
    public void Platform63RisesOnceTouchedAndStops()
    {
        Transform platform = Platform<Platform63>(20, out GameObject bunny);
        Host.Run(0.5f);
        // Half a second after the player lands, the platform rises 0.3 in 0.2 s, or 1.5 units per
        // second. It ends between 21.26 and 21.29, about 1.27 above its start, with the player
        // still on top.
        Assert.Equal(0.3f, Rise(platform, 0.2f), 3);
        Host.Run(1);
        Assert.InRange(platform.position.y, 21.26f, 21.29f);
        Assert.Equal(platform.position.y + 0.25f, Feet(bunny), 2);
    }

    [Fact]
    public void PlatformTriggerSinksUnderThePlayerAndReturns()
    {
        Transform platform = Platform<PlatformTrigger>(2, out GameObject bunny);
        Host.Run(1);
        // With the player aboard, the platform drops 0.5 over the second second. Holding right and
        // pressing space takes the player off onto the ground (Feet 0), after which the platform
        // climbs back to exactly y = 2 within two more seconds.
        Assert.Equal(-0.5f, Rise(platform, 1), 2);
        Assert.Equal(platform.position.y + 0.25f, Feet(bunny), 2);
        Host.Press(KeyCode.RightArrow);
        Host.Press(KeyCode.Space);
        Host.Run(2);
        Assert.Equal(0f, Feet(bunny), 2);
        Host.Run(2);
        Assert.Equal(2f, platform.position.y, 3);
    }

    [Fact]
    public void SpikeTrapShakesThenFalls()
    {
        Bunny(0, 0.6f);
        SpikeTrap trap = Thing<SpikeTrap>(3, 6, typeof(Animator), typeof(Rigidbody2D));
        // The player starts 3 units left of the trap, the same as offSet, and no key is held. The
        // trap shakes in place by 0.4 s; by 0.8 s the animator is off and it has fallen.
        trap.offSet = 3;
        Host.Run(0.4f);
        Assert.True(trap.GetComponent<Animator>().enabled);
        Assert.Equal(6f, trap.transform.position.y);
        Host.Run(0.4f);
        Assert.False(trap.GetComponent<Animator>().enabled);
        Assert.True(trap.transform.position.y < 5.9f);
    }

    [Fact]
    public void Trap1FallsOnceThePlayerIsBelow()
    {
        GameObject bunny = Bunny(0, 0.6f);
        Trap1 trap = Thing<Trap1>(3, 6, typeof(Rigidbody2D));
        // With offSet 1, the trap holds at y = 6 for the first half second while the player walks
        // right toward x = 3, and is below 5.5 half a second later.
        trap.offSet = 1;
        Host.Press(KeyCode.RightArrow);
        Host.Run(0.5f);
        Assert.Equal(6f, trap.transform.position.y);
        Host.Run(0.5f);
        Assert.True(trap.transform.position.y < 5.5f);
    }

    [Fact]
    public void ChandelierFallsAndBreaksOnTheGround()
    {
        Bunny(1, 0.6f);
        // The chandelier hangs just right of the player. Its 0.5 collider must reach the ground
        // top at y = 0 within 0.6 s and be disabled there, and the object is destroyed 0.3 s
        // later.
        Chandelier chandelier = Thing<Chandelier>(1.55f, 3.5f, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource));
        chandelier.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Host.Set(chandelier, "breakClip", Clip());
        Host.Run(0.6f);
        Assert.Equal(0f, chandelier.GetComponent<BoxCollider2D>().bounds.min.y, 1);
        Assert.False(chandelier.GetComponent<BoxCollider2D>().enabled);
        Host.Run(0.3f);
        Assert.True(chandelier == null);
    }

    [Fact]
    public void SpikeBallMovesBetweenItsEndsWaitingAtEach()
    {
        GameObject up = new GameObject("Up"), down = new GameObject("Down");
        down.transform.position = new Vector3(0, -2, 0);
        SpikeBall ball = Thing<SpikeBall>(0, 0), plain = Thing<SpikeBall>(0, 0);
        Host.Set(ball, "upPos", up);
        Host.Set(ball, "downPos", down);
        // Both balls share the ends at the origin and y = -2, but only one has spike2 set. That
        // one reaches the bottom by 2.9 s while the plain one is still near -1.8. It then returns
        // to 0 by 4.1 s, waits there through 5.9 s, and is about halfway down again at 6.5 s.
        Host.Set(ball, "spike2", true);
        Host.Set(plain, "upPos", up);
        Host.Set(plain, "downPos", down);
        Host.Run(2.9f);
        Assert.Equal(-2f, ball.transform.position.y, 3);
        Assert.Equal(-1.8f, plain.transform.position.y, 1);
        Host.Run(1.2f);
        Assert.Equal(0f, ball.transform.position.y, 3);
        Host.Run(1.8f);
        Assert.Equal(0f, ball.transform.position.y, 3);
        Host.Run(0.6f);
        Assert.Equal(-1f, ball.transform.position.y, 1);
    }

    [Fact]
    public void AnvilFliesTheWayLeftSays()
    {
        Anvil left = Thing<Anvil>(0, 0, typeof(Rigidbody2D)), right = Thing<Anvil>(0, 0, typeof(Rigidbody2D));
        Anvil farLeft = Thing<Anvil>(0, 0, typeof(Rigidbody2D)), farRight = Thing<Anvil>(0, 0, typeof(Rigidbody2D));
        // The chained assignment sets left on two anvils and anvil2 on the two far ones. In 0.5 s
        // plain anvils pass 0.9 units in their direction and anvil2 ones pass 1.9, and the plain
        // ones are gone by 3.1 s.
        left.left = farLeft.left = farLeft.anvil2 = farRight.anvil2 = true;
        Host.Run(0.5f);
        Assert.True(left.transform.position.x < -0.9f && right.transform.position.x > 0.9f);
        Assert.True(farLeft.transform.position.x < -1.9f && farRight.transform.position.x > 1.9f);
        Assert.True(left.transform.position.y > 0.5f);
        Host.Run(2.6f);
        Assert.True(left == null && right == null);
    }

    [Fact]
    public void BarrelBouncesOffPlatformsAndLosesItsFeetAfterThreeHits()
    {
        // The deck is tagged Platform. The barrel bounces up and to the right off it, keeps its
        // Feet child through 1.2 s and loses it by 2.0 s.
        LevelScene.Box("Deck", 0, -0.5f, 100, 1, "Platform");
        Barrel barrel = Thing<Barrel>(0, 1, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(AudioSource));
        GameObject feet = new GameObject("Feet");
        feet.transform.SetParent(barrel.transform);
        Host.Set(barrel, "feet", feet);
        Host.Set(barrel, "hitClip", Clip());
        Host.Run(0.6f);
        Assert.True(barrel.transform.position.y > 0.7f && barrel.transform.position.x > 0.5f);
        Host.Run(0.6f);
        Assert.True(feet != null);
        Host.Run(0.8f);
        Assert.True(feet == null);
    }

    [Fact]
    public void BatonIsThrownUpAndLeft()
    {
        Baton baton = Thing<Baton>(0, 0, typeof(Rigidbody2D));
        Host.Run(0.3f);
        Assert.True(baton.transform.position.x < -0.8f && baton.transform.position.y > 0.8f);
    }

    [Fact]
    public void BucketFliesToWhereThePlayerWasAndIsGoneAfterThreeSeconds()
    {
        GameObject bunny = Bunny(0, 0.6f);
        // The aim is taken before the player moves, and the bucket must stay on the line toward
        // that point. With speed 2 it is 4 units along that line after 2 s, within 0.01, even
        // though the player has run past x = 4.
        Vector3 aim = bunny.transform.position;
        Bucket bucket = Thing<Bucket>(4, 3.5f);
        bucket.speed = 2;
        Host.Press(KeyCode.RightArrow);
        Host.Run(2);
        Assert.True(bunny.transform.position.x > 4);
        Assert.True((bucket.transform.position - new Vector3(4, 3.5f, 0) - (aim - new Vector3(4, 3.5f, 0)).normalized * 4).magnitude < 0.01f);
        Assert.Equal(1f, bucket.transform.localScale.x);
        Host.Run(1.05f);
        Assert.True(bucket == null);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CrabShellFliesAtFiveUnarmedForItsFirstMoment(bool left)
    {
        CrabShell shell = Thing<CrabShell>(0, 0, typeof(BoxCollider2D), typeof(Rigidbody2D));
        // Gravity is off, so only the launch speed moves the shell. Its collider is off at 0.35 s
        // and on by 1 s. By then the shell has gone about 4.9 units, about 5 per second, in the
        // direction left chooses, with scale.x -1 for left.
        shell.GetComponent<Rigidbody2D>().gravityScale = 0;
        shell.left = left;
        Host.Run(0.35f);
        Assert.False(shell.GetComponent<BoxCollider2D>().enabled);
        Host.Run(0.65f);
        Assert.True(shell.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(left ? -4.9f : 4.9f, shell.transform.position.x, 1);
        Assert.Equal(left ? -1f : 1f, shell.transform.localScale.x);
    }

    [Fact]
    public void EdgeWallsArePinnedToTheScreenEdges()
    {
        // The camera sits at (0, 1, -10), and the six walls start at y = 0..5 so each can be told
        // apart.
        new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 1, -10);
        GameObject[] walls = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            walls[i] = new GameObject("Wall");
            walls[i].transform.position = new Vector3(0, i, 0);
        }
        Collider63 c63 = Thing<Collider63>(0, 0);
        c63.leftCol = walls[0];
        c63.rightCol = walls[1];
        MaxCollder max = Thing<MaxCollder>(0, 0);
        max.leftCol = walls[2];
        max.rightCol = walls[3];
        max.enemyLeftCol = walls[4];
        max.enemyRightCol = walls[5];
        Host.Frame();
        // edge is 5 × 1280 / 720 ≈ 8.889. After one frame, even-index walls must sit at -edge and
        // odd ones at +edge, and walls 2 to 5 must keep their heights.
        float edge = 5 * 1280 / 720f;
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(i % 2 == 0 ? -edge : edge, walls[i].transform.position.x, 3);
        }
        Assert.Equal(new[] { 2f, 3, 4, 5 }, new[] { walls[2], walls[3], walls[4], walls[5] }.Select(w => w.transform.position.y));
    }

    [Fact]
    public void VerticalCameraTargetFollowsTheJumpingPlayersHeight()
    {
        GameObject bunny = Bunny(0, 0.6f);
        VerticalCameraTarget target = Thing<VerticalCameraTarget>(3, 0);
        // The target must copy only the player's y, keeping its own x = 3 and z = 0, after a 0.3 s
        // jump lifts the player above y = 1.5.
        target.target = bunny;
        Host.Press(KeyCode.Space);
        Host.Run(0.3f);
        Assert.True(bunny.transform.position.y > 1.5f);
        Assert.Equal(new Vector3(3, bunny.transform.position.y, 0), target.transform.position);
    }

    [Fact]
    public void BunnyMaskFollowsBusterBunnyAndMasksOnlyInLevel13()
    {
        GameObject bunny = Bunny(0, 0.6f);
        Sprite pose = Host.Sprite("BusterBunny_3"), shape = Host.Sprite("BunnyMask_3");
        bunny.GetComponent<SpriteRenderer>().sprite = pose;
        BunnyMask mask = Thing<BunnyMask>(5, 5, typeof(SpriteMask));
        // The two arrays pair up by index: the player's sprite is pose, at index 1, so the mask
        // must show shape, also at index 1, while it follows the player.
        mask.playerSprites = new[] { Host.Sprite("BusterBunny_0"), pose };
        mask.maskSprites = new[] { Host.Sprite("BunnyMask_0"), shape };
        Host.Press(KeyCode.RightArrow);
        Host.Run(0.5f);
        Assert.Equal(bunny.transform.position, mask.transform.position);
        Assert.Equal(shape, mask.GetComponent<SpriteMask>().sprite);
        Assert.False(mask.GetComponent<SpriteMask>().enabled);
        // The mask stays off until an object named "1-3" exists; one frame later it is enabled and
        // the player renders only inside it.
        new GameObject("1-3");
        Host.Frame();
        Assert.True(mask.GetComponent<SpriteMask>().enabled);
        Assert.Equal(SpriteMaskInteraction.VisibleInsideMask, bunny.GetComponent<SpriteRenderer>().maskInteraction);
    }
}
