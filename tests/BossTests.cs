/*
 * Plays each boss fight frame by frame through Host and checks what the scene shows: clones that
 * appear, positions, blinking renderers, the key and the sound object. Boss<T> builds a boss
 * tagged "Boss" on the Enemy layer, with a new SoundManager and Key object, and hands them to its
 * script by field name through Fields. Until steps frames until a condition holds or game time
 * reaches 90, then asserts it; Spawned and Hit are built on Until and on the static
 * Controller2D.bossDamaged flag. Four of the six fights end in KeyShowsAfter, which checks when
 * the key turns active.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>
    /// Both are replaced on each Boss call, so KeyShowsAfter checks the pair made for the latest
    /// boss.
    /// </summary>
    GameObject key, sound;

    static GameObject At(float x, float y, string name = "Point", params Type[] parts)
    {
        GameObject g = new GameObject(name, parts);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Prefab(string name, params Type[] parts)
    {
        return Host.Prefab(At(0, 0, name, parts));
    }

    /// <summary>
    /// Reads pairs as name, value, name, value; an odd count throws IndexOutOfRangeException at the
    /// last name, and a name that is not a string throws InvalidCastException.
    /// </summary>
    static void Fields(object component, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            Host.Set(component, (string)pairs[i], pairs[i + 1]);
        }
    }

    T Boss<T>(float x, float y, bool keyed = true) where T : MonoBehaviour
    {
        GameObject boss = At(x, y, typeof(T).Name, typeof(T), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource));
        boss.tag = "Boss";
        boss.layer = LayerMask.NameToLayer("Enemy");
        sound = new GameObject("SoundManager");
        key = new GameObject("Key");
        T script = boss.GetComponent<T>();
        Fields(script, "soundManager", sound);
        // With keyed false the script's key field is never set, and the Max fight, which passes
        // false, ends without KeyShowsAfter.
        if (keyed)
        {
            Fields(script, "key", key);
        }
        return script;
    }

    static void Until(Func<bool> done)
    {
        // The 90-second cap on Time.time stops a condition that never comes from looping forever;
        // the assert after the loop then fails.
        while (!done() && Time.time < 90)
        {
            Host.Frame();
        }
        Assert.True(done());
    }

    static GameObject Spawned(string name, GameObject old = null)
    {
        GameObject found = null;
        // The assignment inside the lambda keeps the last object found; passing old makes the wait
        // go on until an object by that name is a different one.
        Until(() => (found = GameObject.Find(name)) != null && found != old);
        return found;
    }

    // As Controller2D's stomp leaves an "Enemy": collider off, its death state, gone 0.3 s later.
    static void Stomp(GameObject enemy, string state)
    {
        enemy.GetComponent<BoxCollider2D>().enabled = false;
        enemy.GetComponent<Animator>().Play(state);
        UnityEngine.Object.Destroy(enemy, 0.3f);
    }

    static void Hit()
    {
        // The flag is set just before one frame runs, so whatever reads bossDamaged sees it in
        // that frame.
        Controller2D.bossDamaged = true;
        Host.Frame();
    }

    static bool Blinks(Renderer renderer)
    {
        // Gives true only when enabled differs before and after a single frame, so a renderer that
        // holds still in either state fails.
        bool shown = renderer.enabled;
        Host.Frame();
        return renderer.enabled != shown;
    }

    void KeyShowsAfter(float seconds)
    {
        // Brackets the activation in a 0.2 s window: the key must still be inactive at seconds -
        // 0.1 and active at seconds + 0.1 after the call.
        Host.Run(seconds - 0.1f);
        Assert.False(key.activeSelf);
        Host.Run(0.2f);
        Assert.True(key.activeSelf);
        Assert.True(sound == null);
    }

    [Fact]
    public void HarambeSpawnsMonkeysDropsPlatformsAndDiesAtEightKills()
    {
        LevelScene.Box("Floor", 0, -0.5f, 20, 1, "Platform");
        Harambe harambe = Boss<Harambe>(0, 0.6f);
        GameObject cam = At(0, 3, "Main Camera");
        GameObject[] platforms = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            platforms[i] = LevelScene.Box("Platform" + i, i * 3 - 4.5f, 3, 1.8f, 0.3f, "Platform");
            // Every platform starts kinematic; the loop below reads a non-kinematic body as a
            // dropped platform.
            platforms[i].AddComponent<Animator>().enabled = false;
            platforms[i].AddComponent<Rigidbody2D>().isKinematic = true;
        }
        GameObject monkey = Prefab("Monkey", typeof(Monkey), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator));
        monkey.tag = "Enemy";
        monkey.layer = LayerMask.NameToLayer("Enemy");
        Host.Transition(monkey.GetComponent<Animator>(), "death", "EnemyDeath");
        LevelScene.Players(-8, 1);
        Fields(harambe, "cam", cam, "monkey", monkey, "platform", platforms, "monkeyPos", new[] { At(-6, 2), At(6, 2), At(7, 2) });

        // No monkey may exist at 2.4 s, but one must appear later, and by then the camera must
        // have left y = 3.
        Host.Run(2.4f);
        Assert.Null(GameObject.Find("Monkey(Clone)"));
        Spawned("Monkey(Clone)");
        Assert.NotEqual(3f, cam.transform.position.y);
        // The dropped count is kills / 2, taken in this order: at kills = 5, i < 2 holds for
        // order[0] and order[1], so platforms 3 and 2 must be non-kinematic while 0 and 1 stay
        // kinematic.
        int[] order = { 3, 2, 0, 1 };
        for (int kills = 1; kills <= 8; kills++)
        {
            GameObject target = null;
            // A monkey with its collider off is ignored, so a stomped clone that is still fading
            // is not taken as the next target.
            Until(() => (target = GameObject.Find("Monkey(Clone)")) != null && target.GetComponent<BoxCollider2D>().enabled);
            Transform player = GameObject.FindGameObjectWithTag("Player").transform;
            // The player is put 1.5 above the monkey, and then the loop waits until
            // Monkey.killCount reaches this round's count.
            player.position = target.transform.position + Vector3.up * 1.5f;
            Until(() => Monkey.killCount == kills);
            // The player goes back to x = -9 before the platform check, away from where the next
            // monkey appears.
            player.position = new Vector3(-9, 0.6f, 0);
            Host.Frame();
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(i < kills / 2, !platforms[order[i]].GetComponent<Rigidbody2D>().isKinematic);
            }
        }
        KeyShowsAfter(5);
    }

    static GameObject Fist(bool right)
    {
        GameObject parent = new GameObject("Punch");
        GameObject start = At(0, 0, "Start"), mid = At(right ? 1 : -1, 0, "Mid"), fist = At(0, 0, "Fist", typeof(Punch), typeof(Animator), typeof(AudioSource));
        foreach (GameObject part in new[] { start, mid, fist })
        {
            part.transform.SetParent(parent.transform);
        }
        Fields(fist.GetComponent<Punch>(), "startPos", start, "midPos", mid, "parent", parent, "right", right);
        return Host.Prefab(parent);
    }

    static GameObject Coin(bool right)
    {
        GameObject coin = Prefab("Coin", typeof(Coin), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource));
        Fields(coin.GetComponent<Coin>(), "right", right);
        return coin;
    }

    [Fact]
    public void MaxIsHitOnlyOnItsMax3FrameOncePerShowingWhilePunchesAndCoinsCome()
    {
        Max max = Boss<Max>(0, 0, false);
        max.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject[] spots = { At(-2, 0), At(2, 0) };
        Fields(max, "pos", spots);
        SpriteRenderer look = max.GetComponent<SpriteRenderer>();
        // The test drives Max's look itself: on each frame the sprite follows the animator's
        // "showing" bool, Max_3 while it is true and Transparent otherwise, and MaxHidden is
        // played while it is false.
        look.sprite = Host.Sprite("Transparent");
        Animator anim = max.GetComponent<Animator>();
        Host.Transition(anim, "damaged", "MaxDamaged");
        At(-6, 0, "posLeft");
        At(6, 0, "posRight");
        Fields(At(0, 3, "PunchController", typeof(PunchController)).GetComponent<PunchController>(), "punch", new[] { Fist(true), Fist(false) });
        Fields(At(0, 5, "CoinSpawn", typeof(CoinSpawn), typeof(Animator)).GetComponent<CoinSpawn>(), "coin", new[] { Coin(true), Coin(false) });

        int punches = 0, coins = 0;
        float reach = 0, died = 0, coined = 0;
        GameObject punch = null, coin = null;
        while (Time.time < 28)
        {
            Host.Frame();
            bool showing = anim.GetBool("showing");
            look.sprite = Host.Sprite(showing ? "Max_3" : "Transparent");
            if (!showing)
            {
                anim.Play("MaxHidden");
            }
            // Whenever Max's collider is on, Max must stand on one of the two spots, and
            // bossDamaged is raised on that frame.
            if (max.GetComponent<BoxCollider2D>().enabled)
            {
                Assert.Contains(max.transform.position, spots.Select(s => s.transform.position));
                Controller2D.bossDamaged = true;
            }
            if (Max.isDead && died == 0)
            {
                died = Time.time;
            }
            GameObject p = GameObject.Find("Punch(Clone)"), c = GameObject.Find("Coin(Clone)");
            if (p != null)
            {
                // Counts each distinct Punch clone once, however many frames it lives.
                punches += p != punch ? 1 : 0;
                punch = p;
                // Child 2 is the Fist, the third part parented in Fist(), after Start and Mid.
                reach = Math.Max(reach, Math.Abs(p.transform.GetChild(2).localPosition.x));
            }
            if (c != null && c != coin)
            {
                // A new coin is counted only while Max is alive, and its arrival time is kept in
                // coined.
                coins += Max.isDead ? 0 : 1;
                coin = c;
                coined = Time.time;
            }
            else if (c != null && c.GetComponent<BoxCollider2D>().enabled)
            {
                // A coin's collider must stay off until about 1.5 s after the coin first appears;
                // on the first frame it is on, the time is checked and the coin is stomped, which
                // turns the collider off, so this branch runs once per coin.
                Assert.InRange(Time.time - coined, 1.45f, 1.55f);
                Stomp(c, "CoinDeath");
            }
        }
        // Max must die between 18 and 18.3 s with life 0, after exactly three punches and four
        // coins spawned while alive, and a Fist must have reached 2.4 to 5 units out.
        Assert.InRange(died, 18, 18.3f);
        Assert.Equal(0, Max.life);
        Assert.Equal(3, punches);
        Assert.InRange(reach, 2.4f, 5);
        Assert.Equal(4, coins);
        Assert.True(sound == null);
    }

    [Fact]
    public void SkaterRidesItsPointsThrowsAnvilsAndDiesAfterThreeHits()
    {
        Skater skater = Boss<Skater>(1, 1);
        // FreezeAll makes the stub's Freeze zero both velocity axes, so the skater moves only by
        // direct position changes.
        skater.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        // The points run along y = 0 from x = 1 to 5, then back along y = 1 from x = 5 to 1: point
        // 2 is (3, 0), point 7 is (3, 1) and point 9 is (1, 1).
        GameObject[] points = Enumerable.Range(0, 10).Select(i => At(i < 5 ? i + 1 : 10 - i, i < 5 ? 0 : 1)).ToArray();
        Rigidbody2D[] anvils = new Rigidbody2D[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject anvil = Prefab(i == 0 ? "AnvilRight" : "AnvilLeft", typeof(Anvil), typeof(BoxCollider2D), typeof(Rigidbody2D));
            anvil.GetComponent<Anvil>().left = i == 1;
            anvils[i] = anvil.GetComponent<Rigidbody2D>();
        }
        Fields(skater, "pos", points, "move", new bool[10], "anvilRight", anvils[0], "anvilLeft", anvils[1], "damagedSprite", Host.Sprite("SkaterDamaged"));
        Animator anim = skater.GetComponent<Animator>();
        Host.Transition(anim, "throw", "SkaterThrow");
        Host.Transition(anim, "climb", "SkaterClimb");
        SpriteRenderer look = skater.GetComponent<SpriteRenderer>();

        // By 3.9 s the skater blinks at point 9 with its collider off, and the anvils appear at
        // points 2 and 7.
        Host.Run(3.9f);
        Assert.True(Blinks(look));
        Assert.Equal(points[9].transform.position, skater.transform.position);
        Assert.False(skater.GetComponent<BoxCollider2D>().enabled);
        Assert.True(points[2].transform.position == Spawned("AnvilRight(Clone)").transform.position);
        Assert.True(points[7].transform.position == Spawned("AnvilLeft(Clone)").transform.position);
        Hit();
        Assert.Equal("SkaterDamaged", look.sprite.name);
        // Each hit is followed by 1.1 s of play, and the third one is followed by the 5.5 s key
        // check.
        Host.Run(1.1f);
        Hit();
        Host.Run(1.1f);
        Hit();
        KeyShowsAfter(5.5f);
    }

    [Fact]
    public void TheCaptainJumpsBetweenPlatformsDropsBarrelsAndDiesAfterThreeHits()
    {
        GameObject[] grounds = new GameObject[6];
        for (int i = 0; i < 5; i++)
        {
            // Five short ledges at x = -8, -4, 0, 4, 8 and y = 1.9, above a wide floor, ground5,
            // at y = -0.5.
            grounds[i] = LevelScene.Box("ground" + i, i * 4 - 8, 1.9f, 4, 0.2f, "Platform");
        }
        grounds[5] = LevelScene.Box("ground5", 0, -0.5f, 40, 1, "Platform");
        TheCaptain captain = Boss<TheCaptain>(0, 0.6f);
        GameObject air = At(0, 6);
        Rigidbody2D[] barrels = new Rigidbody2D[2];
        for (int i = 0; i < 2; i++)
        {
            barrels[i] = Prefab(i == 0 ? "BarrelLeft" : "BarrelRight", typeof(Barrel), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(AudioSource)).GetComponent<Rigidbody2D>();
        }
        bool[] on = new bool[6];
        Fields(captain, "onPlatform", on, "platform", grounds, "airPos", air, "feet", new GameObject("Feet"), "posL", At(-3, 6), "posR", At(3, 6), "barrelLeft", barrels[0], "barrelRight", barrels[1]);

        Host.Run(2.9f);
        // At 2.9 s the captain must blink and be kinematic; it must then stand on the floor
        // (on[5]) and later on one of the five ledges.
        Assert.True(Blinks(captain.GetComponent<SpriteRenderer>()));
        Assert.True(captain.GetComponent<Rigidbody2D>().isKinematic);
        Until(() => on[5]);
        Until(() => on.Take(5).Any(o => o));
        for (int i = 0; i < 3; i++)
        {
            Until(() => captain.grounded);
            Hit();
            if (i < 2)
            {
                // i * 6 - 3 gives -3 for the first hit (BarrelLeft, posL) and 3 for the second
                // (BarrelRight, posR); after each of these hits the captain must be at airPos.
                Assert.Equal(i * 6 - 3, Spawned(i == 0 ? "BarrelLeft(Clone)" : "BarrelRight(Clone)").transform.position.x);
                Assert.True(air.transform.position == captain.transform.position);
            }
        }
        KeyShowsAfter(5.5f);
    }

    [Fact]
    public void WolfLandsFromAPointOnceTheColumnSettlesRunsAtThePlayerAndDiesAfterThreeHits()
    {
        // Only a bare object tagged Player, at x = 10, stands in for the player in this fight.
        At(10, 0.5f, "BusterBunny").tag = "Player";
        LevelScene.Box("Ground", 0, -0.5f, 8, 1);
        Wolf wolf = Boss<Wolf>(0, 4);
        GameObject column = At(0, 5), mid = At(0, 5);
        GameObject[] points = { At(-2, 3), At(-1, 3), At(1, 3), At(2, 3) };
        Fields(wolf, "column", column, "columnLeft", At(-3, 5), "columnMid", mid, "columnRight", At(3, 5), "pos", points, "feet", new GameObject("Feet"));
        Animator anim = wolf.GetComponent<Animator>();

        Host.Frame();
        // After a single frame the column has already moved left of x = 0.
        Assert.True(column.transform.position.x < 0);
        Until(() => anim.GetBool("grounded"));
        // The wolf must report grounded between 3.5 and 7.5 s, with the column back on the
        // columnMid position.
        Assert.InRange(Time.time, 3.5f, 7.5f);
        Assert.Equal(mid.transform.position, column.transform.position);
        float x = wolf.transform.position.x;
        // The wolf must stand within 0.1 in x of one of the four points; 0.1 s later it must be
        // 0.5 further right, toward the player at x = 10.
        Assert.Contains(points, p => Math.Abs(p.transform.position.x - x) < 0.1f);
        Host.Run(0.1f);
        Assert.Equal(x + 0.5f, wolf.transform.position.x, 2);
        for (int i = 0; i < 3; i++)
        {
            Hit();
            Host.Run(1.1f);
        }
        KeyShowsAfter(3.9f);
    }

    [Fact]
    public void EndingAfterMaxSavesTheFinishMovesThePlayerAndLoadsTheOutro()
    {
        LevelScene.Box("Ground", 0, -0.5f, 40, 1);
        LevelScene.Players(0, 1);
        FinalBossOut end = At(0, 0, "FinalBossOut", typeof(FinalBossOut), typeof(AudioSource)).GetComponent<FinalBossOut>();
        end.curtain = At(0, 5, "Curtain", typeof(SpriteRenderer));
        end.curtainUpPos = At(0, 5);
        end.curtainDownPos = At(0, 0);
        end.playerEndPos = At(5, 0.5f);
        end.fadeScreen = new GameObject("Fade");
        end.canvas = new GameObject("Canvas");
        end.babsBunny = new GameObject("BabsBunny");
        end.black = new GameObject("Black");
        // One second of play before Max.isDead and Direction.dirRight are set.
        Host.Run(1);
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        Max.isDead = true;
        Direction.dirRight = true;
        // Half a second after the flags, the player has not moved and the save still holds stage
        // 0, level 0.
        Host.Run(0.5f);
        Assert.Equal(0f, player.transform.position.x, 2);
        Assert.Equal((0, 0), (Save().stageNo, Save().levelNo));
        // At 6.9 s after the flags the curtain is down at y = 0 and BabsBunny is still inactive;
        // at 7.3 s BabsBunny is active and the player is at playerEndPos, x = 5.
        Host.Run(6.4f);
        Assert.Equal(0f, end.curtain.transform.position.y, 2);
        Assert.False(end.babsBunny.activeSelf);
        Host.Run(0.4f);
        Assert.True(end.babsBunny.activeSelf);
        Assert.Equal(5f, player.transform.position.x, 2);
        // The scene is still "" at 17.9 s after the flags, and "Outro" at 18.3 s.
        Host.Run(10.6f);
        Assert.Equal("", Scene());
        Host.Run(0.4f);
        Assert.Equal("Outro", Scene());
    }
}
