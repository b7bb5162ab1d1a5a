using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds, in code, what a level scene holds: boxes for the ground, the "PlayerManager" object with
/// PlayerManager and SaveManager, the four character prefabs and the joystick. The start and the
/// tests share it.
/// </summary>
public static class LevelScene
{
    public static GameObject Box(string name, float x, float y, float width, float height, string tag = "Ground", string layer = "Ground")
    {
        GameObject box = new GameObject(name, typeof(BoxCollider2D)) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        box.transform.position = new Vector3(x, y, 0);
        box.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    static GameObject Character<T>(string name) where T : MonoBehaviour
    {
        GameObject character = new GameObject(name, typeof(T), typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource)) { tag = "Player", layer = LayerMask.NameToLayer("Player") };
        character.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 1f);
        character.GetComponent<Rigidbody2D>().isKinematic = true;
        Controller2D controller = character.GetComponent<Controller2D>();
        controller.collisionMask = LayerMask.GetMask("Ground");
        controller.enemyLayer = LayerMask.GetMask("Enemy");
        controller.furrball = typeof(T) == typeof(Furrball);
        GameObject tornado = new GameObject("Tornado", typeof(Tornado), typeof(BoxCollider2D), typeof(Rigidbody2D));
        tornado.GetComponent<Rigidbody2D>().isKinematic = true;
        Host.Set(character.GetComponent<T>(), "tornado", Host.Prefab(tornado));
        return Host.Prefab(character);
    }

    /// <summary>
    /// The joystick and the player manager at (x, y). The save starts at stage 1, level 1 with 3
    /// lives when there is none yet.
    /// </summary>
    public static PlayerManager Players(float x, float y)
    {
        GameObject stick = new GameObject("Joystick", typeof(RectTransform), typeof(FixedJoystick));
        GameObject background = new GameObject("Background", typeof(RectTransform));
        GameObject handle = new GameObject("Handle", typeof(RectTransform));
        background.transform.SetParent(stick.transform);
        handle.transform.SetParent(background.transform);
        ((RectTransform)background.transform).sizeDelta = new Vector2(200, 200);
        FixedJoystick joystick = stick.GetComponent<FixedJoystick>();
        joystick.background = (RectTransform)background.transform;
        joystick.handle = (RectTransform)handle.transform;

        GameObject manager = new GameObject("PlayerManager", typeof(SaveManager), typeof(PlayerManager));
        manager.transform.position = new Vector3(x, y, 0);
        SaveManager save = manager.GetComponent<SaveManager>();
        save.stageNo = 1;
        save.levelNo = 1;
        save.lifeCount = 3;
        PlayerManager players = manager.GetComponent<PlayerManager>();
        players.joystickPrefab = joystick;
        players.busterBunny = Character<BusterBunny>("BusterBunny");
        players.pluckyDuck = Character<PluckyDuck>("PluckyDuck");
        players.dizzyDevil = Character<DizzyDevil>("DizzyDevil");
        players.furrball = Character<Furrball>("Furrball");
        return players;
    }

    /// <summary>
    /// A trigger of type T at (x, y) on the "Collectibles" layer, with the renderer and audio
    /// source the pickups and the exit switch off or play: a Carrot, Key, Heart or Exit.
    /// </summary>
    public static T Pickup<T>(float x, float y) where T : MonoBehaviour
    {
        GameObject pickup = new GameObject(typeof(T).Name, typeof(T), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource)) { layer = LayerMask.NameToLayer("Collectibles") };
        pickup.transform.position = new Vector3(x, y, 0);
        pickup.GetComponent<BoxCollider2D>().isTrigger = true;
        return pickup.GetComponent<T>();
    }

    /// <summary>
    /// A Stage1Enemies moving rat standing on y, walking offSet to the left of x and back.
    /// </summary>
    public static Stage1Enemies Rat(float x, float y, float offSet)
    {
        GameObject rat = Box("Rat", x, y + 0.25f, 0.8f, 0.5f, "Enemy", "Enemy");
        rat.AddComponent<Animator>();
        Stage1Enemies enemy = rat.AddComponent<Stage1Enemies>();
        enemy.movingRat = true;
        enemy.offSet = offSet;
        enemy.speed = 1;
        return enemy;
    }

    /// <summary>
    /// The HUD: ControllerManager with the joystick of <paramref name="players"/>, the buttons and
    /// bars, and SceneEntry with the entrance (two animated halves), the get-ready sign and the
    /// carrot and life texts.
    /// </summary>
    public static GameObject Hud(PlayerManager players)
    {
        GameObject hud = new GameObject("HUD", typeof(ControllerManager), typeof(SceneEntry));
        ControllerManager controls = hud.GetComponent<ControllerManager>();
        controls.joystick = players.joystickPrefab.gameObject;
        foreach (string field in new[] { "arrowKeys", "jumpButton", "flyButton", "sprintButton", "spinButton", "tornadoButton", "healthBar", "carrotBar", "powerBar" })
        {
            Host.Set(controls, field, new GameObject(field));
        }
        SceneEntry entry = hud.GetComponent<SceneEntry>();
        entry.enterance = new GameObject("Enterance");
        new GameObject("Left", typeof(Animator)).transform.SetParent(entry.enterance.transform);
        new GameObject("Right", typeof(Animator)).transform.SetParent(entry.enterance.transform);
        entry.getReady = new GameObject("GetReady");
        entry.carrotText = new GameObject("CarrotText", typeof(Text)).GetComponent<Text>();
        entry.lifeText = new GameObject("LifeText", typeof(Text)).GetComponent<Text>();
        return hud;
    }

    /// <summary>
    /// DeathManager with its black-out and its mask (scale 1, closing in about 1.2 s).
    /// </summary>
    public static DeathManager DeathManager()
    {
        DeathManager deaths = new GameObject("DeathManager", typeof(DeathManager)).GetComponent<DeathManager>();
        deaths.blackOut = new GameObject("BlackOut", typeof(SpriteRenderer));
        deaths.mask = new GameObject("Mask", typeof(SpriteMask));
        return deaths;
    }
}
