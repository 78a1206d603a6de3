/*
 * Lazily creates a single GameObject that is kept across scene loads and hands out its transform.
 * The created flag stops repeated calls from making duplicates.
 */
using System;
using UnityEngine;

public static class PersistentAnchor
{
	private static Transform anchor;
	private static bool created = false;
	
	public static Transform Get()
	{
		if (!created)
			Create();
		
		return anchor;
	}
	
	public static void Create()
	{
		if (!created)
		{
			GameObject anchorObject = new GameObject("PersistentAnchor");
			UnityEngine.Object.DontDestroyOnLoad(anchorObject);
			anchor = anchorObject.transform;
			created = true;
		}
	}
}
