/*
 * Sets up AdColony rewarded video for one zone and turns each successful view into a VipPack1
 * grant; Init must run before CanShowAd or ShowAd.
 */
using UnityEngine;

public static class AdColonyManager {
    const string zoneId = "YOUR_ADCOLONY_ZONE_ID";

    public static void Init() {
        AdColony.OnV4VCResult = V4VCResult;
        AdColony.Configure("version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", zoneId);
    }

    static void V4VCResult(bool success, string name, int amount) {
        if (success) {
            // ForcePurchaseItem skips Unibill and uses the same grant-and-notify path as a real
            // purchase.
            StoreManager.ForcePurchaseItem(StoreItemID.VipPack1);
        }
        else {
            
        }
    }

    public static bool CanShowAd() {
        return AdColony.IsV4VCAvailable(zoneId);
    }

    public static void ShowAd() {
        AdColony.ShowV4VC(false, zoneId);
    }
}
