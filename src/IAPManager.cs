using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The purchase check of worlds: a world can be loaded only when its seed holds a bought world key.
/// The keys are kept in the PlayerPrefs record "Provisioned World" (each seed ended by a line end), which a
/// settings reset keeps. Purchases go to the billing store.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public string WorldKeySKU = "world_key";

    private const string Record = "Provisioned World";

    // Each seed is followed by a line end, so an empty seed is kept too.
    private List<string> Provisioned()
    {
        List<string> seeds = new List<string>(PlayerPrefs.GetString(Record).Split('\n'));
        seeds.RemoveAt(seeds.Count - 1);
        return seeds;
    }

    public bool isProvisioned(string seed)
    {
        return Provisioned().Contains(seed);
    }

    public void provisionKey(string seed)
    {
        if (!isProvisioned(seed))
        {
            PlayerPrefs.SetString(Record, PlayerPrefs.GetString(Record) + seed + "\n");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Asks the store for a world key; true when the store reports it bought, and the world is
    /// then provisioned. A purchase the store completes later arrives as OnProductPurchased.
    /// </summary>
    public bool purchaseKey(string seed)
    {
        if (StoreStandIn.Purchase(WorldKeySKU))
        {
            provisionKey(seed);
            return true;
        }
        return false;
    }

    // The store's report of a completed purchase goes to MenuActions on this object.
    void OnEnable()
    {
        StoreStandIn.ProductPurchased += ProductPurchased;
    }

    void OnDisable()
    {
        StoreStandIn.ProductPurchased -= ProductPurchased;
    }

    void ProductPurchased(string sku)
    {
        SendMessage("OnProductPurchased", sku);
    }
}
