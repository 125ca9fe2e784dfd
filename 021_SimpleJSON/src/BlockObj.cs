/*
 * Runs a block's landing and hit animations through one Animator. Hit and UnHit toggle a bool
 * parameter. LandDone tells the totem controller that landing has finished, unless interrupted is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockObj : MonoBehaviour {

    public Animator landingAnimator;

    public SpriteRenderer symbol;

    public bool interrupted;

	public void Land()
    {       
        List<string> animationTriggers = new List<string>
        {
            "BlockLand1",
            "BlockLand2",
            "BlockLand3",
        };
        // Each call picks one of the three landing triggers at random.
        landingAnimator.SetTrigger(Common.RandomInList(animationTriggers));
    }

    public void Hit()
    {
		SoundController.instance.IncrementalImapct();
		//this triggers the drumming type effect
        landingAnimator.SetBool("BlockHit", true);
    }

    public void UnHit()
    {
        landingAnimator.SetBool("BlockHit", false);
    }

	public void LandDone()
	{
        // When interrupted is true, the totem controller is not told that this landing finished.
        if (!interrupted)
        {
            TotemController.instance.BlockLandAnimDone();
        }
	}
}
