using UnityEngine;

public class FlipDirection : MonoBehaviour {
	public SpinStrip Spinner;
	public Transform ItemToFlip; 

	// Use this for initialization
	void Start () {
		
	}
	public void FlipItem()
	{
		// Direction changes only while the strip is idle; the Y mirror keeps the artwork matching
		// SpinUp.
		if (!Spinner.Spinning)
		{
			Spinner.SpinUp = !Spinner.SpinUp;
			if (Spinner.SpinUp)
			{
				ItemToFlip.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				ItemToFlip.localScale = new Vector3(1, -1, 1);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
