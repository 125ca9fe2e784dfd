/*
 * Holds inspector-assigned frame arrays for the wizard, the symbols and the scatter notice. It
 * maps integer symbol types and wizard state names to those arrays for the animation code to play.
 */
using UnityEngine;

public class AnimatedSpriteHolder : MonoBehaviour
{
	public Sprite[] wizardIdle = new Sprite[30];
	public Sprite[] wizardSpin = new Sprite[30];
	public Sprite[] wizardSad = new Sprite[30];
	public Sprite[] wizardWin = new Sprite[30];
	public Sprite[] wizardWalk = new Sprite[30];
	public Sprite[] unicornAnim = new Sprite[30];   
	public Sprite[] fairyAnim = new Sprite[30];
	public Sprite[] pheonixAnim = new Sprite[30];
	public Sprite[] tigerAnim = new Sprite[30];
	public Sprite[] dragonAnim = new Sprite[30];
	public Sprite[] scatterNoticeAnim = new Sprite[30];
	public Sprite[] scatterAnim = new Sprite[30];
	public Sprite[] fireWild = new Sprite[30];
	public Sprite[] thunderWild = new Sprite[30];
	public Sprite[] iceWild = new Sprite[30];

	/// <summary>
	/// Only types 4 to 9 and 11 to 13 are mapped; any other value, including 10, returns null.
	/// </summary>
	public Sprite[] GetSpriteArray(int spriteType)
	{
		Sprite[] img = null;
		switch(spriteType)
		{
			case 4:
			{
			    img = unicornAnim;
				break;
			}
			case 5:
			{
			    img = fairyAnim;
				break;
			}
			case 6:
			{
			    img = pheonixAnim;
				break;
			}
			case 7:
			{
			    img = tigerAnim;
				break;
			}
			case 8:
			{
			    img = dragonAnim;
				break;
			}
			case 9:
			{
			    img = scatterAnim;
				break;
			}
			case 11:
			{
			    img = fireWild;
				break;
			}
			case 12:
			{
			    img = thunderWild;
				break;
			}
			case 13:
			{
			    img = iceWild;
				break;
			}
		}
		return img;
	}

	/// <summary>
	/// Matching is exact and case-sensitive; unknown state names return null.
	/// </summary>
	public Sprite[] GetWizardArray(string animState)
	{
		Sprite[] img = null;
		switch(animState)
		{
			case "Idle":
			{
				img = wizardIdle;
				break;
			}
			case "Spin":
			{
				img = wizardSpin;
				break;
			}
			case "Sad":
			{
				img = wizardSad;
				break;
			}
			case "Win":
			{
				img = wizardWin;
				break;
			}
			case "Walk":
			{
				img = wizardWalk;
				break;
			}
		}
		return img;
	}
	
	/// <summary>
	/// Returns the scatter notice frames; no lookup is involved.
	/// </summary>
	public Sprite[] GetScatterNoticeAnim()
	{
		Sprite[] img = null;
		img = scatterNoticeAnim;
		return img;
	}
}
