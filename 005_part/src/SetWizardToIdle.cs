/*
 * Switches the wizard between walk and idle sprite animations, hands idle playback to the game
 * engine, and plays the thud sound on two channels through StartUp. Both SetWizard2 coroutines
 * follow the same order: set the stop flag, load the new frame set, wait 0.05 seconds, then
 * restart animation at a 0.05-second frame delay.
 */
using UnityEngine;
using System.Collections;

public class SetWizardToIdle : MonoBehaviour 
{
	public GameEngine gameEngine;

	public AnimateSymbol wizard;

	public StartUp startUp;

	public AnimatedSpriteHolder animSpriteHold;

	public void SetWizardWalk()
	{
		wizard.StartAnimate();
	}

	public void SetWizardIdle()
	{

		StartCoroutine(gameEngine.PlayWizard("Idle"));
		// Tells the game engine the wizard's walk-in has finished.
		gameEngine.wizardWalkedIn = true;
	}

	public IEnumerator SetWizard2Walk()
	{
		StopCoroutine(wizard.AnimateThisSymbol());
		wizard.stop = true;
		wizard.repeat = true;
		
		wizard.symbolImgs = animSpriteHold.GetWizardArray("Walk");
		
		yield return GameEngine.Get(0.05f);
		wizard.waitTime = 0.05f;
		wizard.stop = false;
		StartCoroutine(wizard.AnimateThisSymbol());
	}

	public IEnumerator SetWizard2Idle()
	{
		StopCoroutine(wizard.AnimateThisSymbol());
		wizard.stop = true;
		wizard.repeat = true;
		wizard.symbolImgs = animSpriteHold.GetWizardArray("Idle");
		
		yield return GameEngine.Get(0.05f);
		wizard.waitTime = 0.05f;
		wizard.stop = false;
		StartCoroutine(wizard.AnimateThisSymbol());
	}

	public void PlayThudSound1()
	{
		startUp.PlaySound(1, "Thud", 1f);
	}

	public void PlayThudSound2()
	{
		// Same thud sound as PlayThudSound1, but passed 2 instead of 1.
		startUp.PlaySound(2, "Thud", 1f);
	}
}
