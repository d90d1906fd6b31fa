/*
 * Returns the value of the first key=value line in the GameConfig asset whose key matches,
 * reloading the asset on each call; no match gives an empty string.
 */
using sharedRuntime;
using UnityEngine;

public class GameConfigWrap
{
    public static string Get(string key)
    {
        foreach (var line in new ByteReader(Resources.Load<TextAsset>("GameConfig")).ReadList())
        {
            int eq = line.IndexOf('=');
            if (eq > 0 && line.Substring(0, eq).Trim() == key)
            {
                return line.Substring(eq + 1).Trim();
            }
        }
        return string.Empty;
    }
}
