/*
 * Holds one level's id and cell grid, loaded on demand: the first GetItems call runs
 * ReadLevelData. ReadLevelData loads the TextAsset at "levels/" + fileId, turns its bytes into a
 * string, passes that through NativeUtil.decodeString and parses the result as JSON. Without
 * "cols", "rows" and "mode" keys it logs an error and leaves items null, so later GetItems calls
 * try again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLevel
{
    public int id;
    public string fileId = string.Empty;
    public List<int> steps = new List<int>();
    public int stepMax;
    public int itemCol, itemRow;

    private Dictionary<int, GameLevelItem> items;

    public GameLevel(int nid)
    {
        id = nid;
    }

    public void ReadLevelData()
    {
        TextAsset asset = Resources.Load<TextAsset>("levels/"+this.fileId);
        var strTxt = StringTools.StringFromBytes(asset.bytes);
        var str = NativeUtil.decodeString(strTxt);
        JSONObject data = new JSONObject(str);

        if (data["cols"] == null || data["rows"] == null || data["mode"] == null)
        {
            Logs.Error("wrong level ", fileId);
            return;
        }

        // Grid sizes are stored as JSON strings and read with int.Parse.
        itemCol = int.Parse(data["cols"].str);
        itemRow = int.Parse(data["rows"].str);
        int index = 0;
        items = new Dictionary<int, GameLevelItem>();
        // Cells are read row by row: with 3 columns, row 1 column 2 has key "5" (1 * 3 + 2).
        for (int i = 0; i < itemRow; i++)
        {
            for (int j = 0; j < itemCol; j++)
            {
                GameLevelItem item = new GameLevelItem();
                item.ParseFromString(data[index.ToString()].str);
                item.SetIndex(index);
                items[index] = item;
                index++;
            }
        }
    }

    public Dictionary<int, GameLevelItem> GetItems()
    {
        if (items == null)
        {
            ReadLevelData();
        }
        return items;
    }
}
