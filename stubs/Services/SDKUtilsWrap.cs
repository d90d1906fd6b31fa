// Stand-in for the analytics and store SDK: logs events, errors and store page requests.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SDKUtilsWrap
{
    public static void SdkLogEvent(string eventName, Dictionary<string, string> args)
    {
        Debug.Log("SdkLogEvent " + eventName + " {" + string.Join(", ", args.Select(kv => kv.Key + "=" + kv.Value)) + "}");
    }

    public static void SdkLogError(string errorName, string message)
    {
        Debug.Log("SdkLogError " + errorName + " " + message);
    }

    public static void launchMarket()
    {
        Debug.Log("SDKUtilsWrap.launchMarket: store page");
    }
}
