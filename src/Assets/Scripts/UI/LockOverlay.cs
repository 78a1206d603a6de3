/*
 * Base overlay that can be hidden by deactivation or destroyed with its game object.
 */
using UnityEngine;

public class LockOverlay : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Remove()
    {
        Destroy(gameObject);
    }
}
