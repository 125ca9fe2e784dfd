using UnityEngine;

public class PaylineButton : MonoBehaviour {

    public int PaylineIndex;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SwitchOn()
    {
        // Clears every payline first so only the chosen one is shown.
        SwitchOff();

        PaylineSwitch.Instance.TurnOnPayLine(PaylineIndex, 5, false);
    }

    public void SwitchOff()
    {
        PaylineSwitch.Instance.TurnOffAll();
    }
}
