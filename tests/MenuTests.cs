using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static GameObject Animated(string name)
    {
        return new GameObject(name, typeof(Animator));
    }

    static AudioClip Clip(float seconds)
    {
        return AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static float Until(string scene)
    {
        float time = 0;
        while (Scene() != scene && time < 40)
        {
            Host.Frame();
            time += 1 / 60f;
        }
        return time;
    }

    static void Saved(int stage, int level, int lives)
    {
        SaveManager old = Host.Prefab(new GameObject("Old", typeof(SaveManager))).GetComponent<SaveManager>();
        (old.stageNo, old.levelNo, old.lifeCount, old.companionNo, old.keyNo, old.carrotCount, old.score) = (stage, level, lives, 2, 3, 10, 500);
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
        new GameObject("SaveManager", typeof(SaveManager));
        return entry;
    }

    static Entry MenuUp()
    {
        Entry entry = Menu();
        Host.Frame();
        entry.TapToStart();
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
        BusterBunny.isDead = PausePlay.paused = AudioListener.pause = true;
        Time.timeScale = 0;
        Entry entry = Menu();
        Host.Frame();
        Assert.Equal((false, false, false, 1f), (BusterBunny.isDead, PausePlay.paused, AudioListener.pause, Time.timeScale));
        Assert.Equal((true, 0), (entry.tapToStart.activeSelf, Save().stageNo));
        Assert.Equal(new[] { false, false, false, false }, Shown(entry));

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
        Saved(2, 3, 0);
        Assert.False(MenuUp().mainButtons[0].activeSelf);
        Saved(2, 3, 1);
        Assert.True(MenuUp().mainButtons[0].activeSelf);
    }

    [Fact]
    public void NewGameWithoutASaveLoadsTheIntro()
    {
        MenuUp().NewGame();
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
        entry.WarningNo();
        Host.Run(1.1f);
        Assert.Equal((false, ""), (entry.warning.activeSelf, Scene()));

        entry.NewGame();
        Host.Run(1.1f);
        entry.WarningYes();
        GameObject.Find("SaveManager").GetComponent<SaveManager>().NewGame();
        Assert.InRange(Until("Intro"), 1.45f, 1.55f);
        GameData save = Save();
        Assert.Equal((1, 1, 3, 0, 0, 0, 0, 0), (save.stageNo, save.levelNo, save.lifeCount, save.companionNo, save.transformNo, save.keyNo, save.carrotCount, save.score));
    }

    [Fact]
    public void ContinueLoadsCompanionOnLevelOneElseTheLoader()
    {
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
        entry.OpenLink();
        entry.Exit();
        entry.Settings();
        Assert.InRange(Until("Settings"), 0.95f, 1.05f);
        Assert.True(Host.QuitRequested);
        Assert.StartsWith("market://details?id=", Host.OpenedUrl);
    }
}
