/*
 * Keeps a static stack of back handlers. runBackEvent calls only the top one, and back does
 * nothing when the stack is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackKeyManager
{
    static List<uiTools.Callback> backEvents = new List<uiTools.Callback>();

    public static void registerBackEvent(uiTools.Callback cb)
    {
        backEvents.Add(cb);
    }

    /// <summary>
    /// Removes the top handler whoever pushed it, so each window's push and pop must pair in order.
    /// </summary>
    public static void unregisterBackEvent()
    {
        if (backEvents.Count > 0)
        {
            backEvents.RemoveAt(backEvents.Count - 1);
        }
    }

    public static void AddQuitGame()
    {
        registerBackEvent(Application.Quit);
    }

    public static void runBackEvent()
    {
        if (backEvents.Count > 0)
        {
            backEvents[backEvents.Count - 1]();
        }
    }

    public static void clearBackEvents()
    {
        backEvents.Clear();
    }
}
