/*
 * Cross-fades two images back and forth without end: each fade sends Image1 and Image2 to opposite
 * colors at one shared random speed, and Switch alternates which image takes ColorFrom.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFade : MonoBehaviour 
{
	public Image Image1;
	public Image Image2;
	public float SpeedFrom;
	public float SpeedTo;
	public Color ColorFrom;
	public Color ColorTo;
	public bool Switch = false;
	public bool IsFading = false;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (IsFading == false)
			Fade();
	}

	private void Fade()
	{
		IsFading = true;

		// Only Image2's request carries evt, so the next fade waits until that request reports
		// back to Done, which clears IsFading and lets Update call Fade again.
		TargetedEvent evt = new TargetedEvent();
		evt.AddListener(Done);

		float SpeedRandom = Random.Range(SpeedFrom, SpeedTo);

		if (Switch == true)
		{
			EnumeratorManager.instance.AddColorImage(
				Image1, null, ColorFrom, SpeedRandom, false, false);
			EnumeratorManager.instance.AddColorImage(
				Image2, null, ColorTo, SpeedRandom, false, false, false, evt);
		}
		else
		{
			EnumeratorManager.instance.AddColorImage(
				Image1, null, ColorTo, SpeedRandom, false, false);
			EnumeratorManager.instance.AddColorImage(
				Image2, null, ColorFrom, SpeedRandom, false, false, false, evt);
		}

		Switch = !Switch;
	}

	private void Done(object obj)
	{
		IsFading = false;
	}
}
