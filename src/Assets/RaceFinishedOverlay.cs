/*
 * Holds the end-of-race message text and shows or hides the overlay object that carries it.
 */
using UnityEngine;

public class RaceFinishedOverlay : MonoBehaviour
{
    public TextMesh display;

    public void SetText(string text)
    {
        display.text = text;
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}
