// Stand-in for the ad service: logs the request and rewards as a fully watched video would.
using UnityEngine;

public class ADWrap
{
    public static void ShowVideo(uiTools.Callback reward, string place)
    {
        Debug.Log("ADWrap.ShowVideo " + place);
        // A real video ends after the caller returns (PresentWindow closes itself again in the reward).
        AppMain.AddInvokeFunc(0.1f, reward);
    }
}
