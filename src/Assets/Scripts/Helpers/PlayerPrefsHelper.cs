/*
 * Reads an int preference and clamps it, including the default, to min..max.
 */
using UnityEngine;

public static class PlayerPrefsHelper {
	public static int GetIntClamped(string key, int defaultValue, int min, int max) {
		return Mathf.Clamp(PlayerPrefs.GetInt(key,defaultValue),min,max);
	}

}
