/*
 * Connects the game's store items to Unibill. Init subscribes to Unibill's callbacks and starts
 * it, and purchases are refused until the ready callback reports success. Each completed purchase,
 * whether it comes from Unibill or from ForcePurchaseItem, runs through OnItemPurchased. That
 * method maps the product string back to an item, credits VIP or gold, and raises
 * ItemPurchasedEvent, so StoreIDToString and StringToStoreID must stay mirror images.
 */
using UnityEngine;
using System;

public class StoreManager : MonoBehaviour {
    /// <summary>
    /// Set only by the ready callback, and it stays false if Unibill reports any state other than
    /// SUCCESS.
    /// </summary>
    static bool isReady = false;

    public static event Action<StoreItemID> ItemPurchasedEvent;
    /// <summary>
    /// Raised after the ready callback whatever its outcome.
    /// </summary>
    public static event Action Initd;

    public static void Init() {
        Unibiller.onBillerReady += Initialized;
        Unibiller.onPurchaseComplete += ItemPurchaseSucceeded;
        Unibiller.onPurchaseFailed += ItemPurchaseFailed;
        Unibiller.onPurchaseCancelled += ItemPurchaseCancelled;

        Unibiller.Initialise();
    }

    static void Initialized(UnibillState state) {
        isReady = state == UnibillState.SUCCESS;
        if (Initd != null) {
            Initd();
        }
    }

    static void ItemPurchaseSucceeded(PurchasableItem item) {
        OnItemPurchased(item.Id);
    }

    static void ItemPurchaseCancelled(PurchasableItem item) {

    }

    static void ItemPurchaseFailed(PurchasableItem item) {
        foreach (UnibillError error in Unibiller.Errors) {
        }
    }

    /// <summary>
    /// Does nothing until Unibill has reported ready; the result arrives later through the purchase
    /// callbacks.
    /// </summary>
    public static void PurchaseItem(StoreItemID itemID) {
        if (isReady) {
            Unibiller.initiatePurchase(StoreIDToString(itemID), string.Empty);
        }
        else {
        }
    }

    public static string GetPriceStringFor(StoreItemID item)
    {
        return Unibiller.GetPurchasableItemById(StoreIDToString(item)).localizedPriceString;
    }

    /// <summary>
    /// Grants an item with no store transaction by feeding its product string through the same path
    /// as a real purchase; AdColonyManager uses this for its reward.
    /// </summary>
    public static void ForcePurchaseItem(StoreItemID itemID) {
        OnItemPurchased(StoreIDToString(itemID));
    }

    public static void OnItemPurchased(string id) {
        StoreItemID item = StringToStoreID(id);
        // Every pack except VipPack1 also marks the player as premium, which turns ads off through
        // AdManager.AdsEnabled.
        switch (item) {
            case StoreItemID.VipPack1:
                PlayerData.AddVip(10);
                break;
            
            case StoreItemID.VipPack2:
                PlayerData.AddVip(300);
                PlayerData.SetPremium();
                break;
            
            case StoreItemID.VipPack3:
                PlayerData.AddVip(1000);
                PlayerData.SetPremium();
                break;
            
            case StoreItemID.GoldPack1:
                PlayerData.AddGold(500000);
                PlayerData.SetPremium();
                break;
            
            case StoreItemID.GoldPack2:
                PlayerData.AddGold(1750000);
                PlayerData.SetPremium();
                break;
            
            case StoreItemID.GoldPack3:
                PlayerData.AddGold(3000000);
                PlayerData.SetPremium();
                break;
        }
        
        if (ItemPurchasedEvent != null) {
            ItemPurchasedEvent(item);
        }
    }

    /// <summary>
    /// Product strings sent to Unibill; they must match the ids Unibill knows and the strings that
    /// StringToStoreID accepts.
    /// </summary>
    static string StoreIDToString(StoreItemID id) {
        switch(id) {
            case StoreItemID.VipPack1:
                return "vip1";
            case StoreItemID.VipPack2:
                return "vip2";
            case StoreItemID.VipPack3:
                return "vip3";
            case StoreItemID.GoldPack1:
                return "gold1";
            case StoreItemID.GoldPack2:
                return "gold2";
            case StoreItemID.GoldPack3:
                return "gold3";
        }
        return "gold1";
    }

    static StoreItemID StringToStoreID(string idString) {
        switch(idString) {
            case "vip1":
                return StoreItemID.VipPack1;
            case "vip2":
                return StoreItemID.VipPack2;
            case "vip3":
                return StoreItemID.VipPack3;
            case "gold1":
                return StoreItemID.GoldPack1;
            case "gold2":
                return StoreItemID.GoldPack2;
            case "gold3":
                return StoreItemID.GoldPack3;
        }
        return StoreItemID.GoldPack1;
    }
}
