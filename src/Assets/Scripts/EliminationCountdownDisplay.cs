/*
 * Shows the time to the next elimination in whole seconds rounded up. Init hides it, and the first
 * Set shows it again.
 */
using UnityEngine;

public class EliminationCountdownDisplay : MonoBehaviour
{
    public TextMesh display;

    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Set(float seconds)
    {
        gameObject.SetActive(true);
        display.text = Mathf.CeilToInt(seconds).ToString();
    }
}
