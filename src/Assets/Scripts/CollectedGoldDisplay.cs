/*
 * Keeps a running gold total that starts at zero and rewrites the label on every addition.
 */
using UnityEngine;

public class CollectedGoldDisplay : MonoBehaviour
{
    public TextMesh display;
    int collected;

    public void AddCollected(int gold)
    {
        collected += gold;
        Refresh();
    }

    public void Refresh()
    {
        display.text = collected.ToString();
    }
}
