/*
 * Blinks the wrong-way text by alternating its alpha between 1 and 0.5 every second, starting with
 * full alpha one second after Start.
 */
using UnityEngine;

public class WrongWayDisplay : MonoBehaviour
{
    public TextMesh display;
    bool even;

    void Start()
    {
        this.InvokeRepeating(Tick, 1, 1);
    }

    void Tick()
    {
        Color c = display.color;
        c.a = even ? 0.5f : 1;
        
        even = !even;
        display.color = c;
    }

    public void Toggle(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
