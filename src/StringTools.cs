/*
 * Text helpers: UTF-8 decoding that drops a leading byte-order mark, and parsing of
 * comma-separated ints.
 */
using System.Collections.Generic;
using System.Text;

public class StringTools
{
    public static string StringFromBytes(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }

    public static List<int> StringToIntList(string str)
    {
        List<int> list = new List<int>();
        foreach (var s in str.Split(','))
        {
            if (s.Trim().Length > 0)
            {
                // Blank entries, as in "1,,2", are skipped; int.Parse throws on any entry that is
                // not a number.
                list.Add(int.Parse(s.Trim()));
            }
        }
        return list;
    }
}
