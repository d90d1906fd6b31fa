/// <summary>
/// Stores player progress in player prefs: one key per cleared level holding 1, the coin balance,
/// and the ad-removal flag. A single coin listener runs after each balance change.
/// </summary>
public class UserData
{
    static uiTools.Callback coinEvent;

    public static bool isLevelClear(int level)
    {
        return CodePlayerPrefs.GetInt("LevelClear" + level, 0) == 1;
    }

    public static void setLevelClear(int level)
    {
        CodePlayerPrefs.SetInt("LevelClear" + level, 1);
    }

    public static int getUserCoin()
    {
        return CodePlayerPrefs.GetInt("UserCoin", 0);
    }

    public static void changeUserCoin(int change)
    {
        // Stores the change as given: 5 coins with a change of -10 stores -5, so spenders check
        // the balance first, as ClickTip does.
        CodePlayerPrefs.SetInt("UserCoin", getUserCoin() + change);
        if (coinEvent != null)
        {
            coinEvent();
        }
    }

    public static void setUserCoinEvent(uiTools.Callback cb)
    {
        // Replaces any earlier listener instead of adding another.
        coinEvent = cb;
    }

    public static void removeUserCoinEvent()
    {
        coinEvent = null;
    }

    public static bool getUserIsRemoveAD()
    {
        return CodePlayerPrefs.GetInt("UserIsRemoveAD", 0) == 1;
    }

    public static void setUserIsRemoveAD(bool removed)
    {
        CodePlayerPrefs.SetInt("UserIsRemoveAD", removed ? 1 : 0);
    }
}
