/*
 * Loads level definitions from a text asset into a static dictionary keyed by level number, and
 * answers progress questions by walking GameConstance.sceneLevels, where each scene's Vector2
 * holds an inclusive min (x) and max (y) level number. Start sets the static Instance and then
 * parses, so GetLevel finds nothing until Start has run. Progress comes from UserData.isLevelClear
 * for each level number in those ranges. Because levels is static, every instance shares one
 * table.
 */
using sharedRuntime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    static Dictionary<int, GameLevel> levels = new Dictionary<int, GameLevel>();
    public static GamePlay Instance;

    public TextAsset levelData;

    private void Start()
    {
        Instance = this;

        GameDataInit();
    }

    private void Update()
    {
    }

    public void  GameDataInit()
    {
        ByteReader reader = new ByteReader(levelData);

        char[] charSplit = new char[1] { ',' };
        char[] stepSplit = new char[1] { ';' };

        IList<string> readList = reader.ReadList();
        foreach (var item in readList)
        {
            // Each record reads level,fileId,stepMax,steps with steps split on semicolons, so
            // "3,a,20,1;2;5" gives level 3 with stepMax 20 and steps [1,2,5]; a non-numeric field
            // makes int.Parse throw.
            string[] infos = item.Split(charSplit);
            string level = infos[0];
            string fileId = infos[1];
            string stepMax = infos[2];
            string[] steps = infos[3].Split(stepSplit);

            int index = int.Parse(level);
            GameLevel gameLevel = new GameLevel(index);

            gameLevel.fileId = fileId;
            gameLevel.stepMax = int.Parse(stepMax);
            gameLevel.steps = new List<int>();
            foreach (var step in steps)
            {
                int stepId = int.Parse(step);
                gameLevel.steps.Add(stepId);
            }
            // Indexer assignment means a repeated level number replaces the earlier record instead
            // of throwing.
            levels[index] = gameLevel;
        }
    }

    public GameLevel GetLevel(int id)
    {
        // An id absent from the data throws KeyNotFoundException.
        return levels[id];
    }

    public int GetCurrentLevelId()
    {
        // Returns the first uncleared level met while scanning ranges; if all are cleared it
        // returns one past the highest seen, so cleared ranges 1-10 and 11-20 give 21, and an
        // empty map gives 2.
        int maxLevelId = 1;
        var iter = GameConstance.sceneLevels.Values.GetEnumerator();
        while (iter.MoveNext())
        {
            int min = (int)iter.Current.x;
            int max = (int)iter.Current.y;

            for (int i = min; i <= max; i++)
            {
                if (i > maxLevelId)
                {
                    maxLevelId = i;
                }
                if (UserData.isLevelClear(i) == false)
                {
                    return i;
                }
            }
        }

        return maxLevelId + 1;
    }
    
    public int GetCurrentSceneId()
    {
        int currentLevelId = GetCurrentLevelId();
        
        int maxSceneId = 1;
        var iter = GameConstance.sceneLevels.Keys.GetEnumerator();
        while (iter.MoveNext())
        {
            int sceneId = iter.Current;
            if(sceneId > maxSceneId)
            {
                maxSceneId = sceneId;
            }

            Vector2 range = GameConstance.sceneLevels[sceneId];
            int min = (int)range.x;
            int max = (int)range.y;

            // If no range holds the level, as when all are cleared, the highest scene id is
            // returned instead, or 1 when there are no scenes.
            if (currentLevelId >= min && currentLevelId <= max)
            {
                return sceneId;
            }
        }

        return maxSceneId;
    }

    public bool IsAllClear()
    {
        var iter = GameConstance.sceneLevels.Values.GetEnumerator();
        while (iter.MoveNext())
        {
            int min = (int)iter.Current.x;
            int max = (int)iter.Current.y;

            // Any uncleared level ends the scan with false; an empty map yields true.
            for (int i = min; i <= max; i++)
            {
                if (UserData.isLevelClear(i) == false)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
