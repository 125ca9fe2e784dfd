/*
 * Plays start and end animations on a child reel cover, chosen by a spin-type string from the
 * caller. Start must run before either method, because it caches the child's Animation component
 * that both methods use.
 */
using UnityEngine;

public class CoverReel : MonoBehaviour
{
    #region FIELDS

    private Animation thisAnims;

    #endregion
    #region UNITY CALLBACKS

	void Start ()
    {
        thisAnims = transform.Find("Cover_Reel_Obj").GetComponent<Animation>();
	}
	
	void Update ()
    {
		
	}

    #endregion
    #region GETTERS & SETTERS

    public void StartReelAnim(string spinStartType)
    {
        // Only "SpinDown_SlideOut" plays a clip. The other three listed types, and any string that
        // matches no case, leave the animation as it is.
        switch (spinStartType)
        {
            case "SpinDown_SlideOut":
                thisAnims.Play("Reel_Start_1");
                break;
            case "SpinDown_Instant":
                break;
            case "SpinUp_Instant":
                break;
            case "SpinUp_SlideOut":
                break;
        }
    }

    public void EndReelAnim(string spinEndType)
    {
        // Works like StartReelAnim: only the same single spin type plays the end clip.
        switch (spinEndType)
        {
            case "SpinDown_SlideOut":
                thisAnims.Play("Reel_End_1");
                break;
            case "SpinDown_Instant":
                break;
            case "SpinUp_Instant":
                break;
            case "SpinUp_SlideOut":
                break;
        }
    }

    #endregion
}
