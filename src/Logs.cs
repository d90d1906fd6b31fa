/*
 * Joins its arguments with ", " into one line, writing "null" for null entries, and prints it to
 * the Unity console. Each level method prints only when its level is at least m_Level. Debug
 * ignores m_Level and is switched by m_enableDebug alone. Warning and Error add a text prefix but
 * still use Debug.Log, and Error also sends its text to SDKUtilsWrap.SdkLogError.
 */
using System.Text;
using UnityEngine;

// 日志打印
public class Logs
{
	/// <summary>
	/// The threshold checks compare these values, so Log, Warning and Error are 2, 3 and 4.
	/// </summary>
	public enum Level
	{
		Info=1,
		Log,
		Warning,
		Error,
	}
	public static Level m_Level = Level.Log;
	public static bool m_enableDebug = false;

	public static void  Debug(params object[] msgs)
	{
		// Off by default, so Debug prints nothing until the flag is set.
		if (!m_enableDebug)
			return;
		var sb = new StringBuilder();
		for (int i=0; i<msgs.Length; ++i)
		{
			if (i>0)
				sb.Append(", ");
			if (msgs[i] == null) sb.Append("null");
			else	sb.Append(msgs[i].ToString());
		}
		UnityEngine.Debug.Log(sb);
	}

    public static void Info(params object[] msgs)
    {
        // With the default m_Level of Log (2), which is above Info (1), Info calls return here.
        if (m_Level > Level.Info)
            return;
        var sb = new StringBuilder();
        for (int i = 0; i < msgs.Length; ++i)
        {
            if (i > 0)
                sb.Append(", ");
            if (msgs[i] == null) sb.Append("null");
            else sb.Append(msgs[i].ToString());
        }
        UnityEngine.Debug.Log(sb);
    }

    public static void  Log(params object[] msgs)
	{
		if (m_Level > Level.Log)
			return;
		var sb = new StringBuilder();
		for (int i=0; i<msgs.Length; ++i)
		{
			if (i>0)
				sb.Append(", ");
			if (msgs[i] == null) sb.Append("null");
			else	sb.Append(msgs[i].ToString());
		}
        UnityEngine.Debug.Log(sb);
	}

	public static void  Warning(params object[] msgs)
	{
		if (m_Level > Level.Warning)
			return;
		var sb = new StringBuilder();
		for (int i=0; i<msgs.Length; ++i)
		{
			if (i>0)
				sb.Append(", ");
			if (msgs[i] == null) sb.Append("null");
			else	sb.Append(msgs[i].ToString());
		}
		UnityEngine.Debug.Log("~~## Warning ##~~" + sb.ToString());
	}

	public static void  Error(params object[] msgs)
	{
		// No defined level exceeds Error, so Error messages print at every defined threshold.
		if (m_Level > Level.Error)
			return;
		var sb = new StringBuilder();
		for (int i=0; i<msgs.Length; ++i)
		{
			if (i>0)
				sb.Append(", ");
			if (msgs[i] == null) sb.Append("null");
			else	sb.Append(msgs[i].ToString());
		}
        UnityEngine.Debug.Log("~~## ERROR ##~~" + sb.ToString());
		SDKUtilsWrap.SdkLogError("logerror", sb.ToString());
    }
}
