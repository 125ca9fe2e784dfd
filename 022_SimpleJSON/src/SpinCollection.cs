/*
 * Plays a random animator state and reports whether it is still playing.
 */
using UnityEngine;

public class SpinCollection : MonoBehaviour
{
    public Animator Anim;
    public string[] StateNames;
    string LastPlayed;

    public void PlayRandom()
    {
        // Integer Random.Range excludes the maximum, so any state index can be picked.
        int RandIndex = Random.Range(0,StateNames.Length);
        LastPlayed = StateNames[RandIndex];
        Anim.Play(StateNames[RandIndex]);
    }

    public bool IsAnimating()
    {
        // Finished means layer 0's state has passed its end and no transition is under way.
        if (Anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !Anim.IsInTransition(0))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
