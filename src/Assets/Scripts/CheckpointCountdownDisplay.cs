/*
 * Shows a checkpoint timer in whole seconds rounded up, so 2.1 shows 3, and activates itself on
 * every update.
 */
using UnityEngine;

public class CheckpointCountdownDisplay : MonoBehaviour
{
    public TextMesh display;

    public void Set(float seconds)
    {
        gameObject.SetActive(true);
        display.text = Mathf.CeilToInt(seconds).ToString();
    }
}
