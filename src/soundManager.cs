/*
 * Plays looping background music through one AudioSource created on first use. It also keeps music
 * and sound-effect on/off switches in player prefs, both on by default.
 */
using UnityEngine;

public class soundManager
{
    static AudioSource music;

    static AudioSource GetMusic()
    {
        if (music == null)
        {
            music = new GameObject("soundManager").AddComponent<AudioSource>();
            music.loop = true;
        }
        return music;
    }

    public static void playBGM(string name)
    {
        AudioSource source = GetMusic();
        source.clip = Resources.Load<AudioClip>("Sound/" + name);
        // With music switched off the clip is still assigned, so turning music back on plays it.
        if (GetBGMSwitch())
        {
            source.Play();
        }
    }

    public static void ChangeBGMHalf()
    {
        GetMusic().volume = 0.5f;
    }

    public static void ChangeBGMNoHalf()
    {
        GetMusic().volume = 1f;
    }

    public static bool GetBGMSwitch()
    {
        return CodePlayerPrefs.GetInt("BGMSwitch", 1) == 1;
    }

    public static void ChangeBGMSwitch()
    {
        // The stored switch is flipped first, so the GetBGMSwitch below reads the new value.
        CodePlayerPrefs.SetInt("BGMSwitch", GetBGMSwitch() ? 0 : 1);
        AudioSource source = GetMusic();
        if (!GetBGMSwitch())
        {
            source.Stop();
        }
        else if (source.clip != null)
        {
            source.Play();
        }
    }

    public static bool GetSESwitch()
    {
        return CodePlayerPrefs.GetInt("SESwitch", 1) == 1;
    }

    public static void ChangeSESwitch()
    {
        CodePlayerPrefs.SetInt("SESwitch", GetSESwitch() ? 0 : 1);
    }
}
