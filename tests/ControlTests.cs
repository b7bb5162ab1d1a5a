/*
 * Covers the touch HUD and the settings screen. Level builds a level plus a canvas whose
 * ControllerManager holds the arrow pad, buttons, bars and power meter. Those parts are all made
 * by Control, which fills every public Sprite field with a sprite named after that field. Settings
 * registers a scene factory with Host and loads the Settings scene, binding ButtonPrefs and
 * ButtonPositions to one shared set of eight Image buttons by field name. SaveLayout changes a
 * layout and stores it in PlayerPrefs. Several methods save a layout and leave settings first, so
 * a later level's HUD depends on that stored layout.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ControlTests : GameTest
{
    /// <summary>
    /// The two arrays are read in step: entry i names the ButtonPrefs field and the ButtonPositions
    /// field that receive the same button. The order must therefore match across both eight-entry
    /// arrays.
    /// </summary>
    static readonly string[] PrefsFields = { "jumpButton", "sprintButton", "spinButton", "tornadoButton", "leftDir", "rightDir", "downDir", "flyButton" };
    static readonly string[] PositionFields = { "jumpButton", "sprintButton", "spinButton", "tornadoButton", "dirLeft", "dirRight", "dirDown", "flyButton" };

    static T Control<T>(string name, GameObject parent) where T : Component
    {
        // A Graphic type such as Image or Text is added alone, because Unity allows one Graphic
        // per GameObject. Other components get an Image to draw with.
        GameObject control = typeof(Graphic).IsAssignableFrom(typeof(T)) ? new GameObject(name, typeof(RectTransform), typeof(T)) : new GameObject(name, typeof(RectTransform), typeof(Image), typeof(T));
        control.transform.SetParent(parent.transform);
        T component = control.GetComponent<T>();
        // Only public Sprite fields are filled, each from Host.Sprite with the field's own name.
        // This lets sprite-name assertions tell which field is currently shown.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Sprite))
            {
                field.SetValue(component, Host.Sprite(field.Name));
            }
        }
        return component;
    }

    static GameObject Part(string name, GameObject parent)
    {
        return Control<Image>(name, parent).gameObject;
    }

    static PointerEventData At(float x, float y)
    {
        // The event carries only a screen position; no EventSystem is given.
        return new PointerEventData(null) { position = new Vector2(x, y) };
    }

    static Image Look(GameObject control)
    {
        return control.GetComponent<Image>();
    }

    /// <summary>
    /// A level with ground, the player manager (companion 0 is Buster Bunny, saved) and its HUD canvas.
    /// </summary>
    static ControllerManager Level(int companion)
    {
        // transformNo is 0 only for companion 0. SaveGame stores these values before the HUD
        // canvas is built.
        LevelScene.Box("Ground", 0, -0.5f, 100, 1);
        SaveManager save = LevelScene.Players(0, 1).GetComponent<SaveManager>();
        save.transformNo = companion == 0 ? 0 : 1;
        save.companionNo = companion;
        SaveData.SaveGame(save);

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(AudioSource), typeof(ControllerManager));
        ControllerManager hud = canvas.GetComponent<ControllerManager>();
        // The joystick is found by name, so an object called Joystick must already exist in the
        // scene.
        hud.joystick = GameObject.Find("Joystick");
        Direction pad = Control<Direction>("Arrows", canvas);
        // The pad buttons are ordered Left, Right, Down, Up, so index 0 is left and index 2 is
        // down.
        pad.button = new[] { Part("Left", pad.gameObject), Part("Right", pad.gameObject), Part("Down", pad.gameObject), Part("Up", pad.gameObject) };
        hud.arrowKeys = pad.gameObject;
        hud.jumpButton = Control<JumpButton>("Jump", canvas).gameObject;
        hud.jumpButton.AddComponent<AudioSource>();
        hud.sprintButton = Control<SprintButton>("Sprint", canvas).gameObject;
        hud.spinButton = Control<SpinButton>("Spin", canvas).gameObject;
        hud.flyButton = Control<FlyButton>("Fly", canvas).gameObject;
        hud.tornadoButton = Control<TornadoButton>("Tornado", canvas).gameObject;
        hud.healthBar = Part("Health", canvas);
        hud.carrotBar = Part("Carrots", canvas);
        // The meter Slider's maximum is 3. Its Fill Image is the one whose colour is checked
        // against the meter state.
        Slider meter = Control<PowerBar>("PowerBar", canvas).gameObject.AddComponent<Slider>();
        meter.maxValue = 3;
        meter.fillRect = (RectTransform)Part("Fill", meter.gameObject).transform;
        hud.powerBar = meter.gameObject;
        return hud;
    }

    /// <summary>
    /// Opens the "Settings" scene: ButtonPrefs and ButtonPositions over the eight buttons.
    /// </summary>
    static ButtonPrefs Settings()
    {
        ButtonPrefs prefs = null;
        // prefs stays null until Host runs this factory while the scene loads. Two frames are run
        // before returning it.
        Host.Scenes["Settings"] = () =>
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(ButtonPrefs), typeof(ButtonPositions));
            prefs = canvas.GetComponent<ButtonPrefs>();
            ButtonPositions pages = canvas.GetComponent<ButtonPositions>();
            prefs.buttons = new Image[PrefsFields.Length];
            for (int i = 0; i < PrefsFields.Length; i++)
            {
                prefs.buttons[i] = Look(Part(PrefsFields[i], canvas));
                // Host.Set assigns a field by its name: ButtonPrefs receives the button's
                // Transform and ButtonPositions its GameObject.
                Host.Set(prefs, PrefsFields[i], prefs.buttons[i].transform);
                Host.Set(pages, PositionFields[i], prefs.buttons[i].gameObject);
            }
            prefs.savedText = Part("Saved", canvas);
            prefs.warning = Part("Warning", canvas);
            prefs.yes = new GameObject("Yes", typeof(Animator));
            prefs.no = new GameObject("No", typeof(Animator));
            prefs.slider = Control<Slider>("Slider", canvas);
            prefs.sliderText = Control<Text>("Opacity", canvas);
            prefs.controllerText = Control<Text>("Controller", canvas);
            prefs.leftArrow = Control<Button>("LeftArrow", canvas);
            prefs.rightArrow = Control<Button>("RightArrow", canvas);
            pages.pageText = Control<Text>("Page", canvas);
            pages.pageButtonLeft = Control<Button>("PageLeft", canvas);
            pages.pageButtonRight = Control<Button>("PageRight", canvas);
        };
        SceneManager.LoadSceneAsync("Settings");
        Host.Frame();
        Host.Frame();
        return prefs;
    }

    /// <summary>
    /// Drags sprint to the top-right corner, sets 30% opacity, picks the joystick and saves.
    /// </summary>
    static ButtonPrefs SaveLayout(ButtonPrefs prefs)
    {
        // SprintButtonPosition uses the mouse at the top-right screen corner, which later reads
        // back as anchoredPosition (8.888889, 5). Right switches the controller from ARROWS to
        // JOYSTICK.
        Host.MousePosition = new Vector3(Screen.width, Screen.height, 0);
        prefs.GetComponent<ButtonPositions>().SprintButtonPosition();
        prefs.slider.value = 0.3f;
        prefs.Right();
        prefs.Save();
        Host.Frame();
        return prefs;
    }

    static float Peak(GameObject character, int frames)
    {
        // Returns the highest feet height seen over the given number of frames; the result is
        // never below 0, its starting value.
        float peak = 0;
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
            peak = System.Math.Max(peak, Feet(character));
        }
        return peak;
    }

    static void LeaveSettings(ButtonPrefs prefs)
    {
        // With nothing changed since the last save, Back should reach MainScreen within one frame.
        prefs.Back();
        Host.Frame();
        Assert.Equal("MainScreen", Scene());
    }

    [Fact]
    public void DPadWalksSlidesTheWayItFacesAndSwims()
    {
        Direction pad = Level(0).arrowKeys.GetComponent<Direction>();
        LevelScene.Box("Water", 6, 2, 4, 4, "Water", "Water").GetComponent<BoxCollider2D>().isTrigger = true;
        Host.Run(0.5f);
        GameObject bunny = GameObject.FindGameObjectWithTag("Player");
        // Before any layout is saved, the defaults put the left arrow at (-47.5, -39.4) and give
        // the down button alpha 0.6.
        Assert.Equal(new Vector2(-47.5f, -39.4f), ((RectTransform)pad.button[0].transform).anchoredPosition);
        Assert.Equal(0.6f, Look(pad.button[2]).color.a);

        // DirLeftEnter shows the leftPressed sprite and walks the bunny to between x -1.5 and -1.
        pad.DirLeftEnter();
        Host.Run(0.5f);
        Assert.Equal("leftPressed", Look(pad.button[0]).sprite.name);
        float walked = bunny.transform.position.x;
        Assert.InRange(walked, -1.5f, -1);
        pad.DirLeftExit();
        // DirDownDown with no arrow held still slides left, the way the bunny faces, and shrinks
        // the collider below 0.5.
        pad.DirDownDown();
        Host.Run(0.2f);
        Assert.True(bunny.transform.position.x < walked - 0.2f);
        Assert.True(bunny.GetComponent<BoxCollider2D>().size.y < 0.5f);
        pad.DirDownUp();

        // 3.5 s of right carries the bunny into the water box centred at x 6. Up then swims above
        // 0.4, and down brings it back to the floor.
        pad.DirRightEnter();
        Host.Run(3.5f);
        pad.DirRightExit();
        Assert.True(BusterBunny.inWater);
        pad.DirUpEnter();
        Host.Run(0.5f);
        pad.DirUpExit();
        Assert.True(Feet(bunny) > 0.4f);
        pad.DirDownEnter();
        Host.Run(1);
        Assert.Equal(0f, Feet(bunny), 2);
    }

    [Fact]
    public void JumpButtonJumpsOnceAndItsReleaseCutsTheJump()
    {
        JumpButton jump = Level(0).jumpButton.GetComponent<JumpButton>();
        Host.Run(0.5f);
        GameObject bunny = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(new Vector2(-160f, 49.6001f), jump.GetComponent<RectTransform>().anchoredPosition);

        // A held EnterJump peaks between 2 and 2.3. A second EnterJump without ExitJump gives no
        // jump, so the button fires once per press.
        jump.EnterJump();
        Assert.InRange(Peak(bunny, 120), 2f, 2.3f);
        Assert.Equal(0f, Feet(bunny), 2);
        jump.EnterJump();
        Assert.Equal(0f, Peak(bunny, 60), 2);

        // A press released after one frame cuts the jump short, to a peak between 1.5 and 1.9.
        jump.ExitJump();
        jump.EnterJump();
        Host.Frame();
        jump.ExitJump();
        Assert.InRange(Peak(bunny, 90), 1.5f, 1.9f);
    }

    [Fact]
    public void PowerButtonsSetTheirFlagsFromTheSavedLayout()
    {
        LeaveSettings(SaveLayout(Settings()));
        ControllerManager hud = Level(1);
        Host.Run(0.5f);
        // The saved layout moves sprint to (8.888889, 5) and gives the other power buttons 30%
        // alpha. The fly button sits at (-261.7, 49.6001).
        Assert.Equal(new Vector2(8.888889f, 5), hud.sprintButton.GetComponent<RectTransform>().anchoredPosition);
        foreach (GameObject button in new[] { hud.spinButton, hud.flyButton, hud.tornadoButton, hud.jumpButton })
        {
            Assert.Equal(0.3f, Look(button).color.a);
        }
        Assert.Equal(new Vector2(-261.7f, 49.6001f), hud.flyButton.GetComponent<RectTransform>().anchoredPosition);

        // Each EnterSprint toggles the static sprint flag together with the toggled or normal
        // sprite.
        hud.sprintButton.GetComponent<SprintButton>().EnterSprint();
        Host.Frame();
        Assert.Equal((true, "toggled"), (SprintButton.sprint, Look(hud.sprintButton).sprite.name));
        Host.Press(KeyCode.RightArrow);
        Host.Run(1);
        Host.Release(KeyCode.RightArrow);
        Assert.True(GameObject.Find("PluckyDuck").transform.position.x > 4);
        hud.sprintButton.GetComponent<SprintButton>().EnterSprint();
        Host.Frame();
        Assert.Equal((false, "normal"), (SprintButton.sprint, Look(hud.sprintButton).sprite.name));

        hud.spinButton.GetComponent<SpinButton>().Spin();
        hud.tornadoButton.GetComponent<TornadoButton>().Tornado();
        Assert.True(SpinButton.spinning && TornadoButton.sendTornado);

        FlyButton fly = hud.flyButton.GetComponent<FlyButton>();
        // On the ground, StartFly only shows the pressed sprite and leaves flying false. After a
        // jump it sets isFlying, and StopFly then clears flyDuration to 0.
        fly.StartFly();
        Assert.Equal((false, "pressed"), (FlyButton.flying, Look(fly.gameObject).sprite.name));
        fly.StopFly();
        Assert.Equal("normal", Look(fly.gameObject).sprite.name);

        Host.Press(KeyCode.Space);
        Host.Run(0.3f);
        fly.StartFly();
        Host.Run(0.5f);
        Assert.True(PluckyDuck.isFlying);
        fly.StopFly();
        Assert.Equal((false, 0f, "normal"), (FlyButton.flying, PluckyDuck.flyDuration, Look(fly.gameObject).sprite.name));

        SceneManager.LoadSceneAsync("1-1");
        Host.Frame();
        hud = Level(3);
        LevelScene.Box("Water", 0, 2, 10, 4, "Water", "Water").GetComponent<BoxCollider2D>().isTrigger = true;
        Host.Run(0.5f);
        hud.tornadoButton.GetComponent<TornadoButton>().Tornado();
        Host.Frame();
        // Renaming the first tornado means any later Tornado(Clone) would be a second one. None
        // appears within 2.7 s of the single button press.
        GameObject.Find("Tornado(Clone)").name = "First";
        Host.Run(2.7f);
        Assert.Null(GameObject.Find("Tornado(Clone)"));
    }

    [Fact]
    public void JoysticksScaleDragsByTheirRadiusAndFloatUnderTheFinger()
    {
        // Both sticks sit at (100, 100) with a 200 by 200 background, so drags are divided by a
        // radius of 100.
        Joystick[] sticks = { null, null };
        for (int i = 0; i < 2; i++)
        {
            GameObject stick = new GameObject("Stick", typeof(RectTransform), i == 0 ? typeof(FixedJoystick) : typeof(FloatingJoystick));
            sticks[i] = stick.GetComponent<Joystick>();
            sticks[i].background = (RectTransform)Part("Background", stick).transform;
            sticks[i].background.sizeDelta = new Vector2(200, 200);
            sticks[i].handle = (RectTransform)Part("Handle", sticks[i].background.gameObject).transform;
            stick.transform.position = new Vector3(100, 100, 0);
        }
        sticks[0].joystickMode = JoystickMode.Horizontal;
        Host.Frame();
        Assert.False(sticks[1].background.gameObject.activeSelf);

        // The horizontal stick pressed at (150, 130) gives an offset of (50, 30), which becomes
        // 0.5 horizontal and a zeroed vertical. Its handle moves to (50, 0).
        sticks[0].OnPointerDown(At(150, 130));
        Assert.Equal((0.5f, 0f), (sticks[0].Horizontal, sticks[0].Vertical));
        Assert.Equal(new Vector2(50, 0), sticks[0].handle.anchoredPosition);
        // The drag to (-300, 100) is 400 left, which is clamped to -1. Releasing recentres both
        // the value and the handle.
        sticks[0].OnDrag(At(-300, 100));
        Assert.Equal(-1f, sticks[0].Horizontal);
        sticks[0].OnPointerUp(At(-300, 100));
        Assert.Equal((0f, Vector2.zero), (sticks[0].Horizontal, sticks[0].handle.anchoredPosition));

        // The floating stick is hidden until it is pressed, and then its background moves under
        // the finger. Dragging from (600, 400) to (630, 360) gives (30, -40) / 100 = (0.3, -0.4).
        sticks[1].OnPointerDown(At(600, 400));
        Assert.True(sticks[1].background.gameObject.activeSelf);
        Assert.Equal(new Vector3(600, 400, 0), sticks[1].background.position);
        sticks[1].OnDrag(At(630, 360));
        Assert.Equal((0.3f, -0.4f), (sticks[1].Horizontal, sticks[1].Vertical));
        sticks[1].OnPointerUp(At(630, 360));
        Assert.Equal((0f, 0f), (sticks[1].Horizontal, sticks[1].Vertical));
        Assert.False(sticks[1].background.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HudFollowsTheSavedControllerTheCharacterAndItsState(bool clear)
    {
        LeaveSettings(SaveLayout(Settings()));
        ControllerManager hud = Level(2);
        LevelScene.Box("Spikes", 3, 0.5f, 1, 1, "DeadlyObject", "Default");
        LevelScene.Pickup<Exit>(-3, 0.5f);
        PausePlay pause = new GameObject("Pause", typeof(Button), typeof(PausePlay)).GetComponent<PausePlay>();
        Host.Set(pause, "pauseScreen", new GameObject("PauseScreen"));
        Host.Run(0.5f);
        // With the saved joystick layout, DizzyDevil (companion 2) shows the joystick, jump, spin
        // and bars. The arrows, sprint, fly and tornado are hidden, and Pause hides the shown set.
        GameObject[] shown = { hud.joystick, hud.jumpButton, hud.spinButton, hud.powerBar, hud.healthBar, hud.carrotBar };
        GameObject[] hidden = { hud.arrowKeys, hud.sprintButton, hud.flyButton, hud.tornadoButton };
        Assert.All(shown, o => Assert.True(o.activeSelf));
        Assert.All(hidden, o => Assert.False(o.activeSelf));
        Image fill = hud.powerBar.GetComponent<Slider>().fillRect.GetComponent<Image>();
        Assert.Equal((Color)new Color32(139, 243, 100, 255), fill.color);
        pause.Pause();
        Host.Frame();
        Assert.All(shown, o => Assert.False(o.activeSelf));
        pause.Resume();
        Host.Frame();

        // The spin drains the meter: after 2.5 s the spin button is hidden, the slider reads 0.1
        // to 0.5 and the fill turns red.
        hud.spinButton.GetComponent<SpinButton>().Spin();
        Host.Run(2.5f);
        Assert.False(hud.spinButton.activeSelf);
        Assert.InRange(hud.powerBar.GetComponent<Slider>().value, 0.1f, 0.5f);
        Assert.Equal((Color)new Color32(216, 40, 0, 255), fill.color);

        // Pushing the stick left walks the devil to the Exit at x -3. Pushing right walks it into
        // the spikes at x 3. Either way the HUD ends hidden.
        PlayerManager.joystick.OnPointerDown(At(clear ? -100 : 100, 0));
        Host.Run(1.5f);
        Assert.True(clear ? Exit.levelCleared && !DizzyDevil.isDead : DizzyDevil.isDead);
        Assert.All(shown, o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void SettingsScreenEditsPagesAndSavesTheLayout()
    {
        ButtonPrefs prefs = Settings();
        ButtonPositions pages = prefs.GetComponent<ButtonPositions>();
        // The defaults put sprint at (-55.7998, 149.7) with 60% opacity and the ARROWS controller.
        // Page 1 of 3 shows sprint but not spin.
        Assert.Equal(new Vector2(-55.7998f, 149.7f), prefs.sprintButton.anchoredPosition);
        Assert.Equal(("60%", "ARROWS", false, true), (prefs.sliderText.text, prefs.controllerText.text, prefs.leftArrow.interactable, prefs.rightArrow.interactable));
        Assert.Equal(("PAGE 1/3", true, false), (pages.pageText.text, pages.sprintButton.activeSelf, pages.spinButton.activeSelf));

        SaveLayout(prefs);
        Assert.Equal(new Vector2(8.888889f, 5), prefs.sprintButton.anchoredPosition);
        Assert.Equal(("30%", 0.3f, "JOYSTICK", true, false), (prefs.sliderText.text, prefs.buttons[0].color.a, prefs.controllerText.text, prefs.leftArrow.interactable, prefs.rightArrow.interactable));
        Assert.True(prefs.savedText.activeSelf);
        // Saving stores defaultNo 1, controllerNo 1 and sliderValue 0.3, and the saved notice
        // hides after about one second.
        Assert.Equal((1, 1, 0.3f), (PlayerPrefs.GetInt("defaultNo"), PlayerPrefs.GetInt("controllerNo"), PlayerPrefs.GetFloat("sliderValue")));
        Host.Run(1.1f);
        Assert.False(prefs.savedText.activeSelf);

        // Two PageUp calls reach page 3, which shows the tornado button and disables the right
        // page button.
        pages.PageUp();
        pages.PageUp();
        Host.Frame();
        Assert.Equal(("PAGE 3/3", false, true, false), (pages.pageText.text, pages.sprintButton.activeSelf, pages.tornadoButton.activeSelf, pages.pageButtonRight.interactable));

        prefs.Reset();
        Host.Frame();
        Assert.Equal(new Vector2(-55.7998f, 149.7f), prefs.sprintButton.anchoredPosition);
        Assert.Equal(("60%", "ARROWS"), (prefs.sliderText.text, prefs.controllerText.text));

        // Reset restores the default values on screen. The R key then sets the stored defaultNo
        // back to 0.
        Host.Press(KeyCode.R);
        Host.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("defaultNo"));
    }

    [Fact]
    public void SettingsBackWarnsOnlyAfterAChange()
    {
        LeaveSettings(SaveLayout(Settings()));
        // Reopening after a save shows 0.3 and JOYSTICK, and Back leaves at once because nothing
        // has changed.
        ButtonPrefs prefs = Settings();
        Assert.Equal((0.3f, "JOYSTICK"), (prefs.slider.value, prefs.controllerText.text));
        LeaveSettings(prefs);

        prefs = Settings();
        // Changing the slider makes Back show the warning instead. No hides the warning and stays
        // on Settings. Yes leaves without storing 0.5, so sliderValue remains 0.3.
        prefs.slider.value = 0.5f;
        prefs.Back();
        Host.Frame();
        Assert.True(prefs.warning.activeSelf);
        prefs.No();
        Host.Run(1.1f);
        Assert.False(prefs.warning.activeSelf);
        Assert.Equal("Settings", Scene());
        prefs.Yes();
        Host.Run(1.1f);
        Assert.Equal("MainScreen", Scene());
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("sliderValue"));
    }
}
