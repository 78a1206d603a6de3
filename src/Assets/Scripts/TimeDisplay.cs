/*
 * Shows the running race time and, when allowed, a best lap time.
 */
using UnityEngine;

public class TimeDisplay : MonoBehaviour 
{
    public TextMesh timeDisplay;
    public TextMesh bestLapTimeDisplay;
    
    public bool canShowBestTime;
    
    public void SetTime(string timeString)
    {
        timeDisplay.text = timeString;
    }
    
    public void SetBestTime(string timeString)
    {
        if (canShowBestTime)
        {
            bestLapTimeDisplay.gameObject.SetActive(true);
            bestLapTimeDisplay.text = timeString;
            // Makes the display start at twice its size and shrink back over half a second,
            // drawing attention to the new best time.
            iTween.ScaleFrom(gameObject, transform.localScale * 2, 0.5f);
        }
    }
}
