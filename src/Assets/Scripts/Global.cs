/*
 * Runs one-time startup in two phases, each guarded by a flag so that repeated calls do nothing.
 * Options and PlayerData load before the ad and store managers, because AdManager reads premium
 * state from PlayerData; Loader calls Init from Awake and LateInit from Start.
 */
using UnityEngine;

public static class Global {
    static bool initialized;
    static bool lateInitialized;

    public static void Init() {
        if (!initialized) {
            EscapeButtonHandler.Init();
            Options.Load();
            PlayerData.Load();
            
            AdColonyManager.Init();
            AdManager.Init();
            StoreManager.Init();
            initialized = true; 
        }
    }

    public static void LateInit() {
        if (!lateInitialized) {
            SFXManager.Create();
            RatingManager.Init();
            Notifications.Set();
            lateInitialized = true;
        }
    }
}
