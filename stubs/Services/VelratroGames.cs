// Stand-in for the maker's SDK: keeps the sequence of settings buttons pressed.
using System.Collections.Generic;

public class VelratroGames
{
    public static List<int> pswButtons = new List<int>();

    public static void clearCheckPsw()
    {
        pswButtons.Clear();
    }

    public static void CheckBtnPsw(int btn)
    {
        pswButtons.Add(btn);
    }
}
