/*
 * Shows the target drivetrain's speed as a whole number in the unit chosen in Options.
 */
using UnityEngine;

public class SpeedDisplay : MonoBehaviour
{
	public TextMesh display;
    public TextMesh unitsDisplay;

	Drivetrain target;

    bool isKMUnit = true;

    public void SetTarget(Drivetrain newTarget)
    {
        target = newTarget;

        // The unit is read only here, so a change in Options shows after the next SetTarget.
        isKMUnit = Options.SpeedUnits == SpeedDisplayUnits.KPH;
        unitsDisplay.text = isKMUnit ? "KMH" : "MPH";

        Refresh();
    }

    public void Refresh()
    {
        // The int cast truncates, and MPH divides by 1.609 kilometres per mile.
        int speed = isKMUnit ? (int)(target.GetDisplaySpeed() * GameConst.displaySpeedFactor) : (int)(target.GetDisplaySpeed() * GameConst.displaySpeedFactor / 1.609f);
        display.text = speed.ToString();
    }
}
