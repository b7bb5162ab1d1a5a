/*
 * Drives the save system and basic platforming through real frames. The first method creates
 * SaveManager components and checks the file and values they write. The second builds a flat
 * ground box, spawns the player and moves it with simulated keys. Each step advances the game with
 * Host before asserting.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
    [Fact]
    public void SaveManagerWritesTheFirstSaveAndReadsItBack()
    {
        // Starting with no stored save means the first manager has nothing to load.
        Assert.Null(SaveData.LoadGame());
        SaveManager first = new GameObject("PlayerManager", typeof(SaveManager)).GetComponent<SaveManager>();
        first.stageNo = 2;
        first.lifeCount = 4;
        Host.Frame();
        Assert.True(File.Exists(Application.persistentDataPath + "/save.rag"));
        Assert.Equal(2, Save().stageNo);

        // This manager is created after the file exists, so it should pick up the stored life
        // count of 4.
        SaveManager second = new GameObject("Other", typeof(SaveManager)).GetComponent<SaveManager>();
        Host.Frame();
        Assert.Equal(4, second.lifeCount);
        second.NewGame();
        Assert.Equal((1, 1, 3, 0), (Save().stageNo, Save().levelNo, Save().lifeCount, Save().score));
        // SaveLife and SaveScore copy the static Controller2D counters into the save, but the
        // stage that NewGame reset to 1 must stay unchanged.
        Controller2D.lifeCount = 7;
        Controller2D.score = 120;
        second.SaveLife();
        second.SaveScore();
        Assert.Equal((7, 120, 1), (Save().lifeCount, Save().score, Save().stageNo));
    }

    [Fact]
    public void BusterBunnyWalksJumpsAndLands()
    {
        LevelScene.Box("Ground", 0, -0.5f, 100, 1);
        LevelScene.Players(0, 1);
        Host.Run(1);
        GameObject bunny = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal("BusterBunny", bunny.name);
        Assert.Equal(0f, Feet(bunny), 2);

        Host.Press(KeyCode.RightArrow);
        Host.Run(1);
        Host.Release(KeyCode.RightArrow);
        Assert.InRange(bunny.transform.position.x, 2, 3);

        Host.Press(KeyCode.Space);
        Host.Run(0.3f);
        Assert.True(Feet(bunny) > 1);
        Host.Run(1.5f);
        Assert.Equal(0f, Feet(bunny), 2);
    }
}
