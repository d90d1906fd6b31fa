using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game from its main layout through the host, as stubs/Player does.
static class Game
{
    public static void Start(int width = 640, int height = 1136, string prefs = null)
    {
        prefs = prefs ?? Path.GetTempFileName();
        if (prefs != null && new FileInfo(prefs).Length == 0) File.Delete(prefs);
        Host.Start(width, height, prefs);
        Host.LoadMain();
        Host.Wait(1);
    }

    public static void Tap(string name, float wait = 0.5f)
    {
        Assert.True(Host.Tap(name));
        Host.Wait(wait);
    }

    public static T Window<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    public static void ClearLevels(int first, int last)
    {
        for (int i = first; i <= last; i++) UserData.setLevelClear(i);
    }
}
