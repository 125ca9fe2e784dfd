/*
 * Plays one of two ball-hit clips, picked at random, on the roulette control's second audio source
 * after stopping its third.
 */
using UnityEngine;

public class BallHitSound : MonoBehaviour {

	private Roulette_Control rouletteControl;

	void Start()
	{
		rouletteControl = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();
	}

	public void PlayHitSound()
	{
		// The integer overload excludes the upper bound, so this is 0 or 1.
		int randHitSound = Random.Range(0,2);		

		rouletteControl.audioSource3.Stop();

		if (randHitSound == 0)
		{
			rouletteControl.audioSource2.clip = rouletteControl.ballHit1;
		}
		else
		{
			rouletteControl.audioSource2.clip = rouletteControl.ballHit2;
		}

		// The clip plays only when the Sound preference is 0.
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			rouletteControl.audioSource2.Play();
		}
	}
}
