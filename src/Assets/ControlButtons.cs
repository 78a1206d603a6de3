/*
 * Turns player steering input into one value. With tilt steering on, it reads the device's
 * sideways acceleration and hides both steer buttons; otherwise it subtracts the left button state
 * from the right.
 */
using UnityEngine;

public class ControlButtons : MonoBehaviour
{
    public SteerButton leftButton;
    public SteerButton rightButton;
    public SwipeControl swipeControl;

    void Awake()
    {
        leftButton.gameObject.SetActive(!Options.SteeringWithTilt);
        rightButton.gameObject.SetActive(!Options.SteeringWithTilt);
    }

    public float Steer
    {
        get
        {
            if (Options.SteeringWithTilt)
            {
                return Input.acceleration.x;
            }

            // Right only gives 1, left only gives -1, and both or neither gives 0.
            return (rightButton.pressed ? 1f : 0f) - (leftButton.pressed ? 1f : 0f);
        }
    }

    public void Toggle(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
