/*
 * Shows checkpoint progress as passed over total, such as 3/10. Init stores the total and resets
 * the text to zero, so it must run before Set.
 */
using UnityEngine;

public class CheckpointDisplay : MonoBehaviour
{
    public TextMesh display;
    int total;

    public void Init(int totalCheckpoints)
    {
        total = totalCheckpoints;
        Set(0);
    }

    public void Set(int passed)
    {
        display.text = passed + "/" + total;
    }

    public void Toggle(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
