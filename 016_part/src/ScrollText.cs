/*
 * Cycles a banner sprite through three messages and cross-fades it with the win text. Start
 * launches ScrollTextAnim, which sets the next sprite, waits one ScrollText clip length and then
 * starts itself again. Each frame, Update moves both alphas by 0.02 toward the banner while
 * GameEngine.stopScroll is false, and toward the win text while it is true.
 */
using UnityEngine;
using System.Collections;

// ||||||||||||||||||||||||||||||||||||||||||||||| ScrollText |||||||||||||||||||||||||||||||||||||||||||||||

public class ScrollText : MonoBehaviour
{
	public Sprite mayYourDreams_Txt;
	public Sprite winUpTo_txt;
	public Sprite holdToAuto_txt;
	public SpriteRenderer scrollTxtRend;
	public Animation scrollTxtAnim;
	public TextMesh winTxt;

	int setText;
	/// <summary>
	/// alpha and alpha2 start at 1 and 0 and always step in opposite directions, so a full
	/// cross-fade takes about 50 frames (1 / 0.02).
	/// </summary>
	float alpha = 1.0f;
	float alpha2 = 0.0f;
	
	public GameEngine gameEngine;

	// ***************************** Start scrolling text *****************************
	void Start ()
	{
		StartCoroutine(ScrollTextAnim());
	}
	
	// ***************************** Fade between scroll text and win text *****************************
	void Update ()
	{
		if (!gameEngine.stopScroll)
		{
			if (alpha < 1.0f)
			{
				alpha += 0.02f;
				alpha2 -= 0.02f;
				scrollTxtRend.color = new Color(1.0f, 1.0f, 1.0f, alpha);
				winTxt.color = new Color(1.0f, 0.0f, 0.35f, alpha2);
			}
		}
		else
		{
			if (alpha > 0.0f)
			{
				alpha -= 0.02f;
				alpha2 += 0.02f;
				scrollTxtRend.color = new Color(1.0f, 1.0f, 1.0f, alpha);
				winTxt.color = new Color(1.0f, 0.0f, 0.35f, alpha2);
			}
		}
	}
	
	// ***************************** Changes scroll text *****************************
	IEnumerator ScrollTextAnim ()
	{
		// setText goes 0→1→2→0, so the three sprites repeat in the same order.
		if (setText == 0)
		{
			scrollTxtRend.sprite = mayYourDreams_Txt;
			setText += 1;
		}
		else if (setText == 1)
		{
			scrollTxtRend.sprite = winUpTo_txt;
			setText += 1;
		}
		else if (setText == 2)
		{
			scrollTxtRend.sprite = holdToAuto_txt;
			setText = 0;
		}
		
		yield return GameEngine.Get(scrollTxtAnim["ScrollText"].length);
		StartCoroutine(ScrollTextAnim());
	}
}
