/*
 * Holds shared static tuning values for reel angles, nudging, spin speed and border light speed;
 * its per-frame methods are empty.
 */
using UnityEngine;

public class Common : MonoBehaviour 
{
     public static float ReelUpperAngle = 15f;
     public static float ReelLowerAngle = -15f;
     public static float ReelStopAngle = -0.3f;
     public static float ReelNudgeAngle = 0f;
     public static float ReelNudgeSpeed = 6f;
     public static float SpinSpeed = 1.5f;
     public static float BorderLightSpeed = 1f;
	void Start () 
       {
	
	    }
	
	// Update is called once per frame
	void Update () 
        {
		
	      }
}
