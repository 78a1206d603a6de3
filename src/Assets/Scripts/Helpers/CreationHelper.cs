/*
 * Static helpers that instantiate prefabs or new GameObjects and hand back a component. The string
 * overloads load the prefab through Resources.Load and forward to the Object overloads. The
 * SpawnLocal family parents the instance and places it relative to that parent. The Spawn family
 * leaves the instance unparented and places it in world space.
 */
using UnityEngine;

public static class CreationHelper {

	/// <summary>
	/// Creates an empty GameObject named after the full type name of T, parents it to anchor, and
	/// returns the newly added T.
	/// </summary>
	public static T SpawnScriptInstance<T>(Transform anchor) where T : Component {
		GameObject newInstance = new GameObject(typeof(T).ToString());
		newInstance.transform.parent = anchor;
		return newInstance.AddComponent<T>();
	}

	public static GameObject SpawnLocal(Object prefab, Transform anchor, Vector3 pos=default(Vector3)) {
		// The cast yields null when prefab is not a GameObject, and the next transform access then
		// throws.
		GameObject instance = Object.Instantiate(prefab) as GameObject;
		if(anchor!=null) {
			instance.transform.parent = anchor;
		}
		// This is set after parenting so pos is relative to anchor; with a null anchor it acts as
		// a world position.
		instance.transform.localPosition = pos;
		return instance;
	}
	public static GameObject SpawnLocal(string prefabPath, Transform anchor, Vector3 pos=default(Vector3)) {
		// If nothing exists at prefabPath, Resources.Load returns null and Instantiate fails on
		// it.
		return SpawnLocal(Resources.Load(prefabPath),anchor,pos);
	}


	public static T SpawnLocal<T>(Object prefab, Transform anchor, Vector3 pos=default(Vector3)) where T : Component {
		// Returns null when the spawned root has no T.
		return SpawnLocal(prefab,anchor,pos).GetComponent<T>();
	}

	public static T SpawnLocal<T>(string prefabPath, Transform anchor, Vector3 pos=default(Vector3)) where T : Component {
		return SpawnLocal(prefabPath,anchor,pos).GetComponent<T>();
	}


	public static T Spawn<T>(string prefabPath, Vector3 pos=default(Vector3)) where T : Component {
		return Spawn<T>(Resources.Load(prefabPath),pos);
	}
	
	public static T Spawn<T>(Object prefab, Vector3 pos=default(Vector3)) where T : Component {
		GameObject instance = Object.Instantiate(prefab) as GameObject;
		// The prefab's own position is overwritten here, and pos defaults to the world origin.
		instance.transform.position = pos;
		return instance.GetComponent<T>();
	}

	public static T Spawn<T>(string prefabPath, Transform spawnPoint) where T : Component {
		GameObject instance = Object.Instantiate(Resources.Load(prefabPath)) as GameObject;
		// Position and rotation are copied from spawnPoint, but the instance is not parented to
		// it.
		instance.transform.position = spawnPoint.position;
		instance.transform.rotation = spawnPoint.rotation;
		return instance.GetComponent<T>();
	}


	public static T Spawn<T>(Object prefab, Transform spawnPoint) where T : Component {
		GameObject instance = Object.Instantiate(prefab) as GameObject;
		instance.transform.position = spawnPoint.position;
		instance.transform.rotation = spawnPoint.rotation;
		return instance.GetComponent<T>();
	}
}
