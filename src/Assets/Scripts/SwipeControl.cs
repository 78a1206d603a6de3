/*
 * Turns a vertical drag into brake or nitro, measured in fractions of screen height from where the
 * first finger touched down.
 */
using UnityEngine;

public class SwipeControl : MultiTouchable 
{
    int touchCount;
    float initCoord;
    public bool brake;
    public bool nitro;
    public float treshold = 0.2f;
    float coordFactor;

	void Awake () 
    {
        coordFactor = 1f / Screen.height;
	}

	void Start () 
    {	
	}

    public override void OnTouchDown(Vector2 position)
    {
        touchCount++;
        if (touchCount == 1)
            initCoord = position.y;
    }

    public override void OnTouchDrag(Vector2 position)
    {
        if (!brake && !nitro)
        {
            // On a 1000-pixel screen a drag of +250 gives 0.25, past the 0.2 threshold, and sets
            // brake, while −250 sets nitro. Once either flag is set, neither changes until every
            // finger lifts.
            float diff = (position.y - initCoord) * coordFactor;
            if (diff > treshold)
                brake = true;
            else if (diff < -treshold)
                nitro = true;
        }
    }

    public override void OnTouchUp()
    {
        touchCount--;

        if (touchCount == 0)
        {
            brake = false;
            nitro = false;   
        }
    }
}
