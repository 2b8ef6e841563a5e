// Stand-in for the platform billing store behind IAPManager: nothing can be paid here, so every purchase answers unpaid.
using System.Collections.Generic;
using UnityEngine;

public static class StoreStandIn
{
    // Every product asked for, in order.
    public static readonly List<string> Requests = new List<string>();

    static HashSet<string> mPurchased = new HashSet<string>();

    // Raised when a purchase completes: only a test's MarkPurchasedForTest does that.
    public static event System.Action<string> ProductPurchased;

    // Asks to buy the product: recorded, answered unpaid (false) and never completed.
    public static bool Purchase(string sku)
    {
        Requests.Add(sku);
        Debug.Log("Store: " + sku + " was not paid");
        return false;
    }

    public static bool IsPurchased(string sku)
    {
        return mPurchased.Contains(sku);
    }

    // For tests only: the product counts as bought and the purchase is reported complete.
    public static void MarkPurchasedForTest(string sku)
    {
        mPurchased.Add(sku);
        if (ProductPurchased != null)
        {
            ProductPurchased(sku);
        }
    }
}
