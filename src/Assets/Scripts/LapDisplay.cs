/*
 * Shows the lap as current over total, rewriting the text only when the lap changes. Init must set
 * the total first.
 */
using UnityEngine;

public class LapDisplay : MonoBehaviour
{
    public TextMesh display;
    int lapCount;
    int currentLap;

    public void Init(int lapCount)
    {
        this.lapCount = lapCount;
    }

    public void Set(int lap, bool force)
    {
        // Since currentLap starts at 0, force is needed to write lap 0 the first time.
        if (force || lap != currentLap)
        {
            currentLap = lap;
            display.text = lap + "/" + lapCount;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
