/*
 * Static lookup tables keyed by scene id 1 to 4. sceneLevels gives each scene its first (x) and
 * last (y) level number, 24 levels each. Three colour tables follow: a theme colour, a background
 * colour, and the theme colour at alpha 0.4 for labels. BackGroundManager reads sceneColors and
 * sceneBackgroundLabelColors when a scene is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConstance
{
    public static Dictionary<int, Vector2> sceneLevels = new Dictionary<int, Vector2>() {
        {1, new Vector2(1, 24)},
        {2, new Vector2(25, 48)},
        {3, new Vector2(49, 72)},
        {4, new Vector2(73, 96)},
    };
    public static Dictionary<int, Color> sceneColors = new Dictionary<int, Color>(){
        {1, new Color(23f / 255f, 201f / 255f, 190f / 255f)},
        {2, new Color(23f/255f, 201f/255f, 137f/255f)},
        {3, new Color(1, 102f/255f, 152f/255f)},
        {4, new Color(143f/255f, 128f/255f, 1)},
    };
    public static Dictionary<int, Color> sceneBackgroundColors = new Dictionary<int, Color>(){
        {1, new Color(162f / 255f, 238f / 255f, 236 / 255f)},
        {2, new Color(184f / 255f, 237f / 255f, 193f / 255f)},
        {3, new Color(248f / 255f, 191 / 255f, 221f / 255f)},
        {4, new Color(170 / 255f, 206 / 255f, 230f / 255f)},
    }; 

    public static Dictionary<int, Color> sceneBackgroundLabelColors = new Dictionary<int, Color>(){
        {1, new Color(23f / 255f, 201f / 255f, 190f / 255f, 0.4f)},
        {2, new Color(23f/255f, 201f/255f, 137f/255f,0.4f)},
        {3, new Color(1, 102f/255f, 152f/255f,0.4f)},
        {4, new Color(143f/255f, 128f/255f, 1,0.4f)},
    };
}
