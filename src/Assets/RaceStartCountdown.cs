/*
 * Runs the pre-race countdown. Play shows the seconds left and lowers them once per second through
 * a delayed Tick. At zero it shows GO!, tells the GameController to start the race and hides
 * itself a second later.
 */
using UnityEngine;

public class RaceStartCountdown : MonoBehaviour
{
    public TextMesh display;

    int secondsLeft;

    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Play(int seconds)
    {
        secondsLeft = seconds;
        gameObject.SetActive(true);
        Tick();
    }

    void Tick()
    {
        if (secondsLeft > 0)
        {
            display.text = secondsLeft.ToString();
            secondsLeft--;
            // This Invoke is the name-based extension, so Tick and Hide must keep their method
            // names.
            this.Invoke(Tick, 1f);
        }
        else
        {
            display.text = "GO!";
            GameController.instance.StartRace();
            this.Invoke(Hide, 1f);
        }
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
