// Stand-in for the device and its app store: exit is logged; the store answers unpaid unless a test sets paid.
using UnityEngine;

public static class AndroidManager
{
    public static bool paid;

    public static void ApplicationExit()
    {
        Debug.Log("application exit");
    }

    public static void Purchase(string sku, OnPurcasePackageSuccess onSuccess)
    {
        Debug.Log("purchase " + sku + (paid ? ": paid" : ": unpaid"));
        if (paid)
        {
            onSuccess(sku);
        }
    }
}
