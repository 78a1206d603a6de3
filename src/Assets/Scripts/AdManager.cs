/*
 * Wraps AdMob interstitials and checks AdsEnabled before each ad call, which turns false once the
 * player is premium. Init requests the entry interstitial and spawns a persistent instance whose
 * only job is delayed retries. After that, CameBackFromGame shows an ad on every second return, a
 * closed ad triggers a request for the next game interstitial, and a failed request is retried
 * after a delay. The event handlers are attached only if ads were enabled when Init ran.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {
    const string pubId = "YOUR_ADMOB_PUBLISHER_ID";
    const string entryInterstitialId = "YOUR_ENTRY_INTERSTITIAL_AD_UNIT_ID";
    const string gameInterstitialId = "YOUR_GAME_INTERSTITIAL_AD_UNIT_ID";

	static int gameCount = 0;
    static AdManager instance;

    public static void Init() {
        if (AdsEnabled) {
        	AdMobUniversal.Init(pubId);
            AdMobUniversal.InterstitialClosedEvent += InterstitialClosed;
            AdMobUniversal.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
            CacheEntryInterstitial();

            instance = CreationHelper.SpawnScriptInstance<AdManager>(PersistentAnchor.Get());
        }
    }

	/// <summary>
	/// Counts returns from races: the 1st does nothing, and the 2nd shows a ready interstitial or,
	/// if none is loaded, requests one for a later return; the 4th tries again in the same way.
	/// </summary>
	public static void CameBackFromGame() {
		gameCount++;
		if(gameCount % 2 == 0){
			if(IsInterstitialReady()){
				ShowInterstitial();
			}
			else{
				CacheGameInterstitial();
			}
		}

	}

    public static void CacheEntryInterstitial() {
        if (AdsEnabled) {
            AdMobUniversal.RequestInterstitial(entryInterstitialId);
        }
    }

    static void CacheGameInterstitial() {
        if (AdsEnabled) {
            AdMobUniversal.RequestInterstitial(gameInterstitialId);
        }
    }

    public static bool IsInterstitialReady() {
        return AdsEnabled && AdMobUniversal.IsInterstitialReady();
    }

    public static void ShowInterstitial() {
        if (AdsEnabled) {
            AdMobUniversal.ShowInterstitial();
        }
    }

    static void InterstitialClosed() {
        CacheGameInterstitial();
    }

    /// <summary>
    /// Retries through the spawned instance after 20 seconds when the device reports a connection,
    /// and after 30 seconds when it does not.
    /// </summary>
    static void InterstitialReceiveFailed(string reason) {
        if (AdsEnabled) {
            if (Device.IsConnected()) {
                instance.Reinvoke(instance.RequestInterstitialAgain, 20);
            }
            else {
                instance.Reinvoke(instance.RequestInterstitialAgain, 30);
            }
        }
    }
    
    void RequestInterstitialAgain() {
        CacheGameInterstitial();
    }

    public static bool AdsEnabled {
        get {
            return !PlayerData.IsPremium();
        }
    }
}
