/*
 * A lock overlay that shows a level number, spawned from a named prefab under a parent transform.
 */
using UnityEngine;

public class LevelLockOverlay : LockOverlay
{
    const string prefabPath = "LevelLockOverlay";

    public TextMesh levelDisplay;

    /// <summary>
    /// Uses the default prefab; the next overload takes any prefab path.
    /// </summary>
    public static LevelLockOverlay Create(Transform parent, Vector3 position = default(Vector3))
    {
        return CreationHelper.SpawnLocal<LevelLockOverlay>(prefabPath, parent, position);
    }

    public static LevelLockOverlay Create(string specificPrefabPath, Transform parent, Vector3 position = default(Vector3))
    {
        return CreationHelper.SpawnLocal<LevelLockOverlay>(specificPrefabPath, parent, position);
    }

    public void SetLevel(int level)
    {
        // The level is zero-based but shown one-based, so 0 displays as 1.
        levelDisplay.text = (level + 1).ToString();
    }
}
