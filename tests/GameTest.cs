using System;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty host with the game's static state as at launch.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        MobileAds.Reset();
        foreach (Type type in typeof(SaveManager).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly && !type.ContainsGenericParameters)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
            if (!type.ContainsGenericParameters)
            {
                type.TypeInitializer?.Invoke(null, null);
            }
        }
    }

    protected static float Feet(GameObject character)
    {
        return character.GetComponent<BoxCollider2D>().bounds.min.y;
    }

    protected static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// A "Player"-tagged box, for scripts that only look for the player.
    /// </summary>
    protected static GameObject Player(float x, float y)
    {
        return LevelScene.Box("Player", x, y, 0.5f, 1, "Player", "Player");
    }

    protected static GameData Save()
    {
        return SaveData.LoadGame();
    }
}
