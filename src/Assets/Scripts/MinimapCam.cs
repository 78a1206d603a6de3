/*
 * Create makes a new empty GameObject named MinimapCam and attaches this component to it.
 */
using UnityEngine;

public class MinimapCam : MonoBehaviour
{
    public static MinimapCam Create()
    {
        return new GameObject("MinimapCam").AddComponent<MinimapCam>();
    }
}
