// Stand-in for the maker's SDK "more games" window: logs the request.
using UnityEngine;

public class VelratroGameListWindow
{
    public static void Show()
    {
        Debug.Log("VelratroGameListWindow.Show: more games requested");
    }
}
