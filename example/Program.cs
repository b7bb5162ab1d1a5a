using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays level "1-1" from a fresh save on the engine stand-in: the bunny walks right, jumps onto
/// the platform, stomps the rat, collects the carrots and enters the exit.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Host.Scenes["1-1"] = BuildLevel;
        SceneManager.LoadSceneAsync("1-1");
        Host.Frame();

        Host.Press(KeyCode.RightArrow);
        for (int second = 1; second <= 20 && SceneManager.GetActiveScene().name == "1-1"; second++)
        {
            if (second == 2)
            {
                Host.Press(KeyCode.Space);
            }
            Host.Run(1);
            Host.Release(KeyCode.Space);
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (!player)
            {
                break;
            }
            Vector3 position = player.transform.position;
            Console.WriteLine($"{second,2} s  x {position.x,5:0.00}  y {position.y,5:0.00}  carrots {Controller2D.carrotCount}  score {Controller2D.score}  lives {Controller2D.lifeCount}");
        }

        GameData save = SaveData.LoadGame();
        Console.WriteLine($"next scene: {SceneManager.GetActiveScene().name}");
        Console.WriteLine($"saved level: {save.stageNo}-{save.levelNo}");
        return 0;
    }

    static void BuildLevel()
    {
        LevelScene.Box("Ground", 10, -0.5f, 40, 1);
        LevelScene.Box("Platform", 5, 0.75f, 3, 0.5f, "Platform");
        PlayerManager players = LevelScene.Players(0, 1);
        LevelScene.Hud(players);
        LevelScene.DeathManager();
        for (int i = 0; i < 5; i++)
        {
            LevelScene.Pickup<Carrot>(10 + i, 0.5f);
        }
        LevelScene.Rat(8, 0, 1);
        LevelScene.Pickup<Exit>(16, 0.5f);
    }
}
