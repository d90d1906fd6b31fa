/*
 * Test helpers that start the game at a chosen screen size with a fresh or reused prefs file, tap
 * named objects and then let time run, and read labels, music and live windows. Parallel test runs
 * are turned off for the assembly, so tests sharing the static Host and Prefs run one after
 * another.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game from its main layout through the host, as stubs/Player does.
static class Game
{
    public static string Prefs;

    public static void Start(int width = 640, int height = 1136, bool keepPrefs = false)
    {
        // A new temporary prefs path is made unless keepPrefs asks to reuse the last one, so a
        // restart reads what the previous start saved. With no earlier start, a new path is made
        // anyway.
        if (!keepPrefs || Prefs == null) Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");
        Host.Start(width, height, Prefs);
        Host.LoadMain();
        Host.Wait(1);
    }

    public static void Tap(string name, float wait = 0.5f)
    {
        // Fails the test when Host.Tap finds nothing to tap, then advances game time.
        Assert.True(Host.Tap(name));
        Host.Wait(wait);
    }

    public static AudioSource Music
    {
        get { return Host.Find("soundManager").GetComponent<AudioSource>(); }
    }

    public static string Text(string name)
    {
        return Host.Find(name).GetComponent<UILabel>().text;
    }

    public static T Window<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static void ClearLevels(int first, int last)
    {
        for (int i = first; i <= last; i++) UserData.setLevelClear(i);
    }
}
