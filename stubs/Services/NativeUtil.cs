// Stand-in for the native level-file decoder: decodes nothing, hands the text back unchanged.
public class NativeUtil
{
    public static string decodeString(string str)
    {
        return str;
    }
}
