// Stand-in for the billing service: answers unpaid unless a test sets answerPaid, restores nothing.
using System;
using UnityEngine;

public enum IAPItemType { Consumable, NonConsumable }

public class PaymentWrap
{
    internal static bool answerPaid = false;
    static Action<string, bool> handler;

    public static void SetResultHandler(Action<string, bool> h)
    {
        handler = h;
    }

    public static void CallPay(string iapId, IAPItemType type)
    {
        Debug.Log("PaymentWrap.CallPay " + iapId + " " + type + " paid=" + answerPaid);
        if (handler != null) handler(iapId, answerPaid);
    }

    public static void CallRestore()
    {
        Debug.Log("PaymentWrap.CallRestore: nothing to restore");
    }
}
