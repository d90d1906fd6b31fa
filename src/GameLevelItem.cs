/*
 * Stores one grid cell, parsed from a string of "key=value" pairs joined by ';'. The keys mX, mY,
 * mEnable, mColor and mDirections must all be present, or the dictionary lookup throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLevelItem
{
    public int mIndex;
    public int mX, mY;
    public List<int> mDirections = new List<int>();
    public bool mEnable;
    public int mColor = GameItem.reverseColor1;

    public GameLevelItem()
    {

    }

    public void ParseFromString(string strjson)
    {
        var terms = strjson.Split(';');
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (var term in terms)
        {
            var uniterm = term.Split('=');
            // A term without '=' maps to an empty value; a repeated key keeps its last value.
            dic[uniterm[0]] = uniterm.Length < 2 ? string.Empty : uniterm[1];
        }
        mX = int.Parse(dic["mX"]);
        mY = int.Parse(dic["mY"]);
        mEnable = bool.Parse(dic["mEnable"]);
        mColor = int.Parse(dic["mColor"]);
        // The direction list comes from StringTools.StringToIntList.
        mDirections = StringTools.StringToIntList(dic["mDirections"]);
    }

    public void SetIndex(int index)
    {
        // GameLevel passes the cell's row-major index here after parsing.
        mIndex = index;
    }
}
