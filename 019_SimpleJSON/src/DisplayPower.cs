/*
 * Flickers a TubeDisplay by switching it off and on in turn, each state lasting a random time;
 * since targetTime starts at zero, the first Update flips the state at once.
 */
using UnityEngine;

public class DisplayPower : MonoBehaviour 
{
	public TubeDisplay Display;
	public float OffTimeMin;
	public float OnTimeMin;
	public float OffTimeMax;
	public float OnTimeMax;
	public bool On = false;

	private float CurrentTime;
	private float targetTime;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		CurrentTime += Time.deltaTime;

		if (On == true)
		{
			if (CurrentTime >= targetTime)
			{
				Display.SwitchOff();

				CurrentTime = 0;

				// The off time falls between OffTimeMin and OffTimeMin + OffTimeMax, e.g. min 1
				// and max 2 give 1 to 3 seconds.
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
