/*
 * Boots the game as player/ does, each test with a fresh engine and its own save folder, and
 * drives it as a player would.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static void Boot()
    {
        EngineLoop.Reset();
        string Saves = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Saves);
        new GameObject("GameManager").AddComponent<GameManager>();
        EngineLoop.RunSeconds(1);
    }

    // Boots again over the same save folder, as a second start of the game.
    public static void Restart()
    {
        EngineLoop.Reset();
        new GameObject("GameManager").AddComponent<GameManager>();
        EngineLoop.RunSeconds(1);
    }

    public static T Window<T>(WindowName Name) where T : WindowBase
    {
        return WindowManager.Instance.GetWindow<T>(Name);
    }

    public static GameObject Find(string Name)
    {
        return EngineLoop.AllObjects.First(o => o.activeInHierarchy && (o.name == Name || o.name == Name + "(Clone)"));
    }

    public static void Click(GameObject Obj)
    {
        Assert.True(InputSimulator.Click(Obj), Obj.name + " took no click");
        EngineLoop.RunSeconds(1);
    }

    public static void Wait(float Seconds = 1)
    {
        EngineLoop.RunSeconds(Seconds);
    }
}
