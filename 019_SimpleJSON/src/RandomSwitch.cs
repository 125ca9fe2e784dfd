/*
 * Switches a NumberDisplay on and off at random intervals, flipping state each time the elapsed
 * time reaches a newly drawn target.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomSwitch : MonoBehaviour
{
    public NumberDisplay Display;
    public float OffTimeMin;
    public float OnTimeMin;

    public float OffTimeMax;
    public float OnTimeMax;

    public bool On = false;

    float CurrentTime;
    float targetTime;

    //Do any initialisation here
    void Start()
    {
    }

    //Do any per frame updating here
    void Update()
    {
        // targetTime starts at 0, so the first frame flips the state at once.
        CurrentTime += Time.deltaTime;
        if (On)
        {
            if (CurrentTime >= targetTime)
            {
                Display.SwitchOff();
                CurrentTime = 0;
                // Random.value lies in [0,1], so the off period falls between OffTimeMin and
                // OffTimeMin + OffTimeMax; for example, min 1 and max 2 give 1 to 3 seconds.
                targetTime = Random.value * OffTimeMax + OffTimeMin;
                On = !On;
            }
        }
        else
        {
            if (CurrentTime >= targetTime)
            {
                Display.SwitchOn();
                CurrentTime = 0;
                targetTime = Random.value * OnTimeMax + OnTimeMin;
                On = !On;
            }
        }
    }
}
