/*
 * Shows the Android rating prompt at most once per app session.
 */
using UnityEngine;

public static class RatingManager {
    static bool hasRatedThisSession = false;

    public static void Init() {
        InitPlugin();
    }

    public static bool TryShowing() {
        if (!hasRatedThisSession) {
            // The flag is set before Show, so a failed attempt also uses up the session's only
            // try.
            hasRatedThisSession = true;
            return Show();
        }
        return false;
    }

    static void InitPlugin() {
        
    }

    static bool Show() {
        return RatingAndroid.Show();
        
    }
    
}
