/*
 * Checks the menu, intro, companion choice, level loader, level entry, pause, sound and outro
 * scripts. Each test builds the scene objects by hand, sets private fields by name through
 * Host.Set, steps frames, and then checks scene names, active flags and saved data. The helpers
 * group the setup for each screen: Menu, Intro, Level and Music. Saved writes a save game, and
 * Until steps frames until a scene loads, so a load delay can be asserted as a time range. Tests
 * that depend on a save call Saved before building the object that reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Every animated field the scripts use gets a bare object with an Animator; the tests look
    /// only at whether these objects are active.
    /// </summary>
    static GameObject Animated(string name)
    {
        return new GameObject(name, typeof(Animator));
    }

    static AudioClip Clip(float seconds)
    {
        // Length in samples is seconds times 1000 at 1000 Hz mono. So Clip(0.5f) is 500 samples
        // lasting half a second.
        return AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);
    }

    /// <summary>
    /// Runs frames until Scene() reports the target and returns the elapsed time. Each frame counts
    /// as 1/60 s. The 40 s cap ends the loop if the scene never loads, so the test fails on a time
    /// near 40 instead of hanging. The optional callback runs after every frame.
    /// </summary>
    static float Until(string scene, Action each = null)
    {
        float time = 0;
        while (Scene() != scene && time < 40)
        {
            Host.Frame();
            each?.Invoke();
            time += 1 / 60f;
        }
        return time;
    }

    /// <summary>
    /// Records each finished line of text typed out character by character. While the text keeps
    /// growing from the previous value it is the same line. When the new text no longer starts with
    /// the previous one, the previous value is stored. For example, "A", "AB", "C" records "AB".
    /// Because last starts as "", the first text never triggers a record.
    /// </summary>
    static List<string> Typed(Text text, string scene)
    {
        List<string> lines = new List<string>();
        string last = "";
        Until(scene, () =>
        {
            if (!text.text.StartsWith(last))
            {
                lines.Add(last);
            }
            last = text.text;
        });
        // The text on screen when the scene changes has no later value to push it out, so it is
        // added here.
        lines.Add(last);
        return lines;
    }

    static Text Label(string name)
    {
        return new GameObject(name, typeof(Text)).GetComponent<Text>();
    }

    static IntroManager Intro(Text text, GameObject[] images)
    {
        IntroManager intro = new GameObject("Intro", typeof(IntroManager)).GetComponent<IntroManager>();
        Host.Set(intro, "textField", text);
        Host.Set(intro, "button", new GameObject("Skip"));
        Host.Set(intro, "fade", Animated("Fade"));
        Host.Set(intro, "bigFade", Animated("BigFade"));
        for (int i = 0; i < 3; i++)
        {
            // images[0], images[1] and images[2] go to the fields image2, image3 and image4.
            Host.Set(intro, "image" + (i + 2), images[i]);
        }
        return intro;
    }

    static PausePlay Level()
    {
        // The box is centred at y = -0.5 with height 1, so its top surface lies at y = 0.
        LevelScene.Box("Ground", 0, -0.5f, 100, 1);
        LevelScene.Players(0, 1);
        PausePlay pause = new GameObject("Pause", typeof(Button), typeof(PausePlay)).GetComponent<PausePlay>();
        Host.Set(pause, "pauseScreen", new GameObject("PauseScreen"));
        return pause;
    }

    static SoundManager Music()
    {
        SoundManager music = new GameObject("Music", typeof(SoundManager)).GetComponent<SoundManager>();
        music.introSource = new GameObject("Intro", typeof(AudioSource)).GetComponent<AudioSource>();
        music.themeSource = new GameObject("Theme", typeof(AudioSource)).GetComponent<AudioSource>();
        music.clipSource = new GameObject("Clips", typeof(AudioSource)).GetComponent<AudioSource>();
        (music.introSource.clip, music.themeSource.clip, music.deadClip) = (Clip(0.5f), Clip(60), Clip(1));
        return music;
    }

    static void Saved(int stage, int level, int lives)
    {
        SaveManager old = Host.Prefab(new GameObject("Old", typeof(SaveManager))).GetComponent<SaveManager>();
        (old.stageNo, old.levelNo, old.lifeCount, old.companionNo, old.transformNo, old.keyNo, old.carrotCount, old.score) = (stage, level, lives, 2, 1, 3, 10, 500);
        SaveData.SaveGame(old);
    }

    static Entry Menu()
    {
        Entry entry = new GameObject("Entry", typeof(Entry), typeof(AudioSource)).GetComponent<Entry>();
        entry.tapToStart = new GameObject("TapToStart");
        Animated("Blink").transform.SetParent(entry.tapToStart.transform);
        (entry.tinyHeroes, entry.bunnies, entry.warningYes, entry.warningNo) = (Animated("TinyHeroes"), Animated("Bunnies"), Animated("Yes"), Animated("No"));
        (entry.fadeScreen, entry.warning, entry.batman) = (new GameObject("Fade"), new GameObject("Warning"), new GameObject("Batman"));
        entry.mainButtons = new[] { Animated("Continue"), Animated("NewGame"), Animated("Settings"), Animated("Exit") };
        entry.clickClip = Clip(0.2f);
        // This is the object NewGameOverASaveWarnsFirst later finds by the name "SaveManager".
        new GameObject("SaveManager", typeof(SaveManager));
        return entry;
    }

    static Entry MenuUp()
    {
        Entry entry = Menu();
        Host.Frame();
        entry.TapToStart();
        // 2.6 s is just past the 2.5 s the first test waits after a tap, so the menu buttons have
        // been revealed.
        Host.Run(2.6f);
        return entry;
    }

    static bool[] Shown(Entry entry)
    {
        return entry.mainButtons.Select(b => b.activeSelf).ToArray();
    }

    [Fact]
    public void TitleScreenRevealsItsMenuAfterATap()
    {
        // Sets the flags a level can leave behind. The first menu frame must clear all four and
        // restore timeScale to 1.
        BusterBunny.isDead = PausePlay.paused = AudioListener.pause = true;
        Time.timeScale = 0;
        Entry entry = Menu();
        Host.Frame();
        Assert.Equal((false, false, false, 1f), (BusterBunny.isDead, PausePlay.paused, AudioListener.pause, Time.timeScale));
        // With no save written, the save reports stage 0.
        Assert.Equal((true, 0), (entry.tapToStart.activeSelf, Save().stageNo));
        Assert.Equal(new[] { false, false, false, false }, Shown(entry));

        // Continue stays hidden because there is no save. After the reveal, NewGame, Settings and
        // Exit are called but the scene does not change and no quit is requested within 2 s.
        entry.TapToStart();
        Host.Run(2.5f);
        entry.NewGame();
        entry.Settings();
        entry.Exit();
        Host.Run(2);
        Assert.Equal(("", false), (Scene(), Host.QuitRequested));
        Assert.False(entry.tapToStart.activeSelf);
        Assert.Equal(new[] { false, true, true, true }, Shown(entry));
    }

    [Fact]
    public void ContinueShowsOnlyForASaveWithLivesLeft()
    {
        // Continue depends on lives: 0 lives hides it, 1 life shows it.
        Saved(2, 3, 0);
        Assert.False(MenuUp().mainButtons[0].activeSelf);
        Saved(2, 3, 1);
        Assert.True(MenuUp().mainButtons[0].activeSelf);
    }

    [Fact]
    public void NewGameWithoutASaveLoadsTheIntro()
    {
        MenuUp().NewGame();
        // The 1.45–1.55 s range allows for rounding to 1/60 s frames around a 1.5 s delay.
        Assert.InRange(Until("Intro"), 1.45f, 1.55f);
    }

    [Fact]
    public void NewGameOverASaveWarnsFirst()
    {
        Saved(2, 3, 2);
        Entry entry = MenuUp();
        entry.NewGame();
        Host.Run(1.1f);
        Assert.True(entry.warning.activeSelf);
        // Answering No hides the warning and leaves the menu in place.
        entry.WarningNo();
        Host.Run(1.1f);
        Assert.Equal((false, ""), (entry.warning.activeSelf, Scene()));

        entry.NewGame();
        Host.Run(1.1f);
        entry.WarningYes();
        // The reset itself is done by calling NewGame on the SaveManager built in Menu.
        GameObject.Find("SaveManager").GetComponent<SaveManager>().NewGame();
        Assert.InRange(Until("Intro"), 1.45f, 1.55f);
        GameData save = Save();
        // After the reset: stage 1, level 1, 3 lives, and every other field zero.
        Assert.Equal((1, 1, 3, 0, 0, 0, 0, 0), (save.stageNo, save.levelNo, save.lifeCount, save.companionNo, save.transformNo, save.keyNo, save.carrotCount, save.score));
    }

    [Fact]
    public void ContinueLoadsCompanionOnLevelOneElseTheLoader()
    {
        // Level 1 leads to the Companion scene; any other level (3 here) leads to SceneLoader.
        Saved(2, 1, 2);
        MenuUp().Continue();
        Assert.InRange(Until("Companion"), 1.45f, 1.55f);
        Saved(2, 3, 2);
        MenuUp().Continue();
        Assert.InRange(Until("SceneLoader"), 1.45f, 1.55f);
    }

    [Fact]
    public void SettingsExitAndStoreLink()
    {
        Entry entry = MenuUp();
        // All three actions happen in one pass. Settings loads after about 1 s, the quit request
        // is recorded, and the opened URL is checked by prefix.
        entry.OpenLink();
        entry.Exit();
        entry.Settings();
        Assert.InRange(Until("Settings"), 0.95f, 1.05f);
        Assert.True(Host.QuitRequested);
        Assert.StartsWith("market://details?id=", Host.OpenedUrl);
    }

    [Fact]
    public void IntroTypesSixLinesThenLoadsCompanion()
    {
        Text text = Label("Text");
        GameObject[] images = { new GameObject("Image2"), new GameObject("Image3"), new GameObject("Image4") };
        Intro(text, images);
        // Collects the typed lines until Companion loads. There should be six, and the first and
        // last are compared.
        List<string> lines = Typed(text, "Companion");
        Assert.Equal((6, "Companion"), (lines.Count, Scene()));
        Assert.Equal(("WHILE OUR HERO RELAXES AT HOME,", "WHAT SHOULD I DO? I HAVE TO HELP HER QUICKLY!"), (lines[0], lines[5]));
        // At the end, image2 and image4 are active and image3 is not.
        Assert.Equal(new[] { true, false, true }, images.Select(i => i.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("introPlayed"));

        // Reuses the same image objects and starts a second intro to be skipped.
        IntroManager skipped = Intro(Label("Text"), images);
        Host.Run(2);
        skipped.Skip();
        Host.Run(0.95f);
        // Unity's bool conversion of an object turns false once it is destroyed. The intro must
        // survive 0.95 s after Skip and be gone by 1.05 s.
        Assert.True(skipped);
        Host.Run(0.1f);
        Assert.False(skipped);
    }

    [Fact]
    public void CompanionChoiceSavesItAndLoadsTheLevel()
    {
        // The save holds key 3 and transform 1, so the loop can check that the pick keeps the key
        // and clears the transform.
        Saved(1, 1, 3);
        foreach ((Action<SaveManager> pick, int no) in new (Action<SaveManager>, int)[] { (s => s.PluckyDuck(), 1), (s => s.DizzyDevil(), 2), (s => s.Furrball(), 3) })
        {
            // Each pass creates a fresh SaveManager and gives it one frame before the pick.
            SaveManager save = new GameObject("SaveManager", typeof(SaveManager)).GetComponent<SaveManager>();
            Host.Frame();
            pick(save);
            Host.Frame();
            Assert.Equal(("SceneLoader", no, 0, 1, 3), (Scene(), Save().companionNo, Save().transformNo, Save().levelNo, Save().keyNo));
        }
    }

    [Fact]
    public void LevelLoaderNamesAndLoadsTheSavedLevel()
    {
        Saved(2, 3, 2);
        LoadScene loader = new GameObject("Loader", typeof(LoadScene)).GetComponent<LoadScene>();
        loader.levelText = Label("Level");
        Host.Frame();
        // The label is built from the saved stage and level, then the scene named "2-3" loads
        // after about 1 s.
        Assert.Equal("LEVEL 2-3", loader.levelText.text);
        Assert.InRange(Until("2-3"), 0.95f, 1.05f);
    }

    [Fact]
    public void LevelEntryShowsGetReadyThenTheHud()
    {
        Level();
        SceneEntry entry = new GameObject("SceneEntry", typeof(SceneEntry)).GetComponent<SceneEntry>();
        entry.enterance = new GameObject("Entrance");
        Animated("Left").transform.SetParent(entry.enterance.transform);
        Animated("Right").transform.SetParent(entry.enterance.transform);
        entry.getReady = new GameObject("GetReady");
        (entry.carrotText, entry.lifeText) = (Label("Carrots"), Label("Lives"));
        // Timeline: the entrance shows at once, get-ready appears between 0.45 and 0.55 s, hides
        // by 1.55 s, and the entrance hides by 2.05 s.
        Host.Run(0.45f);
        Assert.Equal((true, false, "3"), (entry.enterance.activeSelf, entry.getReady.activeSelf, entry.lifeText.text));
        Host.Run(0.1f);
        Assert.True(entry.getReady.activeSelf);
        Host.Run(1);
        Assert.False(entry.getReady.activeSelf);
        Host.Run(0.5f);
        Assert.False(entry.enterance.activeSelf);
        (Controller2D.carrotCount, Controller2D.lifeCount) = (12, 5);
        Host.Frame();
        Assert.Equal(("12", "5"), (entry.carrotText.text, entry.lifeText.text));
    }

    [Fact]
    public void PauseFreezesTimeAndResumeUndoesIt()
    {
        PausePlay pause = Level();
        LevelScene.Pickup<Exit>(2, 0.5f);
        Host.Run(0.5f);
        // Waits half a second before pausing, then pauses.
        pause.Pause();
        Host.Frame();
        GameObject screen = GameObject.Find("PauseScreen");
        // While paused: timeScale 0, audio paused, pause button disabled, pause screen shown.
        Assert.Equal((0f, true, false), (Time.timeScale, AudioListener.pause, pause.GetComponent<Button>().interactable));
        Assert.True(screen.activeSelf);
        pause.Resume();
        Host.Frame();
        Assert.Equal((1f, false, true, false), (Time.timeScale, AudioListener.pause, pause.GetComponent<Button>().interactable, screen.activeSelf));
        // After resuming, the player moves right for a second toward the Exit pickup at x = 2, and
        // the pause button ends up disabled.
        Host.Press(KeyCode.RightArrow);
        Host.Run(1);
        Assert.False(pause.GetComponent<Button>().interactable);
        pause.MainMenu();
        Host.Frame();
        Assert.Equal("MainScreen", Scene());
    }

    [Fact]
    public void SoundButtonTogglesAndTheThemeFollowsTheIntro()
    {
        SoundButton button = new GameObject("Sound", typeof(Image), typeof(Button), typeof(SoundButton)).GetComponent<SoundButton>();
        (button.soundOnSprite, button.soundOffSprite, button.soundOnPressed, button.soundOffPressed) = (Host.Sprite("On"), Host.Sprite("Off"), Host.Sprite("OnDown"), Host.Sprite("OffDown"));
        SoundManager music = Music();
        Host.Frame();
        // Only the intro source plays at first.
        Assert.Equal((true, false), (music.introSource.isPlaying, music.themeSource.isPlaying));
        button.Sound();
        Host.Frame();
        // Each toggle swaps both the normal sprite and the pressed sprite along with the volume (0
        // off, 1 on).
        Assert.Equal((0f, "Off", "OffDown"), (AudioListener.volume, button.GetComponent<Image>().sprite.name, button.GetComponent<Button>().spriteState.pressedSprite.name));
        button.Sound();
        Host.Frame();
        Assert.Equal((1f, "On", "OnDown"), (AudioListener.volume, button.GetComponent<Image>().sprite.name, button.GetComponent<Button>().spriteState.pressedSprite.name));
        // 0.5 s is the intro clip length, after which the theme source takes over.
        Host.Run(0.5f);
        Assert.Equal((false, true), (music.introSource.isPlaying, music.themeSource.isPlaying));
    }

    [Fact]
    public void ADeathLocksPauseAndStopsTheMusic()
    {
        PausePlay pause = Level();
        // A one-unit box tagged DeadlyObject sits at x = 3, in the player's path to the right.
        LevelScene.Box("Spikes", 3, 0.5f, 1, 1, "DeadlyObject", "Default");
        SoundManager music = Music();
        Host.Run(1);
        Assert.True(pause.GetComponent<Button>().interactable);
        Host.Press(KeyCode.RightArrow);
        Host.Run(1.5f);
        Assert.True(BusterBunny.isDead);
        // On death the pause button is disabled, both music sources stop, and the 1 s death clip
        // plays. The next assertion checks it has ended a second later.
        Assert.Equal((false, false, false, true), (pause.GetComponent<Button>().interactable, music.introSource.isPlaying, music.themeSource.isPlaying, music.clipSource.isPlaying));
        Host.Run(1);
        Assert.False(music.clipSource.isPlaying);
    }

    [Fact]
    public void OutroTypesItsTextsThenLoadsTheMainScreen()
    {
        OutroManager outro = new GameObject("Outro", typeof(OutroManager)).GetComponent<OutroManager>();
        (Text text, Text end) = (Label("Text"), Label("End"));
        Host.Set(outro, "textField", text);
        Host.Set(outro, "textField2", end);
        // Every fade and end image field gets its own animated object, named after the field.
        foreach (string field in new[] { "fadeScreen1", "fadeScreen2", "fadeScreen3", "fadeScreen4", "fadeAll1", "fadeAll2", "endImage" })
        {
            Host.Set(outro, field, Animated(field));
        }
        // Two lines are typed into the first field before MainScreen loads, while the second field
        // shows "THE END!".
        Assert.Equal(new[] { "BABS WAS SAFELY RESCUED AND MAX WAS PUNISHED.", "EVERYTHING HAS ONCE AGAIN RETURNED TO ITS TRANQUIL WAYS." }, Typed(text, "MainScreen"));
        Assert.Equal(("THE END!", "MainScreen"), (end.text, Scene()));
    }
}
