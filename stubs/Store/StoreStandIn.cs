// Stand-in for the platform billing store behind IAPManager: nothing can be paid here, so every purchase answers unpaid.
using System.Collections.Generic;
using UnityEngine;

public static class StoreStandIn
{
    // Every product asked for, in order.
    public static readonly List<string> Requests = new List<string>();

    // Raised when a purchase completes: only a test's MarkPurchasedForTest does that.
    public static event System.Action<string> ProductPurchased;

    // Asks to buy the product: recorded, answered unpaid (false) and never completed.
    public static bool Purchase(string sku)
    {
        Requests.Add(sku);
        Debug.Log("Store: " + sku + " was not paid");
        return false;
    }

    // For tests only: the purchase is reported complete.
    public static void MarkPurchasedForTest(string sku)
    {
        if (ProductPurchased != null)
        {
            ProductPurchased(sku);
        }
    }
}
