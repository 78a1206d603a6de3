/*
 * Lazily creates one persistent DataManager from a prefab and, on first use of Instance,
 * initializes its car, chapter and achievement managers in that order.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{

    private const string prefabPath = "Prefabs/DataManager";

    public CarDataManager carDataManager;
    public ChapterDataManager chapterDataManager;
    public AchievementManager achievementManager;

    private static bool initialized;
    private static DataManager instance = null;

    public static DataManager Instance
    {
        get
        {
            if (!initialized)
            {
                Init();
            }
            return instance;
        }
    }

    public static void Init()
    {
        if (!initialized)
        {
            instance = CreationHelper.SpawnLocal<DataManager>(prefabPath, PersistentAnchor.Get(), default(Vector3));
            instance.carDataManager.Init();
            instance.chapterDataManager.Init();
            instance.achievementManager.Init();
            // Set only after the three Init calls, so code they run must not read Instance, or
            // Init would run again and spawn a second copy.
            initialized = true;
        }
    }
}
