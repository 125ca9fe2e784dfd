/*
 * After waiting AnimateDelay, counts StripFrame up from 0 by elapsed time until it passes
 * StripLastFrame, then sets it back to 0 and goes idle; nothing in this class draws from it.
 */
using UnityEngine;
using UnityEngine.Events;

public class StripAnim : MonoBehaviour {
	public int StripFrame;
	public int StripLastFrame;
	public bool Animating;
	public float AnimateDelay;
	public int AnimateType;

	float ElapsedTime = 0;

	public void Animate()
	{
		EnumeratorManager.instance.AddDelayCallback(this, AnimateDelay, AnimateStrip);
	}

	public void AnimateStrip(object sender)
	{
		StripFrame = 0;
		Animating = true;
		ElapsedTime = 0;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Animating)
		{
			// StripFrame is elapsed time over FpsRatio, rounded, so StripLastFrame is the highest
			// value shown before reset.
			StripFrame = Mathf.RoundToInt(ElapsedTime / ReelOptions.Instance.FpsRatio);

			if (StripFrame > StripLastFrame)
			{
				StripFrame = 0;
				Animating = false;
			}

			ElapsedTime += Time.deltaTime;
		}
	}
}
