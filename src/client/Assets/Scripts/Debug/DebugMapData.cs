/*
 * Lazily creates one MapData on the persistent anchor, named Debug and with empty AI data, and
 * returns that same instance on later calls.
 */
using UnityEngine;

public static class DebugMapData {
    private static MapData instance;

    public static MapData Instance {
        get {
            if(instance == null) {
                instance = CreationHelper.SpawnScriptInstance<MapData>(PersistentAnchor.Get());
                instance.displayName = "Debug";
                instance.mapAIData = new MapAIData();
            }
            return instance;
        }
    }
}
