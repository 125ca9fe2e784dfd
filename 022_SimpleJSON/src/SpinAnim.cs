using UnityEngine;

public class SpinAnim : MonoBehaviour
{
    public Animator Anim;
    public string StateName;
    
    /// <summary>
    /// StateName must match a state in Anim's controller.
    /// </summary>
    public void PlaySpinPart()
    {
        Anim.Play(StateName);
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
