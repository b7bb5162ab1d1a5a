using UnityEngine;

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
}
