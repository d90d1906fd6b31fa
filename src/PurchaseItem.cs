/*
 * Static catalogue of in-app purchase items, looked up by numeric id or store product id. Id 5 is
 * the non-consumable ad removal; the other items grant coins.
 */
using System.Collections.Generic;

public class PurchaseItem
{
    public int id;
    public int getCoins;
    string iapId;
    string price;

    static List<PurchaseItem> metas = new List<PurchaseItem>
    {
        new PurchaseItem { id = 1, iapId = "coins_100", price = "0.99", getCoins = 100 },
        new PurchaseItem { id = 2, iapId = "coins_300", price = "2.99", getCoins = 300 },
        new PurchaseItem { id = 3, iapId = "coins_600", price = "4.99", getCoins = 600 },
        new PurchaseItem { id = 4, iapId = "coins_1500", price = "9.99", getCoins = 1500 },
        new PurchaseItem { id = 5, iapId = "remove_ads", price = "1.99", getCoins = 0 },
    };

    public static PurchaseItem GetMeta(int id)
    {
        return metas.Find(m => m.id == id);
    }

    /// <summary>
    /// An unknown product id gives null, which AppMain.OnPayResult treats the same as an unpaid
    /// result.
    /// </summary>
    public static PurchaseItem GetMetaByIapId(string iapId)
    {
        return metas.Find(m => m.iapId == iapId);
    }

    public string PriceSymbol()
    {
        return "$";
    }

    public string Price()
    {
        return price;
    }

    public string IapId()
    {
        return iapId;
    }

    public IAPItemType GetItemType()
    {
        // Must agree with AppMain.OnPayResult, which also singles out id 5.
        return id == 5 ? IAPItemType.NonConsumable : IAPItemType.Consumable;
    }
}
